/*
 * Creates one effect, parented to this object, when EnemyJet's shared hit count equals HIT_NUM;
 * bCreate stops repeats, and a count that skips past HIT_NUM creates none.
 */
using UnityEngine;

public class EffectParts : MonoBehaviour {

	[SerializeField]
	[Header("エフェクトを発生させるヒット回数")]
	public int HIT_NUM;
	[SerializeField]
	[Header("エフェクト")]
	public GameObject[] gameObj;		//エフェクト

	private bool bCreate;
	// Use this for initialization
	void Start () {
		bCreate = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (EnemyJet.nHit == HIT_NUM && !bCreate) {
			GameObject obj = gameObj [0];
			obj = Instantiate (obj, transform.position, transform.rotation) as GameObject;
			obj.name = "Effect";
			obj.transform.parent = gameObject.transform;
			bCreate = true;
		}
	}
}
