/*
 * Runs the result screen after a match. Init starts the ads and chooses a celebration or lose
 * effect from the winner, and each button handler requests a scene change. In battle mode
 * (DEFINE_BATTLE 1), whether player one won is written to PlayerPrefs as DEFINE_BATTLE_RESULT and
 * saved at the end of Init.
 */
using UnityEngine;
using System.Collections;

public class MultiResultManager : StateBaseClass
{
	public		float			SCALE_TIME					= 0.5f;		// 星の大きさを元に戻す時間
	public		float			STAR_SCALE					= 0.3f;		// 星の大きさの変化(xy値)
	public		float			SCALE_DELAY					= 0.3f;		// 星タイマーのディレイ
	public		float			DIRECTION_DELAY				= 0.5f;		// 星のディレイ
	public		float			CLEAR_TEXT_EXPAND_TIME		= 1.0f;		// クリアテキストの拡大する時間
	public		float			NEW_RECORD_ROT_DELAY		= 0.5f;		// NEW_RECORDが左右に回転するまでの時間
	public		float			NEW_RECORD_ROT_TIME			= 1.0f;		// NEW_RECORDが左右に回転する時間
	public		float			NEW_RECORD_ROT				= 360;		// NEW_RECORDが左右に回転するY軸の回転度
	public		float			SHAKE_POWER					= 5.0f;		// フレーム点滅の強さ(元は　20.0f)

	public		GameObject		mClearText;							// クリアテキスト
	public		ParticleSystem	mClearTextApperEffect;				// クリアテキスト登場エフェクト
	public		ParticleSystem	mClearTextEffect;					// クリアテキストエフェクト
	public		tk2dSpriteController		mTextNewRecord;			// ニューレコードのテキスト
	public		Vector3			mTextNewRecordDefRot;				// ニューレコードの初期角度
									private	bool			mNewRecordFlg;						// ニューレコードを表示したか
	public		GameObject		mClearBack;							// クリア背景
	public		NumberSpriteManager[]	mStageNum;					// ステージ数
									private	int				mAreaNo;							// エリア番号
	public		ParticleSystem[] mConfettiEffect;					// 紙吹雪

	[SerializeField]
	ParticleSystem				mLoseEffect;

	//---------------------------------
	// Use this for initialization
	//---------------------------------
	public override void Init ()
	{
		// 広告表示
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);

		// アドを表示するかどうか
		AdManager.Instance.iMobileSetPercentage(30);
		AdManager.Instance.ShowInterstitial(AdManager.FULLSCREEN.RESULT1);
		
		// In battle mode, a player-one win stores 1 and turns on confetti entries 0 to 3, so
		// mConfettiEffect needs at least four entries. Any other winner stores 0 and shows the
		// lose effect.
		if(PlayerPrefs.GetInt("DEFINE_BATTLE") == 1)
		{
			if(MainEraserManager.Instance.GetWinPlayer() == MainEraserManager.WIN_PUCK_NO.P1)
			{
				PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 1);
				for(int i=0;i<4;i++)
				{
					mConfettiEffect[i].gameObject.SetActive(true);
				}
			}
			else
			{
				PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 0);
				mLoseEffect.gameObject.SetActive(true);
			}
		}
		else
		{
			// Outside battle mode, a single confetti effect is chosen by the integer value of
			// GetWinPlayer().
			mConfettiEffect[(int)MainEraserManager.Instance.GetWinPlayer()].gameObject.SetActive(true);
		}
		// Save writes the result set above to storage.
		PlayerPrefs.Save();
	}

	//---------------------------------
	// 画面を揺らす
	//---------------------------------
	public IEnumerator _StartShake(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
	}

	//---------------------------------
	// 星エフェクトを表示
	//---------------------------------
	public IEnumerator _ShowStarEffect(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
	}

	//---------------------------------
	// Button_ClickToTitle
	//---------------------------------
	public void	ClickTitleButton()
	{
		// Clicks during a fade are ignored so a second scene change can't be requested
		// mid-transition. The click sound plays only after a request has been made.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	//---------------------------------
	// Button_ClickRetry
	//---------------------------------
	public void	ClickRetryButton()
	{
		// Same guard and order as the title button, with MAIN as the target.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	//---------------------------------
	// Button_ClickOnline
	//---------------------------------
	public void	ClickOnlineButton()
	{
		// Same guard and order again, with ONLINE as the target.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ONLINE, LoadingManager.FADE_TYPE.OUT);

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	//---------------------------------
	// Button_ClickRecord
	//---------------------------------
	public void	ClickRecoedButton()
	{

	}
}
