/*
 * Pause menu button handlers. Each click is ignored while the SceneManager reports a fade, then
 * plays the OK sound. The sound button's texture follows the SE flag, with an English variant
 * picked by Define.
 */
using UnityEngine;

public class GoEraserPauseMenuManager : StateBaseClass
{
	public tk2dButtonController mSoundButton;

	// 再生
	public override void Resume()
	{
		// Resuming the menu resyncs the button texture with the current SE flag and stops BGM when
		// sound is off.
		if( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
		{
			if( Define.IsEnglishLanguage() ){
				mSoundButton.TextureName	= "btn_sound_off_english";
			}else{
				mSoundButton.TextureName	= "btn_sound_off";
			}
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM );
		}
		else
		{
			if( Define.IsEnglishLanguage() ){
				mSoundButton.TextureName	= "btn_sound_on_english";
			}else{
				mSoundButton.TextureName	= "btn_sound_on";
			}
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
	}
	
	// ボタン押されたとき 再開
	public void ClickResumeButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		gameObject.SetActive( false );
		StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
		SingletonCustom<GoEraserPlayerManager>.Instance.ResumePause();
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP, false );
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
	}

	// ボタン押されたとき ヘルプ
	public void ClickHelpButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<Scene_Help>.Instance.ShowHelp();
	}
	
	// ボタン押されたとき サウンドボタン
	public void ClickSoundButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}
		// BGM and SE flags flip together, but only the SE flag chooses the texture and whether
		// MAIN_00 is restarted or BGM stopped.
		SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
		SingletonCustom<AudioManager>.Instance.ReverseSeFlg();
		
		if( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
		{
			if( Define.IsEnglishLanguage() ){
				mSoundButton.TextureName	= "btn_sound_off_english";
			}else{
				mSoundButton.TextureName	= "btn_sound_off";
			}
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM );
		}
		else
		{
			if( Define.IsEnglishLanguage() ){
				mSoundButton.TextureName	= "btn_sound_on_english";
			}else{
				mSoundButton.TextureName	= "btn_sound_on";
			}
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_00, true, 0f, 0.5f, 1f );
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}

	// ボタン押されたとき タイトルボタン
	public void ClickTitleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
	}

	// ボタン押されたとき リトライボタン
	public void ClickRetryButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT, false );
	}
}
