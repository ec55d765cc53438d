using UnityEngine;

public class Challenge_AvertSpace : MonoBehaviour {

	private bool mStartFlg;
	// Use this for initialization
	void Start () {
		mStartFlg = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Fires once, when stock goes below zero. mStartFlg prevents the (0,0,-50) force from
		// repeating.
		if(!mStartFlg && SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum() < 0)
		{
			mStartFlg = true;
			this.rigidbody.AddForce(0,0,-50);
			Debug.Log ("Stamp");
		}
	}
}
