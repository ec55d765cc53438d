/*
 * Moves one flickable eraser piece through a state machine built on StateBaseClass. The states are
 * appear, standby, stop check, stop and drop, plus turn-change and death states, and each is
 * entered through SetState with an init method and an update method. MiniGame_PlayerManager sets a
 * flick's velocity and then calls STATE_STOP_CHECK. The piece moves to the stop state once its
 * linear and angular speeds are at or below STOP_SPEED, and IsStopDecision or IsDropDecision
 * report a settled result after 0.25 seconds. Touching a GoalCheck collider sends it to the drop
 * state, and ResetPuck returns it to its starting pose, optionally leaving clones of mEraserObject
 * where it stood.
 */
using UnityEngine;
using System.Collections;

public class MiniGame_Player : StateBaseClass
{
	[SerializeField]
	private float STOP_SPEED = 0.05f;
	private float STOP_POS_Y = 3.0f;
	/// <summary>
	/// Written into mIntervalTime by STATE_DROP and by Death.
	/// </summary>
	private float DROP_INTERVAL = 2.0f;
	private float STANDBY_DERAY = 1.0f;
	/// <summary>
	/// Seconds the appear state must exceed before ResetPuck runs and standby begins.
	/// </summary>
	private float APPER_TIME	= 0.3f;

	/// <summary>
	/// Start pose captured in Init; ResetPuck puts the piece back here.
	/// </summary>
	Vector3 mDefPos;
	Quaternion mDefRot;

	public ParticleSystem mCrashWaveEffect;
	public ParticleSystem mDeathEffect;
	bool		mDeathFlg;
	bool		mStopFlg;
	bool		mChangeTurnFlg;
	public ParticleSystem mApperEffect;
	public ParticleSystem mAfterEffect;
	public ParticleSystem mTurnEffect;
	public ParticleSystem mBossEffect;
	Vector3		mDefScale;
	//ミニゲームモードで色付きにする場所設定
	public GameObject[] mChangeColorObject;
	public Material[] mChangeColorMaterial;
	public GameObject[] mChangeColorObject2;
	public Material[] mChangeColorMaterial2;
	Color[] mPlayerColor = new Color[4];

	int			mPlayerNo;

	/// <summary>
	/// Stays false until the first ResetPuck call, so that call only plays the appear effect and
	/// leaves the pose and the scene untouched.
	/// </summary>
	bool		mEraserResetFlg;

	bool		SE_FLG;

	[SerializeField]
	GameObject[]	mEraserObject;
	GameObject		mCreateObject;
	Vector3		mEraserCreatePos;
	Quaternion	mEraserCreateRot;

	//--------------------------------
	// 初期化
	//--------------------------------
	public override void Init()
	{
		// Init must run while the piece is at its start pose, because every later reset returns to
		// the pose stored here.
		mDefPos		= transform.position;
		mDefRot		= transform.rotation;

		mDeathFlg		= false;
		mStopFlg		= false;
		mChangeTurnFlg	= false;

		mEraserResetFlg	= false;

		// Reparenting the three effects under the manager lets them play at a world position while
		// the piece moves or is reset. It also means they are not destroyed with the piece, which
		// is why DestroyEffect removes them.
		mCrashWaveEffect.transform.parent	= SingletonCustom<MiniGame_PlayerManager>.Instance.transform;
		mDeathEffect.transform.parent		= SingletonCustom<MiniGame_PlayerManager>.Instance.transform;
		mApperEffect.transform.parent		= SingletonCustom<MiniGame_PlayerManager>.Instance.transform;

		mDefScale	= gameObject.transform.localScale;

		gameObject.rigidbody.velocity	= Vector3.zero;

		mPlayerColor[0]	= new Color(0,255,0);
		mPlayerColor[1]	= new Color(255,0,0);
		mPlayerColor[2]	= new Color(0,33,255);
		mPlayerColor[3]	= new Color(255,227,00);
	}

	//--------------------------------
	// 出現
	//--------------------------------
	public void STATE_APPER( float _waitTime = 0.0f)
	{
		SetState( StateApperInit, StateApper, false );
		mIntervalTime	= _waitTime;

		// Clearing these flags makes IsDeath and IsChangeTurn report false for the new turn.
		mDeathFlg		= false;
		mStopFlg		= false;
		mChangeTurnFlg	= false;
	}
	void StateApperInit()
	{
		// Picks one of six angles 60 degrees apart around X; for example index 2 adds a 120 degree
		// turn to the current rotation.
		int []RotTable	= new int[]{0,60,120,180,240,300};
		transform.Rotate( new Vector3(RotTable[Random.Range(0,RotTable.Length)],0,0 ));

		rigidbody.constraints	= 
				RigidbodyConstraints.FreezePositionX |
				RigidbodyConstraints.FreezePositionZ;
		rigidbody.constraints	= 
				RigidbodyConstraints.FreezeRotationY;

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_APPER);
	}
	void StateApper()
	{
		// ResetPuck runs before the switch to standby, so the piece waits for the next flick at
		// its start pose.
		if( APPER_TIME < mStateTime ) {
			//登場終了
			ResetPuck();
			SetState( StateStandbyInit, StateStandby, false );
		}
	}
	public bool IsApper()
	{
		return IsState( StateApper );
	}

	//--------------------------------
	// 待機
	//--------------------------------
	public void STATE_STANDBY( float _waitTime = 0.0f )
	{
		SetState( StateStandbyInit, StateStandby, false );
		mIntervalTime	= _waitTime;

		mDeathFlg		= false;
		mStopFlg		= false;
		mChangeTurnFlg	= false;
	}
	void StateStandbyInit()
	{

	}
	void StateStandby()
	{
		// In single mode only player 0 shows the turn effect; otherwise every piece in standby
		// does. The isPlaying check keeps the effect from restarting every frame.
		if( PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 ) {

			if( mPlayerNo == 0 && !mTurnEffect.isPlaying) {
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}
		}
		else {

			if( !mTurnEffect.isPlaying) {
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}

		}
	}
	public bool IsStandby()
	{
		return IsState( StateStandby );
	}

	//--------------------------------
	//　止まるか調べる
	//--------------------------------
	public void STATE_STOP_CHECK()
	{
		SetState( StateStopCheck, true );
	}
	/// <summary>
	/// Runs each frame after a flick. While moving, the trail's emission rate is twice the speed,
	/// so a speed of 3 gives 6. Once speed and spin are both 0.05 or less, the trail stops and the
	/// state becomes stop unless the piece is dropping. mStopTime is zeroed first so the 0.25
	/// second settle time counts from this moment.
	/// </summary>
	void StateStopCheck()
	{
		if (
			CalcManager.Length( CalcManager.mVector3Zero,gameObject.rigidbody.velocity) <= STOP_SPEED &&
			CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) <= STOP_SPEED
		)
		{
			mAfterEffect.Stop();

			if (IsDrop() == false)
			{
				mStopTime = 0.0f;
				SetState(StateStopInit, StateStop, false);
			}
		}
		else
		{
			if (!mAfterEffect.isPlaying)
			{
				mAfterEffect.Play();
				mAfterEffect.loop = true;
			}
			mAfterEffect.emissionRate = CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) * 2.0f;
		}
	}
	public bool IsStopCheck()
	{
		return IsState( StateStopCheck );
	}

	//--------------------------------
	// とまってるよー
	//--------------------------------
	void StateStopInit()
	{
		mStopFlg	= true;
	}
	float	mStopTime	= 0.0f;
	/// <summary>
	/// If the piece is pushed into motion again, it returns to stop checking, and the settle time
	/// starts over on the next stop.
	/// </summary>
	void StateStop()
	{
		mStopTime	+= Time.deltaTime;

		if( CalcManager.Length( CalcManager.mVector3Zero,gameObject.rigidbody.velocity) > STOP_SPEED ||
			CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) > STOP_SPEED) {
			SetState( StateStopCheck, true );
		}
	}
	public bool IsStop()
	{
		return IsState( StateStop );
	}
	/// <summary>
	/// True only after 0.25 seconds of unbroken stillness, so a piece that pauses briefly between
	/// bounces is not taken as settled.
	/// </summary>
	public bool IsStopDecision()
	{
		return ( IsState( StateStop ) && (mStopTime >= 0.25f));
	}

	//--------------------------------
	// 死んでる
	//--------------------------------
	void StateDeathInit()
	{
		mDeathFlg	= true;
	}
	void StateDeath()
	{

	}
	/// <summary>
	/// Reads the flag set by StateDeathInit rather than the current state, so it stays true until
	/// STATE_APPER or STATE_STANDBY clears it.
	/// </summary>
	public bool IsDeath()
	{
		return mDeathFlg;
	}

	//--------------------------------
	// 攻守交代
	//--------------------------------
	void StateChangeTurnInit()
	{

	}
	void StateChangeTurn()
	{
	}
	public bool IsChangeTurn()
	{
		return mChangeTurnFlg;
	}
	public void STATE_CHANGE_TURN()
	{
		SetState( StateChangeTurnInit, StateChangeTurn, false );
	}

	//--------------------------------
	// 落ちる
	//--------------------------------
	void StateDropInit()
	{

	}
	float	mDropTime	= 0.0f;
	void StateDrop()
	{
		mDropTime	+= Time.deltaTime;
	}
	/// <summary>
	/// Same 0.25 second rule as IsStopDecision, measured from entering the drop state.
	/// </summary>
	public bool IsDropDecision()
	{
		return ( IsState( StateDrop ) && (mDropTime >= 0.25f));
	}
	public bool IsDrop()
	{
		return IsState( StateDrop );
	}
	/// <summary>
	/// Unlike the GoalCheck path in OnCollisionEnter, which enters the drop state without touching
	/// mIntervalTime, this also sets the wait to DROP_INTERVAL.
	/// </summary>
	public void STATE_DROP()
	{
		mIntervalTime	= DROP_INTERVAL;
		mDropTime		= 0.0f;
		SetState( StateDropInit, StateDrop, false );
	}

	/// <summary>
	/// Called from StateApper. The first call only arms mEraserResetFlg and shows the appear
	/// effect; each later call snaps the piece to mDefPos and mDefRot with zero speed and spin.
	/// </summary>
	void ResetPuck()
	{
		if( mEraserResetFlg == true ) {
			// The current pose must be saved before it is overwritten below, because the clones
			// are placed where the piece stood.
			if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsPlayerStayFlg() == true ) {
				mEraserCreatePos	= transform.position;
				mEraserCreateRot	= transform.rotation;
			}

			transform.position	= mDefPos;
			transform.rotation	= mDefRot;

			gameObject.rigidbody.velocity	= Vector3.zero;
			gameObject.rigidbody.angularVelocity	= Vector3.zero;

			if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsPlayerStayFlg() == true ) {
				for( int i=0;i<mEraserObject.Length;i++ ) {
					mCreateObject = (GameObject)Instantiate( mEraserObject[i], mEraserCreatePos, mEraserCreateRot );
					// Assigning transform.parent afterwards keeps the world transform, so the
					// clone keeps the prefab's world scale under its new parent.
					mCreateObject.transform.localScale	= mEraserObject[i].transform.lossyScale;
					mCreateObject.transform.parent		= transform.parent;

					if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsPlayerStayAddRigidbody() == true ) {
						// Copies mass and angular drag so that the clone reacts to hits like the
						// piece itself.
						mCreateObject.AddComponent<Rigidbody>();
						mCreateObject.rigidbody.mass			= rigidbody.mass;
						mCreateObject.rigidbody.angularDrag		= rigidbody.angularDrag;
					}

					if( mCreateObject.GetComponent<MeshCollider>() ) {
						mCreateObject.GetComponent<MeshCollider>().convex	= true;
					}
				}
			}

			StartCoroutine( PlayApperEffect( 0.35f ) );
		}
		else {
			mEraserResetFlg	= true;
			StartCoroutine( PlayApperEffect(0.02f) );
		}
	}

	/// <summary>
	/// Reads the piece's position only after the wait, so the effect appears where the piece is at
	/// that moment; after a reset that is mDefPos.
	/// </summary>
	public IEnumerator PlayApperEffect( float _waitTime = 0.0f )
	{
		yield return new WaitForSeconds( _waitTime );

		mApperEffect.transform.position	= transform.position;
		mApperEffect.Play();
	}


	//--------------------------------
	// そこかい！
	//--------------------------------
	void OnCollisionEnter( Collision col )	
	{
		// Contact with the field surface is ignored, so resting or sliding on it plays no effect
		// or sound.
		if( col.gameObject.tag == "Field" ) {
			return;
		}

		if( col.gameObject.tag == "GoalCheck" ) {
			// The goal check counts only in standby, stop check or stop. In the appear or drop
			// state it is ignored, so the drop sound and effect do not repeat.
			if( IsStopCheck() == true || IsStop() == true || IsStandby() == true ) {

				mAfterEffect.Stop();

				mDropTime		= 0.0f;
				SetState( StateDropInit, StateDrop, false );

				mDeathEffect.transform.position	= transform.position;
				mDeathEffect.transform.rotation	= Quaternion.Euler( new Vector3( -90.0f, 0.0f, 0.0f ) );
				mDeathEffect.Play();

				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH);
			}
		}

		//shell or eraser
		if ( mCrashWaveEffect.isPlaying == false) {
			mCrashWaveEffect.transform.position = col.contacts[0].point;
			mCrashWaveEffect.Play();
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_HIT);
		}
	}
	//--------------------------------
	// ここまでかい！
	//--------------------------------
	void OnCollisionExit( Collision col )	
	{
		if( col.gameObject.tag == "Field" ) {
			return;
		}
	}
	//--------------------------------
	// 死ぬ
	//--------------------------------
	public void Death()
	{
		// Plays the death effect and sound and extends mIntervalTime, but leaves the current state
		// unchanged.
		mDeathEffect.transform.position	= transform.position;
		mDeathEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH);

		mAfterEffect.Stop();
		mIntervalTime	= DROP_INTERVAL;
	}

	public StateBaseClass.StateMethod GetStateMethod()	{ return GetState(); }

	//--------------------------------
	public void SetPlayerNo( int _no )	{ mPlayerNo	= _no; }

	/// <summary>
	/// Needed because Init moved these effects out from under the piece.
	/// </summary>
	public void DestroyEffect()
	{
		DestroyObject( mCrashWaveEffect.gameObject );
		DestroyObject( mDeathEffect.gameObject );
		DestroyObject( mApperEffect.gameObject );
	}
}
