/*
 * On start, makes this object's rigidbody kinematic when the current scene is eraser select.
 */
using UnityEngine;

public class SoccerController : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
		if( SingletonCustom< SceneManager>.Instance.CheckNowScene( SceneManager.SCENE_TYPE.ERASER_SELECT ) )
		{
			gameObject.rigidbody.isKinematic = true;
		}
	}
	

}
