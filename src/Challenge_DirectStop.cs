/*
 * Forces the player's eraser to stop while it is inside this trigger. In distance mode it instead
 * reports a stage clear once a stopped eraser is within HIT_LENGTH of this object. With
 * TIME_CHECK_FLG, the stop waits until contact has lasted CHECK_TIME seconds; OnTriggerStay must
 * set mContactFlg again every frame, because Update clears it.
 */
using UnityEngine;

/// <summary>
/// 当たったら強制停止する処理
/// </summary>
public class Challenge_DirectStop : MonoBehaviour {
	public bool LENGTH_FLG;
	public float HIT_LENGTH;

	[SerializeField] private bool TIME_CHECK_FLG;
	/// <summary>
	/// Contact time is never negative, so the default of -1 stops the eraser on its first frame of
	/// contact.
	/// </summary>
	[SerializeField] private float CHECK_TIME = -1.0f;

	private bool mContactFlg;
	private float mContactTime;

	[SerializeField]
		private bool RESET_VELOCITY;

	[SerializeField]
		private bool NOT_FINISH_INVISIBLE;	//フィニッシュごとに見えなくならない



	/// <summary>
	/// 更新処理
	/// </summary>
	void Update() {
		// Unless NOT_FINISH_INVISIBLE is set, the object is shown only while the player manager's
		// finish flag is false.
		if( NOT_FINISH_INVISIBLE == false )
			gameObject.SetActive( !SingletonCustom<Challenge_PlayerManager>.Instance.GetFinishFlg() );

		// Time accumulates only while contact was reported and the player is not on standby; any
		// frame without contact resets it to zero.
		if( mContactFlg && !SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby() ) {
			mContactTime += Time.deltaTime;
		}
		else {
			mContactTime = 0.0f;
		}

		mContactFlg = false;
	}

	/// <summary>
	/// 当たり判定入った瞬間
	/// </summary>
	void OnTriggerEnter( Collider other ) {
	}

	/// <summary>
	/// 当たり判定の継続時に常に呼ばれる
	/// </summary>
	void OnTriggerStay( Collider other ) {
		if( LENGTH_FLG ) {
			if( other.tag == Challenge_Data.TAG_PLAYER &&
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ) != null &&
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).IsStop() &&
				Vector3.Distance( transform.position, SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).transform.position ) <= HIT_LENGTH ) {
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear( true );
			}
		}
		else {
			if( other.tag == Challenge_Data.TAG_PLAYER &&   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ) != null ){
				if( TIME_CHECK_FLG ) {
					if( mContactTime >= CHECK_TIME ) {
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).SetDirectStopFlg( true );
						
						// With RESET_VELOCITY, both linear and angular velocity are zeroed as well
						// as setting the stop flag.
						if( RESET_VELOCITY ) {
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).rigidbody.velocity = CalcManager.mVector3Zero;
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).rigidbody.angularVelocity = CalcManager.mVector3Zero;
						}
					}

					mContactFlg = true;
				}
				else {
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).SetDirectStopFlg( true );
					
					if( RESET_VELOCITY ) {
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).rigidbody.velocity =CalcManager.mVector3Zero;
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( other.gameObject ).rigidbody.angularVelocity = CalcManager.mVector3Zero;
					}
				}
			}
		}
	}
}
