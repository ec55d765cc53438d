/*
 * Measures each player's eraser once the game is not yet cleared, every player has no stock left
 * and all have stopped moving. It then ranks the players by that measurement and marks the stage
 * cleared. SeekChallengeResult fills the sorted playerPos map, and Update hands its values to the
 * stage manager in ascending distance order as ranks 0, 1, 2 and so on. Clearing makes Update
 * return at its first check, so the measurement and ranking run a single time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 【チキンレース４：ステージ】
/// </summary>
public class Stage_ChickenRaceFour : MonoBehaviour {

    /* 変数 */
    [SerializeField]
    [Header("プレイヤーレイヤーマスク")]
    LayerMask   playerLayerMask;       // プレイヤーのレイヤーマスク
    /// <summary>
    /// Maps a measured distance to a player index. SortedDictionary keeps its keys ascending, so
    /// enumerating it yields the closest player first. Measured distances must differ, because Add
    /// throws on a repeated key.
    /// </summary>
    SortedDictionary<float, int> playerPos = new SortedDictionary<float, int>();
    RaycastHit  carLengthCheck;             // 最も下にいる消しゴムの距離を測る変数

    /* メソッド */

    void Update () {

        // ゲームクリア後なら何もしない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
        {
            return;
        }

        // 全てのプレイヤーが消えていたら
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum() == 0 &&
            SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop())
        {
            // 結果を算出する
            SeekChallengeResult();

            // 順位をセットする
            CalcManager.mCalcInt = 0;
            // Example: keys {0.4:2, 1.1:0, 2.3:1} lead to SetPlayerRank(0,2), (1,0) and (2,1). A
            // player missing from playerPos receives no rank.
            foreach (int _playerNo in playerPos.Values)
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(CalcManager.mCalcInt, _playerNo);
                CalcManager.mCalcInt++;
            }

            // ゲームクリアの効果を得る
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    void SeekChallengeResult()
    {
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
        {
            // 計測するプレイヤーだけを表示する
            for (int j = 0; j < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); j++)
            {
                // Only eraser i stays active while it is measured, so the cast below cannot hit
                // another player's eraser.
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(j).gameObject.SetActive(i == j);
            }

            // 落下しているなら
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop())
            {
                CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position.x;
                CalcManager.mCalcVector3.y = transform.position.y;
                CalcManager.mCalcVector3.z = transform.position.z;
                // For a dropped eraser, the distance runs from its own position to a point with
                // the stage's y and z and the x of GetMyEraser(-1).
                playerPos.Add(CalcManager.Length(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position, CalcManager.mCalcVector3), i);
            }
            else
            {
                // 座標を求める
                // プレイヤーがそれぞれ離れている場合、１ｍで終了なのでカプセルキャストで判定
                CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position.x;
                // The capsule spans 1 unit either side of this x at the stage's y and z, with
                // radius 0.5. It travels along -z for up to 10 units and tests only
                // playerLayerMask. A miss leaves player i unranked.
                CalcManager.mCalcVector3.y = transform.position.y;
                CalcManager.mCalcVector3.z = transform.position.z;

                // キャストしてヒットしたなら
                if (Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left, CalcManager.mCalcVector3 + Vector3.right, 1.0f * 0.5f, Vector3.back, out carLengthCheck, 10.0f, (int)playerLayerMask))
                {
                    // プレイヤー番号と距離で計算
                    playerPos.Add(CalcManager.Length(carLengthCheck.point, CalcManager.mCalcVector3), i);
                }
            }
        }

        // 全員を表示
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
        {
            // Restores every eraser after the one-at-a-time pass.
            SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
        }
    }
}
