/*
 * Runs the draw scene end to end. The constructor boots the scene manager and builds the eraser
 * manager, whose prefab names come from GachaEraserSetting.EraserTable. It then registers the draw
 * scene's object tree as a resource and changes to it, so every test starts at the title dialog.
 * Tests set the point balance, seed UnityEngine.Random so that a draw picks a known eraser, call
 * the scene's click handlers and run engine time. They then check unlocks, the balance, which
 * dialogs and frames are active, and the rarity colours.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static BootScene;

// The draw scene: the boot scene, the eraser manager with its prefab lists, and a stand-in for the scene's prefab.
public class GachaTests
{
	/// <summary>
	/// Set by the constructor, which xUnit runs again for each test.
	/// </summary>
	SceneManager scenes;
	Scene_Gacha gacha;
	GachaDesk[] desks;

	public GachaTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		scenes = Build();
		// Sixty frames for the boot scene before the manager and the draw scene are added.
		EngineLoop.Step(60);
		BuildEraserManager();
		BuildScene();
		scenes.NextScene(SceneManager.SCENE_TYPE.GACHA);
		// Three seconds for the scene change to finish before the scene's components are looked
		// up.
		EngineLoop.RunSeconds(3f);
		gacha = UnityEngine.Object.FindObjectOfType<Scene_Gacha>();
		// Desks in the order of ClickButton_0 to ClickButton_3, which Draw follows.
		desks = new[] { gacha.gachaDesk_0, gacha.gachaDesk_1, gacha.gachaDesk_2, gacha.gachaDesk_3 };
	}

	// The manager's inspector lists name a prefab per eraser number (and per colour variant); each prefab is put
	// under the folder its name tells.
	static void BuildEraserManager()
	{
		var go = Child(Root, "GlobalEraserManager");
		// Inactive while the name lists are set, so its Awake sees them on activation.
		go.SetActive(false);
		var manager = go.AddComponent<GlobalEraserManager>();
		// Read from a non-public field: the numbers of erasers that have a second colour.
		var colorNo = (int[])typeof(GlobalEraserManager).GetField("differentColorEraserNo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
		string[] names = GachaEraserSetting.EraserTable.Select(e => e.name).ToArray();
		// A variant's name is its table name plus "_2", which the draw test shows as
		// "EraserNormal033_2".
		string[] colorNames = colorNo.Select(no => names[no] + "_2").ToArray();
		Set(manager, "eraserPrefabName", names);
		Set(manager, "differentColorEraserPrefabName", colorNames);
		foreach (string name in names.Concat(colorNames))
		{
			var eraser = new GameObject(name);
			// The folder is the first of Normal, Special and Deluxe found in the name:
			// "EraserNormal033" goes to "Eraser/Normal/EraserNormal033". A name containing none of
			// them makes First throw, which fails the constructor.
			EngineLoop.PutResource("Eraser/" + new[] { "Normal", "Special", "Deluxe" }.First(name.Contains) + "/" + name, eraser);
			eraser.AddComponent<Rigidbody>();
			eraser.AddComponent<MainObjectEraser>();
		}
		go.SetActive(true);
	}

	// The objects that Scene_Gacha's inspector fields point to, under the scene's root.
	static void BuildScene()
	{
		var root = new GameObject("Scene_Gacha");
		EngineLoop.PutResource("Scene_Gacha", root);
		var g = root.AddComponent<Scene_Gacha>();
		g.camera3D = Child(root, "Camera3D").AddComponent<Camera>();
		g.zoomCameraPos = Child(root, "ZoomCameraPos");
		// The position the camera moves to once a draw starts, which the first test checks.
		g.zoomCameraPos.transform.localPosition = new Vector3(0f, 30f, -10f);
		g.defaultCameraPos = Child(root, "DefaultCameraPos");
		Transform[] Path(int i) { return new[] { Child(root, "Path" + i + "a").transform, Child(root, "Path" + i + "b").transform }; }
		g.Path_0 = Path(0); g.Path_1 = Path(1); g.Path_2 = Path(2); g.Path_3 = Path(3);
		// Type.GetField(string) finds public fields only, so each of these names must be a public
		// field of Scene_Gacha; otherwise SetValue is called on null and throws.
		foreach (string name in new[] { "titleDialog", "selectDialog", "titleText", "pointDialog", "menuFrame", "cancelBt", "normalFrame", "specialFrame", "deluxeFrame" })
			typeof(Scene_Gacha).GetField(name).SetValue(g, Child(root, name));
		g.gachaArrow = Child(root, "GachaArrow");
		g.gachaArrow.AddComponent<GachaArrow>();
		g.movieButton = new[] { Child(g.menuFrame, "Movie0"), Child(g.menuFrame, "Movie1") };
		g.pointText = Child(g.titleDialog, "Price").AddComponent<TextMesh>();
		g.havePoint = Number(Child(g.menuFrame, "HavePoint"));

		var light = Child(root, "GachaLight").AddComponent<GachaLight>();
		light.morningLight = Child(light.gameObject, "Morning");
		light.noonLight = Child(light.gameObject, "Noon");
		light.eveningLight = Child(light.gameObject, "Evening");
		light.nightLight = Child(light.gameObject, "Night");
		// Debug mode fixes the light at 3 o'clock whatever the real clock says.
		light.debugFlg = true;
		light.debugHour = 3;
		g.gachaLight = light;

		var desks = new GachaDesk[4];
		for (int i = 0; i < 4; ++i)
		{
			var desk = desks[i] = Child(root, "Desk" + i).AddComponent<GachaDesk>();
			desk.sceneGacha = g;
			desk.Drawer = Child(desk.gameObject, "Drawer");
			desk.Chair = Child(desk.gameObject, "Chair");
			desk.EraserPos = Child(desk.Drawer, "EraserPos");
			desk.meshRenderer = desk.gameObject.AddComponent<MeshRenderer>();
			// Two materials, because the first test reads the colour of materials[1].
			desk.meshRenderer.materials = new[] { new Material(), new Material() };
			desk.drawerMeshRenderer = desk.Drawer.AddComponent<MeshRenderer>();
			desk.spotLight = Child(desk.gameObject, "SpotLight");
		}
		g.gachaDesk_0 = desks[0]; g.gachaDesk_1 = desks[1]; g.gachaDesk_2 = desks[2]; g.gachaDesk_3 = desks[3];

		var dialog = Child(root, "GachaDialog").AddComponent<GachaDialog>();
		dialog.sceneGacha = g;
		dialog.DialogPos = Child(root, "DialogPos");
		dialog.EraserPos = Child(dialog.gameObject, "EraserPos");
		dialog.text_0 = Child(dialog.gameObject, "Text").AddComponent<TextMesh>();
		dialog.hitCheck = Child(dialog.gameObject, "HitCheck");
		dialog.specialMark = Child(dialog.gameObject, "SpecialMark");
		dialog.deluxeMark = Child(dialog.gameObject, "DeluxeMark");
		dialog.colorDialog = Child(dialog.gameObject, "ColorDialog");
		dialog.colorJp = Child(dialog.colorDialog, "Jp");
		dialog.colorEnglish = Child(dialog.colorDialog, "English");
		// The result dialog stays hidden until a draw shows it.
		dialog.gameObject.SetActive(false);
		g.gachaDialog = dialog;
	}

	static int Points { get { return GameSaveData.GetEraserPoint(); } }

	// The eraser numbers unlocked in the given colour.
	static int[] Unlocked(GameSaveData.ERASER_COLOR_TYPE color = GameSaveData.ERASER_COLOR_TYPE.NORMAL)
	{
		// Tests every index of the table, so the result is in ascending eraser order.
		return Enumerable.Range(0, GachaEraserSetting.EraserTable.Length).Where(n => GameSaveData.IsEraserUnlock(n, color)).ToArray();
	}

	static string Shown(GachaDialog dialog)
	{
		// The name of the eraser shown in the dialog when exactly one is shown, otherwise null;
		// shown erasers carry Unity's "(Clone)" suffix.
		return dialog.EraserPos.transform.childCount == 1 ? dialog.EraserPos.transform.GetChild(0).name : null;
	}

	// Picks a desk (0-3) with the roll that the seed gives and runs the draw until the result waits for a retry.
	void Draw(int desk, int seed)
	{
		// The seed decides the roll and the eraser drawn, so the same seed on any desk draws the
		// same eraser.
		UnityEngine.Random.seed = seed;
		new Action[] { gacha.ClickButton_0, gacha.ClickButton_1, gacha.ClickButton_2, gacha.ClickButton_3 }[desk]();
		EngineLoop.RunSeconds(7f);
	}

	[Fact]
	public void DrawStartsWithFiveHundredPointsElseTheShortageDialog()
	{
		GameSaveData.SetEraserPoint(499);
		// The price text is set before the balance is checked and does not change with it.
		Assert.Equal("        500P", gacha.pointText.text);
		gacha.ClickTitleButton();
		EngineLoop.RunSeconds(2f);
		// 499 is one short, so the shortage dialog opens instead of desk selection.
		Assert.True(gacha.pointDialog.activeSelf);
		Assert.False(gacha.selectDialog.activeSelf);
		gacha.ClickPointDialog();

		// Exactly 500 is enough.
		GameSaveData.AddEraserPoint(1);
		gacha.ClickTitleButton();
		EngineLoop.RunSeconds(2f);
		Assert.True(gacha.selectDialog.activeSelf && gacha.gachaArrow.activeSelf && gacha.cancelBt.activeSelf);
		Assert.False(gacha.titleDialog.activeSelf || gacha.menuFrame.activeSelf);
		Assert.Equal(gacha.zoomCameraPos.transform.localPosition, gacha.camera3D.transform.localPosition);
		Assert.NotEqual(new Color(0.588f, 0.588f, 0.588f), desks[0].meshRenderer.materials[1].GetColor("_Color"));
		// No points are taken until a desk is picked.
		Assert.Equal(500, Points);
	}

	[Fact]
	public void APickedDeskUnlocksTheDrawnEraserTakesFiveHundredAndShowsIt()
	{
		// 1200 pays for two draws: 700 is left after the first, 200 after the second.
		GameSaveData.SetEraserPoint(1200);
		gacha.ClickTitleButton();
		EngineLoop.RunSeconds(2f);
		// Seed 26 rolls 30 (normal) and draws eraser 33, which has a colour variant.
		Draw(2, 26);
		Assert.Equal(new[] { 33 }, Unlocked());
		Assert.Empty(Unlocked(GameSaveData.ERASER_COLOR_TYPE.COLOR1));
		Assert.Equal(700, Points);
		Assert.Equal("EraserNormal033(Clone)", Shown(gacha.gachaDialog));
		Assert.False(gacha.gachaDialog.colorDialog.activeSelf);
		Assert.True(gacha.normalFrame.activeSelf && !gacha.specialFrame.activeSelf && !gacha.deluxeFrame.activeSelf);
		Assert.Equal(new Color(0.196f, 0.784f, 1.0f), desks[2].drawerMeshRenderer.material.color);
		// The scene's light is set to 3 o'clock: the opened desk's spotlight is on.
		Assert.True(desks[2].spotLight.activeSelf && !desks[1].spotLight.activeSelf);
		// The drawn eraser is shown in the dialog, not left in the desk's drawer.
		Assert.Equal(0, desks[2].EraserPos.transform.childCount);
		Assert.True(gacha.menuFrame.activeSelf);

		// The same eraser again: it is owned, so its second colour is unlocked and shown.
		gacha.ClickRetry();
		EngineLoop.RunSeconds(2.5f);
		// A different desk with the same seed draws eraser 33 again.
		Draw(1, 26);
		Assert.Equal(new[] { 33 }, Unlocked(GameSaveData.ERASER_COLOR_TYPE.COLOR1));
		Assert.Equal(200, Points);
		Assert.Equal("EraserNormal033_2(Clone)", Shown(gacha.gachaDialog));
		Assert.True(gacha.gachaDialog.colorDialog.activeSelf);
	}

	[Fact]
	public void RetryNeedsFiveHundredCancelGoesBackAndTitleLeaves()
	{
		GameSaveData.SetEraserPoint(500);
		gacha.ClickTitleButton();
		EngineLoop.RunSeconds(2f);
		// Spends the whole balance.
		Draw(0, 1);
		Assert.Equal(0, Points);

		// With 0 points, retry opens the shortage dialog, and the title button does not leave the
		// scene while that dialog is open.
		gacha.ClickRetry();
		Assert.True(gacha.pointDialog.activeSelf);
		gacha.ClickTitle();
		EngineLoop.RunSeconds(2f);
		Assert.True(scenes.CheckNowScene(SceneManager.SCENE_TYPE.GACHA));
		gacha.ClickPointDialog();

		// Once the balance is topped up, retry closes the result, slides the drawer back to z 0
		// and returns to desk selection without charging.
		GameSaveData.AddEraserPoint(500);
		gacha.ClickRetry();
		EngineLoop.RunSeconds(2.5f);
		Assert.False(gacha.gachaDialog.gameObject.activeSelf);
		Assert.Null(Shown(gacha.gachaDialog));
		Assert.Equal(0f, desks[0].Drawer.transform.localPosition.z, 3);
		Assert.True(gacha.selectDialog.activeSelf);
		Assert.Equal(500, Points);

		gacha.ClickCancel();
		EngineLoop.RunSeconds(2.5f);
		Assert.True(gacha.titleDialog.activeSelf && gacha.menuFrame.activeSelf);
		Assert.False(gacha.selectDialog.activeSelf || gacha.gachaArrow.activeSelf);

		gacha.ClickTitle();
		EngineLoop.RunSeconds(3f);
		Assert.True(scenes.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		// Unity's == treats a destroyed component as null, so this shows the draw scene was
		// unloaded.
		Assert.True(gacha == null);
	}

	[Fact]
	public void ScreenshotHidesTheMenuUntilThePreviewCloses()
	{
		var shot = SingletonCustom<ScreenShotManager>.Instance;
		gacha.ClickScreenShot();
		// The menu hides at the click, and the preview dialog appears a few frames later.
		Assert.False(gacha.menuFrame.activeSelf);
		EngineLoop.Step(3);
		Assert.True(shot.dialogObject.activeSelf);
		shot.ClickCloseButton();
		EngineLoop.Step();
		Assert.True(gacha.menuFrame.activeSelf);
		// A second shot after closing works the same way.
		gacha.ClickScreenShot();
		EngineLoop.Step(3);
		Assert.True(shot.dialogObject.activeSelf);
	}

	[Fact]
	public void TheLightFollowsTheHour()
	{
		// Hour and expected light: morning starts at 5, noon at 11, evening at 16 and night at 19;
		// 4 is still night.
		foreach (var (hour, slot) in new[] { (4, 3), (5, 0), (10, 0), (11, 1), (15, 1), (16, 2), (18, 2), (19, 3) })
		{
			// A new light for each hour; one frame lets it switch its lights.
			var light = new GameObject("GachaLight").AddComponent<GachaLight>();
			var lights = new[] { light.morningLight = Child(light.gameObject, "Morning"), light.noonLight = Child(light.gameObject, "Noon"),
				light.eveningLight = Child(light.gameObject, "Evening"), light.nightLight = Child(light.gameObject, "Night") };
			light.debugFlg = true;
			light.debugHour = hour;
			EngineLoop.Step();
			Assert.Equal(Enumerable.Range(0, 4).Select(i => i == slot), lights.Select(l => l.activeSelf));
			// The Check methods report the same choice as the active lights.
			Assert.Equal(new[] { light.CheckMorning(), light.CheckNoon(), light.CheckEvening(), light.CheckNight() }, lights.Select(l => l.activeSelf));
		}
	}

	// The roll: under 10 deluxe, under 30 special, else normal; the number is drawn from that rarity's list and the
	// desk's drawer and the result frame take the rarity's colour.
	[Fact]
	public void TheRollPicksTheRarityAtItsBoundaries()
	{
		var frames = new[] { gacha.normalFrame, gacha.specialFrame, gacha.deluxeFrame };
		var colors = new[] { new Color(0.196f, 0.784f, 1.0f), new Color(1.0f, 0.196f, 0.196f), new Color(1.0f, 1.0f, 0.0f) };
		var lists = new[] { GachaEraserSetting.NORMAL_ERASER_NUM, GachaEraserSetting.SPECIAL_ERASER_NUM, GachaEraserSetting.DELUXE_ERASER_NUM };
		foreach (var (roll, rarity) in new[] { (9, 2), (10, 1), (29, 1), (30, 0) })
		{
			int seed = 0;
			// Tries seeds from 0 upwards until the first Range(0, 100) returns the wanted roll,
			// then resets to that seed so that the roll in SelectGetEraser repeats it.
			for (UnityEngine.Random.seed = seed; UnityEngine.Random.Range(0, 100) != roll; UnityEngine.Random.seed = ++seed) { }
			UnityEngine.Random.seed = seed;
			// No desk was clicked, and the drawer checked below is desk 0's.
			gacha.SelectGetEraser();
			int n = Unlocked().Single();
			Assert.Contains(n, lists[rarity]);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == rarity), frames.Select(f => f.activeSelf));
			Assert.Equal(colors[rarity], desks[0].drawerMeshRenderer.material.color);
			// Relocked, so that the next round's Single sees only its own eraser.
			GameSaveData.LockEraser(n);
		}
	}

	// Every draw ends: the rarity lists are the eraser manager's own, and each number has a row and a prefab name.
	[Fact]
	public void TheRarityListsAreTheEraserManagersAndEveryNumberHasARow()
	{
		var manager = SingletonCustom<GlobalEraserManager>.Instance;
		int[] List(string name) { return (int[])typeof(GlobalEraserManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager); }
		Assert.Equal(List("NORMAL_ERASER_NO"), GachaEraserSetting.NORMAL_ERASER_NUM);
		Assert.Equal(List("SPECIAL_ERASER_NO"), GachaEraserSetting.SPECIAL_ERASER_NUM);
		Assert.Equal(List("DELUXE_ERASER_NO"), GachaEraserSetting.DELUXE_ERASER_NUM);
		var drawn = List("NORMAL_ERASER_NO").Concat(List("SPECIAL_ERASER_NO")).Concat(List("DELUXE_ERASER_NO"));
		// Eraser numbers 42 to 47 are in the table but never drawn.
		Assert.Equal(new[] { 42, 43, 44, 45, 46, 47 }, Enumerable.Range(0, GachaEraserSetting.EraserTable.Length).Except(drawn));
		// The largest drawn number is the table's last row, so every drawn number has a row.
		Assert.Equal(GachaEraserSetting.EraserTable.Length, drawn.Max() + 1);
	}
}
