/*
 * Drives one player's eraser piece as a state machine built on StateBaseClass, moving it through
 * start, appear, standby, stop-check, stop, drop and turn states. Init must run first: it stores
 * the default pose, creates the death and trailing particle effects from Resources and moves
 * several effects under the GoEraserPlayerManager so they stay where they are played instead of
 * following the eraser. While moving, StateStopCheck polls the rigidbody speed and settles into
 * StateStop, while a GoalCheck trigger forces the drop state. The move flag for this player is
 * shared with GoEraserPlayerManager, which both reads and clears it here.
 */
using UnityEngine;
using System.Collections;

public class EraserKunScript : StateBaseClass
{
	/// <summary>
	/// Pose captured by Init; ResetEraser puts the eraser back here.
	/// </summary>
	Vector3 mDefPos;
	Quaternion mDefRot;

	[Header("消しゴムくんのアニメーター")]
	[SerializeField]
	Animator animator;																	// アニメーター

	public static float	APPER_TIME			= 0.3f;									// 出現時間

	public ParticleSystem mCrashWaveEffect	= null;									// 衝突エフェクト

	ParticleSystem mDeathEffect;														// デスエフェクト

	/// <summary>
	/// Set only by StateDeathInit and cleared by each STATE_ entry method; IsDeath reads this flag
	/// rather than the current state.
	/// </summary>
	bool			mDeathFlg;														// 消えたかどうか
	bool			mChangeTurnFlg;													// ターン移動中のフラグ

	public ParticleSystem mApperEffect		= null;									// 発生エフェクト
	ParticleSystem mAfterEffect;													// 後方エフェクト
	public ParticleSystem mTurnEffect			= null;								// ターン表示エフェクト
	int mPlayerNo;

	/// <summary>
	/// Init sets this true. ResetEraser restores the default pose only while it is true. StateApper
	/// also uses it to skip the appear wait in online battle.
	/// </summary>
	bool mEraserResetFlg;															// 消しゴムくんをリセットする
	/// <summary>
	/// Parent at the time the start or appear state began; OnCollisionExit reattaches to it after
	/// riding a MoveFloor, and MoveFloor reparenting happens only once this is set.
	/// </summary>
	GameObject saveParent = null;													// 親オブジェクト

	bool isGoal = false;

	[SerializeField]
	[Header("ジャンプ中トレイル")]
	private TrailRenderer jumpTrail;												// ジャンプ中トレイル

	[Header("ジャンプ時エフェクト")]
	[SerializeField]
	private ParticleSystem	jumpEffect;												// ジャンプ時エフェクト

	[Header("ジャンプ中エフェクト")]
	[SerializeField]
	private ParticleSystem	jumpingEffect;											// ジャンプ中エフェクト

	/// <summary>
	/// Offset taken before the effect is reparented; PlayJumpEffect adds it to the eraser's world
	/// position as a plain offset, ignoring the eraser's rotation.
	/// </summary>
	private Vector3			jumpEffectLocalPos;										// ジャンプエフェクトのローカル座標

	float STOP_SPEED				= 0.001f;
	float STOP_POS_Y				= 3f;
	/// <summary>
	/// Copied into mIntervalTime by STATE_DROP.
	/// </summary>
	float DROP_INTERVAL				= 2f;
	float RUNING_CHANGE_SPEED		= 4f;											// 移動アニメーションに変更する速度
	/// <summary>
	/// IsMidstDrop compares the absolute vertical speed to this, so a y velocity of -1.5 counts as
	/// falling and -0.5 does not.
	/// </summary>
	float MIDST_DROP_NUM			= 1f;											// 落下判定

	/// <summary>
	/// Indexed by mPlayerNo, so player numbers must stay in 0..3.
	/// </summary>
	Color[] mPlayerColor =  new Color [4];

	/// <summary>
	/// Trigger names handed to Animator.SetTrigger through ChangeAnimation.
	/// </summary>
	public readonly string ANIM_PARAM_IDLE		= "go_idle";								// IDLEアニメーション
	public readonly string ANIM_PARAM_SIT		= "go_sit";									// SITアニメーション
	public readonly string ANIM_PARAM_RUNING	= "go_runing";								// RUNINGアニメーション
	float runingAnimSpeed			= 1f;
	/// <summary>
	/// One-shot latch: StateStandbyInit rearms it and StateStopCheck clears it after the running
	/// animation starts, so that trigger fires once per move.
	/// </summary>
	bool runingAnimFlg				= true;

	// Use this for initialization
	public override void Init()
	{
		// Without the player manager nothing is set up, and later methods that use the effects
		// would hit null fields.
		if( SingletonCustom<GoEraserPlayerManager>.Instance == null ){
			return;
		}
		mDefPos = transform.position;
		mDefRot = transform.rotation;
		mDeathFlg					= false;
		mChangeTurnFlg				= false;
		mEraserResetFlg				= true;

		if( mCrashWaveEffect != null ){
			mCrashWaveEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;
		}
		// Parented to the eraser with a zero local position to place it on the eraser, then
		// reparented to the manager; Unity keeps the world position on reparent, so it stays at
		// that spot.
		mDeathEffect = ( Instantiate( Resources.Load( "DeathEffect" ) ) as GameObject ).GetComponent<ParticleSystem>();
		mDeathEffect.transform.parent = transform;
		mDeathEffect.transform.localPosition = Vector3.zero;
		mDeathEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;

		if( jumpEffect != null ){
			// Read before reparenting, because reparenting keeps the world position and changes
			// the local one.
			jumpEffectLocalPos				= jumpEffect.transform.localPosition;
			jumpEffect.transform.parent		= SingletonCustom<GoEraserPlayerManager>.Instance.transform;
		}

		if( mApperEffect != null ){
			mApperEffect.transform.parent	= SingletonCustom<GoEraserPlayerManager>.Instance.transform;
		}
		gameObject.rigidbody.velocity		= Vector3.zero;

		mPlayerColor[0]						= new Color( 0, 255, 0 );				// プレイヤーの色(1P)
		mPlayerColor[1]						= new Color( 255, 0, 0 );				// プレイヤーの色(2P)
		mPlayerColor[2]						= new Color( 0, 33, 255 );				// プレイヤーの色(3P)
		mPlayerColor[3]						= new Color( 255, 227, 0 );				// プレイヤーの色(4P)

		string _afterEffectObjName			= "AfterEffect";
		// The tag chooses which trailing-effect prefab to load.
		if( gameObject.tag == "Keshigomu-kun" ){
			_afterEffectObjName				= "GoEraserAfterEffect";
		}
		mAfterEffect		= ( Instantiate( Resources.Load( _afterEffectObjName ) ) as GameObject ).GetComponent<ParticleSystem>();
		// Left as a child so the trail follows the eraser.
		mAfterEffect.transform.parent		= transform;
		mAfterEffect.transform.localPosition = Vector3.zero;

		isGoal								= false;
	}

	// 開始アニメーションに変更
	public void STATE_START_ANIM( float _waitTime = 0 )
	{
		SetState( StateStartAnimInit, StateStartAnim );
		mIntervalTime				= _waitTime;

		mDeathFlg					= false;
		mChangeTurnFlg				= false;
	}

	// 開始アニメーションの初期化
	void StateStartAnimInit()
	{
		if( mTurnEffect != null )
		{
			// Needs SetPlayerNo to have been called first, since the color comes from the player
			// number.
			mTurnEffect.startColor = mPlayerColor[mPlayerNo];
		}
		// Assumes the eraser has a parent at this point.
		saveParent					= transform.parent.gameObject;
	}

	// 開始アニメーション
	void StateStartAnim()
	{
	}

	// 開始アニメーションか？
	public bool IsStartAnim()
	{
		return IsState( StateStartAnim );
	}

	// 出現状態
	public void STATE_APPER( float _waitTime = 0 )
	{
		SetState( StateApperInit, StateApper );
		mIntervalTime				= _waitTime;

		mDeathFlg					= false;
		mChangeTurnFlg				= false;
	}

	// 出現状態の初期化
	void StateApperInit()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_APPER );
		if( mTurnEffect != null )
		{
			mTurnEffect.startColor = mPlayerColor[mPlayerNo];
		}
		saveParent					= transform.parent.gameObject;
	}

	// 出現状態
	void StateApper()
	{
		// Only in non-single mode (the stored int is 0) does the appear state advance by itself;
		// in single mode it waits for another STATE_ call.
		if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 0 ){
			// Moves on once mStateTime exceeds APPER_TIME, or at once in online battle while the
			// reset flag is set.
			if( mStateTime > APPER_TIME ||( Scene_Main.IsOnlineBattle() && mEraserResetFlg ) ){
				SetState( StateStandbyInit, StateStandby );
				ResetEraser();
			}
		}
	}

	// 出現状態か？
	public bool IsApper()
	{
		return IsState( StateApper );
	}

	// 待機状態
	public void STATE_STANDBY( float _waitTime = 0 )
	{
		SetState( StateStandbyInit, StateStandby );
		mIntervalTime				= _waitTime;

		mDeathFlg					= false;
		mChangeTurnFlg				= false;
	}

	// 待機状態の初期化
	void StateStandbyInit()
	{
		ChangeAnimation( ANIM_PARAM_IDLE );

		runingAnimFlg = true;

		if( jumpTrail != null ){
			jumpTrail.gameObject.SetActive( false );
		}
	}

	// 待機状態
	void StateStandby()
	{
		if( SingletonCustom<GoEraserPlayerManager>.Instance.GetGameEndFlg() ){
			return;
		}
		if( mTurnEffect != null )
		{
			// In single mode only player 0 shows the turn effect; otherwise every eraser in
			// standby shows its own.
			if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 )
			{
				if( mPlayerNo == 0 )
				{
					if( !mTurnEffect.isPlaying )
					{
						mTurnEffect.gameObject.SetActive( true );
						mTurnEffect.Play();
					}
				}
			}
			else
			{
				if( !mTurnEffect.isPlaying )
				{
					mTurnEffect.gameObject.SetActive( true );
					mTurnEffect.Play();
				}
			}
		}
	}

	// 待機状態か？
	public bool IsStandby()
	{
		return IsState( StateStandby );
	}

	// 止まりチェック状態
	public void STATE_STOP_CHECK()
	{
		SetState( StateStopCheck, true );

		ChangeAnimation( ANIM_PARAM_SIT );
	}

	// 止まりチェック状態
	void StateStopCheck()
	{
		// Speed is the CalcManager length from the zero vector to the velocity. At or below
		// STOP_SPEED the trail stops, and unless the eraser is dropping it enters the stop state
		// with its rigidbody constraints cleared.
		if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) <= STOP_SPEED )
		{
			mAfterEffect.Stop();
			if( !IsDrop() ){
				SetState( StateStopInit, StateStop );
				rigidbody.constraints		= RigidbodyConstraints.None;
			}
		}else{
			if( !mAfterEffect.isPlaying ){
				mAfterEffect.Play();
				mAfterEffect.loop		= true;
			}
			// Emission follows speed: moving at 3 gives a rate of 6.
			mAfterEffect.emissionRate	= CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) * 2;
		}

		if( mPlayerNo == 0 && mTurnEffect != null ){
			mTurnEffect.gameObject.SetActive( false );
		}

		// When the manager no longer marks this player as moving, the eraser returns to standby.
		if( !SingletonCustom<GoEraserPlayerManager>.Instance.GetEraserMoveFlg( mPlayerNo ) ){
			SetState( StateStandbyInit, StateStandby );
		}

		// Once the speed falls to RUNING_CHANGE_SPEED (4) or below, the running animation plays at
		// speed 1.4.
		if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) <= RUNING_CHANGE_SPEED && runingAnimFlg ){
			ChangeAnimation( ANIM_PARAM_RUNING, 1.4f );
			runingAnimFlg = false;
		}
	}

	// 止まりチェック状態か？
	public bool IsStopCheck()
	{
		return IsState( StateStopCheck );
	}

	// 停止状態の初期化
	void StateStopInit()
	{
		// Tells the manager this player's move has ended.
		SingletonCustom<GoEraserPlayerManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );
	}

	// 停止状態
	void StateStop()
	{
		// A push after stopping sends the eraser back to stop checking.
		if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) > STOP_SPEED ){
			SetState( StateStopCheck, true );
		}
	}

	// 停止状態か？
	public bool IsStop()
	{
		return IsState( StateStop );
	}

	// 死亡状態の初期化
	void StateDeathInit()
	{
		mDeathFlg					= true;
	}

	// 死亡状態
	void StateDeath()
	{
		Debug.Log( "My Death" );
	}

	// 死亡状態か？
	public bool IsDeath()
	{
		return mDeathFlg;
	}

	// ターン状態の初期化
	void StateChangeTurnInit()
	{

	}

	// ターン状態
	void StateChangeTurn()
	{

	}

	// ターン状態か？
	public bool IsChangeTurn()
	{
		return mChangeTurnFlg;
	}

	// ターン移動中の状態にする
	public void STATE_CHANGE_TURN()
	{
		SetState( StateChangeTurnInit, StateChangeTurn );
	}

	// 落下状態の初期化
	void StateDropInit()
	{
		SingletonCustom<GoEraserPlayerManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );
	}

	// 落下状態
	void StateDrop()
	{
	}

	// 落下状態か？
	public bool IsDrop()
	{
		return IsState( StateDrop );
	}

	// 落下状態にする
	public void STATE_DROP()
	{
		// The drop wait is stored before SetState here, unlike the other entry methods.
		mIntervalTime				= DROP_INTERVAL;
		SetState( StateDropInit, StateDrop );
	}

	// 消しゴムくんのリセット
	void ResetEraser()
	{
		if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 0 )
		{
			if( mEraserResetFlg )
			{
				transform.position			= mDefPos;
				transform.rotation			= mDefRot;
				gameObject.rigidbody.velocity	= Vector3.zero;
				gameObject.rigidbody.angularVelocity = Vector3.zero;
				// The longer delay covers a full pose reset; when the flag was false, only the
				// flag is set and the effect plays almost at once.
				StartCoroutine( PlayApperEffect( 0.35f ) );
			}
			else
			{
				mEraserResetFlg				= true;
				StartCoroutine( PlayApperEffect( 0.02f ) );
			}
		}
	}

	// 発生エフェクトを出す
	public IEnumerator PlayApperEffect( float _waitTime = 0 )
	{
		// The effect is placed at wherever the eraser is after the wait, not where it was when the
		// coroutine started.
		yield return new WaitForSeconds( _waitTime );

		if( mApperEffect != null )
		{
			mApperEffect.transform.position	= transform.position;
			mApperEffect.Play();
		}
	}

	// アニメーション変更
	public void ChangeAnimation( string _animType, float _speed = 1f )
	{
		if( animator != null ){
			animator.speed = _speed;
			animator.SetTrigger( _animType );
		}
	}

	void OnTriggerEnter( Collider col )
	{
		if( col.gameObject.tag == "GoalCheck" )
		{
			// Only a resting or moving eraser drops; other states ignore the goal check trigger.
			// The death burst is placed 3 units below it and turned -90 degrees on X.
			if( IsStopCheck() || IsStop() || IsStandby() )
			{
				mAfterEffect.Stop();
				SetState( StateDropInit, StateDrop );

				mDeathEffect.transform.position = transform.position;
				mDeathEffect.transform.SetPositionY( mDeathEffect.transform.position.y - 3f );
				mDeathEffect.transform.rotation = Quaternion.Euler( new Vector3( -90, 0, 0 ) );
				mDeathEffect.startColor		= mPlayerColor[0];
				mDeathEffect.Play();
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH );
			}
		}
		// isGoal latches, so only the first Goal contact halts the rigidbody.
		if( col.gameObject.tag == "Goal" && !isGoal ){
			isGoal = true;
			gameObject.rigidbody.velocity		= Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
		}
	}

	void OnCollisionEnter( Collision col )
	{
		// Any contact, Field included, ends a pending jump and plays the landing sound.
		if( SingletonCustom<GoEraserPlayerManager>.Instance.IsJumpFlg()){
			SingletonCustom<GoEraserPlayerManager>.Instance.SetJumpFlg( false );
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_JUMP );
		}

		if( col.gameObject.tag == "Field" ){
			return;
		}
		if( col.gameObject.tag == "MoveFloor" ){
			if( saveParent != null ){
				// Riding a moving floor by taking its parent as this eraser's parent, so the
				// eraser moves with it.
				transform.parent		= col.gameObject.transform.parent;
			}
		}
		if( mCrashWaveEffect != null ){
			// Only one crash wave plays at a time, placed at the first contact point.
			if( !mCrashWaveEffect.isPlaying ){
				mCrashWaveEffect.transform.position = col.contacts[0].point;
				mCrashWaveEffect.Play();
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_HIT );
			}
		}
	}

	void OnCollisionExit( Collision col )
	{
		if( col.gameObject.tag == "Field" ){
			return;
		}
		if( col.gameObject.tag == "MoveFloor" ){
			if( saveParent != null ){
				transform.parent		= saveParent.transform;
			}
		}
	}

	// ステート
	public StateMethod GetStateMethod(){
		return GetState();
	}

	// プレイヤー番号を設定する
	public void SetPlayerNo( int _no ){
		mPlayerNo		= _no;
	}

	// エフェクトの削除
	public void DestroyEffect(){

		if( mCrashWaveEffect != null ){
			DestroyObject( mCrashWaveEffect.gameObject );
		}
		DestroyObject( mDeathEffect.gameObject );
		
		if( mApperEffect != null ){
			DestroyObject( mApperEffect.gameObject );
		}
	}

	// 落下しているかどうか
	public bool IsMidstDrop(){
		return ( Mathf.Abs(rigidbody.velocity.y) >= MIDST_DROP_NUM );
	}

	// プレイヤー番号を返す
	public int GetPlayerNo(){
		return mPlayerNo;
	}

	// 今の移動速度
	public float GetNowSpeed(){
		// Velocity projected on the facing direction, so the value is negative when sliding
		// backwards.
		return Vector3.Dot( rigidbody.velocity, transform.forward );
	}

	// ゴールしているかどうか
	public bool IsStageGoal()
	{
		return isGoal;
	}

	// ジャンプ時エフェクトを再生
	public void PlayJumpEffect( bool _moveJump = true )
	{
		// Unlike the standby code, this uses jumpEffect, jumpingEffect and jumpTrail with no null
		// checks, so all three must be assigned.
		jumpEffect.transform.position	= jumpEffectLocalPos + transform.position;
		jumpEffect.Play();
		jumpingEffect.Play();
		if( _moveJump ){
			jumpTrail.gameObject.SetActive( true );
		}
	}

	// 後方エフェクトのオンオフを切り替える
	public void SetActiveAfterEffect( bool _value ){
		mAfterEffect.gameObject.SetActive( _value );
	}
}
