using UnityEngine;

/// <summary>
/// Shoots fireworks up around itself at intervals while its shoot-up time lasts (without a time
/// set, until it is disabled). Each firework removes itself (FireWorksDestroyScript).
/// </summary>
public class FireWorksManager : MonoBehaviour
{
	public GameObject	mFireWorkPref;					// 花火1発のプレハブ
	public Vector3		mShootRange;					// 打ち上げ位置のばらつき(±)
	public float		mShootInterval	= 0.5f;			// 打ち上げ間隔
	public float		mShootUpTime	= -1.0f;		// 打ち上げ残り時間(負:無制限)

	private float		mIntervalTime;

	public void SetShootUpTime( float _time )
	{
		mShootUpTime = _time;
	}

	void Update()
	{
		if( mShootUpTime >= 0.0f ){
			if( mShootUpTime <= 0.0f ){
				return;
			}
			mShootUpTime = Mathf.Max( mShootUpTime - Time.deltaTime, 0.0f );
		}
		mIntervalTime -= Time.deltaTime;
		if( mIntervalTime > 0.0f ){
			return;
		}
		mIntervalTime = mShootInterval;

		CalcManager.mCalcVector3.x = Random.Range( -mShootRange.x, mShootRange.x );
		CalcManager.mCalcVector3.y = Random.Range( -mShootRange.y, mShootRange.y );
		CalcManager.mCalcVector3.z = Random.Range( -mShootRange.z, mShootRange.z );
		GameObject fireWork = Instantiate( mFireWorkPref, transform.position + CalcManager.mCalcVector3, Quaternion.identity ) as GameObject;
		fireWork.transform.parent = transform;
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.FIREWORKS_SHOT_UP );
	}
}
