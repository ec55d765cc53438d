/*
 * Runs a whack-a-mole round: each dinosaur repeatedly waits a random interval, moves to a random x
 * slot, travels along -z for a random distance and comes back. A dinosaur reported as hit and not
 * yet checked counts once toward mClearNum, shakes its anchor and is sent straight back. The stage
 * clears when the count reaches CLEAR_NEED_NUM. dinosaurData is parallel to dinosaurlist, and
 * shakeAnchor needs at least as many entries.
 */
using UnityEngine;

/// <summary>
/// 【モグラ叩き：ステージ】
/// </summary>
public class Stage_WhackMole : MonoBehaviour {
    // 恐竜のデータ内容
    public struct DinosaurData
    {
        public float interval;      // 遅延時間
        public float speed;         // 移動速度
        public float distance;      // 移動距離
        public bool isMove;         // 移動してよいか
        public bool isReturn;       // 元の地点に戻る移行
    }

    /* 変数 */
    [Header("クリア必要数")]
    [SerializeField]
    float   CLEAR_NEED_NUM;     // クリアに必要なスコア
    /// <summary>
    /// Counts hits over the whole round and is never reset.
    /// </summary>
    int     mClearNum;          // 叩いた回数
    [SerializeField]
    [Header("恐竜達")]
    WhackMole_Dinosaur[]    dinosaurlist;    // 恐竜達
    DinosaurData[]          dinosaurData;    // 恐竜達のデータ

    [Header("振動アンカー")]
    [SerializeField]
    GameObject[]    shakeAnchor;    // 振動アンカー

    [Header("移動開始インターバル")]
    [SerializeField]
    Vector2     SEED_INTERVAL;    // 移動開始インターバルの範囲

    [Header("移動速度")]
    [SerializeField]
    Vector2     SEED_SPEED;     // 移動速度の範囲

    [Header("移動距離")]
    [SerializeField]
    Vector2     SEED_DISTANCE;   // 移動距離の範囲

    [Header("開始座標距離範囲")]
    [SerializeField]
    float       SEED_POSX_RANGE;    // 開始座標距離

    /* メソッド */
	
	void Start () {
        // 恐竜の数だけ、データを用意する
        dinosaurData = new DinosaurData[dinosaurlist.Length];

        // Random.Range with float bounds picks from the inclusive range. Example: SEED_SPEED (1,
        // 3) gives a speed between 1 and 3.
        for (int i = 0; i < dinosaurData.Length; i++)
        {
            // 遅延時間・移動速度・移動距離をランダムシード値
            dinosaurData[i].interval = Random.Range(SEED_INTERVAL.x, SEED_INTERVAL.y);
            dinosaurData[i].speed = Random.Range(SEED_SPEED.x, SEED_SPEED.y);
            dinosaurData[i].distance = Random.Range(SEED_DISTANCE.x, SEED_DISTANCE.y);

            // 動いていない状態にする
            dinosaurData[i].isMove = false;
        }
    }

    void Update () {
        // A hit counts only while isCheck is false, so one collision counts once per cycle.
        // Setting isReturn makes a dinosaur that is moving out turn back at once.
        for (int i = 0; i < dinosaurData.Length; i++)
        {
            // 当たっていて、まだ振動してないなら
            if (dinosaurlist[i].IsHit() && !dinosaurlist[i].IsCheck())
            {
                // 叩いた回数を加算
                mClearNum++;

                // 特定の恐竜を元の位置に戻す処理を何回も行わないために
                dinosaurData[i].isReturn = true;

                // 振動させる
                iTween.ShakePosition(shakeAnchor[i], iTween.Hash(
                    iTween.PARAM_LIST.X,        0.1f, 
                    iTween.PARAM_LIST.Z,        0.1f, 
                    iTween.PARAM_LIST.TIME,     1.0f,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInExpo));

                // チェックした事にする
                dinosaurlist[i].SetIsCheck(true);

                // スコアが規定数に達しているなら、クリア状態にする
                if(mClearNum >= CLEAR_NEED_NUM)
                {
                    // The int count is compared against a float. Example: a CLEAR_NEED_NUM of 5.0
                    // clears on the fifth hit.
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                }
            }

            // 移動する権利がないなら
            if (!dinosaurData[i].isMove)
            {
                // 遅延時間が０になったら
                if (dinosaurData[i].interval <= 0.0f)
                {
                    // 乱数の値を改めて再取得
                    dinosaurData[i].interval = Random.Range(SEED_INTERVAL.x, SEED_INTERVAL.y);
                    dinosaurData[i].speed = Random.Range(SEED_SPEED.x, SEED_SPEED.y);
                    dinosaurData[i].distance = Random.Range(SEED_DISTANCE.x, SEED_DISTANCE.y);

                    // 動かす準備をさせる
                    dinosaurData[i].isMove = true;
                    // A new cycle always starts moving outward.
                    dinosaurData[i].isReturn = false;

                    // チェックに関する変数を元の位置に戻す
                    dinosaurlist[i].ResetHitData();     // 当たった感知変数
                    // The hit and check flags are cleared only here, at the start of a new cycle.
                    dinosaurlist[i].SetIsCheck(false);  // チェックに関する変数

                    // 移動する座標を設定。プレイヤーに当たらない位置を設定
                    while (true)
                    {
                        // 新しい座標を求める
                        CalcManager.mCalcFloat = Random.Range(-SEED_POSX_RANGE, SEED_POSX_RANGE);

                        // 新しく設定した座標が他の要素が座標より近づいていないなら
                        if (!CheckOverlapPos(dinosaurlist[i].gameObject, CalcManager.mCalcFloat))
                        {
                            // プレイヤーとの距離
                            Vector3 calcPlayerPos = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position;
                            // The loop retries until an offset lies more than 0.6 from every other
                            // dinosaur's local x and more than 0.6 from the eraser's x. It ends
                            // only once such an offset is found, so SEED_POSX_RANGE must leave
                            // room for one.
                            if (Mathf.Abs(calcPlayerPos.x - (transform.position.x + CalcManager.mCalcFloat)) > 0.6f)
                            {
                                // ループを抜ける
                                break;
                            }
                        }
                    }
                    // The chosen offset becomes the dinosaur's local x.
                    dinosaurlist[i].transform.SetLocalPositionX(CalcManager.mCalcFloat);
                }
                else
                {
                    // The wait is counted down in seconds at any frame rate. Example: an interval
                    // of 2.0 lasts about 2 seconds.
                    dinosaurData[i].interval -= Time.deltaTime;
                }
            }
            else
            {
                // 移動元に戻るかどうか
                if (!dinosaurData[i].isReturn)
                {
                    // Z座標に加算
                    dinosaurlist[i].transform.AddLocalPositionZ(-(dinosaurData[i].speed) * Time.deltaTime);
                    

                    // 初期地点からの距離を計算
                    Vector3 calcPos = transform.position;
                    // The dinosaur turns back once the z gap between it and the stage reaches
                    // distance. Example: speed 2 and distance 1 take about 0.5 seconds each way.
                    if (Mathf.Abs(calcPos.z - dinosaurlist[i].transform.position.z) >= dinosaurData[i].distance)
                    {
                        // 元の地点に戻す
                        dinosaurData[i].isReturn = true;
                    }
                }
                else
                {
                    // Z座標に加算
                    dinosaurlist[i].transform.AddLocalPositionZ(dinosaurData[i].speed * Time.deltaTime);

                    // 初期地点に戻っているなら
                    Vector3 calcPos = dinosaurlist[i].transform.position;
                    // Once the dinosaur is back at or past the stage's z, it stops, and its next
                    // interval starts counting.
                    if (calcPos.z >= transform.position.z)
                    {
                        // 動く権利を奪う
                        dinosaurData[i].isMove = false;
                    }
                }
            }
        }
    }

    // X座標が近づいているかどうかを確認(ターゲットのオブジェクト, 代入するX座標)
    bool CheckOverlapPos(GameObject _obj, float _localPosX)
    {
        for (int i = 0; i < dinosaurlist.Length; i++)
        {
            // Skips the dinosaur being placed, so its own current x never blocks it.
            if (dinosaurlist[i].gameObject != _obj)
            {
                if (Mathf.Abs(dinosaurlist[i].transform.localPosition.x - _localPosX) <= 0.6f)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
