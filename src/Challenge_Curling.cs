/*
 * Scores a curling-style stage built from nested target circles. Each circle tracks, through its
 * trigger, the parent objects of colliders inside it. The component with MAIN_PROCESSING set waits
 * until GetStockNum(0) is below zero, every object in its own list moves slower than STOP_SPEED,
 * and the player has stopped. It then walks mCurlingCircle in order, adds GET_POINT[i] for each
 * object not yet in its list, and clears the stage once the total reaches CLEAR_POINT.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_Curling : MonoBehaviour {

    // 石停止の速度（これより遅い場合は停止扱い）
    const float STOP_SPEED = 0.05f;

    // メイン処理行う？
	[SerializeField]
	bool MAIN_PROCESSING;

	// クリアするポイント
	[SerializeField]
	int CLEAR_POINT;

	// クリアエリア通過時のポイント
    public int[] GET_POINT;

	// 現在の合計ポイント
	int mTotalePoint;

    // オブジェクト停止しているか？
    public bool STOP_FLG;

	// 内側のターゲット
	public Challenge_Curling[] mCurlingCircle;

	// エリア内に存在するオブジェクト
	List<GameObject> mInObj = new List<GameObject>();

	// Update is called once per frame
	void Update () 
	{
		// カーリング消しゴムが処理してたら
		if (MAIN_PROCESSING == true && SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) < 0)
		{
			// 処理し終わったら
			if (IsAllStop() && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStop(-1, false))
			{
				// 獲得した合計ポイントが一定以上の場合にクリア
				mTotalePoint = 0;
				// 全部回す
				for (int i = 0; i < mCurlingCircle.Length; i++)
				{
                    // 取得しているオブジェクトの全ての回す
                    for (int j = 0; j < mCurlingCircle[i].GetInObj().Count; j++)
                    {
                        // ★今回取得したオブジェクトが外側で取得していない場合は加算
                        // 外側で取得しているか確認する
                        if (CheckHitObj(mCurlingCircle[i].GetInObj()[j]) == true)
                        {
                            // Recording the object here stops it from scoring again for a later
                            // circle, so an object inside circles 0 and 1 earns only GET_POINT[0].
                            mInObj.Add(mCurlingCircle[i].GetInObj()[j]);

                            mTotalePoint += GET_POINT[i];
                        }
                    }
				}

				Debug.Log("TotalePoint = " + mTotalePoint);
				// The total is rebuilt from zero on every pass, so it is not kept from earlier
				// frames.
				if (mTotalePoint >= CLEAR_POINT)
				{
					// クリアさせる
					SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
				}
			}
		}
	}

	// 何かのオブジェクトが触れ続けている場合
	void OnTriggerStay(Collider other)
	{
        // ★外側のステージで取得しているかどうか確認する
        // 外側にないオブジェクトの場合追加する
        if (CheckHitObj(other.transform.parent.gameObject) == true)
        {
            // OnTriggerStay fires every physics step, and CheckHitObj keeps the object from being
            // added again. The parent is stored, so several child colliders of one piece count
            // once.
            mInObj.Add(other.transform.parent.gameObject);

            Debug.Log("mInObj " + mInObj.Count + " : " + other.transform.parent.gameObject.GetHashCode());
        }
	}

	// 何かのオブジェクトが触れなくなった場合
	void OnTriggerExit(Collider other)
	{
		// オブジェクトを全部回す
        for (int i = mInObj.Count - 1; i >= 0; i--)
		{
			// 触れているオブジェクトが触れなくなった場合は削除
            if (mInObj[i] == other.transform.parent.gameObject)
			{
                // Walks backward so RemoveAt does not shift entries that are still to be checked.
                mInObj.RemoveAt(i);

                Debug.Log("mInObj " + i + " : " + other.transform.parent.gameObject.GetHashCode());
			}
		}
	}

	// 全部のオブジェクトが速度0か確認
	bool IsAllStop()
	{
		for (int i = 0; i < mInObj.Count; i++ )
		{
			// Compares the velocity's magnitude with STOP_SPEED; an empty list counts as all
			// stopped.
			if (Vector3.Distance(mInObj[i].rigidbody.velocity, Vector3.zero) > STOP_SPEED)
			{
				return false;
			}
		}

		return true;
	}

	// 渡されたオブジェクトと同じものがないか確認
	bool CheckHitObj(GameObject _inObj)
	{
		// 全部のオブジェクトを回す
		for (int i = 0; i < mInObj.Count; i++)
		{
			// 引数側の同じオブジェクトがあった場合は
			if (mInObj[i] == _inObj)
			{
                Debug.Log("if(mInObj[i].Equals(_inObj))");
				// Returning false means the object is already in the list.
				return false;
			}
		}
        
		return true;
	}

	public List<GameObject> GetInObj()
	{
		return mInObj;
	}
}
