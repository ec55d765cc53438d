/*
 * Each instance acts as either a relay area or a goal area, chosen by IS_GOAL_AREA, and together
 * they make a player pass a relay before a goal counts. A relay area forwards each qualifying
 * eraser that enters it to its goalArea, which stores it once in goRelayAreaObjList. A goal area
 * accepts a qualifying eraser only if that list holds it. It registers the eraser's rank only if
 * the eraser has not cleared yet, so re-entering adds no second rank, and then puts it into the
 * clear state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 【消しゴムレース：ステージ】
/// </summary>
public class Stage_EraserRace : MonoBehaviour {

    /* 変数 */
    [SerializeField]
    bool IS_GOAL_AREA = false;
    /// <summary>
    /// Must be set on relay areas, which report to it.
    /// </summary>
    [Header("ゴール判定")]
    [SerializeField]
    Stage_EraserRace    goalArea;    // ゴール判定
    /// <summary>
    /// Selects the travel direction an entering eraser must have: +z when true, -z when false.
    /// </summary>
    [SerializeField]
    bool IS_AREA_TOP = true;    // 登りの地点かどうか

    /// <summary>
    /// Filled only through AddGoRelayAreaObjList, called by relay areas, and never emptied.
    /// </summary>
    List<GameObject>    goRelayAreaObjList = new List<GameObject>{ };

    /* メソッド */

    void OnTriggerEnter(Collider _cal)
    {
        // ゴールが役割なら
        if (IS_GOAL_AREA)
        {
            // プレイヤーなら
            if (_cal.gameObject.tag == Challenge_Data.TAG_PLAYER && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject) != null)
            {
                // 動いていないオブジェクトなら
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.isKinematic ||
                    // 登りオブジェクト＆到達エリアなら 　または　下りオブジェクト＆到達エリアで成功
                    ((IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z > 0) ||
                     (!IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z < 0)))
                {
                    // このゴールエリアに行ける順番なら
                    if (IsCanGoal(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).gameObject))
                    {
                        // まだクリアしていないなら
                        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).IsClear())
                        {
                            // 順位を登録する
                            SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).GetPlayerNo());
                        }

                        // クリア状態にする
                        SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).STATE_CLEAR();
                    }
                }
            }
        }
        else
        {
            // プレイヤーなら
            if (_cal.gameObject.tag == Challenge_Data.TAG_PLAYER && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject) != null)
            {
                // 動いていないオブジェクトなら
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.isKinematic ||
                    // 登りオブジェクト＆到達エリアなら 　または　下りオブジェクト＆到達エリアで成功
                    ((IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z > 0) || 
                     (!IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z < 0)))
                {
                    // An eraser qualifies if it is kinematic, whatever its velocity, or if its z
                    // velocity matches IS_AREA_TOP. Example: velocity.z = -1.2 passes only where
                    // IS_AREA_TOP is false. The eraser is recorded on the goal area, not here.
                    goalArea.AddGoRelayAreaObjList(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).gameObject);
                }
            }
        }
    }

    bool IsCanGoal(GameObject _obj)
    {
        // 衝突したオブジェクトがプレイヤーなら
        if (_obj.tag == Challenge_Data.TAG_PLAYER)
        {
            // 中継地点に達した順番のものと参照しているオブジェクトを比較する
            for (int i = 0; i < goRelayAreaObjList.Count; i++)
            {
                // Compares by reference; a non-player tag returns false without searching.
                if (goRelayAreaObjList[i].gameObject == _obj)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // 中継地点に消しゴムを追加する
    public void AddGoRelayAreaObjList(GameObject _obj)
    {
        // リスト内に重複がないか判定する
        for (int i = 0; i < goRelayAreaObjList.Count; i++)
        {
            // 既にリスト内に存在しているなら
            if (goRelayAreaObjList[i] == _obj)
            {
                // Skips duplicates, so the list holds each eraser once.
                return;
            }
        }

        // リスト内に重複がないなら
        goRelayAreaObjList.Add(_obj);
    }
}
