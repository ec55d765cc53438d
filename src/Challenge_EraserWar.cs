/*
 * Runs boss groups of erasers that take turns attacking the player. Each group has an attacker
 * index picked at random at start and one countdown per member, staggered by 0.5 + group + member
 * seconds. When a resting member's countdown runs out, the group's current attacker is launched at
 * the player's eraser with spread and backspin. The index then moves on, and the whole group
 * enters stop check, which pauses its countdowns until the members stop. Groups need exactly two
 * erasers, since the index is 0 or 1 and each group has two countdown slots.
 */
using UnityEngine;

public class Challenge_EraserWar : MonoBehaviour {

	[System.Serializable]
	public struct BATTLE_ERASER {
		public Challenge_Enemy[] mEraser;

		/// <summary>
		/// Puts every member of the group into stop check.
		/// </summary>
		public void STATE_STOP_CHECK() {
			for (int i=0; i<mEraser.Length; i++) {
				mEraser[i].STATE_STOP_CHECK();
			}
		}
	}

	// ボスの消しゴムオブジェクト
	[SerializeField]
	private BATTLE_ERASER[] mBattleEraserList;

	// 攻撃する消しゴム
	private int[] mAtaackEraserNo;
	
	// ランダムに向かう方向から少し曲げる
	private float ENEMY_DIR_TILT;
	
	// 発射誤差
	[SerializeField]
	private float ENEMY_ERROR = 5.0f;
	
	// 攻撃するインターバル
	private float ATTACK_INTERVAL = 3.0f;
	
	// 次に攻撃するまでの時間を記録
	private float[,] mAtaackInterval;
	
	// Use this for initialization
	void Start () {
		ENEMY_DIR_TILT = Mathf.Deg2Rad * ENEMY_ERROR;
		
		mAtaackEraserNo = new int[mBattleEraserList.Length];
		mAtaackInterval = new float[mBattleEraserList.Length, 2];
		
		// ランダムで攻撃する消しゴムを編集
		for(int i=0; i<mAtaackEraserNo.Length; i++){
			mAtaackEraserNo[i] = Random.Range (0, 2);
		}

		// 攻撃時間設定
		for(int i=0; i<mBattleEraserList.Length; i++){
			for(int j=0; j<2; j++){
				// Group 0 fires at 0.5 and 1.5 seconds, group 1 at 1.5 and 2.5.
				mAtaackInterval[i, j] = 0.5f + (i + j);
			}
		}

		for (int i=0; i<mBattleEraserList.Length; i++) {
			for(int j=0; j<mBattleEraserList[i].mEraser.Length; j++){
				mBattleEraserList[i].mEraser[j].STATE_STOP_CHECK();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// ゲーム開始していなかったら処理しない
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile() == true){
			return;
		}
		
		for (int i=0; i<mBattleEraserList.Length; i++) {
			
			// ドロップ中の場合はスキップ
			for(int j=0; j<mBattleEraserList[i].mEraser.Length; j++){
				// Countdowns only run while a member is neither dropping nor being checked.
				if(mBattleEraserList[i].mEraser[j].IsDrop() == true || mBattleEraserList[i].mEraser[j].IsStopCheck() == true){
					continue;
				}
				
				mAtaackInterval[i,j] -= Time.deltaTime;
				if(mAtaackInterval[i,j] <= 0.0f){
					// If the chosen attacker has fallen, the member whose timer expired attacks
					// instead.
					if(mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].IsDrop() == true){
						mAtaackEraserNo[i] = j;
					}
					///////////// 発射処理
					// 弾速
					CalcManager.mCalcFloat = mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].GetShootPower () / 17.0f;
					
					// エネミメイン処理〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜〜
					CalcManager.mCalcVector3 = Vector3.Normalize (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position - mBattleEraserList[i].mEraser [mAtaackEraserNo[i]].transform.position) * CalcManager.mCalcFloat;
					
					// 水平方向に誤差をつける
					Vector3 shotVec = CalcManager.mCalcVector3;
					CalcManager.mCalcFloat = Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
					shotVec.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
					shotVec.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
					shotVec.y = 0;
					mBattleEraserList[i].mEraser [mAtaackEraserNo[i]].rigidbody.velocity = shotVec;
					
					// 回転をベクトルに追加
					CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, shotVec) * mBattleEraserList[i].mEraser [mAtaackEraserNo[i]].GetRotPower ();
					
					// y軸回転のみ使用したいので、埋める
					CalcManager.mCalcVector3.x = 0.0f;
					// Here the spin always includes ROT_POWER: speed 8.82 with the default 50,
					// reversed by -4, gives -1764 about y.
					CalcManager.mCalcVector3.z = 0.0f;
					
					// プレイヤに反対の回転を入れる
					mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].rigidbody.angularVelocity = CalcManager.mCalcVector3 * (-4.0f);
					
					mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].STATE_STOP_CHECK();
					
					// 次に撃つ球
					mAtaackEraserNo[i] = (mAtaackEraserNo[i]+1) % mBattleEraserList[i].mEraser.Length;
					
					// 攻撃用の消しゴムが全部動いた場合
					mBattleEraserList[i].STATE_STOP_CHECK();
					
					// 指定したインターバルにもどす
					mAtaackInterval[i,j] = ATTACK_INTERVAL;
				}
			}
		}
	}
}
