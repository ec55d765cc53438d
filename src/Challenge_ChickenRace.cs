/*
 * Runs a chicken race against an enemy car. Once the player's piece enters stop checking, the car
 * is launched a single time along +Z at 8.5 with a spin of 45 about Y. After the player's stop is
 * decided, a dropped car clears the stage. If the car has stopped instead, two capsule casts
 * toward -Z measure how far each piece is from a line through this object, and the stage fails
 * when the car ends up closer. Update does nothing after fail or clear.
 */
using UnityEngine;

public class Challenge_ChickenRace : MonoBehaviour {

    [SerializeField, Header("敵の車")]
    Challenge_Object enemyCar;
    /// <summary>
    /// Latches after the launch so the car is shot only once.
    /// </summary>
    bool isShot = false;
    RaycastHit carLengthCheck;
    /// <summary>
    /// Kept across frames: if the player cast hits nothing, the comparison uses an earlier frame's
    /// value, which starts at 0.
    /// </summary>
    float playerLength;

    [SerializeField, Header("プレイヤーレイヤーマスク")]
    LayerMask playerLayerMask;
    [SerializeField, Header("敵レイヤーマスク")]
    LayerMask enemyLayerMask;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
        {
            return;
        }

        // プレイヤーが止まっていたら弾く
        if (isShot == false && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck())
        {
            isShot = true;

            // Both vectors are built in the shared CalcManager.mCalcVector3, so it is filled in
            // full right before each assignment.
            CalcManager.mCalcVector3.x = 0.0f;
            CalcManager.mCalcVector3.y = 0.0f;
            CalcManager.mCalcVector3.z = 8.5f;

            enemyCar.rigidbody.velocity = CalcManager.mCalcVector3;

            CalcManager.mCalcVector3.x = 0.0f;
            CalcManager.mCalcVector3.y = 45.0f;
            CalcManager.mCalcVector3.z = 0.0f;

            enemyCar.rigidbody.angularVelocity = CalcManager.mCalcVector3;

            // Puts the car into stop checking so IsStop can report when it settles.
            enemyCar.STATE_STOP_CHECK();
        }

        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopDecision())
        {
            if (enemyCar.IsDrop())
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
            else if (enemyCar.IsStop())
            {
                // プレイヤーのほうが近いか調べる
                CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.position.x;
                // The cast starts at the player's x with this object's y and z; the capsule runs
                // one unit to each side along x with radius 0.5 and travels up to 10 units
                // backward, hitting only playerLayerMask.
                CalcManager.mCalcVector3.y = this.transform.position.y;
                CalcManager.mCalcVector3.z = this.transform.position.z;

                if (Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left, CalcManager.mCalcVector3 + Vector3.right,
                    0.5f, Vector3.back, out carLengthCheck, 10, playerLayerMask)) 
                {
                    // Distance from the cast origin to the hit point; a smaller value means the
                    // piece stopped closer to this line.
                    playerLength = CalcManager.Length(CalcManager.mCalcVector3, carLengthCheck.point);
                }

                // 敵のほうが近いか調べる
                CalcManager.mCalcVector3.x = enemyCar.transform.position.x;
                CalcManager.mCalcVector3.y = this.transform.position.y;
                CalcManager.mCalcVector3.z = this.transform.position.z;

                // If the enemy cast misses, neither fail nor clear is set this frame, and the
                // check repeats on later frames.
                if (Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left, CalcManager.mCalcVector3 + Vector3.right,
                    0.5f, Vector3.back, out carLengthCheck, 10, enemyLayerMask))
                {
                    // より敵の方が近い場合は失敗
                    if (CalcManager.Length(CalcManager.mCalcVector3, carLengthCheck.point) < playerLength)
                    {
                        Debug.Log("失敗");
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
                    }
                    // そうでない場合はクリア
                    else
                    {
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                    }
                }

                
            }
        }
	}
}
