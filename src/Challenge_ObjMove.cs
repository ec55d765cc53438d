/*
 * Moves this object through the moveTarget transforms one leg at a time, using the
 * Challenge_Object rigidbody when there is one and the transform otherwise. Update waits for the
 * game-start flag if START_WAIT is set, then counts down START_DELAY, and stops for good once the
 * object falls or drops. Each leg runs from moveStartPos toward moveTarget[moveTargetNo]. On
 * arrival moveStartPos is reset and the next index is taken in order, at random, or wrapped to 0
 * when IS_LOOP is set.
 */
using UnityEngine;

public class Challenge_ObjMove : MonoBehaviour
{
	[SerializeField][Header("移動開始遅延時間")]
	private float START_DELAY;

	[SerializeField][Header("ゲーム開始を待つ")]
	private bool	START_WAIT		= true;
	[SerializeField][Header("移動速度")]
	private float	MOVE_SPEED		= 0.25f;
	[SerializeField][Header("移動方向を向く")]
	private bool	LOOK_AT_TARGET	= true;
	[SerializeField][Header("移動方向を向くだけ")]
	private bool	LOOK_AT_TARGET_ROT_ONLY = false;
	[SerializeField][Header("向きを変える速度(0未満は即時)")]
	private float lookRotSpeed = -1f;
	[SerializeField][Header("向きを変えるオブジェクト")]
	private Transform rotObj;
	[SerializeField][Header("転がる")]
	private bool	IS_ROLLING		= false;
	[SerializeField][Header("目標地点")]
	private Transform[] moveTarget;
	/// <summary>
	/// Can reach moveTarget.Length when a non-looping run ends, but it is not read then because
	/// isMove is false by that point.
	/// </summary>
	private int moveTargetNo;
	[SerializeField][Header("目標ランダム")]
	private bool IS_RANDOM_TARGET = false;
	[SerializeField][Header("ループ")]
	private bool	IS_LOOP			= false;
	[SerializeField][Header("重心")]
	private Transform centerOfMassAnchor;

	private Challenge_Object	obj;

	private bool				isMove				= true;
	private float				startDelay;
	private Vector3				moveDir;
	private Vector3				moveStartPos;
	private Vector3 			defPos;
	

	// Use this for initialization
	void Start()
	{
		obj	= GetComponent<Challenge_Object>();

		if(centerOfMassAnchor != null && obj != null) {
			// Rigidbody.centerOfMass is in this body's local space, so the anchor's localPosition
			// matches it only when the anchor is a direct child.
			obj.rigidbody.centerOfMass = centerOfMassAnchor.localPosition;
		}

		moveStartPos	= defPos = transform.position;

		startDelay		= START_DELAY;
	}

	void Update()
	{
		if(START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()) {
			return;
		}

		if(startDelay > 0.0f) {
			startDelay -= Time.deltaTime;
			return;
		}

		if(!isMove) {
			return;
		}

		if(obj != null) {
			if(obj.IsFall() || obj.IsDrop()) {
				isMove = false;
				return;
			}
		}

		// A leg continues while the object is at least 0.1 from the target and no farther from the
		// leg's start than the target is. The second test ends the leg on overshoot: with the
		// start at 0 and the target at 1, a position of 1.05 ends it.
		if((CalcManager.Length(moveTarget[moveTargetNo].position, transform.position) >= 0.1f)
			&& (CalcManager.Length(transform.position, moveStartPos) <= CalcManager.Length(moveTarget[moveTargetNo].position, moveStartPos))) {
            moveDir	= (moveTarget[moveTargetNo].position - transform.position).normalized;
			if(LOOK_AT_TARGET && !LOOK_AT_TARGET_ROT_ONLY) {
				// Blends 10% toward a yaw-only facing each frame, so the turning rate depends on
				// frame rate.
				transform.rotation	= Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0, moveDir.z)), 0.1f);
				if(obj != null) {
					obj.rigidbody.MovePosition(transform.position + (moveDir * MOVE_SPEED * Time.deltaTime));
				} else {
		            // Moves along the object's own forward, which lags moveDir while the Slerp
		            // above is still turning.
		            transform.Translate(Vector3.forward * MOVE_SPEED * Time.deltaTime);
				}
			} else {
				if(obj != null) {
					obj.rigidbody.MovePosition(transform.position + (moveDir * MOVE_SPEED * Time.deltaTime));
				} else {
		            transform.position	 = transform.position + (moveDir * MOVE_SPEED * Time.deltaTime);
				}
				if(LOOK_AT_TARGET_ROT_ONLY) {
					if(rotObj != null) {
						if(lookRotSpeed > 0.0f) {
	                        // This slerps from rotObj's own rotation, so the turn builds up on
	                        // rotObj from frame to frame.
	                        rotObj.transform.rotation	= Quaternion.Slerp(rotObj.transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0, moveDir.z)), lookRotSpeed);
						} else {
	                        rotObj.transform.LookAt(rotObj.transform.position + moveDir);
						}
					} else {
						if(lookRotSpeed > 0.0f) {
	                        transform.rotation	= Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0, moveDir.z)), lookRotSpeed);
						} else {
	                        transform.LookAt(transform.position + moveDir);
						}
					}
				}
				if(IS_ROLLING) {
                	transform.Rotate(-moveDir.z * MOVE_SPEED * Time.deltaTime * 57.29578f, -moveDir.x * MOVE_SPEED * Time.deltaTime * 57.29578f, -moveDir.y * MOVE_SPEED * Time.deltaTime * 57.29578f);
				}
			}
		} else {
			moveStartPos	= transform.position;
			if(IS_RANDOM_TARGET) {
				// Int Random.Range excludes the upper bound, so every index it returns is valid.
				// The same target can be drawn again, and this mode never sets isMove to false.
				moveTargetNo = Random.Range(0, moveTarget.Length);
			} else {
				moveTargetNo++;
				if(moveTargetNo >= moveTarget.Length) {
					if(IS_LOOP) {
						moveTargetNo	= 0;
					} else {
						isMove	= false;
					}
				}
			}
		}
	}
}
