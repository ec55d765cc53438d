/*
 * Trigger zones for a race course, where a middle zone points at a clear zone through mClearArea.
 * An eraser passing the middle zone in its required z direction activates the clear zone and is
 * recorded there. On entering the clear zone the same way, the player wins if it passed the middle
 * first, and a recorded enemy makes the game fail. Enemies with kinematic rigidbodies skip the
 * direction test, and the eraser is taken from the collider's parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_EraserRace : MonoBehaviour {

	// クリアエリア
	[SerializeField]
	private bool CLEAR_AREA;

	// 中央エリア
	[SerializeField]
	private bool MIDDLE_AREA;

	// クリアエリア
	[SerializeField]
	private Challenge_EraserRace mClearArea;

	// プレイヤが通ったかどうか
	private bool mPlayerMiddleFlg;

	// 決められたルート
	[SerializeField]
	private bool mClearAreaTop = true;

	// どっちからはいってきたら通ったことにする
	[SerializeField]
	private bool mMiddleAreaTop;

	/// <summary>
	/// Filled only on the clear-zone instance by AddEnemyObj; an enemy passing the middle twice is
	/// added twice, which CheckGoalEnemy tolerates.
	/// </summary>
	private List<GameObject> mEnemy = new List<GameObject>();

	void OnTriggerEnter(Collider other) {

		// クリア位置に入ったら
		if(CLEAR_AREA){
			// 静止しているエネミーか、決められたルートを通っている場合
			if( (other.transform.parent.tag == Challenge_Data.TAG_ENEMY && other.transform.parent.rigidbody.isKinematic == true)
			   || (mClearAreaTop == true && other.transform.parent.rigidbody.velocity.z > 0.0f) || (mClearAreaTop == false && other.transform.parent.rigidbody.velocity.z < 0.0f)){
				// プレイヤかどうか
				if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER){
					// すでに通っていたら
					if(mPlayerMiddleFlg == true){
						// ゲームクリア
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
					}
				}else{
					// エネミー
					if(CheckGoalEnemy(other.transform.parent.gameObject) == true){
						// ゲーム失敗
						SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
					}
				}
			}
		// 中央をとおった場合の処理
		}else if(MIDDLE_AREA){
			// 静止しているエネミーか、決められたルートを通る
			if( (other.transform.parent.tag == Challenge_Data.TAG_ENEMY && other.transform.parent.rigidbody.isKinematic == true)
			   || (mMiddleAreaTop == true && other.transform.parent.rigidbody.velocity.z > 0.0f) || (mMiddleAreaTop == false && other.transform.parent.rigidbody.velocity.z < 0.0f)){
				
				// 通ったらゴール地点をアクティブにする
				mClearArea.gameObject.SetActive(true);
				
				// プレイヤ通過
				if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER){
					mClearArea.SetPlayerMiddleFlg(true);
				}

				// 通ったエネミーを追加する
				mClearArea.AddEnemyObj(other.transform.parent.gameObject);
			}
		}
	}

	// 中央処理の時に実行する
	public void SetPlayerMiddleFlg(bool _flg) {
		mPlayerMiddleFlg = _flg;
	}

	// ゴール処理時に実行する
	public void AddEnemyObj(GameObject _obj) {
		mEnemy.Add (_obj);
	}

	// ゴールしているエネミーかどうか
	private bool CheckGoalEnemy(GameObject _obj) {
		for (int i=0; i<mEnemy.Count; i++) {
			if(mEnemy[i] == _obj){
				return true;
			}
		}
		return false;
	}
}
