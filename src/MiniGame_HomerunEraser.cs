/*
 * Plays a closing camera move toward the eraser and flags when it is done, lets a drag that starts
 * on hitCheck spin EraserPos, and writes the saved last play date into mLastPlay. Other code sets
 * mDirectionFlg and then watches mDirectionEndFlg. mDirectionStartFlg makes the start run only
 * once, and a negative GetResultNum skips the camera move and sets the end flag straight away.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// MiniGame_HomerunEraser.
/// </summary>
public class MiniGame_HomerunEraser : MonoBehaviour
{
	private		bool	mDirectionStartFlg;		// eraseの演出が始まってしまったかどうか
	public		bool	mDirectionFlg;			// eraseの演出が始まるよ
	public		bool	mDirectionEndFlg;		// eraseの演出が終わるよ
	private		GameObject mMiniGameEraser;		// えらーの生成クラス
	public		TextMesh mLastPlay;				// とランキング盤に表示する最終プレイ時刻
	public		Camera	mCamera3D;				// カメラ
	public		GameObject	EraserPos;			// 消しゴムの位置
	private		bool	mTouchFlg;
	public		GameObject hitCheck;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 最終プレイ日を表示する
	/// </summary>
	public void SetLastPlay()
	{
		int year = PlayerPrefs.GetInt("DEFINE_MINI_GAME_YEAR", 0);
		int month = PlayerPrefs.GetInt("DEFINE_MINI_GAME_MONTH", 0);
		int day = PlayerPrefs.GetInt("DEFINE_MINI_GAME_DAY", 0);
		// Year 0 is the GetInt default, so dashes show until a date has been saved.
		if(year == 0)
		{
			mLastPlay.text = "---------";
		}
		else
		{
			if(Define.IsEnglishLanguage())
			{
				mLastPlay.text = month + "/" +day + "/" + year;
			}
			else
			{
				mLastPlay.text = year + "年" + month + "月" + day + "日";
			}

		}
		
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate()
	{
		// えらーを探す
		if(mMiniGameEraser == null)
		{
			// Searched by name on each physics step until found, matching the name Unity gives an
			// instantiated copy of that prefab.
			mMiniGameEraser = GameObject.Find("MiniGameEraser01(Clone)");
		}

		// eraseの演出が始まっていなかったら始める
		if(mDirectionFlg == true && mDirectionStartFlg == false)
		{
			mDirectionStartFlg = true;

			//クリアしているのならば演出
			if(SingletonCustom<MiniGame_MiniGameManager>.Instance.GetResultNum() >= 0)
			{
				StartCoroutine("Fase1");
			}
			else
			{
				mDirectionEndFlg = true;
			}
		}

		// Once a touch hits hitCheck, the flag stays set for as long as the touch lasts, even if
		// it then moves off hitCheck, and it clears on release.
		if(SingletonCustom<TouchManager>.Instance.TouchFlg(0)){
			if(SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheck,0)){
				mTouchFlg = true;
			}
		}else{
			mTouchFlg = false;
		}

		if(mTouchFlg){
			CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y * 0.3f;
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x * 0.3f;
			CalcManager.mCalcVector3.z = 0.0f;
			EraserPos.transform.Rotate(CalcManager.mCalcVector3, Space.World);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{

	}

	/// <summary>
	/// えらーのエフェクトの１フェーズ目
	/// </summary>
	/// <returns>The fase1.</returns>
	private IEnumerator Fase1()
	{
		iTween.MoveTo(mCamera3D.gameObject, iTween.Hash(
									 	 "x", mMiniGameEraser.transform.position.x,
									 	 "y", mMiniGameEraser.transform.position.y + 1.5f,
										 "z", mMiniGameEraser.transform.position.z,
										 "time", 1.5f, 
										 "easetype", iTween.EaseType.easeInQuad));
		// The 2.5 s wait covers the 1.5 s camera move plus a 1 s hold before the end flag is
		// raised.
		yield return new WaitForSeconds(2.5f);
		mDirectionEndFlg = true;
	}
}
