/*
 * Describes one course section placed at run time. It exposes start and end anchors so that
 * sections can be joined end to start, and setters record its number and type. A section holding a
 * clear camera anchor sends that anchor's world position to GoEraserPlayerManager once, in Start.
 */
using UnityEngine;

/// <summary>
/// コースの区間 (StageGroup_i / BetWeenStage) につけるクラス。始点と終点のアンカーで区間をつなぐ
/// </summary>
public class GoEraserStageObject : MonoBehaviour
{
    /// <summary>
    /// 区間の種類 (NORMAL:ステージ BETWEEN:ステージ間)
    /// </summary>
    public enum STAGE_TYPE
    {
        NORMAL,
        BETWEEN,
    }

    [SerializeField]
    [Header("始点アンカー")]
    Transform startAnchor;

    [SerializeField]
    [Header("終点アンカー")]
    Transform endAnchor;

    /// <summary>
    /// ゴール時のカメラ位置 (ゴールのある区間だけ)
    /// </summary>
    [SerializeField]
    [Header("ゴール時のカメラ位置")]
    Transform clearCameraAnchor;

    int mStageNo;

    STAGE_TYPE mStageType = STAGE_TYPE.NORMAL;

    void Start()
    {
        // 区間は生成後に並べられるので、ここで位置が決まっている
        if (clearCameraAnchor != null)
        {
            SingletonCustom<GoEraserPlayerManager>.Instance.SetClearCameraPos(clearCameraAnchor.position);
        }
    }

    public void SetStageNo(int _no)
    {
        mStageNo = _no;
    }

    public void SetStageType(STAGE_TYPE _type)
    {
        mStageType = _type;
    }

    public Transform GetStartAnchor()
    {
        return startAnchor;
    }

    public Transform GetEndAnchor()
    {
        return endAnchor;
    }
}
