/*
 * Fires the enemy erasers one at a time, taking turns with the player. On its turn the current
 * enemy is launched once toward a random target, or toward the player's eraser when there are
 * none, with up to ENEMY_ERROR degrees of horizontal spread and a backspin, then put into stop
 * check; mShotFlg blocks a second shot. When it stops or drops, the stage manager's enemy-stop
 * flag is set to end the turn, and the index moves to the next enemy that has not dropped. Turns
 * only run while the game is going, the player's eraser has stopped and every enemy is at rest.
 */
using UnityEngine;

public class Challenge_EnemyManager : SingletonCustom<Challenge_EnemyManager> {

	// 自分の消しゴムオブジェクト
	[SerializeField] [Header("敵オブジェクト")]
	private Challenge_Enemy[] mEnemy;

	[Header("ターゲット")]
	[SerializeField]
	private Challenge_Object[] mTarget;

	// プレイヤー移動フラグ(確認用)
	private int mEnemyMoveNo;

	// 発射誤差
	[SerializeField]
	private float ENEMY_ERROR = 5.0f;
	private float ENEMY_DIR_TILT;

	// 一発射つごとに止まる
	private bool mShotFlg;

	// 当たり判定で足止めをくらっているかどうか
	private bool mFreezeFlg;

	[Header("回転威力調整")]
	[SerializeField]
	private bool ROT_ADJUST;

	[Header("条件付き移動開始")]
	[SerializeField]
	private bool MOVE_CONDITIONS;
	/// <summary>
	/// Starts true; with MOVE_CONDITIONS on, enemies get no velocity until a player-tagged collider
	/// enters this object's trigger, though each turn still runs a stop check and ends.
	/// </summary>
	private bool isMoveConditions = true;

	[Header("オブジェクト停止時をまつ")]
	[SerializeField]
	private bool IS_WAIT_OBJ_STOP;


	// Use this for initialization
	void Awake () {
		// 5 degrees gives a spread of about ±0.087 radians.
		ENEMY_DIR_TILT = Mathf.Deg2Rad * ENEMY_ERROR;

		for (int i=0; i<mEnemy.Length; i++) {
			mEnemy[i].STATE_STOP_CHECK();
		}

		mEnemyMoveNo = 0;
	}

	void Update () {

		// ゲーム開始していなかったら処理しない
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile() == true){
			return;
		}

		// 足場が止まっていない
		if(mFreezeFlg == true){
			// While frozen, the turn is reported as over and any pending shot is dropped.
			SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
			mShotFlg = false;
		// リセット状態中はシュートを打たない
		}else if (SingletonCustom<Challenge_StageManager>.Instance.IsEnemy () == false 
		    || SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop () == false
		    || IsAllEnemyStop() == false 
		    || SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == true){
			
		}else if(IS_WAIT_OBJ_STOP == false || SingletonCustom<Challenge_StageManager>.Instance.IsAllStop() == true){
			if (mShotFlg == false) {
				// 条件付き移動がない
				if((MOVE_CONDITIONS == false)
				   || (MOVE_CONDITIONS == true && isMoveConditions == false)){
					Debug.Log ("弾く");

					///////////// 発射処理
					// 弾速
					CalcManager.mCalcFloat = mEnemy[mEnemyMoveNo].GetShootPower ()/17.0f;

					// エネミメイン処理〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜
					if (mTarget.Length > 0) {
						// ランダムにターゲットを標的
						CalcManager.mCalcVector3 = Vector3.Normalize (mTarget [Random.Range (0, mTarget.Length)].transform.position - mEnemy [mEnemyMoveNo].transform.position) * CalcManager.mCalcFloat;
					} else {
						CalcManager.mCalcVector3 = Vector3.Normalize (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position - mEnemy [mEnemyMoveNo].transform.position) * CalcManager.mCalcFloat;
					}

					// 水平方向に誤差をつける
					Vector3 shotVec = CalcManager.mCalcVector3;
					// Rotates the shot about the y axis by the random angle: (0, 0, 8.82) turned
					// by 0.087 rad becomes about (-0.77, 0, 8.79), with the same length.
					CalcManager.mCalcFloat = Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
					shotVec.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
					shotVec.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
					shotVec.y = 0;
					mEnemy [mEnemyMoveNo].rigidbody.velocity = shotVec;
					
					// 回転をベクトルに追加
					CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, shotVec);

					// y軸回転のみ使用したいので、埋める
					CalcManager.mCalcVector3.x = 0.0f;
					// The spin is about y only, sized by launch speed and reversed: speed 8.82
					// gives -35.3 rad/s, or that times ROT_POWER when ROT_ADJUST is on.
					CalcManager.mCalcVector3.z = 0.0f;

					// 回転調整値をかける
					if (ROT_ADJUST) {
						CalcManager.mCalcVector3.y *= mEnemy[mEnemyMoveNo].GetRotPower();
					}

					// プレイヤに反対の回転を入れる
					mEnemy [mEnemyMoveNo].rigidbody.angularVelocity = CalcManager.mCalcVector3 * (-4.0f);
					// エネミメイン処理〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜
				}
		

				// 停止チェック開始
				mEnemy[mEnemyMoveNo].STATE_STOP_CHECK();
				mShotFlg = true;
			}
		
			// 消しゴムの停止判定
			if (mEnemy[mEnemyMoveNo].IsStop() == true || mEnemy[mEnemyMoveNo].IsDrop() == true) {

				// 停止したら連射させないために
				Debug.Log ("ターン切り替え");
				// Setting the stage flag keeps a new shot from firing until the stage manager
				// clears it.
				SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
				mShotFlg = false;

				// 全滅したら切り替えない
				if(IsAllEnemyDestroy() == false){
					do {
						// Skips dropped enemies, and the IsAllEnemyDestroy check guarantees one
						// remains, so the loop ends. With three enemies, current 0 and enemy 1
						// dropped, the next one is 2.
						mEnemyMoveNo = (mEnemyMoveNo + 1) % mEnemy.Length;
					}while(mEnemy[mEnemyMoveNo].IsDrop () == true);
				}
			}
		}

		// プレイヤが落ちた場合(球をすべて射った後消しゴムが落ちた場合も含まれる)
		if (SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop() == true) {
			// やり直し入れる
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
		}
	}

	// 消しゴムをすべて破壊しているかどうかを返す
	public bool IsAllEnemyDestroy() {
		// An empty array counts as all destroyed.
		for (int i=0; i<mEnemy.Length; i++) {
			if(mEnemy[i].IsDrop () == false){
				return false;
			}
		}
		return true;
	}

	// 消しゴムがすべて止まっているかどうか
	public bool IsAllEnemyStop() {
		for (int i=0; i<mEnemy.Length; i++) {
			// Dropped enemies count as at rest.
			if(mEnemy[i].IsStop () == false && mEnemy[i].IsDrop () == false){
				return false;
			}
		}
		return true;
	}

	// 足止めフラグをきりかえる
	public void SetFreezeFlg(bool _flg) {
		mFreezeFlg = _flg;
		
	}

	// オブジェクト同士が当たったとき呼ばれる
	public void OnTriggerEnter(Collider _col){
		if (_col.tag == Challenge_Data.TAG_PLAYER) {
			Debug.Log("isMoveConditions = false;");
			isMoveConditions = false;
		}
	}



}
