/*
 * Singleton trigger that counts target-tagged objects which have stayed inside for at least 0.5 s.
 * OnTriggerStay adds a new target to mInObj and zeroes its time, Update adds frame time for each
 * object inside, and OnTriggerExit removes the object and zeroes its time. GetGatherNum counts the
 * objects past the threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_BasketGather : SingletonCustom<Challenge_BasketGather> {

	private int mGatherNum;
	private List<GameObject> mInObj = new List<GameObject>();
	/// <summary>
	/// Entries stay after an object leaves, only reset to zero, so a returning object reuses its
	/// key.
	/// </summary>
	private Dictionary<GameObject,float> mContactTime = new Dictionary<GameObject, float>();

	void Awake()
	{
		Debug.Log ("Challenge_BasketGather");
		mInObj.Clear ();
	}

	// Update is called once per frame
	void Update () {
		for(int ii = mInObj.Count - 1;ii >= 0;ii --)
		{
			mContactTime[mInObj[ii]] += Time.deltaTime;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.tag == Challenge_Data.TAG_TARGET &&
		   CheckHitObj(other.gameObject))
		{
			Debug.Log ("Gather");
			mInObj.Add(other.gameObject);
			if(!mContactTime.ContainsKey(other.gameObject))
			{
				mContactTime.Add(other.gameObject,0);
			}
			else
			{
			    mContactTime[other.gameObject] = 0;
		    }
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == Challenge_Data.TAG_TARGET)
		{
			for(int ii = 0;ii < mInObj.Count;ii ++)
			{
				if(mInObj[ii] == other.gameObject)
				{
					mContactTime[mInObj[ii]] = 0.0f;
				    mInObj.RemoveAt(ii);
				}
			}
		}
	}
	
	private bool CheckHitObj(GameObject _inObj)
	{
		for(int ii = 0;ii < mInObj.Count;ii ++)
		{
			if(mInObj[ii] == _inObj)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Recounted on every call; an object that entered 0.3 s ago is not counted yet.
	/// </summary>
	public int GetGatherNum()
	{
		mGatherNum = 0;
		for(int ii = mInObj.Count - 1;ii >= 0;ii --)
		{
			if(mContactTime[mInObj[ii]] >= 0.5f)
			{
			    mGatherNum ++;
			}
		}
		return mGatherNum;
	}
}
