/*
 * Moves an object each frame in one mode chosen by inspector flags, in this priority: SHOT fires a
 * single velocity, GET_TO follows a cosine wave around the start position, and otherwise the
 * object moves at MOVE_SPEED while within EFFECTIVE_RANGE of its start. With ROOP, the object is
 * sent back to the start after passing the ROOP_POS distance and waiting ROOP_DELAY. Movement is
 * held until game start when START_WAIT is set, stopped on stage failure or clear when END_STOP is
 * set, frozen after any collision when CONTACT_STOP is set, and begins only after START_DERAY
 * seconds.
 */
using UnityEngine;

public class Challenge_Move : MonoBehaviour
{
	[SerializeField]
	private Vector3 	MOVE_SPEED;
	[SerializeField]
	private bool		ROOP;
	[SerializeField]
	private Vector3		ROOP_POS;
	bool				isRoop;
	[SerializeField]
	private float		ROOP_DELAY;
	float				roopDelay;

	[SerializeField]
	private bool		GET_TO;
	[SerializeField]
	private Vector3		GET_TO_RANGE;

	[SerializeField]
	private bool		SHOT;
	bool				mShotFlg;
	Vector3				mDefPos;
	
	[SerializeField]
	private float		START_DERAY;
	float				mTime;
	
	[SerializeField]
	private bool		START_WAIT;
	[SerializeField]
	private bool		IS_RIGIDBODY;
	
	[Header( "移動できる範囲" )]
	[SerializeField]
	private	float		EFFECTIVE_RANGE						= 20.0f;

	[SerializeField]
	private float		SPEED_ACCEL							= -1;

	[Header( "終了時停止" )]
	[SerializeField]
	private bool		END_STOP							= true;

	[Header( "接触時停止" )]
	[SerializeField]
	private bool		CONTACT_STOP;
	bool				isContact;
	#region MONOBEHAVIOUR FUNCTIONS
	// 初期化
	void Start( )
	{
		mDefPos			= transform.position;
		// Requires a Rigidbody on this object; the center of mass is placed at the object's local
		// origin.
		rigidbody.centerOfMass	= Vector3.zero;
		
		mTime			= 0.0f;
	}
	
	// 更新
	void Update( )
	{
		if( isContact && CONTACT_STOP )
		{
			rigidbody.velocity	= CalcManager.mVector3Zero;
			
			return;
		}
		
		// && binds tighter than ||, so each END_STOP pairs only with its own stage check.
		if( START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg( ) ||
		    END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed( ) || 
			END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameClear( ) ||
			END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile( ) )
		{
			rigidbody.velocity	= CalcManager.mVector3Zero;
			
			return;
		}

		// mTime advances only on frames that pass the checks above, so START_DERAY counts only
		// active play time.
		mTime		+= Time.deltaTime;

		if( mTime < START_DERAY )	return;
		
		if( SHOT )
		{
			if( !mShotFlg )
			{
				rigidbody.velocity	= MOVE_SPEED;
				
				mShotFlg			= true;
			}
		}
		else if( GET_TO )
		{
			// At TIME() = 0, cos gives 1, so the offset starts at GET_TO_RANGE. With MOVE_SPEED.x
			// = π and GET_TO_RANGE.x = 2, the x offset at one second is -2.
			CalcManager.mCalcVector3.x	= Mathf.Cos( MOVE_SPEED.x * TIME( ) ) * GET_TO_RANGE.x;
			CalcManager.mCalcVector3.y	= Mathf.Cos( MOVE_SPEED.y * TIME( ) ) * GET_TO_RANGE.y;
			CalcManager.mCalcVector3.z	= Mathf.Cos( MOVE_SPEED.z * TIME( ) ) * GET_TO_RANGE.z;
			
			if( IS_RIGIDBODY )
			{
				rigidbody.velocity			= CalcManager.mCalcVector3;
			}
			else
			{
				transform.position			= mDefPos + CalcManager.mCalcVector3;
			}
		}
		else if( isRoop )
		{
			// While waiting to loop, velocity is not touched, so the body keeps its last velocity
			// until it is put back at mDefPos.
			roopDelay	-= Time.deltaTime;
			
			if( roopDelay <= 0 )
			{
				isRoop			= false;
				transform.position		= mDefPos;
			}
		}
		// 移動できる範囲
		else if( CalcManager.Length( transform.position, mDefPos ) < EFFECTIVE_RANGE  )
		{            
			// 移動を開始
			rigidbody.velocity	= MOVE_SPEED;
			
			// Triggers once the distance travelled from the start reaches the length of ROOP_POS;
			// the direction of ROOP_POS is ignored.
			if( ROOP && Vector3.Distance( mDefPos, transform.position ) >= Vector3.Distance( mDefPos, mDefPos + ROOP_POS ) )
			{
				isRoop				= true;
				roopDelay			= ROOP_DELAY;
			}
		}
		// 範囲外
		else
		{
			rigidbody.velocity	= CalcManager.mVector3Zero;
		}
		
		// Multiplies the speed once per frame after the delay, so the effect compounds and depends
		// on frame rate; 1.01 roughly doubles the speed in 70 frames. The default of -1 leaves the
		// speed unchanged.
		if( SPEED_ACCEL > 0 )
		{
			MOVE_SPEED	*= SPEED_ACCEL;
		}
		
	}
	
	// 経過時間計算
	private float	TIME( )
	{
		return	mTime - START_DERAY;
	}
	/// <summary>
	/// Any collision sets isContact, and nothing clears it, so with CONTACT_STOP the object stays
	/// frozen from then on.
	/// </summary>
	private void OnCollisionEnter()
	{
		isContact	= true;
	}
	#endregion
}
