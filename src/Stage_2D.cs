/*
 * Replaces the global physics gravity with GRAVITY, restores the saved value when the stage ends
 * or this object is destroyed, and keeps the x position of Eraser0(Clone) between LEFT_LIMIT and
 * RIGHT_LIMIT.
 */
using UnityEngine;

public class Stage_2D : MonoBehaviour
{
	[SerializeField]
	private Vector3 GRAVITY;
	private Vector3 mDefGravity;
	public float RIGHT_LIMIT = 2376.813f;  // 右制限
	public float LEFT_LIMIT = 2373.105f;  // 左制限

	// Use this for initialization
	void Start () {
	
	}
	void Awake()
	{
		// The previous value is saved because Physics.gravity is global and would otherwise stay
		// changed after this stage.
		mDefGravity = Physics.gravity;
		Physics.gravity = GRAVITY;
			
	}
	// Update is called once per frame
	void Update () {

		// ゲームオーバーなら重力ゲインを戻す
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd())
		{
			Physics.gravity = mDefGravity;
		}

		/// 消しゴムの移動限界
		Vector3 v3 = GameObject.Find("Eraser0(Clone)").transform.position;
		// For example, x 2377.0 is set back to 2376.813.
		if (v3.x > RIGHT_LIMIT)
			v3.x = RIGHT_LIMIT;
		if (v3.x < LEFT_LIMIT)
			v3.x = LEFT_LIMIT;
		GameObject.Find("Eraser0(Clone)").transform.position = v3;
	}
	void OnDestroy()
	{
		Physics.gravity = mDefGravity;
	}
}
