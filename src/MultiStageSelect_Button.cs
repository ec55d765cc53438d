using UnityEngine;

public class MultiStageSelect_Button : MonoBehaviour
{
	private Scene_MultiStageSelect mTarget;


	public GameObject mClearMark;

	private string NAME_BASE = "Button";


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetSendTarget(Scene_MultiStageSelect _target)
	{
		mTarget = _target;
	}

	public void ClickButton()
	{
		// The stage number is the object name minus "Button", so "Button12" gives 12. Any other
		// name makes int.Parse throw.
		mTarget.ClickButton(int.Parse(gameObject.name.Replace(NAME_BASE, string.Empty)));
	}
}
