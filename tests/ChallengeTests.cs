/*
 * Drives challenge mode and party mode end to end through the game's own scene, select and stage
 * classes, with no physics and no real input. Each test gets a fresh instance that builds the boot
 * scene, registers under their resource paths the prefabs the scenes will load, picks a stage, and
 * steps the engine loop by frames or seconds. Presses, drags and trigger messages are sent by
 * hand, and an eraser is brought to rest by zeroing its velocities. Private fields are read and
 * written through reflection helpers. After every test, Dispose checks the engine log for
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Challenge mode through the game's own code. The tests hold what the boot scene, the challenge select scene and the
// challenge scene hold, and put the prefabs those load (pages, stages, the eraser, the result) under their paths.
public class ChallengeTests : IDisposable
{
	const Challenge_Data.ChallengeType SINGLE = Challenge_Data.ChallengeType.SINGLE;
	const Challenge_Data.ChallengeType BATTLE = Challenge_Data.ChallengeType.PARTY_MODE_BATTLE;
	const Challenge_Data.ChallengeType COOP = Challenge_Data.ChallengeType.PARTY_MODE_COOP;
	SceneManager scene;
	/// <summary>
	/// The boot scene's dialog manager, which tests use to answer the rules dialog and the purchase
	/// dialogs by button index and to read the shown text.
	/// </summary>
	Tk2dDialogManager dialog;

	public ChallengeTests()
	{
		// xUnit builds a new instance for every test, so this resets the engine loop, saved prefs,
		// backend and pause flag before the boot scene is built. Without it, one test's clears,
		// points or pause would carry into the next.
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		scene = BootScene.Build();
		GameObject root = BootScene.Root;

		// Components are added while the object is inactive and wired before SetActive(true),
		// because Unity wakes components only on activation. Woken any earlier, they would see
		// their fields still unset.
		var point = Asleep(root, "PointGetManager");
		Wire(point.AddComponent<PointGetManager>(), "mDialogAnchor", Child(point, "Dialog"), "mRewardButton", Child(point, "Reward"),
			"mRewardButtonStress", point.AddComponent<Object_Stress>());
		point.GetComponent<Object_Stress>().mSprite = new Transform[0];
		// The reward dialog is hidden before the manager is woken on the next line, so the manager
		// starts with it closed.
		point.transform.Find("Dialog").gameObject.SetActive(false);
		point.SetActive(true);

		// Three areas of six stages, named as their prefabs are.
		var list = Asleep(root, "StageList");
		var stageList = list.AddComponent<Challenge_StageList>();
		stageList.singleStageList = Enumerable.Range(0, 3).Select(a => new Challenge_StageList.AreaStageList { stageNameList = Enumerable.Range(0, 6).Select(s => "S" + s).ToArray() }).ToList();
		// Party lists: two battle areas and one co-op area, each holding P0 and P1. These match
		// the prefab names PutPartyStage registers, for example PartyModeStage/Battle/Area01/P1
		// for battle area 1, stage 1.
		stageList.partyModeBattleStageList = Enumerable.Range(0, 2).Select(a => new Challenge_StageList.AreaStageList { stageNameList = new[] { "P0", "P1" } }).ToList();
		stageList.partyModeCoopStageList = Enumerable.Range(0, 1).Select(a => new Challenge_StageList.AreaStageList { stageNameList = new[] { "P0", "P1" } }).ToList();
		list.SetActive(true);

		dialog = Get<Tk2dDialogManager>();
		// One second of frames lets the boot scene finish starting before a test acts.
		EngineLoop.RunSeconds(1f);
	}

	// Whatever the job, the game's code ran without an exception.
	public void Dispose()
	{
		// xUnit calls Dispose after every test, so an exception the game logged mid-test fails
		// that test even when its own assertions passed.
		Assert.DoesNotContain(EngineLoop.Log, l => l.StartsWith("Exception"));
	}

	// ---------------------------------------------------------------- scene and prefab builders
	static T Get<T>() where T : MonoBehaviour { return SingletonCustom<T>.Instance; }
	static GameObject Child(GameObject parent, string name) { return BootScene.Child(parent, name); }
	/// <summary>
	/// Deactivated at once, so components added afterwards wait for SetActive(true) before they
	/// wake.
	/// </summary>
	static GameObject Asleep(GameObject parent, string name) { var go = Child(parent, name); go.SetActive(false); return go; }
	/// <summary>
	/// Registers a new object as the resource at that path, named after the last segment:
	/// "Eraser/Eraser0" gives "Eraser0". Copies the scenes load carry "(Clone)", which is why tests
	/// look for names such as "S2(Clone)" and "PauseAnchor(Clone)".
	/// </summary>
	static GameObject Prefab(string path) { var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)); EngineLoop.PutResource(path, go); return go; }
	/// <summary>
	/// Takes field names and values in pairs and sets each through BootScene.Set, returning the
	/// target so calls can nest. An odd count leaves the last name without a value and fails on the
	/// index past the end.
	/// </summary>
	static T Wire<T>(T target, params object[] fieldsAndValues)
	{
		for (int i = 0; i < fieldsAndValues.Length; i += 2) BootScene.Set(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
		return target;
	}
	/// <summary>
	/// Walks from the runtime type up through each base type, because GetField with NonPublic does
	/// not return private fields declared on a base class. A name found on no type throws
	/// MissingFieldException.
	/// </summary>
	static object Field(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(name);
	}
	// A component of the current scene whose handler a test calls as its button would (it is not woken).
	static T Dormant<T>() where T : MonoBehaviour { return Asleep(BootScene.Root, typeof(T).Name).AddComponent<T>(); }
	static tk2dSpriteController Sprite(GameObject go) { return BootScene.Sprite(go); }
	static ParticleSystem Particle(GameObject parent, string name) { return Child(parent, name).AddComponent<ParticleSystem>(); }

	/// <summary>
	/// Requests the scene, gives the change one second of frames and asserts it arrived, so a test
	/// fails here rather than later on a missing object.
	/// </summary>
	void Go(SceneManager.SCENE_TYPE next)
	{
		scene.NextScene(next);
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(next));
	}

	// The select scene with its scroller and the page and help prefabs it loads.
	void PutSelectScene()
	{
		var root = Prefab("Scene_ChallengeSelect");
		var scroll = Child(root, "Scroll").AddComponent<ScrollManager>();
		scroll.mScrollObj = Child(scroll.gameObject, "Pages").transform;
		// The page arrow button arrays are empty, so tests turn pages by calling
		// ClicRightArrowButton themselves.
		Wire(root.AddComponent<Scene_ChallengeSelect>(), "scrollManager", scroll, "comingSoonPage", Child(root, "ComingSoon").transform,
			"pageLeftMoveBtn", new GameObject[0], "pageRightMoveBtn", new GameObject[0], "havePoint", BootScene.Number(Child(root, "Point")),
			"collaboObj", Enumerable.Range(0, 8).Select(i => Child(root, "Collabo" + i)).ToArray());

		var page = Prefab("ChallengeSelectPage");
		// Each page gets CHALLENGE_ONESET_NUM buttons, each with a clear-mark child and a
		// thumbnail. The clear-mark arrays the tests compare have six entries, so that count is
		// six here.
		Wire(page.AddComponent<ChallengeSelect_Page>(), "areaNoText", Child(page, "AreaNo").AddComponent<TextMesh>(), "lockObj", Child(page, "Lock"),
			"buttonList", Enumerable.Range(0, Challenge_Data.CHALLENGE_ONESET_NUM).Select(i =>
			{
				var button = Child(page, "Button" + i);
				return Wire(button.AddComponent<ChallengeSelect_Button>(), "clearMark", Child(button, "Clear"), "thumbnail", button.AddComponent<SpriteRenderer>());
			}).ToArray());

		var help = Prefab("ChallengeSelectHelp");
		Wire(help.AddComponent<ChallengeSelect_Help>(), "helpObj", Child(help, "Help"), "helpBack", Child(help, "Back"));
	}

	static ChallengeSelect_Page Page(int area)
	{
		// Finds the one loaded page whose private areaNo equals area. Single throws when no page
		// or several pages match, for example when that page has not been built yet.
		return UnityEngine.Object.FindObjectsOfType<ChallengeSelect_Page>().Single(p => (int)Field(p, "areaNo") == area);
	}
	static bool[] ClearMarks(ChallengeSelect_Page page)
	{
		// One entry per button in button order; an active clear-mark object counts as cleared.
		return ((ChallengeSelect_Button[])Field(page, "buttonList")).Select(b => ((GameObject)Field(b, "clearMark")).activeSelf).ToArray();
	}
	static bool Locked(ChallengeSelect_Page page) { return ((GameObject)Field(page, "lockObj")).activeSelf; }

	// The challenge scene with its managers, and the prefabs it loads besides the stage: the eraser, the start
	// direction, the result, and in party mode the turn cut-in and the ranking.
	void PutChallengeScene()
	{
		var root = Prefab("Scene_Challenge");
		var camera = Child(root, "3DCamera").AddComponent<Camera>();
		var sceneChallenge = root.AddComponent<Scene_Challenge>();
		sceneChallenge.m3DCamera = camera;
		sceneChallenge.mScreenShotButton = Child(root, "ScreenShotButton");
		sceneChallenge.mRetryButton = Child(root, "RetryButton");
		var manager = Child(root, "StageManager");
		Wire(manager.AddComponent<Challenge_StageManager>(), "m3DCamera", camera, "mMainLight", Child(manager, "Light").AddComponent<Light>());
		var players = Child(root, "PlayerManager");
		Wire(players.AddComponent<Challenge_PlayerManager>(), "mStockObj", new[] { Child(players, "Stock0"), Child(players, "Stock1") },
			"mStockInfinityObj", Child(players, "Infinity"), "mUIAnchor", Child(players, "UI").transform);
		players.GetComponent<Challenge_PlayerManager>().mPuckArrow = Sprite(Child(players, "Arrow"));

		// The eraser prefab and its Body child both carry the player tag. Body holds the collider
		// that Body() later sends into stage triggers.
		var eraser = Prefab("Eraser/Eraser0");
		eraser.tag = Challenge_Data.TAG_PLAYER;
		eraser.AddComponent<Rigidbody>();
		var body = Child(eraser, "Body");
		body.tag = Challenge_Data.TAG_PLAYER;
		body.AddComponent<Collider>();
		var player = eraser.AddComponent<Challenge_Player>();
		player.mApperEffect = Particle(eraser, "Apper");
		player.mTurnEffect = Particle(eraser, "Turn");
		player.mTrailEffect = new TrailRenderer[0];
		player.changeColorData = new Challenge_Player.ChangeColorData[0];
		Wire(player, "mEraserObject", new[] { body });
		// Three effect prefabs registered under Challenge/Effect/, each holding only a
		// ParticleSystem.
		foreach (string effect in new[] { "AfterEffect", "DeathEffect", "CrashWaveEffect" }) Prefab("Challenge/Effect/" + effect).AddComponent<ParticleSystem>();

		var start = Prefab("Challenge/Direction/StartDirection").AddComponent<Challenge_Start>();
		// No start text sprites are given; only the start direction's eraser sprite is set.
		start.mStartText = new tk2dSpriteController[0];
		start.mStartEraser = Sprite(Child(start.gameObject, "Eraser"));

		var result = Prefab("Challenge/UI/ResultAnchor");
		Wire(result.AddComponent<Challenge_Result>(), "mClearObject", Child(result, "Clear"), "mFailedObject", Child(result, "Failed"));

		var cutIn = Prefab("Production/TurnCutInProduction").AddComponent<TurnCutInProduction>();
		cutIn.mTurnCutInObj = Child(cutIn.gameObject, "CutIn");
		Child(cutIn.mTurnCutInObj, "EraserIcon").AddComponent<tk2dSprite>();
		Child(cutIn.mTurnCutInObj, "PlayerNo").AddComponent<tk2dSprite>();
		cutIn.mTurnCutInParts = Enumerable.Range(0, 4).Select(i => Sprite(Child(cutIn.mTurnCutInObj, "Part" + i))).ToArray();
		// The party ranking is registered for every challenge scene, single stages included, so
		// every test loads the same prefab set.
		PutPartyBattleResult();
	}

	// A single stage (flat number) set up by the test, chosen as the select scene would.
	void PutChallengeScene(int stageNo, Action<GameObject, Challenge_Stage> setupStage = null)
	{
		PutChallengeScene();
		// With six stages a set, stageNo 8 gives the path ChallengeStage/Area01/S2: 8 / 6 = 1 is
		// formatted "01" and 8 % 6 = 2. The play test checks that the built stage is S2(Clone).
		var stageRoot = Prefab("ChallengeStage/Area" + (stageNo / Challenge_Data.CHALLENGE_ONESET_NUM).ToString("D2") + "/S" + stageNo % Challenge_Data.CHALLENGE_ONESET_NUM);
		var stage = stageRoot.AddComponent<Challenge_Stage>();
		stage.mPlayerAnchor = new[] { Child(stageRoot, "Anchor0") };
		// One anchor at (0, 0, -2), the position the play test expects the eraser to start on.
		stage.mPlayerAnchor[0].transform.position = new Vector3(0f, 0f, -2f);
		// The test's setup runs on the prefab before the scene copies it, so parts added here
		// appear in the loaded stage that StagePart searches.
		setupStage?.Invoke(stageRoot, stage);

		// Type and number are set as the select scene would set them, instead of clicking through
		// that scene.
		Challenge_Data.SetChallengeType(SINGLE);
		Challenge_Data.SetSelectChallengeNo(stageNo);
	}

	// The party ranking: per player count (2, 3, 4) its anchor, player-number and rank sprites and effects.
	static void PutPartyBattleResult()
	{
		var root = Prefab("Challenge/UI/PartyBattleResult");
		var fireWorks = Child(root, "FireWorks").AddComponent<FireWorksManager>();
		fireWorks.mFireWorkPref = Prefab("FireWork");
		// Builds n sprites named, for example, PlayerNo3_0 to PlayerNo3_2 for three players.
		Func<string, int, PartyBattle_Result.SpriteList> sprites = (name, n) => new PartyBattle_Result.SpriteList { sprite = Enumerable.Range(0, n).Select(i => Sprite(Child(root, name + n + "_" + i))).ToArray() };
		Wire(root.AddComponent<PartyBattle_Result>(),
			"resultAnchor", Enumerable.Range(2, 3).Select(n => Asleep(root, "Result" + n)).ToArray(),
			"playerNoAnchors", Enumerable.Range(0, 4).Select(i => Child(root, "PlayerNoAnchor" + i)).ToArray(),
			"playerNo", Enumerable.Range(2, 3).Select(n => sprites("PlayerNo", n)).ToArray(),
			"rankTex", Enumerable.Range(2, 3).Select(n => sprites("Rank", n)).ToArray(),
			"playerShowEffect", Enumerable.Range(2, 3).Select(n => new PartyBattle_Result.EffectList { effect = Enumerable.Range(0, n).Select(i => Particle(root, "Show" + n + "_" + i)).ToArray() }).ToArray(),
			"crackerEffect", Particle(root, "Cracker"), "confettiEffect", new[] { Particle(root, "Confetti") }, "appearEffect", Particle(root, "Appear"),
			"fadeSprite", Sprite(Child(root, "Fade")), "fireWorksManager", fireWorks);
	}

	// A party stage prefab: the players' anchors in a row, one shot each, one target needed.
	static void PutPartyStage(Challenge_Data.ChallengeType type, int area, int no, int playerNum, Action<GameObject, PartyMode_Stage> setup = null)
	{
		// Battle area 0, stage 0 registers at PartyModeStage/Battle/Area00/P0; co-op stages go
		// under Coop instead.
		var root = Prefab("PartyModeStage/" + (type == BATTLE ? "Battle" : "Coop") + "/Area" + area.ToString("D2") + "/P" + no);
		var stage = root.AddComponent<PartyMode_Stage>();
		stage.playerNum = playerNum;
		stage.eraserType = new Challenge_Data.EraserType[playerNum];
		stage.playerAnchor = Enumerable.Range(0, playerNum).Select(i => Child(root, "Anchor" + i)).ToArray();
		// Anchor i sits at x = i, so the turn-order test can tell from an eraser's x which anchor
		// it was placed on.
		for (int i = 0; i < playerNum; i++) stage.playerAnchor[i].transform.position = new Vector3(i, 0f, -2f);
		stage.objList = new List<Challenge_Object>();
		stage.hitCheckList = new List<Challenge_HitCheck>();
		stage.thumbnail = new Texture2D(2, 2);
		stage.clearConditions = "P" + no;
		// One target is needed by default; the co-op failure test raises this to 2.
		stage.clearNeedNum = 1;
		setup?.Invoke(root, stage);
	}

	// The challenge scene on a party stage picked on the party select page.
	void PutPartyChallenge(Challenge_Data.ChallengeType type, int playerNum, Action<GameObject, PartyMode_Stage> setup)
	{
		PutChallengeScene();
		// Always area 0, stage 0, matching the selection set on the following lines.
		PutPartyStage(type, 0, 0, playerNum, setup);
		Challenge_Data.SetChallengeType(type);
		Challenge_Data.SetSelectChallengeAreaNo(0);
		Challenge_Data.SetSelectChallengeNo(0);
	}

	// The party select scene with its scroller, mode title and switch, and the page prefab it loads (two stages a page).
	static void PutPartySelectScene()
	{
		var root = Prefab("Scene_PartyModeSelect");
		var scroll = Child(root, "Scroll").AddComponent<ScrollManager>();
		scroll.mScrollObj = Child(scroll.gameObject, "Pages").transform;
		var partyType = Sprite(Child(root, "PartyType"));
		partyType.Sprite.Collection = Child(root, "Sprites").AddComponent<tk2dSpriteCollectionData>();
		// Both mode image names are present in the collection; the select test checks the scene
		// showing one and the switch button showing the other.
		partyType.Sprite.Collection.spriteNames = new[] { "party_mode_vs", "party_mode_coop" };
		var typeChange = Child(root, "TypeChange");
		typeChange.AddComponent<tk2dSprite>();
		Wire(root.AddComponent<Scene_PartyModeSelect>(), "partyType", partyType, "scrollManager", scroll, "comingSoonPage", Child(root, "ComingSoon").transform,
			"pageLeftMoveBtn", new GameObject[0], "pageRightMoveBtn", new GameObject[0], "helpDialog", Asleep(root, "Help"),
			"havePoint", BootScene.Number(Child(root, "Point")), "typeChangeBtn", typeChange.AddComponent<tk2dButtonController>(), "areaNoText", Child(root, "AreaNo").AddComponent<TextMesh>());

		var page = Prefab("Page/PartyModeSelectPage");
		// Two buttons a page, each with a player-count text, its backing sprite, a thumbnail
		// renderer and a frame.
		Wire(page.AddComponent<PartyModeSelectPage>(), "buttonList", Enumerable.Range(0, 2).Select(i =>
		{
			var button = Child(page, "Button" + i);
			return Wire(button.AddComponent<PartyModeSelectButton>(), "playNum", Child(button, "Num").AddComponent<TextMesh>(), "playNumBack", Sprite(Child(button, "NumBack")),
				"thumbnail", Child(button, "Thumbnail").AddComponent<MeshRenderer>(), "frame", Sprite(Child(button, "Frame")));
		}).ToArray());
	}

	static PartyModeSelectButton[] PartyButtons(Scene_PartyModeSelect select)
	{
		// Reads the buttons of the page at index 1 of the scene's private selectPageList.
		var page = ((List<PartyModeSelectPage>)Field(select, "selectPageList"))[1];
		return (PartyModeSelectButton[])Field(page, "buttonList");
	}
	static string PlayNum(PartyModeSelectButton button) { return ((TextMesh)Field(button, "playNum")).text; }

	static Challenge_PlayerManager Players { get { return Get<Challenge_PlayerManager>(); } }
	static Challenge_StageManager Stages { get { return Get<Challenge_StageManager>(); } }
	static Challenge_Player Eraser { get { return Players.GetMyEraser(-1); } }

	// Enters the challenge scene, answers the rules dialog and waits for the start direction to hand over.
	void StartChallenge()
	{
		Go(SceneManager.SCENE_TYPE.CHALLENGE);
		EngineLoop.RunSeconds(1f);
		// One second is given for the rules dialog to open. Button 0 answers it, and two more
		// seconds let the start direction finish before the start flag must be set.
		Assert.True(dialog.IsOpenDialog());
		dialog.ClickButton(0);
		EngineLoop.RunSeconds(2f);
		Assert.True(Players.GetGameStartFlg());
	}

	// A flick: press on the screen, drag back, let go.
	static void Shoot()
	{
		// Each input is its own frame, so the game sees press, drag and release separately. The
		// drag runs 150 pixels down the screen, and the play test expects the eraser to gain
		// positive z velocity from it.
		EngineInput.Press(new Vector3(300f, 300f, 0f));
		EngineLoop.Step();
		EngineInput.Move(new Vector3(300f, 150f, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	// The eraser comes to rest (the stand-in simulates no physics).
	static void Land(Challenge_Player eraser)
	{
		// Tests call this before waiting for a result, since the shot is only judged once the
		// eraser is at rest.
		eraser.rigidbody.velocity = Vector3.zero;
		eraser.rigidbody.angularVelocity = Vector3.zero;
	}

	static GameObject Goal()
	{
		// A fresh object tagged GoalCheck. Tests send its collider into OnTriggerEnter of an
		// eraser, a target or an enemy to count that object as dropped.
		var goal = new GameObject("GoalCheck");
		goal.tag = "GoalCheck";
		goal.AddComponent<Collider>();
		return goal;
	}
	/// <summary>
	/// The collider sits on the Body child, which is what stage trigger zones are given in these
	/// tests.
	/// </summary>
	static Collider Body(Challenge_Player eraser) { return eraser.transform.Find("Body").GetComponent<Collider>(); }

	static Challenge_Object Target(GameObject stageRoot, string name)
	{
		var target = Child(stageRoot, name);
		// Tagged as a target and given a Rigidbody before the Challenge_Object is added, so the
		// object finds both when it wakes.
		target.tag = Challenge_Data.TAG_TARGET;
		target.AddComponent<Rigidbody>();
		return target.AddComponent<Challenge_Object>();
	}
	/// <summary>
	/// Searches under the stage the manager built, so it finds the loaded copy, not the prefab the
	/// test set up.
	/// </summary>
	static T StagePart<T>(string name) where T : Component { return Stages.GetStageTransform().Find(name).GetComponent<T>(); }

	// Shoots, lets the eraser come to rest and waits for the scene to show the result.
	void ShootAndSettle(Action whileMoving = null)
	{
		Shoot();
		// whileMoving runs between the release and the landing, while the shot is still in play.
		// The four seconds after landing cover settling and the result appearing.
		whileMoving?.Invoke();
		Land(Eraser);
		EngineLoop.RunSeconds(4f);
	}

	/// <summary>
	/// Looked up on every use, because the result is only loaded once a stage is decided.
	/// </summary>
	Challenge_Result Result { get { return UnityEngine.Object.FindObjectOfType<Challenge_Result>(); } }
	bool ResultShows(string part) { return ((GameObject)Field(Result, part)).activeSelf; }

	// ---------------------------------------------------------------- jobs
	[Fact]
	public void SelectShowsAreaPagesWithClearMarksLocksAndHelpAndOpensThePickedStage()
	{
		// Stages 0, 1, 2 and 7 are cleared. With six stages a page, area 0 marks its first three
		// buttons and area 1 marks button 1, since 7 = 6 + 1.
		foreach (int no in new[] { 0, 1, 2, 7 }) Challenge_Data.SetChallengeClearData(SINGLE, no, true);
		PutSelectScene();
		// The title's handler is called on a dormant component, so the scene change comes from
		// that handler alone.
		Dormant<TitleModeSelect>().ClickChallengeButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT));

		var help = UnityEngine.Object.FindObjectOfType<ChallengeSelect_Help>();
		Assert.True(((GameObject)Field(help, "helpObj")).activeSelf);
		Assert.Equal(new[] { true, true, true, false, false, false }, ClearMarks(Page(0)));
		Assert.Equal(new[] { false, true, false, false, false, false }, ClearMarks(Page(1)));
		Assert.False(Locked(Page(0)));
		Assert.False(Locked(Page(1)));
		Assert.Equal("エリア２", Page(1).GetComponentInChildren<TextMesh>().text);

		var select = UnityEngine.Object.FindObjectOfType<Scene_ChallengeSelect>();
		select.ClicRightArrowButton();
		EngineLoop.RunSeconds(1f);
		// Area 2 has not been bought, so its page shows the lock once paged to.
		Assert.True(Locked(Page(2)));

		((ChallengeSelect_Button[])Field(Page(1), "buttonList"))[3].ClickButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE));
		Assert.Equal(9, Challenge_Data.GetSelectChallengeNo());
	}

	[Fact]
	public void BuyingAnAreaSpendsFiveThousandPointsAndIsRefusedWhenShort()
	{
		PutSelectScene();
		Go(SceneManager.SCENE_TYPE.CHALLENGE_SELECT);
		var select = UnityEngine.Object.FindObjectOfType<Scene_ChallengeSelect>();
		select.ClicRightArrowButton();
		EngineLoop.RunSeconds(1f);
		// On a fresh save, area 1 starts locked.
		Assert.True(Locked(Page(1)));

		// 4999 points is one short of the 5000 price. The dialog for too few points appears and is
		// answered with button 1, and the area stays locked.
		GameSaveData.AddEraserPoint(4999);
		select.ClickLockButton();
		Assert.Equal("ポイントが足りません" + Environment.NewLine + "無料でポイントを" + Environment.NewLine + "獲得しますか？", dialog.mText.text);
		dialog.ClickButton(1);
		Assert.False(Challenge_Data.IsUnlockChallenge(SINGLE, 1));

		// One more point makes 5000. Button 0 confirms, the balance goes to exactly 0, and the
		// page unlocks at once; the confirmation text appears a second later.
		GameSaveData.AddEraserPoint(1);
		select.ClickLockButton();
		dialog.ClickButton(0);
		Assert.True(Challenge_Data.IsUnlockChallenge(SINGLE, 1));
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		Assert.False(Locked(Page(1)));
		EngineLoop.RunSeconds(1f);
		Assert.Equal("エリアを開放しました", dialog.mText.text);
	}

	[Fact]
	public void PlayBuildsTheStageAndEraserShowsTheRulesStartsAndAShotUsesTheStock()
	{
		PutChallengeScene(8);
		StartChallenge();
		// Stage 8 builds S2 from area 1. The eraser stands on the anchor and the stock reads 0
		// before the shot; after one shot the stock reads -1 and the eraser is moving.
		Assert.Equal("S2(Clone)", Stages.GetStage().name);
		Assert.Equal(new Vector3(0f, 0f, -2f), Eraser.transform.position);
		Assert.True(Eraser.IsStandby());
		Assert.Equal(0, Players.GetStockNum(0));

		Shoot();
		Assert.Equal(-1, Players.GetStockNum(0));
		Assert.True(Eraser.IsStopCheck());
		Assert.True(Eraser.rigidbody.velocity.z > 0f);
	}

	[Fact]
	public void RetryReloadsTheStageWithoutTheRules()
	{
		PutChallengeScene(0);
		StartChallenge();
		Shoot();
		UnityEngine.Object.FindObjectOfType<Scene_Challenge>().ClickRetryButton();
		// After a retry the rules dialog must stay closed and the static retry flag must be
		// cleared again. The stock is back to 0 with the eraser on standby.
		EngineLoop.RunSeconds(2.5f);

		Assert.False(dialog.IsOpenDialog());
		Assert.False(Scene_Challenge.gsChallengeRetry);
		Assert.True(Players.GetGameStartFlg());
		Assert.Equal(0, Players.GetStockNum(0));
		Assert.True(Eraser.IsStandby());
	}

	[Fact]
	public void UsingUpTheStockFailsAndSavesNoClearAndTitleLeadsToTheTitle()
	{
		PutChallengeScene(3);
		StartChallenge();
		// Stage 3 has no target, so settling the single shot must fail it. No clear is saved for
		// stage 3, and the result's title button leads back to the title scene.
		ShootAndSettle();

		Assert.True(Stages.IsGameFailed());
		Assert.True(ResultShows("mFailedObject"));
		Assert.False(ResultShows("mClearObject"));
		Assert.False(Challenge_Data.GetChallengeClearData(SINGLE, 3));

		Result.ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void AnEraserDroppingOnADropNgStageFailsAtOnce()
	{
		// With PLAYER_DROP_NG set, one frame after the eraser's drop the once-failed flag must be
		// up, before the shot has settled. The failed result shows within 1.5 seconds.
		PutChallengeScene(0, (root, stage) => stage.PLAYER_DROP_NG = true);
		StartChallenge();
		Shoot();
		Eraser.SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>());
		EngineLoop.Step();

		Assert.True(Stages.IsGameOnceFaile());
		EngineLoop.RunSeconds(1.5f);
		Assert.True(ResultShows("mFailedObject"));
	}

	[Fact]
	public void DroppingTheTargetsClearsSavesTheClearAndTheSelectPageShowsIt()
	{
		PutSelectScene();
		PutChallengeScene(8, (root, stage) => Wire(stage, "mClearType", Challenge_Data.ClearType.TARGET_DROP, "mObject", new[] { Target(root, "Target") }));
		StartChallenge();
		// The target is dropped while the eraser moves. After settling, clear number 8 is saved,
		// and back on the select scene area 1 marks button 2, since 8 = 6 + 2.
		ShootAndSettle(() => StagePart<Challenge_Object>("Target").SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>()));

		Assert.True(ResultShows("mClearObject"));
		Assert.True(Challenge_Data.GetChallengeClearData(SINGLE, 8));

		Result.ClickChallengeButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT));
		var select = UnityEngine.Object.FindObjectOfType<Scene_ChallengeSelect>();
		select.ClicRightArrowButton();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(new[] { false, false, true, false, false, false }, ClearMarks(Page(1)));
	}

	// Challebge_RotationSushi: stops on the turntable count; too few shots left to reach CLEAR_NUM fails.
	[Theory]
	[InlineData(1, true, true)]
	[InlineData(3, true, false)]
	public void RotationSushiClearsAfterEnoughStopsOnIt(int clearNum, bool stopOnIt, bool cleared)
	{
		// With CLEAR_NUM 1 the single stop on the turntable clears. With 3, that one stop is not
		// enough and the test expects failure instead.
		PutChallengeScene(0, (root, stage) => Wire(Child(root, "Sushi").AddComponent<Challebge_RotationSushi>(), "CLEAR_NUM", clearNum));
		StartChallenge();
		Shoot();
		Land(Eraser);
		// Two frames after landing pass before the turntable sees the stopped body.
		EngineLoop.Step(2);
		if (stopOnIt) StagePart<Challebge_RotationSushi>("Sushi").SendMessage("OnTriggerStay", Body(Eraser));
		EngineLoop.RunSeconds(4f);

		Assert.Equal(cleared, Stages.IsGameClear());
		Assert.Equal(!cleared, Stages.IsGameFailed());
	}

	// Challenge_Curling: the stone counts in the innermost ring it is in; enough points clear.
	[Theory]
	[InlineData("Inner", true)]
	[InlineData("Outer", false)]
	public void CurlingClearsWithEnoughRingPoints(string ringTouched, bool cleared)
	{
		PutChallengeScene(0, (root, stage) =>
		{
			var inner = Child(root, "Inner").AddComponent<Challenge_Curling>();
			var outer = Child(root, "Outer").AddComponent<Challenge_Curling>();
			// GET_POINT pairs with mCurlingCircle by index, so Inner is worth 3 and Outer 1,
			// against a CLEAR_POINT of 3. Touching Outer alone gives 1 and fails; touching both
			// counts Inner's 3 and clears.
			var main = Wire(Child(root, "Main").AddComponent<Challenge_Curling>(), "MAIN_PROCESSING", true, "CLEAR_POINT", 3);
			main.GET_POINT = new[] { 3, 1 };
			main.mCurlingCircle = new[] { inner, outer };
		});
		StartChallenge();
		ShootAndSettle(() =>
		{
			StagePart<Challenge_Curling>("Outer").SendMessage("OnTriggerStay", Body(Eraser));
			if (ringTouched == "Inner") StagePart<Challenge_Curling>("Inner").SendMessage("OnTriggerStay", Body(Eraser));
		});

		Assert.Equal(cleared, Stages.IsGameClear());
		Assert.Equal(cleared, ResultShows("mClearObject"));
	}

	// Challenge_AreaAndRotCheck: the stopped eraser inside the area clears when tilted within range of CHECK_ROT.
	[Fact]
	public void AreaAndRotCheckClearsWhenTheStoppedEraserIsTiltedWithinRange()
	{
		PutChallengeScene(0, (root, stage) =>
		{
			var area = Child(root, "Area").AddComponent<Challenge_AreaAndRotCheck>();
			area.CHECK_ROT_X = true;
			area.CHECK_ROT = new Vector3(30f, 0f, 0f);
			// Only X is checked: the eraser is set to 32 degrees, inside 30 plus or minus 5, after
			// it has stopped.
			area.CHECK_ROT_RANGE = new Vector3(5f, 0f, 0f);
		});
		StartChallenge();
		Shoot();
		Land(Eraser);
		EngineLoop.Step(2);
		Eraser.transform.eulerAngles = new Vector3(32f, 0f, 0f);
		StagePart<Challenge_AreaAndRotCheck>("Area").SendMessage("OnTriggerStay", Body(Eraser));
		Assert.True(Stages.IsGameClear());
	}

	[Fact]
	public void AllDeleteClearsWhenTheEraserStopsWithEveryMarkErased()
	{
		PutChallengeScene(0, (root, stage) =>
			Child(root, "AllDelete").AddComponent<Challenge_AllDelete>().mTarget = new[] { Child(root, "A").AddComponent<Challenge_DeleteObj>(), Child(root, "B").AddComponent<Challenge_DeleteObj>() });
		StartChallenge();
		Shoot();
		// A is touched during the shot and must be hidden after landing, but B remains, so no
		// clear yet. B touched later clears within one frame.
		StagePart<Challenge_DeleteObj>("A").SendMessage("OnTriggerStay", Body(Eraser));
		Land(Eraser);
		EngineLoop.Step(2);
		Assert.False(StagePart<Challenge_DeleteObj>("A").gameObject.activeSelf);
		Assert.False(Stages.IsGameClear());

		StagePart<Challenge_DeleteObj>("B").SendMessage("OnTriggerStay", Body(Eraser));
		EngineLoop.Step();
		Assert.True(Stages.IsGameClear());
	}

	[Fact]
	public void PauseStopsPlayAndTheScreenshotPreviewResumesItWhenClosed()
	{
		PutChallengeScene(0);
		Prefab("Challenge/UI/PauseAnchor");
		StartChallenge();
		// Escape opens the pause prefab and sets the game pause level. A shot while paused must
		// leave the stock at 0.
		EngineInput.PressKey(KeyCode.Escape);
		EngineLoop.Step(2);
		Assert.True(GameObject.Find("PauseAnchor(Clone)").activeSelf);
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Shoot();
		Assert.Equal(0, Players.GetStockNum(0));

		// Closing the screenshot preview must lift the pause: the next shot takes the stock to -1.
		UnityEngine.Object.FindObjectOfType<Scene_Challenge>().ClickScreenShotButton();
		EngineLoop.Step(3);
		Assert.True(Get<ScreenShotManager>().IsDialogFlg());
		Get<ScreenShotManager>().ClickCloseButton();
		Shoot();
		Assert.Equal(-1, Players.GetStockNum(0));
	}

	[Fact]
	public void SchoolSeriesOpensFromTheTitleItsLinksOpenTheStoreAndReturnLeadsToTheTitle()
	{
		var page = Prefab("Scene_SchoolSeries");
		Wire(page.AddComponent<Scene_SchoolSeries>(), "appPanel", new[] { Sprite(Child(page, "Panel0")), Sprite(Child(page, "Panel1")) }, "linesObj", Child(page, "Lines"));
		// The title handler runs on a dormant component, as in the challenge select test.
		Dormant<Scene_Title>().ClickSchoolSeriesButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES));

		var series = UnityEngine.Object.FindObjectOfType<Scene_SchoolSeries>();
		// SendMessage calls the handlers by name, whatever their access. The test checks the
		// logged OpenURL call, whose language part follows Application.systemLanguage.
		series.SendMessage("ClickRulerBattleBtnc");
		Assert.Equal("Application.OpenURL: market://details?id=jp.co.dravito.lormerio.rulerbattle&hl=jp", EngineLoop.Log.Last());
		Application.systemLanguage = SystemLanguage.English;
		try
		{
			series.SendMessage("ClickBaseBallOnDeskBtn");
			Assert.Equal("Application.OpenURL: market://details?id=jp.co.dravito.lormerio.baseballondesk&hl=en", EngineLoop.Log.Last());
		}
		finally { Application.systemLanguage = SystemLanguage.Japanese; }

		series.SendMessage("ClickReturnBtn");
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	// ---------------------------------------------------------------- rules
	[Fact]
	public void ClearFlagsAndBoughtAreasAreKeptPerModeAndCounted()
	{
		Challenge_Data.SetChallengeClearData(SINGLE, 0, true);
		// Clears are counted per mode: stages 0 and 40 give SINGLE a count of 2, and the co-op
		// clear counts only for co-op. Area 4 is unlocked for SINGLE and stays locked for battle.
		Challenge_Data.SetChallengeClearData(SINGLE, 40, true);
		Challenge_Data.SetChallengeClearData(Challenge_Data.ChallengeType.PARTY_MODE_COOP, 1, true);
		Challenge_Data.UnlockChallenge(SINGLE, 4);

		Assert.Equal(2, Challenge_Data.GetChallengeClearNum(SINGLE));
		Assert.Equal(1, Challenge_Data.GetChallengeClearNum(Challenge_Data.ChallengeType.PARTY_MODE_COOP));
		Assert.False(Challenge_Data.GetChallengeClearData(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE, 1));
		Assert.True(Challenge_Data.IsUnlockChallenge(SINGLE, 4));
		Assert.False(Challenge_Data.IsUnlockChallenge(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE, 4));

		// With stage 0 already set, clearing 1 to 5 completes area 0. IsAllClear follows the
		// current challenge type, so the same area reads false under co-op.
		for (int i = 1; i < Challenge_Data.CHALLENGE_ONESET_NUM; i++) Challenge_Data.SetChallengeClearData(SINGLE, i, true);
		Challenge_Data.SetChallengeType(SINGLE);
		Assert.True(Challenge_Data.IsAllClear(0));
		Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
		Assert.False(Challenge_Data.IsAllClear(0));
	}

	// A defence stage clears when the last shot settles with every target still up, and fails once one is lost.
	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void DefenceStageClearsOnlyWithEveryTargetKept(bool targetLost, bool cleared)
	{
		// The target is lost only in the failing case, by dropping it during the shot. One extra
		// second before the shot checks that no clear comes merely from waiting.
		PutChallengeScene(0, (root, stage) => Wire(stage, "mClearType", Challenge_Data.ClearType.TARGET_DEFENSE, "mObject", new[] { Target(root, "Target") }));
		StartChallenge();
		EngineLoop.RunSeconds(1f);
		Assert.False(Stages.IsGameClear());
		ShootAndSettle(() => { if (targetLost) StagePart<Challenge_Object>("Target").SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>()); });

		Assert.Equal(cleared, Stages.IsGameClear());
		Assert.Equal(!cleared, Stages.IsGameFailed());
	}

	// ---------------------------------------------------------------- party mode
	[Fact]
	public void PartySelectListsTheChosenModesStagesSwitchesModeReturnsAndOpensThePickedStage()
	{
		PutPartySelectScene();
		for (int area = 0; area < 2; area++)
			for (int no = 0; no < 2; no++) PutPartyStage(BATTLE, area, no, 2 + 2 * no);
		for (int no = 0; no < 2; no++) PutPartyStage(COOP, 0, no, 2 + no);
		Dormant<TitleModeSelect>().ClickPartyBattleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT));

		var select = UnityEngine.Object.FindObjectOfType<Scene_PartyModeSelect>();
		Assert.Equal(new[] { "2人用", "4人用" }, PartyButtons(select).Select(PlayNum));
		Assert.Equal("party_mode_vs", ((tk2dSpriteController)Field(select, "partyType")).TextureName);
		Assert.Equal("party_mode_coop", ((tk2dButtonController)Field(select, "typeChangeBtn")).TextureName);

		// Switching to co-op changes the stored type, the listed counts and the mode image.
		select.ClickTypeChangeButton();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(COOP, Challenge_Data.GetChallengeTye());
		Assert.Equal(new[] { "2人用", "3人用" }, PartyButtons(select).Select(PlayNum));
		Assert.Equal("party_mode_coop", ((tk2dSpriteController)Field(select, "partyType")).TextureName);

		select.ClickReturnButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));

		// Re-entered from the title, one page to the right, button 1 must select area 1, stage 1.
		Dormant<TitleModeSelect>().ClickPartyBattleButton();
		EngineLoop.RunSeconds(1f);
		select.ClickRightArrowButton();
		EngineLoop.RunSeconds(1f);
		PartyButtons(select)[1].ClickButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE));
		Assert.Equal(1, Challenge_Data.GetSelectChallengeAreaNo());
		Assert.Equal(1, Challenge_Data.GetSelectChallengeNo());
	}

	[Fact]
	public void PartyPlayPutsThePlayersOnTheirShuffledAnchorsAndTurnsFollowTheTurnOrder()
	{
		PutPartyChallenge(BATTLE, 4, (root, stage) => { stage.isRandomPlayerAnchor = true; stage.clearType = Challenge_Data.ClearType.TARGET_DROP_PB; });
		StartChallenge();
		var order = Stages.GetPlayerTurnOrder();
		// The turn order must be a permutation of 0 to 3.
		Assert.Equal(new[] { 0, 1, 2, 3 }, order.OrderBy(i => i));
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(Stages.GetPlayerAnchor(i).transform.position, Players.GetMyEraser(i).transform.position);
			// Each player stands on its own anchor, and the anchor at x = i holds player order[i].
			Assert.Equal(new Vector3(i, 0f, -2f), Players.GetMyEraser(order[i]).transform.position);
			// The reset anchor is the one the player was placed on.
			Assert.Equal(new[] { Stages.GetPlayerAnchor(i) }, (GameObject[])Field(Players.GetMyEraser(i), "mCreateAnchor"));
		}

		// Turns follow order, and each shot takes one from the shooter's stock: order[0] drops
		// from 0 to -1.
		Assert.Equal(order[0], Players.GetTurnNo());
		ShootAndSettle();
		Assert.Equal(order[1], Players.GetTurnNo());
		Assert.Equal(-1, Players.GetStockNum(order[0]));
		ShootAndSettle();
		Assert.Equal(order[2], Players.GetTurnNo());
	}

	// The co-op clear types: a target dropped, a target fallen over, a target touched, every enemy knocked off.
	[Theory]
	[InlineData(Challenge_Data.ClearType.TARGET_DROP)]
	[InlineData(Challenge_Data.ClearType.TARGET_FALL)]
	[InlineData(Challenge_Data.ClearType.CONTACT_CHECK)]
	[InlineData(Challenge_Data.ClearType.ENEMY_DROP)]
	public void CoopStageClearsByItsClearType(Challenge_Data.ClearType clearType)
	{
		PutPartyChallenge(COOP, 2, (root, stage) =>
		{
			stage.clearType = clearType;
			// Every kind of part is built on each stage. Only the one matching clearType is set
			// off below, and the clear is saved under co-op number 0.
			stage.objList.Add(Target(root, "Target"));
			var hit = Wire(Child(root, "Spot").AddComponent<Challenge_HitCheck>(), "IS_MOMENT", true);
			hit.tag = Challenge_Data.TAG_TARGET;
			stage.hitCheckList.Add(hit);
			var enemy = Child(root, "Enemy");
			enemy.AddComponent<Rigidbody>();
			var e = enemy.AddComponent<Challenge_Enemy>();
			e.mCrashWaveEffect = Particle(enemy, "Wave");
			e.mDeathEffect = Particle(enemy, "Death");
			e.mAfterEffect = Particle(enemy, "After");
			e.mTurnEffect = Particle(enemy, "Turn");
			Wire(Child(root, "Enemies").AddComponent<PartyMode_EnemyManager>(), "mEnemy", new[] { e });
		});
		StartChallenge();
		ShootAndSettle(() =>
		{
			var target = StagePart<Challenge_Object>("Target");
			if (clearType == Challenge_Data.ClearType.TARGET_DROP) target.SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>());
			if (clearType == Challenge_Data.ClearType.TARGET_FALL) target.transform.eulerAngles = new Vector3(90f, 0f, 0f);
			if (clearType == Challenge_Data.ClearType.CONTACT_CHECK) StagePart<Challenge_HitCheck>("Spot").SendMessage("OnTriggerEnter", Body(Eraser));
			if (clearType == Challenge_Data.ClearType.ENEMY_DROP) StagePart<Challenge_Enemy>("Enemy").SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>());
		});

		Assert.True(Stages.IsGameClear());
		Assert.True(ResultShows("mClearObject"));
		Assert.True(Challenge_Data.GetChallengeClearData(COOP, 0));
	}

	[Fact]
	public void CoopStageFailsWhenTheShotsLeftCannotReachTheGoal()
	{
		PutPartyChallenge(COOP, 2, (root, stage) =>
		{
			stage.clearType = Challenge_Data.ClearType.TARGET_DROP;
			stage.objList.Add(Target(root, "Target"));
			// Two targets are needed and two shots are in stock, with failure on too few shots
			// enabled, and no target is ever dropped. The test expects no failure after the first
			// two settled shots and failure after the third.
			stage.clearNeedNum = 2;
			stage.stockNum = 2;
			stage.isFailureStockNotEnough = true;
		});
		StartChallenge();
		ShootAndSettle();
		Assert.False(Stages.IsGameFailed());
		ShootAndSettle();
		Assert.False(Stages.IsGameFailed());
		ShootAndSettle();
		Assert.True(Stages.IsGameFailed());
		Assert.True(ResultShows("mFailedObject"));
	}

	// A battle (_PB) credits the target to the player whose turn it is; the result ranks both and closes.
	[Fact]
	public void BattleCreditsTheShooterRanksThePlayersAndTheRankingClosesToTheResult()
	{
		PutPartyChallenge(BATTLE, 2, (root, stage) =>
		{
			stage.clearType = Challenge_Data.ClearType.TARGET_DROP_PB;
			stage.objList.Add(Target(root, "Target0"));
			stage.objList.Add(Target(root, "Target1"));
		});
		StartChallenge();
		// Player 0's shot drops nothing. Player 1 then drops Target1, so the rank is 1 before 0.
		ShootAndSettle();
		Assert.False(Stages.IsGameClear());
		ShootAndSettle(() => StagePart<Challenge_Object>("Target1").SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>()));

		Assert.Equal(new[] { 1, 0 }, Stages.GetPlayerRank());
		var ranking = UnityEngine.Object.FindObjectOfType<PartyBattle_Result>();
		Assert.True(ranking.IsInProduction());
		// Two players use index 0 of playerNo, whose sprites show player 1 first; the ranking must
		// close within four seconds.
		var shown = ((PartyBattle_Result.SpriteList[])Field(ranking, "playerNo"))[0].sprite;
		Assert.Equal(new[] { "rp_player_1", "rp_player_0" }, shown.Select(t => t.TextureName));
		EngineLoop.RunSeconds(4f);
		Assert.False(ranking.IsInProduction());
		Assert.True(ResultShows("mClearObject"));
	}

	// Battle royal: no stock is used; the last one standing wins and the first to fall is last.
	[Fact]
	public void BattleRoyalRanksByDropOrderAndTheFourPlayerRankingCloses()
	{
		PutPartyChallenge(BATTLE, 4, (root, stage) => stage.clearType = Challenge_Data.ClearType.BATTLE_ROYAL);
		StartChallenge();
		Shoot();
		// The shot leaves the stock at 0 in battle royal.
		Assert.Equal(0, Players.GetStockNum(0));
		// Knocked off in the order 2, 3, 1 with 0 left standing, the expected rank is 0, 1, 3, 2.
		// The four-player ranking closes within seven seconds.
		foreach (int knockedOff in new[] { 2, 3, 1 })
		{
			Players.GetMyEraser(knockedOff).SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>());
			EngineLoop.Step();
		}
		Land(Eraser);
		EngineLoop.RunSeconds(2f);

		Assert.True(Stages.IsGameClear());
		Assert.Equal(new[] { 0, 1, 3, 2 }, Stages.GetPlayerRank());
		var ranking = UnityEngine.Object.FindObjectOfType<PartyBattle_Result>();
		Assert.True(ranking.IsInProduction());
		EngineLoop.RunSeconds(7f);
		Assert.False(ranking.IsInProduction());
		Assert.True(ResultShows("mClearObject"));
	}

	// Stage_PointHitCheck: a point for each spot hit in a player's turn; the most points ranks first.
	[Fact]
	public void PointStageRanksTheMostPointsFirst()
	{
		PutPartyChallenge(BATTLE, 2, (root, stage) =>
			Wire(Child(root, "Points").AddComponent<Stage_PointHitCheck>(), "hitCheckArea",
				new[] { "A", "B" }.Select(n => Wire(Child(root, n).AddComponent<Challenge_HitCheck>(), "IS_MOMENT", true)).ToArray()));
		StartChallenge();
		// Player 0 hits A for one point and player 1 hits A and B for two, so player 1 ranks
		// first.
		ShootAndSettle(() => StagePart<Challenge_HitCheck>("A").SendMessage("OnTriggerEnter", Body(Eraser)));
		Assert.False(Stages.IsGameClear());
		ShootAndSettle(() =>
		{
			StagePart<Challenge_HitCheck>("A").SendMessage("OnTriggerEnter", Body(Eraser));
			StagePart<Challenge_HitCheck>("B").SendMessage("OnTriggerEnter", Body(Eraser));
		});

		Assert.True(Stages.IsGameClear());
		Assert.Equal(new[] { 1, 0 }, Stages.GetPlayerRank());
	}

	// Stage_EraserRace: only an eraser that passed the checkpoint can finish; finishing ranks it.
	[Fact]
	public void RaceStageRanksTheFinishersAfterTheCheckpoint()
	{
		PutPartyChallenge(BATTLE, 2, (root, stage) =>
		{
			stage.clearType = Challenge_Data.ClearType.TARGET_DROP_PB;
			var goal = Wire(Child(root, "Goal").AddComponent<Stage_EraserRace>(), "IS_GOAL_AREA", true);
			Wire(Child(root, "Checkpoint").AddComponent<Stage_EraserRace>(), "goalArea", goal);
		});
		StartChallenge();
		// Player 0 enters the goal without the checkpoint and is not marked clear. Player 1 passes
		// the checkpoint and then the goal, and the clear follows.
		ShootAndSettle(() => StagePart<Stage_EraserRace>("Goal").SendMessage("OnTriggerEnter", Body(Eraser)));
		Assert.False(Players.GetMyEraser(0).IsClear());
		ShootAndSettle(() =>
		{
			StagePart<Stage_EraserRace>("Checkpoint").SendMessage("OnTriggerEnter", Body(Eraser));
			StagePart<Stage_EraserRace>("Goal").SendMessage("OnTriggerEnter", Body(Eraser));
		});

		Assert.True(Players.GetMyEraser(1).IsClear());
		Assert.True(Stages.IsGameClear());
		Assert.Equal(new[] { 1, 0 }, Stages.GetPlayerRank());
	}

	// Stage_SoccerFour: an own goal ends the match at once, the others ranked in order and the scorer last.
	[Fact]
	public void SoccerFourOwnGoalRanksEveryPlayerWithTheScorerLast()
	{
		PutPartyChallenge(BATTLE, 4, (root, stage) =>
			Wire(Child(root, "Soccer").AddComponent<Stage_SoccerFour>(), "soccerBall", Target(root, "Ball"),
				"goalCheck", Enumerable.Range(0, 4).Select(i => Wire(Child(root, "Goal" + i).AddComponent<Challenge_HitCheck>(), "IS_MOMENT", true)).ToArray(),
				"goalNumText", Enumerable.Range(0, 4).Select(i => Child(root, "Score" + i).AddComponent<TextMesh>()).ToArray(),
				"goalLid", Enumerable.Range(0, 4).Select(i => Child(root, "Lid" + i)).ToArray()));
		StartChallenge();
		ShootAndSettle();
		ShootAndSettle();
		Assert.False(Stages.IsGameClear());
		// Two shots pass without a goal. The ball enters Goal2 on the third, and the expected rank
		// puts player 2 last behind 0, 1 and 3 in order.
		ShootAndSettle(() => StagePart<Challenge_HitCheck>("Goal2").SendMessage("OnTriggerEnter", Body(Eraser)));

		Assert.True(Stages.IsGameClear());
		Assert.Equal(new[] { 0, 1, 3, 2 }, Stages.GetPlayerRank());
	}

	// Three players get the ranked reveal of their own layout, not an empty ranking that closes at once.
	[Fact]
	public void BattleRoyalWithThreePlayersShowsTheThreePlayerRanking()
	{
		PutPartyChallenge(BATTLE, 3, (root, stage) => stage.clearType = Challenge_Data.ClearType.BATTLE_ROYAL);
		StartChallenge();
		Shoot();
		// Knocked off in the order 2, 1 with 0 standing, the rank is 0, 1, 2. resultAnchor[1], the
		// three-player layout, must be active while the ranking runs.
		foreach (int knockedOff in new[] { 2, 1 })
		{
			Players.GetMyEraser(knockedOff).SendMessage("OnTriggerEnter", Goal().GetComponent<Collider>());
			EngineLoop.Step();
		}
		Land(Eraser);
		EngineLoop.RunSeconds(2f);

		Assert.Equal(new[] { 0, 1, 2 }, Stages.GetPlayerRank());
		var ranking = UnityEngine.Object.FindObjectOfType<PartyBattle_Result>();
		Assert.True(ranking.IsInProduction());
		Assert.True(((GameObject[])Field(ranking, "resultAnchor"))[1].activeSelf);
		EngineLoop.RunSeconds(7f);
		Assert.False(ranking.IsInProduction());
		Assert.True(ResultShows("mClearObject"));
	}
}
