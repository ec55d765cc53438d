/*
 * A screen of panels that link to store pages for other apps. On enable it hides the top banner,
 * shows the bottom one, and fades and swings each panel in with a staggered delay. After 4 seconds
 * a flag lets Update shake one random panel every 5 to 7.5 seconds. Each store button handler
 * ignores input while SceneManager is fading, opens its app's URL and plays a sound. The return
 * button asks SceneManager for a fade to TITLE.
 */
using UnityEngine;
using System;
using System.Collections;

public class Scene_SchoolSeries : MonoBehaviour {

	[HeaderAttribute("広告パネル")]
	[SerializeField]private tk2dSpriteController[]		appPanel;						//ルーラーバトルのポストカード
	/// <summary>
	/// Seconds left until the next shake; it starts at 0, so the first shake happens on the first
	/// frame after isApperPanel turns true.
	/// </summary>
	private float										vibrationInterval;				//振動のインターバル
	private int											vibrationNo;					//振動させる広告番号
	private bool										isApperPanel;					//ポストカードをふるわしてよい

	[HeaderAttribute("吹き出し")]
	[SerializeField] private GameObject					linesObj;						//吹き出し
	private string										urlString;						//開くURL
	private		float			VIBRATION_INTERVAL = 5f;
	/// <summary>
	/// The value order is the index into appUrl, so both lists must stay the same length and in the
	/// same order.
	/// </summary>
	public enum APP_TYPE{  BASEBALL_ON_DESK, RULER_BATTLE, GOLF_ON_DESK, TABLETENNIS_ON_DESK, CHALK_DASH_DX, DROP_ERASER, SOCCER_ON_DESK }		//アプリ種類

	string[] appUrl = {
		"market://details?id=jp.co.dravito.lormerio.baseballondesk&hl=ja",
		"market://details?id=jp.co.dravito.lormerio.rulerbattle&hl=jp",
		"market://details?id=jp.co.dravito.lormerio.golfondesk&hl=jp",
		"market://details?id=jp.co.dravito.lormerio.tabletennisondesk&hl=jp",
		"market://details?id=com.lormerio.chalkdashdx&hl=jp",
		"market://details?id=jp.co.dravito.lormerio.droperaser&hl=jp",
		"market://details?id=jp.co.dravito.lormerio.soccerondesk&hl=jp",
	};
	private void OnEnable()
	{
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		AdManager.Instance.FelloActive(false);
		// Reset on every enable so shaking waits for the 4 second coroutine again each time the
		// screen opens.
		isApperPanel = false;

		//ボタン初期化
		for(int i = 0; i < appPanel.Length; i++)
		{
			// Stopping earlier tweens first keeps a re-enable from stacking new fades and
			// rotations on running ones.
			iTween.Stop(appPanel[i].gameObject);
			appPanel[i].ColorA = 0f;
			appPanel[i].transform.SetEulerAnglesY(0f);
			appPanel[i].transform.SetEulerAnglesZ(0f);
			// Each panel starts 0.1 s after the one before it. Example: panel 2 begins at 0.25 +
			// 0.2 = 0.45 s and is fully opaque one second later.
			iTween.ColorTo(appPanel[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 1f), iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.DELAY, 0.25f+ 0.1f*i));
			// RotateFrom starts each panel at the Y value plus 180 and eases it back to its
			// current rotation, with the same stagger as the fade.
			iTween.RotateFrom(appPanel[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, appPanel[i].transform.localRotation.y + 180, iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.DELAY, 0.25f+ 0.1f*i));
		}

		//ポストカード振動開始
		StartCoroutine(_OnApperPanel(4f));

	}

	IEnumerator _LinesObjScaling(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		// Pulses linesObj between its scale and 1.1 on X and Y, one second each way, looping until
		// stopped.
		iTween.ScaleTo(linesObj, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL,true, iTween.PARAM_LIST.X, 1.1f, iTween.PARAM_LIST.Y, 1.1f, iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine, iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
	}
	//広告パネル表示後
	IEnumerator _OnApperPanel(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		// From here on Update may shake panels.
		isApperPanel = true;
	}
	
	private void Update()
	{
		//広告パネルを振らす
		if(isApperPanel == true)
		{
			//振動開始
			if(vibrationInterval <= 0.0f)
			{
				// The integer Range excludes its maximum, so any panel index from 0 to Length - 1
				// can be picked.
				vibrationNo = UnityEngine.Random.Range(0, appPanel.Length);
				iTween.Stop(appPanel[vibrationNo].gameObject);
				// Z is zeroed before each shake so a shake cut short by Stop leaves no tilt
				// behind.
				appPanel[vibrationNo].transform.SetLocalEulerAnglesZ(0f);
				iTween.ShakeRotation(appPanel[vibrationNo].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL,true, iTween.PARAM_LIST.Z, 5f, iTween.PARAM_LIST.TIME, 1.0f));
				// The float Range is inclusive, so the next shake comes 5 to 7.5 seconds later.
				vibrationInterval = UnityEngine.Random.Range(VIBRATION_INTERVAL, VIBRATION_INTERVAL * 1.5f);
			}
			else
			{
				// Counts down by frame time until it reaches zero or below.
				vibrationInterval -= Time.deltaTime;
			}
		}
	}

	//ストアに移動
	private void ClickRulerBattleBtnc()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.RULER_BATTLE);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
	//ストアに移動
	private void ClickGolfOnDeskBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.GOLF_ON_DESK);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
	//ストアに移動
	private void ClickTableTennisOnDeskBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.TABLETENNIS_ON_DESK);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
	//ストアに移動
	private void ClickChalkDashDxBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.CHALK_DASH_DX);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
	//ストアに移動
	private void ClickBaseBallOnDeskBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.BASEBALL_ON_DESK);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
	//ストアに移動
	private void ClickSoccerOnDeskBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//ストアへ飛ばす
		OpenURL(APP_TYPE.SOCCER_ON_DESK);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}

	//URLを開く
	private void OpenURL(APP_TYPE _app)
	{
		// Looks up the URL by the enum value's index.
		urlString = appUrl[((int)_app)];
		//英語版ならGP英語版へ飛ばす
		if(Define.IsEnglishLanguage())	urlString = urlString.Replace("hl=jp", "hl=en").Replace("hl=ja", "hl=en");
		// In English both "hl=jp" and "hl=ja" have already been swapped to "hl=en", because the
		// table uses both forms.
		Application.OpenURL(urlString);
	}

	//タイトルへ戻る
	private void ClickReturnBtn()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0f, 1f, 1f);
	}
}
