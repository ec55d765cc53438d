using System.Linq;
using UnityEngine;
using Xunit;

// The screens between the mode menu and the match: eraser select (Scene_PuckSelect and its pages), single area
// select and versus stage select, each built as its scene prefab holds it.
public class SelectTests
{
	/// <summary>
	/// Set only by BuildEraserSelect, so it stays null in the area and stage tests, which never
	/// call it.
	/// </summary>
	Scene_PuckSelect select;
	/// <summary>
	/// Index p holds the anchor whose page type is (PageType)p, so pages[1] and pages[2] are the
	/// second and third pages the tests click into.
	/// </summary>
	ScrollObjAnchor[] pages;

	/// <summary>
	/// xUnit creates a new instance for each test, so this reset runs before every test. Setting
	/// the pause level to NONE means no test inherits a pause that an earlier one left behind.
	/// </summary>
	public SelectTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		BootScene.Build();
		// The boot scene fades into the title first.
		EngineLoop.RunSeconds(2f);
	}

	static SceneManager Scenes { get { return SingletonCustom<SceneManager>.Instance; } }

	/// <summary>
	/// Every object the tests build is a named child, because the assertions and the Locked helper
	/// find parts again with Transform.Find by name.
	/// </summary>
	static GameObject Child(GameObject parent, string name) { return BootScene.Child(parent, name); }

	/// <summary>
	/// For any T deriving from tk2dSpriteController, a tk2dSprite is added first, so such a
	/// controller is never created on an object without a sprite.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component
	{
		var go = Child(parent, name);
		if (typeof(tk2dSpriteController).IsAssignableFrom(typeof(T))) go.AddComponent<tk2dSprite>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Makes n children named name0 to name(n-1); for example, Objs(button, "Lock", 2) gives Lock0
	/// and Lock1, the names Locked looks up.
	/// </summary>
	static GameObject[] Objs(GameObject parent, string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Child(parent, name + i)).ToArray();
	}

	/// <summary>
	/// The scroll object is a child named ScrollObj; the eraser pages hang their anchors under it,
	/// so each page moves with its own scroll.
	/// </summary>
	static ScrollManager Scroll(GameObject parent, string name)
	{
		var scroll = Add<ScrollManager>(parent, name);
		scroll.mScrollObj = Child(scroll.gameObject, "ScrollObj").transform;
		return scroll;
	}

	// The eraser select scene with its normal, special and deluxe pages of 14 buttons.
	void BuildEraserSelect()
	{
		// The name table has 171 entries, Normal0 to Normal170, so eraser numbers as high as 111
		// have a name, but only Normal0 to Normal2 are registered as loadable resources below.
		var names = Enumerable.Range(0, 171).Select(i => "Normal" + i).ToArray();
		for (int i = 0; i < 3; i++)
		{
			// Each registered eraser carries a Rigidbody and a MainObjectEraser; the single-choice
			// test checks that the preview clone made from it has no MainObjectEraser.
			var e = new GameObject(names[i]);
			EngineLoop.PutResource("Eraser/Normal/" + names[i], e);
			e.AddComponent<Rigidbody>();
			e.AddComponent<MainObjectEraser>();
		}
		// The object stays inactive while its private name arrays are set, so its Awake runs only
		// on SetActive(true), when both arrays are already in place.
		var eraserManager = new GameObject("GlobalEraserManager");
		eraserManager.SetActive(false);
		var global = eraserManager.AddComponent<GlobalEraserManager>();
		BootScene.Set(global, "eraserPrefabName", names);
		BootScene.Set(global, "differentColorEraserPrefabName", new string[0]);
		eraserManager.SetActive(true);

		// PointGetManager is wired the same way, inactive until every field is set; mRewradAnchor
		// is the field's own spelling.
		var points = new GameObject("PointGetManager");
		points.SetActive(false);
		var pointGet = points.AddComponent<PointGetManager>();
		foreach (var f in new[] { "mDialogAnchor", "mTouchBlock", "mRewardObj", "mVideoAdsObj", "mRewardButton" }) BootScene.Set(pointGet, f, Child(points, f));
		BootScene.Set(pointGet, "mRewradAnchor", Objs(points, "RewardAnchor", 2));
		BootScene.Set(pointGet, "mHavePoint", BootScene.Number(Child(points, "HavePoint")));
		var stress = Add<Object_Stress>(points, "Stress");
		stress.mSprite = new Transform[0];
		BootScene.Set(pointGet, "mRewardButtonStress", stress);
		// The dialog anchor is hidden before activation, so the point-get dialog starts closed and
		// reads as open only after the unlock dialog sends the player there.
		points.transform.Find("mDialogAnchor").gameObject.SetActive(false);
		points.SetActive(true);

		// The scene root stays inactive until every reference is set, then the single Step at the
		// end runs its startup with the full layout.
		var root = new GameObject("Scene_PuckSelect");
		root.SetActive(false);
		select = root.AddComponent<Scene_PuckSelect>();
		select.mScrollManager = new ScrollManager[3];
		pages = new ScrollObjAnchor[3];
		for (int p = 0; p < 3; p++)
		{
			select.mScrollManager[p] = Scroll(root, "Page" + p);
			var page = pages[p] = Add<ScrollObjAnchor>(select.mScrollManager[p].mScrollObj.gameObject, "Anchor");
			BootScene.Set(page, "pageType", (ScrollObjAnchor.PageType)p);
			BootScene.Set(page, "commingSoon", Objs(page.gameObject, "Soon", 2));
			// Each page has 14 buttons. The eraser number each one shows comes from the scene
			// code: page 0 buttons 0 to 2 show 0 to 2, and page 1 button 4 shows 21.
			page.mPuckButton = new PuckFrameButton[14];
			for (int i = 0; i < 14; i++)
			{
				var button = Add<tk2dButtonController>(page.gameObject, "Button" + i).gameObject;
				button.AddComponent<tk2dButton>();
				var frame = page.mPuckButton[i] = button.AddComponent<PuckFrameButton>();
				// loclTex is the field's own spelling; the setter reaches it by that exact name.
				BootScene.Set(frame, "differentColorMark", Add<tk2dSpriteController>(button, "ColorMark"));
				BootScene.Set(frame, "lockObj", Objs(button, "Lock", 2));
				BootScene.Set(frame, "loclTex", Add<tk2dSpriteController>(button, "LockTex"));
				BootScene.Set(frame, "price", Add<TextMesh>(button, "Price"));
			}
		}
		select.mScrollObjAnchor = pages;
		select.mSelectPuckManager = Add<SelectPuckManager>(root, "SelectPuckManager");
		select.mSelectPuckManager.mSelectEraserAnchor = Child(root, "Preview");
		select.mSelectPuckManager.mSceneEraserSelect = select;
		select.mSelectPlayerNumManager = Add<SelectPlayerNumManager>(root, "PlayerNum");
		// Enumerable.Range(2, 3) yields 2, 3 and 4, so the player-count buttons are Player2,
		// Player3 and Player4.
		BootScene.Set(select.mSelectPlayerNumManager, "mButtonList", Enumerable.Range(2, 3).Select(i => Add<tk2dButton>(select.mSelectPlayerNumManager.gameObject, "Player" + i)).ToArray());
		select.mSelectObjectNumManager = Add<SelectObjectNumManager>(root, "ObjectNum");
		select.mSingleModeSelect = Add<SingleModeSelect>(root, "SingleModeSelect");
		select.mSingleModeSelect.mDialogObject = Child(select.mSingleModeSelect.gameObject, "Dialog");
		// Both dialog anchors are the scene's own transform, so the single-mode dialog has one
		// place to start from and move to.
		select.mSingleModeSelect.mInitDialogPosAnchor = select.mSingleModeSelect.mMoveDialogPosAnchor = select.transform;
		// There are four player marks; the single-choice test expects mark 0 to be re-parented
		// under the chosen button.
		select.mPlayerMark = Objs(root, "Mark", 4);
		root.SetActive(true);
		EngineLoop.Step();
	}

	/// <summary>
	/// True when either lock child is active. It depends on Objs having named them Lock0 and Lock1
	/// under each button.
	/// </summary>
	static bool Locked(PuckFrameButton button)
	{
		return button.transform.Find("Lock0").gameObject.activeSelf || button.transform.Find("Lock1").gameObject.activeSelf;
	}

	/// <summary>
	/// With only erasers 0 and 1 opened, the third button of the first page is the only one locked,
	/// and the single-mode flag keeps the player-count panel hidden. Paging goes right to page 1,
	/// then left twice; the second left, from page 0, lands on the last page, 2.
	/// </summary>
	[Fact]
	public void EraserSelectOpensInTheModeSetWithEachErasersLockAndPagesThrough()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		GameSaveData.OpenEraser(0);
		GameSaveData.OpenEraser(1);
		BuildEraserSelect();
		Assert.False(select.mSelectPlayerNumManager.gameObject.activeSelf);
		Assert.Equal(new[] { 0, 1, 2 }, pages[0].mPuckButton.Take(3).Select(b => b.GetEraserNo()));
		Assert.Equal(new[] { false, false, true }, pages[0].mPuckButton.Take(3).Select(Locked));

		Assert.True(select.mScrollManager[0].gameObject.activeSelf);
		select.ClickRightArrowButton();
		Assert.True(select.mScrollManager[1].gameObject.activeSelf && !select.mScrollManager[0].gameObject.activeSelf);
		select.ClickLeftArrowButton();
		select.ClickLeftArrowButton();
		Assert.True(select.mScrollManager[2].gameObject.activeSelf);
	}

	/// <summary>
	/// Opening eraser 1 and its COLOR1 variant lets the colour button switch the use colour to 1.
	/// The preview is the Normal1(Clone) object without its MainObjectEraser. Start then takes two
	/// seconds of fade to reach the area select.
	/// </summary>
	[Fact]
	public void SingleChoiceIsSavedShownAndGoesOnToTheAreaSelect()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		GameSaveData.OpenEraser(1);
		GameSaveData.OpenEraser(1, GameSaveData.ERASER_COLOR_TYPE.COLOR1);
		BuildEraserSelect();
		pages[0].mPuckButton[1].ClickPuckFrame();
		EngineLoop.Step();
		Assert.Equal(1, PuckStatusManager.GetUsePuckNo());
		Assert.Equal("Normal1(Clone)", select.GetSelectEraserObject().name);
		Assert.Null(select.GetSelectEraserObject().GetComponent<MainObjectEraser>());
		Assert.Equal(pages[0].mPuckButton[1].transform, select.mPlayerMark[0].transform.parent);
		Assert.True(select.mSingleModeSelect.gameObject.activeSelf);

		// Its colour variant is unlocked: the colour button switches to it.
		select.ClickColorButton();
		Assert.Equal(1, PuckStatusManager.GetUseEraserColor());

		select.ClickStartButton();
		EngineLoop.RunSeconds(2f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT));
	}

	/// <summary>
	/// The turn reads -1 before a player count is chosen and again after the last player picks.
	/// Three clicks on buttons 1, 0 and 1 store those eraser numbers for players 0, 1 and 2 in that
	/// order, and the object-count choice then leads to the stage select.
	/// </summary>
	[Fact]
	public void VersusPlayersChooseInTurnThenTheObjectCountLeadsToTheStageSelect()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
		GameSaveData.OpenEraser(0);
		GameSaveData.OpenEraser(1);
		BuildEraserSelect();
		Assert.Equal(-1, select.GetTurnPlayer());
		select.ClickThreePlayerButton();
		Assert.Equal(3, Scene_PuckSelect.GetPlayerNum());
		foreach (int b in new[] { 1, 0, 1 }) pages[0].mPuckButton[b].ClickPuckFrame();
		Assert.Equal(new[] { 1, 0, 1 }, Enumerable.Range(0, 3).Select(PuckStatusManager.GetMultiUseEraserNo));
		Assert.Equal(-1, select.GetTurnPlayer());
		Assert.True(select.mSelectObjectNumManager.gameObject.activeSelf);

		select.mSelectObjectNumManager.ClickObjThreeButton();
		EngineLoop.RunSeconds(2f);
		Assert.Equal(3, Scene_PuckSelect.GetObjectNum());
		Assert.True(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.MULTI_STAGE_SELECT));
	}

	/// <summary>
	/// Eraser 21 is priced at 500 points. With 0 points, the unlock dialog's first button leads on
	/// to the point-get dialog. With 600 points the same button buys it: 600 - 500 leaves 100, the
	/// lock hides, and the use eraser stays 0. Eraser 111, placed on a deluxe-page button, only
	/// shows a text containing 10 and stays locked.
	/// </summary>
	[Fact]
	public void ALockedEraserOpensItsUnlockRuleAndPointsBuyIt()
	{
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		BuildEraserSelect();
		var dialog = SingletonCustom<Tk2dDialogManager>.Instance;
		// Eraser 21 costs 500P: without the points the dialog offers the point-get dialog.
		var priced = pages[1].mPuckButton[4];
		Assert.Equal(21, priced.GetEraserNo());
		priced.ClickPuckFrame();
		Assert.True(dialog.IsOpenDialog());
		dialog.ClickButton(0);
		EngineLoop.RunSeconds(0.6f);
		Assert.True(SingletonCustom<PointGetManager>.Instance.IsOpenDialog());

		GameSaveData.SetEraserPoint(600);
		priced.ClickPuckFrame();
		dialog.ClickButton(0);
		Assert.True(GameSaveData.IsEraserUnlock(21));
		Assert.Equal(100, GameSaveData.GetEraserPoint());
		Assert.False(Locked(priced));
		Assert.Equal(0, PuckStatusManager.GetUsePuckNo());

		// An eraser won by online wins cannot be bought: the dialog tells the wins it needs.
		EngineLoop.RunSeconds(1f);
		var reward = pages[2].mPuckButton[0];
		reward.UpdateButtonData(111);
		reward.ClickPuckFrame();
		Assert.Contains("10", dialog.mText.text);
		Assert.False(GameSaveData.IsEraserUnlock(111));
	}

	/// <summary>
	/// Three buttons and two lock objects make up the area select, and area 0 counts as unlocked
	/// from the start. Clicking area 2 while it is locked leaves the title scene in place, and
	/// AREA_CLEAR_NUM, set to 4, reads 0 afterwards. Once area 2 is unlocked, the click starts the
	/// main scene with area 2, saved endless progress 9 and the first-area flag false.
	/// </summary>
	[Fact]
	public void SingleAreaSelectStartsAnOpenAreaAndIgnoresALockedOne()
	{
		var root = new GameObject("Scene_SingleAreaSelect");
		root.SetActive(false);
		var area = root.AddComponent<Scene_SingleAreaSelect>();
		area.mButton = Enumerable.Range(0, 3).Select(i => Add<SingleAreaSelect_Button>(root, "Button" + i)).ToArray();
		area.mLockObj = Objs(root, "Lock", 2);
		area.mInfoText = new[] { Add<TextMesh>(root, "Info0"), Add<TextMesh>(root, "Info1") };
		area.mAreaText = new TextMesh[0];
		area.mScrollManager = Scroll(root, "Scroll");
		area.mLeftArrow = Child(root, "Left");
		area.mRightArrow = Child(root, "Right");
		root.SetActive(true);
		EngineLoop.Step();
		Assert.True(Scene_SingleAreaSelect.IsAreaUnlockButton(0));

		PlayerPrefs.SetInt("AREA_CLEAR_NUM", 4);
		area.mButton[2].ClickButton();
		EngineLoop.RunSeconds(2f);
		Assert.False(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));
		Assert.Equal(0, PlayerPrefs.GetInt("AREA_CLEAR_NUM"));

		// Area 2 opens after the boss of stage 10: it starts at progress 9, not counted for the ranking.
		Scene_SingleAreaSelect.SetAreaUnlockButton(2);
		area.mButton[2].ClickButton();
		EngineLoop.RunSeconds(2f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));
		Assert.Equal(2, Scene_SingleAreaSelect.GetSelectAreaNo());
		Assert.Equal(9, GameSaveData.LoadEndlessNowData());
		Assert.False(Scene_SingleAreaSelect.GetStartFirstAreaFlg());
	}

	/// <summary>
	/// The stage select has 18 buttons and 10 lock objects. With area 3 unlocked, lock object 2 is
	/// hidden and lock 3 shown. Button id 9 does nothing, and id 1000, the random button, starts
	/// the main scene with a stage drawn from the asserted set.
	/// </summary>
	[Fact]
	public void VersusStageSelectPlaysOpenStagesAndDrawsTheRandomOneFromThem()
	{
		var root = new GameObject("Scene_MultiStageSelect");
		root.SetActive(false);
		var stages = root.AddComponent<Scene_MultiStageSelect>();
		stages.mButton = Enumerable.Range(0, 18).Select(i => Add<MultiStageSelect_Button>(root, "Button" + i)).ToArray();
		stages.mLockObj = Objs(root, "Lock", 10);
		stages.mScrollManager = Scroll(root, "Scroll");
		stages.mLeftArrow = Child(root, "Left");
		stages.mRightArrow = Child(root, "Right");
		Scene_SingleAreaSelect.SetAreaUnlockButton(3);
		root.SetActive(true);
		EngineLoop.Step();
		Assert.False(stages.mLockObj[2].activeSelf);
		Assert.True(stages.mLockObj[3].activeSelf);

		// Stage 9 needs area 4: locked, nothing happens.
		stages.ClickButton(9);
		EngineLoop.RunSeconds(2f);
		Assert.False(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));

		// The random button picks among stages 0-5, 16 and 8 (area 3's stage).
		stages.ClickButton(1000);
		EngineLoop.RunSeconds(2f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));
		Assert.Contains(Scene_MultiStageSelect.GetSelectStageNo(), new[] { 0, 1, 2, 3, 4, 5, 8, 16 });
	}
}
