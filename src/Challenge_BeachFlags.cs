/*
 * After the game starts, and while the round is neither cleared nor failed, repeatedly shoots
 * mEnemy at mFlag. It first waits out DELAY_TIME, then sets the enemy's velocity toward the flag
 * in the xz plane with a spin about y. Once the enemy stops, the next shot is scheduled after a
 * random 0.25 to 0.5 s. DELAY_TIME is used up as a countdown, so the inspector value only sets the
 * first delay.
 */
using UnityEngine;

public class Challenge_BeachFlags : MonoBehaviour {

	[SerializeField][Header("敵オブジェクト")]
	private Challenge_Enemy mEnemy;
	[SerializeField][Header("フラッグ")]
	private GameObject mFlag;
	[SerializeField][Header("敵遅延")]
	private float DELAY_TIME;
	private bool mIsShot;

	// Use this for initialization
	void Start () {
		mEnemy.STATE_STOP_CHECK();
		mIsShot = false;
	}
	
	// Update is called once per frame
	void Update () {
		//ゲーム開始前かどうか
		if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
		   SingletonCustom<Challenge_PlayerManager>.Instance.GetFinishFlg() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{
		    return;
	    }
		//n秒遅延
		if(DELAY_TIME > 0.0f)
	    {
	    	DELAY_TIME -= Time.deltaTime;
		    return;
	    }


		//発射
		if(!mIsShot)
		{
			// Speed is shoot power divided by 17, along the unit direction to the flag.
			CalcManager.mCalcFloat = mEnemy.GetShootPower() / 17.0f;
			CalcManager.mCalcVector3 = Vector3.Normalize(mFlag.transform.position - mEnemy.transform.position) *
											CalcManager.mCalcFloat;
			Vector3 vVel = CalcManager.mCalcVector3;
			CalcManager.mCalcFloat = 0.0f;
			// The angle is 0, so cos is 1 and sin is 0, and this y-axis rotation leaves x and z
			// unchanged.
			vVel.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
			vVel.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
			vVel.y = 0;
			mEnemy.rigidbody.velocity = vVel;
			// The spin about y equals the horizontal speed times -4; with a power of 34 and the
			// flag level with the enemy, speed is 2 and angular velocity y is -8.
			CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero,vVel);
			CalcManager.mCalcVector3.x = 0;
			CalcManager.mCalcVector3.z = 0;
			mEnemy.rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4;
			mEnemy.STATE_STOP_CHECK();
			mIsShot = true;
		}
		//敵が停止したらリセット
		if(mEnemy.IsStop())
		{
			// Rearms the shot with a fresh random delay once the enemy comes to rest.
			DELAY_TIME = Random.Range(0.25f,0.5f);
			mIsShot = false;
		}
	}
}
