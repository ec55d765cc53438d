/*
 * Runs one challenge round as a chain of states on StateBaseClass. The chain builds the stage,
 * shows the explanation dialog or skips it on a retry, plays the start direction, and polls the
 * stage manager for clear or failure. It then settles the result, creates the result UI and ends
 * the chain with SetState(null). Button handlers for pause, screenshot and retry sit alongside it.
 * A retry flag kept in PlayerPrefs carries over a scene reload, so the reloaded scene can tell a
 * retry from a fresh entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Scene_Challenge : StateBaseClass
{
	//! 3Dカメラ
	public Camera m3DCamera;
	public Vector3 m3DCameraPntBackUp;
	//! ポーズオブジェクト
	GameObject mPauseObjectPref;
	GameObject mPauseObject;
	//! リザルトオブジェクト
	Challenge_Result mResultObjectPref;
	Challenge_Result mResultObject;
	//! パーティーバトルリザルト
	PartyBattle_Result mPartyBattleResultPref;
	PartyBattle_Result mPartyBattleResult;
	// ゲームスタート演出
	Challenge_Start mStartDirectionPref;
	Challenge_Start mStartDirection;
	//! スクリーンショットテクスチャ
	Texture2D mScreenShotTex;
	//! 初回起動フラグ
	[System.NonSerialized]
	public bool IsRoot = true;
	//! 撮影ボタン
	public GameObject mScreenShotButton;
	//! リトライボタン
	public GameObject mRetryButton;

	//! リトライフラグ
	static readonly string PREF_CHALLENGE_RETRY = "PREF_CHALLENGE_RETRY";

	/// <summary>
	/// Stored in PlayerPrefs rather than in a field, so it outlives the scene reload that
	/// ClickRetryButton starts. A stored 1 reads as true and any other value as false; every write
	/// is saved at once.
	/// </summary>
	public static bool gsChallengeRetry
	{
		get
		{
			return PlayerPrefs.GetInt(PREF_CHALLENGE_RETRY, 0) == 1 ? true : false;
		}

		set
		{
			PlayerPrefs.SetInt(PREF_CHALLENGE_RETRY, (value == true) ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
	
	//! ゲーム中か
	public static bool IsDuringGame()
	{
		// True from game start onward and also after any end result, so callers see a finished
		// round as still in progress.
		return (SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
				SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
				SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
				SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile());
	}

	//! 初期化
	public override void Init()
	{
		// BGM停止
		SingletonCustom<AudioManager>.Instance.BgmStop (AudioManager.BGM_INDEX.MAX_NUM);

		// Stage creation is the first state; every later state is chained from it.
		SetState( StateCreateStage );

		//BGM再生
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true);

		//ゲーム終了状態解除
		SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP , false );
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM , true );
		AdManager.Instance.FelloActive(false);

		// Allocated once at screen size and passed by ref to ScreenShotManager each time a shot is
		// taken.
		mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(m3DCamera);

		// リトライボタン構成
		mRetryButton.SetActive(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE));
	}

	//! ステージ生成
	public void StateCreateStage()
	{
		SingletonCustom<Challenge_StageManager>.Instance.CreateStage();
		// The camera height comes from the stage just built, so this must follow CreateStage.
		m3DCamera.transform.SetLocalPositionY(SingletonCustom<Challenge_StageManager>.Instance.GetCameraPosY());
		Debug.Log("ステージ生成");

		//  プレイヤーマネージャのカメラ設定
		SingletonCustom<Challenge_PlayerManager>.Instance.SetCamera(m3DCamera);
		SingletonCustom<Challenge_PlayerManager>.Instance.APPEAR_ERASER();

		// On a retry the explanation dialog is skipped. The round either replays the start
		// direction or shows the turn cut-in and goes straight to end checking. The flag is then
		// cleared so the next entry is treated as fresh.
		if(gsChallengeRetry == true)
		{
			mIntervalTime = 1.0f;

			if (SingletonCustom<Challenge_StageManager>.Instance.IsRestartDirection())
			{
				mIntervalTime = 0.5f;
				SetState(StateStartDirectionInit, StateStartDirection, false);
			}
			else
			{
				SingletonCustom<Challenge_PlayerManager>.Instance.ShowTurnCutIn(-1, 0);
				SetState(StateCheckGameEndInit, StateCheckGameEnd, false);
			}

			gsChallengeRetry = false;
		}
		else
		{
			mIntervalTime = 0.5f;

			SetState(StateHelpWaitInit, StateHelpWait, false);
		}
	}

    // ヘルプ表示待機
	public void StateHelpWaitInit ()
    {
        // The collaboration stage uses its own explanation text, in English once cleared and in
        // Japanese otherwise, at scale 1.25. Every other stage takes its text from the stage
        // manager at 1.0. The dialog calls ClickHelpOK on this object by name, so renaming that
        // method stops the dialog from advancing.
        if( Challenge_Data.GetSelectChallengeNo() == Challenge_Data.CB_COLLABO_STAGE_NO ) // チャレンジャーがかき氷
        {
            if( Challenge_Data.GetChallengeClearData( Challenge_Data.GetChallengeTye() , Challenge_Data.GetSelectChallengeNo() ) == true ) // クリアしているなら
            {
                // 英語表示
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( Challenge_Data.mChallengeData[ Challenge_Data.GetSelectChallengeNo() ].mExplanationEN ,gameObject , "ClickHelpOK", -1.0f, false, 1.25f);
            }
            else
            {
                // 日本文表示
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( Challenge_Data.mChallengeData[ Challenge_Data.GetSelectChallengeNo() ].mExplanationJPN ,gameObject , "ClickHelpOK", -1.0f, false, 1.25f);
            }
        }
        else
        {
            // 日本文表示
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(SingletonCustom<Challenge_StageManager>.Instance.GetExplanation(), gameObject, "ClickHelpOK", -1.0f, false, 1.0f);
        }
    }

    //! ヘルプ表示中
    public void StateHelpWait ()
    {
    }

    //! ヘルプから決定ボタンが押された時
    public void ClickHelpOK ()
    {
        // The only way out of StateHelpWait, which does nothing on its own.
        mIntervalTime = 0.5f;
		SetState(StateStartDirectionInit, StateStartDirection, false);
    }

    //! ゲームスタート演出初期化
    public void StateStartDirectionInit ()
    {
        // Loaded from Resources and instantiated only on first use, at this object's position plus
        // the prefab's own offset. Later restarts reuse the same instance.
        if (mStartDirection == null)
        {
            if (mStartDirectionPref == null)
            {
                mStartDirectionPref = (Resources.Load("Challenge/Direction/StartDirection") as GameObject).GetComponent<Challenge_Start>();
            }
            mStartDirection = Instantiate(mStartDirectionPref, transform.position + mStartDirectionPref.transform.position, Quaternion.identity);
            mStartDirection.transform.parent = transform;
        }

        mStartDirection.STATE_START(SingletonCustom<Challenge_StageManager>.Instance.GetStartDelayTime ());
        // The cut-in is timed to start one second before the start direction ends.
        SingletonCustom<Challenge_PlayerManager>.Instance.ShowTurnCutIn(-1, (mStartDirection) ? (mStartDirection.GetDirectionTime() -1.0f) : 0.0f);
    }

    //! ゲームスタート演出中
    public void StateStartDirection()
    {
        // Polled each frame until the direction reports the game has started.
        if ((mStartDirection.IsGameStart()))
        {
			SetState(StateCheckGameEndInit, StateCheckGameEnd, false);
        }
    }

	//! ゲーム終了チェック初期化
	public void StateCheckGameEndInit()
	{
		SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);

		// ゲーム開始フラグON
		SingletonCustom<Challenge_PlayerManager>.Instance.SetGameStartFlg( true );


		// 自身がプレハブ元のオブジェクトだった場合処理を続ける
		if(IsRoot == true)
		{
			// 生成されているオブジェクト全体のマテリアルを複製する
			foreach (Renderer child in GetComponentsInChildren<Renderer>()) 
			{
				// Each added component is marked non-root, in contrast to this scene object, which
				// keeps IsRoot true.
				var auto = child.gameObject.AddComponent<AutoDestroyMaterials>();
				auto.IsRoot = false;
			}
			// 生成されているオブジェクト全体のパーティクルを複製する
			foreach(ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
			{
				var auto = child.gameObject.AddComponent<AutoDestroyMaterials>();
				auto.IsRoot = false;
			}
		}
	}

	//! ゲーム終了チェック中
	public void StateCheckGameEnd()
	{
		// ゲームオーバーだったら
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{
			// A one-shot failure skips the settling wait and goes straight to the failed result.
			SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
			SetState(StateGameFinishInit, StateGameFailed, false);
			mIntervalTime = 1.0f;
			Debug.Log("即終了");
		}
		else if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
		{
			//ゲーム終了待機ステートへ
			SetState(StateGameEndWait);
		}
	}

	//! ゲーム終了待機
	public void StateGameEndWait()
	{
		// While the player's eraser reports IsStopCheck true, the state timer is held at 0. So the
		// result is confirmed only once mStateTime has reached 1.0 after that check turns false.
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopCheck())
		{
			mStateTime = 0.0f;
		}

		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
		{
			if (1.0f <= mStateTime)
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
				SetState(StateGameFinishInit, StateGameClear, false);
			}
		}
		else if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed())
		{
			if (1.0f <= mStateTime)
			{
				Debug.Log("終了");
				SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
				SetState(StateGameFinishInit, StateGameFailed, false);
			}
		}
		else
		{
			// When neither clear nor failure still holds, the end flag is cleared and checking
			// resumes.
			SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);
			SetState(StateCheckGameEnd);
		}
	}


	//! ゲーム終了最後処理初期化
	public void StateGameFinishInit()
	{
		// パーティバトルなら次のプレイヤーを特定する
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE) == false)
		{
			// In party play, if the last player has no rank (-1), that player gets the rank left
			// over. n(n-1)/2 is the sum 0+1+…+(n-1), and the ranks already set are subtracted from
			// it. With n = 4 and ranks 0, 2, 1 already given, the last player gets 6 - 3 = 3.
			if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRank()[SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1] == -1)
			{
                int add_rank = 0;
                for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); ++i)
                {
                    if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRank()[i] != -1) add_rank += SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRank()[i]; // 負けてない人はrankを足す
                }
				SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank ((SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1), ((1 + SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1) * (SingletonCustom<Challenge_PlayerManager>.Instance. GetPlayerNum()-1) / 2) - add_rank);
			}
		}

		// The party battle result is built only when a party battle ends in a clear, and like the
		// other UI it is created once and then reused.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE) && IsState(StateGameClear))
		{
			if (mPartyBattleResult == null)
			{
				if (mPartyBattleResultPref == null)
				{
					mPartyBattleResultPref = (Resources.Load("Challenge/UI/PartyBattleResult") as GameObject).GetComponent<PartyBattle_Result>();
				}
				mPartyBattleResult = Instantiate(mPartyBattleResultPref, transform.position + mPartyBattleResultPref.transform.position, Quaternion.identity);
				mPartyBattleResult.transform.parent = transform;
			}
		}

		if (mResultObject == null)
		{
			if (mResultObjectPref == null)
			{
				// The shared result panel is needed by both the clear and the failed state, which
				// activate it straight after this.
				mResultObjectPref = (Resources.Load("Challenge/UI/ResultAnchor") as GameObject).GetComponent<Challenge_Result>();
			}
			mResultObject = Instantiate(mResultObjectPref, transform.position + mResultObjectPref.transform.position, Quaternion.identity);
			mResultObject.transform.parent = transform;
		}
	}

	//! ゲーム終了状態(負け)
	public void StateGameFailed()
	{
		Debug.Log("StateGameFailed");

		mScreenShotButton.SetActive(false);
		mResultObject.gameObject.SetActive(true);
		mResultObject.ChallengeFailed();
		// A null state ends the chain; the result panel takes over from here.
		SetState(null);
	}

	//ゲーム終了状態(勝ち)
	public void StateGameClear()
	{
		Debug.Log("StateGameClear");

		// The clear result waits until any party battle result has finished playing.
		if ((mPartyBattleResult == null) || (mPartyBattleResult.IsInProduction() == false))
		{
			mScreenShotButton.SetActive(false);
			mResultObject.gameObject.SetActive(true);
			mResultObject.ChallengeClear();
			SetState(null);
		}
	}

	//! ポーズボタンがクリックされた時
	public void ClickPauseButton()
	{
		// Pause is ignored once the round has ended.
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd())
		{
			return;
		}

		if (mPauseObject == null)
		{
			if (mPauseObjectPref == null)
			{
				mPauseObjectPref = Resources.Load("Challenge/UI/PauseAnchor") as GameObject;
			}
			mPauseObject = Instantiate(mPauseObjectPref, transform.position + mPauseObjectPref.transform.position, Quaternion.identity) as GameObject;
			mPauseObject.transform.parent = transform;
		}
		mPauseObject.SetActive(true);
		Debug.Log("mPauseObject.SetActive(true)");
		// The pause panel is created once and reactivated on later pauses.
		SetPauseFlg(PAUSE_LEVEL.GAME);
	}

	//! スクリーンショットボタンを押された時
	public void ClickScreenShotButton()
	{
		SetPauseFlg(PAUSE_LEVEL.GAME);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		if(mResultObject != null)
		{
			if (mResultObject.gameObject.activeSelf)
			{
				// Ad icons and the native ad are hidden only when the result panel was showing.
				// The panel itself is hidden so it stays out of the capture.
				AdManager.Instance.ShowIMobileIcon(0 , false);
				AdManager.Instance.ShowIMobileIcon(1 , false);
				AdManager.Instance.HideNativeAd(true);

			}
			mResultObject.gameObject.SetActive (false);
		}
		StartCoroutine(ScreenShot());
	}

	//! スクリーンショット撮影
	IEnumerator ScreenShot()
	{
		// Waiting for the end of the frame lets the frame render without the result panel before
		// the capture is taken.
		yield return new WaitForEndOfFrame();
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

		yield return new WaitForEndOfFrame();
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath (path);
		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot (true);

		if (mResultObject != null)
		{
			// The result panel comes back unless a party battle result is still playing.
			if (mPartyBattleResult == null)
			{
				mResultObject.gameObject.SetActive(true);
			}
			else if (mPartyBattleResult.IsInProduction () == false) 
			{
				mResultObject.gameObject.SetActive(true);
			}
		}
	}

	//! 更新
	void Update()
	{
		base.Update();

		// The Escape key opens the same pause as the pause button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickPauseButton();
		}
	}

	//! リトライボタンが押されたとき
	public void ClickRetryButton()
	{
		// フェード中
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd() && SingletonCustom<SceneManager>.Instance.GetFadeFlg()  == true)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CHALLENGE , LoadingManager.FADE_TYPE.OUT );

		AdManager.Instance.ShowIMobileIcon(0 , false);
		AdManager.Instance.ShowIMobileIcon(1 , false);
		AdManager.Instance.HideNativeAd(true);

		// Set last, after the reload of the challenge scene has been requested, so the reloaded
		// scene's StateCreateStage takes the retry path.
		gsChallengeRetry = true;
	}
}
