/*
 * Handles the two answers of an endless-mode prompt. Both answers mark endless and single play in
 * PlayerPrefs, set the puck-select scene to ENDLESS, play a sound and hide the dialog; they differ
 * only in where they go next.
 */
using UnityEngine;

public class ContinueDialog : MonoBehaviour {

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void ClickYesButton()
	{
		// Clicks during a scene fade are ignored, so a second tap cannot start another transition.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		// ゲーム開始
		PlayerPrefs.SetInt ("ENDLESS_STAGE_FLG", 1);
		PlayerPrefs.SetInt ("SINGLE_MODE_FLG", 1);
		PlayerPrefs.Save ();
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
		Scene_Main.SetEndlessStartFlg (true);
		Scene_PuckSelect.SetSceneType (Scene_PuckSelect.SCENE_TYPE.ENDLESS);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		gameObject.SetActive (false);
	}
	
	public void ClickNoButton()
	{	
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		// Unlike the yes path, this goes to the eraser select scene and clears the endless start
		// flag instead of entering the main scene directly.
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT);
		Scene_Main.SetEndlessStartFlg (false);
		PlayerPrefs.SetInt ("ENDLESS_STAGE_FLG", 1);
		PlayerPrefs.SetInt ("SINGLE_MODE_FLG", 1);
		PlayerPrefs.Save ();
		Scene_PuckSelect.SetSceneType (Scene_PuckSelect.SCENE_TYPE.ENDLESS);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK02);
		gameObject.SetActive (false);
	}
}
