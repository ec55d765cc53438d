/*
 * Runs the main match scene as a state machine inherited from StateBaseClass, where each SetState
 * call names the per-frame state method and sometimes an init method, and mIntervalTime is set
 * right after. Init sets music, ads and buttons, then enters the stage-building state. From there
 * control goes to an optional start animation and a state that polls MainEraserManager for the
 * game's end. A single-player win saves progress and loops back to build the next stage, a loss
 * shows the failure panel, and multiplayer zooms the camera on the winner and shows a local or
 * online result panel. Mode and progress are shared through PlayerPrefs keys (SINGLE_MODE_FLG,
 * DEFINE_BATTLE, CONTINUE_FLG, ENDLESS_RESTART_FLG) and GameSaveData counters. Menus and panels
 * are loaded from Resources on first use and parented under mUIAnchor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Scene_Main : StateBaseClass
{
    /// <summary>
    /// ゲーム状態
    /// </summary>
    private enum GAME_TYPE
    {
        SINGLE,
        MULTI,
        ONLINE,
    };

    public const string ENDLESS_STAGE_FLG = "ENDLESS_STAGE_FLG";
    /// <summary>
    /// PlayerPrefs key that is 1 once a run has played its start animation. It is set when that
    /// animation starts and cleared when a failure or multiplayer result is shown. While it is 1,
    /// later stages and scene reloads skip the animation and the play-count increment.
    /// </summary>
    public const string ENDLESS_RESTART_FLG = "ENDLESS_RESTART_FLG";

    /// <summary>
    /// Each *Pref field caches a prefab loaded from Resources, and the matching *Object field holds
    /// the one instance made from it. Both stay null until the first time they are needed, and the
    /// instance is reused after that.
    /// </summary>
    private GameObject mMultiResultObjPref;
    private GameObject mMultiResultObject;
    private GameObject mOnlineResultObjPref;
    private GameObject mOnlineResultObject;
    private ResultEndlessFailedManager mResultEndlessFailedObjPref;
    private ResultEndlessFailedManager mResultEndlessFailedObject;
    private PauseMenuManager mSingleMenuObjPref;
    private PauseMenuManager mSingleMenuObject;
    private PauseMenuManager mMultiMenuObjPref;
    private PauseMenuManager mMultiMenuObject;
    private GameStart mStartDirectionPref;
    private GameStart mStartDirection;
    private EndlessNextStage mEndlessNextStage;
    public Main3DObjectManger mMain3DObjectManger;
    /// <summary>
    /// True from the moment the game end is detected until EndlessNextStageInit runs. While it is
    /// true, ClickMenuButton ignores input, so the pause menu cannot open over the end-of-game
    /// flow.
    /// </summary>
    private bool mGameEndFlg;

    public tk2dButtonController mPauseBtn;
    public tk2dButtonController mScreenShotBtn;
    private Texture2D mScreenShotTex;

    public static bool mEndlessFlg;
    private float[] mEndlessStageNumEffectRate;
    /// <summary>
    /// Set when a single-mode clear brings the stage counter to a multiple of 5, and reset to false
    /// in Init. Static, so other scenes read it through GetBossDeathFlg.
    /// </summary>
    private static bool mBossDeathFlg;

    public MainStageManager mMainStageManager;
    public GameObject mMainScreenObject;

    [SerializeField]
    [Label("UIアンカー")]
    Transform mUIAnchor;

    [Label("バックフェード")]
    [SerializeField]
    GameObject mBackFade;
    
    [Label("通信失敗ダイアログ")]
    [SerializeField]
    GameObject mAccessFailedDialog;
    /// <summary>
    /// Time at which the app went to the background during an online battle. On resume it is
    /// compared against a 60-second limit.
    /// </summary>
    DateTime saveTime;

    /// <summary>
    /// Prepares the scene on entry: points the global camera at the stage camera, stops any music,
    /// picks the first state, counts a new play, starts music, and sets ads and buttons for the
    /// mode.
    /// </summary>
    public override void Init()
    {
        SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(mMainStageManager.GetStageCamera());

        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

        mEndlessFlg = true;
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1) {
            SetState(StateCreateObjectEndlessStage);
        } else {
            SetState(StateCreateObjectEndlessStage);
        }

        // Counts a play only when the restart flag is 0, so reloading MAIN in the middle of a run
        // does not count as a new play.
        if (!IsEndlessStartFlg())
        {
            GameSaveData.AddEndlessPlayNum();
        }
        // Online battles get their own track. Otherwise the track comes from a switch on the area
        // number.
        if (PlayerPrefs.GetInt("DEFINE_BATTLE",0)==1) {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_MAIN,true,0,0.5f,1);
        }else if (mEndlessFlg) {
            switch (GetEndlessAreaNum())
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
            }
        } else {
            switch (Main3DObjectManger.GetSelectAreaNo())
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f, 1);
                    break;
            }
        }
        mGameEndFlg = false;

        // Hides the top banner and shows the bottom one during play.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        AdManager.Instance.FelloActive(false);

        mBossDeathFlg = false;

        // Screen-sized texture made once per scene. ScreenShot fills it by ref on every capture.
        mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

        // Online battles hide the pause and screenshot buttons. Update and OnApplicationPause also
        // skip the menu through IsOnlineBattle, which also requires SINGLE_MODE_FLG to be 0.
        if (PlayerPrefs.GetInt("DEFINE_BATTLE") == 1) {
            SingletonCustom<MainScreenManager>.Instance.ShowOnlinePlayerName(true);
            mPauseBtn.gameObject.SetActive(false);
            mScreenShotBtn.gameObject.SetActive(false);
        } else {
            mPauseBtn.gameObject.SetActive(true);
            mScreenShotBtn.gameObject.SetActive(true);
        }

        // A fresh single-mode run (CONTINUE_FLG 0) overwrites the saved continue eraser data with
        // an empty string.
        if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 && PlayerPrefs.GetInt("SINGLE_MODE_FLG")==1) {
            CustomDataManager.SetContinueCustomEraserData(string.Empty);
        }
    }

    /// <summary>
    /// Empty state used as the idle end point once a result panel is showing. Nothing else happens
    /// until a scene change.
    /// </summary>
    void StatePause()
    {
    }

    /// <summary>
    /// Opens the pause menu for the current mode. It returns early after the game has ended or
    /// before MainEraserManager reports that the game has started. The menu is created once, at the
    /// anchor position plus the prefab's own offset, then shown again on later calls. The
    /// single-mode menu is also refreshed with the current endless stage data each time.
    /// </summary>
    public void ClickMenuButton()
    {
        if (mGameEndFlg) 
            return;
        if (!SingletonCustom<MainEraserManager>.Instance.GetGameStartFlg())
            return;

        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1) {
	        if (mSingleMenuObject == null) {
	            if(mSingleMenuObjPref == null) {
		            mSingleMenuObjPref = (Resources.Load("UI/PauseSingleMenuAnchor") as GameObject).GetComponent<PauseMenuManager>();
		        }
		        mSingleMenuObject = GameObject.Instantiate(mSingleMenuObjPref, mUIAnchor.transform.position + mSingleMenuObjPref.transform.position, Quaternion.identity) as PauseMenuManager;
		        mSingleMenuObject.transform.parent = mUIAnchor;
            }
	        ShowMenuSingle(true);
	        mSingleMenuObject.SetEndlessStageData();
        }else {
	        if (mMultiMenuObject == null) {
        		if(mMultiMenuObjPref == null) {
        			mMultiMenuObjPref = (Resources.Load("UI/PauseMulitiMenuAnchor") as GameObject).GetComponent<PauseMenuManager>();
		        }
		        mMultiMenuObject = GameObject.Instantiate(mMultiMenuObjPref,mUIAnchor.transform.position + mMultiMenuObjPref.transform.position , Quaternion.identity) as PauseMenuManager;
		        mMultiMenuObject.transform.parent = mUIAnchor;
            }
	        ShowMenuMulti(true);
        }

        SetPauseFlg(PAUSE_LEVEL.GAME);
        Debug.Log("ClickMenuButton");
    }

    /// <summary>
    /// Pauses first, then captures. If the endless failure panel is visible, the two icon ads are
    /// hidden as well.
    /// </summary>
    public void ClickScreenShotButton()
    {
        SetPauseFlg(PAUSE_LEVEL.GAME);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);

        if ((mResultEndlessFailedObject != null)) {
            if (mResultEndlessFailedObject.gameObject.activeSelf) {
                AdManager.Instance.ShowIMobileIcon(0, false);
                AdManager.Instance.ShowIMobileIcon(1, false);
                Debug.Log("リザルト");
            }
        }

        StartCoroutine(ScreenShot());
    }

    /// <summary>
    /// Hides icon ads 0 and 1, then waits for the end of the frame so the screen is captured after
    /// rendering finishes. Shot writes into mScreenShotTex and returns a saved path, and that path
    /// is passed back to ScreenShotManager for display after one more frame.
    /// </summary>
    IEnumerator ScreenShot()
    {
        for (int i = 0; i < 2; i++) {
            AdManager.Instance.ShowIMobileIcon(i, false);
        }
        yield return new WaitForEndOfFrame();

        string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

        yield return new WaitForEndOfFrame();

        SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);
        SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
    }

    void Update()
    {
        // The base Update drives the state machine, so it has to run every frame before the key
        // check.
        base.Update();

        // Escape (the Android back key) works like the menu button, except in online battles.
        if (Input.GetKeyDown(KeyCode.Escape) && !IsOnlineBattle()) {
            ClickMenuButton();
        }
    }

    /// <summary>
    /// Offline, sending the app to the background opens the pause menu, which still obeys
    /// ClickMenuButton's guards. Online, only the time is noted. On resume after 60 seconds or
    /// more, the access-failed dialog and back fade are shown. The dialog grows from scale 0.01 to
    /// 1 over 0.2 s with easeOutQuad, and the game pauses after the same 0.2 s. A shorter absence
    /// does nothing.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause) {
            if (IsOnlineBattle()) {
                saveTime = DateTime.Now;
            } else {
                ClickMenuButton();
            }
        } else {
            if (IsOnlineBattle()) {
                if ((DateTime.Now - saveTime).TotalSeconds >= 60.0)
                {
                    mAccessFailedDialog.SetActive(true);
                    mBackFade.SetActive(true);
                    // Starts the dialog at 0.01 on x and y and 1 on z, so the tween that follows
                    // grows it from almost nothing.
                    CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
                    CalcManager.mCalcVector3.z = 1.0f;
                    mAccessFailedDialog.transform.localScale = CalcManager.mCalcVector3;
                    iTween.ScaleTo(mAccessFailedDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f, iTween.PARAM_LIST.Y, 0.01f, iTween.PARAM_LIST.TIME, 0f));
                    iTween.ScaleTo(mAccessFailedDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.2f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
                    StartCoroutine(_GamePause(0.2f));
                }
            }
        }
    }

    /// <summary>
    /// Delays SetPauseFlg by the given seconds so the dialog's scale tween can run first.
    /// </summary>
    IEnumerator _GamePause(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        SetPauseFlg(PAUSE_LEVEL.GAME);
    }

    public void ReturnTitle()
    {
        // Fades out and loads the title scene.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    void StateCreateEndlessStage()
    {
        SetState(StateCreateObjectEndlessStage);
        mIntervalTime = 1.0f;
    }

    /// <summary>
    /// Builds the stage objects. Single mode calls CreateObjectEndlessStage(true, 0, 2) and shows
    /// the 0-based stage counter plus 1, so counter 0 is shown as 1. Multiplayer takes its object
    /// and player counts from Scene_PuckSelect. The stage camera is passed to MainEraserManager
    /// before the erasers start their appear state.
    /// </summary>
    void StateCreateObjectEndlessStage()
    {
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1) {
            mMain3DObjectManger.CreateObjectEndlessStage(true, 0, 2);
            SingletonCustom<MainScreenManager>.Instance.SetNowAreaNum(GetEndlessStageNum() + 1);
        }else {
            mMain3DObjectManger.CreateObjectEndlessStage(false, Scene_PuckSelect.GetObjectNum(), Scene_PuckSelect.GetPlayerNum());
        }
        SingletonCustom<MainEraserManager>.Instance.Set3DCamera(mMainStageManager.GetStageCamera());
        SingletonCustom<MainEraserManager>.Instance.STATE_ERASER_APPER();

        //ゲーム開始演出
        if (!IsEndlessStartFlg())
        {
            // The first stage of a run plays the start animation and sets the restart flag. This
            // happens for any multiplayer game and for a single-mode run that is not a continue.
            if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
            {
                SetState(StateEndlessStartDirection);
                SetEndlessStartFlg(true);
            }
            else if(PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                // A continued single-mode run skips the animation, goes straight to the end check,
                // and restores whose turn it was from SAVE_PLAYER_TURN.
                SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd);
                //再開ステージ用
                SingletonCustom<MainEraserManager>.Instance.SetNowTurn((MainEraserManager.PLAYER_TYPE)PlayerPrefs.GetInt("SAVE_PLAYER_TURN"));
                SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);
            }
        }
        else
        {
            // Later stages in the same run go straight to the end check.
            SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd);
        }

        mIntervalTime = 0.8f;
    }

    /// <summary>
    /// Creates the start animation once, as a child of this object, and plays it. The state moves
    /// on to the end check right away.
    /// </summary>
    void StateEndlessStartDirection()
    {
        if (mStartDirection == null) {
	        if (mStartDirectionPref == null) {
	            mStartDirectionPref = (Resources.Load("Direction/StartDirection") as GameObject).GetComponent<GameStart>();
	        }
	        mStartDirection = (GameStart)GameObject.Instantiate(mStartDirectionPref, transform.position + mStartDirectionPref.transform.position, Quaternion.identity);
	        mStartDirection.transform.parent = this.transform;
        }
        mStartDirection.STATE_START();
        SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd);
        mIntervalTime = mStartDirection.GetDirectionTime();
        mIntervalTime = 1.0f;
    }

    /// <summary>
    /// Marks the game as started. For a continued single-mode game it also resets CONTINUE_FLG to 0
    /// once play resumes, so the next build is treated as a normal run.
    /// </summary>
    void StateCheckEndlessGaemEndInit()
    {
        SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);
        if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1) {
            PlayerPrefs.SetInt("CONTINUE_FLG", 0);
        }
    }

    /// <summary>
    /// Polls MainEraserManager every frame. After 1 s in this state it keeps setting the start
    /// flag. When the game ends in single mode, winner index 0 leads to the clear flow and PLAYER_2
    /// to the failure flow. Any other winner leaves the state unchanged, with mGameEndFlg already
    /// true. Multiplayer always goes to the camera zoom.
    /// </summary>
    void StateCheckEndlessGaemEnd()
    {
        if (mStateTime > 1.0f) {
            SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);
        }

        if (SingletonCustom<MainEraserManager>.Instance.GetGameEndFlg()) {
            mIntervalTime = 0.5f;
            mGameEndFlg = true;
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                if ((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == 0) {
                    mIntervalTime = 1.0f;
                    mGameEndFlg = true;

                    // A normal endless clear adds 1 to the stage counter. For example, going from
                    // 4 to 5 makes 5 % 5 == 0, so the boss flag is set, PLAYER_1 gets one extra
                    // stock, and area 5 / 5 = 1 is unlocked. The achievement is raised only when
                    // the new counter is higher than the stored value. The clear also opens
                    // multiplayer stages up to the counter, adds 10 eraser points and unlocks the
                    // beaten enemy's eraser in its normal colour.
                    if (!GameSaveData.IsRound1Mode()) {
                        GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 1);
                        if (GameSaveData.LoadEndlessNowData() % 5 == 0) {
                            mBossDeathFlg = true;
                            SingletonCustom<MainEraserManager>.Instance.AddEraserStock(MainEraserManager.PLAYER_TYPE.PLAYER_1, 1);
                            Scene_SingleAreaSelect.SetAreaUnlockButton(GameSaveData.LoadEndlessNowData() / 5);

                        }

                        if (GameSaveData.LoadEndlessNowData() > OnlineUserData.GetAchieveInt (OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA)) {
                            OnlineUserData.SetAchieveInt(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA , GameSaveData.LoadEndlessNowData());
                        }
                        Scene_MultiStageSelect.OpenNewMultiStage(GameSaveData.LoadEndlessNowData());

                        GameSaveData.AddEraserPoint(10);
                        GameSaveData.OpenEraser(mMainStageManager.GetEnemyEraserNo(), GameSaveData.ERASER_COLOR_TYPE.NORMAL);
                    } else {
                        // Jalnerel mode keeps its own score and leaves the endless save, unlocks and
                        // points untouched.
                        GameSaveData.SetRound1NowScore(GameSaveData.GetRound1NowScore() + 1);
                    }
    
                    // AREA_CLEAR_NUM counts clears in both modes and is saved at once.
                    PlayerPrefs.SetInt("AREA_CLEAR_NUM", PlayerPrefs.GetInt("AREA_CLEAR_NUM", 0) + 1);
                    PlayerPrefs.Save();
                    SetState(StateResultEndlessClearInit, StateResultEndlessClear);
                }
                else if(SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_2)
                {
                    mIntervalTime = 1.0f;
                    mGameEndFlg = true;
                    SetState(StateResultEndlessFailedInit, StateResultEndlessFailed);
                }
            }
            else
            {
                SetState(StateMultiCameraZoomInit, StateMultiCameraZoom);
            }
        }
    }

    /// <summary>
    /// Hides whichever pause menu exists and deletes all stage objects before the next stage is
    /// built.
    /// </summary>
    void StateResultEndlessClearInit()
    {
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1) {
            ShowMenuSingle(false);
        }else {
            ShowMenuMulti(false);
        }
        mMain3DObjectManger.AllDeleteObject();
    }

    void StateResultEndlessClear()
    {
        // Moves on only when no pause menu is visible. A menu that was never created counts as
        // hidden.
        if (!IsShowMenuSingle() && !IsShowMenuMulti()) {
            Debug.Log("StateResultClearInit");
            SetState(EndlessNextStageInit, EndlessNextStage);
        }
    }
    /// <summary>
    /// Clears mGameEndFlg so the menu works again, and shows the next stage number. The counter was
    /// already increased on clear, so clearing stage 0 makes the counter 1, which is shown as 2.
    /// </summary>
    public void EndlessNextStageInit()
    {
        mGameEndFlg = false;
        SingletonCustom<MainScreenManager>.Instance.SetNowAreaNum(GetEndlessStageNum() + 1);
    }
    /// <summary>
    /// Creates the next-stage animation once and starts it with an area index and a stage number
    /// from the active mode's counter n. The area index is ((n - 1) / 5) % Define.AREA_NUM, so n =
    /// 5 gives 0 and n = 6 gives 1 before wrapping. The stage number is n + 1. Either way, control
    /// goes to UpdateStageNum.
    /// </summary>
    public void EndlessNextStage()
    {
	    if (mEndlessNextStage == null) {
	        mEndlessNextStage = (EndlessNextStage)GameObject.Instantiate((Resources.Load("Direction/EndlessNextStage") as GameObject).GetComponent<EndlessNextStage>(), transform.position, Quaternion.identity);
	        mEndlessNextStage.transform.parent = transform;
        }

        if (!GameSaveData.IsRound1Mode()) {
	        mEndlessNextStage.START_DIRECTION(((GameSaveData.LoadEndlessNowData() - 1) / 5) % Define.AREA_NUM, (GameSaveData.LoadEndlessNowData() + 1));
	        if (GetEndlessAreaNum() != ((GameSaveData.LoadEndlessNowData() - 1) / 5) % Define.AREA_NUM) {
                SetState(UpdateStageNum);
            }else {
                SetState(UpdateStageNum);
            }
        } else {
	        mEndlessNextStage.START_DIRECTION(((GameSaveData.GetRound1NowScore() - 1) / 5) % Define.AREA_NUM, (GameSaveData.GetRound1NowScore() + 1));
	        if (GetEndlessAreaNum() != ((GameSaveData.GetRound1NowScore() - 1) / 5) % Define.AREA_NUM) {
                SetState(UpdateStageNum);
            }else {
                SetState(UpdateStageNum);
            }
        }
        
    }

    /// <summary>
    /// Reloads the MAIN scene. While ENDLESS_RESTART_FLG is still 1, the reload skips both the play
    /// count and the start animation.
    /// </summary>
    public void ReloadMainGame()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
    /// Hides the single pause menu and the on-screen word before the failure result.
    /// </summary>
    void StateResultEndlessFailedInit()
    {
        ShowMenuSingle(false);
        SingletonCustom<MainScreenManager>.Instance.HideWord();
    }

    /// <summary>
    /// Waits until the single menu is hidden. In normal endless mode it creates the failure panel
    /// once and raises the best record to the current counter if that is higher. It submits to the
    /// leaderboard only if the run began from the first area, and checks trophies against the best
    /// record. The other mode shows no panel here. Both modes then clear the restart flag, idle in
    /// StatePause, play the chime and stop the main music.
    /// </summary>
    void StateResultEndlessFailed()
    {
        if (!IsShowMenuSingle()) {
            if (!GameSaveData.IsRound1Mode()) {
	            if (mResultEndlessFailedObject == null) {
	                if (mResultEndlessFailedObjPref == null) {
	                    mResultEndlessFailedObjPref = (Resources.Load("UI/ResultEndlessFailedAnchor") as GameObject).GetComponent<ResultEndlessFailedManager>();
	                }
	                mResultEndlessFailedObject = GameObject.Instantiate(mResultEndlessFailedObjPref, mUIAnchor.transform.position + mResultEndlessFailedObjPref.transform.position, Quaternion.identity) as ResultEndlessFailedManager;
	                mResultEndlessFailedObject.transform.parent = mUIAnchor;
	            }

	            if (GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData()) {
	                GameSaveData.SaveEndlessClearData(GameSaveData.LoadEndlessNowData());
	            }

                if(Scene_SingleAreaSelect.GetStartFirstAreaFlg()){
                    GameCenterManagerCustom.instance.SubmitLeaderBoard(GameSaveData.ENDLESS_DATA_LEADER_BOARD_NO,GameSaveData.LoadEndlessNowData());
                }
                GameSaveData.CheckTorophyEndlessClearNum(GameSaveData.LoadEndlessClearData());
	            mResultEndlessFailedObject.gameObject.SetActive(true);
	        }

            SetEndlessStartFlg(false);
            SetState(StatePause);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SCHOOL_CHIME, false, 0, 1, 1);
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_00);
        }
    }

    /// <summary>
    /// Hides the multiplayer menu and the main screen. The stage camera moves over 1 s to the
    /// winner's eraser, raised 3 units when that player's eraser number is 17 and 1.5 units
    /// otherwise. After a 1.5 s delay it eases to the eraser's z + 1 over 0.5 s.
    /// </summary>
    void StateMultiCameraZoomInit()
    {
        ShowMenuMulti(false);
        mMainScreenObject.gameObject.SetActive(false);
        if (PuckStatusManager.GetMultiUseEraserNo((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()) == 17)
        {
            CalcManager.mCalcVector3 = new Vector3(SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.x, SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.y + 3f, SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z);
        } else
        {
            CalcManager.mCalcVector3 = new Vector3(SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.x, SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.y + 1.5f, SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z);
        }
        iTween.MoveTo(mMainStageManager.GetStageCamera().gameObject, iTween.Hash("x", CalcManager.mCalcVector3.x, "y", CalcManager.mCalcVector3.y, "z", CalcManager.mCalcVector3.z, "time", 1f));
        iTween.MoveTo(mMainStageManager.GetStageCamera().gameObject, iTween.Hash("z", SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z + 1f, "delay", 1.5f, "time", 0.5f));
    }

    void StateMultiCameraZoom()
    {
	    // After 1.5 s in this state, DEFINE_BATTLE picks the local or the online result. Both
	    // share the same init.
	    if (mStateTime >= 1.5f) {
            if (PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 0) {
		        SetState(StateMultiResultInit, StateMultiResult);
            }else {
                SetState(StateMultiResultInit, StateOnlineResult);
            }
        }
    }

    void StateMultiResultInit()
    {
        ShowMenuMulti(false);
    }

    /// <summary>
    /// Shows the local result once the menu is hidden. The prefab must contain ClearBack/PlayerWin,
    /// and its sprite is named from the winner index, so winner 2 shows "text_win_2".
    /// </summary>
    void StateMultiResult()
    {
        if (!IsShowMenuMulti()) {
	        Debug.Log("winPlayer : " + SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
            Debug.Log("winPlayer : " + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
	        if (mMultiResultObject == null) {
	            if (mMultiResultObjPref == null) {
                    mMultiResultObjPref = Resources.Load("UI/MultiResultAnchor") as GameObject;
	            }
	            mMultiResultObject = GameObject.Instantiate(mMultiResultObjPref, mUIAnchor.transform.position + mMultiResultObjPref.transform.position, Quaternion.identity) as GameObject;
	            mMultiResultObject.transform.parent = mUIAnchor;
	        }
	        mMultiResultObject.transform.FindChild("ClearBack").FindChild("PlayerWin").gameObject.GetComponent<tk2dSprite>().SetSprite("text_win_" + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
            mMultiResultObject.SetActive(true);
	        SetEndlessStartFlg(false);
	        SetState(StatePause);
	        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR, false, 0, 1, 1);
        }
    }


    /// <summary>
    /// Online version of the result. The ResultTex sprite is "result_" plus the winner index. Index
    /// 0 plays the clear sound, and any other index plays the lose sound.
    /// </summary>
    void StateOnlineResult()
    {
        if (!IsShowMenuMulti()) {
            if (mOnlineResultObject == null) {
                if (mOnlineResultObjPref == null) {
                    mOnlineResultObjPref = Resources.Load("UI/OnlineResultAnchor") as GameObject;
                }
                mOnlineResultObject = GameObject.Instantiate(mOnlineResultObjPref, mUIAnchor.transform.position + mOnlineResultObjPref.transform.position, Quaternion.identity) as GameObject;
                mOnlineResultObject.transform.parent = mUIAnchor;
            }
            mOnlineResultObject.transform.FindChild("Back").FindChild("ResultTex").gameObject.GetComponent<tk2dSprite>().SetSprite("result_" + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
            mOnlineResultObject.SetActive(true);
            SetEndlessStartFlg(false);
            SetState(StatePause);
            if ((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == 0) {
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR, false, 0, 1, 1);
            } else {
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MULTI_LOSE, false, 0, 1, 1);
            }
        }
    }

    /// <summary>
    /// Closes the single-mode stage loop: resets the eraser manager and returns to stage building
    /// after a 2 s interval.
    /// </summary>
    public void UpdateStageNum()
    {
        SingletonCustom<MainEraserManager>.Instance.ResetEraserManager();
        SetState(StateCreateObjectEndlessStage);
        mIntervalTime = 2.0f;
    }

    /// <summary>
    /// Area index from the active mode's counter: counter / 5 % Define.AREA_NUM. Counters 0–4 give
    /// area 0 and 5–9 give area 1, wrapping after AREA_NUM areas.
    /// </summary>
    public static int GetEndlessAreaNum()
    {
        if (!GameSaveData.IsRound1Mode()) {
            return ((GameSaveData.LoadEndlessNowData()) / 5) % Define.AREA_NUM;
        } else {
            return (GameSaveData.GetRound1NowScore()) / 5 % Define.AREA_NUM;
        }
    }

    /// <summary>
    /// Returns the raw counter of whichever mode is active. Callers add 1 for display.
    /// </summary>
    public static int GetEndlessStageNum()
    {
        if (!GameSaveData.IsRound1Mode()) {
            //現在のステージ番号
            //0はじまり
            return GameSaveData.LoadEndlessNowData();
        } else {
            return GameSaveData.GetRound1NowScore();
        }
    }

    public bool IsEndlessStartFlg()
    {
        return PlayerPrefs.GetInt(ENDLESS_RESTART_FLG, 0) == 1;
    }

    /// <summary>
    /// Saves at once, so the flag survives a scene reload or the app closing.
    /// </summary>
    public static void SetEndlessStartFlg(bool _flg)
    {
	    if (_flg) {
		    PlayerPrefs.SetInt(ENDLESS_RESTART_FLG, 1);
	    } else {
		    PlayerPrefs.SetInt(ENDLESS_RESTART_FLG, 0);
        }
	    PlayerPrefs.Save();
    }

    public static bool GetBossDeathFlg()
    {
        return mBossDeathFlg;
    }

    public static void SetBossDeathFlg(bool _flg)
    {
        mBossDeathFlg = _flg;
    }

    public static bool IsOnlineBattle()
    {
        // A missing SINGLE_MODE_FLG reads as 0 and a missing DEFINE_BATTLE reads as 0, so only an
        // explicit DEFINE_BATTLE of 1 outside single mode counts as online.
        return PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 1;
    }

    /// <summary>
    /// Does nothing if the menu was never created.
    /// </summary>
    void ShowMenuSingle(bool _flg)
    {
        if (mSingleMenuObject != null) {
            mSingleMenuObject.gameObject.SetActive(_flg);
        }
    }

    void ShowMenuMulti(bool _flg)
    {
        if (mMultiMenuObject != null) {
            mMultiMenuObject.gameObject.SetActive(_flg);
        }
    }

    /// <summary>
    /// Returns false when the menu was never created, so states that wait on it move on at once.
    /// </summary>
    bool IsShowMenuSingle()
    {
        if (mSingleMenuObject == null) {
            return false;
        }
        return mSingleMenuObject.gameObject.activeSelf;
    }
    bool IsShowMenuMulti()
    {
        if (mMultiMenuObject == null) {
            return false;
        }
        return mMultiMenuObject.gameObject.activeSelf;
    }

}
