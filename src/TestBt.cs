using UnityEngine;

public class TestBt : MonoBehaviour
{
	[SerializeField] tk2dButton				button;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Disabling the tk2dButton stops clicks; the sprite tint only shows the state, so both must
	/// change together.
	/// </summary>
	public void Valid ()
	{
		button.enabled = true;
		button.GetComponent<tk2dSprite>().color = new Color (1.0f, 1.0f, 1.0f);
	}

	public void Invalid ()
	{
		button.enabled = false;
		button.GetComponent<tk2dSprite>().color = new Color (0.3f, 0.3f, 0.3f);
	}
}
