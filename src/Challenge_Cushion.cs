/*
 * Damps the motion of pieces that touch this object. On first contact with HIT_EFFECT set, or on
 * continued contact with STAY_EFFECT set, it scales the piece's velocity (skipped when ROT_ONLY is
 * set) and its angular velocity by factors taken from DECAY_POWER_HIT and DECAY_POWER_STAY. It
 * acts on bodies tagged player when IS_PLAYER is set, or tagged target when IS_TARGET is set,
 * checking the parent or the collider's own transform. Stay effects are rate-limited by
 * mDecayInterval, which Update counts down and each stay application resets.
 */
using UnityEngine;

public class Challenge_Cushion : MonoBehaviour {

    [SerializeField]
    bool IS_TARGET;		// 対象

    [SerializeField]
    bool HIT_EFFECT;  // 接触時の効果発生？

    [SerializeField]
    bool STAY_EFFECT;  // 長時間接触時の効果発生？

    [SerializeField]
    float DECAY_POWER_HIT;   // 接触時の効果(勢いの減少率)

    [SerializeField]
    float DECAY_POWER_STAY;	// 長時間接触時の効果(勢いの減少率)

    // 回転または移動に与える効果発動
    [SerializeField]
    bool ROT_ONLY;

    // 次効果発動まで
    [SerializeField]
    float DECAY_INTERVAL;

    /// <summary>
    /// Seconds left before the next stay effect may apply; any value of zero or below allows it.
    /// </summary>
    float mDecayInterval;

    [SerializeField]
	bool IS_PLAYER = true;	// プレイヤー？

	// Use this for initialization
	void Start () 
	{
        // The inspector values act as divisors, and Start inverts them once so the handlers can
        // multiply. DECAY_POWER_HIT of 2 halves the velocity. A value of 0 would give infinity.
        DECAY_POWER_HIT = 1 / DECAY_POWER_HIT;
        DECAY_POWER_STAY = 1 / DECAY_POWER_STAY;
        // Starting at zero lets the first stay contact apply at once.
        mDecayInterval = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Keeps falling below zero without limit; it is only ever compared with 0.
        mDecayInterval -= Time.deltaTime;
	}
	
	// Move
	void OnCollisionEnter(Collision col)
	{
        // 接触時効果？
        if (HIT_EFFECT == false)
            return;

		// プレイヤーに接触 
		if (col.transform.parent.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
			col.transform.parent.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
		{
            if (ROT_ONLY == false)
            {
                col.transform.parent.rigidbody.velocity *= DECAY_POWER_HIT;
            }
            // Angular velocity gets half the factor: with DECAY_POWER_HIT at 2 it is multiplied by
            // 0.25.
            col.transform.parent.rigidbody.angularVelocity *= (DECAY_POWER_HIT / 2);
		}
	}

	// Move
	void OnCollisionStay(Collision col)
	{
        // 長時間接触効果
        if (STAY_EFFECT == false || mDecayInterval > 0.0f)
            return;

		// 効果発生時間経過していたら、
		// プレイヤーに接触 
		if (col.transform.parent.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
			col.transform.parent.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
		{
            if (ROT_ONLY == false)
            {
                col.transform.parent.rigidbody.velocity *= DECAY_POWER_STAY;
            }
            col.transform.parent.rigidbody.angularVelocity *= (DECAY_POWER_STAY / 2);
            // The next stay effect waits DECAY_INTERVAL seconds, counted down in Update.
            mDecayInterval = DECAY_INTERVAL;
		}

        // プレイヤーパーツに接触
        if (col.transform.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
            col.transform.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
        {
            // rigidbodyコンポーネントを検索する
            if (col.rigidbody)
            {
                if (ROT_ONLY == false)
                {
                    col.rigidbody.velocity *= DECAY_POWER_STAY;
                }
                col.rigidbody.angularVelocity *= (DECAY_POWER_STAY / 2);
                mDecayInterval = DECAY_INTERVAL;
            }
        }
	}

	// Move
	void OnTriggerEnter(Collider col)
	{
        // 接触時効果？
        if (HIT_EFFECT == false)
            return;

		// プレイヤーパーツに接触
		if (col.transform.parent.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
			col.transform.parent.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
		{
            if (ROT_ONLY == false)
            {
                col.transform.parent.rigidbody.velocity *= DECAY_POWER_HIT;
            }
            col.transform.parent.rigidbody.angularVelocity *= (DECAY_POWER_HIT / 2);
		}
        // プレイヤーパーツに接触
        else if (col.transform.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
            col.transform.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
        {
            // rigidbodyコンポーネントを検索する
            if (col.rigidbody)
            {
                if (ROT_ONLY == false)
                {
                    col.rigidbody.velocity *= DECAY_POWER_HIT;
                }
                col.rigidbody.angularVelocity *= (DECAY_POWER_HIT / 2);
            }
        }
	}
	
	// Move
	void OnTriggerStay(Collider col)
	{
        // 長時間接触効果
        if (STAY_EFFECT == false || mDecayInterval > 0.0f)
            return;

		// 効果発生時間経過していたら、
		// プレイヤーに接触 
		if (col.transform.parent.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
			col.transform.parent.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
		{
            if (ROT_ONLY == false)
            {
                col.transform.parent.rigidbody.velocity *= DECAY_POWER_STAY ;
            }
            col.transform.parent.rigidbody.angularVelocity *= (DECAY_POWER_STAY / 2);
            // The interval reset here and again below both happen in the same call, so a double
            // match still waits only one DECAY_INTERVAL.
            mDecayInterval = DECAY_INTERVAL;
		}

        // プレイヤーパーツに接触
        if (col.transform.tag == Challenge_Data.TAG_PLAYER && IS_PLAYER ||
            col.transform.tag == Challenge_Data.TAG_TARGET && IS_TARGET)
        {
            // rigidbodyコンポーネントを検索する
            if (col.rigidbody)
            {
                if (ROT_ONLY == false)
                {
                    col.rigidbody.velocity *= DECAY_POWER_STAY;
                }
                col.rigidbody.angularVelocity *= (DECAY_POWER_STAY / 2);
                mDecayInterval = DECAY_INTERVAL;
            }
        }
	}
}
