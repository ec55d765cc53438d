/*
 * Records that a player-tagged object has collided with this dinosaur, and lets the stage read and
 * reset that flag and a separate checked flag.
 */
using UnityEngine;

/// <summary>
/// 【モグラ叩き：恐竜】
/// </summary>
public class WhackMole_Dinosaur : MonoBehaviour {
    
    /* 変数 */
    bool isHit;
    bool isCheck;            // 当たったことを記録したかどうか
    
    /* メソッド */
    
	void Start () {
        
	}

    void Update () {
    }

    void OnCollisionEnter(Collision col)
    {
        // 消しゴムに当たったなら
        if (Challenge_Data.CheckTagPlayer(col.gameObject))
        {
            Debug.Log("当たった");
            // Stays true until ResetHitData is called, so later contacts change nothing until
            // then.
            isHit = true;
        }
    }

    // 関数のゲッターとリセット
    public bool IsHit(){ return isHit; }
    public void ResetHitData(){ isHit = false; }
    
    // 振動判定用
    public void SetIsCheck(bool _isCheck) { isCheck = _isCheck; }
    public bool IsCheck(){ return isCheck; }
}
