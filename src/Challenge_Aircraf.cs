using UnityEngine;

public class Challenge_Aircraf : MonoBehaviour {

	private bool isCrash;
	private Vector3 moveVec;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!this.gameObject.rigidbody.isKinematic)
		{
			// Direction is sampled only on the first non-kinematic frame. Later turning does not
			// change the push.
			if(!isCrash)
			{
				this.moveVec = transform.TransformDirection(Vector3.forward * 10);
				isCrash = true;
			}

			this.gameObject.rigidbody.AddForce(this.moveVec);
		}
	}
}
