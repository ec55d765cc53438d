/*
 * Clears the stage when the player's piece is inside this trigger while every target has fallen
 * and settled. A target counts as fallen when any axis from GetNegativeNumberRotation lies between
 * its mFallRot threshold and 360 minus it, or when it is below this object's height. Update is
 * empty, and all checks run from OnTriggerStay.
 */
using UnityEngine;

public class Challenge_CallFall : MonoBehaviour {

	[Label("オブジェクト")]
	[SerializeField]
	Challenge_Object[] mTarget;

	[Label("倒れる判定用角度")]
	[SerializeField]
    Vector3 mFallRot;

	// 倒れた数
    int mFallNum;

	// Update is called once per frame
	void Update () 
	{
	}

    // すべての対象の破壊状況確認
	bool IsAllTargetFall()
	{
		// Reset on every call so the count reflects only current poses. With mFallRot.x at 45, an
		// x rotation between 45 and 315 counts as tipped. An empty mTarget returns true.
		mFallNum = 0;
		
		// 全対象の分だけ回る
		for (int i = 0; i < mTarget.Length; i++)
		{
            // 角度による判定
			if ((mTarget[i].transform.GetNegativeNumberRotation().x >= mFallRot.x &&
				mTarget[i].transform.GetNegativeNumberRotation().x <= (360.0f - mFallRot.x)) ||
                (mTarget[i].transform.GetNegativeNumberRotation().y >= mFallRot.y &&
                mTarget[i].transform.GetNegativeNumberRotation().y <= (360.0f - mFallRot.y)) ||
                (mTarget[i].transform.GetNegativeNumberRotation().z >= mFallRot.z &&
                mTarget[i].transform.GetNegativeNumberRotation().z <= (360.0f - mFallRot.z)) ||
                mTarget[i].transform.position.y < this.transform.position.y)
			{
				mFallNum++;
			}
		}

		if (mFallNum >= mTarget.Length)
			return true;
	
		return false;
	}

    void OnTriggerStay(Collider col)
    {
        // Only colliders whose own transform carries the player tag can trigger the clear.
        if (col.transform.tag != Challenge_Data.TAG_PLAYER)
            return;

        // 対象がすべて倒れて停止している場合にクリア
        if (IsAllTargetFall() && IsAllTargetStop())
        {
            // The player's piece must also be stopped or on standby before the clear is set.
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() ||
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
    }

    bool IsAllTargetStop()
    {
        for (int i = 0; i < mTarget.Length; i++)
        {
            // Any target still in stop checking blocks the clear; an empty array returns true.
            if (mTarget[i].IsStopCheck())
            {
                return false;
            }
        }

        return true;
    }
}
