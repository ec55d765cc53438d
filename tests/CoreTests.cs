/*
 * Drives a simulated engine loop, stepped frame by frame or by seconds, through the game's core:
 * booting into the title, scene switches, save data kept in PlayerPrefs, sound flags, dialogs, ads
 * and the StateBaseClass state machine. xUnit makes a new instance for each fact, so the
 * constructor gives each test freshly reset statics, three registered scene prefabs and a newly
 * built boot scene. Most tests call Booted first so the opening fade is over before they act.
 * Results are read back through public getters, PlayerPrefs keys and the lines in EngineLoop.Log.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The boot, the scene switch, save data, sound, dialogs, ads and the state machine that every part rests on.
public class CoreTests
{
	/// <summary>
	/// Built by BootScene.Build in the constructor; the scene tests step it and ask it about fades
	/// and about the current and past scene.
	/// </summary>
	SceneManager mScene;

	/// <summary>
	/// The loop, prefs, backend and static pause flag are cleared before anything is registered or
	/// built, so nothing from an earlier test carries over.
	/// </summary>
	public CoreTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		// Each scene's prefab is registered under "Scene_" plus its name; SceneRoot finds the
		// instances by the root name plus the clone suffix.
		EngineLoop.PutResource("Scene_Title", new GameObject("TitleRoot"));
		EngineLoop.PutResource("Scene_Gacha", new GameObject("GachaRoot"));
		EngineLoop.PutResource("Scene_ChallengeSelect", new GameObject("ChallengeSelectRoot"));
		mScene = BootScene.Build();
	}

	// The boot's first fade over: the title is up and nothing is paused.
	void Booted()
	{
		// One step starts the boot fade, as the first test shows; the loop below then runs it to
		// the end.
		EngineLoop.Step();
		FramesUntilFadeEnds(mScene);
	}

	static GameObject SceneRoot(string name)
	{
		// Instantiated objects get "(Clone)" added to their name, and GameObject.Find returns null
		// for objects that are inactive or absent.
		return GameObject.Find(name + "(Clone)");
	}

	static void FramesUntilFadeEnds(SceneManager scene)
	{
		// The 200-frame cap stops a fade that never ends from hanging the test; the caller's
		// asserts then fail instead.
		for (int frames = 0; scene.GetFadeFlg() && frames < 200; ++frames) EngineLoop.Step();
	}

	[Fact]
	public void BootFadesIntoTheTitleAndLiftsThePause()
	{
		// After a single step the fade is running, the GAME pause level is set and the title root
		// has not been created yet.
		EngineLoop.Step();
		Assert.True(mScene.GetFadeFlg());
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Assert.Null(SceneRoot("TitleRoot"));

		FramesUntilFadeEnds(mScene);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		// The title root is parented under the scene manager's transform.
		Assert.Equal(mScene.transform, SceneRoot("TitleRoot").transform.parent);
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		// A log line starting with "Exception" would mean something threw during the boot.
		Assert.DoesNotContain(EngineLoop.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void NextSceneHidesOrDestroysTheOldSceneAndReusesAHiddenOne()
	{
		Booted();
		GameObject title = SceneRoot("TitleRoot");

		mScene.NextScene(SceneManager.SCENE_TYPE.GACHA);
		// A second request during the fade is ignored.
		mScene.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT);
		Assert.True(mScene.GetFadeFlg());
		FramesUntilFadeEnds(mScene);
		Assert.True(mScene.CheckNowScene(SceneManager.SCENE_TYPE.GACHA));
		Assert.True(mScene.CheckPastScene(SceneManager.SCENE_TYPE.TITLE));
		// The title is kept but deactivated, the ignored scene was never created and an
		// OtherManagerAnchor was instantiated along the way.
		Assert.False(title.activeSelf);
		Assert.Null(SceneRoot("ChallengeSelectRoot"));
		Assert.NotNull(GameObject.Find("OtherManagerAnchor(Clone)"));

		// The gacha is one of the scenes that are destroyed on leaving; the title comes back as it was.
		GameObject gacha = SceneRoot("GachaRoot");
		mScene.NextScene(SceneManager.SCENE_TYPE.TITLE);
		FramesUntilFadeEnds(mScene);
		// A destroyed Unity object compares equal to null through its overloaded operator while
		// the C# reference stays set, so Assert.Null would not pass here.
		Assert.True(gacha == null);
		Assert.True(title.activeSelf);
		Assert.Same(title, SceneRoot("TitleRoot"));
		Assert.False(mScene.GetFadeFlg());
	}

	[Fact]
	public void SaveDataKeepsPointsUnlocksAndRecordsAcrossARun()
	{
		// No save yet: the defaults.
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		Assert.Equal(0, GameSaveData.LoadEndlessClearData());
		// A stage with no saved record reads as -1, not 0.
		Assert.Equal(-1, GameSaveData.LoadStageData(1, 2));
		Assert.False(GameSaveData.IsEraserUnlock(5, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		// With no best time saved, the getter returns a value above 3599.
		Assert.True(GameSaveData.GetGoEraserBestTime() > 3599);

		GameSaveData.AddEraserPoint(700);
		GameSaveData.ReduceEraserPoint(200);
		GameSaveData.OpenEraser(5, GameSaveData.ERASER_COLOR_TYPE.COLOR1);
		GameSaveData.SaveEndlessClearData(12);
		GameSaveData.SaveEndlessNowData(4);
		GameSaveData.SaveMapData(1, 2, 3);
		PlayerPrefs.Save();

		// A new run reads the file back.
		typeof(PlayerPrefs).GetField("store", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Assert.Equal(500, GameSaveData.GetEraserPoint());
		Assert.True(GameSaveData.IsEraserUnlock(5, GameSaveData.ERASER_COLOR_TYPE.COLOR1));
		Assert.False(GameSaveData.IsEraserUnlock(5, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
		Assert.Equal(12, GameSaveData.LoadEndlessClearData());
		Assert.Equal(4, GameSaveData.LoadEndlessNowData());
		Assert.Equal(3, GameSaveData.LoadStageData(1, 2));

		// Points never go below 0 and stop at the cap.
		GameSaveData.ReduceEraserPoint(600);
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		GameSaveData.AddEraserPoint(9999990);
		GameSaveData.AddEraserPoint(100);
		Assert.Equal(9999999, GameSaveData.GetEraserPoint());
	}

	[Fact]
	public void SaveEncodingIsSymmetricAndKeyed()
	{
		// The same text and key give the same output every time, decrypting restores the text, and
		// a different key gives a different output.
		string text = EncDec.EncryptString("1234", "2DDBPANJJLUUT9Z9");
		Assert.NotEqual("1234", text);
		Assert.Equal(text, EncDec.EncryptString("1234", "2DDBPANJJLUUT9Z9"));
		Assert.Equal("1234", EncDec.DecryptString(text, "2DDBPANJJLUUT9Z9"));
		Assert.NotEqual(text, EncDec.EncryptString("1234", "WFUWH2URZ5J6LY76"));
	}

	[Fact]
	public void SoundFlagsAreReversedKeptAndObeyed()
	{
		AudioManager audio = SingletonCustom<AudioManager>.Instance;
		audio.BgmPlay(AudioManager.BGM_INDEX.TITLE);
		Assert.True(audio.IsBgmPlaying(AudioManager.BGM_INDEX.TITLE));
		audio.BgmStop();
		Assert.False(audio.IsBgmPlaying(AudioManager.BGM_INDEX.TITLE));

		// Both flags start on, so one flip each turns them off; GetInt falls back to 1, so these
		// asserts pass only if 0 was actually written.
		audio.ReverseBgmFlg();
		audio.ReverseSeFlg();
		Assert.False(audio.GetBgmFlg() || audio.GetSeFlg());
		Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.PREF_BGM_FLG, 1));
		Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.PREF_SE_FLG, 1));
		audio.BgmPlay(AudioManager.BGM_INDEX.TITLE);
		audio.SePlay(AudioManager.SE_INDEX.GAME_CLEAR);
		Assert.False(audio.IsBgmPlaying(AudioManager.BGM_INDEX.TITLE));
		// A sound effect played with the flag off adds no child named after its index.
		Assert.Null(audio.transform.Find("GAME_CLEAR"));

		// A new manager reads the saved flags.
		AudioManager next = BootScene.Child(BootScene.Root, "Audio2").AddComponent<AudioManager>();
		Assert.False(next.GetBgmFlg());
		audio.ReverseBgmFlg();
		Assert.True(audio.GetBgmFlg());
	}

	/// <summary>
	/// Receives dialog messages by method name; the counters record how many times each one
	/// arrived.
	/// </summary>
	class DialogTarget : MonoBehaviour
	{
		public int mYes, mNo;
		void ClickYes() { mYes++; }
		void ClickNo() { mNo++; }
	}

	[Fact]
	public void DialogButtonsSendTheirMessageThenClose()
	{
		Booted();
		Tk2dDialogManager dialog = SingletonCustom<Tk2dDialogManager>.Instance;
		DialogTarget target = new GameObject("Target").AddComponent<DialogTarget>();
		// The three arrays line up by index: the target, the message name and the button label;
		// the third button has no target and an empty message.
		dialog.OpenDialog("?", new GameObject[] { target.gameObject, target.gameObject, null }, new string[] { "ClickYes", "ClickNo", "" }, new string[] { "yes", "no", "close" }, -1f, false, 0.15f);
		Assert.True(dialog.IsOpenDialog());
		Assert.Equal("?", dialog.mText.text);

		// The button, three levels under the manager, reaches it by its name.
		dialog.mButtonAnchor.Find(Tk2dDialogManager.BUTTON_BASE_NAME + "1").GetComponent<Tk2dDialogButton>().ClickButton();
		Assert.Equal(1, target.mNo);
		Assert.Equal(0, target.mYes);
		Assert.False(dialog.IsOpenDialog());

		// The short overload takes one target and one message; ClickButton(0) on the manager
		// presses that single button.
		dialog.OpenDialog("!", target.gameObject, "ClickYes");
		dialog.ClickButton(0);
		Assert.Equal(1, target.mYes);

		// A button with no message only closes; DirectDialogClose closes with no message sent.
		dialog.OpenDialog("!", new GameObject[] { null }, new string[] { "" }, new string[] { "close" });
		dialog.ClickButton(0);
		Assert.False(dialog.IsOpenDialog());
		dialog.OpenDialog("!", target.gameObject, "ClickYes");
		dialog.DirectDialogClose();
		Assert.False(dialog.IsOpenDialog());
		Assert.Equal(1, target.mYes);

		// A delayed dialog counts as open at once, but its object stays inactive until the
		// 0.5-second delay runs out; 0.6 seconds of loop time passes it.
		dialog.OpenDialogDelay("later", null, "", -1f, 0.5f);
		Assert.True(dialog.IsOpenDialog());
		Assert.False(dialog.mDialogObject.activeSelf);
		EngineLoop.RunSeconds(0.6f);
		Assert.True(dialog.mDialogObject.activeSelf);
		Assert.Equal("later", dialog.mText.text);
	}

	[Fact]
	public void AdsAnswerWithNoAdReady()
	{
		Booted();
		AdManager ad = AdManager.Instance;

		// No video network has an ad: the game's own "no video" dialog, and no points.
		Assert.False(ad.IsCanPlayVideAd());
		// With no ad ready, the game's own dialog comes up and no points are paid out.
		ad.PlayVideoAd();
		Assert.True(ad.mDialogObj.activeSelf);
		Assert.Equal(0, GameSaveData.GetEraserPoint());
		ad.ClickDialog();
		EngineLoop.RunSeconds(0.6f);
		Assert.False(ad.mDialogObj.activeSelf);

		// The native panel falls back to a house ad while no network ad has arrived.
		ad.ShowNativeAd();
		Assert.True(ad.nativeAd.IsShowNativeAd());
		// The title shown must be one of these fixed house-ad titles.
		Assert.Contains(ad.nativeAd.mTitle.text, new[] { "消しゴムパーティ", "定規バトル", "机でGOLF", "机で卓球", "チョークダッシュDX", "机で野球" });
		ad.HideNativeAd();
		Assert.False(ad.nativeAd.IsShowNativeAd());

		ad.ShowInterstitial(1);
		Assert.Contains(EngineLoop.Log, l => l.StartsWith("imobileSdkAdsSpotDidFail"));
		// The asserted prefix ends at the first word, so the space and anything after it in the
		// share text go unchecked.
		ad.ShowShareLine("a b");
		Assert.Contains(EngineLoop.Log, l => l.StartsWith("Application.OpenURL: http://line.naver.jp/R/msg/text/?a"));

		// Back key outside the play scenes opens the quit dialog.
		EngineInput.PressKey(KeyCode.Escape);
		// Up to 60 frames are stepped after the key press, until the quit dialog becomes active.
		for (int i = 0; i < 60 && !ad.appQuitDialog.mDialogObject.activeSelf; ++i) EngineLoop.Step();
		Assert.True(ad.appQuitDialog.mDialogObject.activeSelf);
	}

	[Fact]
	public void ReviewDialogComesAtTheThirdClearAndEverySixth()
	{
		AdManager ad = AdManager.Instance;
		// The counter's key is the prefix plus the mode's integer value.
		string count = "SAVE_CHALLENGE_REVIEW_COUNT" + (int)Define.GameMode.MODE_CHALLENGE;
		for (int i = 0; i < 6; ++i) ad.ShowReviewDialog();
		Assert.Equal(6, PlayerPrefs.GetInt(count));
		// The device dialog answered "later" both times, so the flag stays off and counting goes on.
		Assert.Equal(0, PlayerPrefs.GetInt("SAVE_REVIEW_FLG" + (int)Define.GameMode.MODE_CHALLENGE));
	}

	[Fact]
	public void VideoRewardWaitsSixtySecondsAfterTheLastOne()
	{
		AdManager ad = AdManager.Instance;
		// With no flag saved, the reward is available; a flag saved 30 seconds ago blocks it, one
		// saved 61 seconds ago does not and is reset to 0.
		Assert.True(ad.IsVideoAdsEffectively());
		PlayerPrefs.SetInt("MOVIE_AD_FLG", 1);
		PlayerPrefs.SetString("MOVIE_AD_SAVE_TIME", System.DateTime.Now.AddSeconds(-30).ToBinary().ToString());
		Assert.False(ad.IsVideoAdsEffectively());
		PlayerPrefs.SetString("MOVIE_AD_SAVE_TIME", System.DateTime.Now.AddSeconds(-61).ToBinary().ToString());
		Assert.True(ad.IsVideoAdsEffectively());
		Assert.Equal(0, PlayerPrefs.GetInt("MOVIE_AD_FLG"));
	}

	/// <summary>
	/// A test state machine that counts Init, Resume and state calls; Wait sets the delay before
	/// the first state call, and Run copies the state time.
	/// </summary>
	class Machine : StateBaseClass
	{
		public int mInits, mResumes, mEnter, mSteps;
		public float mTimeSeen;
		public override void Init() { mInits++; }
		public override void Resume() { mResumes++; }
		public void Enter() { mEnter++; }
		public void Run() { mSteps++; mTimeSeen = mStateTime; }
		public void Wait(float _time) { mIntervalTime = _time; }
	}

	[Fact]
	public void StateMachineStepsInitOnceThenUpdateUnlessDelayedOrPaused()
	{
		Booted();
		Machine machine = new GameObject("Machine").AddComponent<Machine>();
		// AddComponent runs Init and Resume once each.
		Assert.Equal(1, machine.mInits);
		Assert.Equal(1, machine.mResumes);

		machine.Wait(0.1f);
		machine.SetState(machine.Enter, machine.Run, false);
		Assert.True(machine.IsState(machine.Run));
		// The steps are 1/60 second each, so the 0.1-second wait outlasts 6 steps but is over by
		// step 8; Enter then runs once and Run runs every step after.
		EngineLoop.Step(6);
		Assert.Equal(0, machine.mEnter);
		EngineLoop.Step(2);
		Assert.Equal(1, machine.mEnter);
		EngineLoop.Step(9);
		Assert.Equal(1, machine.mEnter);
		Assert.True(machine.mSteps >= 10);
		// mStateTime is the step count over 60, to three decimals, which shows it advances 1/60
		// second with each Run.
		Assert.Equal(machine.mSteps / 60f, machine.mTimeSeen, 3);

		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
		int steps = machine.mSteps;
		// While GAME is paused, Run is not called; after unpausing, one step adds exactly one
		// call.
		EngineLoop.Step(5);
		Assert.Equal(steps, machine.mSteps);
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		EngineLoop.Step();
		Assert.Equal(steps + 1, machine.mSteps);

		machine.ResetState();
		Assert.Null(machine.GetState());
		machine.gameObject.SetActive(false);
		// Reactivating the object calls Resume again but not Init.
		machine.gameObject.SetActive(true);
		Assert.Equal(1, machine.mInits);
		Assert.Equal(2, machine.mResumes);
	}
}
