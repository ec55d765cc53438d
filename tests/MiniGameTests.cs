using System;
using UnityEngine;
using Xunit;

// The once-a-day home-run challenge: the mini-game scene as its prefab holds it, entered from the boot scene.
public class MiniGameTests
{
	readonly SceneManager mScene;
	GameObject mStage;

	public MiniGameTests()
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
	static GameObject Asset(string name)
	{
		var go = new GameObject(name);
		EngineLoop.PutResource("Test/" + name, go);
		return go;
	}

	static Scene_MiniGame Game { get { return UnityEngine.Object.FindObjectOfType<Scene_MiniGame>(); } }
	static MiniGame_MiniGameManager Manager { get { return SingletonCustom<MiniGame_MiniGameManager>.Instance; } }
	static MiniGame_PlayerManager Players { get { return SingletonCustom<MiniGame_PlayerManager>.Instance; } }
	static MiniGame_MiniGame Stage { get { return Manager.GetMiniGame(); } }
	static MiniGame_Player Eraser { get { return Players.GetMyEraser(); } }
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>The prefabs the scene's inspector fields point to: a stage, the eraser, and the scene itself.</summary>
	void BuildScene()
	{
		var eraser = Asset("MiniGameEraser01");
		eraser.AddComponent<Rigidbody>();
		eraser.AddComponent<Collider>();
		var player = eraser.AddComponent<MiniGame_Player>();
		player.mCrashWaveEffect = Add<ParticleSystem>(eraser, "CrashWave");
		player.mDeathEffect = Add<ParticleSystem>(eraser, "Death");
		player.mApperEffect = Add<ParticleSystem>(eraser, "Apper");
		player.mAfterEffect = Add<ParticleSystem>(eraser, "After");
		player.mTurnEffect = Add<ParticleSystem>(eraser, "Turn");

		mStage = Asset("Stage");
		var stage = mStage.AddComponent<MiniGame_MiniGame>();
		stage.mPlayerAnchor = Child(mStage, "PlayerAnchor");
		stage.mTarget = new MiniGame_Object[0];
		stage.mObject = new MiniGame_Object[0];
		var check = Child(mStage, "CheckAnchor");
		check.transform.position = new Vector3(0f, 0f, 5f);
		BootScene.Set(stage, "mCheckAnchor", check.transform);
		var zone = Add<Collider>(mStage, "HomeRunZone");
		zone.isTrigger = true;
		zone.transform.position = new Vector3(0f, 0f, 20f);
		BootScene.Set(zone.gameObject.AddComponent<PointCheck_HomerunEraser>(), "POINT_NUM", 2);

		var result = Add<Result_HomerunEraser>(mStage, "Result");
		GameObject Mark(string n) { var go = Child(result.gameObject, n); go.SetActive(false); return go; }
		result.HomeRun = Mark("HomeRun"); result.ThreeBase = Mark("ThreeBase"); result.TwoBase = Mark("TwoBase");
		result.Hit = Mark("Hit"); result.Out = Mark("Out"); result.DoublePlay = Mark("DoublePlay");
		result.PointText = Add<TextMesh>(result.gameObject, "PointText");
		result.miniGamePoint = Add<MiniGame_Point>(result.gameObject, "HavePoint");
		result.miniGamePoint.pointText = result.miniGamePoint.gameObject.AddComponent<TextMesh>();
		BootScene.Set(stage, "mResultObj", result);

		var root = new GameObject("Scene_MiniGame");
		EngineLoop.PutResource("Scene_MiniGame", root);
		var camera = Add<Camera>(root, "Camera3D");
		camera.transform.localPosition = new Vector3(0f, 1f, -10f);

		var manager = Add<MiniGame_MiniGameManager>(root, "MiniGameManager");
		manager.mStagePref = new MiniGame_MiniGame[MiniGame_Data.mMiniGameData.Length];
		Array.Fill(manager.mStagePref, stage);
		manager.mPlayerPref = new MiniGame_Player[15];
		Array.Fill(manager.mPlayerPref, player);
		BootScene.Set(manager, "mResultAnchor", Child(root, "ResultAnchor").transform);

		var players = root.AddComponent<MiniGame_PlayerManager>();
		players.mStockObj = new[] { Child(root, "Stock0"), Child(root, "Stock1") };
		players.mPuckArrow = BootScene.Sprite(Child(root, "Arrow"));

		var start = Add<MiniGame_Start>(root, "StartDirection");
		var letter = BootScene.Sprite(Child(start.gameObject, "S"));
		letter.gameObject.AddComponent<Rigidbody>();
		start.mStartText = new[] { letter };
		start.mStartEraser = BootScene.Sprite(Child(start.gameObject, "Eraser"));

		var homerun = Add<MiniGame_HomerunEraser>(root, "HomerunEraser");
		homerun.mLastPlay = Add<TextMesh>(root, "LastPlay");
		homerun.mCamera3D = camera;
		homerun.EraserPos = Child(root, "EraserPos");
		homerun.hitCheck = Child(root, "HitCheck");

		var dialog = Add<MiniGame_Dialog>(root, "FailedDialog");
		var dialogObj = Child(dialog.gameObject, "Dialog");
		BootScene.Set(dialog, "dialog", dialogObj);
		BootScene.Set(dialog, "frame", Child(dialogObj, "Frame"));
		dialogObj.SetActive(false);

		var pause = Child(root, "Pause");
		var sound = Child(pause, "Sound");
		sound.AddComponent<tk2dSprite>();
		pause.AddComponent<MiniGame_Pause>().mSoundButton = sound.AddComponent<tk2dButtonController>();
		pause.SetActive(false);

		var game = root.AddComponent<Scene_MiniGame>();
		game.m3DCamera = camera;
		game.mPauseObject = pause;
		game.mStartDirection = start;
		game.mScreenShotButton = Child(root, "ScreenShotButton");
		game.mHomerunTitleDialog = Child(root, "HelpDialog");
		game.mHomerunTimeDialog = Child(root, "TimeDialog");
		game.mHomerunEraser = homerun;
		game.mMiniGameDialog = dialog;
	}

	/// <summary>A stage object (target or other) with its body, as the stage prefab holds it.</summary>
	MiniGame_Object StageObject(string name, bool fallNg = false, bool dropNg = false)
	{
		var go = Child(mStage, name);
		go.AddComponent<Rigidbody>();
		var obj = go.AddComponent<MiniGame_Object>();
		BootScene.Set(obj, "FALL_NG_FLG", fallNg);
		BootScene.Set(obj, "FALL_CHECK_ROT", new Vector3(30f, 30f, 30f));
		obj.DROP_NG_FLG = dropNg;
		return obj;
	}

	static void Hit(Component target, string tag)
	{
		var other = new GameObject(tag).AddComponent<Collider>();
		other.tag = tag;
		target.SendMessage("OnCollisionEnter", new Collision(other, new ContactPoint()));
	}

	void Enter(int selectNo = 0)
	{
		Scene_MiniGame.SetSelectMiniGameNo(selectNo);
		mScene.NextScene(SceneManager.SCENE_TYPE.MINI_GAME);
		EngineLoop.RunSeconds(1.5f);
	}

	void Play()
	{
		Enter();
		Game.ClickHelpOK();
		EngineLoop.RunSeconds(2f);
	}

	/// <summary>A drag on the screen from (x, y) by (dx, dy) pixels, released where it ends.</summary>
	static void Drag(float x, float y, float dx, float dy)
	{
		EngineInput.Press(new Vector3(x, y, 0f));
		EngineLoop.Step();
		EngineInput.Move(new Vector3(x + dx, y + dy, 0f));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	static Result_HomerunEraser Result { get { return Stage.transform.Find("Result").GetComponent<Result_HomerunEraser>(); } }

	[Fact]
	public void EnterPlaysOncePerServerDay()
	{
		Enter();
		Assert.True(Game.mHomerunTitleDialog.activeSelf);
		Assert.Equal("MiniGameEraser01(Clone)", Eraser.name);
		Assert.Equal(Stage.mPlayerAnchor.transform.position, Eraser.transform.position);

		// Not yet played on the server's day: the day is recorded and the start direction leads to play.
		Game.ClickHelpOK();
		EngineLoop.RunSeconds(2f);
		DateTime day = NiftyBackend.Now;
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_MINI_GAME_" + day.ToString("yyyy/MM/dd")));
		Assert.True(Players.GetGameStartFlg());

		// The same day again: the "already played" dialog with the last play date, and no play.
		mScene.NextScene(SceneManager.SCENE_TYPE.TITLE);
		EngineLoop.RunSeconds(1.5f);
		Enter();
		Game.ClickHelpOK();
		EngineLoop.RunSeconds(2f);
		Assert.True(Game.mHomerunTimeDialog.activeSelf);
		Assert.Equal(day.Year + "年" + day.Month + "月" + day.Day + "日", Game.mHomerunEraser.mLastPlay.text);
		Assert.False(Players.GetGameStartFlg());

		// The next server day plays again; a failed answer opens the error dialog.
		Game.ClickTimeDialog();
		NiftyBackend.ClockOffset = TimeSpan.FromDays(1);
		Game.ClickHelpOK();
		EngineLoop.RunSeconds(2f);
		Assert.True(Players.GetGameStartFlg());
		Game.CallbackTime(new NiftyNetwork.ReturnTime());
		Assert.True(Find("FailedDialog").transform.Find("Dialog").gameObject.activeSelf);
		// "No" on the help goes back to the title.
		Game.ClickHelpNo();
		EngineLoop.RunSeconds(1f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void FlickGivesTheEraserVelocityAndSpinFromTheDrag()
	{
		Play();
		// The home-run eraser (speed 150, spin 50): a drag of 45 or less is no shot.
		Drag(420f, 568f, 0f, -30f);
		Assert.Equal(Vector3.zero, Eraser.rigidbody.velocity);
		Assert.Equal(0, Players.GetStockNum());
		Assert.True(Eraser.IsStandby());

		// 100 down, 100 right of the eraser (at the screen's centre, 10 before the 3D camera): speed
		// 100^2 * 0.00045 up the table, spin -50 * the cross of the unit drag and release-to-eraser vectors.
		Drag(420f, 568f, 0f, -100f);
		Assert.Equal(0f, Eraser.rigidbody.velocity.x, 4);
		Assert.Equal(0f, Eraser.rigidbody.velocity.y, 4);
		Assert.Equal(4.5f, Eraser.rigidbody.velocity.z, 4);
		Assert.Equal(-50f * 100f / Mathf.Sqrt(100f * 100f * 2f + 10f * 10f), Eraser.rigidbody.angularVelocity.y, 3);
		Assert.Equal(RigidbodyConstraints.None, Eraser.rigidbody.constraints);
		Assert.Equal(-1, Players.GetStockNum());
		Assert.True(Eraser.IsStopCheck());
	}

	[Fact]
	public void DestroyStageClearsWhenEveryTargetDroppedAndFailsOnADroppedNgObject()
	{
		var stage = mStage.GetComponent<MiniGame_MiniGame>();
		stage.mTarget = new[] { StageObject("Lemon0"), StageObject("Lemon1") };
		stage.mObject = new[] { StageObject("Case", dropNg: true) };
		Enter(5);	// "drop all the lemons": TARGET_DESTROY
		Hit(Find("Lemon0").transform, "GoalCheck");
		EngineLoop.Step();
		Assert.False(Manager.IsGameClear());
		Hit(Find("Lemon1").transform, "GoalCheck");
		EngineLoop.Step();
		Assert.True(Manager.IsGameClear());
		Assert.False(Manager.IsGameFailed());
		Hit(Find("Case").transform, "GoalCheck");
		Assert.True(Manager.IsGameFailed());
	}

	[Fact]
	public void HomeRunZoneEarnsItsPointsWhenTheShotIsOver()
	{
		Play();
		int before = GameSaveData.GetEraserPoint();
		Drag(420f, 568f, 0f, -100f);
		// The eraser flies into the home-run zone and comes to rest there: the stock is out, the shot is over.
		var zone = Find("HomeRunZone");
		Eraser.transform.position = zone.transform.position;
		zone.SendMessage("OnTriggerStay", Eraser.GetComponent<Collider>());
		Eraser.rigidbody.velocity = Eraser.rigidbody.angularVelocity = Vector3.zero;
		EngineLoop.RunSeconds(1f);
		Assert.True(Manager.IsGameFailed());
		Assert.Equal(2, Manager.GetResultNum());

		// The camera closes in on the eraser, then the result opens with the home run's 500 points.
		EngineLoop.RunSeconds(3f);
		Assert.True(Result.gameObject.activeSelf && Result.HomeRun.activeSelf);
		Assert.Equal(before + 500, GameSaveData.GetEraserPoint());
		Assert.Equal(1, OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.HORMRUN));
		Assert.Equal("500Pゲット！", Result.PointText.text);
		Assert.Equal(before.ToString(), Result.miniGamePoint.pointText.text);
		EngineLoop.RunSeconds(6f);
		Assert.Equal((before + 500).ToString(), Result.miniGamePoint.pointText.text);

		Result.ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void PauseMenuResumesRetriesAndLeaves()
	{
		Play();
		var audio = SingletonCustom<AudioManager>.Instance;
		Game.ClickPauseButton();
		var pause = Find("Pause").GetComponent<MiniGame_Pause>();
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Assert.Equal("btn_sound_on", pause.mSoundButton.TextureName);
		pause.ClickSoundButton();
		Assert.False(audio.GetSeFlg());
		Assert.Equal("btn_sound_off", pause.mSoundButton.TextureName);
		pause.ClickHelpButton();
		Assert.True(SingletonCustom<Scene_Help>.Instance.mHelpObj.activeSelf);
		pause.ClickResumeButton();
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE));

		// Retry reloads the mini-game and goes straight to play, without the help or the day's check.
		Game.ClickPauseButton();
		pause.ClickRetryButton();
		EngineLoop.RunSeconds(2.5f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.MINI_GAME));
		Assert.False(Game.mHomerunTitleDialog.activeSelf);
		Assert.True(Players.GetGameStartFlg());
		Assert.False(Scene_MiniGame.gsMiniGameRetry);

		Game.ClickPauseButton();
		Find("Pause").GetComponent<MiniGame_Pause>().ClickTitleButton();
		EngineLoop.RunSeconds(1f);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
	}

	[Fact]
	public void HomeRunShotStoppedShortOfTheCheckLineIsAnOut()
	{
		Play();
		int before = GameSaveData.GetEraserPoint();
		Drag(420f, 568f, 0f, -100f);
		Eraser.rigidbody.velocity = Eraser.rigidbody.angularVelocity = Vector3.zero;
		EngineLoop.Step(2);
		Assert.Equal(-1, Manager.GetResultNum());
		// A zone reached afterwards does not turn an out into a hit.
		Find("HomeRunZone").SendMessage("OnTriggerStay", Eraser.GetComponent<Collider>());
		EngineLoop.RunSeconds(2f);
		Assert.True(Result.gameObject.activeSelf && Result.Out.activeSelf);
		Assert.Equal(before + 50, GameSaveData.GetEraserPoint());
	}

	[Fact]
	public void FallStageClearsOnItsQuotaOfTippedTargetsAndFailsWhenTheHorseTips()
	{
		var stage = mStage.GetComponent<MiniGame_MiniGame>();
		stage.mTarget = new[] { StageObject("Paste0"), StageObject("Paste1"), StageObject("Paste2") };
		stage.mObject = new[] { StageObject("Horse", fallNg: true) };
		stage.mFallRot = new Vector3(60f, 60f, 60f);
		BootScene.Set(stage, "QUOTA_FALL_NUM", 2);
		Enter(34);	// "knock over six stick paste without knocking over the wooden horse": TARGET_FALL
		// Tipped: an angle in [60, 300] on any axis; 30 and 330 are still standing.
		Find("Paste0").transform.eulerAngles = new Vector3(30f, 0f, 0f);
		Find("Paste1").transform.eulerAngles = new Vector3(0f, 0f, 330f);
		Find("Paste2").transform.eulerAngles = new Vector3(90f, 0f, 0f);
		EngineLoop.Step(2);
		Assert.False(Manager.IsGameClear());
		Find("Paste1").transform.eulerAngles = new Vector3(0f, 0f, 300f);
		EngineLoop.Step(2);
		Assert.True(Manager.IsGameClear());

		// The horse is knocked: moving, tilted past its 30 degrees.
		var horse = Find("Horse");
		horse.transform.eulerAngles = new Vector3(45f, 0f, 0f);
		horse.GetComponent<Rigidbody>().velocity = Vector3.one;
		EngineLoop.Step(2);
		Assert.True(Manager.IsGameFailed());
	}

	[Fact]
	public void ResultPointsFollowTheZoneTable()
	{
		Enter();
		// Zone result -> points: 0 three-base, 1 double play, 2 home run, -1/3 out, 4 two-base, 5 hit, others none.
		int[,] table = { { 0, 300 }, { 1, 30 }, { 2, 500 }, { -1, 50 }, { 3, 50 }, { 4, 200 }, { 5, 100 }, { 6, 0 } };
		for (int i = 0; i < table.GetLength(0); ++i)
		{
			int before = GameSaveData.GetEraserPoint();
			Stage.SetResultNum(table[i, 0]);
			Manager.OpenMiniGameResult();
			Assert.Equal(before + table[i, 1], GameSaveData.GetEraserPoint());
		}
		Assert.Equal(1, OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.HORMRUN));
	}
}
