/*
 * Caches the TextMesh on its own GameObject in Awake, and each frame compares its distance from
 * mCenterPos with 80% of mPageSpace.
 */
using UnityEngine;

public class UserPolicyText : MonoBehaviour {

	private float		mPageSpace;
	private Vector3		mCenterPos;
	private TextMesh	mText;
	private Color		mColor;


	private void Awake() 
	{
		mText = GetComponent<TextMesh>();
	}

	private void Update() 
	{
		if(CalcManager.Length(mCenterPos, base.transform.position) >= mPageSpace * 0.8f)
		{
		}
	}
}
