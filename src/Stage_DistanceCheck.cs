/*
 * Runs once every player has stopped and no stock remains. It measures how far each eraser lies
 * from this stage's centre, ranks players nearest first and sets game clear. Dropped erasers are
 * measured by their horizontal position. For the others, a thin capsule sweeps outward from the
 * centre toward the eraser while only that eraser is active, and the distance to the hit point is
 * taken. All erasers are reactivated before ranking, and clearing stops Update from repeating the
 * pass.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 【距離をはかる：ステージ】
/// </summary>
public class Stage_DistanceCheck : MonoBehaviour {
    // プレイヤーデータ
    public class PlayerData{
        public int      playerNo;
        public float    distance;
        public PlayerData(int _playerNo, float _distance)
        {
            playerNo = _playerNo;
            distance = _distance;
        }
    }
    /* 変数 */
    Vector3         targetDir;          // 向かって欲しい方向
    RaycastHit      checkData;          // 計測するデータ
    float           checkDistance = 2.0f;    // カプセルキャストの長さ

    [Header("計測サイズ(横幅)")]
    [SerializeField]
    float           checkSize = 1.0f;       // カプセルキャストの横幅

    Vector3[]       capsuleCastPoint = new Vector3[2];       // カプセルキャストの両端の座標
    /// <summary>
    /// Holds one entry per measured player. It is never cleared, and it also drives the gizmo
    /// circles.
    /// </summary>
    List<PlayerData>   playerData = new List<PlayerData>{ };   // 順位付けを行うデータ
    /* メソッド */

    void Update () {

        // ゲーム終了後なら何もしない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }
        
        // 全プレイヤーが止まっていて、最後のストックが無くなったら計算する
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() && 
            SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock())
        {
            // 先に全員を非表示にする
            for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
            {
                // Hiding everyone first means each cast can hit only the eraser re-shown for it.
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
            {
                // 落下しているなら
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop())
                {
                    CalcManager.mCalcVector3 = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position;
                    CalcManager.mCalcVector3.y = transform.position.y;
                    // Dropped erasers need no cast; their distance is the horizontal one from the
                    // centre.
                    playerData.Add(new PlayerData(i, CalcManager.Length(transform.position, CalcManager.mCalcVector3)));
                }
                else
                {
                    // 表示する
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);

                    CalcManager.mCalcVector3 = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position;
                    // The horizontal distance computed next is later scaled by 1.5 as the cast
                    // length, so the sweep reaches past the eraser.
                    CalcManager.mCalcVector3.y = transform.position.y;

                    // 距離計測
                    checkDistance = CalcManager.Length(transform.position, CalcManager.mCalcVector3);

                    // カプセルキャスト用の座標を代入
                    targetDir = (CalcManager.mCalcVector3 - transform.position).normalized;
                    // The two capsule ends start checkSize/2 either side of the centre along x.
                    capsuleCastPoint[0] = Vector3.left * checkSize * 0.5f;
                    capsuleCastPoint[1] = Vector3.right * checkSize * 0.5f;
                    // Gives the heading in degrees measured from +z toward +x. Example: targetDir
                    // (0.6, 0, 0.8) gives about 36.87.
                    CalcManager.mCalcFloat = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
                    // Rotating both ends by that heading turns the segment across the direction of
                    // travel, so the capsule sweeps as a bar facing the eraser.
                    capsuleCastPoint[0] = CalcManager.PosRotation2D(capsuleCastPoint[0], 
                    CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);           // 回転
                    capsuleCastPoint[1] = CalcManager.PosRotation2D(capsuleCastPoint[1], 
                    CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);           // 回転

                    // カプセルキャストの長さがプレイヤーの位置を超えるのでズラす
                    for (int j = 0; j < capsuleCastPoint.Length; j++)
                    {
                        // Pulls both ends 0.2 back against targetDir, behind the centre, before
                        // the sweep. The cast that follows has radius 0.1 and no layer mask.
                        // Example: an eraser 5 away gives a cast length of 7.5. A miss leaves the
                        // player out of playerData and unranked.
                        capsuleCastPoint[j] -= targetDir.normalized * 0.2f;
                    }

                    // キャストしてヒットしたなら
                    if (Physics.CapsuleCast(transform.position + capsuleCastPoint[0], transform.position + capsuleCastPoint[1]
                    , 0.1f, targetDir, out checkData, checkDistance * 1.5f))
                    {
                        // プレイヤー番号と距離で計算
                        playerData.Add(new PlayerData(i, CalcManager.Length(transform.position, checkData.point)));
                    }

                    // 再度非表示にする
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(false);
                }
            }

            // 全員を表示
            for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
            {
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
            }
            
            // 距離の近い順に並べる
            playerData.Sort((a, b) => {
                // Sorts by ascending distance, so the nearest player comes first.
                if (a.distance > b.distance) return 1;
                if (a.distance < b.distance) return -1;
                else return 0;
            });

            for (int i = 0; i < playerData.Count; i++)
            {
                // SetPlayerRank takes no index, so call order alone fixes the ranking.
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(playerData[i].playerNo);
            }
            
            // ゲームクリアの効果を得る
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    // エディタ上では、球体を円にする
    void OnDrawGizmos()
    {
        for (int i = 0; i < playerData.Count; i++)
        {
            // Players 0 to 3 get fixed colours; any other number keeps the colour set last.
            switch (playerData[i].playerNo)
            {
                case 0: Gizmos.color = Color.green;    break;
                case 1: Gizmos.color = Color.red;      break;
                case 2: Gizmos.color = Color.blue;     break;
                case 3: Gizmos.color = Color.yellow;   break;
            }
            // ワイヤーフレームの球を表示（位置、大きさ）
            Gizmos.DrawWireSphere(transform.position, playerData[i].distance);
        }
    }
}
