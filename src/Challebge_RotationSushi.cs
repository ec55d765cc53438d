/*
 * Counts the player piece's stops inside this trigger. It clears the stage once that count reaches
 * CLEAR_NUM, and fails it when the remaining stock can no longer reach the count. Non-player
 * objects that enter the trigger are tracked with a timer, lose their parent's Rigidbody and are
 * reparented under this object, so they stay stuck to it. Each frame, Update arms the restart wait
 * while the player is in stop check, sticks the tracked objects, and judges failure on the stop
 * decision. mStopFlg makes each stop count once and is cleared when stop check begins.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challebge_RotationSushi : MonoBehaviour
{
	/// <summary>
	/// Static, so the count is shared by every instance of this component; Awake resets it to zero.
	/// </summary>
	static private int mShootNum;//シュートした回数

	private float mTime;
	private List<GameObject> mObj = new List<GameObject>();
	private List<float> mHitTime = new List<float>();
	private bool mStopFlg;
	[SerializeField]
	private int CLEAR_NUM = 3;

	void Awake()
	{
		mShootNum = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck()) 
		{
			SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(true);
			mStopFlg = false;
		}

		for(int ii = 0;ii < mObj.Count;ii ++)
		{
			mHitTime[ii] += Time.deltaTime;
			if(mHitTime[ii] >= 0.5f)
			{
				if(mObj[ii].transform.parent.rigidbody)
				{
					Destroy(mObj[ii].transform.parent.rigidbody);
				}
				mObj[ii].transform.parent = this.transform;
			}
			if(mObj[ii].transform.parent.rigidbody)
			{
				Destroy(mObj[ii].transform.parent.rigidbody);
			}
			mObj[ii].transform.parent = this.transform;
		}

		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopDecision())
		{
			// The stage fails when stock plus one plus the counted stops is below CLEAR_NUM; e.g.
			// stock 0, one counted stop and CLEAR_NUM 3 give 0 + 1 + 1 = 2 < 3.
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum () + 1 + mShootNum < CLEAR_NUM)
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
			}

			SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg (false);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Reads other.transform.parent.tag, so the entering collider needs a parent; CheckHitObj
		// keeps the same object from being listed twice.
		if(CheckHitObj(other.gameObject) && other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
		{
			Debug.Log("Fix");
			mObj.Add (other.gameObject);
			mHitTime.Add (0.0f);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			if(other.transform.parent.GetComponent<Challenge_Player>().IsStop() && !mStopFlg)
			{
				mStopFlg = true;
				mShootNum ++;
			}
			// On clear, the player is frozen in place: its Challenge_Player is disabled, its
			// Rigidbody removed and it is parented under this object.
			if(mShootNum >= CLEAR_NUM &&
			   other.transform.parent.GetComponent<Challenge_Player>().IsStop())
			{
				other.transform.parent.GetComponent<Challenge_Player>().enabled = false; 
				if(other.transform.parent.rigidbody)
				{
					Destroy(other.transform.parent.rigidbody);
				}
				other.transform.parent.parent = this.transform;
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		Debug.Log ("Challenge_ObjectFix : Exit : " + other.gameObject);
		for(int ii = 0;ii < mObj.Count;ii ++)
		{
			if(mObj[ii] == other.gameObject)
			{
			    mObj.RemoveAt(ii);
			    mHitTime.RemoveAt(ii);
		    }
		}
	}

	/// <summary>
	/// Returns true only when the object is not already in mObj.
	/// </summary>
	private bool CheckHitObj(GameObject _inObj)
	{
		for(int ii = 0;ii < mObj.Count;ii ++)
		{
			if(mObj[ii] == _inObj)
			{
				return false;
			}
		}
		return true;
	}
}
