/*
 * Runs a lane of cars. After the game starts, it launches up to DRIVE_CAR_NUN cars one at a time,
 * taken from cars in standby or drop state, at random intervals and at random x positions around
 * the anchor. Launched cars are driven along z at DRIVE_SPEED. Once all launches are done and no
 * car is still driving, the stage clears while the player is stopped or on standby. Before the
 * start and after a clear or failure, every non-kinematic car has its velocity zeroed each frame.
 * CalcManager's shared vectors serve as scratch space throughout.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_AvoidCar : MonoBehaviour {

	[SerializeField]
	[Label("車発進アンカー")]
	private Transform mCarStartAnchor;
	[SerializeField]
	[Label("車発進インターバル範囲")]
	private Vector2 CAR_START_INTERVAL_RANGE;
	/// <summary>
	/// Starts at zero, so the first car launches on the first active frame.
	/// </summary>
	private float mCarStartInterval;
	[SerializeField]
	[Label("走る車の数")]
	private int DRIVE_CAR_NUN;
	private int mDriveCarNum;
	[SerializeField]
	[Label("車の速度")]
	private float DRIVE_SPEED;
	/// <summary>
	/// Set true each frame and cleared by any car still in stop check, so true means no car is
	/// currently driving.
	/// </summary>
	private bool mStopAllCarFlg;
	[SerializeField]
	private Challenge_Object[] mCar;
	private Challenge_Object mStartCar;
	private List<Challenge_Object> mCarList = new List<Challenge_Object>();

	// Use this for initialization
	void Start () {
		mStopAllCarFlg = false;
		for(int ii = 0;ii < mCar.Length;ii ++)
		{
			mCar[ii].STATE_STANDBY();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(
			//ゲーム開始前
			!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
			//ゲーム失敗
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
			//ゲームクリア
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
			//ゲーム失敗後
			SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{

			for(int ii = 0;ii < mCar.Length;ii ++)
			{
				if(!mCar[ii].rigidbody.isKinematic)
				{
					mCar[ii].rigidbody.velocity = CalcManager.mVector3Zero;
				}
			}
		    return;
		}
		//走る車がゼロ
		mStopAllCarFlg = true;
		for(int ii = 0;ii < mCar.Length;ii ++)
		{
			//落下車回収
			Vector3 v = mCar[ii].transform.position;
			// A car more than 2 units below this object is put into drop state, which makes it
			// eligible to be launched again.
			if(v.y < transform.position.y - 2)
			{
				mCar[ii].STATE_DROP();
			}

			if(mCar[ii].IsStopCheck())
			{
				CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
				CalcManager.mCalcVector3.z = DRIVE_SPEED;
				// Keeps the current y velocity so gravity still acts while z is forced to
				// DRIVE_SPEED.
				CalcManager.mCalcVector3.y = mCar[ii].rigidbody.velocity.y;
				mCar[ii].rigidbody.velocity = CalcManager.mCalcVector3;
				mStopAllCarFlg = false;
			}
		}
		//車発進
		if(mDriveCarNum < DRIVE_CAR_NUN)
		{
			mCarStartInterval -= Time.deltaTime;
			if(mCarStartInterval <= 0.0f)
			{
				mCarList.Clear();
				for(int ii = 0;ii < mCar.Length;ii ++)
				{
					if(mCar[ii].IsStandby() ||//停止状態
					   mCar[ii].IsDrop())//落下状態
					{
						mCarList.Add(mCar[ii]);
					}
				}
				//発進待機している車がいる
				if(mCarList.Count > 0)
				{					
					mStartCar = mCarList[Random.Range(0,mCarList.Count)];
					mStartCar.rigidbody.isKinematic = false;
					mStartCar.rigidbody.velocity = CalcManager.mVector3Zero;
					CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
					CalcManager.mCalcVector3.y = 180.0f;//Y軸を180度
				    mStartCar.transform.rotation = Quaternion.Euler(CalcManager.mCalcVector3);
					CalcManager.mCalcVector3 = mCarStartAnchor.position;
					// The x offset is random within plus or minus the anchor's local x around this
					// object's x; with this x at 0 and local x at 3, the car spawns between -3 and
					// 3.
					CalcManager.mCalcVector3.x = transform.position.x + Random.Range(-mCarStartAnchor.localPosition.x,mCarStartAnchor.localPosition.x);
					mStartCar.transform.position = CalcManager.mCalcVector3;
					mStartCar.STATE_STOP_CHECK();
					mDriveCarNum ++;
				}
				// The interval is reset even when no car was free, so the next attempt waits
				// another random interval.
				mCarStartInterval = Random.Range(CAR_START_INTERVAL_RANGE.x,CAR_START_INTERVAL_RANGE.y);
			}
		}
		//走る車が全て停止
		else if(mStopAllCarFlg)
		{
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() || 
			   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}
		}
	}
}
