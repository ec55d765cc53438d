/*
 * Runs one play of the eraser mode as a sequence of states: stage creation, the start animation,
 * then an in-game state that polls GoEraserPlayerManager until the game ends. On a failure the
 * player may be offered one continue after a video ad; on a goal the time is compared with the
 * saved best, a new best is uploaded to the ranking, and then the result screen is shown. A
 * StopWatchWithOffset times the run, formatted as mm:ss.ff for display and truncated to hundredths
 * for the best-time check. Dialog buttons and delayed steps reach this object's methods by name
 * through OpenDialog and Invoke, so those method names must stay in step with the strings.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;


public class Scene_GoEraser : StateBaseClass
{
	/// <summary>
	/// PlayerPrefs key holding 0 or 1, written by SetChallengeStartFlg and read back as a bool by
	/// IsChallengeStartFlg.
	/// </summary>
	public const string GO_ERASER_RESTART_FLG = "GO_ERASER_RESTART_FLG";

	private enum RetryType : int
	{
		HEART = 0,
		POINT     ,
	};

	/// <summary>
	/// EASY is fixed at 14, so NORMAL and HARD follow as 15 and 16.
	/// </summary>
	enum REWARD_RULER_NO : int
	{
		EASY = 14,
		NORMAL,
		HARD,
	};

	/// <summary>
	/// Minimum number of seconds after connectStartTime that _StageRetry waits before reloading the
	/// stage.
	/// </summary>
	private const float MIN_CONNECTING_TIME = 2.0f;

	private const float NOWTIME_POS_CHALLENGE			= 478.0f;
	private const float NOWTIME_POS_NOT_CHALLENGE		= 582.0f;

	[Header("ステージカメラ")]
	[SerializeField] private Camera			stageCamera;

	/// <summary>
	/// The prefab is loaded from Resources once and the instance is created once in
	/// StateStartDirectionInit; later calls only restart that same instance.
	/// </summary>
	GoEraserStart		startDirectionPref      = null;            // スタート演出
	GoEraserStart		startDirection          = null;            // スタート演出

	/// <summary>
	/// Set when the player manager reports the game has ended and cleared again by ContinueVideoAd;
	/// while it is set, the menu button, the screenshot button and Escape are ignored.
	/// </summary>
	private bool		mGameEndFlg				= false;

	public tk2dButtonController		mPauseBtn				= null;

	/// <summary>
	/// Allocated once in Init at the current screen size and passed by ref to every
	/// ScreenShotManager.Shot call.
	/// </summary>
	private Texture2D	mScreenShotTex			= null;

	public static bool mEndlessFlg				= false;

	public GoEraserStageManager		stageManager			= null;

	public GameObject	screenObject			= null;			// 画面モック

	public GameObject	mHelpObject				= null;
	public GameObject	mHelpFade				= null;

	[SerializeField] private tk2dSpriteController	fadeSprite		= null;				// フェード用スプライト

	[SerializeField] private TextMesh				bestTimeText	= null;
	[SerializeField] private TextMesh				nowTimeText		= null;

	/// <summary>
	/// Created in Init with a zero offset and only started by StartStopWatch. isStartStopwatch
	/// makes that start happen once and tells ResumePause whether timing had begun. Stopwatch.Start
	/// resumes rather than resets, so time keeps accumulating across a continue.
	/// </summary>
	private StopWatchWithOffset						stopWatch		= null;
	private bool									isStartStopwatch;

	[SerializeField] private GameObject				nowTimeObject	= null;

	private RetryType								retryType;
	private float									connectStartTime;

	private string[]								challengeLimitTimeStr;

    /// <summary>
    /// Static, so the value outlives this scene object; StateResult clears it and recomputes it on
    /// each result pass.
    /// </summary>
    public static bool isNewRecord = false; // 新記録を出したゲームならtrue

	[Header("UIアンカー")]
	[SerializeField] private Transform				UIAnchor			= null;			// UIのアンカー

	/// <summary>
	/// Filled with the final mm:ss.ff time in StateResultInit and read through GetNowTime.
	/// </summary>
	private string									nowTimeStr			= string.Empty;	// 現在のプレイ時間

	private GoEraserPauseMenuManager				pauseMenu			= null;			// PAUSEメニュー

	[SerializeField] private OnlineAccessDialog		accessDialog		= null;

	/// <summary>
	/// Static. Init and ContinueVideoAd clear it, and it is set whenever StatePause runs.
	/// </summary>
	public static bool								isShowResult		= false;
	private bool									isTransitionResult	= false;

	/// <summary>
	/// Stays null until ShowResult instantiates the result prefab; IsShowResult tests that.
	/// </summary>
	private GoEraserResultManager					resultObj			= null;			// result画面

	/// <summary>
	/// PlayerPrefs key set to 0 in Init and to 1 by ContinueVideoAd. TransitionResult offers the
	/// continue only while it is 0, which limits each play to one continue.
	/// </summary>
	public static string PREF_CONTINUE_VIDEO_AD = "PREF_CONTINUE_VIDEO_AD";

	// 初期化
	public override void Init()
	{
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		AdManager.Instance.FelloActive(false);

		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(stageCamera);

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

		// ステート設定
		SetState(StateCreateStage, true);

		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f);

		mGameEndFlg			= false;

		// The texture is sized to the screen at scene start and reused for every capture in this
		// scene.
		mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

		// The fade sprite starts hidden and fully transparent; StateFadeIn turns it on and tweens
		// it in.
		fadeSprite.gameObject.SetActive(false);
		fadeSprite.ColorA = 0.0f;

		// Resets the continue flag so that each new play can offer the video-ad continue again.
		PlayerPrefs.SetInt(PREF_CONTINUE_VIDEO_AD, 0);

		// ストップウォッチの作成
		stopWatch = new StopWatchWithOffset(default(TimeSpan));

		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);

		isShowResult										= false;
	}

	void OnDisable()
	{

		CancelInvoke();

		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ONLINE_WIN);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.GAME_OVER);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.GAME_CLEAR);
	}

	// ポーズに行く時のステート
	void StatePause()
	{
		// Parking state used while dialogs, ads or the result screen are up; all it does is mark
		// isShowResult.
		isShowResult										= true;
	}

	public void ClickMenuButton()
	{
		// The guards reject presses after the game has ended, before play has started, and while
		// network access, a scene fade or a dialog is active. OnApplicationPause and ScreenShot
		// rely on these same checks.
		if(mGameEndFlg)																		{ return; }

		if(!SingletonCustom<GoEraserPlayerManager>.Instance.GetGameStartFlg())				{ return; }

		if(!IsButtonActive())

		{ return; }

		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
		stopWatch.Stop();

		// The pause menu is created only on the first pause, from the PauseGoEraser resource, and
		// parented under UIAnchor; later pauses just show it again.
		if (pauseMenu == null)
		{
			pauseMenu = Instantiate(
					(Resources.Load("PauseGoEraser") as GameObject)
                    .GetComponent<GoEraserPauseMenuManager>(),
					UIAnchor.position,
					Quaternion.identity
				) as GoEraserPauseMenuManager;

			pauseMenu.transform.parent = UIAnchor;
		}

		ShowPauseMenu(true);
	}

	private void ShowPauseMenu(bool _flg)
	{
		// If no pause has happened yet, the menu does not exist and this does nothing.
		if (pauseMenu != null)
		{
			pauseMenu.gameObject.SetActive(_flg);
		}
	}

	private bool IsShowPauseMenu()
	{
		if (pauseMenu == null)
		{
			return false;
		}
		else
		{
			return pauseMenu.gameObject.activeSelf;
		}
	}

	public void ResumePause()
	{
		// The stopwatch restarts only if timing had begun, so resuming before the first
		// StartStopWatch call does not start the clock early.
		if(isStartStopwatch)
		{
			stopWatch.Start();
		}
	}

	void Update()
	{
		base.Update();

		// Escape acts as the menu button; ClickMenuButton checks the same conditions again.
		if( (!mGameEndFlg) &&
		    (Input.GetKeyDown(KeyCode.Escape)) &&
		    (IsButtonActive())								)
		{
			ClickMenuButton();
		}
	}

	void OnApplicationPause()
	{
		// Sending the app to the background goes through the menu button path, so the game pauses
		// whenever its guards allow it.
		ClickMenuButton();
	}

	#region 状態遷移関連

	// ステージ生成
	void StateCreateStage()
	{
		// Builds the stage and starts the eraser's appear state, then moves on to the start
		// animation.
		stageManager.CreateStage();
		SingletonCustom<GoEraserPlayerManager>.Instance.STATE_ERASER_APPER();

		SetState( StateStartDirectionInit, StateStartDirection, false );

		mIntervalTime = 0.8f;
	}

	// 登場演出初期化
	public void StateStartDirectionInit()
	{
		if( startDirection == null )
		{
			if( startDirectionPref == null)
			{
				startDirectionPref = (Resources.Load("GoEraserStartDirection") as GameObject).GetComponent<GoEraserStart>();
			}
			// The instance is placed at this object's position plus the prefab's own offset and
			// parented here, so it follows the scene object.
			startDirection = Instantiate(
					startDirectionPref,
					transform.position + startDirectionPref.transform.position,
					Quaternion.identity) as GoEraserStart;

			startDirection.transform.parent = transform;
		}

		startDirection.STATE_START(0.0f);
	}

	// 登場演出
	public void StateStartDirection()
	{
		// Stays in this state until the start animation reports that play can begin.
		if( startDirection.IsGameStart() )
		{
			SetState( StateCheckGameEndInit, StateCheckGameEnd, false );
		}
	}


	#region ゲーム中関連
	// ゲーム終了チェック初期化
	private void StateCheckGameEndInit()
	{
		// Sets the game-start flag, which ClickMenuButton and ClickScreenShotButton both require.
		SingletonCustom<GoEraserPlayerManager>.Instance.SetGameStartFlg( true );
	}

	// ゲーム終了チェック
	private void StateCheckGameEnd()
	{
		// Once more than a second has passed in this state, the on-screen time is refreshed every
		// frame. For example, 75.456 s of elapsed time shows as 01:15.45, because ff cuts the
		// value to hundredths and mm wraps after 59 minutes.
		if(mStateTime > 1.0f)
		{
			SingletonCustom<GoEraserPlayerManager>.Instance.SetGameStartFlg( true );
			nowTimeText.text = new DateTime(0).Add(stopWatch.ElapsedTimeSpan).ToString("mm:ss.ff");
		}

		if( SingletonCustom<GoEraserPlayerManager>.Instance.GetGameEndFlg() )
		{
			stopWatch.Stop();
		
			mGameEndFlg = true;

			// On a failure the result path starts at once. On a goal, eraser 154 is unlocked, the
			// clear sound plays after 0.6 s, and TransitionResult is scheduled 10 s later as a
			// fallback while StateResultCheck waits for the player manager.
			if (!SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal() )
			{
				mIntervalTime = 2.0f;
				TransitionResult();
			}
			else
			{
                GameSaveData.OpenEraser(154, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
				Invoke("DelayClearSe", 0.6f);
				Invoke("TransitionResult", 10.0f);
				SetState( StateResultCheck, true);

			}
		}
	}

	void StateResultCheck()
	{
		if (SingletonCustom<GoEraserPlayerManager>.Instance.IsTransitionResult())
		{
			// The pending 10 s fallback is cancelled first so that TransitionResult runs only
			// once.
			CancelInvoke("TransitionResult");
			TransitionResult();
		}
	}

	#endregion ゲーム中関連

	void TransitionResult()
	{
		// The continue is offered only when it is unused, the player failed and the network is
		// reachable; the dialog opens after 1 s while the scene parks in StatePause. Every other
		// case, such as a second failure after a continue, goes straight to the result states.
		if (PlayerPrefs.GetInt(PREF_CONTINUE_VIDEO_AD, 0) == 0)
		{
			if (!SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal())
			{
				SetState(StatePause, true);

				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					Invoke("ShowContinueVideoAdDialog", 1.0f);
				}
				else
				{
					SetState(StateResultInit, StateResult, false);
				}
			}
			else
			{
				SetState(StateResultInit, StateResult, false);
			}
		}
		else
		{
			SetState(StateResultInit, StateResult, false);
		}
	}

	void DelayClearSe()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR, false, 0f, 1f);
	}

	void ShowContinueVideoAdDialog()
	{
		// The buttons call PlayVideoAdContinue for yes and NoContinue for no on this object.
		SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
			"動画を見て" + System.Environment.NewLine + "コンティニュー" + System.Environment.NewLine + "しますか？",
			new GameObject[] { this.gameObject, this.gameObject },
			new string[] { "PlayVideoAdContinue", "NoContinue" },
			new string[] { "はい", "いいえ" },
			-1,
			false,
			0.3f);
	}

	void PlayVideoAdContinue()
	{
		// Reachability is checked again because it may have changed while the dialog was open. If
		// the device is offline or no ad can play, an error dialog opens whose close calls
		// FailedVideoAd, which leads to the result.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (AdManager.Instance.IsCanPlayVideAd())
			{
				AdManager.Instance.PlayVideoAd(true, CallBackCompleteVideoAdContinue);
			}
			else
			{
				// 通信エラー
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"通信に失敗しました",
					this.gameObject,
					"FailedVideoAd",
					-1,
					false,
					1.0f);
			}
		}
		else
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"通信に失敗しました",
				this.gameObject,
				"FailedVideoAd",
				-1,
				false,
				1.0f);
		}
	}

	void CallBackCompleteVideoAdContinue()
	{
		ContinueVideoAd();
	}

	void FailedVideoAd()
	{
		SetState(StateResultInit, StateResult, false);
	}

	void NoContinue()
	{
		// Waits 0.6 s before entering the result states.
		Invoke("DelayResult", 0.6f);
	}

	void DelayResult()
	{
		SetState(StateResultInit, StateResult, false);
	}

	// ゲーム結果（リザルト）の初期化
	void StateResultInit()
	{
		// Captures the final time string and hides the pause menu before the result is built.
		nowTimeStr = new DateTime(0).Add(stopWatch.ElapsedTimeSpan).ToString("mm:ss.ff");
		ShowPauseMenu(false);
	}
	// ゲーム結果（リザルト）
	void StateResult()
	{
		// The result is built only while the pause menu is hidden. Whatever the outcome, the state
		// moves to StatePause at the end, so this body runs once.
		if (!IsShowPauseMenu())
		{
			isNewRecord = false;
            if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal())
            {
                double best = 0.0;
                // ★ベストタイム
                double now = ToRoundDown(stopWatch.ElapsedTimeSpan.TotalSeconds, 2);
                best = GameSaveData.GetGoEraserBestTime();
                isNewRecord = now < best;

                if (isNewRecord)
                {
                    GameSaveData.SetGoEraserBestTime(now);
					SendScoreRanking();
                }
                else
                {
					ShowResult();
                }
            }
            else
            {
				ShowResult();
            }

            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_00);
        }

		// ステートを変更
		SetState(StatePause, true);
	}

	void ShowResult()
	{
		// The result prefab is placed under UIAnchor at its local origin; the sound that plays
		// depends on whether the goal was reached.
		resultObj = Instantiate(
			(Resources.Load ("GoEraserResult") as GameObject).GetComponent<GoEraserResultManager> (),
			Vector3.zero,
			Quaternion.identity) as GoEraserResultManager;

		resultObj.transform.parent = UIAnchor;
		resultObj.transform.localPosition = Vector3.zero;

		// ステートを変更
		SetState(StatePause, true);

		if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal())
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN, false, 0f, 1f);
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_OVER, false, 0f, 1f);
		}
	}

	void SendScoreRanking()
	{
		// Also run again by the yes button of the retry dialogs. When signed up, it logs in if
		// needed and then fetches user data with the stored object id, showing the access dialog
		// and hiding the bottom banner while it waits. When not signed up, the score is marked
		// unsent and the result is shown.
		if (SingletonCustom<NiftyNetwork>.Instance.IsSignUp())
		{
			if (!SingletonCustom<NiftyNetwork>.Instance.IsLogin())
			{
				SingletonCustom<NiftyNetwork>.Instance.CallLogIn(CallbackLogIn);
			}
			else
			{
				// ユーザーネーム・パスワードの取得
				string tmp = PlayerPrefs.GetString("DEFINE_OBJECTID", string.Empty);
				SingletonCustom<NiftyNetwork>.Instance.CallGetUserData(tmp, CallbackGetUserData);
			}

			accessDialog.Show(false,true);
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
		}
		else
		{
			//サインアップしていない
			PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 1);

			ShowResult();
		}
	}

	/// <summary>
	/// ログイン処理のコールバック
	/// </summary>
	/// <param name="value">Value.</param>
	void CallbackLogIn(NiftyNetwork.ReturnValue value)
	{
		// Any failure opens a retry dialog: yes calls SendScoreRanking again and no calls
		// NoSendScore, which shows the result. The access dialog is hidden, the banner is restored
		// and the score is marked unsent.
		if (value.success)
		{
			// ユーザーネーム・パスワードの取得
			string tmp = PlayerPrefs.GetString("DEFINE_OBJECTID", string.Empty);
			SingletonCustom<NiftyNetwork>.Instance.CallGetUserData(tmp, CallbackGetUserData);
		}
		else
		{
			// ログイン失敗
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"通信に失敗しました" + System.Environment.NewLine + "スコアを再送信しますか?",
				new GameObject[] { this.gameObject, this.gameObject },
				new string[] { "SendScoreRanking", "NoSendScore" },
				new string[] { "はい", "いいえ" },
				-1,
				false,
				0.3f);
			accessDialog.Hide();
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
			PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 1);
		}
	}

	/// <summary>
	/// LogInした時、ユーザー名とパスワードを取得後呼ばれるコールバック
	/// </summary>
	/// <param name="value">Value.</param>
	void CallbackGetUserData(NiftyNetwork.ReturnValue value)
	{
		if (value.success)
		{
			// Sends the saved best time, which StateResult has just written, rather than
			// recomputing the current run's time.
			DateTime dt = new DateTime(0);
			dt = dt.AddSeconds(GameSaveData.GetGoEraserBestTime());
			// ランク送信
			SingletonCustom<NiftyNetwork>.Instance.CallSendGoEraserRank(value.userName, dt.ToString("mm:ss.ff"), true, CallbackSendRank);
		}
		else
		{
			// ログイン失敗
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"通信に失敗しました" + System.Environment.NewLine + "スコアを再送信しますか?",
				new GameObject[] { this.gameObject, this.gameObject },
				new string[] { "SendScoreRanking", "NoSendScore" },
				new string[] { "はい", "いいえ" },
				-1,
				false,
				0.3f);
			accessDialog.Hide();
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
			PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 1);
		}
	}

	/// <summary>
	/// ランクを送信後、呼ばれるコールバック
	/// </summary>
	/// <param name="value">Value.</param>
	void CallbackSendRank(NiftyNetwork.ReturnSendGoEraserRank value)
	{
		// On success the confirmation dialog's close leads to CompleteCloseScoreDialog, which
		// shows the result after 0.5 s, and the unsent mark is cleared.
		if (value.success)
		{
			Debug.Log("ランクを送信しました");
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"スコアを送信しました",
				this.gameObject,
				"CompleteCloseScoreDialog",
				-1,
				true,
				1.0f);
			accessDialog.Hide();
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
			PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 0);
		}
		else
		{
			Debug.Log("通信に失敗しました");
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				"通信に失敗しました" + System.Environment.NewLine + "スコアを再送信しますか?",
				new GameObject[] { this.gameObject, this.gameObject },
				new string[] { "SendScoreRanking", "NoSendScore" },
				new string[] { "はい", "いいえ" },
				-1,
				false,
				0.3f);
			accessDialog.Hide();
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
			PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 1);
		}
	}

	void CompleteCloseScoreDialog()
	{
		Invoke("ShowResult", 0.5f);
	}

	void NoSendScore()
	{
		ShowResult();
	}

	public void SetNowTime(string _time)
	{
		nowTimeStr = _time;
	}

	public string GetNowTime()
	{
		return nowTimeStr;
	}
	#endregion 状態遷移関連

	public void ClickRetryButton()
	{
		// Reloads this mode's scene directly.
		RetryStage();
	}

	void PlayVideoAdChallenge()
	{
	}

	void CallBackCompleteVideoAdRetry()
	{
	}

	public void CallbackRetryTime(NiftyNetwork.ReturnTime value)
	{
	}

	void ReturnTitle()
	{
		StartCoroutine(_ReturnTitle());
	}
	private IEnumerator _ReturnTitle()
	{
		// ダイアログが開いていたら閉じるのを待つ
		while (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() == true)
		{
			yield return null;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	private IEnumerator _StageRetry()
	{
		// The do-while yields at least one frame, then keeps waiting until MIN_CONNECTING_TIME
		// seconds have passed since connectStartTime.
		do
		{
			yield return null;
		} while (Time.realtimeSinceStartup - connectStartTime <= MIN_CONNECTING_TIME);

		RetryStage();
	}

	private void RetryStage(float _loadingDelay = 0.0f)
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
	}

	void UpdateChallengeLimitTime()
	{
	}

	public void StartStopWatch()
	{
		// Does nothing after the first call until ContinueVideoAd clears isStartStopwatch.
		if(!isStartStopwatch)
		{
			stopWatch.Start();
			isStartStopwatch = true;
		}
	}

	public double GetStopWatchTime()
	{
		// Seconds truncated to two decimals, for example 12.349 becomes 12.34.
		return ToRoundDown(stopWatch.ElapsedTimeSpan.TotalSeconds, 2);
	}

	void ContinueVideoAd()
	{
		// Clears the end flags here and in the player manager, returns to the game-end check state
		// and brings the eraser back. It marks the continue as used so that a later failure goes
		// straight to the result.
		mGameEndFlg = false;
		SingletonCustom<GoEraserPlayerManager>.Instance.SetGameEndFlg(false);
		SetState(StateCheckGameEndInit, StateCheckGameEnd, false);
		SingletonCustom<GoEraserPlayerManager>.Instance.STATE_CONTINUE_ERASER_APPEAR();
		isStartStopwatch = false;

		PlayerPrefs.SetInt(PREF_CONTINUE_VIDEO_AD, 1);

		isShowResult = false;
	}

	void StateFadeIn()
	{
		fadeSprite.gameObject.SetActive(true);

		// Tweens the sprite's alpha from 0 to 1 over 0.5 s through SetValueFade.
		iTween.ValueTo(
			this.gameObject,
			iTween.Hash(
				"from", 0.0f,
				"to", 1.0f,
				"time", 0.5f,
				"onupdate", "SetValueFade"));
	}

	void StateFadeOut()
	{
		// Builds the result first, then fades the sprite out; OnCompleteFade hides it when the
		// fade ends.
		StateResult();

		iTween.ValueTo(
			this.gameObject,
			iTween.Hash(
				"from", 1.0f,
				"to", 0.0f,
				"time", 0.5f,
				"onupdate", "SetValueFade",
				"oncomplete", "OnCompleteFade",
				"oncompletetarget", this.gameObject));
	}

	void SetValueFade(float _alpha)
	{
		fadeSprite.ColorA = _alpha;
	}

	void OnCompleteFade()
	{
		fadeSprite.gameObject.SetActive(false);
	}

	public static int GetEndlessStageNum()
	{
		return GameSaveData.LoadEndlessNowData();
	}

	public bool IsChallengeStartFlg()
	{
		// Any nonzero stored value reads as true; the value defaults to 0, which reads as false.
		return Convert.ToBoolean(PlayerPrefs.GetInt(GO_ERASER_RESTART_FLG, 0));
	}

	public static void SetChallengeStartFlg(bool _flg)
	{
		if(_flg)
		{
			PlayerPrefs.SetInt(GO_ERASER_RESTART_FLG, 1);
		}
		else
		{
			PlayerPrefs.SetInt(GO_ERASER_RESTART_FLG, 0);
		}

		// Saved straight away so the flag persists even if the app quits before the next automatic
		// save.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 新記録フラグを設定
	/// </summary>
	/// <param name="_value">true で新記録を出したステージ</param>
	public void SetNewRecordFlg(bool _value)
	{
		isNewRecord = _value;
	}

    /// <summary>
    /// 新記録を出したゲームならtrue
    /// </summary>
    /// <returns></returns>
    public bool IsNewRecord()
    {
        return isNewRecord;
    }

    // ボタンが正常に反応するかどうか
    bool IsButtonActive()
	{
		// False while a network access, a scene fade or a dialog is in progress.
		return
			!SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()		&&
			!SingletonCustom<SceneManager>.Instance.GetFadeFlg()		&&
			!SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog();
	}

	public void ClickScreenShotButton()
	{
		if(!SingletonCustom<GoEraserPlayerManager>.Instance.GetGameStartFlg())		{ return; }
		if(mGameEndFlg)																{ return; }

		// ボタンが反応してなかったら処理しない
		if( !IsButtonActive() )														{ return; }

		// ポーズステートへ
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);

		StartCoroutine(ScreenShot());
	}

	IEnumerator ScreenShot()
	{
		// Waiting for the end of the frame lets rendering finish before the capture; the second
		// wait comes before the path is handed to the viewer.
		yield return new WaitForEndOfFrame();
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");
		yield return new WaitForEndOfFrame();
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);
		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
		ClickMenuButton();
	}

	public void ClickResultScreenShotButton()
	{
	}

	IEnumerator ScreenShotResult()
	{
		yield return new WaitForEndOfFrame();
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");
		yield return new WaitForEndOfFrame();
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);
		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
	}

	IEnumerator ScreenShotTwitter()
	{
		yield return new WaitForEndOfFrame();
		string screenShotPath = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");
		yield return new WaitForEndOfFrame();
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(screenShotPath);

		if(Define.IsEnglishLanguage())
		{
		}
	}

	public void ClickTwitterButton()
	{
	}

	double ToRoundDown(double dValue, int iDigits)
	{
		// Truncates toward zero at iDigits decimals. For example, 3.14159 with 2 digits becomes
		// Floor(314.159)/100 = 3.14, and -3.14159 becomes Ceiling(-314.159)/100 = -3.14.
		double dCoef = System.Math.Pow(10, iDigits);

		return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
			System.Math.Ceiling(dValue * dCoef) / dCoef;
	}

	public bool IsShowResult()
	{
		// True once ShowResult has created the result object.
		return resultObj != null;
	}
}
