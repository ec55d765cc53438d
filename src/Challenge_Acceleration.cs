/*
 * While a player-tagged collider stays in this trigger, its Rigidbody gets ACCEL_SPEED added as a
 * force on each physics step. When a floor is set, a speed below SPEED_LOW_LIMIT is first raised
 * to exactly that limit along the current direction. The first branch serves a collider whose
 * parent is the player, the second a player-tagged collider that has its own Rigidbody.
 */
using UnityEngine;

public class Challenge_Acceleration : MonoBehaviour {

	[SerializeField]
	private Vector3 ACCEL_SPEED;
	[SerializeField]
	private float SPEED_LOW_LIMIT = -1.0f;

	void OnTriggerStay(Collider other)
	{
		if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			// A value of -1 switches the floor off. With a limit of 2 and a speed of 0.5, the
			// velocity is rescaled to length 2; Vector3.Normalize of a near-zero vector gives
			// zero, so a body at rest stays at rest.
			if(SPEED_LOW_LIMIT != -1.0f &&
			   Vector3.Distance(Vector3.zero,other.transform.parent.rigidbody.velocity) < SPEED_LOW_LIMIT)
			{
				other.transform.parent.rigidbody.velocity = Vector3.Normalize(other.transform.parent.rigidbody.velocity) * SPEED_LOW_LIMIT;
			}
			other.transform.parent.rigidbody.AddForce(ACCEL_SPEED);
		}

		if(other.tag == Challenge_Data.TAG_PLAYER && other.rigidbody)
		{
			if(SPEED_LOW_LIMIT != -1.0f &&
			   Vector3.Distance(Vector3.zero,other.rigidbody.velocity) < SPEED_LOW_LIMIT)
			{
				other.rigidbody.velocity = Vector3.Normalize(other.rigidbody.velocity) * SPEED_LOW_LIMIT;
			}
			other.rigidbody.AddForce(ACCEL_SPEED);
		    Debug.Log ("OnTriggerStay");
		}
	}
}
