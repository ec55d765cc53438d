/*
 * Drives one race eraser around a loop of route anchors. After an optional wait for the player's
 * first shot and START_WAIT_TIME, it launches toward the anchor after the one it stands in, at
 * 150/17 (about 8.82) units per second with up to 9 degrees of spread and a backspin, then starts
 * the stop check on mEnemy. A new shot needs both WAIT_TIME to pass and mEnemy to report stop.
 * Every frame it also sets the stage's enemy-stop flag and copies its rigidbody constraints onto
 * the player's eraser.
 */
using UnityEngine;

public class Challenge_EraserRaceAI : MonoBehaviour {

	// 自分の消しゴムオブジェクト
	[SerializeField]
	private Challenge_Enemy mEnemy;

	// ランダムに向かう方向から少し曲げる
	private float TARGET_DIR_TILT = Mathf.Deg2Rad * 9.0f;



	// 一発射つごとに止まる
	private bool mShotFlg;




	// 次のルート位置
	public Challenge_EraserRaceAnchor[] mRouteAnchor;
	private Vector3 mRoutePos;
	

	// 最初の待ち時間
	[SerializeField]
	private float START_WAIT_TIME;
	private float mStartWaitTime;

	// ショット待ち時間
	[SerializeField]
	private float WAIT_TIME;
	private float mWaitTime;
	

	// 待ち状態
	private bool mWaitFlg;

	
	// Use this for initialization
	void Awake () {
		// On a retry the eraser holds until the player's eraser enters stop check, then waits only
		// 0.5 seconds.
		if (Scene_Challenge.gsChallengeRetry == true) {
			START_WAIT_TIME = 0.5f;
			mWaitFlg = true;
		} else {
			mWaitFlg = false;
		}
	}

	// Update is called once per frame
	void Update () {

		// ゲーム開始していなかったら処理しない
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() == true){
			return;
		}
		
		// プレイヤーは待機中
		SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
		SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).rigidbody.constraints = this.rigidbody.constraints;

		// プレイヤー最初の一撃の停止チェックした場合、アタッキング
		if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopCheck () == true) {
			mWaitFlg = false;
		}
		
		// 最初の動き出しは待っている状態
		if (mWaitFlg == true) {
			return;
		}
		
		// 最初の待ち時間
		mStartWaitTime += Time.deltaTime;
		if (mStartWaitTime < START_WAIT_TIME) {
			return;
		}
		
		// 次の発射待ち
		mWaitTime -= Time.deltaTime;
		// mWaitTime keeps falling while a shot is under way, so once the eraser stops, the next
		// shot follows at once if WAIT_TIME has already passed.
		if (mShotFlg == false && mWaitTime <= 0.0f) {
			// 速さ
			CalcManager.mCalcFloat = 150 / 17.0f;

			CalcManager.mCalcVector3 = Vector3.Normalize (GetRoutePos() - this.transform.position) * CalcManager.mCalcFloat;
			
			// 水平方向に誤差をつける
			Vector3 shotVec = CalcManager.mCalcVector3;
			CalcManager.mCalcFloat = Random.Range(-TARGET_DIR_TILT, TARGET_DIR_TILT);
			shotVec.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
			shotVec.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
			shotVec.y = 0;
			this.rigidbody.velocity = shotVec;
			
			// 回転をベクトルに追加
			CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, shotVec);
			
			// y軸回転のみ使用したいので、埋める
			CalcManager.mCalcVector3.x = 0.0f;
			CalcManager.mCalcVector3.z = 0.0f;
			
			// プレイヤに反対の回転を入れる
			this.rigidbody.angularVelocity = CalcManager.mCalcVector3 * (-4.0f);

			// 停止チェック開始
			mEnemy.STATE_STOP_CHECK();
			mShotFlg = true;
			mWaitTime = WAIT_TIME;
			
		}
		
		// 停止判定
		if (mEnemy.IsStop () == true) {
			mShotFlg = false;
		}
		
	}

	private Vector3 GetRoutePos()
	{
		// Searches from the last anchor down and aims at the next one, wrapping around: standing
		// in the last anchor targets anchor 0. If no anchor holds this eraser in the latest
		// physics step, the previous target (Vector3.zero at first) is reused.
		for (int i=mRouteAnchor.Length-1; i>=0; i--) {

			if(mRouteAnchor[i].IsStay () == true 
			   && mRouteAnchor[i].GetStayObj () == this.gameObject){
				mRoutePos = mRouteAnchor[(i+1)%mRouteAnchor.Length].transform.position;
				Debug.Log ("Name = " + this.gameObject.name + " : No = " + (i+1)%mRouteAnchor.Length);
				break;
			}
		}

		return mRoutePos;
	}
}
