/*
 * Runs the Scene_Main match end to end with no physics engine. Each test first writes mode and
 * saved progress to PlayerPrefs. It then calls Build, which wakes the boot scene, the global
 * managers, the prefabs the match instantiates and the match scene. After that it advances
 * EngineLoop by frames. WaitStandby, Flick, StopAll and Drop drive the turns by hand: a scripted
 * drag launches the current eraser, zeroed velocities bring erasers to rest, and a GoalCheck
 * trigger message takes an eraser off the desk. Assertions read state through the
 * MainEraserManager singleton, GameSaveData and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The match: Scene_Main and what its scene holds, built as the prefab would hold it, with stand-in prefabs for the
// erasers, stages, objects and UI. The stand-in has no physics: a test stops an eraser by zeroing its velocity and
// drops one through its GoalCheck trigger.
public class MatchTests
{
	/// <summary>
	/// Set by Build to the scene's Scene_Main, MainStageManager and MainScreenManager components,
	/// so tests can reach into the built hierarchy.
	/// </summary>
	Scene_Main main;
	MainStageManager stage;
	MainScreenManager screen;
	/// <summary>
	/// A property, so the singleton is looked up on every access rather than cached; after a second
	/// Build it reads whatever instance is current.
	/// </summary>
	static MainEraserManager Match { get { return SingletonCustom<MainEraserManager>.Instance; } }

	/// <summary>
	/// xUnit creates a new instance per test, so this reset runs before every test and clears the
	/// static engine, preference, backend and pause state a previous test may have left.
	/// </summary>
	public MatchTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	static GameObject Child(GameObject parent, string name) { return BootScene.Child(parent, name); }

	/// <summary>
	/// Creates a named child and attaches T to it. Any tk2dSpriteController type gets a tk2dSprite
	/// on the same object first, so the sprite exists before the controller is attached.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component
	{
		var go = Child(parent, name);
		if (typeof(tk2dSpriteController).IsAssignableFrom(typeof(T))) go.AddComponent<tk2dSprite>();
		return go.AddComponent<T>();
	}

	static T[] Many<T>(GameObject parent, string name, int n) where T : Component
	{
		// Child names take the index as a suffix: Many<Transform>(s, "P2_", 2) makes P2_0 and
		// P2_1.
		return Enumerable.Range(0, n).Select(i => Add<T>(parent, name + i)).ToArray();
	}

	static GameObject[] Objs(GameObject parent, string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Child(parent, name + i)).ToArray();
	}

	// A prefab: put under its resource path before its components are added, so they stay asleep.
	static GameObject Prefab(string path)
	{
		// The object is named after the last path segment, so "Eraser/Normal/Normal2" gives
		// "Normal2", which instantiates as "Normal2(Clone)". A path without '/' gives LastIndexOf
		// -1, so Substring(0) keeps the whole path, as with "DeathEffect".
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineLoop.PutResource(path, go);
		return go;
	}

	static NumberSpriteManager Number(GameObject parent, string name) { return BootScene.Number(Child(parent, name)); }

	static void PutEraser(int no)
	{
		// The resource path ends in the same "Normal" + no names that Build lists in
		// eraserPrefabName, so a listed name resolves to this prefab.
		var e = Prefab("Eraser/Normal/Normal" + no);
		e.AddComponent<Rigidbody>();
		var eraser = e.AddComponent<MainObjectEraser>();
		eraser.mCrashWaveEffect = Add<ParticleSystem>(e, "Wave");
		eraser.mApperEffect = Add<ParticleSystem>(e, "Apper");
		eraser.mTurnEffect = Add<ParticleSystem>(e, "Turn");
	}

	// The boot scene, the managers the match reaches, the stand-in prefabs and the match scene, woken together.
	void Build(params int[] erasers)
	{
		// Must come first: the camera and other global singletons used below come from the boot
		// scene.
		BootScene.Build();
		// The UI camera measures drags in pixels, the units of the erasers' drag lengths.
		SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.orthographicSize = Screen.height / 2f;

		Prefab("DeathEffect").AddComponent<ParticleSystem>();
		Prefab("AfterEffect").AddComponent<ParticleSystem>();
		// Only the erasers passed to Build get prefabs; Build(0, 2) registers Normal0 and Normal2
		// and nothing else.
		foreach (int no in erasers) PutEraser(no);
		var eraserManager = new GameObject("GlobalEraserManager");
		// The manager's object stays inactive while its private name arrays are filled. Unity only
		// wakes its components on SetActive(true), after the arrays are in place.
		eraserManager.SetActive(false);
		var global = eraserManager.AddComponent<GlobalEraserManager>();
		// Lists "Normal0" through "Normal170", 171 names in all, though only the erasers passed to
		// Build have a prefab behind their name.
		BootScene.Set(global, "eraserPrefabName", Enumerable.Range(0, 171).Select(i => "Normal" + i).ToArray());
		BootScene.Set(global, "differentColorEraserPrefabName", new string[0]);
		eraserManager.SetActive(true);

		// Registers Stage_0 to Stage_38. Each has two, three and four spawn anchors for the
		// multiplayer layouts, two single-mode anchors and an empty desk object list.
		for (int i = 0; i < 39; i++)
		{
			var s = Prefab("Stage/StageObj/Stage_" + i).AddComponent<Main_Stage>();
			s.createAnchor2Player = Many<Transform>(s.gameObject, "P2_", 2);
			s.createAnchor3Player = Many<Transform>(s.gameObject, "P3_", 3);
			s.createAnchor4Player = Many<Transform>(s.gameObject, "P4_", 4);
			s.createAnchorSingleMode = Many<Transform>(s.gameObject, "Single", 2);
			BootScene.Set(s, "deskObject", new GameObject[0]);
		}
		// Obj0 to Obj33, each with a body and MainObjectBase; their names match mCreateObjPrefName
		// set on the stage manager below.
		for (int i = 0; i < 34; i++)
		{
			var o = Prefab("StageObject/Obj" + i);
			o.AddComponent<Rigidbody>();
			o.AddComponent<MainObjectBase>();
		}
		var start = Prefab("Direction/StartDirection").AddComponent<GameStart>();
		// Each of the five start letters also gets a Rigidbody on its own object.
		start.mStartText = Many<tk2dSpriteController>(start.gameObject, "Text", 5);
		foreach (var t in start.mStartText) t.gameObject.AddComponent<Rigidbody>();
		start.mStartEraser = Add<tk2dSpriteController>(start.gameObject, "Eraser");
		var next = Prefab("Direction/EndlessNextStage").AddComponent<EndlessNextStage>();
		next.mNextText = Many<TextMesh>(next.gameObject, "Next", 2);
		next.mStageNum = new[] { Number(next.gameObject, "Num0"), Number(next.gameObject, "Num1") };
		next.mAreaBack = Add<tk2dSpriteController>(next.gameObject, "Back");
		// All three anchors of the next-stage banner point at the banner's own transform.
		next.mMoveAnhor = next.mAreaTextAnchor = next.mStageNumAnchor = next.transform;
		next.mWarningText = Add<tk2dSpriteController>(next.gameObject, "Warning");
		next.mWarningBack = Add<tk2dSpriteController>(next.gameObject, "WarningBack");
		next.mWarningFrame = Many<tk2dSpriteController>(next.gameObject, "Frame", 2);
		next.mWarningFrameAnchor = Many<Transform>(next.gameObject, "FrameAnchor", 2);

		var failed = Prefab("UI/ResultEndlessFailedAnchor").AddComponent<ResultEndlessFailedManager>();
		BootScene.Set(failed, "resultObjectAnchor", Objs(failed.gameObject, "Anchor", 2));
		failed.mNowStageNum = new[] { Number(failed.gameObject, "Now") };
		failed.mMaxStageNum = new[] { Number(failed.gameObject, "Max") };
		failed.mGetPointNum = new[] { Number(failed.gameObject, "Point") };
		failed.mTextNewRecord = Many<tk2dSpriteController>(failed.gameObject, "NewRecord", 1);
		failed.mHanamaru = Many<tk2dSpriteController>(failed.gameObject, "Hanamaru", 1);
		failed.mConfettiEffect = new GameObject[0];
		var multi = Prefab("UI/MultiResultAnchor");
		// PlayerWin carries a sprite collection of four names, one per player. The versus test
		// reads "text_win_2" here when the third player wins.
		var win = Add<tk2dSprite>(Child(multi, "ClearBack"), "PlayerWin");
		win.Collection = win.gameObject.AddComponent<tk2dSpriteCollectionData>();
		win.Collection.spriteNames = new[] { "text_win_0", "text_win_1", "text_win_2", "text_win_3" };
		multi.AddComponent<MultiResultManager>().mConfettiEffect = Many<ParticleSystem>(multi, "Confetti", 4);
		var pause = Prefab("UI/PauseSingleMenuAnchor").AddComponent<PauseMenuManager>();
		pause.mSoundButton = Add<tk2dButtonController>(pause.gameObject, "Sound");
		pause.mSaveButton = Add<tk2dButtonController>(pause.gameObject, "Save");
		// The save button also gets a tk2dButton besides its controller.
		pause.mSaveButton.gameObject.AddComponent<tk2dButton>();
		pause.mSaveAnchor = Child(pause.gameObject, "Saved");
		pause.mEndlessStageMax = Number(pause.gameObject, "Max");
		pause.mEndlessStageNum = Number(pause.gameObject, "Now");

		var points = new GameObject("PointGetManager");
		// Built inactive like the eraser manager. Its private fields are filled by name and its
		// dialog anchor is hidden before SetActive(true) wakes it.
		points.SetActive(false);
		var pointGet = points.AddComponent<PointGetManager>();
		foreach (var f in new[] { "mDialogAnchor", "mTouchBlock", "mRewardObj", "mVideoAdsObj", "mRewardButton" }) BootScene.Set(pointGet, f, Child(points, f));
		BootScene.Set(pointGet, "mRewradAnchor", Objs(points, "RewardAnchor", 2));
		BootScene.Set(pointGet, "mHavePoint", Number(points, "HavePoint"));
		var stress = Add<Object_Stress>(points, "Stress");
		stress.mSprite = new Transform[0];
		BootScene.Set(pointGet, "mRewardButtonStress", stress);
		points.transform.Find("mDialogAnchor").gameObject.SetActive(false);
		points.SetActive(true);

		var root = new GameObject("Scene_Main");
		// The whole match scene stays inactive until every field is wired, so all its components
		// wake together at SetActive(true).
		root.SetActive(false);
		stage = Add<MainStageManager>(root, "MainStageManager");
		var field = Add<FieldSizeManager>(root, "FieldSize");
		// Five identical field sizes of 4 by 6 on the x and z axes.
		BootScene.Set(field, "mFieldSizeData", Enumerable.Repeat(new Vector3(4f, 0f, 6f), 5).ToArray());
		BootScene.Set(stage, "mFieldSizeManager", field);
		BootScene.Set(stage, "mDeskMaterial", new[] { new Material(), new Material() });
		stage.mCreateObjPrefName = Enumerable.Range(0, 34).Select(i => "Obj" + i).ToArray();
		stage.mStageCamera = Add<Camera>(root, "StageCamera");
		// The eraser manager is linked to the same stage manager that Scene_Main and
		// Main3DObjectManger use.
		Add<MainEraserManager>(root, "MainEraserManager").mStageManager = stage;

		screen = Add<MainScreenManager>(root, "MainScreen");
		screen.mTurnObj = Objs(screen.gameObject, "Turn", 4);
		screen.mWordObj = Objs(screen.gameObject, "Word", 4);
		foreach (var w in screen.mWordObj) { w.AddComponent<tk2dSprite>(); Add<tk2dSprite>(w, "Text"); }
		screen.mAreaTextAnchor = Child(screen.gameObject, "AreaText");
		screen.mAreaNum = Number(screen.mAreaTextAnchor, "AreaNum");
		screen.mTurnCutInObj = Child(screen.gameObject, "TurnCutIn");
		Add<tk2dSprite>(screen.mTurnCutInObj, "EraserIcon");
		Add<tk2dSprite>(screen.mTurnCutInObj, "PlayerNo");
		screen.mTurnCutInParts = Many<tk2dSpriteController>(screen.mTurnCutInObj, "Part", 4);
		screen.mNoStockObj = Objs(screen.gameObject, "NoStock", 4);
		screen.mPlayerIconObj = Objs(screen.gameObject, "PlayerIcon", 4);
		screen.mMaxStockIconObj = Child(screen.gameObject, "MaxStock");
		// The no-stock marks, player icons and the max-stock icon start hidden; the stock test
		// checks that the max-stock icon is shown once the stock is full.
		foreach (var o in screen.mNoStockObj.Concat(screen.mPlayerIconObj).Append(screen.mMaxStockIconObj)) o.SetActive(false);

		main = root.AddComponent<Scene_Main>();
		main.mMainStageManager = stage;
		main.mMain3DObjectManger = Add<Main3DObjectManger>(root, "Main3DObjectManger");
		main.mMain3DObjectManger.mMainStageManager = stage;
		main.mPauseBtn = Add<tk2dButtonController>(root, "PauseButton");
		main.mScreenShotBtn = Add<tk2dButtonController>(root, "ScreenShotButton");
		main.mMainScreenObject = screen.gameObject;
		BootScene.Set(main, "mUIAnchor", Child(root, "UIAnchor").transform);
		root.SetActive(true);
	}

	// Frames until the match has started and the eraser whose turn it is stands ready.
	static void WaitStandby()
	{
		// Steps at most 600 frames, stopping early once the game has started and the current
		// turn's eraser is in standby. If that never happens, the assert below fails instead of
		// the loop running forever.
		for (int i = 0; i < 600 && !(Match.GetGameStartFlg() && Match.IsEraserStandBy(Match.GetNowTurn())); i++) EngineLoop.Step();
		Assert.True(Match.IsEraserStandBy(Match.GetNowTurn()));
	}

	// A drag of 100 pixels down the screen, released.
	static void Flick()
	{
		// Press at y 568 and move to y 468, one frame apart: a 100-pixel drag down, which with the
		// orthographic size set in Build is 100 units.
		EngineInput.Press(new Vector3(320f, 568f, 0f));
		EngineLoop.Step();
		EngineInput.Move(new Vector3(320f, 468f, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	// Where physics would bring every moving eraser to rest.
	static void StopAll()
	{
		// Zeroes every player's eraser velocity, then steps three frames so the stop check can see
		// them at rest and pass the turn.
		for (int i = 0; i < Match.GetPlayerNum(); i++) Match.GetEraser(i).rigidbody.velocity = Vector3.zero;
		EngineLoop.Step(3);
	}

	static void Drop(int player)
	{
		// A fresh object tagged GoalCheck with a Collider, delivered through SendMessage as the
		// eraser's OnTriggerEnter, as if it had reached the goal area off the desk.
		var goal = new GameObject("Goal");
		goal.tag = "GoalCheck";
		Match.GetEraser(player).SendMessage("OnTriggerEnter", goal.AddComponent<Collider>());
	}

	[Fact]
	public void EndlessStageIsBuiltFromItsTablesAndTheFlickGivesTheEraserItsVelocity()
	{
		// Stage 5 (saved progress 4) is a boss stage: special stage 6, enemy eraser 2, two objects.
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		// Saved progress 4 is stage 5; Build registers eraser 0 for the player and eraser 2 for
		// the enemy.
		GameSaveData.SaveEndlessNowData(4);
		Build(0, 2);
		WaitStandby();

		Assert.Equal("Stage_6(Clone)", stage.transform.GetChildren().First(t => t.GetComponent<Main_Stage>() != null).name);
		Assert.Equal("Normal2(Clone)", Match.GetEraser(1).name);
		Assert.Equal(2, stage.GetComponentsInChildren<MainObjectBase>().Length);
		Assert.NotNull(main.GetComponentInChildren<GameStart>());

		// A drag of 100 units down sends the eraser up the desk (+z) at 100² × 0.00045.
		Flick();
		Assert.Equal(4.5f, Match.GetEraser(0).rigidbody.velocity.z, 3);
		// Once launched, the eraser is in its stop-checking state until it comes to rest.
		Assert.True(Match.GetEraser(0).IsStopCheck());
	}

	[Fact]
	public void TurnsPassWhenAllHaveStoppedAndTheComputerFlicksBackAtThePlayer()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		Build(0);
		WaitStandby();
		Flick();
		// The turn stays with player 0 while its eraser moves; only StopAll passes it to 1.
		Assert.Equal(0, Match.GetNowTurn());
		StopAll();
		Assert.Equal(1, Match.GetNowTurn());

		// After a second's thought the enemy flies at the player's eraser, at its enemy speed 150² × 0.00045.
		EngineLoop.RunSeconds(1.2f);
		var velocity = Match.GetEraser(1).rigidbody.velocity;
		Assert.Equal(10.125f, velocity.magnitude, 2);
		// A positive dot product with the vector from the enemy to the player's eraser means the
		// enemy was launched toward it.
		Assert.True(Vector3.Dot(velocity, Match.GetEraser(0).transform.position - Match.GetEraser(1).transform.position) > 0f);
		StopAll();
		Assert.Equal(0, Match.GetNowTurn());
		Assert.True(Match.IsEraserStandBy(0));
	}

	[Fact]
	public void KnockingTheBossOffSavesTheClearAndBuildsTheNextStage()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		GameSaveData.SaveEndlessNowData(4);
		// Points are read before the match so the boss clear can be checked as a difference.
		int points = GameSaveData.GetEraserPoint();
		Build(0, 2, 3);
		WaitStandby();
		Flick();
		// The enemy, index 1, falls during the player's flick, ending the match in the player's
		// favour.
		Drop(1);
		StopAll();
		Assert.True(Match.GetGameEndFlg());
		Assert.Equal(MainEraserManager.WIN_PUCK_NO.P1, Match.GetWinPlayer());

		EngineLoop.RunSeconds(1.5f);
		// Clearing stage 5 moves progress from 4 to 5, adds 10 points, unlocks eraser 2 and the
		// button for area 1.
		Assert.Equal(5, GameSaveData.LoadEndlessNowData());
		Assert.Equal(points + 10, GameSaveData.GetEraserPoint());
		Assert.True(GameSaveData.IsEraserUnlock(2));
		Assert.True(Scene_SingleAreaSelect.IsAreaUnlockButton(1));
		Assert.True(main.GetComponentInChildren<EndlessNextStage>() != null);

		// Stage 6 (progress 5) is built with its enemy 3 and the boss bonus kept in the stock: the player's eraser
		// now comes back twice.
		EngineLoop.RunSeconds(3f);
		WaitStandby();
		Assert.Equal("Normal3(Clone)", Match.GetEraser(1).name);
		// Each pass: the player's eraser falls and reappears (IsApper), the enemy takes its turn
		// over 1.5 seconds, and it is stopped before the next standby.
		for (int i = 0; i < 2; i++)
		{
			Flick();
			Drop(0);
			StopAll();
			Assert.True(Match.GetEraser(0).IsApper());
			EngineLoop.RunSeconds(1.5f);
			StopAll();
			WaitStandby();
		}
		// With both spares spent, the third fall gives the match to the enemy.
		Flick();
		Drop(0);
		StopAll();
		Assert.Equal(MainEraserManager.PLAYER_TYPE.PLAYER_2, Match.GetWinPlayer());
	}

	[Fact]
	public void LosingTheLastEraserEndsTheRunOnTheFailedResultAndRetryStartsOver()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		// Progress 7 with a best clear of 3, so losing here should raise the best to 7.
		GameSaveData.SaveEndlessNowData(7);
		GameSaveData.SaveEndlessClearData(3);
		Build(0, 4);
		WaitStandby();
		for (int i = 0; i < 2; i++)
		{
			Flick();
			Drop(0);
			StopAll();
			if (i == 0)
			{
				// The spare eraser comes back; the enemy takes its turn.
				EngineLoop.RunSeconds(1.5f);
				StopAll();
				WaitStandby();
			}
		}
		Assert.Equal(MainEraserManager.PLAYER_TYPE.PLAYER_2, Match.GetWinPlayer());
		EngineLoop.RunSeconds(1.5f);
		var result = main.GetComponentInChildren<ResultEndlessFailedManager>();
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(7, GameSaveData.LoadEndlessClearData());
		// The restart flag is left at 0 after the failed result.
		Assert.Equal(0, PlayerPrefs.GetInt(Scene_Main.ENDLESS_RESTART_FLG));

		result.ClickRetryButton();
		EngineLoop.RunSeconds(2f);
		// Retry resets progress to 0 and reloads the main scene.
		Assert.Equal(0, GameSaveData.LoadEndlessNowData());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));
	}

	[Fact]
	public void VersusTurnsRotateOverThePlayersStillInAndTheLastOneWins()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
		Scene_PuckSelect.SetPlayerNum(3);
		Build(0);
		// Each turn: the player whose turn it is flicks, the listed erasers fall off, all stop.
		int[][] turns = { new[] { 1 }, new[] { 1 }, new int[0], new[] { 0 }, new int[0], new[] { 0 } };
		int[] next = { 1, 2, 0, 2, 0, 2 };
		for (int t = 0; t < turns.Length; t++)
		{
			WaitStandby();
			Flick();
			foreach (int p in turns[t]) Drop(p);
			StopAll();
			// The last turn ends the game, so no next turn is checked.
			if (t < turns.Length - 1) Assert.Equal(next[t], Match.GetNowTurn());
		}
		Assert.True(Match.GetGameEndFlg());
		Assert.Equal(MainEraserManager.PLAYER_TYPE.PLAYER_3, Match.GetWinPlayer());

		EngineLoop.RunSeconds(3f);
		var result = main.GetComponentInChildren<MultiResultManager>();
		Assert.Equal("text_win_2", result.transform.Find("ClearBack/PlayerWin").GetComponent<tk2dSprite>().GetTextureName());
		Assert.True(result.mConfettiEffect[2].gameObject.activeSelf);
	}

	[Fact]
	public void PauseFreezesTheMatchAndSavingLetsALaterRunContinueWhereItStood()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		GameSaveData.SaveEndlessNowData(2);
		Build(0, 1);
		WaitStandby();
		main.ClickMenuButton();
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		var menu = main.GetComponentInChildren<PauseMenuManager>();
		// Saved progress 2 shows as stage 3 on the pause menu.
		Assert.Equal(3, menu.mEndlessStageNum.GetNumber(0));
		menu.ClickResumeButton();
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));

		// The eraser is moved before saving so the continued run can be checked for this exact
		// position.
		Match.GetEraser(0).transform.localPosition = new Vector3(0.5f, 0f, -1f);
		main.ClickMenuButton();
		menu.ClickSaveButton();
		Assert.Equal(1, PlayerPrefs.GetInt("CONTINUE_FLG"));
		Assert.Equal("StateStandby", PlayerPrefs.GetString("SAVE_ERASER_STATE0"));

		// The continued run is the same stage with the eraser where it stood and the player to move.
		EngineLoop.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		Scene_Main.SetEndlessStartFlg(false);
		Build(0, 1);
		WaitStandby();
		Assert.Equal(new Vector3(0.5f, 0f, -1f), Match.GetEraser(0).transform.localPosition);
		Assert.Equal(0, Match.GetNowTurn());
		EngineLoop.RunSeconds(1f);
		// A second into the continued run, the continue flag is cleared back to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("CONTINUE_FLG"));

		main.ClickMenuButton();
		main.GetComponentInChildren<PauseMenuManager>().ClickTitleButton();
		EngineLoop.RunSeconds(2f);
		// Leaving by the title button resets progress to 0.
		Assert.Equal(0, GameSaveData.LoadEndlessNowData());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void ScreenShotPausesShowsThePictureAndClosingResumes()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		Build(0);
		WaitStandby();
		main.ClickScreenShotButton();
		// Three frames pass after the click before the pause and the dialog are checked.
		EngineLoop.Step(3);
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Assert.True(SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg());
		SingletonCustom<ScreenShotManager>.Instance.ClickCloseButton();
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
	}

	[Fact]
	public void PointGetDialogOpensOffersNoReadyVideoAndRunsItsCallbackWhenClosed()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		Build(0);
		var points = SingletonCustom<PointGetManager>.Instance;
		bool closed = false;
		points.SetCallBackEndProcess(() => closed = true);
		points.OpenDialog();
		// 0.6 seconds lets the dialog finish opening before it is checked.
		EngineLoop.RunSeconds(0.6f);
		Assert.True(points.IsOpenDialog());
		// No video is ever ready here: the video button answers with the ad manager's own dialog.
		points.ClickMovieAdButton();
		Assert.True(AdManager.Instance.mDialogObj.activeSelf);
		points.DialogContract();
		EngineLoop.RunSeconds(0.6f);
		Assert.False(points.IsOpenDialog());
		Assert.True(closed);
	}

	[Fact]
	public void StockIsCappedAtThreeAndTheFullStockIsMarked()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		Build(0);
		WaitStandby();
		Assert.False(screen.mMaxStockIconObj.activeSelf);
		// Adding 5 shows the max-stock icon, and the stock saved below is capped at 3.
		Match.AddEraserStock(MainEraserManager.PLAYER_TYPE.PLAYER_1, 5);
		Assert.True(screen.mMaxStockIconObj.activeSelf);
		Match.SaveGameInfo();
		Assert.Equal(3, PlayerPrefs.GetInt(MainEraserManager.SAVE_PLAYER_STOCK));
	}

	[Fact]
	public void WhenTheLastErasersFallTogetherTheOneWhoFlickedWins()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		Build(0);
		WaitStandby();
		// The player's spare goes first; then the player's flick takes both erasers off the desk.
		Flick();
		Drop(0);
		StopAll();
		EngineLoop.RunSeconds(1.5f);
		StopAll();
		WaitStandby();
		Flick();
		Drop(0);
		Drop(1);
		StopAll();
		Assert.True(Match.GetGameEndFlg());
		Assert.Equal(MainEraserManager.PLAYER_TYPE.PLAYER_1, Match.GetWinPlayer());
	}

	// The online HUD and result that an online battle loads.
	static void PutOnlineUi()
	{
		// Called before Build in the online test so these prefabs are registered when the match
		// loads them.
		var ui = Prefab("UI/OnlineUIAnchor").AddComponent<OnlineUIManager>();
		// Creates a named part under the online UI with a TextMesh child per extra name, each with
		// a font and MeshRenderer, and sets the UI's field of that name to the part.
		GameObject Part(string name, params string[] children)
		{
			var go = Child(ui.gameObject, name);
			foreach (var c in children)
			{
				var t = Add<TextMesh>(go, c);
				t.font = new Font();
				t.gameObject.AddComponent<MeshRenderer>();
			}
			BootScene.Set(ui, name, go);
			return go;
		}
		Add<tk2dSpriteController>(Part("turnCutInObj"), "CutIn");
		Part("enemyNameObj", "RivalName", "Achieve");
		Part("myNameObj", "MyName", "Achieve");
		var word = Part("wordObj");
		for (int i = 0; i < 2; i++) Add<tk2dSprite>(word, "WordBubble_" + i);
		var frame = Add<tk2dSpriteController>(Part("roundCutInObj"), "RoundFrame");
		foreach (var n in new[] { "RoundValue", "RoundText", "RoundFinal" }) Add<tk2dSpriteController>(frame.gameObject, n);
		Part("finalRoundObj");
		var result = Prefab("UI/OnlineResultAnchor");
		Add<tk2dSprite>(Child(result, "Back"), "ResultTex");
		var manager = result.AddComponent<MultiResultManager>();
		manager.mConfettiEffect = Many<ParticleSystem>(result, "Confetti", 4);
		BootScene.Set(manager, "mLoseEffect", Add<ParticleSystem>(result, "Lose"));
	}

	[Fact]
	public void OnlineBattleAgainstTheComputerRivalGoesRoundByRoundAndSavesTheWin()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE, 1);
		Scene_PuckSelect.SetPlayerNum(2);
		// Player index 1 uses eraser 5, which Build(0, 5) registers as a prefab.
		PuckStatusManager.SetMultiUseEraserNo(1, 5);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE_AI, 3);
		PutOnlineUi();
		Build(0, 5);
		WaitStandby();
		// The rival of the "run away" tactics is lighter.
		Assert.Equal(PuckStatusManager.GetPuckStatus(5).mMass * 0.8f, Match.GetEraser(1).rigidbody.mass, 3);

		// The rival's first fall starts round 2 with its spare; its second loses the battle.
		for (int round = 0; round < 2; round++)
		{
			Flick();
			Drop(1);
			StopAll();
			if (round == 0)
			{
				// After its first fall the rival's eraser is back on the desk and the battle goes
				// on.
				Assert.True(Match.GetEraser(1).gameObject.activeSelf && !Match.GetGameEndFlg());
				EngineLoop.RunSeconds(1.5f);
				StopAll();
				WaitStandby();
			}
		}
		Assert.Equal(MainEraserManager.WIN_PUCK_NO.P1, Match.GetWinPlayer());
		EngineLoop.RunSeconds(3f);
		// The battle's result is saved to PlayerPrefs as 1.
		Assert.Equal(1, PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE_RESULT));
	}
}
