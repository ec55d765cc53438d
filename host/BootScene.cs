// The start's part of the host: builds what the game's first scene holds (the managers that live for the whole run)
// and sets the fields that the inspector would set. The tests build the same boot scene through it.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class BootScene
{
	/// <summary>
	/// Set at the start of each Build and replaced on every call; every Build helper below parents
	/// its objects under it, so they only work after Build has assigned it.
	/// </summary>
	public static GameObject Root;

	/// <summary>Builds the boot scene inactive, wires it, then wakes it as the engine does when a scene opens.</summary>
	public static SceneManager Build()
	{
		Root = new GameObject("GameRoot");
		// Children created under an inactive root are inactive in the hierarchy, so components
		// added below do not wake until every field has been wired.
		Root.SetActive(false);

		// Registered before the scene manager's anchor prefab is loaded by this same name further
		// down. It is not parented to the root, so it stays active.
		EngineLoop.PutResource("OtherManagerAnchor", new GameObject("OtherManagerAnchor"));

		var loading = Child(Root, "LoadingManager").AddComponent<LoadingManager>();
		loading.mFadeSprite = Sprite(Child(loading.gameObject, "Fade"));
		loading.mFadeSprite.gameObject.SetActive(false);
		loading.mLoadingObject = Child(loading.gameObject, "Loading");
		loading.mLoadingObject.SetActive(false);

		var scene = Child(Root, "SceneManager").AddComponent<SceneManager>();
		scene.mLoadingManager = loading;
		// The anchor field is private, so it is written through Set. A misspelt name throws
		// MissingFieldException here instead of leaving the field empty.
		Set(scene, "mOtherManagerAnchorPref", Resources.Load("OtherManagerAnchor"));

		BuildAdManager();
		BuildAudioManager();
		BuildDialogManager();
		BuildGlobalManagers();

		// Activating the root wakes every manager built above at once, with its fields already
		// set.
		Root.SetActive(true);
		return scene;
	}

	static void BuildAdManager()
	{
		var go = Child(Root, "AdManager");
		Child(go, "Fello").AddComponent<FelloAd>();
		var ad = go.AddComponent<AdManager>();
		ad.nativeAd = NativeAdPanel(go, "NativeAd");
		ad.nativeResultAd = NativeAdPanel(go, "NativeResultAd");
		ad.appQuitDialog = Child(go, "AppQuitDialog").AddComponent<AppQuitDialog>();
		ad.appQuitDialog.mDialogObject = Child(ad.appQuitDialog.gameObject, "Dialog");
		ad.appQuitDialog.mDialogObject.SetActive(false);
		ad.appQuitDialog.mHouseAdImage = Child(ad.appQuitDialog.mDialogObject, "HouseAd").AddComponent<RawImage>();
		// The loop takes its length from mNativeHouseAd and indexes mNativeHouseAdEn with the same
		// i. Both arrays must already exist on the new component, and the English one must be at
		// least as long.
		for (int i = 0; i < ad.mNativeHouseAd.Length; ++i)
		{
			ad.mNativeHouseAd[i] = new Texture2D(2, 2);
			ad.mNativeHouseAdEn[i] = new Texture2D(2, 2);
		}
		ad.mDialogObj = Child(go, "NoVideoDialog");
		ad.mDialogObj.SetActive(false);
		ad.mDialogBack = Child(go, "NoVideoDialogBack");
		ad.mDialogBack.SetActive(false);
	}

	/// <summary>
	/// Builds one native ad slot: a Panel child holding Title, Description and Image. It is used
	/// for both ad slots.
	/// </summary>
	static NativeAd NativeAdPanel(GameObject parent, string name)
	{
		var ad = Child(parent, name).AddComponent<NativeAd>();
		ad.mAdObject = Child(ad.gameObject, "Panel");
		ad.mTitle = Child(ad.mAdObject, "Title").AddComponent<Text>();
		ad.mDescription = Child(ad.mAdObject, "Description").AddComponent<Text>();
		ad.mImage = Child(ad.mAdObject, "Image").AddComponent<RawImage>();
		return ad;
	}

	static void BuildAudioManager()
	{
		var audio = Child(Root, "AudioManager").AddComponent<AudioManager>();
		// GetNames lists members by value, and the range stops before MAX_NUM. For example,
		// members A, B, MAX_NUM (=2) give ["A","B"], so each resource name is an enum member's
		// name.
		Set(audio, "mBgmResourcesName", Enum.GetNames(typeof(AudioManager.BGM_INDEX))[..(int)AudioManager.BGM_INDEX.MAX_NUM]);
		Set(audio, "mSeResourcesName", Enum.GetNames(typeof(AudioManager.SE_INDEX))[..(int)AudioManager.SE_INDEX.MAX_NUM]);
	}

	static void BuildDialogManager()
	{
		var dialog = Child(Root, "Tk2dDialogManager").AddComponent<Tk2dDialogManager>();
		dialog.mDialogObject = Child(dialog.gameObject, "Dialog");
		dialog.mText = Child(dialog.mDialogObject, "Text").AddComponent<TextMesh>();
		dialog.mButtonAnchor = Child(dialog.mDialogObject, "Buttons").transform;
		dialog.mDialogObject.SetActive(false);

		// The button template is not parented to the root, so it stays active. It is both
		// registered as a resource and handed to the dialog as its prefab.
		var button = new GameObject("DialogButton");
		EngineLoop.PutResource("Dialog/DialogButton", button);
		var dialogButton = button.AddComponent<Tk2dDialogButton>();
		dialogButton.mText = Child(button, "Text").AddComponent<TextMesh>();
		dialogButton.mTexture = Sprite(button);
		dialog.mButtonPref = button;
	}

	static void BuildGlobalManagers()
	{
		Child(Root, "NiftyNetwork").AddComponent<NiftyNetwork>();
		Child(Root, "TouchManager").AddComponent<TouchManager>();
		var camera = Child(Root, "UICamera");
		var uiCamera = camera.AddComponent<Camera>();
		uiCamera.orthographic = true;
		// For example, a 640-pixel-high screen gives a size of 320.
		uiCamera.orthographicSize = Screen.height / 2f;		// the 2D UI is laid out a unit a pixel
		// The camera manager receives the GameObject, not the Camera component.
		Child(Root, "GlobalCameraManager").AddComponent<GlobalCameraManager>().mMainCamera = camera;

		var shot = Child(Root, "ScreenShotManager").AddComponent<ScreenShotManager>();
		shot.dialogObject = Child(shot.gameObject, "Preview");
		shot.mScreenShotRenderer = Child(shot.dialogObject, "Picture").AddComponent<MeshRenderer>();
		shot.dialogObject.SetActive(false);

		var help = Child(Root, "Scene_Help").AddComponent<Scene_Help>();
		help.mHelpObj = Child(help.gameObject, "Help");
		help.mHelpManager = help.mHelpObj.AddComponent<HelpManager>();
		help.mHelpManager.mHelpList = new GameObject[] { Child(help.mHelpObj, "Page0"), Child(help.mHelpObj, "Page1") };
		help.mHelpObj.SetActive(false);

		var cutIn = Child(Root, "CutInManager").AddComponent<CutInManager>();
		cutIn.mCutInObj = Child(cutIn.gameObject, "CutIn");
		// Number also registers a "Number/Digit" template each time it is called.
		cutIn.mPointNumber = Number(Child(cutIn.mCutInObj, "Point"));
		cutIn.mCutInObj.SetActive(false);

		var gameCenter = Child(Root, "GameCenterManagerCustom").AddComponent<GameCenterManagerCustom>();
		// Index i is board number i, the index SubmitLeaderBoard reads.
		gameCenter.LEADER_BOARD_ID = new string[] { "endless", "hard1", "hard2", "hard3", "hard4", "hard5", "hard6", "goeraser" };
	}

	/// <summary>A digit display as the game's number prefabs hold it: one font per FONT_TYPE, sprites named by character.</summary>
	public static NumberSpriteManager Number(GameObject go)
	{
		var number = go.AddComponent<NumberSpriteManager>();
		// There is one font per FONT_TYPE value below MAX. Each font sits on its own child,
		// "Font0", "Font1" and so on, with the same fifteen sprite names: ten digits and five
		// signs.
		number.mFont = new tk2dSpriteCollectionData[(int)NumberSpriteManager.FONT_TYPE.MAX];
		for (int i = 0; i < number.mFont.Length; ++i)
		{
			number.mFont[i] = Child(go, "Font" + i).AddComponent<tk2dSpriteCollectionData>();
			number.mFont[i].spriteNames = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ",", ".", ":", "-", "/" };
		}
		// The digit template has no parent and is kept as the sprite prefab.
		var digit = new GameObject("Digit");
		EngineLoop.PutResource("Number/Digit", digit);
		number.mSpritePref = Sprite(digit);
		number.SIZE = 1f;
		return number;
	}

	/// <summary>
	/// The tk2dSprite is added before its controller, and only the controller is returned.
	/// </summary>
	public static tk2dSpriteController Sprite(GameObject go)
	{
		go.AddComponent<tk2dSprite>();
		return go.AddComponent<tk2dSpriteController>();
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Sets a serialized private field, as the inspector does.</summary>
	public static void Set(object target, string field, object value)
	{
		// The walk goes up through the base types because GetField with NonPublic does not return
		// private fields declared on a base class.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
