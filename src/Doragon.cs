/*
 * Spawns a fireball one unit left of this object every FIRE_SPAN seconds, but only while the game
 * has started and is neither failed nor cleared.
 */
using UnityEngine;

public class Doragon : MonoBehaviour {

	[SerializeField]
	[Header("火の玉を吹くタイミング")]
	public float FIRE_SPAN;
	private float fCnt;
	[SerializeField]
	[Header("火の玉をオブジェクト")]
	public GameObject[] gameObj;

	// Use this for initialization
	void Start () {
		fCnt = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) {
			return;
		}

		fCnt += Time.deltaTime;
		// The timer resets to zero instead of subtracting FIRE_SPAN, so any time past the span is
		// dropped.
		if (fCnt >= FIRE_SPAN) {
			GameObject obj = gameObj [0];
			Vector3 vPos = transform.position;
			vPos.x -= 1f;
			obj = Instantiate (obj, vPos, transform.rotation) as GameObject;
			obj.name = "FireBall";
			fCnt = 0f;
		}
	}
}
