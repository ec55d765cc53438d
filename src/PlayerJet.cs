/*
 * On contact with a target-tagged object, unless enemyJet reports that it is destroyed, the jet
 * stops moving, loses its Rigidbody, spawns the two effects gameObj[0] and gameObj[1] and sets the
 * static bHit. After that, Update optionally moves its children under parentObj, lowers the jet
 * and finally reports the stage as failed.
 */
using UnityEngine;

public class PlayerJet : MonoBehaviour {
	/// <summary>
	/// Static, so every instance shares it, and Start resets it.
	/// </summary>
	public static bool	bHit;

	private int			nGameOverCnt;

	public GameObject[] gameObj;

	[SerializeField, Header("子の親を変更するか")]
	bool  changeParentSwitch;

	[SerializeField, Header("子の親とするオブジェクトを指定")]
	private Transform parentObj;

    [SerializeField, Header("敵")]
    EnemyJet enemyJet;

    bool bBomb;

    // Use this for initialization
    void Start () {
		bHit = false;
		nGameOverCnt = 0;
        bBomb = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (bHit)
		{
			if (changeParentSwitch && !bBomb)
			{
                
                // Each child is moved under parentObj and given its own Rigidbody, so physics
                // moves it apart from the jet.
                foreach (Transform child in transform)
                {
                    child.transform.parent = parentObj.transform;
                    child.gameObject.AddComponent<Rigidbody>();
                    bBomb = false;
                }
            }

			// Lowers the jet by 0.01 per frame until y is no longer above 660.4. Starting from
			// 660.45, this takes about five frames.
			if (gameObject.transform.position.y > 660.4f)
			{
                Vector3 v3 = gameObject.transform.position;
                v3.y -= 0.01f;
                gameObject.transform.position = v3;
            }
            

            // The delay is counted in frames, not seconds, so its real length depends on frame
            // rate. From the 60th frame on, the failure is reported every frame.
            nGameOverCnt++;
			if (nGameOverCnt >= 60)
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
		}
	}

	/// <summary>
	/// The trigger path and the collision path run the same hit sequence, so either collider setup
	/// registers the hit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
        if (enemyJet.IsDestroyEnemy())  return;
        if (other.gameObject.tag == Challenge_Data.TAG_TARGET)
        {
            gameObject.GetComponent<Challenge_Move>().enabled = false;
            // With its Rigidbody removed, physics no longer moves the jet, and only Update's
            // lowering step does.
            Destroy(gameObject.GetComponent<Rigidbody>());
            // 当たった時
            bHit = true;
            Vector3 createpos = transform.position;
            GameObject _obj = gameObj[0];
            GameObject obj = Instantiate(_obj, createpos, transform.rotation) as GameObject;
            obj.name = "Damage";

            _obj = gameObj[1];
            obj = Instantiate(_obj, createpos, transform.rotation) as GameObject;
            obj.name = "Smoke";
        }
    }
	void OnCollisionEnter(Collision _col)
	{
        if (enemyJet.IsDestroyEnemy())  return;
        // プレイヤーの石と敵が当たったときにゲームオーバー
        if (_col.gameObject.tag == Challenge_Data.TAG_TARGET)
		{
            gameObject.GetComponent<Challenge_Move>().enabled = false;
            Destroy(gameObject.GetComponent<Rigidbody>());
            // 当たった時
            bHit = true;
			Vector3 createpos = transform.position;
			GameObject _obj = gameObj[0];
			GameObject obj = Instantiate(_obj, createpos, transform.rotation) as GameObject;
			obj.name = "Damage";

			_obj = gameObj[1];
			obj = Instantiate(_obj, createpos, transform.rotation) as GameObject;
			obj.name = "Smoke";
        }
	}
}
