/*
 * Drives the title screen's popups for an app-start notice and for the Round1 mode start, growing
 * each dialog from zero scale with iTween and shrinking it back before deactivation.
 * GameSaveData's Round1 entry and holding flags decide which start dialog appears, and closing
 * reads the entry flag again to pick the same dialog. Starting the mode writes scene and mode
 * flags to PlayerPrefs and to static scene setters alongside the scene change. The two link
 * buttons clear the popups and hand off to Application.OpenURL.
 */
using UnityEngine;
using System;

public class TitleJalnerel : MonoBehaviour
{
	[SerializeField]
	GameObject		appliStartDialog;
	[SerializeField]
	GameObject		appliStartBack;

	[SerializeField]
	GameObject		entryModeStartDialog;
	[SerializeField]
	GameObject		noEntryModeStartDialog;
	[SerializeField]
	GameObject		round1ModeStartBack;
	[SerializeField]
	TextMesh		entryStateText;

	[SerializeField]
	Round1AccessDialog	accessDialog;

	/// <summary>
	/// Shown after the label in the entry-state text; it keeps this default until SetEntryState
	/// replaces it.
	/// </summary>
	string			entryStateStr = "不参加";

	public void Start()
	{
		// Zeroing the scale while inactive lets the ScaleTo below grow the dialog from nothing to
		// full size over 0.5 s.
		appliStartDialog.SetActive( false );
		appliStartDialog.transform.SetLocalScale( 0.0f, 0.0f );
		appliStartBack.SetActive( false );
		
		appliStartDialog.SetActive( true );
		iTween.ScaleTo( appliStartDialog, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack) );
		appliStartBack.SetActive( true );
	}

	public void CloseAppliStartDialog()
	{
		// When the shrink ends, iTween calls CompleteCloseAppliStartDialog by name on this object,
		// so renaming that method drops the deactivation.
		iTween.ScaleTo( appliStartDialog,
						iTween.Hash("x",		0.0f,
									"y",		0.0f,
									"time",		0.5f,
									"easetype",	iTween.EaseType.easeInBack,
									"oncomplete",	"CompleteCloseAppliStartDialog",
									"oncompletetarget", this.gameObject
							)
		);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );
	}

	private void CompleteCloseAppliStartDialog()
	{
		appliStartDialog.SetActive( false );
		appliStartBack.SetActive( false );
	}


	public void OpenRound1ModeStartDialog()
	{
		round1ModeStartBack.SetActive( false );

		entryModeStartDialog.SetActive( false );
		entryModeStartDialog.transform.SetLocalScale( 0.0f, 0.0f );
		
		noEntryModeStartDialog.SetActive( false );
		noEntryModeStartDialog.transform.SetLocalScale( 0.0f, 0.0f );
		

		// Entry and holding opens the entry dialog, and entry without holding opens nothing. With
		// no entry, the no-entry dialog opens only while holding, yet the status text is refreshed
		// either way.
		if( GameSaveData.IsRound1Entry() )
		{
			if( GameSaveData.IsRound1Holding() )
			{
				entryModeStartDialog.SetActive( true );

				iTween.ScaleTo( entryModeStartDialog, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack) );

				round1ModeStartBack.SetActive( true );
			}
		}
		else
		{
			if( GameSaveData.IsRound1Holding() )
			{
				noEntryModeStartDialog.SetActive( true );

				iTween.ScaleTo( noEntryModeStartDialog, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack) );

				round1ModeStartBack.SetActive( true );
			}

			entryStateText.text = "<color=#000000>参加状況:</color>" + entryStateStr;
		}
	}

	public void ClickRound1ModeStartButton()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

		// The confirm sound above plays even when a running fade makes this click return early.
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}

		// GetInt returns 0 for a missing key, so a missing flag counts as nothing suspended and
		// the mode starts. Any other value opens a one-button dialog instead.
		if( PlayerPrefs.GetInt("CONTINUE_FLG") == 0 )
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT, false);
			Scene_Main.SetEndlessStartFlg(false);
			PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
			PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);

			GameSaveData.SetRound1Mode( true );
			PlayerPrefs.Save();

			Scene_PuckSelect.SetSceneType( Scene_PuckSelect.SCENE_TYPE.ENDLESS );

			// Resets the stored Round1 score to 0 at each new start.
			GameSaveData.SetRound1NowScore( 0 );

			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
			
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "１人用モードの中断中は" + System.Environment.NewLine + "開始できません", new GameObject[]{null}, new string[]{string.Empty}, new string[]{"閉じる"} );
		}

		entryModeStartDialog.SetActive( false );
		round1ModeStartBack.SetActive( false );
	}

	public void CloseModeStartDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );

		// Picks the dialog to shrink from the same entry flag that OpenRound1ModeStartDialog used
		// to pick the one to show.
		if( GameSaveData.IsRound1Entry() )
		{
			iTween.ScaleTo( entryModeStartDialog,
							iTween.Hash(
										"x",			0.0f,
										"y",			0.0f,
										"time",			0.5f,
										"easetype",		iTween.EaseType.easeInBack,
										"oncomplete",	"CompleteCloseModeStartDialog",
										"oncompletetarget",	this.gameObject
								)
			);
		}
		else
		{
			iTween.ScaleTo( noEntryModeStartDialog,
							iTween.Hash(
										"x",			0.0f,
										"y",			0.0f,
										"time",			0.5f,
										"easetype",		iTween.EaseType.easeInBack,
										"oncomplete",	"CompleteCloseModeStartDialog",
										"oncompletetarget",	this.gameObject
								)
			);
		}

	}

	/// <summary>
	/// Hides every start popup and the backdrop at once, whichever was open. The link buttons also
	/// call it directly, so they skip the shrink animation.
	/// </summary>
	private void CompleteCloseModeStartDialog()
	{
		entryModeStartDialog.SetActive( false );
		noEntryModeStartDialog.SetActive( false );
		round1ModeStartBack.SetActive( false );
	}

	public void ClickOpenRound1Appli()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
	
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );

		CompleteCloseModeStartDialog();


		// 公式アプリを起動
		Application.OpenURL( "partnerbrowser://partner_app" );
	}

	public void ClickOpenStoreJalnerel()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
	
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );

		CompleteCloseModeStartDialog();
		
		// アプリダウンロード画面へ
		Application.OpenURL( "market://details?id=com.example.partnerapp" );
	}

	public void ShowAccessDialog()
	{
		accessDialog.gameObject.SetActive( true );
	}

	public void HideAccessDialog()
	{
		accessDialog.gameObject.SetActive( false );
	}

	public void SetEntryState( string _text )
	{
		entryStateStr = _text;
	}
}
