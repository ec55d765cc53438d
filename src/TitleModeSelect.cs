/*
 * Runs the title screen's mode menu. ShowMenu keeps the Scene_Title it is given, picks the single
 * or multiplayer button set from the SINGLE_MODE_FLG preference, parks the buttons off-screen and
 * tweens the back page's _Flip material value from -1 to 1. When that page turn completes, the
 * buttons slide in one after another and the objects hidden for the animation come back. HideMenu
 * turns the page back and deactivates the menu at the end. Each mode button returns early during a
 * scene fade, then sets preferences and static selections, asks SceneManager for the next scene
 * and marks its New badge as seen.
 */
using UnityEngine;
using System.Collections;

public class TitleModeSelect : MonoBehaviour {

	[Header("タイトルボタン")]
	[SerializeField]
	private tk2dButton titleButton;
	[Header("消しゴムくんヘルプオブジェクト")]
	[SerializeField]
	private GameObject goEraserHelpObj;
	[Header("消しゴムくんヘルプ背景")]
	[SerializeField]
	private GameObject goEraserHelpBack;
	[Header("シングル用メニューオブジェクト")]
	[SerializeField]
	private GameObject singleMenuObj;
	[Header("マルチ用メニューオブジェクト")]
	[SerializeField]
	private GameObject multiMenuObj;
	[Header("見出しテキスト")]
	[SerializeField]
	private TextMesh titleText;
	/// <summary>
	/// Set by ShowMenu and used by ClickSingleButton, so ShowMenu must run before a single-mode
	/// click while a game is suspended.
	/// </summary>
	private Scene_Title sceneTitle;
	[Header("背景ページのスプライト")]
	[SerializeField]
	private SpriteRenderer backPageSprite;
	/// <summary>
	/// Cached from the back page sprite on the first ShowMenu and driven through its _Flip float.
	/// </summary>
	Material turnPageMaterial;
	[Header("シングルの各モードボタン")]
	[SerializeField]
	private tk2dButton[] singleModeButton;
	[Header("マルチの各モードボタン")]
	[SerializeField]
	private tk2dButton[] multiModeButton;
	[Header("非表示にするオブジェクト")]
	[SerializeField]
	private GameObject[] hideObject;

	[Header("消しゴムくんNewテキスト")]
	[SerializeField]
	private GameObject newTextGoEraser;
	[Header("パーティ対戦Newテキスト")]
	[SerializeField]
	private GameObject newTextPartyBattle;
	[Header("パーティ協力Newテキスト")]
	[SerializeField]
	private GameObject newTextPartyCoop;
	[Header("チャレンジNewテキスト")]
	[SerializeField]
	private GameObject newTextChallenge;

	/// <summary>
	/// Badge keys hold 0 while the New badge should show and are set to 1 when the matching mode is
	/// opened. The help key instead records that the help has already opened once on its own.
	/// </summary>
	private string PREF_GO_ERASER_NEW_TEXT = "PREF_GO_ERASER_NEW_TEXT";
	private string PREF_PARTY_BATTLE_NEW_TEXT = "PREF_PARTY_BATTLE_NEW_TEXT";
	private string PREF_PARTY_COOP_NEW_TEXT = "PREF_PARTY_COOP_NEW_TEXT";
	private string PREF_CHALLENGE_31_NEW_TEXT = "PREF_CHALLENGE_31_NEW_TEXT";
	private string PREF_GO_ERASER_HELP = "PREF_GO_ERASER_HELP";

	/// <summary>
	/// True only when the first GoEraser click opened the help, so closing it carries on into the
	/// scene launch.
	/// </summary>
	private bool isFirstGoEraserHelp;

	[Header("消しゴムパーティテキスト")]
	[SerializeField]
	private tk2dSpriteController partyText;
	[SerializeField]
	[Header("消しゴムパーティボタン")]
	private tk2dButtonController partyBtn;

	private void OnEnable()
	{
		// A missing key reads as 0, so every badge shows on first run. A badge cleared by a click
		// stays visible until the menu is enabled again.
		newTextGoEraser.SetActive( PlayerPrefs.GetInt(PREF_GO_ERASER_NEW_TEXT, 0) == 0 );
		newTextPartyBattle.SetActive( PlayerPrefs.GetInt(PREF_PARTY_BATTLE_NEW_TEXT, 0) == 0 );
		newTextPartyCoop.SetActive( PlayerPrefs.GetInt(PREF_PARTY_COOP_NEW_TEXT, 0) == 0 );
		newTextChallenge.SetActive( PlayerPrefs.GetInt(PREF_CHALLENGE_31_NEW_TEXT, 0) == 0 );
	}

	void OnDisable()
	{
		// Stops the page-turn ValueTo that runs on this object, so its update and completion
		// callbacks no longer run. It also closes the help popup for the next open.
		iTween.Stop( this.gameObject );
		goEraserHelpObj.SetActive( false );
		goEraserHelpBack.SetActive( false );
		this.gameObject.SetActive( false );
	}

	public void ShowMenu( Scene_Title _sceneTitle )
	{
		sceneTitle = _sceneTitle;
		this.gameObject.SetActive( true );

		if( turnPageMaterial == null )
		{
			turnPageMaterial = backPageSprite.material;
		}
		// Matches the start value of the show tween below.
		turnPageMaterial.SetFloat( "_Flip", -1f );

		// Only a stored 1 selects the single menu; 0, a missing key or any other value selects the
		// multiplayer one.
		if( PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1 )
		{
			singleMenuObj.SetActive( true );
			multiMenuObj.SetActive( false );
			titleText.text = "ひとりで遊ぶ";
			for( int i = 0; i < singleModeButton.Length; i++ )
			{
				singleModeButton[i].gameObject.SetActive( true );
				// Even indices wait at x = 800 and odd ones at -800, so buttons 0 and 2 sit on one
				// side and 1 on the other and later slide to 0 from alternating sides.
				if( i%2 == 0)
				{
					singleModeButton[i].transform.SetLocalPositionX( 800f );
				}else{
					singleModeButton[i].transform.SetLocalPositionX( -800f );
				}
			}
		}else{
			singleMenuObj.SetActive( false );
			multiMenuObj.SetActive( true );
			titleText.text = "みんなで遊ぶ";
			for( int i = 0; i < multiModeButton.Length; i++ )
			{
				multiModeButton[i].gameObject.SetActive( true );
				if( i%2 == 0)
				{
					multiModeButton[i].transform.SetLocalPositionX( 800f );
				}else{
					multiModeButton[i].transform.SetLocalPositionX( -800f );
				}
			}
			// The party label and button wait 400 units below and later rise to y = 0.
			partyText.transform.SetLocalPositionY( -400f );
			partyText.gameObject.SetActive( true );
			partyBtn.transform.SetLocalPositionY( -400f );
			partyBtn.gameObject.SetActive( true );
		}

		// Null entries are skipped. These objects stay hidden for the whole page turn and return
		// in CompleteTurnPage.
		for( int i = 0; i < hideObject.Length; i++ )
		{
			if( hideObject[i] != null)
			{
				hideObject[i].SetActive( false );
			}
		}

		AnimationTurnPage( true );
	}

	public void HideMenu()
	{
		if( PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1 )
		{
			for( int i = 0; i < singleModeButton.Length; i++ )
			{
				singleModeButton[i].gameObject.SetActive( false );
			}
		}else{
			for( int i = 0; i < multiModeButton.Length; i++ )
			{
				multiModeButton[i].gameObject.SetActive( false );
			}
			partyText.gameObject.SetActive( false );
			partyBtn.gameObject.SetActive( false );
		}

		for( int i = 0; i < hideObject.Length; i++ )
		{
			if( hideObject[i] != null)
			{
				hideObject[i].SetActive( false );
			}
		}

		AnimationTurnPage( false );
	}

	private void AnimationTurnPage( bool _isShow)
	{
		// Show runs -1 to 1 and hide runs 1 to -1, each linear over 0.5 s. SetTurnPageFlip
		// receives every intermediate value, and CompleteTurnPage receives _isShow through
		// oncompleteparams.
		float startVal = -1f;
		float endVal = 1f;
		if( !_isShow ){
			startVal = 1f;
			endVal = -1f;
		}

		iTween.ValueTo(
			this.gameObject,
			iTween.Hash(
				"from", startVal,
				"to", endVal,
				"time", 0.5f,
				"easetype",iTween.EaseType.linear,
				"onupdate", "SetTurnPageFlip",
				"onupdatetarget", this.gameObject,
				"oncomplete", "CompleteTurnPage",
				"oncompleteparams", _isShow,
				"oncompletetarget", this.gameObject
			)
		);
	}

	/// <summary>
	/// Called by name from iTween on each update of the page-turn tween.
	/// </summary>
	private void SetTurnPageFlip( float _value )
	{
		turnPageMaterial.SetFloat( "_Flip", _value);
	}

	private void CompleteTurnPage( bool _isShow )
	{
		if( _isShow )
		{
			if( PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1 )
			{
				for( int i = 0; i < singleModeButton.Length; i++ )
				{
					// Each button starts i × 0.1 s later and takes 0.2 s. With four buttons the
					// delays are 0, 0.1, 0.2 and 0.3 s, and the last one lands at 0.5 s.
					iTween.MoveTo(
						singleModeButton[i].gameObject,
						iTween.Hash(
							"x", 0,
							"delay", i*0.1f,
							"time", 0.2f,
							"islocal",true
						)
					);
				}
			}else{
				for( int i = 0; i < multiModeButton.Length; i++ )
				{
					iTween.MoveTo(
						multiModeButton[i].gameObject,
						iTween.Hash(
							"x", 0,
							"delay", i*0.1f,
							"time", 0.2f,
							"islocal",true
						)
					);
				}
				// The delay is Length × 0.1 s, the slot after the last button's delay; four
				// buttons give 0.4 s.
				iTween.MoveTo(
					partyText.gameObject,
					iTween.Hash(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.Y, 0,
						iTween.PARAM_LIST.DELAY, multiModeButton.Length*0.1f,
						iTween.PARAM_LIST.TIME, 0.2f
					)
				);
				iTween.MoveTo(
					partyBtn.gameObject,
					iTween.Hash(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.Y, 0,
						iTween.PARAM_LIST.DELAY, multiModeButton.Length*0.1f,
						iTween.PARAM_LIST.TIME, 0.2f
					)
				);
			}
			for( int i = 0; i < hideObject.Length; i++ )
			{
				if( hideObject[i] != null)
				{
					hideObject[i].SetActive( true );
				}
			}
		}else{
			// Deactivating here triggers OnDisable, which stops the tween and closes any open
			// help.
			this.gameObject.SetActive( false );
		}
	}

	// シングルボタン
	public void ClickSingleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}

		// Only a stored 1 sends the choice to the continue dialog; otherwise a fresh single run is
		// set up with Round1 mode off. The puck-select scene type and the sound are set in both
		// branches.
		if( PlayerPrefs.GetInt("CONTINUE_FLG") == 1  )
		{		// 継続フラグがあれば
			sceneTitle.OpenContinueDialog();
		}else{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT, false);
			Scene_Main.SetEndlessStartFlg(false);
			PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
			PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
			GameSaveData.SetRound1Mode( false );
			PlayerPrefs.Save();
		}
		Scene_PuckSelect.SetSceneType( Scene_PuckSelect.SCENE_TYPE.ENDLESS );
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );
	}

	// チャレンジボタンをクリック
	public void ClickChallengeButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		Challenge_Data.SetChallengeType( Challenge_Data.ChallengeType.SINGLE );
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );

		// No PlayerPrefs.Save follows this write here, and the badge hides only on the next
		// OnEnable.
		if( PlayerPrefs.GetInt(PREF_CHALLENGE_31_NEW_TEXT, 0) == 0 )
		{
			PlayerPrefs.SetInt(PREF_CHALLENGE_31_NEW_TEXT, 1);
		}
	}

	// 消しゴムくんボタンをクリック
	public void ClickGoEraserButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );

		if( PlayerPrefs.GetInt(PREF_GO_ERASER_NEW_TEXT, 0) == 0 )
		{
			PlayerPrefs.SetInt(PREF_GO_ERASER_NEW_TEXT, 1);
		}
		// On the very first click, the help opens instead of the scene and the key is saved at
		// once. Closing that help carries on to the sign-up check below.
		if( PlayerPrefs.GetInt(PREF_GO_ERASER_HELP, 0) == 0 )
		{
			PlayerPrefs.SetInt(PREF_GO_ERASER_HELP, 1);
			PlayerPrefs.Save();
			ShowGoEraserHelp(true);
			return;
		}

		// Without sign-up, a two-button dialog asks before launching. The first button names
		// MoveGoEraserScene on this object, and the second has no target.
		if( !SingletonCustom<NiftyNetwork>.Instance.IsSignUp() )
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"ネット対戦でプロフィールを" + System.Environment.NewLine +
				"設定しないと、ランキングへ" + System.Environment.NewLine + 
				"スコアが送信されません。" + System.Environment.NewLine +
				"プレイしますか？",
				new GameObject[]{this.gameObject, null},
				new string[]{"MoveGoEraserScene", string.Empty},
				new string[]{"はい", "いいえ"},
				8f
			);
		}else{
			MoveGoEraserScene();
		}
	}

	/// <summary>
	/// Reached directly or through the method-name string given to OpenDialog, so its name must
	/// match those strings.
	/// </summary>
	private void MoveGoEraserScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT, false);
	}

	// オリジナル対戦ボタンをクリック
	public void ClickOriginalBattleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
		GameSaveData.SetRound1Mode( false );
		PlayerPrefs.Save();
		Scene_Main.SetEndlessStartFlg(false);
		Scene_PuckSelect.SetSceneType( Scene_PuckSelect.SCENE_TYPE.ENDLESS );
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );
	}

	// パーティ対戦ボタンをクリック
	public void ClickPartyBattleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}

		Challenge_Data.SetChallengeType( Challenge_Data.ChallengeType.PARTY_MODE_BATTLE );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );

		if( PlayerPrefs.GetInt(PREF_PARTY_BATTLE_NEW_TEXT, 0) == 0 )
		{
			PlayerPrefs.SetInt(PREF_PARTY_BATTLE_NEW_TEXT, 1);
		}
	}

	// パーティ協力ボタンをクリック
	public void ClickPartyCoopButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}

		Challenge_Data.SetChallengeType( Challenge_Data.ChallengeType.PARTY_MODE_COOP );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );

		if( PlayerPrefs.GetInt(PREF_PARTY_COOP_NEW_TEXT, 0) == 0 )
		{
			PlayerPrefs.SetInt(PREF_PARTY_COOP_NEW_TEXT, 1);
		}
	}

	// メニューを戻る
	public void ClickTitleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}

		// Returns to the title by running the hide page turn, which deactivates this menu when it
		// completes.
		HideMenu();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );
	}

	// 消しゴムくんヘルプ
	public void ClickGoEraserHelpButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );
		ShowGoEraserHelp();
	}

	// 消しゴムくんヘルプを表示
	private void ShowGoEraserHelp(bool _isFirstOpen = false)
	{
		// Zero scale before activation makes the ScaleTo grow the help from nothing. The flag is
		// overwritten on every open, so the help button always clears it.
		goEraserHelpObj.transform.SetLocalScale( 0, 0);
		goEraserHelpObj.SetActive( true );
		goEraserHelpBack.SetActive( true );
		iTween.ScaleTo(
			goEraserHelpObj,
			iTween.Hash(
				iTween.PARAM_LIST.X,		1f,
				iTween.PARAM_LIST.Y,		1f,
				iTween.PARAM_LIST.TIME,		0.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
			)
		);
		isFirstGoEraserHelp = _isFirstOpen;
	}

	// 消しゴムくんヘルプを閉じる
	public void ClickGoEraserHelpClose()
	{
		// The shrink runs 0.5 s, and the coroutine waits the same time before deactivating.
		iTween.ScaleTo(
			goEraserHelpObj.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.X,		0f,
				iTween.PARAM_LIST.Y,		0f,
				iTween.PARAM_LIST.TIME,		0.5f,
				iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeInBack
			)
		);
		StartCoroutine(_HelpClose());
	}

	private IEnumerator _HelpClose()
	{
		yield return new WaitForSeconds(0.5f);
		goEraserHelpObj.SetActive( false );
		goEraserHelpBack.SetActive( false );

		// Only the first, automatic help continues to the same sign-up check and launch as
		// ClickGoEraserButton.
		if( isFirstGoEraserHelp )
		{
			if( !SingletonCustom<NiftyNetwork>.Instance.IsSignUp() )
			{
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"ネット対戦でプロフィールを" + System.Environment.NewLine +
					"設定しないと、ランキングへ" + System.Environment.NewLine + 
					"スコアが送信されません。" + System.Environment.NewLine +
					"プレイしますか？",
					new GameObject[]{this.gameObject, null},
					new string[]{"MoveGoEraserScene", string.Empty},
					new string[]{"はい", "いいえ"},
					8f
				);
			}else{
				MoveGoEraserScene();
			}
		}
	}

	// 消しゴムくんランキングを開く
	public void ClickGoEraserRankingButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false );

		// Loads the GoEraserRanking prefab from Resources, instantiates its component at the
		// origin without a parent, then places it at local (375, 667).
		GoEraserRanking obj = Instantiate(
			(Resources.Load("GoEraserRanking") as GameObject).GetComponent<GoEraserRanking>(),
			Vector3.zero, Quaternion.identity ) as GoEraserRanking;
		obj.transform.SetLocalPositionX( 375f );
		obj.transform.SetLocalPositionY( 667f );
	}

	// パーティボタン
	public void ClickPartyBtn()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return ;
		}
		// Opens the first URL in AdManager.IM_NATIVE_HOUSE_AD_URL; the fade guard above is the
		// only check.
		Application.OpenURL( AdManager.IM_NATIVE_HOUSE_AD_URL[0]);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false );
	}
}
