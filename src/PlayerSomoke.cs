/*
 * Follows the object named CanonTank every frame and destroys itself once the game-level pause is
 * set.
 */
using UnityEngine;

public class PlayerSomoke : MonoBehaviour {

	// Update is called once per frame
	void Update ()
	{
        Vector3 pPos = GameObject.Find("CanonTank").transform.position;
        transform.position = pPos;
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
			Destroy(gameObject);
		}
	}
}
