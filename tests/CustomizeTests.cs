/*
 * Drives the custom-eraser screens through the engine loop. Each test starts from a reset engine,
 * empty prefs and a booted scene. Before each scene change it registers the slot-list or editor
 * object tree as a resource, then drives it with simulated touches, button clicks and dialog
 * answers. Cell and Menu turn board cells and menu slots into screen points, so a drag lands on a
 * known grid cell, and Rows reads the grid back as text for short assertions. Designs are stored
 * as delimited strings through CustomDataManager, which the tests write, read and parse. Dispose
 * fails any test during which the engine logged an exception.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Build your own eraser: the slot list, the editor's grid, saving and the use of a registered design.
public class CustomizeTests : System.IDisposable
{
	/// <summary>
	/// Runs after every test: it joins every log line that starts with "Exception" and compares the
	/// result with an empty string, so an exception the engine loop logged fails the test, with the
	/// logged lines in the failure message.
	/// </summary>
	public void Dispose() { Assert.Equal("", string.Join("\n", EngineLoop.Log.Where(l => l.StartsWith("Exception")))); }

	/// <summary>
	/// Static so the static helpers can reach it. xUnit builds a new instance for each test, so the
	/// constructor replaces it every time.
	/// </summary>
	static SceneManager scene;

	/// <summary>
	/// Engine loop, prefs, backend and pause level are static and outlive the previous test, so
	/// they are reset before anything is built.
	/// </summary>
	public CustomizeTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		scene = BootScene.Build();
		var eraserManager = new GameObject("GlobalEraserManager");
		// Built inactive so that its two prefab-name lists, set here to empty arrays, are in place
		// before its Awake runs on activation.
		eraserManager.SetActive(false);
		var global = eraserManager.AddComponent<GlobalEraserManager>();
		BootScene.Set(global, "eraserPrefabName", new string[0]);
		BootScene.Set(global, "differentColorEraserPrefabName", new string[0]);
		eraserManager.SetActive(true);
		// The custom eraser's base and the eight parts, as their prefabs hold them.
		var baseEraser = new GameObject("CustomEraser");
		// The base that every custom design is built on, registered under the path it is loaded
		// from.
		EngineLoop.PutResource("BaseEraser/CustomEraser", baseEraser);
		baseEraser.AddComponent<Rigidbody>();
		baseEraser.AddComponent<MainObjectEraser>();
		C(baseEraser, "Effect");
		for (int i = 0; i < 8; ++i) Part(i);
		// Sixty frames let the boot scene get through its start-up before a test changes scene.
		EngineLoop.Step(60);
	}

	/// <summary>Part n lies on two cells side by side (the pencil, 3, on two cells up the board and grows by two);
	/// standing, any part takes one cell.</summary>
	static void Part(int no)
	{
		// Only the pencil, part 3, scales. A limit of 2 gives it sizes 0, 1 and 2 and three scale
		// frames below; every other part has limit 0, one scale frame and no scale buttons
		// enabled.
		int scaleLimit = no == 3 ? 2 : 0;
		var go = new GameObject("CustomObject_" + no);
		EngineLoop.PutResource("Object/CustomObject_" + no, go);
		var mesh = C(go, "Mesh");
		mesh.AddComponent<MeshCollider>();
		mesh.AddComponent<MeshRenderer>();
		// The frame marks the cells a part covers in each pose: lying, the two standing poses and
		// one per scale step.
		var frame = C(go, "Frame").AddComponent<CustomFrameScript>();
		// Each frame sprite gets a Line child with a tk2dSprite. The connection test reads a
		// placed part's colour from the first tk2dSprite under the part, which is one of these.
		GameObject FrameSprite(string name) { var f = C(frame.gameObject, name); C(f, "Line").AddComponent<tk2dSprite>(); return f; }
		BootScene.Set(frame, "normalFrame", FrameSprite("Normal"));
		BootScene.Set(frame, "standFrame_0", FrameSprite("Stand0"));
		BootScene.Set(frame, "standFrame_1", FrameSprite("Stand1"));
		BootScene.Set(frame, "scaleFrame", Enumerable.Range(0, scaleLimit + 1).Select(i => FrameSprite("Scale" + i)).ToArray());
		var part = go.AddComponent<CustomObject>();
		// Cell offsets from the placed cell. A part at (4, 4) lies on (4, 4) and (5, 4); the
		// pencil at (2, 13) lies on (2, 13) and (2, 12), because y −1 is the row above. Both
		// standing poses cover the placed cell only. The four materials are named Color0 to Color3
		// for the recolour test.
		var set = new Dictionary<string, object> {
			{ "objectElementX", no == 3 ? new[] { 0, 0 } : new[] { 0, 1 } }, { "objectElementY", no == 3 ? new[] { 0, -1 } : new[] { 0, 0 } }, { "standObjectElementX_0", new[] { 0 } }, { "standObjectElementY_0", new[] { 0 } },
			{ "standObjectElementX_1", new[] { 0 } }, { "standObjectElementY_1", new[] { 0 } }, { "scaleFlg", scaleLimit > 0 }, { "scaleLimit", scaleLimit },
			{ "elementNum", new Vector3(0f, 0f, 2f) }, { "scaleRatio", Vector3.one }, { "frameObject", frame },
			{ "changeColorMaterial", Enumerable.Range(0, 4).Select(i => new Material { name = "Color" + i }).ToArray() },
			{ "isRotation", true }, { "isReverse", true }, { "isScaleUp", scaleLimit > 0 }, { "isScaleDown", scaleLimit > 0 }, { "isStand0", true }, { "isStand1", true } };
		// Each entry is written to the field of the same name through BootScene.Set.
		foreach (var kv in set) BootScene.Set(part, kv.Key, kv.Value);
		// The mesh's renderer takes the chosen colour material; the recolour test reads its name
		// back.
		part.changeColorObject = new[] { mesh };
	}

	/// <summary>
	/// Shorthand for BootScene.Child; the new object is named as given, and the tests later look it
	/// up by that name.
	/// </summary>
	static GameObject C(GameObject parent, string name) { return BootScene.Child(parent, name); }

	/// <summary>The slot list's prefab: four slots, the page and point displays, the help.</summary>
	static void BuildSelectScene()
	{
		var root = new GameObject("Scene_CustomizeSelect");
		EngineLoop.PutResource("Scene_CustomizeSelect", root);
		var page = root.AddComponent<Scene_CustomizeSelect>();
		// Four slots on a page. With the page text at "1/3" the list has three pages, and slot i
		// of the first page edits eraser ERASER_FIRST_NO + i, so slot 1 opens 10001.
		var slots = new CustomSelect_Eraser[4];
		for (int i = 0; i < 4; ++i)
		{
			slots[i] = C(root, "Slot" + i).AddComponent<CustomSelect_Eraser>();
			BootScene.Set(slots[i], "lockObject", C(slots[i].gameObject, "Lock"));
			BootScene.Set(slots[i], "createText", C(slots[i].gameObject, "Create"));
			// The only TextMesh under a slot, so GetComponentInChildren<TextMesh> on a slot reads
			// this registered label.
			BootScene.Set(slots[i], "registerText", C(slots[i].gameObject, "Register").AddComponent<TextMesh>());
			BootScene.Set(slots[i], "fadeSprite", C(slots[i].gameObject, "Fade").AddComponent<tk2dSprite>());
		}
		BootScene.Set(page, "eraserFrame", slots);
		BootScene.Set(page, "pageText", C(root, "Page").AddComponent<TextMesh>());
		// The points display, built by BootScene.Number.
		BootScene.Set(page, "pointNumObj", BootScene.Number(C(root, "Point")));
		BootScene.Set(page, "helpObj", C(root, "Help"));
		BootScene.Set(page, "helpBack", C(root, "HelpBack"));
	}

	/// <summary>The editor's prefab: a top-down camera over a 2x2 board at the origin (cells of 0.125), the part menu
	/// below it on the UI camera, the operation and colour buttons, the preview dialog.</summary>
	static void BuildEditScene()
	{
		var root = new GameObject("Scene_Customize");
		EngineLoop.PutResource("Scene_Customize", root);
		var camera = C(root, "Camera3D").AddComponent<Camera>();
		// The camera sits 10 units up and looks straight down, so the board plane maps directly to
		// the screen. With orthographic size 2 the view is 4 units tall. On a screen 1136 pixels
		// tall, as the centre 568 used by Cell implies, one unit is 568 / 2 = 284 pixels, the
		// factor in Cell.
		camera.transform.position = new Vector3(0f, 10f, 0f);
		camera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		camera.orthographic = true;
		camera.orthographicSize = 2f;
		var grid = C(root, "Grid").AddComponent<CustomGridManager>();
		// Edge markers at x = ±1 and z = ±1 give the 2 x 2 board; 16 cells across makes each cell
		// 0.125 wide.
		var edges = new[] { new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, -1f) };
		BootScene.Set(grid, "gridLineObject", edges.Select((p, i) => { var t = C(grid.gameObject, "Edge" + i).transform; t.position = p; return t; }).ToArray());
		BootScene.Set(grid, "mainCamera", camera);
		BootScene.Set(grid, "gridPrefab", C(grid.gameObject, "Line").AddComponent<LineRenderer>());
		grid.objectHightlight = C(grid.gameObject, "Highlight");
		grid.objectHightlight.AddComponent<tk2dSprite>();
		var eraser = C(root, "Eraser").AddComponent<CustomEraserManager>();

		// Scene_Customize sits on the root. The Register button sends its message to the root, so
		// the message reaches this component's ClickSaveButton.
		var edit = root.AddComponent<Scene_Customize>();
		var dialog = C(root, "CheckDialog");
		var preview = C(dialog, "CheckEraser");
		// The dialog starts hidden. GameObject.Find only sees active objects, so CheckEraser can
		// be found only while the preview is open, which the preview test relies on.
		dialog.SetActive(false);
		var help = C(root, "Help");
		BootScene.Set(edit, "checkEraserDialog", dialog);
		BootScene.Set(edit, "checkEraserParent", preview);
		BootScene.Set(edit, "helpObj", help);
		BootScene.Set(edit, "helpBack", C(root, "HelpBack"));
		BootScene.Set(edit, "helpPageObj", new[] { C(help, "Page0") });
		var check = C(root, "Check").AddComponent<CustomCheckEraserManager>();
		BootScene.Set(check, "hitCheckObj", C(dialog, "Hit"));
		BootScene.Set(check, "rotObj", preview);

		var select = C(root, "Select").AddComponent<CustomSelectObjectManager>();
		var menu = C(select.gameObject, "Menu").AddComponent<ScrollManager>();
		menu.mScrollObj = C(menu.gameObject, "Panel").transform;
		menu.mTouchArea = C(menu.gameObject, "Area");
		// The part menu scrolls between these two anchors; the end anchor lies 500 to the left of
		// the start.
		menu.mAutoScrollAnchor = new[] { Vector3.zero, new Vector3(-500f, 0f, 0f) };
		menu.mEndAnchorPos = menu.mAutoScrollAnchor[1];
		var buttonSprites = new tk2dSprite[8];
		var icons = new tk2dSprite[8];
		var limits = new TextMesh[8];
		for (int i = 0; i < 8; ++i)
		{
			var b = C(menu.mScrollObj.gameObject, "Button_" + i);
			b.tag = "CustomSelectButton";
			// Placed on the UI camera as Menu(i) minus the screen centre: part 0's button sits at
			// (70, 88) − (320, 568) = (−250, −480), so a press at Menu(0) lands on it.
			b.transform.position = Menu(i) - new Vector3(320f, 568f, 0f);
			// A 60-unit square under the 70-unit spacing of Menu, so neighbouring buttons leave a
			// gap between them.
			b.transform.localScale = new Vector3(60f, 60f, 1f);
			b.AddComponent<Collider2D>();
			buttonSprites[i] = b.AddComponent<tk2dSprite>();
			icons[i] = C(b, "Icon").AddComponent<tk2dSprite>();
			limits[i] = C(b, "Limit").AddComponent<TextMesh>();
		}
		// Builds a tk2d button that sends message to target when clicked; Click later finds it by
		// the name given here.
		tk2dButtonController Button(string name, GameObject target, string message)
		{
			var g = C(select.gameObject, name);
			g.AddComponent<tk2dSprite>();
			var b = g.AddComponent<tk2dButton>();
			b.targetObject = target;
			b.messageName = message;
			C(g, "Label").AddComponent<TextMesh>();
			return g.AddComponent<tk2dButtonController>();
		}
		// Wires the select manager's inspector fields. Register is the only button aimed at the
		// scene root; every other button calls the select manager.
		var set = new Dictionary<string, object> {
			{ "leftArrow", C(select.gameObject, "Left") }, { "rightArrow", C(select.gameObject, "Right") }, { "scrollManager", menu },
			{ "customEraserAnchor", eraser.transform }, { "mainCamera", camera }, { "limitNumText", limits },
			{ "totalLimitNumText", C(select.gameObject, "Total").AddComponent<TextMesh>() }, { "objectButtonSprite", buttonSprites },
			{ "changeColorButton", Enumerable.Range(0, 4).Select(i => C(select.gameObject, "ColorButton_" + i).AddComponent<CustomChangeColorButton>()).ToArray() },
			{ "objectHightlightAnchor", C(select.gameObject, "Highlights") }, { "haveObjectHightlightAnchor", C(select.gameObject, "HeldHighlights") },
			{ "rotButton", Button("Rot", select.gameObject, "ClickObjectRotButton") }, { "reverseButton", Button("Reverse", select.gameObject, "ClickObjectReverseButton") },
			{ "scaleUpButton", Button("ScaleUp", select.gameObject, "ClickObjectScaleUpButton") }, { "scaleDownButton", Button("ScaleDown", select.gameObject, "ClickObjectScaleDownButton") },
			{ "standButton0", Button("Stand0", select.gameObject, "ClickObjectStand0Button") }, { "standButton1", Button("Stand1", select.gameObject, "ClickObjectStand1Button") },
			{ "deleteButton", Button("Delete", select.gameObject, "ClickObjectDeleteButton") }, { "registerButton", Button("Register", root, "ClickSaveButton") },
			{ "objectSprite", icons } };
		foreach (var kv in set) BootScene.Set(select, kv.Key, kv.Value);
	}

	/// <summary>The menu button of part n on the screen.</summary>
	static Vector3 Menu(int n) { return new Vector3(70f + 70f * n, 88f, 0f); }

	/// <summary>The finger on the screen for cell (x, y) of the board: a held part is drawn `ahead` rows above the finger.</summary>
	static Vector3 Cell(int x, int y, int ahead = 3) { return new Vector3(320f + 284f * (-0.9375f + 0.125f * x), 568f + 284f * (0.9375f - 0.125f * (y + ahead)), 0f); }

	/// <summary>
	/// Press, one frame, move, two frames, release, one frame: the editor gets a frame for the
	/// press, frames for the move, and a frame for the release.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		EngineInput.Press(from);
		EngineLoop.Step();
		EngineInput.Move(to);
		EngineLoop.Step(2);
		EngineInput.Release();
		EngineLoop.Step();
	}

	/// <summary>
	/// Finds the button by object name, clicks it, then runs one second of engine time before the
	/// caller checks anything.
	/// </summary>
	static void Click(string button) { GameObject.Find(button).GetComponent<tk2dButton>().Click(); EngineLoop.RunSeconds(1f); }

	/// <summary>
	/// Singleton accessors, read fresh on each use because every opening builds a new editor.
	/// </summary>
	static CustomSelectObjectManager Editor { get { return SingletonCustom<CustomSelectObjectManager>.Instance; } }
	static CustomGridManager Grid { get { return SingletonCustom<CustomGridManager>.Instance; } }

	/// <summary>The editor on slot 0, for a player who has seen its help.</summary>
	static void OpenEditor()
	{
		BuildEditScene();
		// With the help flag set, the editor opens without its help; the first test shows that a
		// first visit opens it.
		PlayerPrefs.SetInt("PREF_CUSTOM_HELP", 1);
		// Slot 0, whose data the other tests read under eraser number 10000.
		CustomDataManager.SetSelectEraserNo(CustomDataManager.ERASER_FIRST_NO);
		scene.NextScene(SceneManager.SCENE_TYPE.CUSTOMIZE);
		EngineLoop.Step(120);
	}

	static Tk2dDialogManager Dialog { get { return SingletonCustom<Tk2dDialogManager>.Instance; } }
	/// <summary>
	/// Looked up on each use, because OpenEditor and slot clicks replace the scene object.
	/// </summary>
	static Scene_Customize Edit { get { return Object.FindObjectOfType<Scene_Customize>(); } }
	static CustomSelect_Eraser Slot(int i) { return GameObject.Find("Slot" + i).GetComponent<CustomSelect_Eraser>(); }
	static string Page { get { return GameObject.Find("Page").GetComponent<TextMesh>().text; } }

	static void OpenSelect()
	{
		// The list's resource must be registered before the scene change that loads it.
		BuildSelectScene();
		scene.NextScene(SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT);
		EngineLoop.Step(120);
	}

	/// <summary>The board's part numbers as text, a row a line ('.' = empty), from row `from` to `to`.</summary>
	static string Rows(int from, int to)
	{
		// Sixteen columns per row, each row ended by '/'. A negative part number marks an empty
		// cell. With part 0 at (4, 4), row 4 reads "....00........../".
		var sb = new System.Text.StringBuilder();
		for (int y = from; y <= to; ++y)
		{
			for (int x = 0; x < 16; ++x) { int n = Grid.GetGridObjNo(x, y); sb.Append(n < 0 ? "." : n.ToString()); }
			sb.Append('/');
		}
		return sb.ToString();
	}

	/// <summary>
	/// Drags from the part's menu button so that the held part lands on (x, y). The finger goes 3
	/// rows below the target, or 4 for the pencil.
	/// </summary>
	static void Place(int part, int x, int y) { Drag(Menu(part), Cell(x, y, part == 3 ? 4 : 3)); }

	[Fact]
	public void SlotListPagesUnlocksASlotForPointsRefusesWhenShortAndOpensTheEditor()
	{
		// 5000 points is the price of one slot. After slot 1 is unlocked the balance is 0, so slot
		// 2 is refused.
		GameSaveData.SetEraserPoint(5000);
		OpenSelect();
		Assert.Equal("1/3", Page);
		// Paging wraps both ways and reloads the list.
		Object.FindObjectOfType<Scene_CustomizeSelect>().ClickLeftArrowButton();
		EngineLoop.Step(120);
		Assert.Equal("3/3", Page);
		Object.FindObjectOfType<Scene_CustomizeSelect>().ClickRightArrowButton();
		EngineLoop.Step(120);
		Assert.Equal("1/3", Page);
		// Slot 0 starts unlocked; slot 1 is locked until it is bought.
		Assert.True(CustomDataManager.IsUnlockEditFrame(0));
		Assert.False(CustomDataManager.IsUnlockEditFrame(1));

		Slot(1).ClickFrame();
		Assert.Equal("枠を開放しますか？", Dialog.mText.text);
		// Button 0 answers yes; the unlock takes every point and hides slot 1's lock.
		Dialog.ClickButton(0);
		EngineLoop.RunSeconds(1f);
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		Assert.True(CustomDataManager.IsUnlockEditFrame(1));
		Assert.False(Slot(1).transform.Find("Lock").gameObject.activeSelf);

		Slot(2).ClickFrame();
		Assert.StartsWith("ポイントが足りません", Dialog.mText.text);
		// Button 1 closes the shortage dialog; slot 2 stays locked.
		Dialog.ClickButton(1);
		Assert.False(CustomDataManager.IsUnlockEditFrame(2));

		// The editor's resource has to exist before the click on an unlocked slot changes scene.
		BuildEditScene();
		Slot(1).ClickFrame();
		EngineLoop.Step(120);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CUSTOMIZE));
		// Slot 1 maps to ERASER_FIRST_NO + 1 = 10001.
		Assert.Equal(10001, CustomDataManager.GetSelectEraserNo());
		// The first visit opens the help; its last page closes it.
		Assert.True(Scene_Customize.IsHelpOpen());
		Edit.ClickHelp();
		EngineLoop.RunSeconds(1f);
		Assert.False(Scene_Customize.IsHelpOpen());
	}

	[Fact]
	public void EditorPlacesMovesTurnsFlipsStandsScalesDeletesAndRecoloursParts()
	{
		OpenEditor();
		// Part 0 at (4, 4) lies on (4, 4) and (5, 4).
		Place(0, 4, 4);
		Assert.Equal("....00........../", Rows(4, 4));
		// One part placed out of fifteen allowed in total.
		Assert.Equal("1/15", GameObject.Find("Total").GetComponent<TextMesh>().text);
		// Pressed on the part's own cell (ahead 0, where the part is drawn) and dropped with the
		// usual three-row offset, so it moves to (8, 8).
		Drag(Cell(4, 4, 0), Cell(8, 8));
		Assert.Equal("................/", Rows(4, 4));
		Assert.Equal("........00....../", Rows(8, 8));
		// A tap on the part without moving, then a drag from an empty cell: the tapped part stays where it is.
		EngineInput.Press(Cell(8, 8, 0));
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
		Drag(Cell(2, 2, 0), Cell(2, 12));
		Assert.Equal("........00....../", Rows(8, 8));
		Assert.Equal("................/", Rows(12, 12));
		// Turning stands the pair upright on (8, 8) and (8, 9).
		Click("Rot");
		Assert.Equal("........0......./........0......./", Rows(8, 9));
		// The flip mirrors it onto (8, 7) and (8, 8).
		Click("Reverse");
		Assert.Equal("........0......./........0......./", Rows(7, 8));
		// The first standing pose covers only the placed cell. GetStandNo is 1 for Stand0 and 2
		// for Stand1.
		Click("Stand0");
		Assert.Equal("................/........0......./................/", Rows(7, 9));
		Assert.Equal(1, Editor.GetSelectObject().GetStandNo());

		// The newly placed pencil becomes the selected part, so ScaleUp and Delete below act on
		// it.
		Place(3, 2, 13);
		Assert.Equal("..3............./..3............./", Rows(12, 13));
		// Scale step 1 adds row 11 above the pencil's two cells.
		Click("ScaleUp");
		Assert.Equal("..3............./..3............./..3............./", Rows(11, 13));
		Assert.Equal(1, Editor.GetSelectObject().GetScaleNo());

		// Every placed part takes the material named Color2, not only the selected one.
		GameObject.Find("ColorButton_2").GetComponent<CustomChangeColorButton>().ClickChangeColorButton();
		Assert.All(Editor.GetPlacedObjectList(), o => Assert.Equal("Color2", o.changeColorObject[0].renderer.material.name));
		// Deletes the selected part, the pencil; the first part remains.
		Click("Delete");
		Assert.Equal("................/................/................/", Rows(11, 13));
		Assert.Equal(0, Editor.GetPlacedObjectNum(3));
		Assert.Single(Editor.GetPlacedObjectList());
	}

	[Fact]
	public void RegisteringSavesUnlocksAndKeepsTheDesignWhichIsRebuiltFromItsData()
	{
		OpenEditor();
		Place(0, 4, 4);
		Place(1, 6, 4);
		// Register asks for confirmation before saving; button 0 confirms.
		Click("Register");
		Assert.Equal("作成した消しゴムを\n登録しますか？", Dialog.mText.text.Replace("\r", ""));
		Dialog.ClickButton(0);
		// The records are split by ','; after '|' come the colour, then '/' the size, '#' the
		// eraser number, and '@' and '?' the centre. Each record starts with cell x, cell y and
		// part number. Its fifth and seventh fields are the cell centre: for (4, 4), −0.9375 +
		// 0.125 × 4 = −0.4375 and 0.9375 − 0.125 × 4 = 0.4375, written with three decimals.
		const string data = "4_4_0_0_-0.437_0_0.437_0_0_0_,6_4_1_0_-0.187_0_0.437_0_0_0_|0/0.375#10000@0.25?-0.437";
		Assert.Equal(data, CustomDataManager.GetCustomEraserData(10000));
		// Registering stores the same string both as the eraser's data and as the slot's edit
		// data, and unlocks the eraser.
		Assert.Equal(data, CustomDataManager.GetEditData(10000));
		Assert.True(GameSaveData.IsEraserUnlock(10000));
		Assert.True(CustomDataManager.IsRegisterEraser(0));

		// The done dialog leads back to the list, where the slot shows it registered with its parts.
		EngineLoop.RunSeconds(1f);
		BuildSelectScene();
		Dialog.ClickButton(0);
		EngineLoop.Step(120);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT));
		Assert.Equal("登録済み", Slot(0).GetComponentInChildren<TextMesh>().text);
		// The slot builds the registered design from its data, so both parts appear under it.
		Assert.Equal(2, Slot(0).GetComponentsInChildren<CustomObject>().Length);

		// The editor rebuilds the same board from the data.
		BuildEditScene();
		Slot(0).ClickFrame();
		EngineLoop.Step(120);
		// Part 1 at (6, 4) lies on (6, 4) and (7, 4), next to part 0.
		Assert.Equal("....0011......../", Rows(4, 4));
		var parsed = CustomDataManager.ConvertCustomEraserData(data);
		Assert.Equal(new[] { 0, 1 }, parsed.objData.Select(o => o.objNo));
		Assert.Equal(new Vector2(0.25f, -0.437f), parsed.centerPos);
		Assert.Equal(0.375f, parsed.eraserSize);
	}

	[Fact]
	public void LeavingWithChangesAsksYesSavesTheEditDataNoLeavesIt()
	{
		OpenEditor();
		Place(0, 4, 4);
		// Leaving for the list with an unsaved part asks whether to overwrite.
		Edit.ClickSelectButton();
		Assert.Equal("変更した内容を\n上書きしますか？", Dialog.mText.text.Replace("\r", ""));
		BuildSelectScene();
		Dialog.ClickButton(0);
		EngineLoop.Step(120);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT));
		// Yes stores the edit data for slot 0 but does not register the design.
		string saved = CustomDataManager.GetEditData(10000);
		Assert.StartsWith("4_4_0_0_", saved);
		Assert.False(CustomDataManager.IsRegisterEraser(0));

		BuildEditScene();
		Slot(0).ClickFrame();
		EngineLoop.Step(120);
		Place(2, 4, 6);
		Edit.ClickTitleButton();
		// Button 1 answers no: the scene goes to the title and the edit data keeps what the first
		// yes stored, without part 2.
		Dialog.ClickButton(1);
		EngineLoop.Step(120);
		Assert.True(scene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.Equal(saved, CustomDataManager.GetEditData(10000));
	}

	[Fact]
	public void PreviewBuildsTheDesignAndClosingBringsBackTheUnchangedEditor()
	{
		// Edit data only; nothing is registered.
		CustomDataManager.SetEditData(10000, "4_4_0_0_-0.437_0_0.437_0_0_0_,6_4_1_0_-0.187_0_0.437_0_0_0_|0/0.375#10000@0.25?-0.437");
		OpenEditor();
		Edit.ClickCheckButton();
		var preview = GameObject.Find("CheckEraser");
		Assert.Equal(2, preview.GetComponentsInChildren<CustomObject>().Length);
		// While the preview is open, the board's anchor holds no parts and no grid line clones
		// exist.
		Assert.Empty(GameObject.Find("Eraser").GetComponentsInChildren<CustomObject>());
		Assert.Null(GameObject.Find("Line(Clone)"));

		Edit.ClickCheckDialogClose();
		EngineLoop.Step();
		// Closing hides the dialog, so Find can no longer see the preview, and the two parts are
		// back under the board.
		Assert.Null(GameObject.Find("CheckEraser"));
		Assert.Equal(2, GameObject.Find("Eraser").GetComponentsInChildren<CustomObject>().Length);
		// Nothing was changed: leaving asks nothing.
		Edit.ClickTitleButton();
		// No dialog opens and the fade starts at once, so the editor counts the preview as no
		// change.
		Assert.False(Dialog.IsOpenDialog());
		Assert.True(scene.GetFadeFlg());
	}

	[Fact]
	public void ARegisteredCustomEraserIsOfferedOnTheCustomPageAndChosenForTheMatch()
	{
		// Slot 1 registered as the editor registers it; slot 2 never was.
		CustomDataManager.SetCustomEraserData(10001, "4_4_0_0_-0.437_0_0.437_0_0_0_,6_4_1_0_-0.187_0_0.437_0_0_0_|0/0.375#10001@0.25?-0.437");
		GameSaveData.OpenEraser(10001, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		// Eraser select with its custom page only.
		var root = new GameObject("Scene_PuckSelect");
		root.SetActive(false);
		var select = root.AddComponent<Scene_PuckSelect>();
		var scroll = C(root, "CustomScroll").AddComponent<ScrollManager>();
		scroll.mScrollObj = C(scroll.gameObject, "Panel").transform;
		var page = C(scroll.mScrollObj.gameObject, "CustomPage").AddComponent<ScrollObjAnchor>();
		// Only the custom page exists, so the scene builds just this page's four buttons.
		BootScene.Set(page, "pageType", ScrollObjAnchor.PageType.CUSTOM);
		page.customUncreatedText = C(page.gameObject, "Uncreated");
		page.mPuckButton = Enumerable.Range(0, 4).Select(i =>
		{
			var b = C(page.gameObject, "Custom" + i);
			b.AddComponent<tk2dSprite>();
			b.AddComponent<tk2dButton>();
			b.AddComponent<tk2dButtonController>();
			var frame = b.AddComponent<PuckFrameButton>();
			BootScene.Set(frame, "lockObj", new[] { C(b, "Lock") });
			return frame;
		}).ToArray();
		select.mScrollObjAnchor = new[] { page };
		select.mScrollManager = new[] { scroll };
		select.mSelectPuckManager = C(root, "SelectPuck").AddComponent<SelectPuckManager>();
		select.mSelectPuckManager.mSelectEraserAnchor = C(select.mSelectPuckManager.gameObject, "Anchor");
		select.mSelectPuckManager.mSceneEraserSelect = select;
		select.mSelectPlayerNumManager = C(root, "PlayerNum").AddComponent<SelectPlayerNumManager>();
		// No player-count buttons are given.
		BootScene.Set(select.mSelectPlayerNumManager, "mButtonList", new tk2dButton[0]);
		select.mSelectObjectNumManager = C(root, "ObjectNum").AddComponent<SelectObjectNumManager>();
		select.mSingleModeSelect = C(root, "SingleMode").AddComponent<SingleModeSelect>();
		select.mSingleModeSelect.mDialogObject = C(select.mSingleModeSelect.gameObject, "Dialog");
		select.mSingleModeSelect.mInitDialogPosAnchor = select.mSingleModeSelect.mMoveDialogPosAnchor = select.mSingleModeSelect.transform;
		select.mPlayerMark = Enumerable.Range(0, 4).Select(i => C(root, "Mark" + i)).ToArray();
		root.SetActive(true);
		// Two frames let the page build its buttons and the registered design.
		EngineLoop.Step(2);

		// The registered design is shown built and open; slot 0 is always open, slot 2 locked.
		Assert.Equal(2, page.mPuckButton[1].GetComponentsInChildren<CustomObject>().Length);
		// Slot 1 is open because it is registered; slot 2 holds nothing.
		Assert.Equal(new[] { false, false, true }, page.mPuckButton.Take(3).Select(b => b.transform.Find("Lock").gameObject.activeSelf));
		// Chosen, it is the eraser the match builds from its data (numbers from ERASER_FIRST_NO are custom).
		page.mPuckButton[1].GetComponent<tk2dButton>().Click();
		Assert.Equal(10001, PuckStatusManager.GetUsePuckNo());
		Assert.Equal(2, select.mSelectPuckManager.mSelectEraserAnchor.GetComponentsInChildren<CustomObject>().Length);
		// Slot 2 is locked: clicking it opens a dialog, and the chosen eraser stays 10001.
		page.mPuckButton[2].GetComponent<tk2dButton>().Click();
		Assert.True(Dialog.IsOpenDialog());
		Assert.Equal(10001, PuckStatusManager.GetUsePuckNo());
	}

	[Fact]
	public void PartsAreRefusedOnAnOccupiedCellPastTheirOwnLimitSilentlyAndPastFifteenWithADialog()
	{
		OpenEditor();
		// Cell (1, 0) is already the second cell of part 0, so part 7 is refused there.
		Place(0, 0, 0);
		Place(7, 1, 0);
		Assert.Equal("00............../", Rows(0, 0));
		Assert.Single(Editor.GetPlacedObjectList());

		// Sixteen attempts on rows 1 to 16. The third 1 breaks part 1's limit of two; the others
		// succeed until the last 7, which would be the sixteenth part: 1 + 15 − 1 = 15 placed, one
		// over.
		int[] parts = { 1, 1, 1, 0, 0, 0, 2, 2, 2, 2, 5, 5, 6, 6, 7, 7 };
		for (int i = 0; i < parts.Length; ++i) Place(parts[i], 0, i + 1);
		// The third big eraser (part 1, two at most) is refused without a word; the sixteenth part with the full-board dialog.
		Assert.Equal("................/", Rows(3, 3));
		Assert.Equal(2, Editor.GetPlacedObjectNum(1));
		Assert.Equal(15, Editor.GetTotalPlacedObjectNum());
		Assert.Equal(15, Editor.GetPlacedObjectList().Count);
		Assert.Equal("これ以上パーツを\n置くことができません", Dialog.mText.text.Replace("\r", ""));
		// Part 1's button shows none left.
		Assert.Equal("0", GameObject.Find("Button_1").GetComponentInChildren<TextMesh>().text);
	}

	[Fact]
	public void SavingNeedsPartsAnEraserPartAndOneConnectedGroup()
	{
		OpenEditor();
		// Clicks Register, reads the dialog text, then closes the dialog with button 0.
		string Refusal() { Click("Register"); string text = Dialog.mText.text.Replace("\r", ""); Dialog.ClickButton(0); return text; }
		Assert.Equal("パーツがありません", Refusal());
		// The pencil alone is a part but not an eraser part.
		Place(3, 2, 13);
		Assert.Equal("消しゴムを１つ以上\n配置してください", Refusal());
		// Removes the selected pencil, leaving the board empty.
		Click("Delete");

		// A and C touch, B stands apart: the connected group is framed in cyan.
		Place(0, 4, 4);
		Place(0, 7, 4);
		Place(2, 5, 5);
		Assert.Equal("パーツが\n隣接していません", Refusal());
		var placed = Editor.GetPlacedObjectList();
		// Colours follow placement order: A, B, C.
		Assert.Equal(new[] { Color.cyan, Color.red, Color.cyan }, placed.Select(o => o.GetComponentInChildren<tk2dSprite>().color));
		// D joins B to C; B's cells come first in the scan, so its record waits and is merged later.
		Place(2, 7, 5);
		Click("Register");
		Assert.Equal("作成した消しゴムを\n登録しますか？", Dialog.mText.text.Replace("\r", ""));
	}

	[Fact]
	public void TurnsFlipsStandsAndSizesComeBackFromTheDataAsEdited()
	{
		OpenEditor();
		Place(0, 4, 4);
		Click("Rot");
		Click("Reverse");
		Place(2, 8, 8);
		// Stand1 gives stand number 2.
		Click("Stand1");
		Place(3, 2, 13);
		// The pencil is scaled to step 1 and then turned.
		Click("ScaleUp");
		Click("Rot");
		string edited = Rows(0, 15);
		// Stores the board as slot 0's edit data; OpenEditor then builds a new editor that reads
		// it back.
		Edit.SaveEditData();
		OpenEditor();
		Assert.Equal(edited, Rows(0, 15));
		// The list keeps placement order: part 0, part 2, the pencil.
		Assert.Equal(new[] { 1, 0, 1 }, Editor.GetPlacedObjectList().Select(o => o.GetRotNo()));
		Assert.Equal(new[] { 1, 0, 0 }, Editor.GetPlacedObjectList().Select(o => o.GetReverseNo()));
		Assert.Equal(new[] { 0, 2, 0 }, Editor.GetPlacedObjectList().Select(o => o.GetStandNo()));
		Assert.Equal(new[] { 0, 0, 1 }, Editor.GetPlacedObjectList().Select(o => o.GetScaleNo()));

		// Missing fields read as their defaults.
		var empty = CustomDataManager.ConvertCustomEraserData("");
		Assert.Null(empty.objData);
		Assert.Equal(0, empty.eraserNo);
		var colourOnly = CustomDataManager.ConvertCustomEraserData("|2");
		Assert.Null(colourOnly.objData);
		Assert.Equal(2, colourOnly.colorNo);
		Assert.Equal(CustomDataManager.ERASER_FIRST_NO, colourOnly.eraserNo);
	}
}
