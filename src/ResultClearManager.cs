/*
 * Plays the stage-clear animation. Enabling the object grows the clear text and schedules its
 * effects, and SetClearRank brings in one star per rank point on staggered coroutines. It then
 * stores the rank for the selected area and map, capped at 3, when it beats the saved value. Every
 * timing is built from the public float fields, so changing one field shifts every later step.
 */
using UnityEngine;
using System.Collections;

public class ResultClearManager : MonoBehaviour
{
	public		float			SCALE_TIME				= 0.5f;
	public		float			STAR_SCALE				= 0.3f;
	public		float			SCALE_DELAY				= 0.3f;
	public		float			SHAKE_POWER				= 5.0f;
	public		float			DIRECTION_DELAY			= 0.5f;
	public		float			CLEAR_TEXT_EXPAND_TIME	= 1.0f;
				
	/// <summary>
	/// mRankEffect and mStarMoveAnchor are indexed in step with this array, one entry per star.
	/// </summary>
	public		tk2dSprite[]	mRankSprite;
	public		ParticleSystem[]mRankEffect;
	public		GameObject[]	mStarMoveAnchor;
	public		GameObject		mClearBack;						// クリア背景
	public		GameObject		mClearText;						// クリアテキスト
	public		ParticleSystem	mClearTextApperEffect;			// クリアテキスト登場エフェクト
	public		ParticleSystem	mClearTextEffect;				// クリアテキストエフェクト

	//---------------------------------
	// 表示
	//---------------------------------
	public void OnEnable()
	{
		// クリアテキストを拡大
		iTween.ScaleTo(	mClearText.gameObject,iTween.Hash(	iTween.PARAM_LIST.X,1,
															iTween.PARAM_LIST.Y,1,
															iTween.PARAM_LIST.TIME, CLEAR_TEXT_EXPAND_TIME));

		// クリアテキストを登場させるエフェクトを再生
		mClearTextApperEffect.Play();

		// クリアテキストのエフェクトを再生させる
		StartCoroutine(_ShowClearTextEffect(CLEAR_TEXT_EXPAND_TIME * 0.8f));
	}

	//---------------------------------
	// クリアランク設定
	//---------------------------------
	public void SetClearRank(int _rank)
	{
		// ランクにより、スプライトを表示
		for(int i=0;i<mRankSprite.Length;i++)
		{
			// Stops after _rank stars, so rank 2 shows stars 0 and 1, and a rank of 0 or less
			// shows none.
			if(i > _rank - 1) break;

			// Star i starts at i*SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY, which
			// with the defaults is 1.5, 1.8 and 2.1 s. It flies in from its anchor while scaling
			// to STAR_SCALE over SCALE_TIME.
			iTween.ScaleTo(mRankSprite[i].gameObject,	iTween.Hash(iTween.PARAM_LIST.X,STAR_SCALE,
																iTween.PARAM_LIST.Y,STAR_SCALE,
																iTween.PARAM_LIST.TIME,SCALE_TIME,
																iTween.PARAM_LIST.DELAY, i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY,
																iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.linear));
			iTween.MoveFrom(mRankSprite[i].gameObject,	iTween.Hash(iTween.PARAM_LIST.X,mStarMoveAnchor[i].transform.position.x,
																	iTween.PARAM_LIST.Y,mStarMoveAnchor[i].transform.position.y,
																	iTween.PARAM_LIST.TIME,SCALE_TIME,
																	iTween.PARAM_LIST.DELAY, i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY,
																	iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.linear));
			// The star turns opaque when its tween begins, and its effect and shake follow
			// SCALE_TIME later, at 2.0 s for the first star.
			StartCoroutine(_ShowStar(i,i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
			StartCoroutine(_ShowStarEffect(i,SCALE_TIME + i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
		}

		// ハイスコアをストックしていなかったら
		if(_rank > GameSaveData.LoadStageData(Main3DObjectManger.GetSelectAreaNo(),Main3DObjectManger.GetSelectMapNo()))
		{
			// ハイスコアを更新
			GameSaveData.SaveMapData(Main3DObjectManger.GetSelectAreaNo(),Main3DObjectManger.GetSelectMapNo(),(_rank <= 3) ? _rank:3 );

			// 星の数が規定値を超えていたら報酬
			GameSaveData.CheckTorophyTotalStar();
		}
	}

	//---------------------------------
	// クリアテキストを登場させるエフェクトを再生
	//---------------------------------
	public IEnumerator _ShowClearTextEffect(float _waitTime)
	{
		// 指定した時間待機
		yield return new WaitForSeconds(_waitTime);

		// クリアテキストのエフェクトを再生
		mClearTextEffect.Play();
	}

	//---------------------------------
	// 星を表示
	//---------------------------------
	public IEnumerator _ShowStar(int _no,float _waitTime)
	{
		// 指定した時間待機
		yield return new WaitForSeconds(_waitTime);

		// 星を表示
		mRankSprite[_no].color	= new Color(mRankSprite[_no].color.r,mRankSprite[_no].color.g,mRankSprite[_no].color.b,1.0f);
	}

	//---------------------------------
	// 星エフェクトを表示
	//---------------------------------
	public IEnumerator _ShowStarEffect(int _no,float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);

		// 星エフェクト表示
		mRankEffect[_no].Play();

		// 一つ前の星があったら親設定
		if(_no > 0)
		{
			// Moving the previous star under mClearBack makes it move with the shake applied to
			// mClearBack just below.
			mRankSprite[_no - 1].transform.parent = mClearBack.transform;
		}

		// 画面を揺らす
		iTween.ShakePosition(mClearBack,	iTween.Hash("amount",new Vector3(1,1,0) * SHAKE_POWER));
	}

	//---------------------------------
	// Button_ClickRetry
	//---------------------------------
	public void	ClickRetryButton()
	{
		// Ignored during a fade so a retry can't be requested twice.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// リトライ
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
	}
}
