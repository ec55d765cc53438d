/*
 * Runs once every player has stopped and no stock remains. It checks that all erasers sit within a
 * circle of radius checkSize around the stage, and that only field-tagged colliders lie under the
 * circle's edge. It then sets either the once-failed flag or game clear. The first failing test
 * sets the flag and returns, and the guard at the top of Update stops any further checks.
 */
using UnityEngine;

/// <summary>
/// 【円乗る：ステージ】
/// </summary>
public class Stage_CircleJustRide : MonoBehaviour {
    
    /* 変数 */
    Vector3         targetDir;          // 向かって欲しい方向
    RaycastHit      checkData;          // 計測するデータ
    float           checkDistance = 2.0f;    // レイの長さ

    [Header("計測サイズ(横幅)")]
    [SerializeField]
    float           checkSize = 1.0f;       // 円のサイズ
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
            // 失敗しているプレイヤーの計測
            for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
            {
                // 自分がいる地点と原点の距離が設定の値より大きいなら
                CalcManager.mCalcVector3 = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position;
                // Flattening y to the stage height makes this a horizontal distance. Example: an
                // eraser offset (0.6, 2, 0.9) gives about 1.08, which is outside a checkSize of
                // 1.0.
                CalcManager.mCalcVector3.y = transform.position.y;
                if (CalcManager.Length(CalcManager.mCalcVector3, transform.position) > checkSize)
                {
                    // 失敗にする
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);

                    Debug.Log("No." + i + "が円外");

                    return;
                }
            }

            // 初期の座標
            CalcManager.mCalcVector3 = Vector3.forward * checkSize;

            // The sweep starts checkSize forward of the centre and turns the offset by 1.0f about
            // Y for 360 steps, casting down from each point. Each ray's length is the stage's
            // local y. Rays that hit nothing do not fail the check.
            for (int i = 0; i < 360; i ++)
            {
                // 判定がヒットしたなら
                if (Physics.Raycast(transform.position + CalcManager.mCalcVector3, Vector3.down, out checkData, transform.localPosition.y))
                {
                    // Logs each hit collider's name for debugging only.
                    Debug.Log(checkData.collider.name + string.Empty);

                    // ヒットした場所がフィールド以外なら
                    if (checkData.collider.tag != Challenge_Data.TAG_FIELD)
                    {
                        Debug.Log(checkData.collider.name + "がはみ出ている");

                        SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);

                        return;
                    }
                }

                // 少しずつ回す
                CalcManager.mCalcVector3 = CalcManager.PosRotation2D(CalcManager.mCalcVector3, 
                CalcManager.mVector3Zero, 1.0f, CalcManager.AXIS.Y);
            }

            // ゲームクリアの効果を得る
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    // エディタ上では、球体を円にする
    void OnDrawGizmos()
    {
        // ワイヤーフレームの球を表示（位置、大きさ）
        Gizmos.DrawWireSphere(transform.position, checkSize);
    }
}
