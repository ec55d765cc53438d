/*
 * Keeps a score per player. Whenever the players are stopped, each hit-check area reporting hits
 * adds one point to the current turn's player and is reset. When no stock remains, the scores are
 * sorted, players are ranked highest first and game clear is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 【ポイントの当たり判定：ステージ】
/// </summary>
public class Stage_PointHitCheck : MonoBehaviour {
    // プレイヤーデータ
    public class PointData{
        public int  playerNo;
        public int  point;  

        public PointData(int _playerNo, int _point)
        {
            playerNo = _playerNo;
            point = _point;
        }

        public void AddPoint(int _value)
        {
            point += _value;
        }
    }

    /* 変数 */
    [Header("判定エリア")]
    [SerializeField]
    Challenge_HitCheck[]   hitCheckArea;         // 判定エリア

    List<PointData>  pointData = new List<PointData>{ };   // 得点を入れる
    /* メソッド */

	void Start () {
        // プレイヤー数分、得点データを用意する
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
        {
            // Entries are added in player order, so before sorting the list index equals the
            // player number, which the turn-indexed lookup relies on.
            pointData.Add(new PointData(i, 0));
        }
    }

    void Update () {

        // ゲーム終了後なら何もしない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }

        // プレイヤーが止まっているなら判定する
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop())
        {
            // 当たった地点を取得
            for (int i = 0; i < hitCheckArea.Length; i++)
            {
                // 当たったならポイントを加算し、判定をリセットする
                if (hitCheckArea[i].GetHitCnt() > 0)
                {
                    // ポイントを加算
                    pointData[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].AddPoint(1);
                    // Resetting right after adding means an area adds at most 1 point per check,
                    // however many hits it held.
                    hitCheckArea[i].GetResetHitData();
                }
            }

            // ポイントを表示する
            for (int i = 0; i < pointData.Count; i++)
            {
                Debug.Log("No." + pointData[i].playerNo + " : ポイント = " + pointData[i].point);
            }

            // 全員の判定終わりの場合
            if(SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock())
            {
                // ポイントでソートする
                pointData.Sort((a, b) =>
                {
                    // Sorts ascending by point; List.Sort does not keep the order of equal scores.
                    return (a.point - b.point);
                });

                // 全プレイヤーを順位クラスに格納する
                for (int i = pointData.Count - 1; i >= 0; i--)
                {
                    // Walking from the end ranks the highest score first. Example: points 0:2,
                    // 1:5, 2:3 sort to 0, 2, 1 and are ranked 1, 2, 0.
                    SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(pointData[i].playerNo);
                }

                // クリア状態にする
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
    }
}
