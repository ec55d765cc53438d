/*
 * Moves this fireball each frame along the axis chosen by DIRECT, at SPEED units per second.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {

	[Header("速度")]
	[SerializeField]
	public float SPEED;		//速度
	[SerializeField]
	[Header("移動方向　0 ← 上,1 ←　右,2 ← 下 ,3 ← 左")]
	public int DIRECT;		//移動方向
	[Header("移動限界")]
	[SerializeField]
	public float MOVE_LIMIT = 2744.78f;		//移動限界

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () 
	{
		Vector3 vPos = transform.position;
		switch (DIRECT) {
		case 0:
			vPos.z += Time.deltaTime * SPEED;
			break;
		case 1:
			vPos.x += Time.deltaTime * SPEED;
			// Only the right and left directions check MOVE_LIMIT, as an x coordinate: moving
			// right destroys the fireball at or past the limit, and moving left destroys it at or
			// below the limit.
			if (vPos.x >= MOVE_LIMIT) {
				Destroy (gameObject);
				return;
			}
			break;
		case 2:
			vPos.z -= Time.deltaTime * SPEED;
			break;
		case 3:
			vPos.x -= Time.deltaTime * SPEED;
			if (vPos.x <= MOVE_LIMIT) {
				Destroy (gameObject);
				return;
			}
			break;
		}
		transform.position = vPos;
	}
}
