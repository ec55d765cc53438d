/*
 * Drives the in-game display of turn icons, the area number, a short word popup per player and the
 * turn cut-in banner. The Show methods set flags, timers and alpha values, and Update advances
 * them every frame, fading words and the cut-in and deactivating them when their alpha runs out.
 * Which branch runs is read from the PlayerPrefs keys SINGLE_MODE_FLG and DEFINE_BATTLE on each
 * call. For online play the work is passed to an OnlineUIManager that is created lazily under this
 * object. Start must size the word arrays before any ShowWord call.
 */
using UnityEngine;

public class MainScreenManager : SingletonCustom<MainScreenManager>
{
	//---------------------------------
	// 宣言
	//---------------------------------

	private const float		INTERVAL_TIME	= 1.0f;
	/// <summary>
	/// Alpha change per second; at 5.0, a full fade between 1 and 0 takes 0.2 s.
	/// </summary>
	private const float		ALPHA_SPEED		= 5.0f;

	// ターンカウント
	public GameObject[]				mTurnObj;							// ターンアイコン

	// ターンワード
	public	enum	WORD_TYPE
	{
		/// <summary>
		/// Each value's integer becomes the sprite name suffix, so WORD_3 selects word_3 or
		/// word_3_english.
		/// </summary>
		WORD_0			= 0,	WORD_1			= 1,		WORD_2			= 2,	WORD_3			= 3,
		WORD_4			= 4,	WORD_5			= 5,		WORD_6			= 6,	WORD_7			= 7,
		WORD_8			= 8,	WORD_9			= 9,		WORD_10			= 10,

		WORD_30			= 30,	WORD_31			= 31,		WORD_32			= 32,	WORD_33			= 33,
		WORD_34			= 34,	WORD_35			= 35,		WORD_36			= 36,	WORD_37			= 37,

		WORD_50			= 50,
		WORD_60			= 60,	WORD_61			= 61,

		/// <summary>
		/// Values at or above RANDOM_WIN are not sprites: ShowWord swaps RANDOM_WIN for a random
		/// word from 0 to 10 and RANDOM_LOSE for one from 30 to 37.
		/// </summary>
		RANDOM_WIN		= 100,	RANDOM_LOSE		= 101
	};
	public GameObject[]				mWordObj;							// ワードオブジェクト
	public GameObject				mAreaTextAnchor;					// エリア文字アンカー
	public NumberSpriteManager		mAreaNum;							// エリア

	// ターンカットイン
	public GameObject				mTurnCutInObj;						// ターンカットイン
	public tk2dSpriteController[]	mTurnCutInParts;					// ターンカットインパーツ
	/// <summary>
	/// Cut-in state read by Update: the flag keeps it running, the interval is its hold timer, and
	/// the alpha goes to the parts or to the online UI.
	/// </summary>
	bool							mTurnCutInFlg;						// ターンカットインフラグ
	float							mIntervalTurnCutIn;					// ターンカットインインターバル
	float							mTurnCutInAlpha;					// ターンカットインアルファ

	// ストックしてない
	public GameObject[]				mNoStockObj;						// ストック数非表示オブジェクト

	// プレイヤーアイコン
	public GameObject[]				mPlayerIconObj;						// プレイヤーアイコン(オンラインのみ)

	// 消しゴムストックMAX
	public GameObject				mMaxStockIconObj;					// 消しゴムストックMAXアイコン

	// オンラインのみ
	private OnlineUIManager onlineUIManager;							// OnlineUIManager

	// ワード
	bool[]							mWordFlg;							// ワードが表示されているか
	/// <summary>
	/// Per-player word state with one slot per mWordObj entry, indexed by the player number passed
	/// to ShowWord and allocated in Start.
	/// </summary>
	float[]							mWordIntervalTime;					// ワード表示インターバル
	float[]							mWordAlpha;							// ワードα値

	//---------------------------------
	// 初期化
	//---------------------------------

	// Use this for initialization
	void Start ()
	{
		mWordFlg			= new bool[mWordObj.Length];
		mWordIntervalTime	= new float[mWordObj.Length];
		mWordAlpha			= new float[mWordObj.Length];
	}

	//---------------------------------
	// 更新
	//---------------------------------

	// Update is called once per frame
	void Update ()
	{
		// --- ワード ---
		for(int i=0;i<mWordObj.Length;i++)
		{
			// Word timeline with the constants: it holds for 1 s from ShowWord, then loses 5 alpha
			// per second, so it is gone about 1.2 s after it appears.
			if(mWordFlg[i] == true)
			{
				mWordIntervalTime[i]	-= Time.deltaTime;
				if(mWordIntervalTime[i] < 0.0f)
				{
					mWordAlpha[i]		-= Time.deltaTime * ALPHA_SPEED;
					if(mWordAlpha[i] < 0.0f)
					{
						mWordFlg[i]			= false;
						mWordObj[i].SetActive(false);
					}
				}

				// The colour is rewritten every frame while the flag is set, on the word sprite
				// and on each direct child, because foreach over a Transform visits only immediate
				// children.
				mWordObj[i].GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,mWordAlpha[i]);

				// 子オブジェクトにも適用させる
				foreach(Transform obj in mWordObj[i].transform)
				{
					obj.gameObject.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,mWordAlpha[i]);
				}

			}
		}

		// --- ターンカットイン表示 ---
		if(mTurnCutInFlg == true)
		{
			// パーツ移動時間分待機してから上げていく
			if(mIntervalTurnCutIn >= 1.0f)
			{
				// Fade-in runs only while the hold timer is still at its full 1.0. Once alpha
				// reaches 1 the timer starts dropping and this branch stops, so alpha can
				// overshoot 1 by one frame's step.
				mTurnCutInAlpha += Time.deltaTime * ALPHA_SPEED;
			}
			// アルファ値が1.0f以上になったら、待機時間からタイムを減らしていく
			if(mTurnCutInAlpha >= 1.0f)
			{
				// The hold timer drains at 1.5 per second, so 1.0 lasts about 0.67 s. The whole
				// cut-in is roughly 0.2 s in, 0.67 s of hold and 0.2 s out.
				mIntervalTurnCutIn -= Time.deltaTime * 1.5f;
			}
			// 待機時間がなくなったらアルファ値を下げていく
			if(mIntervalTurnCutIn <= 0.0f)
			{
				mTurnCutInAlpha	   -= Time.deltaTime * ALPHA_SPEED;
			}

			// アルファ値が0.0f以下になったら、カットイン終了
			if(mTurnCutInAlpha <= 0.0f)
			{
				// The end of the cut-in also calls ShowOnlineActiveTurnCutIn(false) in single
				// play, which creates the online UI object the first time it runs.
				mTurnCutInFlg			= false;
				mTurnCutInObj.SetActive(false);
				// オンライン処理
				ShowOnlineActiveTurnCutIn(false);
			}

			// シングルプレイモードの場合
			if(PlayerPrefs.GetInt("DEFINE_BATTLE",0) == 0)
			{
				for(int i=0;i<mTurnCutInParts.Length;i++)
				{
					// Every part gets the shared alpha, and part index 3 is then capped at 0.8, so
					// mTurnCutInParts needs at least four entries.
					mTurnCutInParts[i].ColorA = mTurnCutInAlpha;

					// 謎のエフェクト(盤面を変えた時に見えるエフェクト)のアルファ値は一定以上にしない
					if(mTurnCutInParts[3].ColorA >= 0.8f)
					{
						mTurnCutInParts[3].ColorA = 0.8f;
					}
				}
			}
			// オンランプレイモードの場合
			else
			{
				// OnlineUIManagerに渡す
				onlineUIManager.SetTurnCutInAlpha(mTurnCutInAlpha);
			}
		}
	}

	//---------------------------------
	// ターンアイコン表示
	//---------------------------------
	public void ShowTurnIcon(int _nowTurn)
	{
		// フラッシュモードなら

		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// With SINGLE_MODE_FLG at 1, only the first icon is used: it is shown on turn 0 and
			// hidden on any other turn.
			if(_nowTurn == 0)
			{
				mTurnObj[0].SetActive(true);
			}
			else
			{
				mTurnObj[0].SetActive(false);
			}
		}
		// 一人モードなら
		else
		{
			// Otherwise the icon at the turn's index is shown and all others are hidden; a turn
			// outside the array hides every icon.
			for(int i=0;i<mTurnObj.Length;i++)
			{
				if(i == _nowTurn)
				{
					mTurnObj[i].SetActive(true);
				}
				else
				{
					mTurnObj[i].SetActive(false);
				}
			}
		}
	}

	//---------------------------------
	// ターンアイコン非表示
	//---------------------------------
	public void HideTurnIcon(int _totalPlayerNum)
	{
		// Hides the first _totalPlayerNum icons, so the count must not exceed mTurnObj.Length.
		for(int i=0;i<_totalPlayerNum;i++)
		{
			mTurnObj[i].SetActive(false);
		}
	}

	//---------------------------------
	// 現在面数表示
	//---------------------------------
	public void SetNowAreaNum(int _areaNum)
	{
		// The area label appears only when SINGLE_MODE_FLG is 1; otherwise the anchor is hidden
		// and the number is left untouched.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			mAreaTextAnchor.SetActive(true);
			mAreaNum.SetNumber(_areaNum.ToString(),0.4f,NumberSpriteManager.FONT_TYPE.MAX);
		}
		else
		{
			mAreaTextAnchor.SetActive(false);
		}
	}

	//---------------------------------
	// ワード表示
	//---------------------------------
	public void ShowWord(int _playerNo,WORD_TYPE _word)
	{
		// フラグ立てます
		mWordFlg[_playerNo]			= true;

		// 表示時間設定
		mWordIntervalTime[_playerNo]= INTERVAL_TIME;

		// ワードオブジェクト表示
		mWordObj[_playerNo].SetActive(true);

		// ワードのアルファを初期化
		mWordAlpha[_playerNo]		= 1.0f;

		// 通常のワードの場合
		if((int)_word < (int)WORD_TYPE.RANDOM_WIN)
		{
			// SetSpriteで名前設定(子オブジェクトにも適用させる)
			foreach(Transform obj in mWordObj[_playerNo].transform)
			{
				// Names are built from the enum's integer, so word 5 becomes word_5, or
				// word_5_english in English. The name is set on each child, not on the parent.
				if(Define.IsEnglishLanguage() == true)
				{
					obj.gameObject.GetComponent<tk2dSprite>().SetSprite("word_" + (int)_word + "_english");
				}
				else
				{
					obj.gameObject.GetComponent<tk2dSprite>().SetSprite("word_" + (int)_word);
				}
			}
		}
		// ランダムワードの場合
		else
		{
			// 勝った時の場合

			if(_word == WORD_TYPE.RANDOM_WIN)
			{
				// Random.Range with int arguments excludes its maximum, hence the +1 so WORD_10
				// and WORD_37 can be drawn; the pick is passed through the static
				// CalcManager.mCalcInt.
				CalcManager.mCalcInt = Random.Range((int)WORD_TYPE.WORD_0,(int)WORD_TYPE.WORD_10 + 1);
			}
			else if(_word == WORD_TYPE.RANDOM_LOSE)
			{
				CalcManager.mCalcInt = Random.Range((int)WORD_TYPE.WORD_30,(int)WORD_TYPE.WORD_37 + 1);
			}

			// SetSpriteで名前設定(子オブジェクトにも適用させる)
			foreach(Transform obj in mWordObj[_playerNo].transform)
			{
				if(Define.IsEnglishLanguage() == true)
				{
					obj.gameObject.GetComponent<tk2dSprite>().SetSprite("word_" + CalcManager.mCalcInt + "_english");
				}
				else
				{
					obj.gameObject.GetComponent<tk2dSprite>().SetSprite("word_" + CalcManager.mCalcInt);
				}
			}
		}

		// フラッシュモードの場合は、名前を反転させる。
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// In this mode the children of word object 1 are flipped on both axes, which turns
			// them 180 degrees, whatever _playerNo is. Nothing in this class flips them back.
			foreach(Transform obj in mWordObj[1].transform)
			{
				obj.gameObject.GetComponent<tk2dSprite>().FlipX = true;
				obj.gameObject.GetComponent<tk2dSprite>().FlipY = true;
			}
		}

		// ワード演出指定
		mWordObj[_playerNo].transform.localScale = new Vector3(1.0f,0.0f,1.0f);
		// The pop-in grows from zero height to full over 0.5 s with easeOutBack, which ends inside
		// the 1 s hold that Update counts from the same call.
		iTween.ScaleTo(mWordObj[_playerNo],	iTween.Hash(
		"y",1,
		"time",0.5f,
		"easetype",iTween.EaseType.easeOutBack));
	}

	//---------------------------------
	// ワード非表示
	//---------------------------------
	public void HideWord()
	{
		// Clearing the flags stops Update from touching the words. Alpha and timers stay as they
		// are until the next ShowWord resets them.
		for(int i=0;i<mWordObj.Length;i++)
		{
			// フラグを下ろす
			mWordFlg[i]					= false;
			mWordObj[i].SetActive(false);
		}
	}

	//---------------------------------
	// ターンカットイン処理
	//---------------------------------
	public void ShowTurnCutIn(int _playerNo)
	{
		// フラグを建てる
		mTurnCutInFlg		= true;

		// シングルプレイモードの場合
		if(PlayerPrefs.GetInt("DEFINE_BATTLE",0) == 0)
		{
			// Single play sets the sprites of the children named EraserIcon and PlayerNo from the
			// player number; for example, player 1 uses icon_eraser_1 and text_player_1.
			mTurnCutInObj.transform.FindChild("EraserIcon").GetComponent<tk2dSprite>().SetSprite("icon_eraser_" + _playerNo);
			mTurnCutInObj.transform.FindChild("PlayerNo").GetComponent<tk2dSprite>().SetSprite("text_player_" + _playerNo);
			mTurnCutInObj.SetActive(true);
		}
		// オンランプレイモードの場合
		else
		{
			// オンライン処理
			ShowOnlineActiveTurnCutIn(true,_playerNo);
		}

		// インターバルを設定
		mIntervalTurnCutIn	= INTERVAL_TIME;

		// アルファ値を初期化
		mTurnCutInAlpha		= 0.0f;
	}

	//---------------------------------
	// ストックしてない
	//---------------------------------
	public void ShowNoStock(int _playerNo)
	{
		// 2人プレイモードの場合
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
		{
			// Shown only in two-player mode (SINGLE_MODE_FLG 0); nothing in this class hides it
			// again.
			mNoStockObj[_playerNo].SetActive(true);
		}
	}

	//---------------------------------
	// プレイヤーアイコン表示
	//---------------------------------
	public void ShowPlayerIcon(int _playerNum)
	{
		// 2人プレイモードの場合
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
		{
			// Shows the first _playerNum icons, so _playerNum must not exceed
			// mPlayerIconObj.Length.
			for(int i=0;i<_playerNum;i++)
			{
				mPlayerIconObj[i].SetActive(true);
			}
		}
	}

	//---------------------------------
	// 消しゴムのストックがMAXになった
	//---------------------------------
	public void ShowMaxStockIcon(bool _flg)
	{
		mMaxStockIconObj.SetActive(_flg);
	}

	//---------------------------------
	// ON/OFF ターンカットイン
	// * オンラインのみ
	//---------------------------------
	public void ShowOnlineActiveTurnCutIn(bool _value, int _playerNo = 0)
	{
		// Each online wrapper creates the manager first, so these wrappers can be called in any
		// order.
		CreateOnlineUIManager();
		onlineUIManager.SetActiveTurnCutIn(_value,_playerNo);
	}

	//---------------------------------
	// ON/OFF プレイヤー名
	// * オンラインのみ
	//---------------------------------
	public void ShowOnlinePlayerName(bool _value)
	{
		CreateOnlineUIManager();
		onlineUIManager.SetActivePlayerName(_value);
	}

	//---------------------------------
	// 表示 ワード
	// * オンラインのみ
	//---------------------------------
	public void ShowOnlineWord(int _playerNo)
	{
		CreateOnlineUIManager();
		onlineUIManager.ShowWord(_playerNo);
	}

	//---------------------------------
	// 非表示 ワード
	// * オンラインのみ
	//---------------------------------
	public void HideOnlineWord()
	{
		CreateOnlineUIManager();
		onlineUIManager.HideWord();
	}

	//---------------------------------
	// 表示 ラウンドカットイン
	// * オンラインのみ
	//---------------------------------
	public void ShowOnlineRoundCutIn(bool _startFlg)
	{
		CreateOnlineUIManager();

		// ラウンドカットインを表示する
		onlineUIManager.ShowRoundCutIn(_startFlg);
	}

	//---------------------------------
	// OnlineUIManager生成
	// * オンラインのみ
	//---------------------------------
	private void CreateOnlineUIManager()
	{
		// Created once: the prefab's OnlineUIManager is cloned together with its GameObject at
		// this object's position and parented here, and later calls reuse the stored reference.
		if(onlineUIManager == null)
		{
			// インスタンス化
			onlineUIManager = (OnlineUIManager)Instantiate((Resources.Load("UI/OnlineUIAnchor") as GameObject).GetComponent<OnlineUIManager>() , transform.position, Quaternion.identity);
			// 親設定
			onlineUIManager.transform.parent = transform;
		}
	}
}
