using UnityEngine;

public class Challenge_EraserRaceAnchor : MonoBehaviour {

	// ルート地点に消しゴム到達かどうか
	private bool mStayFlg;
	
	// ルート地点に到達した消しゴム
	private GameObject mStayObj;

	// Update is called once per frame
	void Update () {
	}

	// FixedUpdate is called once per physics step, before the trigger callbacks
	void FixedUpdate () {
		// The flags are cleared every physics step and set again by OnTriggerStay, so they only show the
		// contact from the most recent physics step.
		mStayFlg = false;
		mStayObj = null;
	}

	// ルート地点に到達したかどうか
	public bool IsStay() {
		return mStayFlg;
	}

	// ルート地点に到達した消しゴム
	public GameObject GetStayObj() {
		return mStayObj;
	}

	void OnTriggerStay(Collider _collider){
		if (_collider.transform.parent.tag == Challenge_Data.TAG_ENEMY) {
			mStayObj = _collider.transform.parent.gameObject;
			mStayFlg = true;
		}

	}
}
