/*
 * Per-object state machine on StateBaseClass. It waits in stop-check until its rigidbody settles,
 * then stays stopped until it moves again, and also has drop and standby states. Touching a
 * "GoalCheck" trigger while checking, stopped or standing by switches it to drop and calls the
 * virtual Drop. That drop may fail the stage once (DROP_NG_FLG) or play a detached death effect. A
 * timer forces the stopped state after STOP_TIME_LIMIT seconds while the player's eraser is not in
 * standby, and FALL_NG_FLG objects fail the stage when they tip over.
 */
using UnityEngine;

public class Challenge_Object : StateBaseClass
{
	bool			mStopFlg;
	bool			mDropFlg;
	
	public	bool	DROP_NG_FLG;
	public	bool	DEATH_EFFECT_FLG;
	public	ParticleSystem 	mDeathEffect;

	[SerializeField]
	private ParticleSystem 	mCrashWaveEffect;

	[SerializeField]
	private bool			FALL_NG_FLG;

	[SerializeField]
	private bool			wakeUpAllTime;

	[SerializeField]
	private Vector3			FALL_CHECK_ROT	= new Vector3(45.0f, 360.0f, 45.0f);

	float					mDirectStopTime;
	bool					mDirectStopFlg;
	float					STOP_SPEED		= 0.1f;
	[Header( "時間停止制限" )]
	[SerializeField]
	private float			STOP_TIME_LIMIT	= -1.0f;

	#region COMMON FUNCTIONS
	public override void Init( )
	{
		base.Init( );
		
		STATE_STOP_CHECK( );
		
		// Any negative limit, including the default -1, becomes 10 seconds; only an exact 0 turns
		// the forced-stop timer off.
		if( STOP_TIME_LIMIT < 0.0f )
		{
			STOP_TIME_LIMIT	= 10.0f;
		}
	}
	#endregion
	
	#region STANDBY
	public void STATE_STANDBY( )
	{
		SetState( new StateMethod( StateStandbyInit ), new StateMethod( StateStandby ), false );
	}

	void StateStandbyInit( )
	{
		Debug.Log( "Standby" );
	}
	
	void StateStandby( )
	{		
		
	}
	
	public bool IsStandby( )
	{
		return IsState( new StateMethod( StateStandby ) );
	}
	#endregion
	
	#region STOP_CHECK
	public void STATE_STOP_CHECK( )
	{
		SetState( new StateMethod( StateStopCheck ), true );
	}
	
	void StateStopCheck( )
	{
		// The timer only accumulates while GetMyEraser(-1) is not in standby, and it is reset to 0
		// whenever the object is judged stopped.
		if( STOP_TIME_LIMIT > 0 && !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( -1 ).IsStandby( ) )
		{
			mDirectStopTime	+= Time.deltaTime;
			
			if( mDirectStopTime >= STOP_TIME_LIMIT )
			{
				Debug.Log( "mDirectStopFlg = true; : " + mDirectStopTime );
				mDirectStopFlg	= true;
			}
		}
		
		// Without a rigidbody the object counts as stopped at once. Otherwise it stops when speed
		// is at most 0.1 and angular speed at most 0.05, when it is forced, or when it is
		// kinematic.
		if( gameObject.rigidbody == null )
		{
			SetState( new StateMethod( StateStopInit ), new StateMethod( StateStop ), false );
		}
		else if( ( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) <= STOP_SPEED &&
			CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity ) <= STOP_SPEED * 0.5f ) ||
			mDirectStopFlg || gameObject.rigidbody.isKinematic )
		{
			mDirectStopTime	= 0.0f;

			SetState( new StateMethod( StateStopInit ), new StateMethod( StateStop ), false );
		}
		
		// Checked every frame while in stop-check, whether or not the object is also judged
		// stopped on the same frame.
		if( FALL_NG_FLG && IsFall( ) )
		{
			Debug.Log( "転倒NGオブジェクトが転倒 : " + gameObject.name );
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed( true );
		}
	}
	
	public bool IsStopCheck( )
	{
		return IsState( new StateMethod( StateStopCheck ) );
	}
	#endregion
	
	#region STOP
	void StateStopInit( )
	{
		mStopFlg	= true;
	}
	
	void StateStop( )
	{
		if( gameObject.rigidbody != null )
		{
			// Returning to checking needs speed or angular speed above 0.1, which is looser than
			// the 0.05 angular limit for stopping. Forced and kinematic objects never return.
			if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) > STOP_SPEED ||
				CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity ) > STOP_SPEED)
			{
				if( !mDirectStopFlg && !gameObject.rigidbody.isKinematic )
				{
					SetState( new StateMethod( StateStopCheck ), true );
				}
			}
			
			if( wakeUpAllTime && gameObject.rigidbody.IsSleeping( ) )
			{
				gameObject.rigidbody.WakeUp( );
			}
			
			// Once the eraser is back in standby, the forced flag is cleared so the object can be
			// rechecked on the next movement.
			if( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( -1 ).IsStandby( ) )
			{
				mDirectStopFlg	= false;
			}
		}
		
	}
	
	public bool IsStop( )
	{
		return IsState( new StateMethod( StateStop ) );
	}
	#endregion
	
	#region COLLIDER FUNCTIONS
	void OnCollisionEnter( Collision col)
	{
		if( mCrashWaveEffect != null && !mCrashWaveEffect.isPlaying )
		{
			// The effect and hit sound fire only when the effect is idle, placed at the first
			// contact point, so overlapping hits do not restart it.
			mCrashWaveEffect.transform.position	= col.contacts[0].point;
			mCrashWaveEffect.Play( );
        	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_HIT );
		}
	}
	
	void OnTriggerEnter( Collider col )
	{
		// Field triggers are ignored outright.
		if( col.gameObject.tag == "Field" )
		{
			return;
		}
		
		if( col.gameObject.tag == "GoalCheck" )
		{
			if( IsStopCheck( ) || IsStop( ) || IsStandby( ) )
			{
				if( !IsDrop( ) )
				{
					SetState( new StateMethod( StateDropInit ), new StateMethod( StateDrop ), false );

					Drop( );

					if( DROP_NG_FLG )
					{
						SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed( true );
					}
					
					if( DEATH_EFFECT_FLG && mDeathEffect != null )
					{
						// Reparenting to the player manager detaches the effect from this object
						// before it plays, so it stays where it is placed.
						mDeathEffect.transform.parent	= SingletonCustom<Challenge_PlayerManager>.Instance.transform;
						mDeathEffect.transform.position	= transform.position;
						// Rotating -90 degrees about x turns the effect's forward axis to point
						// straight up in world space.
						mDeathEffect.transform.rotation	= Quaternion.Euler( new Vector3( -90, 0, 0 ) );
						mDeathEffect.Play( );
					}
					return;
				}
			}
		}
	}
	
	public virtual void Drop( )
	{
		
	}
	#endregion

	#region DROP
	public void STATE_DROP( )
	{
		SetState( new StateMethod( StateDropInit ), new StateMethod( StateDrop ), false );
	}
	
	void StateDropInit( )
	{
	}
	
	void StateDrop( )
	{
		
	}
	
	public bool IsDrop( )
	{
		return IsState( new StateMethod( StateDrop ) );
	}
	#endregion
	
	#region OTHER FUNCTIONS
	/// <summary>
	/// Forces the stopped state; the flag keeps it there until the eraser returns to standby.
	/// </summary>
	public void DirectStop( )
	{
		mDirectStopFlg	= true;
		SetState( new StateMethod( StateStopInit ), new StateMethod( StateStop ), false );
	}
	
	/// <summary>
	/// Returns true whenever x or z rotation lies outside the FALL_CHECK_ROT window. With the
	/// default 45, x = 30 and z = 350 count as upright and give IsDrop(), while x = 90 returns
	/// true. An upright object still counts as fallen once it has dropped.
	/// </summary>
	public bool IsFall( )
	{
		if( ( transform.GetNegativeNumberRotation().x < FALL_CHECK_ROT.x || 
			transform.GetNegativeNumberRotation().x > 360 - FALL_CHECK_ROT.x ) &&
			( transform.GetNegativeNumberRotation().z < FALL_CHECK_ROT .z||
			transform.GetNegativeNumberRotation().z > 360 - FALL_CHECK_ROT.z ) )
		{
			return IsDrop( );
		}
		
		return true;
	}
	#endregion
}
