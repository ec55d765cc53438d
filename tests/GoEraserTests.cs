/*
 * Drives time-attack mode through a scene assembled entirely from prefabs registered as resources.
 * The constructor resets the engine loop, player prefs, the ranking store and the pause level,
 * builds the boot scene, and only then registers the course, eraser, pause menu, result, ranking
 * and scene prefabs. Each test then enters the mode, feeds input through frame steps, and sets the
 * private stopwatch directly so that run times come out exact. The tests read state back through
 * singletons and GameObject.Find on "(Clone)" names, and each test ends with a check that nothing
 * logged an exception.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Time-attack mode: the course, the run, the result and its ranking; the scene as its prefab holds it, entered
// from the boot scene.
public class GoEraserTests : IDisposable
{
	/// <summary>
	/// The boot scene's manager. Enter and the title checks go through it to change and compare
	/// scenes.
	/// </summary>
	readonly SceneManager mScene;

	/// <summary>
	/// Joins every logged line that starts with "Exception" and requires the result to be empty, so
	/// any exception thrown during a test fails it at teardown.
	/// </summary>
	public void Dispose() { Assert.Equal("", string.Join("\n", EngineLoop.Log.Where(l => l.StartsWith("Exception")))); }

	/// <summary>
	/// Order matters here: global state is cleared first, the boot scene gets 60 frames to settle,
	/// and the mode's resources are registered last, before any test enters the mode.
	/// </summary>
	public GoEraserTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		mScene = BootScene.Build();
		EngineLoop.Step(60);
		BuildScene();
	}

	static GameObject Child(GameObject parent, string name) { return BootScene.Child(parent, name); }
	static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }
	/// <summary>
	/// Registers a fresh object under a resource path, so the code under test loads it by that
	/// name. Instances made from it are found later as "name(Clone)".
	/// </summary>
	static GameObject Asset(string path)
	{
		var go = new GameObject(path);
		EngineLoop.PutResource(path, go);
		return go;
	}
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Looked up on every access because retry and scene changes replace the scene object. Player,
	/// Eraser and Dialog go through singletons instead.
	/// </summary>
	static Scene_GoEraser Game { get { return UnityEngine.Object.FindObjectOfType<Scene_GoEraser>(); } }
	static GoEraserPlayerManager Player { get { return SingletonCustom<GoEraserPlayerManager>.Instance; } }
	/// <summary>
	/// Always the first eraser, index 0.
	/// </summary>
	static EraserKunScript Eraser { get { return Player.GetEraser(0); } }
	static Tk2dDialogManager Dialog { get { return SingletonCustom<Tk2dDialogManager>.Instance; } }

	/// <summary>
	/// Wires the find and access texts into a child "Dialog" and leaves that dialog inactive until
	/// the code under test shows it. The scene and the ranking each get their own copy.
	/// </summary>
	static OnlineAccessDialog AccessDialog(GameObject parent)
	{
		var access = Add<OnlineAccessDialog>(parent, "AccessDialog");
		var dialog = Child(access.gameObject, "Dialog");
		BootScene.Set(access, "dialog", dialog);
		BootScene.Set(access, "findText", Child(dialog, "Find"));
		BootScene.Set(access, "accessText", Child(dialog, "Access"));
		BootScene.Set(access, "Frame", Child(access.gameObject, "Frame"));
		dialog.SetActive(false);
		return access;
	}

	/// <summary>A course section as a StageGroup prefab holds it: start and end anchors 70 apart; the last has the goal.</summary>
	static void Section(int no, bool goal)
	{
		// Named StageGroup_0, _1 and so on, so an instance of section n is found as
		// "StageGroup_n(Clone)".
		var go = Asset("StageGroup_" + no);
		var anchor = Child(go, "Start");
		var end = Child(go, "End");
		end.transform.localPosition = new Vector3(0f, 0f, 70f);
		var section = go.AddComponent<GoEraserStageObject>();
		BootScene.Set(section, "startAnchor", anchor.transform);
		BootScene.Set(section, "endAnchor", end.transform);
		// Only the goal section gets a trigger tagged "Goal" and a clear-camera anchor 3 up and 60
		// along. With the goal section placed at 140, that anchor sits at z 200, which the clear
		// test checks.
		if (!goal) return;
		var trigger = Add<Collider>(go, "Goal");
		trigger.isTrigger = true;
		trigger.tag = "Goal";
		var camera = Child(go, "ClearCamera");
		camera.transform.localPosition = new Vector3(0f, 3f, 60f);
		BootScene.Set(section, "clearCameraAnchor", camera.transform);
	}

	/// <summary>The prefabs the scene's inspector fields and Resources.Load point to, and the scene itself.</summary>
	static void BuildScene()
	{
		// Sections 0 to 2, and only the last (i == 2) holds the goal.
		for (int i = 0; i < 3; ++i) Section(i, i == 2);
		Asset("DeathEffect").AddComponent<ParticleSystem>();
		Asset("GoEraserAfterEffect").AddComponent<ParticleSystem>();
		// The eraser prefab carries the "Keshigomu-kun" tag plus a body and collider, so the
		// physics checks can read rigidbody.velocity directly.
		var eraser = Asset("Keshigomu-kun");
		eraser.tag = "Keshigomu-kun";
		eraser.AddComponent<Rigidbody>();
		eraser.AddComponent<Collider>();
		var kun = eraser.AddComponent<EraserKunScript>();
		BootScene.Set(kun, "jumpTrail", Add<TrailRenderer>(eraser, "Trail"));
		BootScene.Set(kun, "jumpEffect", Add<ParticleSystem>(eraser, "Jump"));
		BootScene.Set(kun, "jumpingEffect", Add<ParticleSystem>(eraser, "Jumping"));

		var start = Asset("GoEraserStartDirection").AddComponent<GoEraserStart>();
		var letter = BootScene.Sprite(Child(start.gameObject, "GO"));
		letter.gameObject.AddComponent<Rigidbody>();
		// The start direction's single letter gets a Rigidbody.
		start.mStartText = new[] { letter };
		start.mStartEraser = BootScene.Sprite(Child(start.gameObject, "Eraser"));

		var pause = Asset("PauseGoEraser");
		var sound = Child(pause, "Sound");
		sound.AddComponent<tk2dSprite>();
		// The pause menu's sound button sits on a tk2dSprite so its TextureName can show on or
		// off.
		pause.AddComponent<GoEraserPauseMenuManager>().mSoundButton = sound.AddComponent<tk2dButtonController>();

		BuildResult();
		BuildRanking();

		// The scene root is itself a resource, registered under "Scene_GoEraser".
		var root = new GameObject("Scene_GoEraser");
		EngineLoop.PutResource("Scene_GoEraser", root);
		var camera = Add<Camera>(root, "StageCamera");
		// The camera sits 5 behind the eraser. In the course test, an eraser at z 150 puts the
		// camera at 145.
		camera.transform.localPosition = new Vector3(0f, 6f, -5f);
		var stages = Add<GoEraserStageManager>(root, "StageManager");
		// Three section prefabs, matching the sections registered above. The course test raises it
		// to 4 after adding a fourth section.
		BootScene.Set(stages, "STAGE_PREFAB_NUM", 3);
		BootScene.Set(stages, "debugStagePrefab", new GoEraserStageObject[0]);
		// Two floor tiles, Floor0 and Floor1. The course test watches them leapfrog ahead in steps
		// of 140.
		BootScene.Set(Add<GoEraserFloorManager>(root, "Floor"), "floorObj", new[] { Child(root, "Floor0").transform, Child(root, "Floor1").transform });

		var player = Add<GoEraserPlayerManager>(root, "PlayerManager");
		player.eraserArrow = BootScene.Sprite(Child(root, "Arrow"));
		BootScene.Set(player, "stageCamera", camera);
		BootScene.Set(player, "stageManager", stages);
		BootScene.Set(player, "nowDistanceText", Add<TextMesh>(root, "Distance"));
		// The clear effects live under "Test/" paths, so their names cannot clash with the scene's
		// own children.
		BootScene.Set(player, "clearConfettiEffect", Asset("Test/Confetti").AddComponent<ParticleSystem>());
		var fireworks = Asset("Test/FireWorks").AddComponent<FireWorksManager>();
		fireworks.mFireWorkPref = Asset("Test/FireWork");
		BootScene.Set(player, "clearFireWorksEffect", fireworks);
		BootScene.Set(player, "startWordBobble", Child(root, "StartWord"));
		BootScene.Set(player, "startBobbleHeart", new[] { Child(root, "Heart0"), Child(root, "Heart1") });
		player.screenManager = Add<MainScreenManager>(root, "Screen");
		// An empty word list, so the screen manager has no word objects to show.
		player.screenManager.mWordObj = new GameObject[0];

		var game = root.AddComponent<Scene_GoEraser>();
		game.stageManager = stages;
		// The player manager and the scene refer to each other, and both share the one stage
		// camera.
		BootScene.Set(player, "sceneGoEraser", game);
		BootScene.Set(game, "stageCamera", camera);
		BootScene.Set(game, "fadeSprite", BootScene.Sprite(Child(root, "Fade")));
		BootScene.Set(game, "nowTimeText", Add<TextMesh>(root, "NowTime"));
		BootScene.Set(game, "UIAnchor", Child(root, "UIAnchor").transform);
		BootScene.Set(game, "accessDialog", AccessDialog(root));
	}

	/// <summary>
	/// Builds the result prefab that a finished run instantiates. The clear sprite's collection
	/// lists "result_clear" then "result_failed", so GetTextureName tells which outcome is on
	/// screen.
	/// </summary>
	static void BuildResult()
	{
		var go = Asset("GoEraserResult");
		var clear = Child(go, "Clear");
		clear.AddComponent<tk2dSprite>().Collection = clear.AddComponent<tk2dSpriteCollectionData>();
		clear.GetComponent<tk2dSpriteCollectionData>().spriteNames = new[] { "result_clear", "result_failed" };
		var result = go.AddComponent<GoEraserResultManager>();
		BootScene.Set(result, "clearSprite", clear.GetComponent<tk2dSprite>());
		BootScene.Set(result, "failedMarkEffect", Add<ParticleSystem>(go, "FailedMark"));
		// Two anchors, the first named for a clear and the second for a failure.
		BootScene.Set(result, "clearSpriteAnchor", new[] { Child(go, "ClearAnchor").transform, Child(go, "FailedAnchor").transform });
		BootScene.Set(result, "nowTimeObject", Child(go, "Time"));
		BootScene.Set(result, "nowTimeText", Add<TextMesh>(go, "TimeText"));
		BootScene.Set(result, "bestTimeObject", Child(go, "Best"));
		BootScene.Set(result, "bestTimeText", Add<TextMesh>(go, "BestText"));
		BootScene.Set(result, "getPointText", Add<TextMesh>(go, "PointText"));
		BootScene.Set(result, "getPointObj", Child(go, "Point"));
		// Two children, named for the point button before and after the points are taken.
		BootScene.Set(result, "pointGetButton", new[] { Child(go, "PointGet"), Child(go, "PointGetDone") });
		BootScene.Set(result, "crackerEffect", Add<ParticleSystem>(go, "Cracker"));
		BootScene.Set(result, "confettiEffect", Add<ParticleSystem>(go, "Confetti"));
		BootScene.Set(result, "newRecordText", Add<TextMesh>(go, "NewRecord"));
		var reward = Child(go, "ClearReward");
		Child(reward, "Object");
		// The reward dialog has one child object. The tests see it only after a first clear and
		// never again once it is closed.
		BootScene.Set(result, "clearRewardDialog", reward);
	}

	/// <summary>
	/// Builds the ranking prefab: one 600 by 100 row template with rank, name, time, band and crown
	/// parts, and an infinite scroll that makes five rows from it.
	/// </summary>
	static void BuildRanking()
	{
		var go = Asset("GoEraserRanking");
		var ranking = go.AddComponent<GoEraserRanking>();
		var access = AccessDialog(go);
		var panel = Child(go, "Rank");
		var list = Child(panel, "List");
		var row = Child(list, "Row");
		// Row(i) finds rows by the child name i.ToString(). With five rows and four records, row 4
		// stays inactive.
		row.AddComponent<RectTransform>().sizeDelta = new Vector2(600f, 100f);
		var item = row.AddComponent<Ranking_Item>();
		BootScene.Set(item, "mRank", Add<Text>(row, "Rank"));
		BootScene.Set(item, "mScore", Add<Text>(row, "Name"));
		BootScene.Set(item, "mDate", Add<Text>(row, "Time"));
		BootScene.Set(item, "mMyRankBand", Add<Image>(row, "Band"));
		BootScene.Set(item, "mCrown", Add<Image>(row, "Crown"));
		list.AddComponent<RectTransform>();
		var scroll = list.AddComponent<InfiniteScroll>();
		scroll.itemBase = row.GetComponent<RectTransform>();
		scroll.instantiateItemCount = 5;
		// The scroll starts disabled.
		scroll.enabled = false;
		var items = list.AddComponent<Ranking_ItemManager>();
		BootScene.Set(items, "scrollRect", panel.AddComponent<ScrollRect>());
		BootScene.Set(items, "mInfiniteScroll", scroll);
		var sprite = new Sprite();
		// One sprite for one's own band and three for crowns, matching the crowns the ranking test
		// expects on the first three places only.
		BootScene.Set(items, "mMyRankBandTex", new[] { sprite });
		BootScene.Set(items, "myRankText", Add<Text>(panel, "MyRank"));
		BootScene.Set(items, "crownSprite", new[] { sprite, sprite, sprite });
		BootScene.Set(items, "rankObj", panel);
		// The item manager and the ranking share the one access dialog made for this prefab.
		BootScene.Set(items, "accessDialog", access);
		BootScene.Set(ranking, "mItemManager", items);
		BootScene.Set(ranking, "rankObject", panel);
		BootScene.Set(ranking, "accessDialog", access);
		BuildNameEntry(go);
	}

	/// <summary>
	/// Reads a TextMesh's text by object name. Any object that is missing or lacks the component
	/// throws.
	/// </summary>
	static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	static string UiText(string name) { return Find(name).GetComponent<Text>().text; }
	static GoEraserResultManager Result { get { return UnityEngine.Object.FindObjectOfType<GoEraserResultManager>(); } }
	/// <summary>
	/// The pause menu is found by its instance name, so it exists only after the menu has been
	/// opened once.
	/// </summary>
	static GoEraserPauseMenuManager Pause { get { return Find("PauseGoEraser(Clone)").GetComponent<GoEraserPauseMenuManager>(); } }

	/// <summary>The ranking name entry: a name button opens its dialog, whose OK button checks the name.</summary>
	static void BuildNameEntry(GameObject parent)
	{
		// Builds the name entry under the ranking prefab. The touch guard and the dialog start
		// inactive, and the name button's OpenDialog message is what shows them.
		var entry = Add<RankingEntryManager>(parent, "NameEntry");
		var dialog = Child(entry.gameObject, "NameDialog");
		BootScene.Set(entry, "mUserDataDialog", dialog.AddComponent<tk2dSlicedController>());
		BootScene.Set(entry, "mUserName", Add<TextMesh>(dialog, "Name"));
		BootScene.Set(entry, "mUserNameInput", Add<Text>(dialog, "InputText"));
		BootScene.Set(entry, "mInputField", Add<InputField>(dialog, "Input"));
		BootScene.Set(entry, "mTouchGuard", Child(entry.gameObject, "TouchGuard"));
		Button(entry.gameObject, "NameButton", "OpenDialog");
		// The OK button's parent is the dialog, so its target is moved to the entry object that
		// handles ClickOkButton.
		Button(dialog, "OkButton", "ClickOkButton").targetObject = entry.gameObject;
		entry.transform.Find("TouchGuard").gameObject.SetActive(false);
		dialog.SetActive(false);
	}

	/// <summary>
	/// Makes a tk2dButton that sends the given message to the parent by default.
	/// </summary>
	static tk2dButton Button(GameObject parent, string name, string message)
	{
		var button = Add<tk2dButton>(parent, name);
		button.targetObject = parent;
		button.messageName = message;
		return button;
	}

	/// <summary>
	/// Switches to the mode and runs 2 seconds. Play adds 4.5 more, so a retry waits 2 + 4.5 = 6.5
	/// seconds to reach the same point.
	/// </summary>
	void Enter()
	{
		mScene.NextScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE);
		EngineLoop.RunSeconds(2f);
	}

	/// <summary>Into the scene, through the start direction and the camera's pull-back: the eraser waits for its first flick.</summary>
	void Play()
	{
		Enter();
		EngineLoop.RunSeconds(4.5f);
	}

	/// <summary>A drag on the screen from (x, y) by (dx, dy) pixels, released where it ends.</summary>
	static void Drag(float x, float y, float dx, float dy)
	{
		// Press, move and release each get their own frame, so the code under test sees a press,
		// then a drag, then a release.
		EngineInput.Press(new Vector3(x, y, 0f));
		EngineLoop.Step();
		EngineInput.Move(new Vector3(x + dx, y + dy, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	/// <summary>A 100-pixel pull straight down, in line with the eraser (at the screen's centre).</summary>
	static void Flick() { Drag(320f, 300f, 0f, -100f); }

	/// <summary>
	/// A press and release on the same pixel, one frame each, with no movement between them.
	/// </summary>
	static void Tap()
	{
		EngineInput.Press(new Vector3(320f, 300f, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	/// <summary>Reaches the goal, taps through the celebration and waits for the result.</summary>
	static void Goal()
	{
		// Sends the trigger message with the goal collider directly instead of moving the eraser
		// there. Two frames let the clear begin before the tap skips the celebration.
		Eraser.SendMessage("OnTriggerEnter", Find("Goal").GetComponent<Collider>());
		EngineLoop.Step(2);
		Tap();
		EngineLoop.RunSeconds(1f);
	}

	/// <summary>The stopwatch counts the machine's time: the run is given the seconds it would have taken.</summary>
	static void Elapsed(double seconds)
	{
		// stopWatch is private, so it is read by reflection on the current Game instance. After a
		// retry the new scene's own watch is the one changed.
		var watch = (StopWatchWithOffset)typeof(Scene_GoEraser).GetField("stopWatch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);
		watch.ElapsedTimeSpan = TimeSpan.FromSeconds(seconds);
	}

	static double Hundredths(string time)
	{
		// Turns "mm:ss.ff" into hundredths by reading fixed positions. For example, "01:15.23"
		// gives 1*6000 + 15*100 + 23 = 7523. Any other layout reads the wrong digits or throws.
		return int.Parse(time.Substring(0, 2)) * 6000 + int.Parse(time.Substring(3, 2)) * 100 + int.Parse(time.Substring(6, 2));
	}

	static void SignUp(string name)
	{
		// Registers the name with the network singleton, then steps two frames so the sign-up can
		// finish.
		SingletonCustom<NiftyNetwork>.Instance.CallSignUp(name, 0, 0, 0, 14, 0, 0, 0, 0, 0, 0, 0, "", null);
		EngineLoop.Step(2);
	}

	/// <summary>
	/// Stores a ranking row whose userId and userName are both the given name, with record in
	/// mm:ss.ff form. Rows sort by that text.
	/// </summary>
	static void Record(string name, string time)
	{
		var rec = new NiftyRecord();
		rec["userId"] = name;
		rec["userName"] = name;
		rec["record"] = time;
		NiftyBackend.Save("GoEraserRanking", rec);
	}

	static string RecordOf(string name)
	{
		// Takes the first row with that user name. None makes [0] throw.
		return NiftyBackend.Query("GoEraserRanking").WhereEqual("userName", name).Find()[0].Get<string>("record");
	}

	/// <summary>
	/// Children of "List" are named by index, so row 0 holds the first place shown.
	/// </summary>
	static Ranking_Item Row(int i) { return Find("List").transform.Find(i.ToString()).GetComponent<Ranking_Item>(); }
	static string RowText(int i, string part) { return Row(i).transform.Find(part).GetComponent<Text>().text; }

	[Fact]
	public void StartBuildsTheCourseAndTheStopwatchRunsFromTheFirstFlick()
	{
		Enter();
		// The three sections end to end, the character at the start, the whole distance to go, the start direction on.
		Assert.Equal(new Vector3(0f, -2.2f, 70f), Find("StageGroup_1(Clone)").transform.position);
		Assert.Equal(new Vector3(0f, -2.2f, 140f), Find("StageGroup_2(Clone)").transform.position);
		Assert.Equal(new Vector3(0f, -1.8f, 0f), Eraser.transform.position);
		// With the eraser at z 0 the distance reads 2000cm. 50 units later the next test reads
		// 1500cm, which is ten centimetres per unit.
		Assert.Equal("2000cm", Text("Distance"));
		Assert.NotNull(Find("GoEraserStartDirection(Clone)"));
		Assert.False(Player.GetGameStartFlg());

		// The start direction ends within 1.5 seconds; after that the game has started and the
		// eraser stands ready.
		EngineLoop.RunSeconds(1.5f);
		Assert.True(Player.GetGameStartFlg() && Eraser.IsStandby());
		// The stopwatch follows wall time, so the thread sleeps before each frame for a nonzero
		// reading to be possible. Before the first flick it stays at zero.
		Thread.Sleep(20);
		EngineLoop.Step();
		Assert.Equal(0.0, Game.GetStopWatchTime());
		Flick();
		Thread.Sleep(20);
		EngineLoop.Step();
		Assert.True(Game.GetStopWatchTime() > 0.0);
	}

	[Fact]
	public void FlickJumpAndGoalKeepTheRunAsTheBestTime()
	{
		Play();
		// 100^2 * 0.00045 forward, flat; no spin: the pull is in line with the eraser.
		Flick();
		Assert.Equal(0f, Eraser.rigidbody.velocity.x, 4);
		Assert.Equal(0f, Eraser.rigidbody.velocity.y, 4);
		Assert.Equal(4.5f, Eraser.rigidbody.velocity.z, 4);
		Assert.Equal(0f, Eraser.rigidbody.angularVelocity.y, 4);
		// A flick starts the stop check, which later returns the eraser to standby once it stops.
		Assert.True(Eraser.IsStopCheck());
		// A tap while it slides jumps, with the least jump (4.5 * 0.135 is below 0.7); once a flick.
		Tap();
		Assert.Equal(0.7f, Eraser.rigidbody.velocity.y, 4);
		Tap();
		Assert.Equal(0.7f, Eraser.rigidbody.velocity.y, 4);
		// Moving 50 units forward by hand takes the remaining distance from 2000cm to 1500cm on
		// the next frame.
		Eraser.transform.position += new Vector3(0f, 0f, 50f);
		EngineLoop.Step();
		Assert.Equal("1500cm", Text("Distance"));

		// The goal after 1.15 s: eraser 154 is won and the run, faster than none, is the best to the hundredth shown.
		Elapsed(1.15);
		Goal();
		Assert.True(GameSaveData.IsEraserUnlock(154));
		Assert.Equal(200f, Find("StageCamera").transform.position.z, 3);	// at the goal section's clear camera
		Assert.True(Game.IsNewRecord());
		// Compares the best time, rounded to hundredths, with the shown time parsed by Hundredths,
		// so both agree to the hundredth.
		Assert.Equal(Hundredths(Game.GetNowTime()), Math.Round(GameSaveData.GetGoEraserBestTime() * 100));
		Assert.Equal(Game.GetNowTime(), Text("TimeText"));
		Assert.Equal("result_clear", Find("Clear").GetComponent<tk2dSprite>().GetTextureName());
	}

	[Fact]
	public void FallOffersAContinueThatFindsNoVideoThenTheResult()
	{
		Play();
		Flick();
		// An untagged object carrying the "GoalCheck" tag stands in as the fall trigger. It sets
		// the drop and the game end.
		var fall = new GameObject("FallCheck").AddComponent<Collider>();
		fall.tag = "GoalCheck";
		Eraser.SendMessage("OnTriggerEnter", fall);
		EngineLoop.Step(2);
		Assert.True(Eraser.IsDrop() && Player.GetGameEndFlg());
		// About 1.2 seconds pass after the fall before the continue offer is on screen.
		EngineLoop.RunSeconds(1.2f);
		Assert.Equal("動画を見て" + Environment.NewLine + "コンティニュー" + Environment.NewLine + "しますか？", Dialog.mText.text);
		// "Yes": no video ad is ready, the failure dialog leads on to the result of a failed run.
		Dialog.ClickButton(0);
		Assert.Equal("通信に失敗しました", Dialog.mText.text);
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		Assert.True(Game.IsShowResult());
		// A failed run destroys or never shows the time and point objects, so Find returns null
		// for both.
		Assert.Null(Find("Time"));
		Assert.Null(Find("Point"));
		Assert.Equal("result_failed", Find("Clear").GetComponent<tk2dSprite>().GetTextureName());
		Assert.False(GameSaveData.IsEraserUnlock(154));
		// The best on record (none yet: 5999.99 s, over the hour) shows as zero.
		Assert.Equal("00:00.00", Text("BestText"));
	}

	[Fact]
	public void ResultGivesPointsForANewRecordAndTheFirstClearRewardOnce()
	{
		Play();
		Flick();
		// 75 seconds on the watch gives a shown time of 01:15.xx. That first clear is a new record
		// worth 300 points.
		Elapsed(75.0);
		int points = GameSaveData.GetEraserPoint();
		Goal();
		Assert.Equal(Game.GetNowTime(), Text("TimeText"));
		Assert.StartsWith("01:15.", Text("TimeText"));
		Assert.Equal("300P", Text("PointText"));
		Assert.Equal(points + 300, GameSaveData.GetEraserPoint());
		Assert.NotNull(Find("NewRecord"));
		// The first-clear reward dialog appears 0.6 seconds after the result. Closing it removes
		// it from the scene.
		EngineLoop.RunSeconds(0.6f);
		Assert.NotNull(Find("ClearReward"));
		Result.ClickRewardCloseButton();
		Assert.Null(Find("ClearReward"));
		Result.ClickTwitterButton();
		Result.ClickLineButton();
		// The share buttons open a URL through Application.OpenURL, which the engine loop logs;
		// only the second button's log line is checked.
		Assert.Contains(EngineLoop.Log, l => l.StartsWith("Application.OpenURL: http://line.naver.jp/R/msg/text/?"));

		// Retry: a slower run keeps the best, earns nothing, and the reward is not given again.
		Result.ClickRetryButton();
		// Retry goes back through entry and the start direction, 2 + 4.5 seconds.
		EngineLoop.RunSeconds(6.5f);
		Flick();
		Elapsed(80.0);
		// Read before the slower run, so the assertion can prove the best was not changed.
		double best = GameSaveData.GetGoEraserBestTime();
		Goal();
		EngineLoop.RunSeconds(0.6f);
		Assert.StartsWith("01:20.", Text("TimeText"));
		Assert.Equal(best, GameSaveData.GetGoEraserBestTime());
		Assert.Equal("0P", Text("PointText"));
		Assert.Equal(points + 300, GameSaveData.GetEraserPoint());
		Assert.Null(Find("NewRecord"));
		Assert.Null(Find("ClearReward"));

		Result.ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void RankingSendsTheBestAndListsTimesFastestFirst()
	{
		// Three rows at 10, 20 and 30 seconds. A 25-second run falls between b and c, in third
		// place.
		Record("a", "00:10.00");
		Record("b", "00:20.00");
		Record("c", "00:30.00");
		// Not signed up: the best is kept as unsent.
		Play();
		Flick();
		Elapsed(25.0);
		Goal();
		// Without sign-up the best is only flagged as unsent in PlayerPrefs, and the store still
		// holds just the three rows.
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
		Assert.Equal(3, NiftyBackend.Query("GoEraserRanking").Count());

		// Signed up later: opening the ranking sends the pending best first, then lists the times fastest first.
		SignUp("けし太");
		Result.ClickGoEraserRankingButton();
		// Ten frames let the pending send and the list query complete before the rows are read.
		EngineLoop.Step(10);
		// The same mm:ss.ff form Record uses, built from the saved best seconds.
		string mine = new DateTime(0).AddSeconds(GameSaveData.GetGoEraserBestTime()).ToString("mm:ss.ff");
		Assert.Equal(mine, RecordOf("けし太"));
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
		Assert.Equal("あなたの順位：3位", UiText("MyRank"));
		Assert.Equal(new[] { "a", "b", "けし太", "c" }, new[] { RowText(0, "Name"), RowText(1, "Name"), RowText(2, "Name"), RowText(3, "Name") });
		Assert.Equal(mine, RowText(2, "Time"));
		// Crowns for the first three, the number after; one's own row banded; rows past the list hidden.
		Assert.True(Row(2).transform.Find("Crown").gameObject.activeSelf);
		Assert.False(Row(3).transform.Find("Crown").gameObject.activeSelf);
		Assert.Equal("4", RowText(3, "Rank"));
		// One's own row, third here, gets this pale yellow band.
		Assert.Equal(new Color(1f, 1f, 0.62f), Row(2).transform.Find("Band").GetComponent<Image>().color);
		// Four records fill rows 0 to 3; the fifth row of the five made stays hidden.
		Assert.False(Row(4).gameObject.activeSelf);
		UnityEngine.Object.FindObjectOfType<GoEraserRanking>().ClickCloseButton();
		EngineLoop.Step();
		Assert.Null(UnityEngine.Object.FindObjectOfType<GoEraserRanking>());

		// Signed up, a faster run is sent at once.
		Result.ClickRetryButton();
		EngineLoop.RunSeconds(6.5f);
		Flick();
		Elapsed(15.0);
		Goal();
		// Once signed up, a better run is sent at once and a dialog confirms it. Closing that
		// dialog leads on to the result.
		Assert.Equal("スコアを送信しました", Dialog.mText.text);
		Assert.Equal(new DateTime(0).AddSeconds(GameSaveData.GetGoEraserBestTime()).ToString("mm:ss.ff"), RecordOf("けし太"));
		Assert.StartsWith("00:15.", RecordOf("けし太"));
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		Assert.True(Game.IsShowResult());
	}

	[Fact]
	public void PauseMenuHoldsTheStopwatchUntilResumedAndOffersHelpSoundRetryTitle()
	{
		Play();
		Flick();
		Game.ClickMenuButton();
		// Opening the menu sets the pause level to GAME, and the stopwatch must not move while
		// paused, even with wall time passing.
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		double time = Game.GetStopWatchTime();
		Thread.Sleep(20);
		EngineLoop.Step();
		Assert.Equal(time, Game.GetStopWatchTime());
		Assert.Equal("btn_sound_on", Pause.mSoundButton.TextureName);
		// Sound off turns off the sound effect flag and switches the button sprite from
		// btn_sound_on to btn_sound_off.
		Pause.ClickSoundButton();
		Assert.False(SingletonCustom<AudioManager>.Instance.GetSeFlg());
		Assert.Equal("btn_sound_off", Pause.mSoundButton.TextureName);
		Pause.ClickHelpButton();
		Assert.True(SingletonCustom<Scene_Help>.Instance.mHelpObj.activeSelf);
		// The menu is kept before resuming because Pause finds it by name and so cannot find it
		// once it is inactive.
		var menu = Pause;
		menu.ClickResumeButton();
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE));
		Thread.Sleep(20);
		EngineLoop.Step();
		Assert.True(Game.GetStopWatchTime() > time);

		// Retry starts the course over; title leaves (the back key pauses too).
		Game.ClickMenuButton();
		Pause.ClickRetryButton();
		EngineLoop.RunSeconds(6.5f);
		Assert.True(Player.GetGameStartFlg() && Eraser.IsStandby());
		// Retry resets the watch to zero and returns the eraser to standby.
		Assert.Equal(0.0, Game.GetStopWatchTime());
		// Escape opens the same pause menu as the menu button.
		EngineInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();
		Pause.ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void CourseGrowsASectionAheadAndTheFloorLeapfrogs()
	{
		// A fourth plain section, and a prefab count of 4 set on the loaded scene prefab before
		// Play instantiates it. The count must change before entry.
		Section(3, false);
		BootScene.Set(((GameObject)Resources.Load("Scene_GoEraser")).GetComponentInChildren<GoEraserStageManager>(), "STAGE_PREFAB_NUM", 4);
		Play();
		// At the start only three sections exist; the fourth is built later, once the eraser
		// passes the first section's end.
		Assert.Null(Find("StageGroup_3(Clone)"));
		Flick();
		// On the first section's front half the second floor tile lies ahead; past the section's end the next one is built.
		Eraser.transform.position = new Vector3(0f, -1.8f, 30f);
		EngineLoop.Step();
		Assert.Equal(140f, Find("Floor1").transform.position.z);
		Eraser.transform.position = new Vector3(0f, -1.8f, 75f);
		EngineLoop.Step();
		// Passing z 70 builds section 3 at 3 * 70 = 210, while the first tile stays at 0 until the
		// eraser goes further.
		Assert.Equal(new Vector3(0f, -2.2f, 210f), Find("StageGroup_3(Clone)").transform.position);
		Assert.Equal(0f, Find("Floor0").transform.position.z);
		Eraser.transform.position = new Vector3(0f, -1.8f, 150f);
		EngineLoop.Step();
		// At z 150 the rear tile jumps from 0 to 280, two tile spacings ahead of the tile at 140.
		Assert.Equal(280f, Find("Floor0").transform.position.z);
		Assert.Equal(145f, Find("StageCamera").transform.position.z);
		// Past the goal line the distance counts up again.
		Eraser.transform.position = new Vector3(0f, -1.8f, 210f);
		EngineLoop.Step();
		// At z 210, 10 units past the line the 2000cm start implies, the distance reads 100cm.
		Assert.Equal("100cm", Text("Distance"));
	}

	[Fact]
	public void JumpNeedsSpeedAboveOneAndComesBackWithEachFlick()
	{
		Play();
		// A pull of 45 or less is no flick; 46 is, at 46^2 * 0.00045 = 0.95, too slow to jump.
		Drag(320f, 300f, 0f, -40f);
		Assert.True(Eraser.IsStandby());
		Drag(320f, 300f, 0f, -46f);
		Assert.Equal(0.952f, Eraser.rigidbody.velocity.z, 3);
		Tap();
		Assert.Equal(0f, Eraser.rigidbody.velocity.y);
		for (int i = 0; i < 2; ++i)
		{
			// Stopped, the eraser waits for the next flick, which has its jump again.
			Eraser.rigidbody.velocity = Vector3.zero;
			EngineLoop.Step(2);
			Assert.True(Eraser.IsStandby());
			Flick();
			Tap();
			Assert.Equal(0.7f, Eraser.rigidbody.velocity.y, 4);
		}
		// Landing on anything ends the jump.
		Eraser.SendMessage("OnCollisionEnter", new Collision(new GameObject("Desk").AddComponent<Collider>(), new ContactPoint()));
		Assert.False(Player.IsJumpFlg());
	}

	[Fact]
	public void OwnRankIsOutOfRankWithoutSignUpAndRowsShowPlaces()
	{
		Record("a", "00:10.00");
		// The ranking is instantiated on its own, with no run and no sign-up, so one's own place
		// reads out of rank.
		UnityEngine.Object.Instantiate(Resources.Load("GoEraserRanking"));
		EngineLoop.Step(10);
		Assert.Equal("あなたの順位：ランク外", UiText("MyRank"));
		Assert.Equal("a", RowText(0, "Name"));
		Assert.False(Row(1).gameObject.activeSelf);
		// A place below 0 shows blank, past 9999 "out of rank".
		Row(3).SetData(-1, "b", "00:20.00", null, null);
		Assert.Equal("", RowText(3, "Rank"));
		Row(3).SetData(10000, "b", "00:20.00", null, null);
		Assert.Equal("ランク外", RowText(3, "Rank"));
	}

	[Fact]
	public void NameEntryRefusesEmptyAndSpacesOnlyNames()
	{
		// Instantiates the ranking directly, so the name button works outside a run.
		UnityEngine.Object.Instantiate(Resources.Load("GoEraserRanking"));
		EngineLoop.Step(10);
		Find("NameButton").GetComponent<tk2dButton>().Click();
		EngineLoop.Step(2);
		Assert.NotNull(Find("NameDialog"));
		// An empty name, a name of a half-width and a full-width space, then a valid name. Each
		// refusal shows its own message, which is closed before the next try.
		foreach (string name in new[] { "", " 　 ", "けし太" })
		{
			// Both the input field and the text it shows are set, then a frame passes before OK is
			// clicked.
			Find("Input").GetComponent<InputField>().text = name;
			Find("InputText").GetComponent<Text>().text = name;
			EngineLoop.Step();
			Find("OkButton").GetComponent<tk2dButton>().Click();
			// The valid name is accepted, so the loop stops without a dialog to close.
			if (name == "けし太") break;
			Assert.Equal(name == "" ? "文字を入力" + Environment.NewLine + "してください" : "空白文字以外を" + Environment.NewLine + "入力してください", Dialog.mText.text);
			Dialog.ClickButton(0);
		}
		EngineLoop.RunSeconds(1f);
		Assert.Null(Find("NameDialog"));
		// The accepted name is saved and the dialog is gone one second later.
		Assert.Equal("けし太", GameSaveData.GetKeshigomukunUserName());
		// The name is set once: the button opens nothing more.
		Find("NameButton").GetComponent<tk2dButton>().Click();
		EngineLoop.Step(2);
		Assert.Null(Find("NameDialog"));
	}
}
