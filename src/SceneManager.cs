/*
 * Keeps one root object per scene type as a child of this object and switches between them behind
 * a fade run by mLoadingManager. NextScene records the target in mNextScene and starts the fade.
 * LoadScene shifts the history (past, now) and either reactivates the kept object for the scene or
 * instantiates it from Resources by name. DestroyScene acts on whatever mNowScene holds, so it
 * must run before LoadScene replaces mNowScene. Some scenes are destroyed and their assets
 * unloaded; others are only deactivated and reused.
 */
using UnityEngine;

public class SceneManager : SingletonCustom<SceneManager>
{
	//インスペクター設定
	[HeaderAttribute("開始シーン")]
	[SerializeField]private SCENE_TYPE								START_SCENE;		//最初のシーン

	//シーン毎にオブジェクトを管理
	public LoadingManager											mLoadingManager;
	/// <summary>
	/// Only updated by LoadScene, from the value mNowScene held before the switch.
	/// </summary>
	private SCENE_TYPE												mPastScene;			//1つ前のシーン
	private SCENE_TYPE												mNowScene;			//現在のシーン
	/// <summary>
	/// Set by NextScene and read by LoadScene when it is called with MAX.
	/// </summary>
	private SCENE_TYPE												mNextScene;			//次のシーン
	private GameObject[]											mSceneObject;		//シーンライト管理
	private GameObject[]											mSceneObjectPref;	//シーンプレハブライト管理
	/// <summary>
	/// Indexed by (int)SCENE_TYPE, so the order must match the enum: one name per value below MAX.
	/// A new enum value with no name here makes LoadScene index past the end.
	/// </summary>
	private string[] LOAD_SCENE_NAME  =	{ "Scene_Title",
												"Scene_Main",
												"Scene_PuckSelect",
												"Scene_ChallengeSelect",
												"Scene_Challenge",
												"Scene_MultiStageSelect",
												"Scene_SingleAreaSelect",
												"Scene_Gacha",
												"Scene_MiniGame",
												"Scene_Online",
												"Scene_Customize",
												"Scene_CustomizeSelect",
												"Scene_SchoolSeries",
												"Scene_PartyModeSelect",
												"Scene_GoEraser"};

	//ダイアログ
	public Transform mDialogAnchor;
	public GameObject mDialogManagerPref;
	public bool mDialogCreateFlg;

	//ゲームスピードアップアイコン
	[SerializeField]
	private GameObject								mOtherManagerAnchorPref;
	private GameObject								mOtherManagerAnchor;

    /// <summary>
    /// MAX is both the slot count for the scene arrays and the default meaning "use mNextScene" in
    /// LoadScene and DestroyScene.
    /// </summary>
    public enum SCENE_TYPE
    {
        TITLE               = 0,                //タイトル
        MAIN                = 1,                //メイン
        ERASER_SELECT       = 2,                //消しゴムセレクト（メインの中）
        CHALLENGE_SELECT    = 3,                //チャレンジセレクト
        CHALLENGE           = 4,                //チャレンジ
        MULTI_STAGE_SELECT  = 5,                //マルチステージセレクト
        SINGLE_AREA_SELECT  = 6,                //シングルエリアセレクト
        GACHA               = 7,                //ガチャ
        MINI_GAME           = 8,                //ミニゲーム
        ONLINE              = 9,                //オンライン対戦
        CUSTOMIZE           = 10,
        CUSTOMIZE_SELECT    = 11,
        SCHOOL_SERIES       = 12,
        PARTY_MODE_SELECT   = 13,
        GO_ERASER_MODE      = 14,
        MAX
    }

	//初期化
	private void Start() 
	{
		// Sized so every SCENE_TYPE below MAX has a slot; both arrays start all null, meaning
		// nothing is loaded or cached.
		mSceneObject				= new GameObject[(int)SCENE_TYPE.MAX];
		mSceneObjectPref			= new GameObject[(int)SCENE_TYPE.MAX];
		// NextScene here finds an empty slot and _NonLoadingScene false, so it takes the 15f
		// branch for the first fade.
		mPastScene = mNowScene	= mNextScene	= START_SCENE;
		NextScene(mNowScene, LoadingManager.FADE_TYPE.OUT, false);

		mDialogCreateFlg = false;




		// vSync is turned off because targetFrameRate is ignored while vSyncCount is non-zero.
		QualitySettings.vSyncCount = 0;					// VSyncをOFFにする
		Application.targetFrameRate = 60;				// ターゲットフレームレートを60に設定

		Input.gyro.enabled = false;				//ジャイロOFF
		Input.compass.enabled = false;			//コンパス値OFF


	}

	/// <summary>
	/// Hardware back, home or menu keys open the quit dialog only when no fade is running and the
	/// current scene is not one of the four listed.
	/// </summary>
	private void Update()
	{
		//フェード中は急需NG
		if(mLoadingManager.GetFadeFlg())						return;
		//ステートベースクラスのアップデートが動いていないシーンならここから終了ボタンを押してもアプリは終了しない
		if(	!CheckNowScene(SceneManager.SCENE_TYPE.MAIN)		&&
			!CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE)	&&
			!CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE)	&&
            !CheckNowScene(SceneManager.SCENE_TYPE.MINI_GAME))
		{
			if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			{
				//アプリ終了コールバック登録
				AdManager.Instance.ShowAppQuitDialog();
				// Returning keeps one key press from being handled again later in the frame.
				return;
			}
		}
	}

	//フェードアウト開始
	public void NextScene(SceneManager.SCENE_TYPE _scene, LoadingManager.FADE_TYPE _type = LoadingManager.FADE_TYPE.OUT, bool _NonLoadingScene = false)
	{
		//シーン遷移中機能NG
		if(mLoadingManager.GetFadeFlg()==true)						return;
		//アンカーを作って無かったら作る
		if(mOtherManagerAnchor == null && _scene != SCENE_TYPE.TITLE)
		{
			// Made only once, on the first transition to a scene other than TITLE; later calls see
			// it non-null and skip this.
			mOtherManagerAnchor = (GameObject)Instantiate(mOtherManagerAnchorPref, transform.parent.position, Quaternion.identity);
			mOtherManagerAnchor.transform.parent = transform.parent;
		}
		//ロードする場合
		mNextScene = _scene;
		// A scene whose object is still kept (deactivated) or a call with _NonLoadingScene gets 0f
		// as the third argument; a scene that must be instantiated gets 15f. Example: returning to
		// TITLE after it was deactivated uses 0f.
		if(mSceneObject[(int)_scene] != null || _NonLoadingScene)	mLoadingManager.STATE_FADE(_type, true, 0f);
		else													mLoadingManager.STATE_FADE(_type, true, 15f);
		//ゲームルール解除
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
	}

	//現在のシーン削除
	public void DestroyScene(SCENE_TYPE _scene = SCENE_TYPE.MAX)
	{
		if(mSceneObject[(int)mNowScene] != null)
		{
			// These scenes are destroyed and their slot cleared; every other scene is only
			// deactivated so LoadScene can reactivate it without instantiating again.
			if(mNowScene == SCENE_TYPE.MAIN || mNowScene == SCENE_TYPE.CHALLENGE || mNowScene == SCENE_TYPE.GACHA || mNowScene == SCENE_TYPE.MINI_GAME || mNowScene == SCENE_TYPE.ONLINE || mNowScene == SCENE_TYPE.CUSTOMIZE || mNowScene == SCENE_TYPE.CUSTOMIZE_SELECT || mNowScene == SCENE_TYPE.GO_ERASER_MODE)
			{
				Object.Destroy(mSceneObject[(int)mNowScene]);
				// Clearing the slot makes both LoadScene and NextScene treat the scene as not
				// loaded next time.
				mSceneObject[(int)mNowScene] = null;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
			else
			{
				mSceneObject[(int)mNowScene].SetActive(false);
			}
		}
	}

	//シーン読み込み
	public void LoadScene(SCENE_TYPE _scene = SCENE_TYPE.MAX)
	{
		//SCENE_TYPE.MAXならNextScene
		if(_scene == SCENE_TYPE.MAX)	_scene = mNextScene;

		//メニュー移動完了後、広告表示
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.FelloActive(true);

		for(int i = 0; i < 4; ++i)
		{
			AdManager.Instance.ShowIMobileIcon(i, false);
		}

		AdManager.Instance.HideNativeAd(true);

        // The history shifts using mNextScene, not _scene, so these two must name the same scene
        // for the checks below to match the object activated.
        mPastScene = mNowScene;
        mNowScene = mNextScene;

		//前回のシーンがある場合
        if(mSceneObject[(int)_scene] != null)					mSceneObject[(int)_scene].SetActive(true);
        else
        {
			//シーン読み込み
			if(mSceneObjectPref[(int)_scene] == null)				mSceneObjectPref[(int)_scene] = (GameObject)Resources.Load(LOAD_SCENE_NAME[(int)_scene]);
			// Parenting under this object ties the scene root to the manager's hierarchy.
			mSceneObject[(int)_scene] = Instantiate(mSceneObjectPref[(int)_scene] as GameObject, transform.position, Quaternion.identity) as GameObject;
			mSceneObject[(int)_scene].transform.parent = transform;
			//メイン以外なら
			if(mNowScene != SCENE_TYPE.MAIN && mNowScene != SCENE_TYPE.CHALLENGE && mNowScene != SCENE_TYPE.GACHA && mNowScene != SCENE_TYPE.MINI_GAME && mNowScene != SCENE_TYPE.CUSTOMIZE)
			{
				//プレハブ解放
				if(mSceneObjectPref[(int)_scene] != null)
				{
					// Outside MAIN, CHALLENGE, GACHA, MINI_GAME and CUSTOMIZE, the cached prefab
					// is dropped right after instantiation, so a later load reads it from
					// Resources again.
					mSceneObjectPref[(int)_scene] = null;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
			}
        }

		//ダイアログ削除
		SingletonCustom<Tk2dDialogManager>.Instance.DirectDialogClose();

	}

	//アプリ終了
	public void ApplicationQuit()
	{
		Debug.Log ("ApplicationQuit");
	}




	//フェード中か
	public bool GetFadeFlg()
	{
		// Forwards to mLoadingManager; other scripts use it to ignore input during transitions.
		return mLoadingManager.GetFadeFlg();
	}
	//現在のシーン取得
	public bool CheckNowScene(SCENE_TYPE _scene)
	{
		return mNowScene == _scene;
	}
	//１つ前のシーン取得
	public bool CheckPastScene(SCENE_TYPE _scene)
	{
		return mPastScene == _scene;
	}
	//現在のシーン取得
	public SCENE_TYPE GetNowScene()
	{
		return mNowScene;
	}
	//１つ前のシーン取得
	public SCENE_TYPE GetPastScene()
	{
		return mPastScene;
	}

}
