using UnityEngine;

public class Smoke : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Follows the object named Enemy every frame, so that object must exist; this destroys
        // itself on game pause.
        Vector3 pPos = GameObject.Find("Enemy").transform.position;
		transform.position = pPos;
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
			Destroy(gameObject);
		}
	}
}
