/*
 * Destroys this object once the static Scene_Challenge.gsChallengeRetry is set, or when it touches
 * a FieldWall-tagged object as a trigger or a collision.
 */
using UnityEngine;

public class SoccerBallDelete : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	void Update () {
		if (Scene_Challenge.gsChallengeRetry)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "FieldWall")
		{
			Destroy(gameObject);
		}
	}
	void OnCollisionEnter(Collision _col)
	{
		if (_col.gameObject.tag == "FieldWall")
		{
			Destroy(gameObject);
		}
	}
}
