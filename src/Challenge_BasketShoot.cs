/*
 * Counts the player's stops inside this trigger as shots, clears the stage at CLEAR_NUM, and fails
 * it when the stock can no longer reach that number. Non-player objects that enter are tracked
 * and, after 0.1 s inside, lose their parent's Rigidbody and are reparented here so they stay
 * stuck. mStopFlg is cleared when the player is on standby, so each shot counts once. The restart
 * wait flag is set during stop check and released on the stop decision.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_BasketShoot : MonoBehaviour {
	
	[SerializeField]
	private int CLEAR_NUM;
	/// <summary>
	/// Per-instance count, zero when the component loads.
	/// </summary>
	private int mShootNum;
	private float mTime;
	private List<GameObject> mObj = new List<GameObject>();
	private List<float> mHitTime = new List<float>();
	private bool mStopFlg;

	// Update is called once per frame
	void Update () {
		//リスタート待機
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())
		{
			mStopFlg = false;
		}

		//プレイヤーが減速しているかどうか
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck()) 
		{
			SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(true);
		}

		//入ってきたターゲット処理
		for(int ii = 0;ii < mObj.Count;ii ++)
		{
			mHitTime[ii] += Time.deltaTime;
			// Objects are stuck after only 0.1 s inside; the parent's Rigidbody is destroyed the
			// first time the threshold is passed.
			if(mHitTime[ii] >= 0.1f)
			{
				if(mObj[ii].transform.parent.rigidbody)
				{
					Destroy(mObj[ii].transform.parent.rigidbody);
				}
				mObj[ii].transform.parent = this.transform;
			}
		}

		//プレイヤーが停止した
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopDecision())
		{
			//ゲーム失敗の条件
			//打った数 + 挿した数 < クリア数
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum () + 1 + mShootNum < CLEAR_NUM)
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
			}

			SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg (false);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Checked first, because the tag test below reads the parent.
		if(other.transform.parent == null)
		{
			Debug.Log("Parent Null : " + other.name);
			return;
		}
		if(CheckHitObj(other.gameObject) && other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
		{
			mObj.Add (other.gameObject);
			mHitTime.Add (0.0f);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.tag == Challenge_Data.TAG_PLAYER)
		{
			// This branch runs only when the player manager resolves this collider's object to an
			// eraser.
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(other.gameObject) != null)
			{
				if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop())
				{
					if(!mStopFlg)
					{
						mStopFlg = true;
						mShootNum ++;
					}
					// On clear, the eraser is disabled, its Rigidbody removed and it is parented
					// here, which holds it in place.
					if(mShootNum >= CLEAR_NUM)
					{
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(other.gameObject).enabled = false; 
						if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(other.gameObject).rigidbody)
						{
							Destroy(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(other.gameObject).rigidbody);
						}
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(other.gameObject).transform.parent = this.transform;
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
					}
				}
			}
			else
			{
				// A player-tagged collider that doesn't resolve to an eraser has its parent's
				// Rigidbody destroyed and is itself reparented here.
				if(other.transform.parent.rigidbody)
				{
					Destroy(other.transform.parent.rigidbody);
					other.transform.parent = this.transform;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		for(int ii = 0;ii < mObj.Count;ii ++)
		{
			if(mObj[ii] == other.gameObject)
			{
			    mObj.RemoveAt(ii);
			    mHitTime.RemoveAt(ii);
		    }
		}
	}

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
