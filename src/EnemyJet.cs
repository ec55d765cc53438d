/*
 * Counts hits on an enemy and, after enough hits, drops it under physics and clears the stage
 * after a delay. The hit count is static, is shared with EffectParts, and is reset by Start. Each
 * counted hit spawns damage effects and opens a frame-counted window that ignores further
 * collisions. At DESTROY_HIT_NUM, movement is disabled, a Rigidbody is added, and children can be
 * moved to parentObj with their own Rigidbodies; CLEAR_COUNT frames later the stage is flagged
 * clear.
 */
using UnityEngine;

public class EnemyJet : MonoBehaviour {

	[SerializeField]
	[Header("撃墜ヒット回数")]
	public int DESTROY_HIT_NUM = 3;		//撃墜ヒット回数
	[SerializeField]
	[Header("ヒット判定復活時間")]
	public int HIT_INTERVAL = 120;			//ヒット判定復活時間
	[SerializeField]
	[Header("敵のダメージエフェクト")]
	public GameObject[] gameObj;		//敵のダメージエフェクト

	public static int nHit;
	private bool bHit;
	private int nHitCnt;

	private bool bFall;
	private int nClearCnt;
	private int CLEAR_COUNT = 120;
    [SerializeField]
    [Header("子の親を変更するか")]
    private bool changeParentSwitch;
    [SerializeField]
    [Header("子の親とするオブジェクトを指定")]
    private Transform parentObj;
    // Use this for initialization
    void Start () {
		nHit = 0;
		bHit = false;
		nHitCnt = 0;
		bFall = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// HIT_INTERVAL counts frames, not seconds, so how long the hit immunity lasts depends on
		// the frame rate.
		if (bHit) {
			nHitCnt++;
			if (nHitCnt >= HIT_INTERVAL) {
				nHitCnt = 0;
				bHit = false;
			}
		}
		// bFall makes this block run once; without it a Rigidbody would be added every frame.
		if (nHit >= DESTROY_HIT_NUM && !bFall) {
			Challenge_ObjMove mMove = this.gameObject.GetComponent<Challenge_ObjMove> ();
			mMove.enabled = false;
			this.gameObject.AddComponent<Rigidbody> ();
            if (changeParentSwitch)
            {
                // Children are taken from the end, since moving one to the new parent takes it out
                // of this.transform.
                for (int i = this.transform.childCount - 1; i >= 0; i--)
                {
                    Transform child = this.transform.GetChild(i);
                    child.transform.parent = parentObj.transform;
                    child.gameObject.AddComponent<Rigidbody>();
                }
            }

            bFall = true;
		}

		if (bFall) {
			nClearCnt++;
			// SetGameClear(true) is called again on every frame after the count is reached.
			if (nClearCnt >= CLEAR_COUNT) {
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear (true);
			}
		}

	}

	void OnTriggerEnter(Collider other)
	{
		// Contact with the player's trigger starts the movement component, which is disabled again
		// once the enemy falls.
		if (other.tag == Challenge_Data.TAG_PLAYER) {
			Challenge_ObjMove mMove = this.gameObject.GetComponent<Challenge_ObjMove> ();
			mMove.enabled = true;
		}
	}

	void OnCollisionEnter(Collision _col)
	{
		if(PlayerJet.bHit == true){ return; }
		if(bHit == true){ return; }
		// A touch from the player's piece while it is still on standby is not counted as a hit.
		if (_col.gameObject.tag == Challenge_Data.TAG_PLAYER && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())
		{
			return;
		}
		if (_col.gameObject.tag == Challenge_Data.TAG_OBJECT)
		{
			return;
		}

		Debug.Log("当たった");
		nHit++;
		GameObject obj;

		// Hits beyond three spawn no effect but still raise the count.
		switch (nHit) {
		case 1:
			obj = gameObj [0];
			obj = Instantiate (obj, gameObject.transform.position, transform.rotation) as GameObject;
			obj.name = "EnemyDamage1";
			break;
		case 2:
			obj = gameObj [1];
			obj = Instantiate (obj, gameObject.transform.position, transform.rotation) as GameObject;
			obj.name = "EnemyDamage2";
			break;
		case 3:
			obj = gameObj [2];
			obj = Instantiate (obj, gameObject.transform.position, transform.rotation) as GameObject;
			obj.name = "EnemyDamage3";
			obj = gameObj [3];
			obj = Instantiate (obj, gameObject.transform.position, transform.rotation) as GameObject;
			obj.name = "Smoke";
			break;
		}
		bHit = true;
	}

	public bool IsDestroyEnemy()
	{
		return (nHit >= DESTROY_HIT_NUM);
	}
}
