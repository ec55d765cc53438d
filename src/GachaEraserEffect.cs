/*
 * Moves its object along its own up axis each fixed step and destroys it after four seconds.
 */
using UnityEngine;

public class GachaEraserEffect : MonoBehaviour {

    public float speed;
    private float time = 4;
	void FixedUpdate () {

        time -= Time.deltaTime;
        if (time < 0)
        {
            Destroy(gameObject);
        }
        transform.position += transform.up * speed;
    }
}
