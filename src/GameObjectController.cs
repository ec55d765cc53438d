using UnityEngine;

public class GameObjectController : MonoBehaviour
{
	public bool mStartVisibleFlg = false;



	/// <summary>
	/// Runs once at scene start, so the object is shown only when the flag is set.
	/// </summary>
	void Start ()
	{
		gameObject.SetActive(mStartVisibleFlg);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
