/*
 * Runs one mini game as a state machine on StateBaseClass. Init places the camera from the
 * selected game's data, swaps the BGM and banners, and enters stage creation. A retry skips
 * straight to checking for game end. Otherwise a help dialog appears, and its OK asks a network
 * clock whether today's play was already used. Once the start direction has played,
 * StateCheckGameEnd polls for failure or clear, and StateGameEnd starts the eraser direction that
 * Update waits on before opening the result. PlayerPrefs hold the selected game number, a retry
 * flag that survives the scene reload, and a played flag for each date.
 */
using UnityEngine;
using System.Collections;

public class Scene_MiniGame : StateBaseClass
{
	/// <summary>
	/// Stored by SetSelectMiniGameNo and read back in Init as the index into
	/// MiniGame_Data.mMiniGameData; it falls back to 0 when unset.
	/// </summary>
	public static readonly string PREF_SELECT_MINIGAME_NO = "PREF_SELECT_MINIGAME_NO";
	public static readonly string TAG_TARGET_OBJ = "TargetObj";
	public static readonly string TAG_PLAYER = "MyPack";

	public Camera m3DCamera;
	public Vector3 m3DCameraPntBackUp;
	public GameObject mPauseObject;
	public MiniGame_Start mStartDirection;
	/// <summary>
	/// Becomes true once the game fails or clears, and while it is set the pause button and Escape
	/// do nothing. Init and StateCheckGameEndInit reset it to false.
	/// </summary>
	private bool mGameEndFlg;
	/// <summary>
	/// A screen-sized buffer created in Init and passed by ref to ScreenShotManager.Shot on each
	/// capture.
	/// </summary>
	private Texture2D mScreenShotTex;
	private static readonly string PREF_MINIGAME_RETRY = "PREF_MINIGAME_RETRY";
	public GameObject mScreenShotButton;

	public GameObject mHomerunTitleDialog;
	public GameObject mHomerunTimeDialog;
	public MiniGame_HomerunEraser mHomerunEraser;
	public MiniGame_Dialog mMiniGameDialog;
	/// <summary>
	/// True while a time request is in flight; ClickHelpOK ignores taps until CallbackTime clears
	/// it.
	/// </summary>
	private bool accessFlg;

	public static void SetSelectMiniGameNo(int _no)
	{
		PlayerPrefs.SetInt(PREF_SELECT_MINIGAME_NO, _no);
		PlayerPrefs.Save();
	}

	public static int GetSelectMiniGameNo()
	{
		return PlayerPrefs.GetInt(PREF_SELECT_MINIGAME_NO, 0);
	}

	/// <summary>
	/// Stored as 1 or 0. ClickRetryButton sets it before reloading this scene, and StateCreateStage
	/// reads it and then clears it, so only the next load skips the help dialog.
	/// </summary>
	public static bool gsMiniGameRetry
	{
		get { return PlayerPrefs.GetInt(PREF_MINIGAME_RETRY, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(PREF_MINIGAME_RETRY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public override void Init()
	{
		mHomerunTitleDialog.SetActive(false);
		mHomerunTimeDialog.SetActive(false);
		// localPosition returns a Vector3 copy. The shared CalcManager vector takes that copy,
		// gets its y replaced and is written back whole.
		CalcManager.mCalcVector3 = m3DCamera.transform.localPosition;
		CalcManager.mCalcVector3.y = MiniGame_Data.mMiniGameData[GetSelectMiniGameNo()].mCameraPos;
		m3DCamera.transform.localPosition = CalcManager.mCalcVector3;
		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(m3DCamera);

		// BGMを止める
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		// Stageを生成するステートに遷移させる
		SetState(StateCreateStage, true);
		// ミニゲーム用のBGMを再生
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f);

		mGameEndFlg = false;
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
		AdManager.Instance.FelloActive(false);
		mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
	}

	// ステージを生成するステート
	public void StateCreateStage()
	{
		// ステージを生成する
		SingletonCustom<MiniGame_MiniGameManager>.Instance.CreateStage();
		SingletonCustom<MiniGame_PlayerManager>.Instance.SetCamera(m3DCamera);
		SingletonCustom<MiniGame_PlayerManager>.Instance.APPEAR_ERASER();

		// リトライ
		if (gsMiniGameRetry)
		{
			// A retry goes straight to the game-end check and skips the help dialog and start
			// direction.
			mIntervalTime = 1.0f;
			SetState(StateCheckGameEndInit, StateCheckGameEnd);
			// Cleared right after being read, so the scene's next ordinary entry shows the help
			// dialog again.
			gsMiniGameRetry = false;
		}
		else
		{
			mIntervalTime = 0.5f;
			SetState(StateHelpWaitInit, StateHelpWait);
		}
	}

//-------------------------------------------------------------------
//演出
//-------------------------------------------------------------------
	public void StateHelpWaitInit()
	{
		mHomerunTitleDialog.SetActive(true);
		// Starts at zero scale so the tween grows the dialog to full size over 0.4 seconds.
		mHomerunTitleDialog.transform.localScale = new Vector3(0, 0, 1);
		iTween.ScaleTo(mHomerunTitleDialog, iTween.Hash("x", 1
													, "y", 1
													, "time", (float)0.4
													, "islocal", true
													, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void StateHelpWait()
	{
	}

	public void ClickHelpOK()
	{
		// Blocks a second request while the first is still waiting for CallbackTime.
		if( accessFlg )
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0, 1f);
		// The request is asynchronous, and its result, success or failure, arrives in
		// CallbackTime.
		SingletonCustom<NiftyNetwork>.Instance.CallNowTime( CallbackTime );
		accessFlg = true;
		Debug.Log("CallNowTime");
	}

	/// <summary>
	/// Takes the same path as a successful CallbackTime for a fresh day, but with no time request
	/// and no date saved, so the daily limit is neither checked nor used up.
	/// </summary>
	public void DebugClickHelpOK()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0, 1f);
		iTween.ScaleTo(mHomerunTitleDialog, iTween.Hash("x", 0
													, "y", 0
													, "time", (float)0.4
													, "islocal", true
													, "easetype", iTween.EaseType.easeOutQuad));
		mIntervalTime = 0.5f;
		SetState(StateStartDirectionInit, StateStartDirection);
		mHomerunTimeDialog.SetActive(false);
	}

	public void ClickHelpNo()
	{
		// Ignored during a fade so a scene change that is already running is not started twice.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0, 1f);
	}

	public void ClickTimeDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
		mHomerunTimeDialog.SetActive(false);
	}

	// 演出を始めるステート
	public void StateStartDirectionInit()
	{
	}

	// 演出を行うステート
	public void StateStartDirection()
	{
		// 演出を始める
		mStartDirection.STATE_START();
		// From here the game runs until StateCheckGameEnd sees failure or clear.
		SetState(StateCheckGameEndInit, StateCheckGameEnd);
		// インターバルを設定
		mIntervalTime = 1.0f;
	}


	// ゲームが終わったか調べるステート
	public void StateCheckGameEndInit()
	{
		mGameEndFlg = false;
		SingletonCustom<MiniGame_PlayerManager>.Instance.SetGameStartFlg(true);
	}

	// ゲームが終わったか調べるステート
	public void StateCheckGameEnd()
	{
		// Failure and clear lead to the same end state; failure is checked first, so a frame where
		// both are true still ends only once.
		if (SingletonCustom<MiniGame_MiniGameManager>.Instance.IsGameFailed())
		{
			SetState(StateGameEnd, true);
			mGameEndFlg = true;
			mIntervalTime = 1.0f;
			mScreenShotButton.SetActive(false);
		}
		else if (SingletonCustom<MiniGame_MiniGameManager>.Instance.IsGameClear())
		{
			SetState(StateGameEnd, true);
			mGameEndFlg = true;
			mIntervalTime = 1.0f;
			mScreenShotButton.SetActive(false);
		}
	}

	// ゲーム終了ステート
	public void StateGameEnd()
	{
		mHomerunEraser.mDirectionFlg = true;
		Debug.Log("StateGameEnd");
		// Leaves no active state. Opening the result is then handled by Update, once the eraser's
		// direction finishes.
		SetState(null, true);
	}

	public void ClickPauseButton()
	{
		if (mGameEndFlg)
		{
			return;
		}

		mPauseObject.SetActive(true);
		// Only pauses the game here; resuming is left to whatever mPauseObject shows.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
	}

	public void ClickScreenShotButton()
	{
		// The game stays paused through the capture and preview, since nothing in this coroutine
		// resumes it.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
		StartCoroutine(ScreenShot());
	}

	private IEnumerator ScreenShot()
	{
		// Waiting for the end of the frame lets rendering finish before the screen is read into
		// mScreenShotTex.
		yield return new WaitForEndOfFrame();


		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

		yield return new WaitForEndOfFrame();

		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);
		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
	}

	private void Update()
	{
		// StateBaseClass's own per-frame work runs before this scene's checks.
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickPauseButton();
		}

		// The flag is cleared straight away, so the result opens once even though the eraser keeps
		// reporting the end.
		if (mHomerunEraser.mDirectionFlg && mHomerunEraser.mDirectionEndFlg)
		{
			mHomerunEraser.mDirectionFlg = false;
			SingletonCustom<MiniGame_MiniGameManager>.Instance.OpenMiniGameResult();
		}
	}

	public void ClickRetryButton()
	{
		// Retry is refused only when the game has ended and a fade is running; during play it goes
		// ahead even mid-fade.
		if (mGameEndFlg && SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MINI_GAME, LoadingManager.FADE_TYPE.OUT);
		// Read by the next Init's StateCreateStage to skip the help dialog.
		gsMiniGameRetry = true;
	}

	public void CallbackTime( NiftyNetwork.ReturnTime time )
	{
		accessFlg = false;
		if( time.success )
		{
			// A date with no saved flag reads as 0 and passes. The first OK on a given day
			// therefore starts the game and records the day. A second OK that day gets the time
			// dialog instead.
			if( CheckDayGame( time.dateTime.Value ) )
			{
				// 保存
				SetDayGameNum( time.dateTime.Value );

				iTween.ScaleTo(mHomerunTitleDialog, iTween.Hash("x", 0
															, "y", 0
															, "time", (float)0.4
															, "islocal", true
															, "easetype", iTween.EaseType.easeOutQuad));
				mIntervalTime = 0.5f;
				SetState(StateStartDirectionInit, StateStartDirection);
			}
			else
			{
				mHomerunTimeDialog.SetActive(true);
				mHomerunEraser.SetLastPlay();
			}
		}
		else
		{
			// 通信エラー
			mMiniGameDialog.Show( MiniGame_Dialog.FAILED_TYPE.NONE );
		}
	}

	private void SetDayGameNum( System.DateTime dateTime )
	{
		// 現在の日時を保存
		PlayerPrefs.SetInt( "DEFINE_MINI_GAME_" + dateTime.ToString( "yyyy/MM/dd" ), 1 );
		// 日時を保存
		PlayerPrefs.SetInt( "DEFINE_MINI_GAME_YEAR",		dateTime.Year );
		PlayerPrefs.SetInt( "DEFINE_MINI_GAME_MONTH",		dateTime.Month );
		PlayerPrefs.SetInt( "DEFINE_MINI_GAME_DAY",		dateTime.Day );
	}

	private bool CheckDayGame( System.DateTime dateTime )
	{
		bool result = true;

		// A date never played has no key, so the default 0 leaves result true.
		int num = PlayerPrefs.GetInt( "DEFINE_MINI_GAME_" + dateTime.ToString( "yyyy/MM/dd" ), 0 );
		if( num != 0 )
		{
			result = false;	// アクセスできない
		}
		return result;
	}
}
