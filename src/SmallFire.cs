using UnityEngine;

public class SmallFire : MonoBehaviour {

	[SerializeField, Header("回転角度")]
	public Vector3 Rotate;
	// Use this for initialization
	void Start () {
		// Sets the world rotation once from the inspector; the object is destroyed when the game
		// is paused.
		transform.eulerAngles = Rotate;
	}
	
	// Update is called once per frame
	void Update () {
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
		{
			Destroy(gameObject);
		}
	}
}
