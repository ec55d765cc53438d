using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The title scene and what it opens: login bonus, events, mode menu, the partner event, shop pages.
public class TitleTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test starts from empty preferences, a
	/// reset backend and no pause. Boot is left to the tests, because some set preferences or
	/// server data first.
	/// </summary>
	public TitleTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	// ---- the scene's prefabs, as the inspector fills them: every serialized reference gets an object of its type ----
	static object Make(Type t, GameObject parent, string name)
	{
		// The checks run in order. GameObject and Transform return the child itself, and
		// NumberSpriteManager is made by BootScene.Number. Sprite-based types get a tk2dSprite
		// first, and button controllers a tk2dButton as well. A tk2dSprite field takes the sprite
		// already added instead of a second one, and any other type is added and then wired.
		var go = BootScene.Child(parent, name);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		if (t == typeof(NumberSpriteManager)) return BootScene.Number(go);
		if (typeof(tk2dSpriteController).IsAssignableFrom(t) || t == typeof(tk2dButton) || t == typeof(tk2dSprite)) go.AddComponent<tk2dSprite>();
		if (t == typeof(tk2dButtonController)) go.AddComponent<tk2dButton>();
		return t == typeof(tk2dSprite) ? go.GetComponent<tk2dSprite>() : Wire(go.AddComponent(t));
	}

	static Component Wire(Component c)
	{
		// Types outside the game's assembly are returned unwired, which ends the recursion at
		// library components.
		if (c.GetType().Assembly != typeof(Scene_Title).Assembly) return c;
		// DeclaredOnly together with the walk up to MonoBehaviour reaches private fields declared
		// on each base class, which a single GetFields call on the concrete type would skip.
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				// A field is skipped when it is non-public without SerializeField, already set, a
				// ScrollManager (or an array of them), or neither a GameObject nor a Component
				// type.
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null || ft == typeof(ScrollManager)
					|| !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
				// A plain field gets one child named after the field; an array field named x gets
				// children x0 to x3.
				if (!f.FieldType.IsArray) { f.SetValue(c, Make(ft, c.gameObject, f.Name)); continue; }
				Array a = Array.CreateInstance(ft, 4);
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(ft, c.gameObject, f.Name + i), i);
				f.SetValue(c, a);
			}
		return c;
	}

	static T Prefab<T>(string path) where T : Component
	{
		// The object is named after the last path segment, so "Dialog/ContinueDialog" gives
		// ContinueDialog and a path without a slash is used whole.
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineLoop.PutResource(path, go);
		return (T)Wire(go.AddComponent<T>());
	}

	static T Field<T>(object owner, string name)
	{
		// The lookup searches the runtime type only, so private fields declared on a base class
		// are not found; an unknown name makes GetValue fail with a NullReferenceException.
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	/// <summary>Boots the game with the title scene's prefabs in place and runs until the title is shown.</summary>
	static Scene_Title Boot()
	{
		var title = Prefab<Scene_Title>("Scene_Title");
		// Wire named this child after its field; it is renamed to InviteDialog here.
		Field<InviteDialog>(title, "inviteDialog").name = "InviteDialog";
		// These three dialogs start hidden, so the Round1 tests' activeSelf checks show only what
		// the title's own code turned on.
		foreach (string hidden in new[] { "entryModeStartDialog", "noEntryModeStartDialog", "round1ModeStartBack" })
			Field<GameObject>(Field<TitleJalnerel>(title, "titleJalnerel"), hidden).SetActive(false);
		Prefab<RoginBonus>("RoginBonus/RoginBonusDialog");
		Prefab<TextMesh>("RoginBonus/RoginBonusPointText");
		Prefab<tk2dSprite>("RoginBonus/RoginBonusCheckMark");
		Prefab<TitleModeSelect>("ModeSelect");
		Prefab<ContinueDialog>("Dialog/ContinueDialog");
		Prefab<EventDialog>("Dialog/2018NewYearDialog");
		// The resources must be registered before the build, since the boot scene is built after
		// them. Sixty steps then carry the game to the title, and the title is found as the live
		// instance rather than the registered prefab.
		BootScene.Build();
		EngineLoop.Step(60);
		return UnityEngine.Object.FindObjectOfType<Scene_Title>();
	}

	static Scene_Title Reboot()
	{
		EngineLoop.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		return Boot();
	}

	static SceneManager Scenes { get { return SingletonCustom<SceneManager>.Instance; } }
	static Tk2dDialogManager Dialog { get { return SingletonCustom<Tk2dDialogManager>.Instance; } }
	static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>A button's handler, then the scene it switches to; back to the title afterwards.</summary>
	static void Switches(Action click, SceneManager.SCENE_TYPE scene)
	{
		// One second covers the fade to the new scene; the handler's scene is asserted, then
		// another second returns to the title, so calls can be chained.
		click();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(scene, Scenes.GetNowScene());
		Scenes.NextScene(SceneManager.SCENE_TYPE.TITLE);
		EngineLoop.RunSeconds(1f);
	}

	static string Shown(NumberSpriteManager number, int digits)
	{
		// Concatenates GetNumber for digits 0 to digits-1; for example, 1234 saved points plus the
		// first login's 300 read "1534" over four digits.
		return string.Concat(Enumerable.Range(0, digits).Select(i => number.GetNumber(i)));
	}

	// ---- jobs ----

	[Fact]
	public void TitleOpensWithStarterErasersLoginBonusPointsAndSoundIcon()
	{
		// The saved points, the endless record and both sound preferences at 0 are set before
		// Boot, so the title reads them at startup: the point and record displays, the off sound
		// icon and the open login bonus dialog.
		GameSaveData.SetEraserPoint(1234);
		GameSaveData.SaveEndlessClearData(7);
		PlayerPrefs.SetInt(AudioManager.PREF_BGM_FLG, 0);
		PlayerPrefs.SetInt(AudioManager.PREF_SE_FLG, 0);
		var title = Boot();

		Assert.All(new[] { 0, 141, 152, 153, 157 }, no => Assert.True(GameSaveData.IsEraserUnlock(no)));
		Assert.True(Field<GameObject>(Find<RoginBonus>(), "dialogBack").activeSelf);
		Assert.Equal("1534", Shown(title.mPointdata, 4));
		Assert.Equal("7", Shown(title.mEndlessData, 1));
		Assert.Equal("btn_title_sound_off", title.mSoundButton.TextureName);
	}

	[Fact]
	public void TitleButtonsSwitchScenesToggleSoundOpenHelpAndSignIn()
	{
		// Sound starts on by default, so one ClickSoundButton turns both BGM and SE off, saves 0
		// for both and shows the off icon.
		var title = Boot();
		Switches(title.ClickOnlineButton, SceneManager.SCENE_TYPE.ONLINE);
		Switches(title.ClickChallengeButton, SceneManager.SCENE_TYPE.CHALLENGE_SELECT);
		Switches(title.ClickGachaButton, SceneManager.SCENE_TYPE.GACHA);
		Switches(title.ClickMiniGameButton, SceneManager.SCENE_TYPE.MINI_GAME);
		Switches(title.ClickCustomizeButton, SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT);
		Switches(title.ClickSchoolSeriesButton, SceneManager.SCENE_TYPE.SCHOOL_SERIES);

		title.ClickSoundButton();
		Assert.False(SingletonCustom<AudioManager>.Instance.GetBgmFlg() || SingletonCustom<AudioManager>.Instance.GetSeFlg());
		Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.PREF_SE_FLG) + PlayerPrefs.GetInt(AudioManager.PREF_BGM_FLG));
		Assert.Equal("btn_title_sound_off", title.mSoundButton.TextureName);

		title.ClickHelpButton();
		Assert.True(SingletonCustom<Scene_Help>.Instance.mHelpObj.activeSelf);

		title.ClickRankingButton();
		Assert.Contains("GameCenter Connect : False", EngineLoop.Log);
	}

	[Fact]
	public void LoginBonusIsGivenOncePerServerDayAndNotWithoutServerTime()
	{
		// With PREF_2018_NEW_YEAR set, the boot leaves points at exactly the login bonus of 300;
		// EventRewardsFollowTheLoginBonusOnce, which leaves it unset, reaches 3300. The first
		// login saves count 1, the server day and the login time as yyyy/MM/dd.
		PlayerPrefs.SetInt("PREF_2018_NEW_YEAR", 1);
		Boot();
		DateTime today = NiftyBackend.Now;
		Assert.Equal(300, GameSaveData.GetEraserPoint());
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));
		Assert.Equal(today.Day, PlayerPrefs.GetInt("DEFINE_ROGIN_BONUS_DAY"));
		Assert.Equal(today.ToString("yyyy/MM/dd"), PlayerPrefs.GetString(InviteDialog.SAVE_LOGIN_TIME));

		// A second boot on the same server day gives no second bonus.
		Reboot();
		Assert.Equal(300, GameSaveData.GetEraserPoint());

		// The server clock is a day ahead, but the network is unreachable: no bonus is given, the
		// count stays 1 and no exception is logged. The finally block restores reachability even
		// if the boot throws.
		NiftyBackend.ClockOffset = TimeSpan.FromDays(1);
		Application.internetReachability = NetworkReachability.NotReachable;
		try { Reboot(); EngineLoop.RunSeconds(1f); }
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		Assert.Equal(300, GameSaveData.GetEraserPoint());
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));
		Assert.DoesNotContain(EngineLoop.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void EventRewardsFollowTheLoginBonusOnce()
	{
		// After three seconds the day's mark has landed. The reward dialog's first button and the
		// list's close button bring points from 300 to 3300 and open the event dialog, which
		// unlocks eraser 165 without its COLOR1 variant. A reboot neither repeats the reward nor
		// shows the event dialog.
		Boot();
		Assert.Equal(300, GameSaveData.GetEraserPoint());
		// The reward dialog comes once the day's mark has landed; then the list's close button.
		EngineLoop.RunSeconds(3f);
		Dialog.ClickButton(0);
		Find<RoginBonus>().CloseListDialog();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(3300, GameSaveData.GetEraserPoint());
		Assert.True(Field<GameObject>(Find<EventDialog>(), "dialog").activeSelf);
		Assert.True(GameSaveData.IsEraserUnlock(165) && !GameSaveData.IsEraserUnlock(165, GameSaveData.ERASER_COLOR_TYPE.COLOR1));

		Reboot();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(3300, GameSaveData.GetEraserPoint());
		Assert.Null(Find<EventDialog>());
	}

	[Fact]
	public void ReservationCodeGivesItsPointsOnceAndRefusesWrongOrEmptyCodes()
	{
		BootScene.Build();
		EngineLoop.Step(60);
		// The registered prefab is cloned, and the tests act on the clone.
		var codes = Prefab<AdvanceReservationsCodeManager>("CodeDialog");
		codes = UnityEngine.Object.Instantiate(codes);
		codes.OpenDialog();
		var input = Field<UnityEngine.UI.Text>(codes, "mInvitationCode");
		// Get puts the code in the input, sends ClickGetButton, reads the message and closes it
		// with the first button. An empty code and a wrong code give no points; the right code
		// gives 3000, and a further code afterwards is refused with points still at 3000.
		string Get(string code) { input.text = code; codes.SendMessage("ClickGetButton"); string t = Dialog.mText.text; Dialog.ClickButton(0); return t; }

		Assert.Contains("入力", Get(""));
		Assert.Contains("間違", Get("pixel_sat_2015"));
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		Assert.Contains("3000P", Get("pixel_box_201509"));
		Assert.Equal(3000, GameSaveData.GetEraserPoint());
		Assert.Contains("既に", Get("pixel_sat_201509"));
		Assert.Equal(3000, GameSaveData.GetEraserPoint());

		codes.SendMessage("ClickReturnButton");
		EngineLoop.RunSeconds(0.6f);
		Assert.False(Field<GameObject>(codes, "mDialogObj").activeSelf);
	}

	[Fact]
	public void ModeMenuStartsEachModeInItsScene()
	{
		var title = Boot();
		title.ClickSingleButton();
		var menu = Find<TitleModeSelect>();
		Assert.True(Field<GameObject>(menu, "singleMenuObj").activeSelf);
		// Leaving the title closes the menu: each mode is picked from a menu opened again.
		void Pick(Action open, Action click, SceneManager.SCENE_TYPE scene) { open(); Switches(click, scene); }

		Pick(title.ClickSingleButton, menu.ClickSingleButton, SceneManager.SCENE_TYPE.ERASER_SELECT);
		// The product is 1 when both flags read 1, since neither flag takes a negative value here.
		Assert.Equal(1, PlayerPrefs.GetInt("SINGLE_MODE_FLG") * PlayerPrefs.GetInt("ENDLESS_STAGE_FLG"));
		Assert.False(GameSaveData.IsRound1Mode());
		Pick(title.ClickSingleButton, menu.ClickChallengeButton, SceneManager.SCENE_TYPE.CHALLENGE_SELECT);
		Assert.True(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE));
		Pick(title.ClickMultiButton, menu.ClickPartyBattleButton, SceneManager.SCENE_TYPE.PARTY_MODE_SELECT);
		Assert.True(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE));
		Pick(title.ClickMultiButton, menu.ClickPartyCoopButton, SceneManager.SCENE_TYPE.PARTY_MODE_SELECT);
		Assert.True(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP));
		Pick(title.ClickMultiButton, menu.ClickOriginalBattleButton, SceneManager.SCENE_TYPE.ERASER_SELECT);
		Assert.Equal(0, PlayerPrefs.GetInt("SINGLE_MODE_FLG"));

		// Time attack: the help first; closing it (not signed up) asks yes/no, and yes opens the mode.
		title.ClickSingleButton();
		menu.ClickGoEraserButton();
		Assert.True(Field<GameObject>(menu, "goEraserHelpObj").activeSelf);
		menu.ClickGoEraserHelpClose();
		EngineLoop.RunSeconds(0.6f);
		Assert.False(Field<GameObject>(menu, "goEraserHelpObj").activeSelf);
		Switches(() => Dialog.ClickButton(0), SceneManager.SCENE_TYPE.GO_ERASER_MODE);
		title.ClickSingleButton();
		menu.ClickGoEraserButton();
		Assert.True(Dialog.IsOpenDialog() && !Field<GameObject>(menu, "goEraserHelpObj").activeSelf);
	}

	[Fact]
	public void Round1StartsFromTheEntryDialogAndShowsTheKitsEntryState()
	{
		// The server window runs from a day before now to a day after, with the kit entered and a
		// score of 4. Two steps after the click, the entry dialog shows, and starting leads to
		// eraser select in Round1 mode with the score reset to 0.
		NiftyBackend.Save("ServerSetting", new NiftyRecord { fields = { ["eventStart"] = DateTime.Now.AddDays(-1), ["eventEnd"] = DateTime.Now.AddDays(1) } });
		GameSaveData.SetRound1Entry(true);
		GameSaveData.SetRound1NowScore(4);
		var title = Boot();
		var jalnerel = Find<TitleJalnerel>();
		title.ClickRound1BattleButton();
		Assert.True(Field<Round1AccessDialog>(jalnerel, "accessDialog").gameObject.activeSelf);
		EngineLoop.Step(2);
		Assert.True(GameSaveData.IsRound1Holding() && Field<GameObject>(jalnerel, "entryModeStartDialog").activeSelf);
		Switches(jalnerel.ClickRound1ModeStartButton, SceneManager.SCENE_TYPE.ERASER_SELECT);
		Assert.True(GameSaveData.IsRound1Mode());
		Assert.Equal(0, GameSaveData.GetRound1NowScore());

		// Back from the background the kit is asked again: "no network" is not entered, and the dialog says so.
		title.SendMessage("OnApplicationPause", false);
		Assert.False(GameSaveData.IsRound1Entry());
		title.ClickRound1BattleButton();
		EngineLoop.Step(2);
		Assert.True(Field<GameObject>(jalnerel, "noEntryModeStartDialog").activeSelf);
		Assert.Contains("システムエラー", Field<TextMesh>(jalnerel, "entryStateText").text);
	}

	[Fact]
	public void Round1ResultKeepsANewBestAndAnswersTheFailedSend()
	{
		// Creating the result with a max of 3 and a now score of 5 raises the max to 5. After 1.6
		// seconds the failed-send dialog shows only its close button. Closing it and waiting 0.6
		// seconds hides both the dialog and its backdrop.
		BootScene.Build();
		EngineLoop.Step(60);
		GameSaveData.SetRound1MaxScore(3);
		GameSaveData.SetRound1NowScore(5);
		var result = UnityEngine.Object.Instantiate(Prefab<ResultRound1Manager>("ResultRound1"));
		Assert.Equal(5, GameSaveData.GetRound1MaxScore());

		EngineLoop.RunSeconds(1.6f);
		var failed = Field<GameObject>(result, "failedSendScoreDialog");
		Assert.True(failed.activeSelf && Field<GameObject>(result, "failedCloseButton").activeSelf);
		Assert.False(Field<GameObject>(result, "failedRetrySendScoreButton").activeSelf || Field<GameObject>(result, "backCollider").activeSelf);

		result.SendMessage("ClickCloseFailedSendScoreButton");
		EngineLoop.RunSeconds(0.6f);
		Assert.False(failed.activeSelf || Field<GameObject>(result, "dialogBackObj").activeSelf);
	}

	[Fact]
	public void ShopAndUserAgreementButtonsDoWhatTheirCodeSays()
	{
		BootScene.Build();
		EngineLoop.Step(60);
		// The shop is created directly, not loaded as a resource. The policy anchor is inactive
		// while wired, and its text prefab gets a UserPolicyText.
		var shop = new GameObject("Shop").AddComponent<ShopManager>();
		var policy = BootScene.Child(shop.gameObject, "UserPolicy");
		policy.SetActive(false);
		var agreement = (UserAgreementAnchorManager)Wire(policy.AddComponent<UserAgreementAnchorManager>());
		agreement.mTextPref.gameObject.AddComponent<UserPolicyText>();
		agreement.mTextCreateAnchor.position = new Vector3(0f, 100f, 0f);
		agreement.mTextCreateSpaceAnchor.position = new Vector3(0f, 90f, 0f);
		shop.mUserPolicyAnchor = policy;

		// The buy button leaves a BUTTON_OK01 object under the AudioManager, and the policy's
		// first created TextMesh holds the asserted heading.
		shop.ClickBuyButton1000();
		Assert.NotNull(SingletonCustom<AudioManager>.Instance.transform.Find("BUTTON_OK01"));
		shop.ClickUserPolicyButton();
		EngineLoop.Step();
		Assert.True(policy.activeSelf);
		Assert.Equal("第1条（利用規約について）", agreement.mScrollObj.GetComponentsInChildren<TextMesh>()[0].text);
		agreement.ClickCloseButton();
		Assert.False(policy.activeSelf);
		shop.ClickCloseButton();
		Assert.False(shop.gameObject.activeSelf);
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void LoginBonusCountsDaysInTheMonthUpTo25FromItsTable()
	{
		PlayerPrefs.SetInt("PREF_2018_NEW_YEAR", 1);
		Boot();
		var bonus = Find<RoginBonus>();
		// Login writes the count and the last day, month and year, runs the time callback directly
		// and returns the points gained. On a fixed mid-month day: count 1 the day before gives
		// 100, count 9 three days before gives 1000, and count 24 gives 3000 and moves to 25.
		// Count 25 gives nothing, and so does a login on the same day. A last login in an earlier
		// month or year gives 300 and restarts the count at 1.
		int Login(int count, DateTime last, DateTime now)
		{
			PlayerPrefs.SetInt("DEFINE_ROGIN_COUNT", count);
			PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_DAY", last.Day);
			PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_MONTH", last.Month);
			PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_YEAR", last.Year);
			int before = GameSaveData.GetEraserPoint();
			bonus.CallbackTime(new NiftyNetwork.ReturnTime { success = true, dateTime = now });
			return GameSaveData.GetEraserPoint() - before;
		}
		var day = new DateTime(2030, 3, 15);
		Assert.Equal(100, Login(1, day.AddDays(-1), day));
		Assert.Equal(1000, Login(9, day.AddDays(-3), day));
		Assert.Equal(3000, Login(24, day.AddDays(-1), day));
		Assert.Equal(25, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));
		Assert.Equal(0, Login(25, day.AddDays(-1), day));
		Assert.Equal(0, Login(3, day, day));
		Assert.Equal(300, Login(25, new DateTime(2030, 2, 28), day));
		Assert.Equal(300, Login(25, day.AddYears(-1), day));
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));
	}

	[Fact]
	public void InviteBadgeShowsUntilHelpSeenOrServerSaysAndNeverAfterTheTenthReward()
	{
		Boot();
		var bonus = Find<RoginBonus>();
		var badge = Field<GameObject>(Find<InviteDialog>(), "exclamation");
		// The badge shows by default and hides once the invite help is marked seen. The server's
		// new-invite flag shows it again, but not after the tenth reward is saved.
		bool Badge(bool server)
		{
			bonus.CallbackTime(new NiftyNetwork.ReturnTime { success = true, dateTime = NiftyBackend.Now, newInviteFlg = server });
			return badge.activeSelf;
		}
		Assert.True(Badge(false));
		PlayerPrefs.SetInt(InviteMenuDialog.SAVE_INVITE_HELP, 1);
		Assert.False(Badge(false));
		Assert.True(Badge(true));
		PlayerPrefs.SetInt(InviteRewardDialog.SAVE_INVITE_REWARD_10, 1);
		Assert.False(Badge(true));
	}

	[Fact]
	public void TgsEventGivesBothColoursInsideItsWindowTheNormalOneAfterAndWaitsBefore()
	{
		// Offline: no login time is saved, the check waits for one.
		PlayerPrefs.SetInt("PREF_2018_NEW_YEAR", 1);
		Application.internetReachability = NetworkReachability.NotReachable;
		Scene_Title title;
		try { title = Boot(); EngineLoop.Step(); }
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		Assert.DoesNotContain(EngineLoop.Log, l => l.StartsWith("Exception"));
		// Check relocks eraser 165 and both its colours, clears the event flag, then saves a login
		// time and sends CheckEvent. A null login only reads the state after the offline boot. The
		// second login falls before the window and gives nothing; the third, inside it, gives both
		// colours and sets the flag; the fourth, after it, gives only the normal one.
		void Check(string login, bool normal, bool color, int done)
		{
			GameSaveData.LockEraser(165);
			GameSaveData.LockEraser(165, GameSaveData.ERASER_COLOR_TYPE.COLOR1);
			PlayerPrefs.SetInt("PREF_TGS2017_FLG", 0);
			if (login != null) { PlayerPrefs.SetString(InviteDialog.SAVE_LOGIN_TIME, login); title.SendMessage("CheckEvent"); }
			Assert.Equal(normal, GameSaveData.IsEraserUnlock(165));
			Assert.Equal(color, GameSaveData.IsEraserUnlock(165, GameSaveData.ERASER_COLOR_TYPE.COLOR1));
			Assert.Equal(done, PlayerPrefs.GetInt("PREF_TGS2017_FLG"));
		}
		Check(null, false, false, 0);
		Check("2017/09/20", false, false, 0);
		Check("2017/09/21", true, true, 1);
		Check("2017/09/29", true, false, 1);
	}

	[Fact]
	public void Round1IsHeldOnlyInsideTheServerWindow()
	{
		// The server window ended a day ago, so the holding flag saved as true is cleared on the
		// click. A plain dialog opens instead of the no-entry dialog.
		NiftyBackend.Save("ServerSetting", new NiftyRecord { fields = { ["eventStart"] = DateTime.Now.AddDays(-2), ["eventEnd"] = DateTime.Now.AddDays(-1) } });
		GameSaveData.SetRound1Holding(true);
		var title = Boot();
		title.ClickRound1BattleButton();
		EngineLoop.Step(2);
		Assert.False(GameSaveData.IsRound1Holding());
		Assert.True(Dialog.IsOpenDialog());
		Assert.False(Field<GameObject>(Find<TitleJalnerel>(), "noEntryModeStartDialog").activeSelf);
	}

	[Fact]
	public void ContinueFlagOpensTheContinueDialogAndBlocksARound1Start()
	{
		// With CONTINUE_FLG set, the single button opens the continue dialog and stays on the
		// title. Yes starts the main scene with ENDLESS_RESTART_FLG 1, and no goes to eraser
		// select with it at 0. A Round1 start afterwards opens a dialog, stays on the title and
		// leaves Round1 mode off.
		PlayerPrefs.SetInt("CONTINUE_FLG", 1);
		var title = Boot();
		title.ClickSingleButton();
		var menu = Find<TitleModeSelect>();
		menu.ClickSingleButton();
		var dialog = Find<ContinueDialog>();
		Assert.True(dialog.gameObject.activeSelf && Scenes.GetNowScene() == SceneManager.SCENE_TYPE.TITLE);
		Switches(dialog.ClickYesButton, SceneManager.SCENE_TYPE.MAIN);
		Assert.Equal(1, PlayerPrefs.GetInt("ENDLESS_RESTART_FLG"));
		title.ClickSingleButton();
		menu.ClickSingleButton();
		Switches(dialog.ClickNoButton, SceneManager.SCENE_TYPE.ERASER_SELECT);
		Assert.Equal(0, PlayerPrefs.GetInt("ENDLESS_RESTART_FLG"));

		Find<TitleJalnerel>().ClickRound1ModeStartButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(Dialog.IsOpenDialog());
		Assert.Equal(SceneManager.SCENE_TYPE.TITLE, Scenes.GetNowScene());
		Assert.False(GameSaveData.IsRound1Mode());
	}
}
