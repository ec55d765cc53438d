using System.IO;
using UnityEngine;
using Xunit;

// Touch, scrolling and screenshot rules that the select screens, flicks and result screens rest on.
public class SharedTests
{
	public SharedTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		// The UI camera: orthographic, one world unit per screen pixel, the screen's centre at the origin.
		var cameraObj = new GameObject("UICamera");
		var camera = cameraObj.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2f;
		new GameObject("GlobalCameraManager").AddComponent<GlobalCameraManager>().mMainCamera = cameraObj;
		new GameObject("TouchManager").AddComponent<TouchManager>();
	}

	static TouchManager Touch { get { return SingletonCustom<TouchManager>.Instance; } }

	static void Drag(Vector3 from, Vector3 to)
	{
		EngineInput.Press(from);
		EngineLoop.Step();
		EngineInput.Move(to);
		EngineLoop.Step();
		EngineInput.Release();
		EngineLoop.Step();
	}

	[Fact]
	public void FlickIsMeasuredFromTheDownPointInUiUnits()
	{
		EngineInput.Press(new Vector3(320f, 568f, 0f));
		EngineLoop.Step();
		Assert.True(Touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0) && Touch.TouchFlg(0));
		Assert.Equal(Vector3.zero, Touch.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, 0));

		EngineInput.Move(new Vector3(320f, 468f, 0f));
		EngineLoop.Step();
		Assert.False(Touch.CheckTouchDown(0));
		Assert.True(Touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE, 0) && Touch.CheckTouchMove(0, 30f));
		Assert.Equal(-100f, Touch.GetMouseDeltaPos().y, 3);
		Assert.Equal(100f, Touch.MoveLength(0), 3);
		Assert.Equal(-1f, Touch.MoveDir(0).y, 3);

		// The release keeps the drag for the shot; the flag lasts one frame.
		EngineInput.Release();
		EngineLoop.Step();
		Assert.True(Touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0) && !Touch.TouchFlg(0));
		Assert.Equal(100f, Touch.MoveLength(), 3);
		Assert.Equal(-100f, Touch.GetTouchPos(TouchManager.TOUCH_TYPE.UP).y, 3);
		EngineLoop.Step();
		Assert.False(Touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0));
	}

	[Fact]
	public void PagesScrollByDragAndButtonsAndSettleOnAnAnchor()
	{
		var scrollObj = new GameObject("Pages");
		scrollObj.SetActive(false);
		var scroll = scrollObj.AddComponent<ScrollManager>();
		scroll.mScrollObj = new GameObject("ScrollObj").transform;
		scroll.mScrollObj.parent = scrollObj.transform;
		scrollObj.SetActive(true);
		scroll.SetEndAnchorPos(-1500f, 0f, 0f);
		scroll.SetAutoScrollAnchor(new[] { Vector3.zero, new Vector3(-750f, 0f, 0f), new Vector3(-1500f, 0f, 0f) });

		// A drag of 400 to the left passes the middle of the first page: it settles on page 1.
		Drag(new Vector3(500f, 568f, 0f), new Vector3(100f, 568f, 0f));
		Assert.True(scroll.GetScrollFlg() && scroll.GetScrollLength() >= 50f);
		EngineLoop.RunSeconds(1f);
		Assert.Equal(1, scroll.GetNowAnchorNo());
		Assert.Equal(-750f, scroll.GetScrollObj().localPosition.x, 3);
		Assert.False(scroll.GetScrollFlg());

		// A button's jump of five pages stops at the last one, and a drag cannot pass the end.
		scroll.ForcingMove(scroll.GetNowAnchorNo() + 5);
		EngineLoop.RunSeconds(1f);
		Assert.Equal(2, scroll.GetNowAnchorNo());
		EngineInput.Press(new Vector3(500f, 568f, 0f));
		EngineLoop.Step();
		EngineInput.Move(new Vector3(100f, 568f, 0f));
		EngineLoop.Step();
		Assert.Equal(-1500f, scroll.GetScrollObj().localPosition.x, 3);
		EngineInput.Release();
		EngineLoop.Step();

		// While a dialog is open the page does not move, and a tap reads as no drag.
		scroll.SetDisableFlg(true);
		Drag(new Vector3(100f, 568f, 0f), new Vector3(500f, 568f, 0f));
		Assert.Equal(-1500f, scroll.GetScrollObj().localPosition.x, 3);
		Assert.Equal(0f, scroll.GetScrollLength());
		scroll.MovePos(0);
		Assert.Equal(0f, scroll.GetScrollObj().localPosition.x, 3);
	}

	[Fact]
	public void ClosingTheScreenShotPreviewLiftsTheGamePause()
	{
		PlayerPrefs.SetInt(AudioManager.PREF_SE_FLG, 0);
		new GameObject("AudioManager").AddComponent<AudioManager>();
		var manager = new GameObject("ScreenShotManager").AddComponent<ScreenShotManager>();
		manager.dialogObject = new GameObject("Dialog");
		manager.dialogObject.transform.parent = manager.transform;
		manager.dialogObject.SetActive(false);
		manager.mScreenShotRenderer = manager.dialogObject.AddComponent<MeshRenderer>();

		Directory.CreateDirectory(Application.persistentDataPath);
		// What a scene's screenshot button does.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
		var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		string path = manager.Shot(ref tex, "JPG");
		manager.SetTexturePath(path);
		manager.ShowScreenShot(true);
		Assert.True(File.Exists(path) && path.EndsWith(".jpg"));
		Assert.True(manager.IsDialogFlg());

		manager.ClickCloseButton();
		Assert.False(manager.IsDialogFlg());
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE));
	}

	[Fact]
	public void TiltAndTurnHelpersFollowTheFallChecks()
	{
		var t = new GameObject("Target").transform;
		t.eulerAngles = new Vector3(-60f, 0f, 30f);
		Vector3 rot = t.GetNegativeNumberRotation();
		Assert.Equal(300f, rot.x, 3);
		Assert.Equal(30f, rot.z, 3);

		// A point turned about Y keeps its distance and goes from +z toward +x.
		Vector3 p = CalcManager.PosRotation2D(new Vector3(0f, 0f, 1f), CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y);
		Assert.Equal(1f, p.x, 3);
		Assert.Equal(0f, p.z, 3);
		Assert.Equal(1f, CalcManager.Vec2Cross(new Vector2(1f, 0f), new Vector2(0f, 1f)), 3);

		int[] order = CalcManager.ShuffleList(new[] { 0, 1, 2, 3 });
		System.Array.Sort(order);
		Assert.Equal(new[] { 0, 1, 2, 3 }, order);
	}
}
