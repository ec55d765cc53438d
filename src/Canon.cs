/*
 * Turns this object each frame to follow the player's aim arrow, and carries the player's piece
 * while it waits to be fired. While the piece is on standby, it is made kinematic and parented
 * here, and its old parent is kept. Once the piece stops, it is returned to that parent.
 */
using UnityEngine;

public class Canon : MonoBehaviour 
{
    private bool changePlayerParent;
    private Transform playerParent;

    // Use this for initialization
    void Start () 
	{
        changePlayerParent = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!changePlayerParent) {
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby()) {
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().rigidbody.isKinematic = true;
                playerParent = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.parent;
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.parent = this.transform;
                changePlayerParent = true;
            }

        } else {
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck())
            {
                changePlayerParent = false;
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.parent = playerParent;
            }
        }


        Vector3 vRot = SingletonCustom<Challenge_PlayerManager>.Instance.mPuckArrow.transform.eulerAngles;

        //角度を丸める
        if (vRot.z > 100f && vRot.z < 270f) {
            vRot.z = 270f;
        } else if (vRot.z < 100f && vRot.z > 90f) {
            vRot.z = 90f;
        }

        // The clamped z angle is applied as a negative y turn, so an arrow at 90 degrees turns
        // this object to a y angle of -90.
        vRot.y = -(vRot.z);
        vRot.x = 0f;
        vRot.z = 0f;
        this.gameObject.transform.eulerAngles = vRot;
        
    }
}
