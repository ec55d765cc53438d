/*
 * Drives one player's piece in an air-hockey match through a state machine inherited from
 * StateBaseClass: appear, standby while it is this player's turn, stop check while it moves, stop,
 * drop after entering a goal trigger, death, and change turn. Init records the starting pose and
 * creates the trail and death effects, so it must run before STATE_APPER, whose init colors those
 * effects. STATE_APPER sets up materials and the boss aura, and when a single-player game is
 * continued it restores the saved pose, velocity and state name from PlayerPrefs. Turn ownership
 * and each player's "has moved" flag live in the MainEraserManager singleton, which every piece
 * reads and writes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エアホッケーの攻撃役を担う反射オブジェクト
/// </summary>
public class MainObjectEraser : StateBaseClass
{
	/////////////
	//  定数   //
	/////////////

	//Yの停止位置
	private float STOP_POS_Y = 3.0f;
	//時間
	public static float APPER_TIME = 0.3f;
	//停止判定のスピード
	private float STOP_SPEED;
	

	//移動を開始した時間
	private float DROP_INTERVAL = 2.0f;
	private float STANDBY_DERAY = 1.0f;

	/// <summary>
	/// Threshold on absolute vertical speed used by IsMidstDrop. For example, a y velocity of -1.2
	/// counts as mid-drop and -0.5 does not.
	/// </summary>
	private float MIDST_DROP_NUM = 1.0f;//ローカルでドロップ失敗しないように微修正するもの

	////////////////////
	//  クラス変数    //
	////////////////////

	private Vector3 mDefPos;
	/// <summary>
	/// Captured together with mDefPos in Init. ResetPuck restores both outside online battles.
	/// </summary>
	private Quaternion mDefRot;

	/// <summary>
	/// Reparented to the manager in Init, so the wave stays where a hit happened while the piece
	/// keeps moving. One instance is reused for every collision.
	/// </summary>
	public ParticleSystem mCrashWaveEffect;
	/// <summary>
	/// Created from the "DeathEffect" resource in Init, first placed at the piece and then handed
	/// to the manager.
	/// </summary>
	private ParticleSystem mDeathEffect;
	/// <summary>
	/// Set on entering the death state and cleared by STATE_APPER and STATE_STANDBY. IsDeath reads
	/// this flag, not the current state.
	/// </summary>
	private bool mDeathFlg;
	/// <summary>
	/// Set true when the stop state is entered and cleared whenever appear or standby is started.
	/// </summary>
	private bool mStopFlg;
	/// <summary>
	/// Set false by Init, STATE_APPER and STATE_STANDBY; IsChangeTurn reports it.
	/// </summary>
	private bool mChangeTurnFlg;
	/// <summary>
	/// Reparented to the manager. PlayApperEffect moves it onto the piece before each play.
	/// </summary>
	public ParticleSystem mApperEffect;
	/// <summary>
	/// Trail effect that stays a child of the piece. Its emission rate is scaled to the current
	/// speed in StateStopCheck.
	/// </summary>
	private ParticleSystem mAfterEffect;
	/// <summary>
	/// Tinted with the owner's color on appearing and played during standby.
	/// </summary>
	public ParticleSystem mTurnEffect;
	/// <summary>
	/// May be left empty; every use is null-checked.
	/// </summary>
	public ParticleSystem mBossEffect;
	/// <summary>
	/// Optional. ShowOnlineRewardEffect does nothing when it is unset.
	/// </summary>
	[SerializeField] private GameObject selectOnlineRewardEffect;

	/// <summary>
	/// Supplied through SetEraserCreateAnchor. ResetPuck reads it only in online battles, so it
	/// must be set before a reset there.
	/// </summary>
	private Transform mEraserCreateAnchor;

	/// <summary>
	/// Renderers recolored per player. Their material arrays are indexed by player or turn number,
	/// and slot 0 is used while a color variant is shown.
	/// </summary>
	[Label("１オブジェ")]
	public GameObject[] mChangeColorObject1 = new GameObject[0];
	[Label("２オブジェ")]
	public GameObject[] mChangeColorObject2 = new GameObject[0];
	[Label("３オブジェ")]
	public GameObject[] mChangeColorObject3 = new GameObject[0];

	[Label("１マテリアル")]
	public Material[] mChangeColorMaterial1; //0:緑,1:赤,2:青,3:黄
	[Label("１マテリアル")]
	public Material[] mChangeColorMaterial2; //0:緑,1:赤,2:青,3:黄
	[Label("１マテリアル")]
	public Material[] mChangeColorMaterial3; //0:緑,1:赤,2:青,3:黄
	/// <summary>
	/// One color per player slot, indexed by mPlayerNo in StateApperInit, so the player number must
	/// stay within 0–3.
	/// </summary>
	private Color[] mPlayerColor = new Color[4];

	private Vector3 mDefScale;

	/// <summary>
	/// Renderers that show color variants. Their material arrays are indexed by the
	/// ERASER_COLOR_TYPE value cast to int, and slot 0 is the normal look.
	/// </summary>
	[Label("１色違いオブジェ")]
	public GameObject[] mDifferentColorObj1 = new GameObject[0];
	[Label("２色違いオブジェ２")]
	public GameObject[] mDifferentColorObj2 = new GameObject[0];
	[Label("３色違いオブジェ３")]
	public GameObject[] mDifferentColorObj3 = new GameObject[0];
	[Label("４色違いオブジェ")]
	public GameObject[] mDifferentColorObj4 = new GameObject[0];
	[Label("５色違いオブジェ")]
	public GameObject[] mDifferentColorObj5 = new GameObject[0];
	[Label("６色違いオブジェ")]
	public GameObject[] mDifferentColorObj6 = new GameObject[0];

	[Label("１色違いマテリアル")]
	public Material[] mDifferentColorMaterial1; //0:通常,1: ,2: ,3: ,4: ,5: 
	[Label("２色違いマテリアル")]
	public Material[] mDifferentColorMaterial2; //0:通常,1: ,2: ,3: ,4: ,5: 
	[Label("３色違いマテリアル")]
	public Material[] mDifferentColorMaterial3; //0:通常,1: ,2: ,3: ,4: ,5: 
	[Label("４色違いマテリアル")]
	public Material[] mDifferentColorMaterial4; //0:通常,1: ,2: ,3: ,4: ,5: 
	[Label("５色違いマテリアル")]
	public Material[] mDifferentColorMaterial5; //0:通常,1: ,2: ,3: ,4: ,5: 
	[Label("６色違いマテリアル")]
	public Material[] mDifferentColorMaterial6; //0:通常,1: ,2: ,3: ,4: ,5: 

	/// <summary>
	/// Set through SetPlayerNo. It is compared with the manager's current turn, picks colors, and
	/// is appended to the PlayerPrefs keys of saved continue data.
	/// </summary>
	private int mPlayerNo;
	/// <summary>
	/// False on a fresh start, so the first ResetPuck only plays a short appear effect and sets it.
	/// Every later reset moves the piece back to its start.
	/// </summary>
	private bool mEraserResetFlg;

	/// <summary>
	/// Five aura colors for the boss effect, cycled by score in STATE_APPER.
	/// </summary>
	private Color[] BOSS_EFFECT_COLOR = new Color[] { new Color(225 / 255.0f, 46 / 255.0f, 1), new Color(0, 1, 1), new Color(0, 1, 54 / 255.0f), new Color(1, 235 / 255.0f, 0), new Color(1, 97 / 255.0f, 41 / 255.0f) };

	/// <summary>
	/// 初期処理
	/// </summary>
	public override void Init() 
	{
		//エラーの場合帰る
		if (SingletonCustom<MainEraserManager>.Instance == null)
		{
			// Without the manager nothing is initialised, because the effects are parented to it.
			return;
		}

		//引数の初期化
		mDefPos = transform.position;
		mDefRot = transform.rotation;

		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;

		// Both flags equal to 1 mean a resumed single-player game. Any other mix of 0 and 1 leaves
		// the reset flag false.
		if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
		{
			mEraserResetFlg = false;
		}
		else if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			mEraserResetFlg = true;
		}
		//ウェーブエフェクト
		mCrashWaveEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;

		//デスエフェクト
		mDeathEffect = (Instantiate(Resources.Load("DeathEffect")) as GameObject).GetComponent<ParticleSystem>();
		// Parenting and zeroing the local position puts the effect on the piece. Reparenting to
		// the manager then keeps that world position.
		mDeathEffect.transform.parent = transform;
		mDeathEffect.transform.localPosition = Vector3.zero;
		mDeathEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;

		//出現エフェクト
		mApperEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;

		//初期のscale
		mDefScale = gameObject.transform.localScale;

		gameObject.rigidbody.velocity = Vector3.zero;

		// Slots follow player numbers 0–3 and feed the turn and death effect tints.
		mPlayerColor[0] = new Color(0, 255, 0);
		mPlayerColor[1] = new Color(255, 0, 0);
		mPlayerColor[2] = new Color(0, 33f, 255);
		mPlayerColor[3] = new Color(255, 227f, 0);

		//移動エフェクト
		mAfterEffect = (Instantiate(Resources.Load("AfterEffect")) as GameObject).GetComponent<ParticleSystem>();
		// Kept as a child so the trail follows the piece.
		mAfterEffect.transform.parent = transform;
		mAfterEffect.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// With _differentColor false, variant renderers get their normal slot 0 and change-color
	/// renderers get the mPlayerNo material. With it true, change-color renderers get slot 0 and
	/// variant renderers get the material at the color type's index.
	/// </summary>
	public void ChangeEraserColor(bool _differentColor,GameSaveData.ERASER_COLOR_TYPE _colorType = GameSaveData.ERASER_COLOR_TYPE.NORMAL,int _hardPlayerNo = 1)
	{

		if (!_differentColor)
		{
			for (int index = 0; index < mDifferentColorObj1.Length; index++)
			{
				mDifferentColorObj1[index].renderer.material = mDifferentColorMaterial1[0];
			}
			for (int index = 0; index < mDifferentColorObj2.Length; index++)
			{
				mDifferentColorObj2[index].renderer.material = mDifferentColorMaterial2[0];
			}
			for (int index = 0; index < mDifferentColorObj3.Length; index++)
			{
				mDifferentColorObj3[index].renderer.material = mDifferentColorMaterial3[0];
			}
			for (int index = 0; index < mDifferentColorObj4.Length; index++)
			{
				mDifferentColorObj4[index].renderer.material = mDifferentColorMaterial4[0];
			}
			for (int index = 0; index < mDifferentColorObj5.Length; index++)
			{
				mDifferentColorObj5[index].renderer.material = mDifferentColorMaterial5[0];
			}
			for (int index = 0; index < mDifferentColorObj6.Length; index++)
			{
				mDifferentColorObj6[index].renderer.material = mDifferentColorMaterial6[0];
			}
			for (int index = 0; index < mChangeColorObject1.Length; index++)
			{
				mChangeColorObject1[index].renderer.material = mChangeColorMaterial1[mPlayerNo];
			}
			for (int index = 0; index < mChangeColorObject2.Length; index++)
			{
				mChangeColorObject2[index].renderer.material = mChangeColorMaterial2[mPlayerNo];
			}
			for (int index = 0; index < mChangeColorObject3.Length; index++)
			{
				mChangeColorObject3[index].renderer.material = mChangeColorMaterial3[mPlayerNo];
			}

			//CustomをプレイするならTransformの子供全てにマテリアルを変える

			if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && PlayerPrefs.GetInt("DEFINE_BATTLE",0) == 0 && PuckStatusManager.GetMultiUseEraserNo(mPlayerNo) >= CustomDataManager.ERASER_FIRST_NO)
			{
				// Runs only in versus mode outside defined online battles, and only when the
				// selected piece number is at or above ERASER_FIRST_NO. Iterating a Transform
				// visits direct children only, and each child with a CustomObject recolors itself.
				foreach (Transform child in transform)
				{
					CustomObject script = child.GetComponent<CustomObject>();
					if (script)
					{
						script.ChangeColor(mPlayerNo);
					}
				}
			}
		}
		else
		{

			for (int index = 0; index < mChangeColorObject1.Length; index++)
			{
				mChangeColorObject1[index].renderer.material = mChangeColorMaterial1[0];
			}
			for (int index = 0; index < mChangeColorObject2.Length; index++)
			{
				mChangeColorObject2[index].renderer.material = mChangeColorMaterial2[0];
			}
			for (int index = 0; index < mChangeColorObject3.Length; index++)
			{
				mChangeColorObject3[index].renderer.material = mChangeColorMaterial3[0];
			}

			for (int index = 0; index < mDifferentColorObj1.Length; index++)
			{
				// Each variant material array needs an entry for every color type value that can
				// be passed in.
				mDifferentColorObj1[index].renderer.material = mDifferentColorMaterial1[(int)_colorType];
			}
			for (int index = 0; index < mDifferentColorObj2.Length; index++)
			{
				mDifferentColorObj2[index].renderer.material = mDifferentColorMaterial2[(int)_colorType];
			}
			for (int index = 0; index < mDifferentColorObj3.Length; index++)
			{
				mDifferentColorObj3[index].renderer.material = mDifferentColorMaterial3[(int)_colorType];
			}
			for (int index = 0; index < mDifferentColorObj4.Length; index++)
			{
				mDifferentColorObj4[index].renderer.material = mDifferentColorMaterial4[(int)_colorType];
			}
			for (int index = 0; index < mDifferentColorObj5.Length; index++)
			{
				mDifferentColorObj5[index].renderer.material = mDifferentColorMaterial5[(int)_colorType];
			}
			for (int index = 0; index < mDifferentColorObj6.Length; index++)
			{
				mDifferentColorObj6[index].renderer.material = mDifferentColorMaterial6[(int)_colorType];
			}
		}
	}
	/// <summary>
	/// Resets all variants to normal, then colors the change-color renderers by the given turn
	/// number instead of mPlayerNo, which stays unchanged.
	/// </summary>
	public void ChangeEraserColor(int _multiSelectTurnNo)
	{
		for (int index = 0; index < mDifferentColorObj1.Length; index++)
		{
			mDifferentColorObj1[index].renderer.material = mDifferentColorMaterial1[0];
		}
		for (int index = 0; index < mDifferentColorObj2.Length; index++)
		{
			mDifferentColorObj2[index].renderer.material = mDifferentColorMaterial2[0];
		}
		for (int index = 0; index < mDifferentColorObj3.Length; index++)
		{
			mDifferentColorObj3[index].renderer.material = mDifferentColorMaterial3[0];
		}
		for (int index = 0; index < mDifferentColorObj4.Length; index++)
		{
			mDifferentColorObj4[index].renderer.material = mDifferentColorMaterial4[0];
		}
		for (int index = 0; index < mDifferentColorObj5.Length; index++)
		{
			mDifferentColorObj5[index].renderer.material = mDifferentColorMaterial5[0];
		}
		for (int index = 0; index < mDifferentColorObj6.Length; index++)
		{
			mDifferentColorObj6[index].renderer.material = mDifferentColorMaterial6[0];
		}

		//色違いと同じならば
		for (int index = 0; index < mChangeColorObject1.Length; index++)
		{
			mChangeColorObject1[index].renderer.material = mChangeColorMaterial1[_multiSelectTurnNo];
		}
		for (int index = 0; index < mChangeColorObject2.Length; index++)
		{
			mChangeColorObject2[index].renderer.material = mChangeColorMaterial2[_multiSelectTurnNo];
		}
		for (int index = 0; index < mChangeColorObject3.Length; index++)
		{
			mChangeColorObject3[index].renderer.material = mChangeColorMaterial3[_multiSelectTurnNo];
		}
	}
	#region ステート：STATE_APPER：出現
	/// <summary>
	/// ステート：STATE_APPER：出現
	/// </summary>
	public void STATE_APPER(float _waitTime = 0)
	{
		//初期化
		ChangeEraserColor(true, GameSaveData.ERASER_COLOR_TYPE.NORMAL, 1);
		// The first call puts variant materials at NORMAL and the second reapplies the player
		// colors, so the piece starts in its plain player look. The later calls override this when
		// a variant applies.
		ChangeEraserColor(false, GameSaveData.ERASER_COLOR_TYPE.NORMAL, 1);
		// Player 0 switches to the COLOR1 variant when any equipped color at or above 1 is stored.
		if (mPlayerNo == 0 && PuckStatusManager.GetUseEraserColor() >= 1)
		{
			ChangeEraserColor(true, GameSaveData.ERASER_COLOR_TYPE.COLOR1, 1);
		}
		//オンでつかった反射オブジェの色
		if (PlayerPrefs.GetInt("DEFINE_BATTLE",0) == 1)
		{
			if (mPlayerNo == 0)
			{
				// In a defined online battle, player 0 takes the color from the call with true and
				// player 1 from the call with false, replacing the variant chosen above.
				ChangeEraserColor(true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor(true));
			}
			else if (mPlayerNo == 1)
			{
				ChangeEraserColor(true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor(false));
			}
		}




		//ボスエフェクトの出現
		if (mBossEffect != null)
		{
			// The boss aura is only considered in offline single-player games.
			if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 && !Scene_Main.IsOnlineBattle())
			{
				int score = 0;
				//今の状態によってボスの出現を読み込み
				if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 && !GameSaveData.IsRound1Mode())
				{
					score = GameSaveData.LoadEndlessNowData();
				}//ラウンドのボスの出現
				else if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 && GameSaveData.IsRound1Mode())
				{
					score = GameSaveData.GetRound1NowScore();
				}
				//55を起きに色変更
				int num = score / 55 % BOSS_EFFECT_COLOR.Length;
				//色変更 下の2つのエフェクトのみ
				mBossEffect.transform.FindChild("Aura_1").gameObject.GetComponent<ParticleSystem>().startColor = BOSS_EFFECT_COLOR[num];
				mBossEffect.transform.FindChild("par1").gameObject.GetComponent<ParticleSystem>().startColor = BOSS_EFFECT_COLOR[num];
				//5ターンごとにスコアが重なるので5ターンごとに
				if (mPlayerNo == 1 && (score + 1) % 5 == 0)
				{
					if (!mBossEffect.isPlaying)
					{
						mBossEffect.Play();
					}
				}//ステージが終了したのならば非表示
				else if (mPlayerNo != 1 && mBossEffect.isPlaying)
				{
					mBossEffect.Stop();
				}
			}
			//通常出ない
			else if (mBossEffect.isPlaying)
			{
				mBossEffect.Stop();
			}

			//オンラインなら出ない
			if (Scene_Main.IsOnlineBattle() && mBossEffect.isPlaying)
			{
				mBossEffect.Stop();
			}
		}

		//ステート設定
		this.SetState(new StateMethod(StateApperInit), new StateMethod(StateApper));
		mIntervalTime = _waitTime;

		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;

		//コンティニューなら場所を戻す
		if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// Pose and velocities saved under keys suffixed with the player number are restored
			// here, before the appear state's update runs.
			transform.localPosition = PlayerPrefsCustom.GetVector3("SAVE_ERASER_POSITION" + mPlayerNo);
			transform.localEulerAngles = PlayerPrefsCustom.GetVector3("SAVE_ERASER_ROTATION" + mPlayerNo);
			rigidbody.velocity = PlayerPrefsCustom.GetVector3("SAVE_ERASER_VELOCITY" + mPlayerNo);
			rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3("SAVE_ERASER_ANGULARVELOCITY" + mPlayerNo);
		}
	}

	private void StateApperInit()
	{
		// The second assignment replaces the first, so only FreezeRotationY remains in effect.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_APPER);

		//反射オブジェのターン色変更
		mTurnEffect.startColor = mPlayerColor[mPlayerNo];
		mDeathEffect.startColor = mPlayerColor[mPlayerNo];
	}
	private void StateApper()
	{
		//コンティニュー出なければ
		if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
		{
			//出現時間が終わったら
			if (mStateTime > APPER_TIME || (Scene_Main.IsOnlineBattle() && mEraserResetFlg))
			{
				//ターンが自分ならば待機状態へ
				if (SingletonCustom<MainEraserManager>.Instance.GetNowTurn() == mPlayerNo)
				{
					//待機状態へ移る
					SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby));
				}//ターンが自分でなければ停止状態へ
				else
				{
					//一定時間停止状態へ
					SetState(new StateMethod(StateStopCheck), true);
				}
				// Called after the state change, so the piece is repositioned on the same update
				// it leaves appearing.
				ResetPuck();

			}
		}//コンティニューなら
		else if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			//状態をロードし復元
			string state = PlayerPrefs.GetString("SAVE_ERASER_STATE" + mPlayerNo);
			// The saved string is matched against state method names. An unknown name only logs,
			// with no state change, so the piece remains in the appear state.
			switch (state)
			{
				case "StateStandby":
					SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby));
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateStandby");
					}
					break;
				case "StateStopCheck":
					SetState(new StateMethod(StateStopCheck), true);
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateStopCheck");
					}
					break;
				case "StateStop":
					SetState(new StateMethod(StateStopInit), new StateMethod(StateStop));
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateStop");
					}
					break;
				case "StateDeath":
					SetState(new StateMethod(StateDeathInit), new StateMethod(StateDeath));
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateDeath");
					}
					break;
				case "StateChangeTurn":
					SetState(new StateMethod(StateChangeTurnInit), new StateMethod(StateChangeTurn));
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateChangeTurn");
					}
					break;
				case "StateDrop":
					SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop));
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : StateDrop");
					}
					break;
				default:
					if (mPlayerNo == 0)
					{
						Debug.Log("Continue : stateがないよ！！");
					}
					break;
			}
		}

	}


	/// <summary>
	/// 今出現してる最中か
	/// </summary>
	/// <returns></returns>
	public bool IsApper()
	{
		// A new delegate to the same method on the same instance compares equal, so a fresh
		// StateMethod is enough for IsState.
		return IsState(new StateMethod(StateApper));
	}
	#endregion

	#region ステート：STATE_STANDBY：STATE_DROP後の待機状態
	/// <summary>
	/// ステート：STATE_STANDBY：STATE_DROP後の待機状態
	/// </summary>
	public void STATE_STANDBY(float _waitTime = 0)
	{
		//ステート設定
		this.SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby));
		// Clears the same flags as STATE_APPER so that stale death, stop or turn results are not
		// reported.
		mIntervalTime = _waitTime;
		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
	}

	/// <summary>
	/// The turn icon is shown once, on entering standby.
	/// </summary>
	private void StateStandbyInit()
	{
		//ターン交代表示
		SingletonCustom<MainScreenManager>.Instance.ShowTurnIcon(mPlayerNo);
	}
	private void StateStandby()
	{
		//試合終了判定
		if (SingletonCustom<MainEraserManager>.Instance.GetGameEndFlg() == true)
		{
			//ステート終了
			return;
		}

		//ターンは自分ならエフェクト再生
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			//自分ならエフェクト再生
			if (mPlayerNo == 0 && mTurnEffect.isPlaying == false)
			{
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}
		}
		else if (mTurnEffect.isPlaying == false)
		{
			mTurnEffect.gameObject.SetActive(true);
			mTurnEffect.Play();
		}
	}

	/// <summary>
	/// 今待機している最中か
	/// </summary>
	/// <returns></returns>
	public bool IsStandby()
	{
		return IsState(new StateMethod(StateStandby));
	}
	#endregion

	#region ステート：STATE_STOP_CHECK：動きがとまってからのチェック

	/// <summary>
	/// ステート：STATE_STOP_CHECK：動いてからのチェック
	/// </summary>
	public void STATE_STOP_CHECK()
	{
		//ステート設定
		this.SetState(new StateMethod(StateStopCheck), true);
	}


	/// <summary>
	/// Speed is measured as the distance from the zero vector. At or below STOP_SPEED the trail
	/// stops and the piece moves to stop, unless it is already dropping into a goal.
	/// </summary>
	private void StateStopCheck()
	{
		//残像エフェクト
		if (CalcManager.Length(CalcManager.mVector3Zero,gameObject.rigidbody.velocity) <= STOP_SPEED)
		{
			mAfterEffect.Stop();
			if (!IsDrop())
			{
				SetState(new StateMethod(StateStopInit), new StateMethod(StateStop));
			}

		}
		else
		{
			if (!mAfterEffect.isPlaying)
			{
				mAfterEffect.Play();
				mAfterEffect.loop = true;
			}
			// Emission is twice the speed; a speed of 4 gives a rate of 8.
			mAfterEffect.emissionRate = CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) * 2.0f;
		}

		// Player 0's turn effect is hidden as soon as the piece is moving.
		if (mPlayerNo == 0)
		{
			//ターンエフェクトの非表示
			mTurnEffect.gameObject.SetActive(false);
		}
		//ターンが自分色ならば
		if (SingletonCustom<MainEraserManager>.Instance.GetNowTurn() == mPlayerNo)
		{
			//まだ動かしてなかったら動かしてない状態へ
			if (!SingletonCustom<MainEraserManager>.Instance.GetEraserMoveFlg(mPlayerNo))
			{
				//待機状態へ
				SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby));

				//対戦時のみ
				if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
				{
					//ターン交代表示
					SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(SingletonCustom<MainEraserManager>.Instance.GetNowTurn());
				}
			}
		}
		else
		{
			//動かしてない状態へ
			SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg(mPlayerNo, false);
		}
	}


	/// <summary>
	/// 今停止チェックしてる最中か
	/// </summary>
	/// <returns></returns>
	public bool IsStopCheck()
	{
		return IsState(new StateMethod(StateStopCheck));
	}
	#endregion

	#region ステート：STATE_STOP:もう動かすことができるという状態

	/// <summary>
	/// 現状態：動きがとまってからすぐ
	/// </summary>
	private void StateStopInit()
	{
		// Reaching stop clears the move flag, so the piece counts as not yet moved for the next
		// turn.
		mStopFlg = true;
		//動かしてない状態へ
		SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg(mPlayerNo, false);
	}

	private void StateStop()
	{
		//停止判定のスピードより速くなったら動いてる状態へ
		if (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) > STOP_SPEED)
		{
			//チェック状態へ
			SetState(new StateMethod(StateStopCheck), true);
		}
	}


	/// <summary>
	/// 停止状態か
	/// </summary>
	/// <returns></returns>
	public bool IsStop()
	{
		return IsState(new StateMethod(StateStop));
	}
	#endregion

	#region ステート：STATE_DEATH：死亡

	/// <summary>
	/// 現状態：死亡してすぐ
	/// </summary>
	private void StateDeathInit()
	{
		//フラグオン
		mDeathFlg = true;
	}

	private void StateDeath()
	{

		Debug.Log("My Death");
	}


	/// <summary>
	/// 死亡状態か
	/// </summary>
	/// <returns></returns>
	public bool IsDeath()
	{
		// Because it reads the flag, this stays true even after a later state change.
		return mDeathFlg;
	}
	#endregion

	#region ステート：STATE_CHANGE_TURN：ターンが変わるとき
	private void StateChangeTurnInit()
	{
	}

	private void StateChangeTurn()
	{
	}

	public bool IsChangeTurn()
	{
		// Reports the flag that appear and standby clear.
		return mChangeTurnFlg;
	}

	/// <summary>
	/// ターン交代
	/// </summary>
	public void STATE_CHANGE_TURN()
	{
		this.SetState(new StateMethod(StateChangeTurnInit), new StateMethod(StateChangeTurn));
	}
	#endregion

	#region ステート：STATE_DROP：ゴール待機状態

	/// <summary>
	/// Dropping also clears the move flag for this player.
	/// </summary>
	private void StateDropInit()
	{
		//動かしてない状態へ
		SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg(mPlayerNo, false);
	}

	private void StateDrop()
	{

	}

	public bool IsDrop()
	{
		// StateStopCheck uses this to avoid replacing the drop state with stop.
		return IsState(new StateMethod(StateDrop));
	}

	/// <summary>
	/// ステート：STATE_DROP：ゴール待機状態
	/// </summary>
	public void STATE_DROP()
	{
		// Stores a 2-second interval before switching to the drop state.
		mIntervalTime = DROP_INTERVAL;

		//ステート設定
		this.SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop));
	}
	#endregion

	//------------------------------------------
	//ステート制御ここまで
	//------------------------------------------

	/// <summary>
	/// 位置をリセットし出現エフェクトを再生
	/// </summary>
	private void ResetPuck()
	{
		// Only fresh or versus games reach here. Continued single-player games keep the pose
		// restored in STATE_APPER.
		if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
		{
			if (mEraserResetFlg)
			{
				//オンライン対戦
				if (Scene_Main.IsOnlineBattle())
				{
					// Online battles spawn at the supplied anchor, and other games return to the
					// pose recorded in Init.
					transform.position = mEraserCreateAnchor.position;
				}
				else
				{
					transform.position = mDefPos;
				}
				//プレイヤーが2人なら
				if (SingletonCustom<MainEraserManager>.Instance.GetPlayerNum() == 2 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
				{
					// Gives a random local x in [-1, 1). Player 1 is put back at mDefPos right
					// after, so only the other piece keeps the random offset.
					transform.localPosition = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), transform.localPosition.y, transform.localPosition.z);
					if (mPlayerNo == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
					{
						transform.position = mDefPos;
					}
				}

				if (Scene_Main.IsOnlineBattle())
				{
					transform.rotation = mEraserCreateAnchor.rotation;
				}
				else
				{
					transform.rotation = mDefRot;
				}

				// Both velocities are cleared so the piece does not keep moving from the previous
				// turn.
				gameObject.rigidbody.velocity = Vector3.zero;
				gameObject.rigidbody.angularVelocity = Vector3.zero;

				StartCoroutine(PlayApperEffect(0.35f));
			}
			else
			{
				mEraserResetFlg = true;
				// The first reset does not move the piece. It only marks later resets to
				// reposition and shows a near-immediate effect.
				StartCoroutine(PlayApperEffect(0.02f));
			}
		}
	}


	/// <summary>
	/// The position is read after the wait, so the effect appears wherever the piece is when the
	/// coroutine resumes.
	/// </summary>
	public IEnumerator PlayApperEffect(float _waitTime = 0)
	{
		//時間待つ
		yield return new WaitForSeconds(_waitTime);
		//パーティクル出現処理
		mApperEffect.transform.position = transform.position;
		mApperEffect.Play();
	}


	/// <summary>
	/// トリガーに入ったら
	/// </summary>
	/// <param name="col"></param>
	void OnTriggerEnter(Collider col)
	{
		// The goal is only handled in stop check, stop or standby. A piece already dropping,
		// appearing or dead ignores further goal triggers, so the effect and sound play once.
		if (col.gameObject.tag == "GoalCheck")
		{
			if (IsStopCheck() || IsStop() || IsStandby())
			{
				//トレイル停止
				mAfterEffect.Stop();
				//ドロップ状態へ
				SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop));
				//エフェクト出現
				mDeathEffect.transform.position = this.transform.position;
				// The death effect is placed 3 units below the piece and turned -90 degrees about
				// X.
				mDeathEffect.transform.SetPositionY(mDeathEffect.transform.position.y - 3);
				mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
				mDeathEffect.Play();
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
			}
		}
	}

	/// <summary>
	/// 何かに当たった時
	/// </summary>
	/// <param name="col"></param>
	void OnCollisionEnter(Collision col)
	{
		// Contacts with the Field are ignored, so sliding on the table makes no sound.
		if (col.gameObject.tag == "Field")
		{
			return;
		}
		//再生中でなければ
		if (!mCrashWaveEffect.isPlaying)
		{
			//波エフェクト出現
			mCrashWaveEffect.transform.position = col.contacts[0].point;
			// The wave plays at the first contact point. Hits during a wave that is still playing
			// get neither effect nor sound.
			mCrashWaveEffect.Play();

			//サウンド再生
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_HIT);
		}
	}
	void OnCollisionExit(Collision col)
	{
		if (col.gameObject.tag == "Field")
		{
			return;
		}
	}

	/// <summary>
	/// Plays at the piece position without the offset or rotation set in OnTriggerEnter, so the
	/// effect keeps its last rotation. The state is not changed here.
	/// </summary>
	public void Death()
	{
		//エフェクト出現
		mDeathEffect.transform.position = this.transform.position;
		mDeathEffect.Play();

		//サウンド再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
		//トレイルエフェクト停止
		mAfterEffect.Stop();
		// Uses the same 2-second interval as STATE_DROP.
		mIntervalTime = DROP_INTERVAL;
	}

	public StateMethod GetStateMethod()
	{
		return GetState();
	}

	public void SetPlayerNo(int _no)
	{
		mPlayerNo = _no;
	}

	public void DestroyEffect()
	{
		// These three were reparented to the manager and are destroyed separately here; the trail
		// is a child of the piece.
		DestroyObject(mCrashWaveEffect.gameObject);
		DestroyObject(mDeathEffect.gameObject);
		DestroyObject(mApperEffect.gameObject);
	}

	public void SetEraserCreateAnchor(Transform _anchor)
	{
		mEraserCreateAnchor = _anchor;
	}

	public void ShowOnlineRewardEffect(bool _flg = true)
	{
		if (selectOnlineRewardEffect != null)
		{
			// Calling with false hides the effect.
			selectOnlineRewardEffect.SetActive(_flg);
		}
	}

	public GameObject GetOnlineRewardEffect()
	{
		return selectOnlineRewardEffect;
	}

	public bool IsMidstDrop()
	{
		// Counts the piece as mid-drop whenever its vertical speed reaches MIDST_DROP_NUM in
		// either direction.
		return Mathf.Abs(rigidbody.velocity.y) >= MIDST_DROP_NUM;
	}

	public int GetPlayerNo()
	{
		return mPlayerNo;
	}
}
