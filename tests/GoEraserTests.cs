using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Time-attack mode (issue 13): the course, the run, the result and its ranking through the scene's own code.
// The engine moves nothing by itself: where the physics would carry the character, a test sets its position,
// stops it or sends the trigger it would hit.
public class GoEraserTests : IDisposable
{
	public GoEraserTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	// Every job runs through without an exception in the game's code.
	public void Dispose()
	{
		string e = EngineLoop.Log.FirstOrDefault(l => l.StartsWith("Exception"));
		Assert.True(e == null, e);
	}

	static SceneManager Scenes { get { return SingletonCustom<SceneManager>.Instance; } }
	static GoEraserPlayerManager Player { get { return SingletonCustom<GoEraserPlayerManager>.Instance; } }
	static Tk2dDialogManager Dialog { get { return SingletonCustom<Tk2dDialogManager>.Instance; } }
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	static T Get<T>(object owner, string field) { return OnlineTests.Get<T>(owner, field); }

	static readonly Func<Type, bool> Own = t => t.Name.StartsWith("GoEraser") || t.Name.StartsWith("Ranking") || t == typeof(Scene_GoEraser)
		|| t == typeof(OnlineAccessDialog) || t == typeof(EraserKunScript) || typeof(tk2dSpriteController).IsAssignableFrom(t);

	static T Prefab<T>(string path) where T : Component
	{
		var c = OnlineTests.Prefab(path).AddComponent<T>();
		SceneWire.Wire(c.gameObject, 2, Own, t => false, c);
		return c;
	}

	static GameObject Effect(string path) { return Prefab<ParticleSystem>(path).gameObject; }

	// The boot scene, the mode's prefabs and its scene, entered from the title as the mode menu does.
	static Scene_GoEraser Enter()
	{
		if (Scenes == null)
		{
			BootScene.Build();
			// The drag lengths of the flick are in UI pixels.
			SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.orthographicSize = Screen.height / 2f;
			PutPrefabs();
			EngineLoop.Step(60);
		}
		Scenes.NextScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE);
		EngineLoop.RunSeconds(1f);
		return Find<Scene_GoEraser>();
	}

	static void PutPrefabs()
	{
		// Three stage groups of 70 units, the last with the goal's camera point.
		for (int i = 0; i < 3; i++)
		{
			var stage = Prefab<GoEraserStageObject>("StageGroup_" + i);
			Get<Transform>(stage, "endAnchor").localPosition = new Vector3(0f, 0f, 70f);
			if (i < 2) BootScene.Set(stage, "clearCameraAnchor", null);
			else Get<Transform>(stage, "clearCameraAnchor").localPosition = new Vector3(0f, 3f, 60f);
		}
		var kun = Prefab<EraserKunScript>("Keshigomu-kun");
		kun.tag = "Keshigomu-kun";
		kun.gameObject.AddComponent<Rigidbody>();
		Effect("DeathEffect");
		Effect("GoEraserAfterEffect");

		var start = Prefab<GoEraserStart>("GoEraserStartDirection");
		start.mStartText = Enumerable.Range(0, 5).Select(i => BootScene.Sprite(BootScene.Child(start.gameObject, "Text" + i))).ToArray();
		foreach (var t in start.mStartText) t.gameObject.AddComponent<Rigidbody>();
		start.mStartEraser = BootScene.Sprite(BootScene.Child(start.gameObject, "Eraser"));

		var result = Prefab<GoEraserResultManager>("GoEraserResult");
		BootScene.Child(Get<GameObject>(result, "clearRewardDialog"), "Object");
		Prefab<GoEraserPauseMenuManager>("PauseGoEraser");

		var ranking = Prefab<GoEraserRanking>("GoEraserRanking");
		var list = Get<Ranking_ItemManager>(ranking, "mItemManager");
		BootScene.Set(list, "rankObj", Get<GameObject>(ranking, "rankObject"));
		BootScene.Set(list, "accessDialog", Get<OnlineAccessDialog>(ranking, "accessDialog"));
		BootScene.Set(list, "crownSprite", new[] { new Sprite { name = "gold" }, new Sprite { name = "silver" }, new Sprite { name = "bronze" } });
		BootScene.Set(list, "mMyRankBandTex", new[] { new Sprite { name = "band" } });
		list.gameObject.AddComponent<RectTransform>();
		var scroll = Get<InfiniteScroll>(list, "mInfiniteScroll");
		UnityEngine.Object.DestroyImmediate(scroll);
		scroll = list.GetComponent<InfiniteScroll>();
		BootScene.Set(list, "mInfiniteScroll", scroll);
		scroll.enabled = false;
		var row = BootScene.Child(list.gameObject, "Row");
		SceneWire.Wire(row.AddComponent<Ranking_Item>().gameObject, 2, Own, t => false);
		scroll.itemBase = row.AddComponent<RectTransform>();

		// The mode's scene: the play manager, the course and its moving floor share the stage camera.
		var root = OnlineTests.Prefab("Scene_GoEraser");
		var scene = root.AddComponent<Scene_GoEraser>();
		var camera = BootScene.Child(root, "StageCamera").AddComponent<Camera>();
		var parts = new Component[] { scene, camera, BootScene.Child(root, "Player").AddComponent<GoEraserPlayerManager>(),
			BootScene.Child(root, "Stage").AddComponent<GoEraserStageManager>(), BootScene.Child(root, "Floor").AddComponent<GoEraserFloorManager>() };
		BootScene.Set(parts[3], "debugStagePrefab", new GoEraserStageObject[0]);
		SceneWire.Wire(root, 2, Own, t => false, parts);
		BootScene.Set(parts[3], "STAGE_PREFAB_NUM", 3);
		var player = (GoEraserPlayerManager)parts[2];
		var screen = BootScene.Child(root, "Screen");
		screen.SetActive(false);
		player.screenManager = screen.AddComponent<MainScreenManager>();
		var fireworks = OnlineTests.Prefab("FireWorks");
		fireworks.AddComponent<FireWorksManager>().mFireWorkPref = OnlineTests.Prefab("FireWork");
		BootScene.Set(player, "clearFireWorksEffect", fireworks.GetComponent<FireWorksManager>());
	}

	static EraserKunScript Kun { get { return Player.GetEraser(0); } }

	// A drag down the screen by `length` pixels and its release: a flick forwards.
	static void Flick(float length)
	{
		var centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		EngineInput.Press(centre);
		EngineLoop.Step();
		EngineInput.Move(centre - new Vector3(0f, length, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	static void Tap()
	{
		EngineInput.Press(new Vector3(Screen.width / 2f, 300f, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	// What the course's triggers send when the character reaches them.
	static void Hit(string tag)
	{
		var trigger = new GameObject(tag);
		trigger.tag = tag;
		Kun.SendMessage("OnTriggerEnter", trigger.AddComponent<Collider>());
		EngineLoop.Step();
	}

	[Fact]
	public void TheCourseIsBuiltTheIntroPlaysAndTheClockStartsOnTheFirstFlick()
	{
		var scene = Enter();
		var stages = Find<GoEraserStageManager>().GetComponentsInChildren<GoEraserStageObject>();
		Assert.Equal(new[] { "StageGroup_0", "StageGroup_1", "StageGroup_2" }, stages.Select(s => s.name.Replace("(Clone)", "")).ToArray());
		Assert.Equal(stages[0].GetEndAnchor().position.z, stages[1].GetStartAnchor().position.z, 3);
		Assert.Equal(stages[1].GetEndAnchor().position.z, stages[2].GetStartAnchor().position.z, 3);
		Assert.NotNull(Kun);
		Assert.Equal("2000cm", Get<TextMesh>(Player, "nowDistanceText").text);

		EngineLoop.RunSeconds(3f);
		Assert.True(Find<GoEraserStart>().IsGameStart() && Player.GetGameStartFlg() && Kun.IsStandby());
		Assert.False(Get<bool>(scene, "isStartStopwatch"));

		// A drag of 100 pixels sends it forwards at 100² × 0.00045 and starts the clock.
		Flick(100f);
		Assert.Equal(4.5f, Kun.rigidbody.velocity.z, 3);
		Assert.True(Get<bool>(scene, "isStartStopwatch") && Kun.IsStopCheck());
	}

	// The run from the start (its intro over) to the first flick, as the player would play it.
	static Scene_GoEraser Run()
	{
		var scene = Enter();
		EngineLoop.RunSeconds(5f);
		Flick(100f);
		return scene;
	}

	[Fact]
	public void ATapJumpsOncePerFlickTheDistanceLeftShowsAndTheGoalKeepsTheBestAndUnlocksItsEraser()
	{
		var scene = Run();
		Tap();
		Assert.Equal(0.7f, Kun.rigidbody.velocity.y, 3);
		Tap();
		Assert.Equal(0.7f, Kun.rigidbody.velocity.y, 3);

		// 50 units on of the start: 500 cm of the 2000 are behind.
		Kun.transform.position += new Vector3(0f, 0f, 50f);
		EngineLoop.Step();
		Assert.Equal("1500cm", Get<TextMesh>(Player, "nowDistanceText").text);

		Hit("Goal");
		EngineLoop.Step();
		Assert.True(Player.IsGoal() && Player.GetGameEndFlg());
		Assert.True(GameSaveData.IsEraserUnlock(154, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		// The camera moves to the goal section's clear point.
		EngineLoop.RunSeconds(1f);
		var goal = Find<GoEraserStageManager>().GetGoalStage();
		Assert.Equal(Get<Transform>(goal, "clearCameraAnchor").position, Get<Camera>(Player, "stageCamera").transform.position);
		// A tap during the celebration brings the result; not signed up, the new best waits to be sent.
		Tap();
		EngineLoop.RunSeconds(1f);
		Assert.True(GameSaveData.GetGoEraserBestTime() < 60 && Scene_GoEraser.isNewRecord);
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
		Assert.NotNull(Find<GoEraserResultManager>());
	}

	[Fact]
	public void AFallOffersOneContinueAndWithNoVideoReadyTheRunEnds()
	{
		var scene = Run();
		Hit("GoalCheck");
		EngineLoop.RunSeconds(2f);
		Assert.True(Player.GetGameEndFlg() && !Player.IsGoal());
		Assert.True(Dialog.IsOpenDialog());
		// "Yes": no video is ready, so the game says so and closing that goes on to the result.
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		Assert.True(Dialog.IsOpenDialog());
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		var result = Find<GoEraserResultManager>();
		Assert.Equal("00:00.00", Get<TextMesh>(result, "bestTimeText").text);
		Assert.False(Get<GameObject>(result, "getPointObj").activeSelf);
	}

	[Fact]
	public void TheResultGivesPointsForANewRecordTheClearRewardOnceAndItsButtonsLeadOn()
	{
		GameSaveData.SetGoEraserBestTime(75.5);
		Run();
		Hit("Goal");
		Tap();
		EngineLoop.RunSeconds(1f);
		var result = Find<GoEraserResultManager>();
		Assert.Equal(("300P", 300), (Get<TextMesh>(result, "getPointText").text, GameSaveData.GetEraserPoint()));
		Assert.Equal(Get<TextMesh>(result, "nowTimeText").text, Get<TextMesh>(result, "bestTimeText").text);
		Assert.True(Get<GameObject>(result, "clearRewardDialog").activeSelf);
		result.ClickRewardCloseButton();

		result.ClickLineButton();
		Assert.Contains(EngineLoop.Log, l => l.StartsWith("Application.OpenURL: http://line.naver.jp/"));
		result.ClickGoEraserRankingButton();
		Assert.NotNull(Find<GoEraserRanking>());
		EngineLoop.RunSeconds(1f);
		Find<GoEraserRanking>().ClickCloseButton();
		EngineLoop.Step();

		// A retry that is no faster: no points, and the clear reward is not given again.
		GameSaveData.SetGoEraserBestTime(0);
		result.ClickRetryButton();
		EngineLoop.RunSeconds(1f);
		EngineLoop.RunSeconds(3f);
		Flick(100f);
		Hit("Goal");
		Tap();
		EngineLoop.RunSeconds(1f);
		result = Find<GoEraserResultManager>();
		Assert.Equal(("0P", 300), (Get<TextMesh>(result, "getPointText").text, GameSaveData.GetEraserPoint()));
		Assert.False(Get<GameObject>(result, "clearRewardDialog").activeSelf);
		result.ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(SceneManager.SCENE_TYPE.TITLE, Scenes.GetNowScene());
	}

	static void Time(string name, string record)
	{
		var rec = new NiftyRecord();
		rec["userId"] = OnlineTests.User(name); rec["userName"] = name; rec["record"] = record;
		NiftyBackend.Save("GoEraserRanking", rec);
	}

	static string[] Rows(GoEraserRanking ranking)
	{
		return ranking.GetComponentsInChildren<Ranking_Item>().Where(r => r.name != "Row")
			.Select(r => (Get<Image>(r, "mCrown").gameObject.activeSelf ? Get<Image>(r, "mCrown").sprite.name : Get<Text>(r, "mRank").text) + " " + Get<Text>(r, "mScore").text).ToArray();
	}

	[Fact]
	public void ASignedUpPlayersNewBestIsSentAtTheResult()
	{
		string me = OnlineTests.User("けし太", mine: true);
		Run();
		Hit("Goal");
		Tap();
		EngineLoop.RunSeconds(1f);
		Assert.True(Dialog.IsOpenDialog());
		var sent = NiftyBackend.Query("GoEraserRanking").WhereEqual("userId", me).Find().Single();
		Assert.Equal(("けし太", new DateTime(0).AddSeconds(GameSaveData.GetGoEraserBestTime()).ToString("mm:ss.ff")), (sent.Get<string>("userName"), sent.Get<string>("record")));
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		Assert.NotNull(Find<GoEraserResultManager>());
	}

	[Fact]
	public void TheRankingListsTheFastestFirstWithCrownsAndSendsAPendingBestOnceSignedUp()
	{
		Time("a", "00:50.00");
		Time("b", "01:00.00");
		Time("c", "01:30.00");
		Time("d", "02:00.00");
		Run();
		Hit("Goal");
		Tap();
		EngineLoop.RunSeconds(1f);
		var result = Find<GoEraserResultManager>();

		// Not signed up: the best stays unsent and the player is out of the ranking.
		result.ClickGoEraserRankingButton();
		EngineLoop.RunSeconds(1f);
		var ranking = Find<GoEraserRanking>();
		Assert.Equal(new[] { "gold a", "silver b", "bronze c", "4 d" }, Rows(ranking));
		Assert.Equal("あなたの順位：ランク外", Get<Text>(Get<Ranking_ItemManager>(ranking, "mItemManager"), "myRankText").text);
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
		ranking.ClickCloseButton();
		EngineLoop.Step();

		// Signed up since: opening the ranking sends the pending best first.
		OnlineTests.User("けし太", mine: true);
		result.ClickGoEraserRankingButton();
		EngineLoop.RunSeconds(1f);
		ranking = Find<GoEraserRanking>();
		Assert.Equal(new[] { "gold けし太", "silver a", "bronze b", "4 c", "5 d" }, Rows(ranking));
		Assert.Equal("あなたの順位：1位", Get<Text>(Get<Ranking_ItemManager>(ranking, "mItemManager"), "myRankText").text);
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT"));
	}

	[Fact]
	public void TheRankingNameEntryRefusesAnEmptyOrSpacesOnlyName()
	{
		BootScene.Build();
		EngineLoop.Step(60);
		var entry = Prefab<RankingEntryManager>("RankingEntry");
		entry = (RankingEntryManager)UnityEngine.Object.Instantiate(entry);
		bool closed = false;
		entry.OpenDialog(() => closed = true, RankingEntryManager.DIALOG_TYPE.USER_NAME);
		foreach (string name in new[] { "", " 　 " })
		{
			Get<Text>(entry, "mUserNameInput").text = name;
			EngineLoop.Step();
			entry.SendMessage("ClickOkButton");
			Assert.True(Dialog.IsOpenDialog());
			Dialog.ClickButton(0);
			EngineLoop.RunSeconds(1f);
		}
		Get<Text>(entry, "mUserNameInput").text = "けし太";
		EngineLoop.Step();
		entry.SendMessage("ClickOkButton");
		EngineLoop.RunSeconds(1f);
		Assert.Equal("けし太", GameSaveData.GetKeshigomukunUserName());
		Assert.True(closed && !entry.IsShow());
	}

	[Fact]
	public void ThePauseMenuStopsTheClockAndResumesItAndLeadsToHelpSoundTitleAndRetry()
	{
		var scene = Run();
		var watch = Get<System.Diagnostics.Stopwatch>(Get<StopWatchWithOffset>(scene, "stopWatch"), "_stopwatch");
		scene.ClickMenuButton();
		EngineLoop.Step();
		var menu = Find<GoEraserPauseMenuManager>();
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME) && !watch.IsRunning);

		menu.ClickHelpButton();
		Assert.True(SingletonCustom<Scene_Help>.Instance.mHelpObj.activeSelf);
		SingletonCustom<Scene_Help>.Instance.ClickCloseButton();
		menu.ClickSoundButton();
		Assert.False(SingletonCustom<AudioManager>.Instance.GetSeFlg() || SingletonCustom<AudioManager>.Instance.GetBgmFlg());
		Assert.Equal("btn_sound_off", menu.mSoundButton.TextureName);
		menu.ClickSoundButton();

		menu.ClickResumeButton();
		Assert.True(!StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME) && watch.IsRunning && !menu.gameObject.activeSelf);

		scene.ClickMenuButton();
		menu.ClickRetryButton();
		EngineLoop.RunSeconds(1f);
		Assert.NotEqual(scene, Find<Scene_GoEraser>());
		Assert.Equal(SceneManager.SCENE_TYPE.GO_ERASER_MODE, Scenes.GetNowScene());
		EngineLoop.RunSeconds(3f);
		Find<Scene_GoEraser>().ClickMenuButton();
		Find<GoEraserPauseMenuManager>().ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(SceneManager.SCENE_TYPE.TITLE, Scenes.GetNowScene());
	}

	[Fact]
	public void TheTwoFloorTilesLeapfrogUnderTheCharacter()
	{
		Run();
		var floor = Get<Transform[]>(Find<GoEraserFloorManager>(), "floorObj");
		float start = floor[0].position.z;
		foreach (float z in new[] { 30f, 100f, 180f, 250f })
		{
			Kun.transform.position = new Vector3(0f, 0f, start + z);
			EngineLoop.Step();
		}
		// Past the middle of each tile the other one goes 140 ahead: 0 → 140 → 280.
		Assert.Equal(new[] { start + 280f, start + 140f }, floor.Select(f => f.position.z).ToArray());
	}
}
