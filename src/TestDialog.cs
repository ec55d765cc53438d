using UnityEngine;

/// <summary>
/// Spinner shown while a request is in flight; Start hides it so it only appears once a call
/// begins.
/// </summary>
public class TestDialog : MonoBehaviour
{
	[SerializeField] GameObject 			circle;

	// Use this for initialization
	void Start ()
	{
		Hide ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns at 45 degrees per second whatever the frame rate, since the step is scaled by
		// deltaTime.
		circle.transform.Rotate (new Vector3 (0.0f, 0.0f, 45.0f) * Time.deltaTime);
	}

	public void Show ()
	{
		circle.SetActive (true);
	}

	public void Hide ()
	{
		circle.SetActive (false);
	}
}
