using UnityEngine;

public class CenterOfMass_Change : MonoBehaviour {

	public Transform	mCenterObj;

	void Awake()
	{
		// Set once on Awake from mCenterObj's position expressed in this object's local space.
		GetComponent<Rigidbody>().centerOfMass = transform.InverseTransformPoint(mCenterObj.position);
	}
}
