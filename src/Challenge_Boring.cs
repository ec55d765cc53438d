/*
 * While the player is on standby, checks each target's rotation and treats it as fallen when any
 * axis angle lies between mFallRot and 360 minus that value. A fallen target's matching collider
 * becomes a trigger and the target is set to drop state. mTarget and mCollider are paired by
 * index, so mCollider needs at least as many entries as mTarget.
 */
using UnityEngine;

public class Challenge_Boring : MonoBehaviour {

	[SerializeField]
	private Vector3 mFallRot;
	[SerializeField]
	private Challenge_Object[] mTarget;
	[SerializeField]
	private MeshCollider[] mCollider;

	// Update is called once per frame
	void Update () {
		//スティックが刺さったかどうか
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())
		{
			for(int ii = 0;ii < mTarget.Length;ii ++)
			{
				// Example: with mFallRot.x at 30, an x angle from 30 to 330 counts as fallen,
				// while 10 or 350 does not.
				if(((mTarget[ii].transform.GetNegativeNumberRotation().x >= mFallRot.x && mTarget[ii].transform.GetNegativeNumberRotation().x <= 360 - mFallRot.x) ||
				   (mTarget[ii].transform.GetNegativeNumberRotation().y >= mFallRot.y && mTarget[ii].transform.GetNegativeNumberRotation().y <= 360 - mFallRot.y)) ||
				   (mTarget[ii].transform.GetNegativeNumberRotation().z >= mFallRot.z && mTarget[ii].transform.GetNegativeNumberRotation().z <= 360 - mFallRot.z))
				{
					mCollider[ii].isTrigger = true;
					mTarget[ii].STATE_DROP();
				}
			}
		}
	}
}
