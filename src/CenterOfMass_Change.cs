using UnityEngine;

public class CenterOfMass_Change : MonoBehaviour {

	public Transform	mCenterObj;

	void Awake()
	{
		// Set once on Awake from the world-space offset between this object and mCenterObj.
		GetComponent<Rigidbody>().centerOfMass = transform.position - mCenterObj.position;
	}
}
