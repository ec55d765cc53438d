/*
 * Singleton that builds the selected mini game stage and answers questions about it. CreateStage
 * instantiates the prefab for the selected mini game number as a child of this object and starts
 * its clear check. It then spawns the player eraser at the stage's mPlayerAnchor and hands it to
 * MiniGame_PlayerManager. The clear and failed flags are written by stage code and read by other
 * callers. The remaining accessors forward to mStage, so CreateStage must run before any of them.
 */
using UnityEngine;

public class MiniGame_MiniGameManager : SingletonCustom<MiniGame_MiniGameManager>
{
    // シーンによって生成していいミニゲームオブジェクトのプレハブ
    public MiniGame_MiniGame[] mStagePref;
    private MiniGame_MiniGame mStage;
    private int mSelectNo;

    // ミニゲーム用プレイヤー
    public MiniGame_Player[] mPlayerPref;

    /// <summary>
    /// Nothing in this class resets it; it keeps its value until SetGameClear(false) is called.
    /// </summary>
    private bool mGameClearFlg;         // ゲームのクリアフラグ.
    private bool mGameFailedFlg;        // ゲームの失敗フラグ


    //------------------------------   結果オブジェクトのアンカー --------------------------//
    [SerializeField]
    private Transform mResultAnchor;

	//===============================　ステージ生成　==============================//
    public void CreateStage()
    {
        // The same selection number indexes mStagePref here and MiniGame_Data in GetPlayerUserNo,
        // so the prefab array must follow the data table's order.
        mSelectNo           = Scene_MiniGame.GetSelectMiniGameNo();

        mStage              = ( MiniGame_MiniGame )Instantiate( mStagePref[mSelectNo], transform.position, mStagePref[mSelectNo].transform.rotation );
        mStage.transform.parent = transform;

        mStage.STATE_CLEAR_CHECK();

        // The eraser prefab index comes from the data table's mUseEraserNo for this mini game; a
        // data value of 2 spawns mPlayerPref[2].
        SingletonCustom<MiniGame_PlayerManager>.Instance.SetEraser( (MiniGame_Player)Instantiate( mPlayerPref[GetPlayerUserNo()], mStage.mPlayerAnchor.transform.position, mPlayerPref[GetPlayerUserNo()].transform.rotation ) );
    }

    //===============================　クリアフラグ取得　==============================//
    public bool IsGameClear()
    {
        return mGameClearFlg;
    }

    //===============================　失敗フラグ取得　==============================//
    public bool IsGameFailed()
    {
        return mGameFailedFlg;
    }
	
    //===============================　クリアフラグセット　==============================//
    public void SetGameClear( bool _flg )
    {
        mGameClearFlg = _flg;
    }

    //===============================　失敗フラグセット　==============================//
    public void SetGameFailed( bool _flg )
    {
        mGameFailedFlg = _flg;
    }

    //　mObject全ての速度が0かチェック
    public bool IsAllStop()
    {
        return mStage.IsAllStop();
    }

    //　PLAYER_RESET_POS変数取得
    public bool IsPlayerResetPos()
    {
        return mStage.PLAYER_RESET_POS;
    }
	
    // プレイヤーユーザーナンバーの取得
    public int GetPlayerUserNo( int _no = -1 )
    {
        // -1 means the current selection; any other value reads that mini game's entry instead.
        if( _no == -1 )
            _no = Scene_MiniGame.GetSelectMiniGameNo();

        return MiniGame_Data.mMiniGameData[_no].mUseEraserNo;
    }

    // プレイヤーの使用対象かを取得
    public bool IsPlayerStayFlg()
    {
        return mStage.IsPlayerStay();
    }

    // プレイヤーに Rigidbody を追加するかを取得
    public bool IsPlayerStayAddRigidbody()
    {
        return mStage.PLAYER_STAY_ADD_RIGIDBODY;
    }

    // それぞれのミニゲームの処理が終了したかを取得
    public bool IsDefenseMiniGameFinish()
    {
        return mStage.IsDefenseMiniGameFinish();
    }

    //===============================　ミニゲーム結果表示　===============================//
    public void OpenMiniGameResult()
    {
        mStage.OpenMiniGameResult( mResultAnchor.position );
    }
    
    // クリアの結果を取得する
    public int GetResultNum()
    {
        return mStage.GetResultNum();
    }

    public MiniGame_MiniGame GetMiniGame()
    {
        return mStage;
    }
}
