/*
 * On Awake, shifts this object's material render queue by DEPTH and stores the resulting queue in
 * RENDER_QUEUE.
 */
using UnityEngine;

public class Material_Depth : MonoBehaviour {

	[SerializeField]
	private int RENDER_QUEUE;
	[SerializeField]
	private int DEPTH;

	void Awake(){
		gameObject.renderer.material.renderQueue += DEPTH;
		RENDER_QUEUE = gameObject.renderer.material.renderQueue;
	}
}
