/*
 * Runs the online mode through its own scene code against NiftyBackend. EnterOnline builds the
 * boot scene once, registers an Online scene prefab whose inspector fields SceneWire fills,
 * switches to the ONLINE scene and runs two seconds. Tests seed server records with User and Day
 * and device state with PlayerPrefs before entering. They then press buttons by calling handlers
 * directly or through SendMessage, run time with EngineLoop.RunSeconds, and check records, prefs
 * and which dialog panel is active. Dispose fails any test whose engine log holds a line starting
 * with Exception, even when its asserts pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Stands in for a scene's inspector. Every unset inspector field of the components under a root whose type `own`
// picks gets its object: one of the scene's listed components when the field's type is one of theirs, else a new
// child object (an own type is wired the same way; the game's other types are left unset); arrays get `count`
// elements (a 2D Toolkit controller gets its sprite). A type that `prefab` picks is made as a prefab of its own, out
// of the scene.
static class SceneWire
{
	/// <summary>
	/// Only types from the game's assembly need own to pick them; fields of any other type IsObject
	/// accepts are filled whenever unset.
	/// </summary>
	static readonly Assembly Game = typeof(SceneManager).Assembly;

	public static void Wire(GameObject root, int count, Func<Type, bool> own, Func<Type, bool> prefab, params Component[] scene)
	{
		// Starts from every own component under root, inactive ones included; components made on
		// the way join the queue, so wiring spreads breadth-first through the objects it creates.
		var queue = new Queue<Component>(root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => own(c.GetType())));
		while (queue.Count > 0)
		{
			Component c = queue.Dequeue();
			// DeclaredOnly together with the walk up the base types visits each field once,
			// inherited private ones included, and stops at MonoBehaviour.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only fields Unity serializes are wired: public ones or those marked
					// SerializeField.
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					object v = f.GetValue(c);
					Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					// Value types, strings and abstract component types are skipped, and so are
					// game types own does not pick.
					if (!IsObject(e) || (e.Assembly == Game && !own(e))) continue;
					if (!f.FieldType.IsArray)
					{
						// A single field may reuse a listed scene component; a field that is
						// already set is left alone.
						if (IsNull(v)) f.SetValue(c, Make(e, c, f.Name, own, prefab, scene, queue, true));
						continue;
					}
					// An existing array keeps its length and only its null slots are filled; a
					// missing one gets count slots, each with its own object named after the field
					// and index, such as rankingData0.
					var a = (Array)v ?? Array.CreateInstance(e, count);
					for (int i = 0; i < a.Length; i++)
						if (IsNull(a.GetValue(i))) a.SetValue(Make(e, c, f.Name + i, own, prefab, scene, queue, false), i);
					f.SetValue(c, a);
				}
			}
		}
	}

	static bool IsObject(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)); }
	/// <summary>
	/// UnityEngine.Object's == also reports a destroyed object as null, which a plain null check
	/// would miss.
	/// </summary>
	static bool IsNull(object o) { return o == null || (o is UnityEngine.Object u && u == null); }

	/// <summary>
	/// Array elements pass shared as false, so only single fields take the first listed scene
	/// component whose type fits.
	/// </summary>
	static object Make(Type t, Component owner, string name, Func<Type, bool> own, Func<Type, bool> prefab, Component[] scene, Queue<Component> queue, bool shared)
	{
		Component found = shared ? scene.FirstOrDefault(s => t.IsInstanceOfType(s)) : null;
		if (found != null) return found;
		var go = new GameObject(name);
		// Prefab types get no parent: they are registered as a resource at prefab/ plus the field
		// name and stay out of the scene.
		if (prefab(t)) EngineLoop.PutResource("prefab/" + name, go);
		else go.transform.parent = owner.transform;
		if (t == typeof(GameObject)) return go;
		// The sprite or button goes on before the controller itself is added.
		if (typeof(tk2dSpriteController).IsAssignableFrom(t)) go.AddComponent<tk2dSprite>();
		if (t == typeof(tk2dButtonController)) go.AddComponent<tk2dButton>();
		Component made = go.AddComponent(t);
		// An own type made here is queued, so its fields are wired in turn.
		if (own(t)) queue.Enqueue(made);
		return made;
	}
}

// Online mode: the jobs through the online scene's own code over the backend stand-in.
public class OnlineTests : IDisposable
{
	// Every job runs through without an exception in the game's code.
	public void Dispose()
	{
		// The first logged line starting with Exception becomes the failure message.
		string e = EngineLoop.Log.FirstOrDefault(l => l.StartsWith("Exception"));
		Assert.True(e == null, e);
	}

	public OnlineTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		// The pause level is set through a static call, so each test sets it back to NONE.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	static SceneManager Scenes { get { return SingletonCustom<SceneManager>.Instance; } }
	static NiftyNetwork Net { get { return SingletonCustom<NiftyNetwork>.Instance; } }
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public static T Get<T>(object owner, string field)
	{
		// The walk is needed because GetField does not return private fields declared on a base
		// class.
		for (Type t = owner.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(owner);
		}
	}

	// A prefab of the game: put under its resource path before its components are added.
	public static GameObject Prefab(string path)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineLoop.PutResource(path, go);
		return go;
	}

	// An eraser model as its prefab holds it: a body, an "Effect" child and its script.
	public static void PutEraser(int no)
	{
		string name = GachaEraserSetting.EraserTable[no].name;
		// The folder follows the name: Normal or Special when the name holds that word, Deluxe
		// otherwise.
		var go = Prefab("Eraser/" + (name.Contains("Normal") ? "Normal/" : name.Contains("Special") ? "Special/" : "Deluxe/") + name);
		go.AddComponent<Rigidbody>();
		BootScene.Child(go, "Effect");
		go.AddComponent<MainObjectEraser>();
	}

	// The boot scene with the game-wide eraser list, then the online scene's prefab as the inspector holds it,
	// reached from the title as the online button does.
	static Scene_Online EnterOnline(params int[] erasers)
	{
		// The boot scene is built only when no SceneManager exists yet; entering a second time in
		// one test, as after going back to the title, reuses it.
		if (Scenes == null)
		{
			BootScene.Build();
			var list = new GameObject("GlobalEraserManager");
			// Inactive while its name lists are set, so they are in place when the manager starts.
			list.SetActive(false);
			var manager = list.AddComponent<GlobalEraserManager>();
			BootScene.Set(manager, "eraserPrefabName", GachaEraserSetting.EraserTable.Select(r => r.name).ToArray());
			BootScene.Set(manager, "differentColorEraserPrefabName", new string[0]);
			list.SetActive(true);
			// Eraser 0 is always put, along with any eraser the test names.
			foreach (int no in erasers.Append(0)) PutEraser(no);
			EngineLoop.Step(60);
		}
		var root = Prefab("Scene_Online");
		var scene = new List<Component> { root.AddComponent<Scene_Online>(), root.AddComponent<SelectPuckManager>() };
		// Scene_Online and SelectPuckManager sit on the root, and each listed type gets a child
		// named after it; these are the components SceneWire hands to fields of their types.
		foreach (Type t in new[] { typeof(OnlineProfile), typeof(OnlineProfileUser), typeof(OnlineMain), typeof(OnlineSelect), typeof(OnlineRanking),
			typeof(OnlineEdit), typeof(OnlineJapan), typeof(OnlineRewardManager), typeof(OnlineAccessDialog), typeof(OnlineAccessFailedDialog),
			typeof(OnlineBattleDialog), typeof(OnlinePointDialog), typeof(OnlineEditableDialog), typeof(OnlineHelpDialog), typeof(OnlineServerDialog),
			typeof(OnlineRankingDialog), typeof(OnlineDebugAccessFailed) })
			scene.Add(BootScene.Child(root, t.Name).AddComponent(t));
		Func<Type, bool> own = t => t.Name.Contains("Online") || t == typeof(SelectPuckManager) || t == typeof(StaminaListManager);
		Func<Type, bool> prefab = t => t == typeof(OnlineDailyRanking) || t == typeof(OnlineProfileList) || t == typeof(OnlineAchieveList);
		// Every unset array gets twelve elements.
		SceneWire.Wire(root, 12, own, prefab, scene.ToArray());
		// 47 prefectures and abroad on the map; a colour for every slice of a chart.
		var japan = (OnlineJapan)scene.First(c => c is OnlineJapan);
		// lightList is indexed by address number, so address 26 lights lightList[26].
		BootScene.Set(japan, "lightList", Enumerable.Range(0, OnlineUserData.AddressList.Length).Select(i => BootScene.Child(japan.gameObject, "Light" + i)).ToArray());
		((OnlineRanking)scene.First(c => c is OnlineRanking)).RankingColor = Enumerable.Repeat(Color.white, 48).ToArray();
		BootScene.Set(Get<OnlineUser>(scene.First(c => c is OnlineMain), "rivalUser"), "myFlg", false);
		Get<GameObject>(scene.First(c => c is OnlineSelect), "selectobj").AddComponent<MeshRenderer>();
		foreach (var pie in root.GetComponentsInChildren<OnlinePieChart>(true)) pie.plate.AddComponent<Image>();
		// The daily ranking's rows: the list's template row.
		var daily = Get<OnlineDailyRanking>(scene.First(c => c is OnlineRanking), "DailyRanking");
		daily.RankingColor = new[] { Color.red, Color.white };
		var row = BootScene.Child(daily.gameObject, "Row");
		// The template row is wired on its own with one element per array; passing daily as the
		// scene component gives any row field of that type the list itself instead of a new
		// object.
		SceneWire.Wire(row.AddComponent<OnlineRankBase>().gameObject, 1, own, prefab, daily);
		// The row stays named Row, which the daily ranking test filters out of its rows.
		daily.GetComponentsInChildren<InfiniteScroll>(true)[0].itemBase = row.AddComponent<RectTransform>();
		daily.GetComponentsInChildren<InfiniteScroll>(true)[0].gameObject.AddComponent<RectTransform>();

		Scenes.NextScene(SceneManager.SCENE_TYPE.ONLINE);
		EngineLoop.RunSeconds(2f);
		return Find<Scene_Online>();
	}

	// A signed-up user on the server (someone else unless `mine`: then this device's own).
	public static string User(string name, int win = 0, int lose = 0, int address = 0, int club = 0, int subject = 0, bool mine = false)
	{
		// Saved directly to UserData with no sign-up call; the second and third parameters are
		// wins and losses, so User("けし太", 12) has twelve wins. With mine set, the device's prefs
		// point at this record as a signed-up user.
		var rec = new NiftyRecord();
		rec["userName"] = name; rec["kindEraser"] = 0; rec["differentColor"] = 0; rec["gender"] = 0; rec["age"] = 14;
		rec["subject"] = subject; rec["club"] = club; rec["address"] = address; rec["tactics"] = 1; rec["achieve1"] = 1;
		rec["achieve2"] = 0; rec["achieveLink"] = 0; rec["editEraser"] = ""; rec["battleWin"] = win; rec["battleLose"] = lose;
		string id = NiftyBackend.Save("UserData", rec).objectId;
		if (mine)
		{
			PlayerPrefs.SetInt("DEFINE_SIGNUP", 1);
			PlayerPrefs.SetString("DEFINE_OBJECTID", id);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
		}
		return id;
	}

	static NiftyRecord Record(string id) { return NiftyBackend.Fetch("UserData", id); }

	// The dialog panel of a dialog class that shows panel [type].
	static bool Shown(Component dialog, Enum type) { return Get<GameObject[]>(dialog, "dialog")[Convert.ToInt32(type)].activeSelf; }

	[Fact]
	public void EnteringChecksTheServerThenOpensTheProfileWithARandomOneForANewPlayer()
	{
		var online = EnterOnline();
		Assert.Equal(SceneManager.SCENE_TYPE.ONLINE, Scenes.GetNowScene());
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, online.StateType);
		// A new player gets a generated profile: a non-empty name, shown in the name field, and an
		// age from 6 to 22.
		Assert.True(online.myData.name.Length > 0 && online.myData.age >= 6 && online.myData.age <= 22);
		Assert.Equal(online.myData.name, Get<InputField>(Find<OnlineProfileUser>(), "textName").text);
		// The profile's help opens the first time only, and holds the entry button.
		Assert.True(online.helpDialog.showFlg && Shown(online.helpDialog, OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE));
		Assert.Equal(1, PlayerPrefs.GetInt(Scene_Online.DEFINE_FIRST_HELP_PROFILE));
		Assert.Equal(1, PlayerPrefs.GetInt("SINGLE_MODE_FLG"));
	}

	[Fact]
	public void TheServerCanHoldThePlayerBackWithAMessageAnErrorOrANewerVersion()
	{
		// Three cases, each on a fresh backend: state 1 shows the message, state 2 the error, and
		// an android version of 18 the version panel.
		foreach (var (state, android, panel) in new[] { (1, 0, OnlineServerDialog.DIALOG_TYPE.SERVER_MESSAGE), (2, 0, OnlineServerDialog.DIALOG_TYPE.SERVER_ERROR), (0, 18, OnlineServerDialog.DIALOG_TYPE.SERVER_VERSION) })
		{
			NiftyBackend.Reset();
			var rec = new NiftyRecord();
			rec["state"] = state; rec["message"] = "メンテナンス中"; rec["android"] = android;
			NiftyBackend.Save("ServerSetting", rec);
			var online = EnterOnline();
			// When held back, the scene never leaves NONE and the access dialog stays hidden.
			Assert.Equal(Scene_Online.STATE_TYPE.NONE, online.StateType);
			Assert.True(Shown(online.serverDialog, panel));
			Assert.False(Get<GameObject>(online.accessDialog, "dialog").activeSelf);
			if (state == 1) Assert.Equal("メンテナンス中", Get<Text>(online.serverDialog, "message").text);
			// Its button leads back to the title.
			online.serverDialog.ToTitle();
			EngineLoop.RunSeconds(2f);
			Assert.Equal(SceneManager.SCENE_TYPE.TITLE, Scenes.GetNowScene());
		}
	}

	[Fact]
	public void SigningUpStoresTheProfileAndOpensTheMainPage()
	{
		var online = EnterOnline();
		online.helpDialog.ClickHide();
		var name = Get<InputField>(Find<OnlineProfileUser>(), "textName");
		name.text = "けしごむ太郎";
		// An emptied age field reads as 0 and does not stop the profile from being saved.
		Get<InputField>(Find<OnlineProfileUser>(), "textAge").text = "";
		EngineLoop.Step();
		Find<OnlineProfileUser>().NameCheck();
		Find<OnlineProfile>().SendMessage("ClickEntry");
		// A first entry asks for confirmation with EDITABLE_EDIT_FIRST_CHECK; only OK sends the
		// sign-up.
		Assert.True(Shown(online.editableDialog, OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK));
		online.editableDialog.ClickOk();
		EngineLoop.RunSeconds(3f);

		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_SIGNUP"));
		var rec = Record(PlayerPrefs.GetString("DEFINE_OBJECTID"));
		// The saved record has the typed name, the address shown on the profile and no wins.
		Assert.Equal(("けしごむ太郎", online.myData.address, 0), (rec.Get<string>("userName"), rec.Get<int>("address"), rec.Get<int>("battleWin")));
		Assert.Equal((0, 0), (online.myData.age, rec.Get<int>("age")));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, online.StateType);
		Assert.Equal("けしごむ太郎", Get<TextMesh>(Get<OnlineUser>(Find<OnlineMain>(), "myUser"), "textName").text);
	}

	[Fact]
	public void AnEmptyOrTooLongNameIsRefused()
	{
		var online = EnterOnline();
		online.helpDialog.ClickHide();
		var user = Find<OnlineProfileUser>();
		// An empty name, a name of only spaces and an eight-character name each bring up
		// EDITABLE_TEXT, and cancelling returns to the profile.
		foreach (string bad in new[] { "", "   ", "ながすぎるなまえ" })
		{
			Get<InputField>(user, "textName").text = bad;
			user.NameCheck();
			Find<OnlineProfile>().SendMessage("ClickEntry");
			Assert.True(Shown(online.editableDialog, OnlineEditableDialog.DIALOG_TYPE.EDITABLE_TEXT));
			online.editableDialog.ClickCancel();
			EngineLoop.RunSeconds(0.5f);
		}
		// Dropping one character from an eight-character name leaves seven, which passes the
		// check.
		Get<InputField>(user, "textName").text = "ななもじのなまえ".Substring(1);
		user.NameCheck();
		Assert.False(user.textErrorFlg);
		// None of the attempts signed up.
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_SIGNUP"));
	}

	[Fact]
	public void AnEditLocksNameAndPlaceForAWeekButNotTheTactics()
	{
		string me = User("けし太", mine: true);
		PlayerPrefs.SetInt(Scene_Online.DEFINE_FIRST_HELP_PROFILE, 1);
		var online = EnterOnline();
		Find<OnlineMain>().SendMessage("ClickProfile");
		EngineLoop.RunSeconds(1f);
		var user = Find<OnlineProfileUser>();
		Get<InputField>(user, "textName").text = "けし次郎";
		user.address = 12;
		Find<OnlineProfile>().SendMessage("ClickEntry");
		// Editing an existing profile asks with EDITABLE_EDIT_CHECK instead of the first-entry
		// check.
		Assert.True(Shown(online.editableDialog, OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK));
		online.editableDialog.ClickOk();
		EngineLoop.RunSeconds(2f);
		Assert.Equal(("けし次郎", 12), (Record(me).Get<string>("userName"), Record(me).Get<int>("address")));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, online.StateType);

		// Back on the profile: the name is locked, the tactics are not, and the lock's button says why.
		Find<OnlineMain>().SendMessage("ClickProfile");
		EngineLoop.RunSeconds(1f);
		Assert.False(Get<InputField>(Find<OnlineProfile>(), "name").interactable);
		Assert.True(Get<Button>(Find<OnlineProfile>(), "tactics").interactable);
		Find<OnlineProfile>().ChangeBt();
		Assert.True(Shown(online.editableDialog, OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO));
		online.editableDialog.ClickCancel();

		// A week later it opens again.
		NiftyBackend.ClockOffset = TimeSpan.FromDays(7);
		// After the title, entering again sets up a new Online scene with the clock a week on.
		Scenes.NextScene(SceneManager.SCENE_TYPE.TITLE);
		EngineLoop.RunSeconds(2f);
		EnterOnline();
		Find<OnlineMain>().SendMessage("ClickProfile");
		EngineLoop.RunSeconds(1f);
		Assert.True(Get<InputField>(Find<OnlineProfile>(), "name").interactable);
	}

	[Fact]
	public void ThePickedEraserBecomesTheProfileEraser()
	{
		string me = User("けし太", mine: true);
		PlayerPrefs.SetInt(Scene_Online.DEFINE_FIRST_HELP_PROFILE, 1);
		// Both erasers are unlocked and 141 has a prefab, so the select list holds 0 and then 141.
		GameSaveData.OpenEraser(0, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		GameSaveData.OpenEraser(141, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		var online = EnterOnline(141);
		Find<OnlineMain>().SendMessage("ClickProfile");
		EngineLoop.RunSeconds(1f);
		Find<OnlineProfile>().SendMessage("ClickSelect");
		EngineLoop.RunSeconds(1f);
		var select = Find<OnlineSelect>();
		Assert.Equal(new List<int> { 0, 141 }, select.openEraserList);
		// ClickList1 picks the second entry, 141; ClickChange returns to the profile, and entry
		// saves it as kindEraser.
		select.SendMessage("ClickList1");
		select.SendMessage("ClickChange");
		EngineLoop.RunSeconds(1f);
		Find<OnlineProfile>().SendMessage("ClickEntry");
		EngineLoop.RunSeconds(2f);
		Assert.Equal(141, Record(me).Get<int>("kindEraser"));
	}

	[Fact]
	public void DeletingTheProfileResetsTheRewardsAndGoesBackToTheTitle()
	{
		string me = User("けし太", 12, mine: true);
		PlayerPrefs.SetInt(Scene_Online.DEFINE_FIRST_HELP_PROFILE, 1);
		PlayerPrefs.SetInt("PREF_REWARD_GET0", 1);
		// Eraser 111 is the one the ten-win reward gives, as the battle test below shows.
		GameSaveData.OpenEraser(111, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		var online = EnterOnline();
		Find<OnlineMain>().SendMessage("ClickProfile");
		EngineLoop.RunSeconds(1f);
		Find<OnlineProfile>().SendMessage("ClickDelete");
		// ClickDelete asks first; OK deletes.
		online.editableDialog.ClickOk();
		EngineLoop.RunSeconds(2f);
		Assert.Null(Record(me));
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_SIGNUP"));
		Assert.Equal(0, PlayerPrefs.GetInt("PREF_REWARD_GET0"));
		Assert.False(GameSaveData.IsEraserUnlock(111, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		Assert.Equal(SceneManager.SCENE_TYPE.TITLE, Scenes.GetNowScene());
	}

	[Fact]
	public void TheMainPageShowsTheRecordTheBattlesLeftTodayAndWhatHappenedWhileAway()
	{
		User("けし太", 3, 1, mine: true);
		// The device last saw one win and one loss, while the server record now has three and one.
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BEFORE_WIN, 1);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BEFORE_LOSE, 1);
		// This key uses the device date, which equals the server date here because the clock is
		// not moved.
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + DateTime.Now.ToString("yyyy-MM-dd"), 2);
		var online = EnterOnline();

		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, online.StateType);
		Assert.Equal("3勝1敗", Get<TextMesh>(Get<OnlineUser>(Find<OnlineMain>(), "myUser"), "textBattle").text);
		// Two of today's battles are used, so three remain.
		Assert.Contains("あと<color=#ff00ffff>3回", Get<TextMesh>(Find<OnlineMain>(), "remainingText").text);
		// Others lost twice to this player's profile while away.
		Assert.True(Shown(online.battleDialog, OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT));
		// The gain is the server count minus the saved one: 3 - 1 wins and 1 - 1 losses.
		Assert.Equal("+2勝 +0敗", Get<Text>(online.battleDialog, "addText").text);
		// The saved count moves up to the server's, so the gain is not shown again.
		Assert.Equal(3, PlayerPrefs.GetInt(OnlineMain.DEFINE_BEFORE_WIN));
	}

	[Fact]
	public void AFreeBattleFindsARivalSpinsTheMapAndStartsTheMatch()
	{
		string me = User("けし太", mine: true);
		// The only other user, so the search has to find it.
		string rival = User("ライバル", 5, 2, address: 26);
		var online = EnterOnline();
		Find<OnlineMain>().ClickFind();
		EngineLoop.RunSeconds(3f);
		Assert.Equal("ライバル", online.rivalData.name);
		Assert.True(Get<GameObject[]>(Find<OnlineJapan>(), "lightList")[26].activeSelf);
		EngineLoop.RunSeconds(15f);

		Assert.Equal(SceneManager.SCENE_TYPE.MAIN, Scenes.GetNowScene());
		// The battle is marked pending with result 0 and the rival's id, which the online scene
		// sends when it is entered again.
		Assert.Equal((1, 0, rival), (PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE), PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE_RESULT), PlayerPrefs.GetString("DEFINE_OBJECTID_RIVAL")));
		Assert.Equal(("けし太", "ライバル"), (PlayerPrefs.GetString(OnlineMain.PREF_MY_NAME), PlayerPrefs.GetString(OnlineMain.PREF_RIVAL_NAME)));
		// Today's battle count, keyed by server date, goes up by one.
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + Net.GetNowTimeString(0)));
		Assert.Equal(2, Scene_PuckSelect.GetPlayerNum());
	}

	[Fact]
	public void AfterFiveBattlesABattleCostsAHundredPoints()
	{
		User("けし太", mine: true);
		User("ライバル");
		var online = EnterOnline();
		// Five battles already today, so the next one is paid.
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + Net.GetNowTimeString(0), 5);
		GameSaveData.AddEraserPoint(60);
		Find<OnlineMain>().ClickFind();
		EngineLoop.RunSeconds(0.5f);
		Assert.Equal(OnlineMain.STATE_TYPE.POINT_DIALOG, Find<OnlineMain>().StateType);
		online.pointDialog.SendMessage("ClickPoint");
		EngineLoop.RunSeconds(0.5f);
		// With 60 points, short of the hundred, a Tk2dDialogManager dialog opens and nothing is
		// taken.
		Assert.True(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
		Assert.Equal(60, GameSaveData.GetEraserPoint());

		SingletonCustom<Tk2dDialogManager>.Instance.ClickButton(1);
		EngineLoop.RunSeconds(1f);
		// 60 + 90 = 150; after paying 100 the search goes on with 50 left.
		GameSaveData.AddEraserPoint(90);
		Find<OnlineMain>().ClickFind();
		EngineLoop.RunSeconds(0.5f);
		online.pointDialog.SendMessage("ClickPoint");
		EngineLoop.RunSeconds(2f);
		Assert.Equal(50, GameSaveData.GetEraserPoint());
		Assert.Equal("ライバル", online.rivalData.name);
	}

	[Fact]
	public void AWonBattleIsSentRankedShownAndTheTenthWinGivesItsEraserOnce()
	{
		string me = User("けし太", 9, 0, mine: true);
		string rival = User("ライバル", 0, 0);
		// A won battle is pending, as the match scene leaves it, and entering the online scene
		// sends it.
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BEFORE_WIN, 9);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE, 1);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE_RESULT, 1);
		PlayerPrefs.SetString("DEFINE_OBJECTID_RIVAL", rival);
		var online = EnterOnline(111);
		EngineLoop.RunSeconds(1f);

		// Nine wins become ten, the rival gets one loss, and one daily ranking row is saved for
		// the device user.
		Assert.Equal((10, 1), (Record(me).Get<int>("battleWin"), Record(rival).Get<int>("battleLose")));
		Assert.Single(NiftyBackend.Query("DailyRanking").WhereEqual("userId", me).Find());
		Assert.True(Shown(online.battleDialog, OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN));
		Assert.Equal("+1勝 +0敗", Get<Text>(online.battleDialog, "addText").text);
		// The pending flag is cleared and the saved win count follows the server, so the result is
		// not sent twice.
		Assert.Equal((0, 10), (PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE), PlayerPrefs.GetInt(OnlineMain.DEFINE_BEFORE_WIN)));

		// Closing the win dialog checks rewards: ten wins give reward 0, eraser 111.
		online.battleDialog.ClickHide();
		EngineLoop.RunSeconds(1f);
		Assert.True(GameSaveData.IsEraserUnlock(111, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		Assert.True(OnlineRewardManager.IsAlreadyGetReward(0));
		// Already given, so a second check gives nothing.
		Assert.False(Find<OnlineRewardManager>().CheckReward());
	}

	[Fact]
	public void TitlesOpenFromTheCountsAndShowAsNew()
	{
		User("けし太", 30, 12, mine: true);
		OnlineUserData.SetAchieveInt(OnlineUserData.ACHIEVE_TYPE.DROP_OBJECT, 100);
		EnterOnline();
		// Thirty wins open the first win title but not the second; the other counts open their
		// first titles.
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 1));
		Assert.False(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 2));
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 0));
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 0));
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.DROP_OBJECT, 0));
		Assert.True(OnlineUserData.CheckNewAchieve());
		Assert.True(Get<GameObject>(Find<OnlineMain>(), "newAchieveIcon").activeSelf);
	}

	// A user's day in the daily ranking (as a battle's result puts it there).
	static void Day(string id, int win, int day = 0)
	{
		// The row starts from the user's fields, which the overall ranking groups by address; its
		// objectId is cleared before it is saved under DailyRanking.
		var rec = Record(id).Copy();
		rec.objectId = null;
		// date is the server day moved by day, in the same yyyy-MM-dd form GetNowTimeString gives.
		rec["userId"] = id; rec["win"] = win; rec["date"] = NiftyBackend.Now.AddDays(day).ToString("yyyy-MM-dd");
		NiftyBackend.Save("DailyRanking", rec);
	}

	[Fact]
	public void TheOverallRankingRanksPlacesWithTiesAndMarksTheirMoves()
	{
		User("けし太", mine: true);
		// Wins per address: Tokyo (12) has 5, Osaka (26) 4, and address 0 has 3 today plus 1
		// yesterday, 4 in all, so Osaka and address 0 tie for second.
		Day(User("a", address: 12), 5);
		Day(User("b", address: 26), 4);
		Day(User("c", address: 0), 3);
		Day(User("d", address: 0), 1, -1);
		EnterOnline();
		var rows = Get<OnlineRankingData[]>(Get<OnlineChart>(Find<OnlineRanking>(), "addressChart"), "rankingData");
		// Each mark sprite is named after its field, so Row can tell which mark a row shows.
		foreach (var row in rows)
			foreach (string mark in new[] { "upSprite", "downSprite", "equalSprite" }) BootScene.Set(row, mark, new Sprite { name = mark });
		Find<OnlineMain>().SendMessage("ClickRanking");
		EngineLoop.RunSeconds(2f);

		string Row(int i) { return Get<Text>(rows[i], "rankText").text + Get<Text>(rows[i], "itemText").text + Get<Image>(rows[i], "rankImage").sprite.name; }
		// Before today only Hokkaido had wins: Tokyo came up, Hokkaido went down, Osaka stayed level.
		Assert.Equal(new[] { "1位東京upSprite", "2位北海道downSprite", "2位大阪equalSprite" }, new[] { Row(0), Row(1), Row(2) });
	}

	[Fact]
	public void TheDailyRankingMarksOnesOwnRowOpensAUsersCardAndShowsYesterday()
	{
		string me = User("けし太", mine: true);
		// Today the device user and b have 2 wins each and a has 5; c's 4 wins are yesterday's.
		Day(me, 2);
		Day(User("a"), 5);
		Day(User("b"), 2);
		Day(User("c"), 4, -1);
		EnterOnline();
		Find<OnlineMain>().SendMessage("ClickRanking");
		EngineLoop.RunSeconds(3f);
		Find<OnlineRanking>().ClickGetDairyRanking();
		EngineLoop.RunSeconds(1f);

		var daily = Find<OnlineDailyRanking>();
		// The template row named Row is left out.
		var rows = daily.GetComponentsInChildren<OnlineRankBase>().Where(r => r.name != "Row").ToArray();
		string Row(OnlineRankBase r) { return Get<Text>(r, "numText").text + Get<Text>(r, "nameText").text; }
		// The tie on 2 wins shares rank 2, and the device user is listed before b.
		Assert.Equal(new[] { "1位a", "2位けし太", "2位b" }, rows.Select(Row).ToArray());
		// The device user's row takes RankingColor[0], red, and the others [1], white.
		Assert.Equal(new[] { Color.white, Color.red, Color.white }, rows.Select(r => Get<Image>(r, "imageFrame").color).ToArray());

		rows[1].Click();
		EngineLoop.RunSeconds(1f);
		Assert.True(daily.user.showFlg);
		// The card shows the daily rank but the record's overall counts, 0勝0敗, not the day's two
		// wins.
		Assert.Equal(("けし太", "2位", "0勝0敗"), (Get<TextMesh>(daily.user, "textName").text, Get<TextMesh>(daily.user, "textNum").text, Get<TextMesh>(daily.user, "textBattle").text));
		daily.user.ClickHide();

		daily.ClickYesterday();
		EngineLoop.RunSeconds(1f);
		daily = Find<OnlineDailyRanking>();
		Assert.Equal("昨日のランキング", Get<Text>(daily, "titleText").text);
		// Yesterday holds only c.
		Assert.Equal(new[] { "1位c" }, daily.GetComponentsInChildren<OnlineRankBase>().Where(r => r.name != "Row").Select(Row).ToArray());
	}

	[Fact]
	public void WithNobodyToFightTheSearchFailsWithItsDialogAndTheMapStops()
	{
		User("けし太", mine: true);
		var online = EnterOnline();
		// Only the device user exists, so there is no rival.
		Find<OnlineMain>().ClickFind();
		EngineLoop.RunSeconds(1f);
		Assert.True(Shown(online.accessFailedDialog, OnlineAccessFailedDialog.FAILED_TYPE.NONE));
		Assert.Equal(OnlineMain.STATE_TYPE.NONE, Find<OnlineMain>().StateType);
		Assert.All(Get<GameObject[]>(Find<OnlineJapan>(), "lightList"), l => Assert.False(l.activeSelf));
		online.accessFailedDialog.ClickHide();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(SceneManager.SCENE_TYPE.ONLINE, Scenes.GetNowScene());
		// A failed search does not count as one of today's battles.
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + Net.GetNowTimeString(0)));
	}

	[Fact]
	public void WinRewardsComeOneMilestoneAtATimeAndOnlyOnce()
	{
		User("けし太", 120, mine: true);
		var online = EnterOnline();
		var reward = Find<OnlineRewardManager>();
		var got = new List<int>();
		// Each CheckReward gives at most one reward: counted over rewards 0 to 7, the given count
		// goes 1, 2, 3, and the fourth call finds nothing left.
		for (int i = 0; i < 4; i++)
			if (reward.CheckReward()) got.Add(Enumerable.Range(0, 8).Count(OnlineRewardManager.IsAlreadyGetReward));
		Assert.Equal(new List<int> { 1, 2, 3 }, got);
		Assert.True(new[] { 111, 112, 113 }.All(no => GameSaveData.IsEraserUnlock(no, GameSaveData.ERASER_COLOR_TYPE.NORMAL)));
		Assert.False(GameSaveData.IsEraserUnlock(114, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		// The last heading is for the 100-win reward, the third one reached by 120 wins.
		Assert.Equal("100勝報酬!!", Get<TextMesh>(reward, "mHeadingText").text);
	}

	[Fact]
	public void TheBattleOverlayShowsTheNamesTitlesTurnsGreetingsAndRounds()
	{
		// The overlay reads both names and the rival's title from these prefs.
		PlayerPrefs.SetString(OnlineMain.PREF_MY_NAME, "けし太");
		PlayerPrefs.SetString(OnlineMain.PREF_RIVAL_NAME, "ライバル");
		PlayerPrefs.SetString(OnlineMain.PREF_RIVAL_ACHIEVE, "はじめての勝利");
		BootScene.Build();
		var ui = Prefab("UI/OnlineUIAnchor").AddComponent<OnlineUIManager>();
		// Adds a child named after one of the overlay's fields, sets that field to it, and gives
		// it TextMesh children, each with a font and a MeshRenderer.
		GameObject Part(string field, params string[] texts)
		{
			var go = BootScene.Child(ui.gameObject, field);
			foreach (var t in texts)
			{
				BootScene.Child(go, t).AddComponent<TextMesh>().font = new Font();
				go.transform.Find(t).gameObject.AddComponent<MeshRenderer>();
			}
			BootScene.Set(ui, field, go);
			return go;
		}
		BootScene.Sprite(BootScene.Child(Part("turnCutInObj"), "CutIn"));
		Part("enemyNameObj", "RivalName", "Achieve");
		Part("myNameObj", "MyName", "Achieve");
		var word = Part("wordObj");
		for (int i = 0; i < 2; i++) BootScene.Child(word, "WordBubble_" + i).AddComponent<tk2dSprite>();
		var frame = BootScene.Sprite(BootScene.Child(Part("roundCutInObj"), "RoundFrame"));
		foreach (var n in new[] { "RoundValue", "RoundText", "RoundFinal" }) BootScene.Sprite(BootScene.Child(frame.gameObject, n));
		Part("finalRoundObj");
		EngineLoop.Step(60);

		// What the match screen does in an online battle: it makes the overlay from its prefab and calls it.
		var overlay = (OnlineUIManager)UnityEngine.Object.Instantiate(ui);
		EngineLoop.Step();
		overlay.SetActivePlayerName(true);
		Assert.Equal(("ライバル", "はじめての勝利", "けし太"), (overlay.transform.Find("enemyNameObj/RivalName").GetComponent<TextMesh>().text,
			overlay.transform.Find("enemyNameObj/Achieve").GetComponent<TextMesh>().text, overlay.transform.Find("myNameObj/MyName").GetComponent<TextMesh>().text));
		// Turn 1 sets the cut-in texture to turn_cutin_1.
		overlay.SetActiveTurnCutIn(true, 1);
		Assert.Equal("turn_cutin_1", overlay.transform.Find("turnCutInObj/CutIn").GetComponent<tk2dSpriteController>().TextureName);

		var bubble = overlay.transform.Find("wordObj/WordBubble_0").gameObject;
		overlay.ShowWord(0);
		Assert.True(bubble.activeSelf);
		// A word bubble hides itself after a while; 1.5 seconds of frames is enough.
		EngineLoop.RunSeconds(1.5f);
		Assert.False(bubble.activeSelf);

		var value = overlay.transform.Find("roundCutInObj/RoundFrame/RoundValue").GetComponent<tk2dSpriteController>();
		// The true call does not show round 2; the first false call does, and the second false
		// call shows the final round object.
		overlay.ShowRoundCutIn(true);
		Assert.False(value.gameObject.activeSelf && value.TextureName == "round_2");
		overlay.ShowRoundCutIn(false);
		Assert.Equal("round_2", value.TextureName);
		overlay.ShowRoundCutIn(false);
		Assert.True(overlay.transform.Find("finalRoundObj").gameObject.activeSelf);
	}
}
