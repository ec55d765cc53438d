using UnityEngine;

/// <summary>
/// Forwards taps to the scene, taking the area number from the object name.
/// </summary>
public class SingleAreaSelect_Button : MonoBehaviour 
{
	private Scene_SingleAreaSelect mTarget;
	private string NAME_BASE = "Button";
	public GameObject mClearMark;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void SetSendTarget(Scene_SingleAreaSelect _target)
	{
		mTarget = _target;
	}

	public void ClickButton()
	{
		// The GameObject must be named "Button" plus a number, e.g. "Button2" gives area 2; any
		// other name makes int.Parse throw.
		mTarget.ClickButton (int.Parse (gameObject.name.Replace (NAME_BASE, string.Empty)));
	}
}
