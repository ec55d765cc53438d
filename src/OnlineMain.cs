/*
 * Runs the online main menu: it shows the player's profile card, tracks a daily battle count
 * against a cap in PlayerPrefs, searches for a rival over the network, plays the versus animation,
 * and hands off to battle. Show picks a path from PlayerPrefs flags. The network paths run as
 * callback chains: Login feeds CallbackLogIn, which after a battle reports the result through
 * CallbackBattleWinLose and then CallbackSetRanking. ClickFind leads to FindRival, whose
 * CallbackFindRival starts Fase0; PlayFase1 then plays the versus sequence and calls ToBattle.
 * StateType acts as a lock: the Click handlers proceed only while it is NONE, and the success and
 * search-failure paths set it back to NONE. The myData, rivalData and dialogs held by Scene_Online
 * are read and written throughout.
 */
using UnityEngine;
using System.Collections;

/* 変数の説明 */
/* 一時的に保持 */
// DEFINE_BATTLE				対戦フラグ
// DEFINE_BATTLE_RESULT			対戦結果フラグ
// DEFINE_BATTLE_AI				相手のAI
// DEFINE_BEFORE_WIN			対戦前の勝利数
// DEFINE_BEFORE_LOSE			対戦前の敗北数

// DEFINE_BATTLE_NUM_xxxx-xx-xx	対戦回数

public class OnlineMain : MonoBehaviour {

	/* Define */
	public const string DEFINE_BATTLE			   = "DEFINE_BATTLE";
	/// <summary>
	/// Read back as 0 for a loss and any other value for a win by CallbackLogIn and
	/// CallbackSetRanking. PlayFase1 writes 0 before each battle, so a battle that never writes
	/// this key counts as a loss.
	/// </summary>
	public const string DEFINE_BATTLE_RESULT	   = "DEFINE_BATTLE_RESULT";
	/// <summary>
	/// Holds the rival's tactics value, copied from rivalData just before the battle scene starts.
	/// </summary>
	public const string DEFINE_BATTLE_AI		   = "DEFINE_BATTLE_AI";

	/// <summary>
	/// Both keys are written with myData's win and lose totals after the login data arrives or
	/// after a battle result is ranked.
	/// </summary>
	public const string DEFINE_BEFORE_WIN		   = "DEFINE_BEFORE_WIN";
	public const string DEFINE_BEFORE_LOSE		   = "DEFINE_BEFORE_LOSE";

	/// <summary>
	/// The names and achievement title strings are stored at battle start, so they stay readable
	/// after this scene is left.
	/// </summary>
	public const string PREF_MY_NAME			   = "PREF_MY_NAME";
	public const string PREF_RIVAL_NAME			   = "PREF_RIVAL_NAME";

	public const string PREF_MY_ACHIEVE			   = "PREF_MY_ACHIEVE";
	public const string PREF_RIVAL_ACHIEVE         = "PREF_RIVAL_ACHIEVE";

    /// <summary>
    /// Screen-level state for this menu. Every Click handler returns early unless the state is
    /// NONE. BATTLE_END and WIN_CHECK mark a login still in progress, and APPEAR_RIVAL marks a
    /// rival shown while the versus sequence is pending.
    /// </summary>
    public enum STATE_TYPE
    {
        NONE = 0,
        WIN_CHECK,
        BATTLE_END,
        POINT_DIALOG,
        FIND_RIVAL,
        APPEAR_RIVAL,
        TITLE,
        RANKING,
        PROFILE,
    }
    /// <summary>
    /// Changed by Show, the Click handlers and the network callbacks. OnApplicationPause and
    /// FindRival also read it.
    /// </summary>
    public STATE_TYPE StateType;

  	[SerializeField]
  	private Scene_Online sceneOnline;
  	[SerializeField]
  	private GameObject Frame;

	[SerializeField]
	private OnlineUser myUser;
	[SerializeField]
	private OnlineUser rivalUser;
	[SerializeField]
	private GameObject vs;

	[SerializeField]
	private OnlineJapan japan;

	[SerializeField]
	private GameObject japanFrame;
	[SerializeField]
  	private GameObject rivalUserFrame;
  	[SerializeField]
  	private GameObject myUserFrame;
  	[SerializeField]
  	private GameObject buttonFrame;

	[SerializeField]
	private TextMesh remainingText;
	[SerializeField]
  	private GameObject profileBt;
	[SerializeField]
	private GameObject newAchieveIcon;
	[SerializeField]
  	private GameObject buttleNum;
  	[SerializeField]
  	private GameObject rewardBt;
  	[SerializeField]
  	private GameObject helpBt;

  	/* マックス回数 */
  	private int DailyBattleNum = 5;

  	[SerializeField]
  	private StaminaListManager staminaList;

	/// <summary>
	/// Once CheckAchieve runs without firstFlg, this flag is set and every later CheckAchieve call
	/// returns at once. No code in this class clears it.
	/// </summary>
	public bool checkAchieveFlg;
  
	// Use this for initialization
	void Start ()
	{
        // The versus mark stays hidden until Fase1 scales it in.
        vs.SetActive(false);
		// The new-achievement icon pulses forever between its current scale and 1.1, with a 0.35 s
		// ping-pong loop.
		iTween.ScaleTo(newAchieveIcon, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.35f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// When the app resumes (pauseStatus false) while a rival is on screen, the disconnect dialog
    /// is shown instead of continuing the pending versus sequence.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            if (StateType == STATE_TYPE.APPEAR_RIVAL)
            {
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.DISCONNECT);
            }
        }
    }

	/// <summary>
	/// Started by name from CallbackFindRival. It hides the access dialog, waits 0.3 s, then points
	/// the map at the rival's address.
	/// </summary>
	IEnumerator Fase0()
	{
    	sceneOnline.accessDialog.Hide();
    	yield return new WaitForSeconds(0.3f);
    	japan.SetAddress(sceneOnline.rivalData.address);
    }

	public void PlayFase1()
	{
		// Starts the coroutine by its string name, so the string must match the method name
		// exactly.
		StartCoroutine("Fase1");
    }

    /// <summary>
    /// Plays the versus sequence on a fixed timeline. The waits add up to 10.8 s (1 + 2 + 1.5 + 1 +
    /// 1 + 0.3 + 1.5 + 2.5) before the battle flags are written and ToBattle is called.
    /// </summary>
    IEnumerator Fase1()
    {
    	japan.Zoom();
    	
    	yield return new WaitForSeconds(1.0f);

    	japan.StartTargetEffect();

    	yield return new WaitForSeconds(2.0f);

    	japan.StartFadeEffect();

    	yield return new WaitForSeconds(1.5f);

    	// Moves the fade effect under the scene before the map object is switched off.
    	// Deactivating a GameObject also deactivates its children, which would stop the effect.
    	japan.fadeEffect.transform.parent = sceneOnline.transform;
    	japan.gameObject.SetActive(false);
    
    	yield return new WaitForSeconds(1.0f);
    
    	// Puts the player's card off-screen at x = 800 so it can slide in, mirroring the rival
    	// card placed at -800 in CallbackFindRival.
    	myUser.transform.localPosition = new Vector3(800, myUser.transform.localPosition.y, myUser.transform.localPosition.z);
    
    	yield return new WaitForSeconds(1.0f);

    	japan.fadeEffect.Stop();

		// Plays the versus sound, then shows the player's card frame.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_VS, false, 0.0f, 1.0f, 1.0f);

    	myUser.frame.gameObject.SetActive(true);
    	// Two-stage slide. A 0.3 s linear move brings each card to ±10, and after the 0.3 s wait a
    	// 10 s easeOutQuad drift carries them apart to ∓20.
    	iTween.MoveTo(myUser.gameObject, iTween.Hash("x", 10.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
    	iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", -10.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
    
    	yield return new WaitForSeconds(0.3f);
    
    	iTween.MoveTo(myUser.gameObject, iTween.Hash("x", -20.0f, "time", 10.0f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    	iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", 20.0f, "time", 10.0f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    
    	yield return new WaitForSeconds(1.5f);
    
    	vs.SetActive(true);
    	// The versus mark starts at scale 5 and shrinks to 1 over 0.35 s. Over the same time it
    	// spins 740 degrees, which is two full turns plus 20.
    	vs.transform.localScale = new Vector3(5, 5, vs.transform.localPosition.z);
    
    	iTween.ScaleTo(vs, iTween.Hash("x", 1, "y", 1, "time", 0.35f, "islocal", true, "easetype", iTween.EaseType.linear));
    	iTween.RotateAdd(vs, iTween.Hash("z", 740, "time", 0.35f, "islocal", true, "easetype", iTween.EaseType.linear));
    
    	yield return new WaitForSeconds(2.5f);

    	// Flags for the next Show call. DEFINE_BATTLE = 1 sends Show down the BATTLE_END path, and
    	// the result starts as 0 (loss).
    	PlayerPrefs.SetInt(DEFINE_BATTLE, 1);
    	PlayerPrefs.SetInt(DEFINE_BATTLE_RESULT, 0);
    	PlayerPrefs.SetInt(DEFINE_BATTLE_AI, sceneOnline.rivalData.tactics);

    	// 対戦回数を増やす
    	PlusDayBattleNum();

    	// Note that the names and achievement strings below are saved after ToBattle is called.
    	sceneOnline.ToBattle();

    	PlayerPrefs.SetString(PREF_MY_NAME, sceneOnline.myData.name);
    	PlayerPrefs.SetString(PREF_RIVAL_NAME, sceneOnline.rivalData.name);
    
    	// The title is built as column 0 of the first achievement, then the link word, then column
    	// 0 of the second achievement. The rival's title below is built the same way.
    	string myAchieve = OnlineUserData.AchiveList[sceneOnline.myData.achieve1, 0] + OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.myData.achieve2, 0];
		PlayerPrefs.SetString(PREF_MY_ACHIEVE, myAchieve);
		string rivalAchieve = OnlineUserData.AchiveList[sceneOnline.rivalData.achieve1, 0] + OnlineUserData.AchiveLinkList[sceneOnline.rivalData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.rivalData.achieve2, 0];
    	PlayerPrefs.SetString(PREF_RIVAL_ACHIEVE, rivalAchieve);
    	// Writes all the keys set in this coroutine, including the daily count already saved by
    	// PlusDayBattleNum.
    	PlayerPrefs.Save();

        // Shows the bottom banner using AdManager.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
    }

	/// <summary>
	/// The button sound plays even when the press is then ignored, either because a network request
	/// is in flight or because the menu is not idle.
	/// </summary>
	void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0.0f, 1.0f, 1.0f);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		StateType = STATE_TYPE.TITLE;
		// StateType is set to TITLE first, so no other button reacts during the transition.
		sceneOnline.ToTitle();
	}

	/// <summary>
	/// Example: a stored daily count of 5 with a cap of 5 fails CheckDayBattle, so the state
	/// becomes POINT_DIALOG and the point dialog opens instead of a search.
	/// </summary>
	public void ClickFind()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02, false, 0.0f, 1.0f, 1.0f);
    	
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		if (CheckDayBattle())
		{
			StateType = STATE_TYPE.FIND_RIVAL;
			FindRival();
		}
		else
		{
			StateType = STATE_TYPE.POINT_DIALOG;
			sceneOnline.pointDialog.Show();
		}
	}

	/// <summary>
	/// Unlike ClickReturn and ClickFind, this checks the state before playing the sound, so a press
	/// while busy makes no sound.
	/// </summary>
	void ClickRanking()
	{
		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0.0f, 1.0f, 1.0f);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		StateType = STATE_TYPE.RANKING;
		// The state changes to RANKING before the 0.5 s transition starts, which blocks other
		// buttons during it.
		sceneOnline.ToRanking(0.5f);
	}

	/// <summary>
	/// Follows the same order as ClickRanking: state check, then sound, then the network check.
	/// </summary>
	void ClickProfile()
	{
		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0.0f, 1.0f, 1.0f);
    	
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		StateType = STATE_TYPE.PROFILE;
		sceneOnline.ToProfile(0.5f);
	}
	
	/// <summary>
	/// Opens the menu and picks one of three paths. If a battle just ended, it reports the result
	/// via Login. If the scene was already on MAIN, it refreshes via Login. Otherwise it fills the
	/// card from local data with no network call.
	/// </summary>
	public void Show()
	{
		Frame.SetActive( true );

		// BGM設定
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TITLE))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f, 1.0f);
		}

		// 日本ページの位置を戻す
		japan.DefaultPos();

		ShowInit();

		// The previous scene state must be saved before it is overwritten, because the WIN_CHECK
		// branch below compares against it.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.MAIN;

		// The rival card stays hidden until a new search succeeds.
		rivalUser.gameObject.SetActive(false);

		// 勝敗表示をしていた
		if (PlayerPrefs.GetInt(DEFINE_BATTLE, 0) == 1)
		{
			// The access dialog and the battle explanation frame stay up through the whole chain
			// of login, win/lose and ranking requests.
			StateType = STATE_TYPE.BATTLE_END;

			// 通信ダイアログ表示
			sceneOnline.accessDialog.Show( false, true );

        	// バトルの説明ダイアログを表示
            sceneOnline.battleDialog.ShowFrame();

			Login();
		}	// 通常通り
		else if (sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.MAIN)
		{
			// Taken when Show is called while the scene was already on MAIN. It re-fetches the
			// user data through Login.
			StateType = STATE_TYPE.WIN_CHECK;

            // 通信ダイアログ表示
            sceneOnline.accessDialog.Show( false, true );
		
			Login();
		}
		else
		{
			// Local-only path. It fills the card from the myData already held, then slides the
			// frames in after 0.5 s.
			StateType = STATE_TYPE.NONE;
		
			SetMyData();

			CheckAchieve();

			if (OnlineUserData.CheckNewAchieve())
			{
				newAchieveIcon.SetActive(true);
			}
			else
			{
				newAchieveIcon.SetActive(false);
			}
		
			Invoke("ShowInvoke", 0.5f);

			// Shows the main help once. The key is set to 1 so the help does not appear again.
			if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
			{
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
			}
		}

		// バトルフラグの初期化
		PlayerPrefs.SetInt(DEFINE_BATTLE, 0);
		// The battle flag is cleared on every path once the branch has been chosen, so a later
		// Show does not take the BATTLE_END branch again.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Places each frame at its off-screen start: y values 660, 550, -760 and -300. ShowInvoke
	/// slides them to 0, and Hide returns them to these same values.
	/// </summary>
	void ShowInit()
	{
		japanFrame.transform.localPosition    = new Vector3(   0f,  660f, japanFrame.transform.localPosition.z);
		rivalUserFrame.transform.localPosition= new Vector3(   0f,  550f, rivalUserFrame.transform.localPosition.z);
		myUserFrame.transform.localPosition	  = new Vector3(   0f, -760f, myUserFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition   = new Vector3(   0f, -300f, buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// Slides all four frames to the origin over 0.4 s.
	/// </summary>
	void ShowInvoke()
	{
		iTween.MoveTo(japanFrame, iTween.Hash("x", 0, "y",    0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0, "y",    0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(myUserFrame, iTween.Hash("x", 0, "y",    0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y",    0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Slides the frames back to their off-screen values over 0.4 s, then deactivates Frame after
    /// the given time. A time shorter than 0.4 s cuts the slide off partway.
    /// </summary>
    public void Hide(float time)
    {
        iTween.MoveTo(japanFrame, iTween.Hash("x", 0, "y",  660, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0, "y",  550, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(myUserFrame, iTween.Hash("x", 0, "y", -760, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		Invoke("HideInvoke", time);
    }

    void HideInvoke()
    {
		Frame.SetActive( false );
    }

	/// <summary>
	/// Returns true when at least one stamina point remains. Otherwise it opens a yes/no dialog
	/// whose yes button names PlayVideoAdChallenge on this GameObject as its target, and returns
	/// false.
	/// </summary>
	bool IsPlayBattle()
	{
		if (GameSaveData.GetStaminaNum() >= 1)
		{
			return true;
		}
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0.0f, 1.0f, 1.0f);
    		
		SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(	"ハートが足りません" + System.Environment.NewLine + 
												"動画を見て" + System.Environment.NewLine + 
												"全回復しますか？", new GameObject[2]{gameObject, null}, new string[2]{"PlayVideoAdChallenge", ""}, new string[2]{"はい", "いいえ"}, -1.0f,false, 0.3f);

		return false;
	}

	/// <summary>
	/// Reads the clamped count and adds one. Example: a stored 7 is clamped to 5, so 6 is written.
	/// </summary>
	void PlusDayBattleNum()
	{
		int num = GetDayBattleNum();
		num += 1;
		
		// The key is "DEFINE_BATTLE_NUM_" plus the string from GetNowTimeString(0). When that
		// string changes, the lookup misses and the count restarts at 0.
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetNowTimeString(0), num);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Subtracts one from the clamped count under the same key as PlusDayBattleNum.
	/// </summary>
	public void MinusDayBattleNum()
	{
		int num = GetDayBattleNum();
		num -= 1;
		
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetNowTimeString(0), num);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Clamps the stored count to DailyBattleNum for display and arithmetic. Example: a stored 6
	/// becomes 5, so SetBattleNum shows 0 battles left.
	/// </summary>
	int GetDayBattleNum()
	{
		int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetNowTimeString(0), 0);
		if (num > DailyBattleNum)
		{
			num = DailyBattleNum;
		}

		return num;
	}

	/// <summary>
	/// Reads the raw stored value rather than the clamped one. For a &gt;= comparison against the
	/// cap, both give the same answer.
	/// </summary>
	bool CheckDayBattle()
	{
		bool flg = true;

		int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetNowTimeString(0), 0);
		if (num >= DailyBattleNum)
		{
			flg = false;
		}

		return flg;
	}

	void SetBattleNum()
	{
		System.DateTime targetDay = SingletonCustom<NiftyNetwork>.Instance.GetNowTime(0);

		// Remaining battles are the cap minus the clamped count. Example: 2 battles played gives 5
		// - 2 = 3, shown as "3回".
		int num = DailyBattleNum - GetDayBattleNum();
		if (num != 0)
		{
			 remainingText.text = "今日は、あと<color=#ff00ffff>" + num + "回</color>対戦できます。";
		}
		else
		{
			 // At zero remaining, the text explains that battles resume when the date changes or
			 // when 100P is spent.
			 remainingText.text = "<color=#ff0000ff>日付が変わる</color>か、<color=#ff0000ff>100P</color>を使うと対戦出来ます。";
		}
	}

	/// <summary>
	/// Refreshes the remaining-battle text, pushes every myData field into the player's card, and
	/// calls Commit after all the setters.
	/// </summary>
	void SetMyData()
	{
		SetBattleNum();

		myUser.SetAchieve(sceneOnline.myData.achieve1, sceneOnline.myData.achieve2, sceneOnline.myData.achieveLink);
        myUser.SetName(sceneOnline.myData.name);
        myUser.SetGender(sceneOnline.myData.gender);
        myUser.SetAge(sceneOnline.myData.age);
        myUser.SetSubject(sceneOnline.myData.subject);
        myUser.SetClub(sceneOnline.myData.club);
        myUser.SetAddrress(sceneOnline.myData.address);
        myUser.SetBattle(sceneOnline.myData.win, sceneOnline.myData.lose);
		myUser.SetEraser(sceneOnline.myData.kindEraser, sceneOnline.myData.differentColor);
		myUser.SetEditEraser(sceneOnline.myData.editEraser);
		myUser.SetTactics(sceneOnline.myData.tactics);
        myUser.Commit();
	}

	/// <summary>
	/// Copies rivalData into the rival card. The eraser fields go through local copies so they can
	/// be replaced with the defaults below without changing rivalData.
	/// </summary>
	void SetRivalData()
	{
		rivalUser.SetAchieve(sceneOnline.rivalData.achieve1, sceneOnline.rivalData.achieve2, sceneOnline.rivalData.achieveLink);
        rivalUser.SetName(sceneOnline.rivalData.name);
        rivalUser.SetGender(sceneOnline.rivalData.gender);
        rivalUser.SetAge(sceneOnline.rivalData.age);
        rivalUser.SetSubject(sceneOnline.rivalData.subject);
        rivalUser.SetClub(sceneOnline.rivalData.club);
        rivalUser.SetAddrress(sceneOnline.rivalData.address);
        rivalUser.SetBattle(sceneOnline.rivalData.win, sceneOnline.rivalData.lose);
		int kindEraser = sceneOnline.rivalData.kindEraser;
		int differentColor = sceneOnline.rivalData.differentColor;
		string editEraser = sceneOnline.rivalData.editEraser;

		// イベントじゃ無いのにイベント対象外の場合初期消しゴムに置き換え
		if (sceneOnline.rivalData.kindEraser > SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum() -1 && 
		    sceneOnline.rivalData.kindEraser < CustomDataManager.ERASER_FIRST_NO)
		{
			// Any kind above the highest local eraser index but below ERASER_FIRST_NO falls back
			// to eraser 0, with its color and custom data cleared.
			kindEraser = 0;
			differentColor = 0;
			editEraser = "";
		}

		// カスタムの場合でそのobjectIDがこの端末に無い場合
		if (sceneOnline.rivalData.kindEraser >= CustomDataManager.ERASER_FIRST_NO && editEraser != string.Empty && editEraser != null && !CustomDataManager.IsExistsObject(editEraser))
		{
			// The test reads rivalData.kindEraser, not the local copy. That makes no difference,
			// because the first rule only resets kinds below ERASER_FIRST_NO. The rule fires only
			// when the custom object ID is non-empty and not found on this device.
			kindEraser = 0;
			differentColor = 0;
			editEraser = "";
		}

		rivalUser.SetEraser(kindEraser, differentColor);
		rivalUser.SetEditEraser(editEraser);
		rivalUser.SetTactics(sceneOnline.rivalData.tactics);
        rivalUser.Commit();
	}

	/// <summary>
	/// Does nothing while a request is in flight. A logged-in session only fetches user data by the
	/// stored object ID, while a logged-out one logs in first. Either way the response arrives in
	/// CallbackLogIn.
	/// </summary>
	public void Login()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (SingletonCustom<NiftyNetwork>.Instance.IsLogin())
		{
			Debug.Log("ログインしてたからユーザーデータ取得");
			string objectID = PlayerPrefs.GetString("DEFINE_OBJECTID", "");
			SingletonCustom<NiftyNetwork>.Instance.CallGetUserData(objectID, CallbackLogIn);
		}
		else
		{
			Debug.Log("ログアウトしてたからログイン");
			SingletonCustom<NiftyNetwork>.Instance.CallLogIn(CallbackLogIn);
		}

        sceneOnline.accessDialog.Show(false, true);
	}

	/// <summary>
	/// Ignored while a request is in flight or a rival is already shown. It starts the map's random
	/// animation, requests a rival, switches to the online menu BGM, and opens the access dialog.
	/// </summary>
	public void FindRival()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType == STATE_TYPE.APPEAR_RIVAL)
		{
			return;
		}

		japan.RandomStart();
		
		SingletonCustom<NiftyNetwork>.Instance.CallFindRival(CallbackFindRival);

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_MENU, true, 0.0f, 0.5f, 1.0f);

        sceneOnline.accessDialog.Show(true, false);
	}

	/// <summary>
	/// When the debug-failure switch is on, this response is forced to fail and ClickSwitch is
	/// called.
	/// </summary>
	public void CallbackLogIn(NiftyNetwork.ReturnValue value)
	{
        if (sceneOnline.debugFailed.DebugFailedFlg)
        {
            value.success = false;
            sceneOnline.debugFailed.ClickSwitch();
        }

        if (value.success)
		{
		}
		else
		{
            // 通信ダイアログ非表示
            sceneOnline.accessDialog.Hide();

            // リトライダイアログ表示
            sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);

			// On failure StateType is left as BATTLE_END or WIN_CHECK, so the Click handlers stay
			// blocked while the failure dialog is open.
			return;
		}

		// After a battle the access dialog stays open, because the win/lose and ranking requests
		// still follow.
		if (StateType != STATE_TYPE.BATTLE_END)
		{
        	// 通信ダイアログ非表示
        	sceneOnline.accessDialog.Hide();
		}

		// 名前
		sceneOnline.myData.name = value.userName;
		sceneOnline.myData.gender = value.gender;
		sceneOnline.myData.age = value.age;
		sceneOnline.myData.subject = value.subject;
		sceneOnline.myData.club = value.club;
		sceneOnline.myData.address = value.address;
		sceneOnline.myData.kindEraser = value.kindEraser;
		sceneOnline.myData.differentColor = value.differentColor;
		sceneOnline.myData.editEraser = value.editEraser;
		sceneOnline.myData.win = value.battleWin;
		sceneOnline.myData.lose = value.battleLose;
		sceneOnline.myData.tactics = value.tactics;
		sceneOnline.myData.achieve1 = value.achieve1;
		sceneOnline.myData.achieve2 = value.achieve2;
		sceneOnline.myData.achieveLink = value.achieveLink;

		// Clears the battle flag again, now that the login has succeeded.
		PlayerPrefs.SetInt(DEFINE_BATTLE, 0);

		// 勝敗計算
		if (StateType == STATE_TYPE.BATTLE_END)
		{
			// Both object IDs are read from PlayerPrefs. The rival's ID is stored under
			// DEFINE_OBJECTID_RIVAL.
			string myObjectID = PlayerPrefs.GetString("DEFINE_OBJECTID", "");
			string rivalObjectID = PlayerPrefs.GetString("DEFINE_OBJECTID_RIVAL", "");

			// 自分の負け
			if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT, 0) == 0)
			{
				// The two IDs are passed in swapped order depending on the result. The winner's ID
				// goes first: the rival's on a loss (result 0), the player's on a win.
				SingletonCustom<NiftyNetwork>.Instance.CallBattleWinLose(rivalObjectID, myObjectID, CallbackBattleWinLose);
			}	// 自分の勝ち
			else
			{
				SingletonCustom<NiftyNetwork>.Instance.CallBattleWinLose(myObjectID, rivalObjectID, CallbackBattleWinLose);
			}
		}
		else
		{
			// 初回
			if (sceneOnline.myData.achieve1 == 0 && sceneOnline.myData.achieve2 == 0)
			{
				// When both achievement slots are 0, the first slot is filled with a default
				// picked from the win count, and the second slot and the link are reset.
				sceneOnline.myData.achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(sceneOnline.myData.win);
				sceneOnline.myData.achieve2 = 0;
				sceneOnline.myData.achieveLink = 0;
			}

			SetMyData();

        	// 通信ダイアログ非表示
        	sceneOnline.accessDialog.Hide();

        	// 勝敗情報ダイアログ表示
        	sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
		
			// Records the totals before any new battle, so later screens can compare against them.
			PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.win);
			PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.lose);
		}

		// Runs on both branches, but because of checkAchieveFlg only the first call does any work.
		CheckAchieve();

		if (OnlineUserData.CheckNewAchieve())
		{
			newAchieveIcon.SetActive(true);
		}
		else
		{
			newAchieveIcon.SetActive(false);
		}
		
		// The frames slide in 0.3 s later on both branches, even while a battle result request is
		// still pending.
		Invoke("ShowInvoke", 0.3f);

		// Returns the menu to idle here. In the BATTLE_END branch the win/lose and ranking
		// callbacks still arrive afterward.
		StateType = STATE_TYPE.NONE;
		
		if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
		{
			sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
		}
	}

	/// <summary>
	/// When the search fails, everything FindRival started is undone: the map returns to its
	/// default position, the title BGM plays again, and the state goes back to NONE.
	/// </summary>
	public void CallbackFindRival(NiftyNetwork.ReturnValue value)
	{
        if (sceneOnline.debugFailed.DebugFailedFlg)
        {
            value.success = false;
            sceneOnline.debugFailed.ClickSwitch();
        }


        if (value.success)
		{
		}
		else
		{
	        // 通信ダイアログ非表示
	        sceneOnline.accessDialog.Hide();

            // リトライダイアログ表示
            sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);

			japan.DefaultPos();

			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f, 1.0f);

			StateType = STATE_TYPE.NONE;

			return;
		}

		// 名前
		sceneOnline.rivalData.name = value.userName;
		sceneOnline.rivalData.gender = value.gender;
		sceneOnline.rivalData.age = value.age;
		sceneOnline.rivalData.subject = value.subject;
		sceneOnline.rivalData.club = value.club;
		sceneOnline.rivalData.address = value.address;
		sceneOnline.rivalData.kindEraser = value.kindEraser;
		sceneOnline.rivalData.differentColor = value.differentColor;
		sceneOnline.rivalData.editEraser = value.editEraser;
		sceneOnline.rivalData.win = value.battleWin;
		sceneOnline.rivalData.lose = value.battleLose;
		sceneOnline.rivalData.tactics = value.tactics;
		sceneOnline.rivalData.achieve1 = value.achieve1;
		sceneOnline.rivalData.achieve2 = value.achieve2;
		sceneOnline.rivalData.achieveLink = value.achieveLink;

		rivalUser.gameObject.SetActive(true);
		// The rival card starts off-screen at x = -800. Fase1 slides it in alongside the player's
		// card.
		rivalUser.transform.localPosition = new Vector3(-800, rivalUser.transform.localPosition.y, rivalUser.transform.localPosition.z);

		SetRivalData();

    	// Starts Fase0, which hides the access dialog and moves the map target to the rival's
    	// address.
    	StartCoroutine("Fase0");

		// The buttons move out of the way. buttonFrame goes to y = -300, the profile button moves
		// 500 left, the count display moves 1000 left, and help and reward move 200 up. MoveAdd is
		// relative, so each call adds to the current position.
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveAdd(profileBt, iTween.Hash("x", -500, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveAdd(buttleNum, iTween.Hash("x", -1000, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveAdd(helpBt, iTween.Hash("y", 200, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveAdd(rewardBt, iTween.Hash("y", 200, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		// From here a resumed app shows the disconnect dialog, and FindRival refuses to run again.
		StateType = STATE_TYPE.APPEAR_RIVAL;
	}

	/// <summary>
	/// Only the player's new win/lose totals are used. The rival's response is checked only for
	/// success.
	/// </summary>
	public void CallbackBattleWinLose(NiftyNetwork.ReturnValue my, NiftyNetwork.ReturnValue rival)
	{
        if (sceneOnline.debugFailed.DebugFailedFlg)
        {
            my.success = false;
            rival.success = false;
            sceneOnline.debugFailed.ClickSwitch();
        }

        if (my.success && rival.success)
		{
			sceneOnline.myData.win = my.battleWin;
			sceneOnline.myData.lose = my.battleLose;
			SetMyData();
		}
		else
		{
        	// 通信ダイアログ非表示
        	sceneOnline.accessDialog.Hide();

			// 間違えて通る癖にひょう表示のフラグが生きているのでそれをケア
			sceneOnline.battleDialog.Hide();

			// On failure the menu goes idle, and the card is refreshed with the totals it had
			// before the report.
			StateType = STATE_TYPE.NONE;

			SetMyData();
			return;
		}

		// The ranking update runs only after both win/lose results succeed. Its response goes to
		// CallbackSetRanking.
		SingletonCustom<NiftyNetwork>.Instance.CallSetRanking(CallbackSetRanking);
	}

	/// <summary>
	/// The access dialog is hidden before success is checked. On failure this returns without
	/// showing a result dialog or saving the totals.
	/// </summary>
	public void CallbackSetRanking(NiftyNetwork.ReturnValue value)
	{
        if (sceneOnline.debugFailed.DebugFailedFlg)
        {
            value.success = false;
            sceneOnline.debugFailed.ClickSwitch();
        }

        // 通信ダイアログ非表示
        sceneOnline.accessDialog.Hide();

        if (value.success)
		{
		}
		else
		{
            // 通信ダイアログ非表示
            sceneOnline.accessDialog.Hide();

            // リトライダイアログ表示
            sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);

			return;
		}

		StateType = STATE_TYPE.NONE;

		// 勝ち負けフラグで変化させる
		if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT, 0) == 0)
		{
        	// 勝敗情報ダイアログ表示
			sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LOSE);
		}
		else
		{
        	// 勝敗情報ダイアログ表示
			sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN);
		}
		
		// These are the totals after this battle, saved as the baseline for the next one.
		PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.win);
		PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.lose);
		PlayerPrefs.Save();
	}

	/* 開放状況の呼び出し */
	public void CheckAchieve(bool firstFlg = false)
	{
		// With firstFlg true, all the checks run without setting checkAchieveFlg, and the block
		// near the end that opens notifying achievements is skipped.
		if (checkAchieveFlg)
		{
			return;
		}

		if (!firstFlg)
		{
			checkAchieveFlg = true;
		}

		// Loads the achievement state first. SaveNewAchieve at the end writes back everything
		// opened in between.
		OnlineUserData.LoadNewAchieve();
		
		// 集めた消しゴム数
		int eraserNum = SingletonCustom<GlobalEraserManager>.Instance.GetOpenEraserCount(GlobalEraserManager.EraserType.ALL);
		// The tiers are tested from highest to lowest, and every tier reached is opened. Example:
		// 55 erasers opens tiers 2, 1 and 0.
		if (eraserNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ERASER, 4);
		}
		if (eraserNum >= 70)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ERASER, 3);
		}
		if (eraserNum >= 50)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ERASER, 2);
		}
		if (eraserNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ERASER, 1);
		}
		if (eraserNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ERASER, 0);
		}

		// 特殊消しゴム
		int specialEraserNum = SingletonCustom<GlobalEraserManager>.Instance.GetOpenEraserCount(GlobalEraserManager.EraserType.SPECIAL);
		// Same tiered pattern: 25 special erasers opens tiers 1 and 0.
		if (specialEraserNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_SPECIAL_ERASER, 2);
		}
		if (specialEraserNum >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_SPECIAL_ERASER, 1);
		}
		if (specialEraserNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_SPECIAL_ERASER, 0);
		}

		// 豪華消しゴム
		int deluxeEraserNum = SingletonCustom<GlobalEraserManager>.Instance.GetOpenEraserCount(GlobalEraserManager.EraserType.DELUXE);
		if (deluxeEraserNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_DELUXE_ERASER, 2);
		}
		if (deluxeEraserNum >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_DELUXE_ERASER, 1);
		}
		if (deluxeEraserNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_DELUXE_ERASER, 0);
		}
		
		/* 完成したシーズン消しゴム数 */
		for (int i = 0;i < 12;i++)
		{
			// Seasons are numbered 1 to 12, but the achievement index starts at 0. Example:
			// completing season 3 opens index 2.
			if (SingletonCustom<GlobalEraserManager>.Instance.IsOpenAllSeasonEraser(i + 1))
			{
				OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_SEASON_ERASER, i);
			}
		}
		
		/* 読みクリア数集めた消しゴム数 */
		int areaNum = OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA);
		// Example: 120 cleared areas opens tiers 3, 2, 1 and 0.
		if (areaNum >= 300)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA, 4);
		}
		if (areaNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA, 3);
		}
		if (areaNum >= 60)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA, 2);
		}
		if (areaNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA, 1);
		}
		if (areaNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_SINGLE_AREA, 0);
		}

		/* ひとりでオエカキクリア数集めた消しゴム数 */
		int challengeNum = Challenge_Data.GetChallengeClearNum(Challenge_Data.ChallengeType.SINGLE);
		// Uses the clear count for the single challenge type.
		if (challengeNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_CHALLENGE, 4);
		}
		if (challengeNum >= 70)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_CHALLENGE, 3);
		}
		if (challengeNum >= 50)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_CHALLENGE, 2);
		}
		if (challengeNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_CHALLENGE, 1);
		}
		if (challengeNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CLEAR_CHALLENGE, 0);
		}

		// 勝利数
		int winNum = sceneOnline.myData.win;
		// There are eleven win tiers. Example: 800 wins passes 777, so tiers 6 down to 0 open.
		if (winNum >= 10000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 10);
		}
		if (winNum >= 5000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 9);
		}
		if (winNum >= 3000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 8);
		}
		if (winNum >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 7);
		}
		if (winNum >= 777)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 6);
		}
		if (winNum >= 600)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 5);
		}
		if (winNum >= 300)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 4);
		}
		if (winNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 3);
		}
		if (winNum >= 60)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 2);
		}
		if (winNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 1);
		}
		if (winNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 0);
		}

		// 敗北数
		int loseNum = sceneOnline.myData.lose;
		// Example: 65 losses opens tiers 2, 1 and 0.
		if (loseNum >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 6);
		}
		if (loseNum >= 600)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 5);
		}
		if (loseNum >= 300)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 4);
		}
		if (loseNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 3);
		}
		if (loseNum >= 60)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 2);
		}
		if (loseNum >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 1);
		}
		if (loseNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 0);
		}

		// 対戦数
		int battleNum = winNum + loseNum;
		// Total battles is wins plus losses. Example: 40 wins and 15 losses make 55, which opens
		// tiers 1 and 0.
		if (battleNum >= 10000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 8);
		}
		if (battleNum >= 5000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 7);
		}
		if (battleNum >= 3000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 6);
		}
		if (battleNum >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 5);
		}
		if (battleNum >= 500)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 4);
		}
		if (battleNum >= 200)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 3);
		}
		if (battleNum >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 2);
		}
		if (battleNum >= 50)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 1);
		}
		if (battleNum >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 0);
		}

		// 実績以外
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.HORMRUN) >= 1)
		{
			// Each remaining achievement has a single tier and opens once its stored counter
			// reaches the threshold in its test.
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.HORMRUN, 0);
		}

		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.SNAP_NUM) >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.SNAP_NUM, 0);
		}

		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.FIRST_ATTACK_NUM) >= 1)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.FIRST_ATTACK_NUM, 0);
		}

		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.DROP_OBJECT) >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.DROP_OBJECT, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_INSECT) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_INSECT, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_SUSHI) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_SUSHI, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_CAKE) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_CAKE, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_NORMAL_COMBO_ERASER) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_NORMAL_COMBO_ERASER, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_ROBO) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_ROBO, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_CAR) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_CAR, 0);
		}
		if (OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.WIN_AIRPLANE) >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.WIN_AIRPLANE, 0);
		}

		//**************************************
		// 初回起動以外は通知を着ける実績も含む
		//**************************************
		if (!firstFlg)
		{
			// 住所
			int addressNum = sceneOnline.myData.address;
			// The achievement index is the address value plus 114. Example: address 5 opens index
			// 119.
			int addressAchieveNum = 114;
			for (int i = 0;i <= OnlineUserData.AddressList.Length - 1;i++)
			{
				OnlineUserData.OpenAchieve(addressNum + addressAchieveNum, false);
			}

			// 学年
			int subjectNum = sceneOnline.myData.subject;
			// The achievement index is the subject value plus 172.
			int subjectAchieveNum = 172;
			for (int i = 0;i <= OnlineUserData.SubjectList.Length - 1;i++)
			{
				OnlineUserData.OpenAchieve(subjectNum + subjectAchieveNum, false);
			}
			
			// クラブ
			int clubNum = sceneOnline.myData.club;
			// Each club value maps to a fixed achievement index. Value 10 maps to 178, value 15
			// opens two achievements, and any value outside 0 to 18 opens none.
			switch (clubNum)
			{
			case 0:OnlineUserData.OpenAchieve(183, false);break;
			case 1:OnlineUserData.OpenAchieve(184, false);break;
			case 2:OnlineUserData.OpenAchieve(185, false);break;
			case 3:OnlineUserData.OpenAchieve(186, false);break;
			case 4:OnlineUserData.OpenAchieve(187, false);break;
			case 5:OnlineUserData.OpenAchieve(188, false);break;
			case 6:OnlineUserData.OpenAchieve(189, false);break;
			case 7:OnlineUserData.OpenAchieve(190, false);break;
			case 8:OnlineUserData.OpenAchieve(191, false);break;
			case 9:OnlineUserData.OpenAchieve(192, false);break;
			case 10:OnlineUserData.OpenAchieve(178, false);break;
			case 11:OnlineUserData.OpenAchieve(193, false);break;
			case 12:OnlineUserData.OpenAchieve(194, false);break;
			case 13:OnlineUserData.OpenAchieve(195, false);break;
			case 14:OnlineUserData.OpenAchieve(196, false);break;
			case 15:OnlineUserData.OpenAchieve(197, false);OnlineUserData.OpenAchieve(198, false);break;
			case 16:OnlineUserData.OpenAchieve(199, false);break;
			case 17:OnlineUserData.OpenAchieve(200, false);break;
			case 18:OnlineUserData.OpenAchieve(201, false);break;
			}
		}

		// Saves every achievement opened during this call.
		OnlineUserData.SaveNewAchieve();
	}
}
