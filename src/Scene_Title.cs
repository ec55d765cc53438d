/*
 * Runs the title screen. Init saves where the decorative erasers start, unlocks a few starter
 * erasers, picks a recommended app and tagline at random, and spawns the login-bonus dialog. When
 * that dialog closes, its callback runs the one-shot event checks, fills in the recommendation
 * banner and opens the invite dialog. Each Resume resyncs the sound button and score readouts,
 * restarts the eraser clash loop, shows an interstitial on every call after the first, and
 * advances two PlayerPrefs counters that control the gacha exclamation and the school-series check
 * mark. Update then ticks the clash animation every frame, and the button handlers do nothing
 * while the scene manager reports a fade.
 */
using UnityEngine;
using System.Collections;
using System;
using Studio.SoldeTia.Com.Controller;

public class Scene_Title : StateBaseClass
{
	/// <summary>
	/// Points that Check2018Event grants once, alongside the event dialog.
	/// </summary>
	private const int EVENT_PRESENT_POINT = 3000;
	/// <summary>
	/// Length of the gacha exclamation cycle: with enough points the icon appears on one Resume in
	/// every five.
	/// </summary>
	private const int SHOW_EXCLAMATION_COUNT_NUM = 5;
	public GameObject mGreenEraser;
	public GameObject mRedEraser;
	public GameObject mBigEraser;
	public GameObject mGreenLight;
	public GameObject mRedLight;
	public GameObject	mEraserMoveAnchor;
	public GameObject	mEraserFlipAnchor;
	/// <summary>
	/// Seconds between clash rounds after the first one. Public fields are set in the Inspector, so
	/// these initializers are only defaults.
	/// </summary>
	public float	ERASER_ANIM_INTERVAL = 1.0f;
	/// <summary>
	/// Countdown used for the first round after ResetEraserAnimation, so the opening round can
	/// start sooner or later than later rounds.
	/// </summary>
	public float ERASER_FIRST_INTERVAL = 1.0f;
	public float MOVE_TIME	= 1.0f;
	public float CLASH_TIME = 1.0f;
	/// <summary>
	/// Wait before the front eraser flips and the lights grow. The lights start shrinking at
	/// DELAY_TIME + LIGHT_EXPAND_TIME, which is 1 + 1 = 2 s with the defaults.
	/// </summary>
	public float DELAY_TIME = 1.0f;
	/// <summary>
	/// Z angle the front eraser is rotated to during its flip, starting from the shared default
	/// rotation.
	/// </summary>
	public float ROT_ANGLE = 360f;
	public float LIGHT_EXPAND_TIME = 1.0f;
	public float LIGHT_REDUCE_TIME = 1.0f;
	/// <summary>
	/// Percent chance that a green round is played against the big eraser. Random.Range(0, 100)
	/// returns 0..99, and values below this one pick big, so 30 gives 30 outcomes out of 100.
	/// </summary>
	public int BIGERASER_APPER_PROBABILITY = 30;
	/// <summary>
	/// Countdown in seconds to the next clash round, decreased by Time.deltaTime in
	/// EraserAnimation.
	/// </summary>
	float	mEraserAnimInterval;
	/// <summary>
	/// Which pair the next round plays, not the eraser that was hit last.
	/// </summary>
	TITLE_ERASER_TYPE mEraserCrashType;
	/// <summary>
	/// Back and front slot positions, captured once in Init. Every round and every reset puts the
	/// erasers back on these.
	/// </summary>
	Vector3 mBackEraserDefPos;
	Vector3 mFrontEraserDefPos;
	Quaternion mEraserDefRot;

	public NumberSpriteManager mEndlessData;
	public tk2dButtonController mSoundButton;
	ContinueDialog mContinueAnchor;
	public NumberSpriteManager mPointdata;
	/// <summary>
	/// Stays false until the first Resume completes, so the interstitial is skipped on the first
	/// entry and shown on later returns to the title.
	/// </summary>
	bool mStartFlg;
	private EventDialog eventDialogObj;
	/// <summary>
	/// PlayerPrefs keys for one-shot flags and counters. Renaming a key loses its stored value,
	/// which re-arms whatever that flag guarded.
	/// </summary>
	private string PREF_FIRST_ANNIVERSARY_POINT_FLG = "PREF_FIRST_ANNIVERSARY_POINT_FLG";
	private string PREF_TWO_MILLION_FLG = "PREF_TWO_MILLION_FLG";
	private string PREF_CUSTOM_5000 = "PREF_CUSTOM_5000";
	private string PREF_CUSTOM_THOUSAND_2000 = "PREF_CUSTOM_THOUSAND_2000";
	private string PREF_TWO_POINT_FIVE_MILLION_FLG = "PREF_TWO_POINT_FIVE_MILLION_FLG";
	private string PREF_CHRISTMAS_PRESENT_2016 = "PREF_CHRISTMAS_PRESENT_2016";
	private string PREF_CHRISTMAS_PRESENT_2016_SECOND = "PREF_CHRISTMAS_PRESENT_2016_SECOND";
	private string PREF_LARGE_UPDATE_2017 = "PREF_LARGE_UPDATE_2017";
	private string PREF_THREE_MILLION_FLG = "PREF_THREE_MILLION_FLG";
	private string PREF_TGS2017_FLG = "PREF_TGS2017_FLG";
	private string PREF_2018_NEW_YEAR = "PREF_2018_NEW_YEAR";
	/// <summary>
	/// Stored counter that runs 0..4. When the key is missing it reads as
	/// SHOW_EXCLAMATION_COUNT_NUM, so the very first Resume already qualifies for the icon.
	/// </summary>
	private string PREF_GACHA_EXCLAMATION_COUNT = "PREF_GACHA_EXCLAMATION_COUNT";
	/// <summary>
	/// Counter that runs 0..4, advanced on each Resume. The check mark shows only when the stored
	/// value is 0.
	/// </summary>
	private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";
	/// <summary>
	/// Reads 0 until the single-player button has been pressed once, and the New label is shown
	/// while it is 0.
	/// </summary>
	private string PREF_SINGLE_NEW_TEXT = "PREF_SINGLE_NEW_TEXT";

	[SerializeField] private tk2dSpriteController gachaExclamationIcon;
	[SerializeField] private tk2dButton schoolSeriesButton;
	
	/// <summary>
	/// Saved in Init and restored on every Resume before the looping punch rotation restarts, so a
	/// punch cut off mid-swing does not leave the button tilted.
	/// </summary>
	private Vector3	schoolSeriesButtonDefoRot;
	[Header("学校シリーズチェック")]
	[SerializeField] private tk2dSpriteController schoolSeriesCheck;
	private TitleModeSelect titleModeSelect;
	[Header("１人用Newテキスト")]
	[SerializeField] private GameObject newTextSingle;
	[SerializeField] private TitleJalnerel titleJalnerel;
	[SerializeField] private InviteDialog inviteDialog;
	/// <summary>
	/// Static so the icon switch in UpdateRecommendAppIcon and the link switch in
	/// ClickRecommendAppButton read the same choice. Init rerolls it to 0..5.
	/// </summary>
	public static int showRecommendAppNo;
	public static int showRecommendTextNo;

	[SerializeField]
	[Header("おすすめアプリアイコン")]private tk2dButtonController recommendAppIcon;
	[Header("おすすめアプリテキスト")]
	[SerializeField] private tk2dSpriteController recommendAppText;

	/// <summary>
	/// GREEN means the next round puts green in front against red or big. RED and BIG mean that
	/// eraser is in front against green.
	/// </summary>
	enum TITLE_ERASER_TYPE
	{
		GREEN	= 0,
		RED		= 1,
		BIG		= 2,
	}

	/// <summary>
	/// Creates the ModeSelect prefab on first use and parents it to this scene. Later calls return
	/// the same instance.
	/// </summary>
	public TitleModeSelect GetTitleModeSelect()
	{
		if (titleModeSelect == null)
		{
			titleModeSelect = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("ModeSelect"), base.transform.position, Quaternion.identity)).GetComponent<TitleModeSelect>();
			titleModeSelect.transform.parent = base.transform;
		}
		return titleModeSelect;
	}

	public override void Init ()
	{
		// Red starts in the back slot and green in the front slot. PlayAnimation reuses both
		// positions for whichever pair plays, including the big eraser.
		mBackEraserDefPos = mRedEraser.transform.position;
		mFrontEraserDefPos = mGreenEraser.transform.position;
		mEraserDefRot = mGreenEraser.transform.rotation;
		mEraserCrashType = TITLE_ERASER_TYPE.GREEN;

		// These unlocks run on every Init rather than once behind a saved flag.
		GameSaveData.OpenEraser(0, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		GameSaveData.OpenEraser(141, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		GameSaveData.OpenEraser(152, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		GameSaveData.OpenEraser(153, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		GameSaveData.OpenEraser(157, GameSaveData.ERASER_COLOR_TYPE.NORMAL);

		AdManager.Instance.ShowiMobileTextPopUp(AdManager.iMOBILE_POPUP_POS.TITLE_START);

		Application.targetFrameRate = 60;
		// The integer Range excludes its upper bound, so the app number is 0..5, matching the six
		// cases in both recommendation switches. The text number is 0..2, matching three textures.
		showRecommendAppNo = UnityEngine.Random.Range(0, 6);
		showRecommendTextNo = UnityEngine.Random.Range(0, 3);

		// ログインボーナス初期化
		RoginBonus bonusDialog = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("RoginBonus/RoginBonusDialog"), base.transform.position, Quaternion.identity)).GetComponent<RoginBonus>();
		// The dialog is parented before SetLocalPosition so the offset is relative to this scene.
		// Its close callback drives the rest of the title start-up.
		bonusDialog.gameObject.transform.parent = base.gameObject.transform;
		bonusDialog.gameObject.transform.SetLocalPosition(0, 0, -300);
		bonusDialog.SetCallBackEndProcess(CallBackRoginBonusClose);

		schoolSeriesButtonDefoRot = schoolSeriesButton.transform.localEulerAngles;
	}

	// ログインボーナスを閉じたタイミング
	private void CallBackRoginBonusClose()
	{
		// Invoke with zero delay runs CheckEvent on a later update instead of inside this
		// callback. OnDisable's CancelInvoke drops it if the scene is disabled first.
		Invoke("CheckEvent",0);
		UpdateRecommendAppIcon();

		// 招待ダイアログ表示
		inviteDialog.OpenFirstDialog();
	}

	/// <summary>
	/// Only the return to the foreground (pauseStatus false) acts: it re-runs the external event
	/// SDK setup. Pausing does nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
			// forgroundに戻ってきた時
			InitJalnerel();
		}

	}
	/// <summary>
	/// Clears both round flags on every call, so the entry flag is true afterwards only if this
	/// run's init returns the participating code.
	/// </summary>
	private void InitJalnerel()
	{
		GameSaveData.SetRound1Holding(false);
		GameSaveData.SetRound1Entry(false);
		RMCManager.getInstance().init();
		Debug.Log("jalnerel---------->init");

		string urlScheme = URLScehmeManager.getURLScheme();
		int regist_result = 0;
		// A null or empty scheme skips registration and leaves regist_result at 0, so the init
		// result is still evaluated below.
		if(urlScheme != string.Empty && urlScheme != null)
		{
			regist_result = RMCManager.getInstance().rmc_app_regist (urlScheme);
			Debug.Log("jalnerel---------->rmc_app_regist:"+regist_result);
		}
		Debug.Log("jalnerel---------->getURLScheme:"+urlScheme);


		string msg_id = RMCManager.getInstance ().rmc_get_message ();
		int init_result = RMCManager.getInstance ().rmc_app_init (
			"http://rmc.jalnerel.jp/proto",
			"YOUR_RMC_APP_ID",
			"1",
			"com.lormerio.droperaser://lormerio");

		Debug.Log("jalnerel---------->rmc_app_init:"+init_result);

		//--------login---------//
		if (regist_result == 0) {
			// Labels change only when registration succeeded or was skipped. Code 10 is the only
			// one that sets the entry flag. Code 11 shows the not-participating label, while 90,
			// 99 and any negative code show the system-error label. Any other code leaves the
			// label as it was.
			if (init_result == 10) {
				GameSaveData.SetRound1Entry(true);
				titleJalnerel.SetEntryState ("<color=#E03D39>参加中</color>");
				if (urlScheme == string.Empty) {
					if (msg_id.EndsWith ("0")) {
					} else if (msg_id.EndsWith ("1")) {
					}
				}
			} else if (init_result == 11) {
				titleJalnerel.SetEntryState ("<color=#0064FB>不参加</color>");
			} else if (init_result == 90) {
				titleJalnerel.SetEntryState ("<color=#0064FB>システムエラー</color>");
			} else if (init_result == 99) {
				titleJalnerel.SetEntryState ("<color=#0064FB>システムエラー</color>");
			} else if (init_result < 0) {
				titleJalnerel.SetEntryState ("<color=#0064FB>システムエラー</color>");
			}
		} else if (regist_result < 0) {
		}
        Debug.Log("jalnerel_msg:");
    }


	public override void Resume ()
	{
		// BGM FLG CHECK
		if (SingletonCustom<AudioManager>.Instance.GetSeFlg() == false)
		{
			mSoundButton.TextureName = "btn_title_sound_off";
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		}
		else
		{
			mSoundButton.TextureName = "btn_title_sound_on";
			// The sound button follows the SE flag. Current BGM is stopped first and then the
			// title track is started, so the music from the previous scene is replaced.
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f, 1.0f);
		}

		// Each return to the title restarts the clash loop from the green-in-front pose.
		ResetEraserAnimation();

		mEndlessData.SetNumber(GameSaveData.LoadEndlessClearData().ToString(), -1, NumberSpriteManager.FONT_TYPE.MAX);
		mPointdata.SetNumber (GameSaveData.GetEraserPoint ().ToString (), -1, NumberSpriteManager.FONT_TYPE.MAX);

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);


		// Skipped on the first Resume because mStartFlg is set just below.
		if (mStartFlg)
		{
			AdManager.Instance.iMobileSetPercentage (40);
			AdManager.Instance.ShowInterstitial(AdManager.INTERSTITIAL_POS.BACK_TO_TITLE);					// インタースティシャル表示
		}

		mStartFlg = true;

		// DEFINE_BATTLE is written back to 0 on every return to the title.
		PlayerPrefs.SetInt("DEFINE_BATTLE", 0);

		// ネットワーク マッチング中の場合は抜ける
		SingletonCustom<NiftyNetwork>.Instance.CallLogOut(null);

		// 5回に1回ガチャアイコンを表示する
		gachaExclamationIcon.gameObject.SetActive(false);
		// Trace with at least 500 points. The first visit reads the default 5, shows the icon, and
		// stores 6 wrapped to 0. The next visits read 0, 1, 2 and 3 and stay hidden. The visit
		// that reads 4 shows the icon again and stores 0.
		int count = PlayerPrefs.GetInt(PREF_GACHA_EXCLAMATION_COUNT, SHOW_EXCLAMATION_COUNT_NUM);
		if(GameSaveData.GetEraserPoint() >= 500 && count >= SHOW_EXCLAMATION_COUNT_NUM - 1)
		{
			gachaExclamationIcon.gameObject.SetActive(true);
		}

		// カウントを加算しておく
		count++;
		// Wraps before saving, so the stored value stays in 0..4.
		if(count >= SHOW_EXCLAMATION_COUNT_NUM)
		{
			count = 0;
		}
		PlayerPrefs.SetInt(PREF_GACHA_EXCLAMATION_COUNT,count);

		schoolSeriesButton.transform.localEulerAngles = schoolSeriesButtonDefoRot;
		iTween.PunchRotation(schoolSeriesButton.gameObject, iTween.Hash("z", 30f, "delay", 3f, "time", 1f, "islocal", true, "looptype", iTween.LoopType.loop));
		// The check mark shows when the stored count is 0, and the count is then advanced modulo
		// 5. It therefore appears on the first Resume and on every fifth one after that.
		schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);
		PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) + 1) % 5);
		if (schoolSeriesCheck.gameObject.activeSelf == true)
		{
			// Old tweens are stopped before the scale is reset to zero, so a pulse still looping
			// from an earlier Resume does not fight the new grow-in.
			iTween.Stop(schoolSeriesCheck.gameObject);
			schoolSeriesCheck.transform.SetLocalScale(0f, 0f, 1f);
			schoolSeriesCheck.ColorA = 1f;
			// Grows from zero to full size over 1 s.
			iTween.ScaleTo(schoolSeriesCheck.gameObject
				, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true
				, iTween.PARAM_LIST.X, 1.0f
				, iTween.PARAM_LIST.Y, 1.0f
				, iTween.PARAM_LIST.TIME, 1f
				, iTween.PARAM_LIST.DELAY, 0f
				));
			// The 1.25 s delay starts the pulse just after the 1 s grow-in has finished.
			StartCoroutine(_LinesObjScaling(1.25f));
		}
	
		// The New label is refreshed only here, so pressing the single button hides it from the
		// next Resume onward.
		newTextSingle.SetActive(PlayerPrefs.GetInt(PREF_SINGLE_NEW_TEXT, 0) == 0);
	}

	/// <summary>
	/// After the delay, the check mark scales between its current size and 1.1 and back,
	/// indefinitely, until iTween.Stop is called on it.
	/// </summary>
	private IEnumerator _LinesObjScaling(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		iTween.ScaleTo(schoolSeriesCheck.gameObject
			, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true
			, iTween.PARAM_LIST.X, 1.1f
			, iTween.PARAM_LIST.Y, 1.1f
			, iTween.PARAM_LIST.TIME, 1f
			, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine
			, iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
			));
	}

	/// <summary>
	/// The point readout is refreshed every frame, so points added by event grants or dialogs
	/// appear without waiting for a Resume.
	/// </summary>
	void Update()
	{
		mPointdata.SetNumber(GameSaveData.GetEraserPoint().ToString(), -1, NumberSpriteManager.FONT_TYPE.MAX);
		EraserAnimation();
	}

	/// <summary>
	/// Cancels a pending CheckEvent and stops the looping punch rotation started in Resume.
	/// </summary>
	public void OnDisable()
	{
		CancelInvoke ();
		iTween.Stop (this.schoolSeriesButton.gameObject);
	}

	/// <summary>
	/// Both checks can open the shared event dialog during the same call.
	/// </summary>
	void CheckEvent()
	{
		CheckTGS2017Event();
		Check2018Event();
	}

	/// <summary>
	/// Runs only while its flag is 0. A login inside the window opens the dialog and unlocks eraser
	/// 165 in NORMAL and COLOR1. A login after the window unlocks only NORMAL. A login before the
	/// window leaves the flag at 0 so the check repeats.
	/// </summary>
	void CheckTGS2017Event()
	{
		if(PlayerPrefs.GetInt(PREF_TGS2017_FLG, 0) == 0)
		{
			DateTime eventStartTime = DateTime.Parse("2017/09/21");
			DateTime eventEndTime = DateTime.Parse("2017/09/28");
			// Without a saved login time (no server time yet) the login counts as before the event,
			// so the check repeats on a later launch.
			DateTime loginTime = DateTime.Parse(PlayerPrefs.GetString(InviteDialog.SAVE_LOGIN_TIME, "0001/01/01"));
	
			// Both bounds are inclusive. A date-only Parse gives midnight, so a saved login later
			// on the end day is greater than eventEndTime and takes the late branch.
			if(loginTime >= eventStartTime && loginTime <= eventEndTime)
			{
				OpenEventDialog();
				GameSaveData.OpenEraser(165, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
				GameSaveData.OpenEraser(165, GameSaveData.ERASER_COLOR_TYPE.COLOR1);
				PlayerPrefs.SetInt(PREF_TGS2017_FLG, 1);
			}
			// ログイン日付がイベント期間を経過している場合
			else if(loginTime > eventEndTime)
			{
				// イベント消しゴムを直接配布
				GameSaveData.OpenEraser(165, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
				PlayerPrefs.SetInt(PREF_TGS2017_FLG, 1);
			}
		}
	}
	

	// 新年イベントチェック
	void Check2018Event()
	{
		// Has no date window: the first CheckEvent that finds the flag at 0 shows the dialog and
		// adds EVENT_PRESENT_POINT. The flag is written first, so the points are granted once per
		// stored flag.
		if(PlayerPrefs.GetInt(PREF_2018_NEW_YEAR, 0) == 0)
		{
			// すでに表示したことを標示
			PlayerPrefs.SetInt(PREF_2018_NEW_YEAR, 1);
			// ダイアログを表示
			OpenEventDialog();
			// ポイントプレゼント
			GameSaveData.AddEraserPoint(EVENT_PRESENT_POINT);
		}
	}

	//指定時間たったら再生
	private IEnumerator _EffectPlay(ParticleSystem _effect, float _watiTime)
	{
		// Starts the particle system after the given number of seconds.
		yield return new WaitForSeconds(_watiTime);
		_effect.Play();
	}

	/// <summary>
	/// Puts all erasers and both lights back into their start pose, restarts the countdown from
	/// ERASER_FIRST_INTERVAL, and makes green the next front eraser. Positions are set both
	/// directly and through zero-time tweens. The big eraser is parked in the back slot, like red.
	/// </summary>
	void ResetEraserAnimation()
	{
		mEraserAnimInterval = ERASER_FIRST_INTERVAL;
		mEraserCrashType = TITLE_ERASER_TYPE.GREEN;
		mRedEraser.transform.position = mBackEraserDefPos;
		mGreenEraser.transform.position = mFrontEraserDefPos;
		iTween.MoveTo(mRedEraser, iTween.Hash(iTween.PARAM_LIST.X, mBackEraserDefPos.x, iTween.PARAM_LIST.Y, mBackEraserDefPos.y, iTween.PARAM_LIST.TIME, 0));
		iTween.MoveTo(mGreenEraser, iTween.Hash(iTween.PARAM_LIST.X, mFrontEraserDefPos.x, iTween.PARAM_LIST.Y, mFrontEraserDefPos.y, iTween.PARAM_LIST.TIME, 0));
		iTween.MoveTo(mBigEraser, iTween.Hash(iTween.PARAM_LIST.X, mBackEraserDefPos.x, iTween.PARAM_LIST.Y, mBackEraserDefPos.y, iTween.PARAM_LIST.TIME, 0));
		iTween.ScaleTo(mGreenLight, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0));
		iTween.ScaleTo(mRedLight, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0));
		iTween.RotateTo(mRedEraser, iTween.Hash(iTween.PARAM_LIST.Z, 0, iTween.PARAM_LIST.TIME, 0));
		iTween.RotateTo(mGreenEraser, iTween.Hash(iTween.PARAM_LIST.Z, 0, iTween.PARAM_LIST.TIME, 0));
		mGreenEraser.transform.rotation = mRedEraser.transform.rotation = mBigEraser.transform.rotation = mEraserDefRot;
		mGreenLight.transform.localScale = mRedLight.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
    }

	/// <summary>
	/// When the countdown drops below zero it is reset to the full interval, discarding the
	/// overshoot, and one round plays. Example with a probability of 30: a roll of 0..29 plays
	/// green against big, and 30..99 plays green against red. The next round puts whichever eraser
	/// was in the back slot in front against green, and then the cycle returns to green.
	/// </summary>
	void EraserAnimation()
	{
		mEraserAnimInterval -= Time.deltaTime;
		if( mEraserAnimInterval < 0.0f )
		{
			mEraserAnimInterval = ERASER_ANIM_INTERVAL;
			if( mEraserCrashType == TITLE_ERASER_TYPE.GREEN )
			{
				int num = UnityEngine.Random.Range(0, 100);
				if (num >= BIGERASER_APPER_PROBABILITY)
				{
					PlayAnimation(mGreenEraser, mRedEraser);
					mEraserCrashType = TITLE_ERASER_TYPE.RED;
				}
				else
				{
					PlayAnimation(mGreenEraser, mBigEraser); 
					mEraserCrashType = TITLE_ERASER_TYPE.BIG;
				}
				
			}
			else if( mEraserCrashType == TITLE_ERASER_TYPE.RED )
			{
				PlayAnimation(mRedEraser, mGreenEraser );
				mEraserCrashType = TITLE_ERASER_TYPE.GREEN;
			}
			else
			{
				PlayAnimation (mBigEraser, mGreenEraser);
				mEraserCrashType = TITLE_ERASER_TYPE.GREEN;
			}
			
		}
	}
	
	/// <summary>
	/// Snaps both erasers to their slots, then slides the back eraser to mEraserMoveAnchor over
	/// MOVE_TIME. After DELAY_TIME the front eraser moves to mEraserFlipAnchor and rotates over
	/// CLASH_TIME while both lights grow. The lights then shrink. With all defaults at 1: the back
	/// eraser moves from 0 to 1 s, the front from 1 to 2 s, the lights grow from 1 to 2 s and
	/// shrink from 2 to 3 s.
	/// </summary>
	void PlayAnimation( GameObject _frontEraser ,GameObject _backEraser )
	{
		_frontEraser.transform.position = mFrontEraserDefPos;
		_backEraser.transform.position = mBackEraserDefPos;
		_backEraser.transform.rotation = _frontEraser.transform.rotation = mEraserDefRot;
		
		// Only the anchors' world x and y are targets, so each eraser keeps its own z.
		iTween.MoveTo(_backEraser, iTween.Hash(iTween.PARAM_LIST.X, mEraserMoveAnchor.transform.position.x, iTween.PARAM_LIST.Y, mEraserMoveAnchor.transform.position.y, iTween.PARAM_LIST.TIME, MOVE_TIME,
		                                       iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		iTween.MoveTo(_frontEraser, iTween.Hash(iTween.PARAM_LIST.X, mEraserFlipAnchor.transform.position.x, iTween.PARAM_LIST.Y, mEraserFlipAnchor.transform.position.y, iTween.PARAM_LIST.TIME, CLASH_TIME,
		                                        iTween.PARAM_LIST.DELAY, DELAY_TIME,
		                                       iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		iTween.ScaleTo(mGreenLight, iTween.Hash(iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, LIGHT_EXPAND_TIME,
		                                        iTween.PARAM_LIST.DELAY, DELAY_TIME,
		                                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(mRedLight, iTween.Hash(iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, LIGHT_EXPAND_TIME,
		                                      iTween.PARAM_LIST.DELAY, DELAY_TIME,
		                                      iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		// The shrink delay equals the grow's delay plus its length, so shrinking starts as growing
		// ends.
		iTween.ScaleTo(mGreenLight, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, LIGHT_REDUCE_TIME,
		                                        iTween.PARAM_LIST.DELAY, DELAY_TIME+LIGHT_EXPAND_TIME,
		                                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(mRedLight, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, LIGHT_REDUCE_TIME,
		                                      iTween.PARAM_LIST.DELAY, DELAY_TIME+LIGHT_EXPAND_TIME,
		                                      iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		iTween.RotateTo(_frontEraser, iTween.Hash(iTween.PARAM_LIST.Z, ROT_ANGLE, iTween.PARAM_LIST.TIME, CLASH_TIME,
		                                          iTween.PARAM_LIST.DELAY, DELAY_TIME,
		                                          iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear));
    }

	/// <summary>
	/// Plays the given sound effect after waiting the given number of seconds.
	/// </summary>
	public IEnumerator _SePlay (AudioManager.SE_INDEX _index, float _waitTime)
	{
		yield return new WaitForSeconds (_waitTime);
		SingletonCustom<AudioManager>.Instance.SePlay (_index);
	}

	/// <summary>
	/// Single and multi open the same mode menu and differ only in the SINGLE_MODE_FLG value
	/// written just before it.
	/// </summary>
	public void ClickSingleButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
			GetTitleModeSelect().ShowMenu(this);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
			// ボタンをおしたら1回Newの表示をなくす
			if(PlayerPrefs.GetInt(PREF_SINGLE_NEW_TEXT, 0) == 0)
			{
				// Written once. The label itself is hidden at the next Resume.
				PlayerPrefs.SetInt(PREF_SINGLE_NEW_TEXT, 1);
			}
		}
	}
	
	public void ClickMultiButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
			GetTitleModeSelect ().ShowMenu (this);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	/// <summary>
	/// The access dialog stays up until CallbackEventCheck hides it.
	/// </summary>
	public void ClickRound1BattleButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false){

			titleJalnerel.ShowAccessDialog ();
			SingletonCustom<NiftyNetwork>.Instance.CallEventCheck (CallbackEventCheck);
		}
	}
	/// <summary>
	/// BEFORE and AFTER both clear the holding flag and open the not-held notice. NOW sets the flag
	/// and opens the start dialog. Any other state only hides the access dialog.
	/// </summary>
	private void CallbackEventCheck(NiftyNetwork.ReturnServer value)
	{

		Debug.Log ("EVENT_CHECK:" + value.eventState);
		titleJalnerel.HideAccessDialog ();
		switch (value.eventState) {
		case NiftyNetwork.EVENT_STATE.BEFORE:
		case NiftyNetwork.EVENT_STATE.AFTER:
			GameSaveData.SetRound1Holding (false);
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog ("ラウンドワンコラボゲーム大会は" + Environment.NewLine + 
				"現在開催しておりません" + Environment.NewLine + 
				"詳細はラウンドワンアプリを" + Environment.NewLine + 
				"ご確認ください" + Environment.NewLine, new GameObject[]{ null }, new string[]{ string.Empty }, new string[]{ "閉じる" }, 8f, true, 0.3f);
			break;
		case NiftyNetwork.EVENT_STATE.NOW:
			GameSaveData.SetRound1Holding (true);
			titleJalnerel.OpenRound1ModeStartDialog ();
			break;
		}
	}
	/// <summary>
	/// Each scene-change button follows the same pattern: it is ignored during a fade, otherwise it
	/// requests the next scene with a fade-out and plays BUTTON_OK02. Buttons that stay on this
	/// screen play BUTTON_OK01.
	/// </summary>
	public void ClickOnlineButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ONLINE, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}
	
	public void ClickChallengeButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}

	public void ClickGachaButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.GACHA, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}

	public void ClickMiniGameButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}

	public void ClickCustomizeButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}

	public void ClickHelpButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
			SingletonCustom<Scene_Help>.Instance.ShowHelp();
		}
	}

	public void ClickSoundButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			// BGM and SE flags are flipped together and the UI follows only the SE flag, as in
			// Resume, so the two flags stay in step only if they started equal.
			SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
			SingletonCustom<AudioManager>.Instance.ReverseSeFlg();
			if (SingletonCustom<AudioManager>.Instance.GetSeFlg() == false)
			{
				mSoundButton.TextureName = "btn_title_sound_off";
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			}
			else
			{
				mSoundButton.TextureName = "btn_title_sound_on";
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f, 1.0f);
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	public void ClickAppButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			// Hands a fixed external page to the OS URL handler.
			Application.OpenURL("https://play.google.com/store/apps/developer?id=SAT-BOX");
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	public void ClickSchoolSeriesButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES, LoadingManager.FADE_TYPE.OUT, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		}
	}

	/// <summary>
	/// おすすめアプリアイコン更新
	/// </summary>
	private void UpdateRecommendAppIcon()
	{
		// A negative number is rerolled to 0..5. The default case gives any value of 6 or more the
		// first icon, so the static always produces some texture.
		if (showRecommendAppNo < 0)
		{
			showRecommendAppNo = UnityEngine.Random.Range(0, 6);
		}
		Debug.Log("showRecommendAppNo = " + showRecommendAppNo);

		switch (showRecommendAppNo) {
		case 0:
			recommendAppIcon.TextureName = "btn_eraserparty";
			break;
		case 1:
			recommendAppIcon.TextureName = "btn_golfOnDesk";
			break;
		case 2:
			recommendAppIcon.TextureName = "btn_rulerBattle";
			break;
		case 3:
			recommendAppIcon.TextureName = "btn_tableTennisOnDesk";
			break;
		case 4:
			recommendAppIcon.TextureName = "btn_BaseBallOnDesk";
			break;
		case 5:
			recommendAppIcon.TextureName = "btn_soccerOnDesk";
			break;
		default:
			recommendAppIcon.TextureName = "btn_eraserparty";
			break;
		}

		// Same guard and fallback for the tagline, using the range 0..2.
		if (showRecommendTextNo < 0)
		{
			showRecommendTextNo = UnityEngine.Random.Range(0, 3);
		}

		switch (showRecommendTextNo) {
		case 0:
			recommendAppText.TextureName = "text_recommend_0";
			break;
		case 1:
			recommendAppText.TextureName = "text_recommend_1";
			break;
		case 2:
			recommendAppText.TextureName = "text_recommend_2";
			break;
		default:
			recommendAppText.TextureName = "text_recommend_0";
			break;
		}

	}

	/// <summary>
	/// おすすめアプリのバナーをクリックした場合の処理
	/// </summary>
	public void ClickRecommendAppButton()
	{
		// Returns early while a fade is running, unlike the other handlers, which wrap their body
		// in the check.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}
		string url = "";
		// The same index selects the icon in UpdateRecommendAppIcon and the URL here, so both
		// switches must keep their cases in the same order. Out-of-range values fall back to the
		// first entry in both.
		switch (showRecommendAppNo) 
		{
		case 0:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.ERASER_PARTY];
			break;
		case 1:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.GOLF_ON_DESK];
			break;
		case 2:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.RULER_BATTLE];
			break;
		case 3:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.TABLE_TENNIS_ON_DESK];
			break;
		case 4:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.BASEBALL_ON_DESK];
			break;
		case 5:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.SOCCER_ON_DESK];
			break;
		default:
			url = AdManager.IM_NATIVE_HOUSE_AD_URL[(int)AdManager.NATIVE_HOUSE_AD_TYPE.ERASER_PARTY];
			break;
		}

		Application.OpenURL(url);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
	}

	public void ClickShareButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			int sum = 0;
			int result = 0;
			for(int i = 0; i < Define.STAGE_NUM; i++)
			{
				result = GameSaveData.LoadStageData(i / Define.STAGE_NUM, i % Define.STAGE_NUM);
				if(result > 0)
				{
					sum += result;
				}
			}

			// English builds get the English share text and all others the Japanese text. Both end
			// with the store link.
			if(Define.IsEnglishLanguage())
			{
				AdManager.Instance.ShowShare("DropEraser" ,"[DropEraser]" + System.Environment.NewLine + 
					System.Environment.NewLine + 
					"Flick! Hit! Push!" + System.Environment.NewLine +
					"Let's play application in good old DropEraser!" + System.Environment.NewLine +
					System.Environment.NewLine
					+ "AppURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser");
			}
			else
			{
				AdManager.Instance.ShowShare("消しゴム落とし" ,"[消しゴム落とし]" + System.Environment.NewLine + 
					System.Environment.NewLine + 
					"弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine +
					"消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine +
					System.Environment.NewLine
					+ "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser");
			}

			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	/// <summary>
	/// Only starts a connection when none is open. It plays no sound and does not open anything
	/// else.
	/// </summary>
	public void ClickGooglePlusButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			if(GameCenterManagerCustom.instance.IsConnect() == false)
			{
				GameCenterManagerCustom.instance.Connect();
			}
		}
	}
	
	/// <summary>
	/// When not connected it only connects, so a leaderboard needs a second press after the
	/// connection succeeds.
	/// </summary>
	public void ClickRankingButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			if (GameCenterManagerCustom.instance.IsConnect())
			{
				GameCenterManagerCustom.instance.ShowLeaderBoard(0);
			}
			else
			{
				GameCenterManagerCustom.instance.Connect();
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	/// <summary>
	/// Creates the continue dialog from Dialog/ContinueDialog on first use, then shows the same
	/// instance each time.
	/// </summary>
	public void OpenContinueDialog()
	{
		if (mContinueAnchor == null)
		{
			mContinueAnchor = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Dialog/ContinueDialog"), base.transform.position, Quaternion.identity)).GetComponent<ContinueDialog>();
			mContinueAnchor.transform.parent = base.transform;
		}
		mContinueAnchor.Show();
	}

	public void ClickEndButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == false)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		}
	}

	public void OpenEventDialog()
	{
		ShowEventDialog(OnCompleteCloseEventDialog);
	}

	/// <summary>
	/// One dialog instance, loaded from the Dialog/2018NewYearDialog prefab on first use, is reused
	/// for every event. Both event checks show this same object.
	/// </summary>
	public void ShowEventDialog(Action _callBack)
	{
		if(eventDialogObj == null)
		{
			eventDialogObj = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Dialog/2018NewYearDialog"), base.transform.position, Quaternion.identity)).GetComponent<EventDialog>();
			eventDialogObj.transform.parent = base.transform;
		}
		eventDialogObj.Show(_callBack);
	}

	private void OnCompleteCloseEventDialog()
	{
	}

	/// <summary>
	/// 追加の消しゴムと色違いを解放するデバック専用メソッド
	/// </summary>
	public void DebugEraserUnLockButton()
	{
		// The count is read before the dialog opens. Only a yes answer then unlocks COLOR1 and
		// NORMAL for every id from 0 to max - 1.
		var max = SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum();

		DialogManager.Instance.SetLabel("はい", "いいえ", "Close");
		DialogManager.Instance.ShowSelectDialog("追加の消しゴムと色違いを解放します", result =>
		{
			if (result)
			{
				for(var i = 0; i < max; i++)
				{
					GameSaveData.OpenEraser(i,GameSaveData.ERASER_COLOR_TYPE.COLOR1);
					GameSaveData.OpenEraser(i,GameSaveData.ERASER_COLOR_TYPE.NORMAL);
				}
			}
		});
	}
}
