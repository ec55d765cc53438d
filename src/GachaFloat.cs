/*
 * Starts an endless ping-pong bob that moves the object 10 local units down and back, taking 2 s
 * each way.
 */
using UnityEngine;

public class GachaFloat : MonoBehaviour {
	void Start () {
		iTween.MoveAdd( gameObject, iTween.Hash(
			"y", -10.0f,
			"time", 2.0f,
			"looptype", iTween.LoopType.pingPong,
			"islocal", true,
			"easetype", iTween.EaseType.easeInOutQuad
			) );
	}

}
