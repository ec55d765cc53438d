/*
 * Each frame until the game ends, tests a sphere of radius charaScaffoldSize for overlap with
 * anything outside the Field and Object layers. With no overlap, the character falls under physics
 * and its mover is disabled. With an overlap, the character is held kinematic and the mover runs.
 * The stage clears once the character comes within targetCircleSize of the goal point.
 */
using UnityEngine;

/// <summary>
/// 【キャラクターの足場を作成する：ステージ】
/// </summary>
public class Stage_CreateRoadForChara : MonoBehaviour {

    /* 変数 */
    [Header("キャラクター")]
    [SerializeField]
    Challenge_Object    chara;              // キャラへの参照(プレハブから読み取りたい為に有効化に)

    [SerializeField]
    [Header("キャラ足場サイズ")]
    float               charaScaffoldSize;  // キャラ場サイズ

    [Header("移動クラス")]
    [SerializeField]
    Challenge_ObjMove   objMove;            // 移動クラス
    
    /// <summary>
    /// An offset from this stage's position, not a world position.
    /// </summary>
    [Header("目標座標")]
    [SerializeField]
    Vector3             targetPos;          // 目標座標

    /// <summary>
    /// Example: a stage at (0,0,0) with targetPos (3,0,0) and size 0.5 clears once the character is
    /// within 0.5 of (3,0,0).
    /// </summary>
    [Header("目標地点サイズ")]
    [SerializeField]
    float               targetCircleSize;   // 目標地点サイズ

    Vector3             defPos;
    
    /* メソッド */
	
	void Start () {
        defPos = chara.transform.localPosition;
    }

    void Update () {
        // ゲーム終了後なら何もしない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }

        if (chara != null)
        {
            // 落ちているなら何もしない
            if (chara.IsFall()) { return; }

            // Y座標に調整
            CalcManager.mCalcVector3 = chara.transform.position;
            // Lowering the centre by the radius makes the sphere's top touch the character's
            // position, so it samples just beneath it. The mask ~(Field | Object) means these two
            // layers never count as support.
            CalcManager.mCalcVector3.y -= charaScaffoldSize;

            // 足場レイヤー以外のオブジェクトが接触してないなら物理を有効にする
            if (!Physics.CheckSphere(CalcManager.mCalcVector3, charaScaffoldSize, ~(1 << LayerMask.NameToLayer("Field") | 1 << LayerMask.NameToLayer("Object"))))
            {
                chara.rigidbody.isKinematic = false;
                chara.rigidbody.useGravity = true;

                // 移動クラス停止
                objMove.enabled = false;
            }
            else
            {
                // 着地しているなら物理を止める
                chara.rigidbody.isKinematic = true;
                chara.rigidbody.useGravity = false;

                // 移動クラス本動作
                objMove.enabled = true;
            }

            // 目標座標に達しているなら
            if (CalcManager.Length(transform.position + targetPos, chara.transform.position) <= targetCircleSize)
            {
                // クリア
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
    }

    // シーン上に書かれるもの
    void OnDrawGizmos()
    {
        if (chara != null)
        {
            // 足場を作成する
            CalcManager.mCalcVector3 = chara.transform.position;
            CalcManager.mCalcVector3.y -= charaScaffoldSize;
            // Draws the same support sphere that Update tests.
            Gizmos.DrawWireSphere(CalcManager.mCalcVector3, charaScaffoldSize);
        }

        // 目標地点を作成する
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + targetPos, targetCircleSize);
    }
}
