/*
 * Builds and streams the course. Start loads the StageGroup_N prefabs, and CreateStage lays out
 * the first three stages and spawns the eraser. CreateNextStage takes the eraser position and adds
 * one stage each time the eraser passes the end of the current one. Stages live in a five-slot
 * window: slot 2 is the stage being crossed, new stages fill slot 4, and the oldest is destroyed
 * from slot 0. Each new stage is placed so its start anchor meets the previous stage's end anchor.
 * GetGoalStage returns the furthest stage held.
 */
using UnityEngine;

/// <summary>
/// ステージの管理
/// </summary>
public class GoEraserStageManager : MonoBehaviour
{
    /// <summary>
    /// イージーステージのオブジェクト数
    /// </summary>
    const int STAGE_OBJECT_EASY_MAX = 5;

    /// <summary>
    /// ノーマルステージのオブジェクト数
    /// </summary>
    const int STAGE_OBJECT_NORMAL_MAX = 11;

    /// <summary>
    /// ハードステージのオブジェクト数
    /// </summary>
    const int STAGE_OBJECT_HARD_MAX = 13;
    
    /// <summary>
    /// ステージ間オブジェクト数
    /// </summary>
    const int BETWEEN_STAGE_OBJECT_MAX = 4;

    /// <summary>
    /// ランダム発生ステージのオブジェクト数
    /// </summary>
    const int RANDOM_STAGE_OBJECT_MAX = 3;

    /// <summary>
    /// ステージ生成間隔
    /// </summary>
    const float STAGE_CREATE_INTERVAL = 0.0f;

    /// <summary>
    /// 消しゴムのオブジェクト
    /// </summary>
    EraserKunScript eraserObj;

    /// <summary>
    /// ステージのプレハブのオブジェクト
    /// </summary>
    GoEraserStageObject[] stagePrefab;

    /// <summary>
    /// ステージ間のプレハブのオブジェクト
    /// </summary>
    GoEraserStageObject[] mBetweenStagePref;

    /// <summary>
    /// ランダムステージのプレハブのオブジェクト
    /// </summary>
    GoEraserStageObject[] mRandomStagePref;

    /// <summary>
    /// ステージ間オブジェクト数
    /// </summary>
    int mBetWeenStageCnt;

    /// <summary>
    /// ステージ間生成Ｎｏ
    /// </summary>
    int mCreateBetweenStageNo;

    /// <summary>
    /// ランダム発生ステージ生成Ｎｏ
    /// </summary>
    int mCreateRandomStageNo;

    /// <summary>
    /// プレイモード
    /// </summary>
    int playModeNo;

    /// <summary>
    /// ステージがランダム生成中
    /// </summary>
	bool mStageRandomFlg;

    /// <summary>
    /// 無限ステージでの生成位置Ｎｏ
    /// </summary>
    int mEndlessStageCreatePosNo = 0;

    /// <summary>
    /// 無限ステージでの役割Ｎｏ
    /// </summary>
	int mEndlessStageCreatePosNoRole = 0;

    /// <summary>
    /// 生成したオブジェクト
    /// </summary>
    MainObjectBase[] mCreateObject;

    /// <summary>
    /// When set, prefabs come from debugStagePrefab by index. The first three fall back to
    /// stagePrefab[0], and later stages stop once the debug list runs out.
    /// </summary>
    [Header("デバッグモード")]
    [SerializeField]
    bool isDebug;

    [Header("デバッグステージプレハブ")]
    [SerializeField]
    GoEraserStageObject[] debugStagePrefab;

    /// <summary>
    /// ステージ数
    /// </summary>
    [SerializeField]
    [Header("ステージ数")]
    private int STAGE_PREFAB_NUM = 1;

    /// <summary>
    /// ステージの長さ
    /// </summary>
    public readonly int STAGE_DISTANCE_NUM = 2000;
    
    /// <summary>
    /// 生成済みのステージ
    /// </summary>
    GoEraserStageObject[] mStageObject = new GoEraserStageObject[5];


    /// <summary>
    /// プレイヤーの数
    /// </summary>
    private int mPlayerNum = 1;

    /// <summary>
    /// 作ったステージ Ｎｏ
    /// </summary>
    private int mCreateStageNo = 2;

    /// <summary>
    /// ステージグループの固定数
    /// </summary>
    private readonly int[] mStageGroupFixedNum = new[] {
        STAGE_OBJECT_EASY_MAX,
        STAGE_OBJECT_NORMAL_MAX,
        STAGE_OBJECT_HARD_MAX
    };

    /// <summary>
    /// ステージ難易度名
    /// </summary>
    private readonly string[] mStageDifficultName = new[] {
        "Easy",
        "Normal",
        "Hard"
    };

    /// <summary>
    /// 無限ステージ生成フラグ
    /// </summary>
    bool[] mEndlessStageCreateFlg = new bool[5];

    #region 生成

    /// <summary>
    /// Loads StageGroup_0 up to StageGroup_(STAGE_PREFAB_NUM - 1) from Resources, each needing a
    /// GoEraserStageObject. CreateStage relies on this having run first.
    /// </summary>
    void Start()
    {
        stagePrefab = new GoEraserStageObject[STAGE_PREFAB_NUM];
        for (int i = 0; i < STAGE_PREFAB_NUM; i++)
        {
            GameObject gmObj_ = Resources.Load("StageGroup_" + i) as GameObject;
            stagePrefab[i] = gmObj_.GetComponent<GoEraserStageObject>();
        }
    }

	/// <summary>
	/// ステージ生成
	/// </summary>
	public void CreateStage()
    {
        CreateFirstStage();

        // 消しゴム君生成
        eraserObj = (Instantiate(Resources.Load("Keshigomu-kun"), Vector3.zero, Quaternion.identity) as GameObject).
            GetComponent<EraserKunScript>();
        // Once the stages exist, the eraser is parented to this object at local (0, -1.8, 0) and
        // handed to the player manager.
        eraserObj.transform.parent = this.transform;
        eraserObj.transform.localPosition = new Vector3(0, -1.8f, 0f);
        SingletonCustom<GoEraserPlayerManager>.Instance.SetEraser(eraserObj);

        // 現在の行先距離の初期化
        SingletonCustom<GoEraserPlayerManager>.Instance.SetNowDistance(0);
    }

    /// <summary>
    /// 最初のステージの生成
    /// </summary>
    private void CreateFirstStage()
    {
        // Debug mode still reads stagePrefab[0] as a fallback, and each of the three first slots
        // checks the debug list length separately.
        if (isDebug)
        {
            // デバッグステージがあるなら
            GoEraserStageObject prefab = stagePrefab[0];
            if (debugStagePrefab.Length >= 1)
            {
                prefab = debugStagePrefab[0];
            }

            GameObject stage = Instantiate(prefab.gameObject) as GameObject;
            stage.gameObject.transform.parent = this.gameObject.transform;
            // The first stage takes slot 2 at local (0, -2.2, 0). Slots 0 and 1 stay empty until
            // CreateNextStage shifts stages into them.
            mStageObject[2] = stage.GetComponent<GoEraserStageObject>();
            mStageObject[2].SetStageNo(0);
            stage.gameObject.transform.localPosition = new Vector3(0, -2.2f, 0);
            mStageObject[2].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);

            // デバッグステージがあるなら
            if (debugStagePrefab.Length >= 2)
            {
                prefab = debugStagePrefab[1];
            }
            else
            {
                prefab = stagePrefab[0];
            }
            GameObject stage2 = Instantiate(prefab.gameObject) as GameObject;
            stage2.transform.parent = this.gameObject.transform;
            mStageObject[3] = stage2.GetComponent<GoEraserStageObject>();
            mStageObject[3].SetStageNo(1);
            // mCalcFloat is the offset from the new stage's pivot to its start anchor, measured
            // right after instantiation. Adding it to the previous end anchor makes the start
            // anchor land on that end. For example, pivot z 0 and start anchor z -5 give 5, so
            // with the previous end at 40 the pivot goes to 45.
            CalcManager.mCalcFloat = stage2.transform.position.z - mStageObject[3].GetStartAnchor().position.z;
            stage2.transform.localPosition = new Vector3(0, -2.2f, mStageObject[2].GetEndAnchor().localPosition.z + CalcManager.mCalcFloat);
            mStageObject[3].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);

            // デバッグステージがあるなら
            if (debugStagePrefab.Length >= 3)
            {
                prefab = debugStagePrefab[2];
            }
            else
            {
                prefab = stagePrefab[0];
            }
            GameObject stage3 = Instantiate(prefab.gameObject) as GameObject;
            stage3.transform.parent = this.gameObject.transform;
            mStageObject[4] = stage3.GetComponent<GoEraserStageObject>();
            mStageObject[4].SetStageNo(2);
            CalcManager.mCalcFloat = stage3.transform.position.z - mStageObject[4].GetStartAnchor().position.z;
            stage3.transform.position = new Vector3(mStageObject[3].transform.position.x, mStageObject[3].transform.position.y, mStageObject[3].GetEndAnchor().position.z + CalcManager.mCalcFloat);
            mStageObject[4].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);
        }
        else
        {
            // Outside debug mode StageGroup_0 to StageGroup_2 fill slots 2 to 4, so
            // STAGE_PREFAB_NUM must be at least 3 for stagePrefab[1] and [2] to exist.
            GameObject stage = Instantiate(stagePrefab[0].gameObject) as GameObject;
            stage.gameObject.transform.parent = this.gameObject.transform;
            mStageObject[2] = stage.GetComponent<GoEraserStageObject>();
            mStageObject[2].SetStageNo(0);
            stage.gameObject.transform.localPosition = new Vector3(0, -2.2f, 0);
            mStageObject[2].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);

            GameObject stage2 = Instantiate(stagePrefab[1].gameObject) as GameObject;
            stage2.transform.parent = this.gameObject.transform;
            mStageObject[3] = stage2.GetComponent<GoEraserStageObject>();
            mStageObject[3].SetStageNo(1);
            CalcManager.mCalcFloat = stage2.transform.position.z - mStageObject[3].GetStartAnchor().position.z;
            stage2.transform.localPosition = new Vector3(0, -2.2f, mStageObject[2].GetEndAnchor().localPosition.z + CalcManager.mCalcFloat);
            mStageObject[3].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);

            GameObject stage3 = Instantiate(stagePrefab[2].gameObject) as GameObject;
            stage3.transform.parent = this.gameObject.transform;
            mStageObject[4] = stage3.GetComponent<GoEraserStageObject>();
            mStageObject[4].SetStageNo(2);
            CalcManager.mCalcFloat = stage3.transform.position.z - mStageObject[4].GetStartAnchor().position.z;
            stage3.transform.position = new Vector3(mStageObject[3].transform.position.x, mStageObject[3].transform.position.y, mStageObject[3].GetEndAnchor().position.z + CalcManager.mCalcFloat);
            mStageObject[4].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);
        }

    }

	/// <summary>
	/// ステージ生成
	/// </summary>
	public void CreateNextStage(Vector3 _eraserPos)
    {
        // Nothing happens until slot 2 is filled, which CreateFirstStage does.
        if (mStageObject[2] != null)
        {
            // 消しゴム君のポジションが3番目のステージの終点位置より大きかったら
            if (_eraserPos.z > mStageObject[2].GetEndAnchor().position.z)
            {
                // 最大個数分作られていなかったら
                if (mCreateStageNo < STAGE_PREFAB_NUM - 1)
                {
                    // １番目のステージが作られていたら削除
                    if (mStageObject[0] != null)
                    {
                        // The oldest stage is destroyed before the shift. On the first two
                        // advances slot 0 is still empty, so nothing is destroyed.
                        Destroy(mStageObject[0].gameObject);
                    }

                    // 作られているステージをひとつずらす
                    for (int i = 0; i < mStageObject.Length - 1; i++)
                    {
                        // Each slot takes the next one unless that one is null, so slot 4 briefly
                        // duplicates slot 3 until it is overwritten. Starting from [-, -, A, B,
                        // C], the first advance gives [-, A, B, C, D] and the second [A, B, C, D,
                        // E].
                        if (mStageObject[i + 1] != null)
                        {
                            mStageObject[i] = mStageObject[i + 1];
                        }
                    }

                    // mCreateStageNo starts at 2 to cover the three first stages, so the first
                    // advance loads index 3. With 6 prefabs, indices 3, 4 and 5 are added, after
                    // which the check above stops further stages.
                    mCreateStageNo++;

                    GoEraserStageObject prefab = stagePrefab[mCreateStageNo];

                    if (isDebug)
                    {
                        // A debug list shorter than the index returns here with no new stage,
                        // after the slots have already shifted and the counter has advanced.
                        if (debugStagePrefab.Length > mCreateStageNo)
                        {
                            prefab = debugStagePrefab[mCreateStageNo];
                        }
                        else
                        {
                            return;
                        }
                    }

                    GameObject stage3 = Instantiate(prefab.gameObject) as GameObject;
                    stage3.transform.parent = this.gameObject.transform;
                    mStageObject[4] = stage3.GetComponent<GoEraserStageObject>();
                    // Uses the same anchor alignment as CreateFirstStage, measured against the
                    // stage now in slot 3.
                    CalcManager.mCalcFloat = stage3.transform.position.z - mStageObject[4].GetStartAnchor().position.z;
                    stage3.transform.position = new Vector3(mStageObject[3].transform.position.x, mStageObject[3].transform.position.y, mStageObject[3].GetEndAnchor().position.z + CalcManager.mCalcFloat);
                    // The type is chosen from the clone's name, which Instantiate derives from the
                    // prefab name, so renaming prefabs changes which branch runs.
                    if (stage3.gameObject.name.StartsWith("StageGroup"))
                    {
                        mStageObject[4].SetStageNo(mCreateStageNo);
                        mStageObject[4].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);
                    }
                    else if (stage3.gameObject.name.StartsWith("BetWeenStage"))
                    {
                        // A between stage is numbered one below mCreateBetweenStageNo, wrapping to
                        // BETWEEN_STAGE_OBJECT_MAX - 1. For example, 0 gives -1, which becomes 3.
                        CalcManager.mCalcInt = mCreateBetweenStageNo - 1;
                        if (CalcManager.mCalcInt < 0)
                        {
                            CalcManager.mCalcInt = BETWEEN_STAGE_OBJECT_MAX - 1;
                        }
                        mStageObject[4].SetStageNo(CalcManager.mCalcInt);
                        mStageObject[4].SetStageType(GoEraserStageObject.STAGE_TYPE.BETWEEN);
                    }
                    else
                    {
                        // 例外だけどステージナンバーが正しくない事があるので、高い番号を登録する
                        mStageObject[4].SetStageNo(mCreateStageNo);
                        mStageObject[4].SetStageType(GoEraserStageObject.STAGE_TYPE.NORMAL);
                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// ゴールステージの取得 にじの消しゴム君座標からだとリザルトをすり抜ける場合があり状況にそぐわないため
    /// ステージナンバーが大きいステージを取得する 直前の処理でゴールしたかチェックしているのであり得ないはずではあるのだが
    /// </summary>
    /// <returns>ゴールのステージ</returns>
    public GoEraserStageObject GetGoalStage()
    {
        // ステージが無くなるまで繰り返す
        for (int i = mStageObject.Length - 1; i >= 0; i--)
        {
            // Scanning from slot 4 downward returns the furthest stage held. If every slot is
            // empty, the final return yields slot 0, which is null.
            if (mStageObject[i] != null)
            {
                return mStageObject[i];
            }
        }

        // どこもnullだったら
        return mStageObject[0];
    }

}
