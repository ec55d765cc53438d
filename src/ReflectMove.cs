/*
 * Moves the object over the x-z plane at fSpeedX and fSpeedZ times a speed factor while spinning
 * it about y, and bounces by flipping the sign of one axis on contact. Movement waits for the game
 * start when START_WAIT is set, stops while the game is paused, and begins only after START_DELAY
 * seconds.
 */
using UnityEngine;

public class ReflectMove : MonoBehaviour
{
	[SerializeField, Header("ゲーム開始を待つ")]
	bool START_WAIT = true;

	[SerializeField, Header("移動開始遅延時間")]
	private float START_DELAY;
	private float startDelay;

	[SerializeField, Header("速度が上昇するかどうか")]
	private bool bAccele;
	[SerializeField, Header("速度上昇値")]
	private float fAccele;
	[SerializeField, Header("速度上限")]
	private float fSpeedMax;
	[SerializeField, Header("初期速度")]
	public float fSpeedX;
	public float fSpeedZ;
	private float timeCount = 0;
	private float speed = 1f;

	[SerializeField, Header("オブジェクトの半径")]
	public float fRadius;

	[SerializeField, Header("初期移動方向ランダム")]
	public bool bRandom;

	// Use this for initialization
	void Start()
	{
		// Each axis gets its own even chance of starting reversed.
		if (bRandom)
		{
			int nRan;
			nRan = Random.Range(0, 10);
			if (nRan >= 5)
			{
				fSpeedX *= -1;
			}
			nRan = Random.Range(0, 10);
			if (nRan >= 5)
			{
				fSpeedZ *= -1;
			}
		}
		timeCount = 0;
		startDelay = START_DELAY;
	}
	// Update is called once per frame
	void Update()
	{
		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
			return;
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
			return;

		// 開始遅延
		if (startDelay > 0)
		{
			startDelay -= Time.deltaTime;
			return;
		}

		// 加速
		if (bAccele)
		{
			timeCount += Time.deltaTime;
			// timeCount keeps growing, so each frame's increase is larger than the last. With
			// fAccele 10 and timeCount 2, speed rises by 0.02 that frame, and it is capped at
			// fSpeedMax.
			speed += timeCount * (fAccele * 0.001f);
			if (speed > fSpeedMax)
			{
				speed = fSpeedMax;
			}
			
		}
		// ムーブ
		Vector3 v3 = transform.position;
		v3.x += (fSpeedX * speed) * Time.deltaTime;
		v3.z += (fSpeedZ * speed) * Time.deltaTime;
		transform.position = v3; // 更新
		// Spins at 100 degrees per second whatever the speed.
		transform.Rotate(new Vector3(0f, 100f, 0f) * Time.deltaTime);
	}

	/// <summary>
	/// Trigger contacts reverse x for object-tagged colliders and z for target-tagged ones.
	/// </summary>
	void OnTriggerEnter(Collider _col)
	{
        // 地形
		if (_col.gameObject.tag == Challenge_Data.TAG_OBJECT)
		{
			fSpeedX *= -1;
		}
        // ターゲット
		else if (_col.gameObject.tag == Challenge_Data.TAG_TARGET)
		{
			fSpeedZ *= -1;
		}
	}
    void OnCollisionEnter(Collision _col)
    {
       
        // ターゲット
        if (_col.gameObject.tag == Challenge_Data.TAG_TARGET)
        {
			fSpeedZ *= -1;
        }
		// 地形
		if (_col.gameObject.tag == Challenge_Data.TAG_OBJECT)
		{
			fSpeedX *= -1;
		}
		else if (_col.gameObject.tag == Challenge_Data.TAG_ENEMY)
		{
			// For an enemy, an axis is flipped only when the enemy's centre is at least fRadius
			// away on that axis. With fRadius 1, own x 0 and enemy x 1.5, x flips.
			if (_col.gameObject.transform.position.x <= transform.position.x-fRadius
				|| _col.gameObject.transform.position.x >= transform.position.x + fRadius)
			{
				fSpeedX *= -1;
			}

			if (_col.gameObject.transform.position.z <= transform.position.z - fRadius
				|| _col.gameObject.transform.position.z >= transform.position.z + fRadius)
			{
				fSpeedZ *= -1;
			}
		}
	}
}
