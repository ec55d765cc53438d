/*
 * Stage component for one mini game: Init fills in the fall quota and allocates a screen-sized
 * texture, then STATE_CLEAR_CHECK reads the selected mini game's clear type from MiniGame_Data and
 * installs the matching State...EC method as the current state. Each clear check inspects mTarget
 * and mObject through IsDrop, IsStop, active flags or rotation. On success it calls
 * SetGameClear(true) on the MiniGame_MiniGameManager singleton, and most of them then clear the
 * state with SetState(null, true). Showing the result, capturing a screenshot and sharing are
 * separate UI entry points that use mResultObj and mScreenShotTex.
 */
using System.Collections;
using UnityEngine;

public class MiniGame_MiniGame : StateBaseClass //  ミニゲーム基底クラス.
{
    public GameObject mPlayerAnchor;                // プレイヤーアンカー.
    public MiniGame_Object[] mTarget;               // ターゲット用オブジェクト群.
    public MiniGame_Object[] mObject;               // ミニゲームに使用するターゲット以外のオブジェクト群.
    /// <summary>
    /// Per-axis angle band in degrees: a target counts as fallen when any axis from
    /// GetNegativeNumberRotation lies in [mFallRot, 360 - mFallRot]. For example, x = 60 accepts 60
    /// to 300 and rejects 30 or 330, which are close to upright.
    /// </summary>
    public Vector3 mFallRot;                        // 落ちてると判定する際の角度.

    /// <summary>
    /// Recounted from zero on each evaluation of StateFallMiniGameEC once everything has stopped,
    /// so it is never carried over between calls.
    /// </summary>
    private int mFallNum;                           // 落下数.
    /// <summary>
    /// -1 is a sentinel that Init replaces with mTarget.Length, so by default every target must
    /// count as fallen. With 5 targets and the field left at -1, the quota becomes 5.
    /// </summary>
    [SerializeField]
    private int QUOTA_FALL_NUM = -1;                // 達成に必要な落下数

    /// <summary>
    /// Read through MiniGame_MiniGameManager.IsPlayerResetPos; this class does not read it itself.
    /// </summary>
    public bool PLAYER_RESET_POS;                   // プレイヤーを落下後に元の位置に戻すかどうか.これをtrueにしたらミニゲームオブジェクトはすべて静止オブジェクトになる
    // ツイッター投稿画像用.
    private Texture2D mScreenShotTex;


    // プレイヤーの使用対象か
    [SerializeField]
    private bool PLAYER_STAY;

    // プレイヤーに Rigidbody を追加する
    public bool PLAYER_STAY_ADD_RIGIDBODY;

    // 角度チェック用バーション
    [SerializeField]
    private Vector3 mCheckRot;

    // 結果オブジェクト
    [SerializeField]
    private MiniGame_Result mResultObj;
    /// <summary>
    /// Set to -1 by the home-run check when the eraser drops, or when it stops short of
    /// mCheckAnchor. Otherwise it changes only through SetResultNum and is read through
    /// GetResultNum.
    /// </summary>
    private int mResultNum;

    // チェック用アンカー
    [SerializeField]
    private Transform mCheckAnchor;

    /// <summary>
    /// Must run before any clear check, because StateFallMiniGameEC compares against QUOTA_FALL_NUM
    /// and the screenshot coroutine passes mScreenShotTex to the capture.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Any inspector value other than -1 keeps a custom quota, such as 3 of 5 targets. A value
        // of 0 lets the fall check clear as soon as everything stops.
        if( QUOTA_FALL_NUM == -1 )
        {
            QUOTA_FALL_NUM = mTarget.Length;
        }

        // ツイート画像用テクスチャの生成
        mScreenShotTex  = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false );
    }

    // ステージクリアチェック用switch.
    public void STATE_CLEAR_CHECK()
    {
        // ステージの種類によって状態を変化
        switch( MiniGame_Data.mMiniGameData[Scene_MiniGame.GetSelectMiniGameNo()].mClearType )
        {
            // Each case installs one check method as the current state. A clear type that matches
            // no case leaves the state unchanged.
            case (int)MiniGame_Define.CLEAR_TYPE.HOME_RUN_ERASER:
                SetState( StateMiniGameECHomeRunEraser, true );
                break;
                
            case (int)MiniGame_Define.CLEAR_TYPE.DESTROY:
                SetState( StateDestroyMiniGameEC, true );
                break;

            case (int)MiniGame_Define.CLEAR_TYPE.FALL:
                SetState( StateFallMiniGameEC, true );
                break;

            case (int)MiniGame_Define.CLEAR_TYPE.FALL_OUT:
                SetState( StateFallOutMiniGameEC, true );
                break;

            case (int)MiniGame_Define.CLEAR_TYPE.GET_POINT:
                SetState( StateGetPointMiniGameEC, true );
                break;

            case (int)MiniGame_Define.CLEAR_TYPE.ROT:
                SetState( StateRotMiniGameEC, true );
                break;

            case (int)MiniGame_Define.CLEAR_TYPE.ALL_DELETE:
                SetState( StateAllDeleteMiniGameEC, true );
                break;

            default: break;
        }
    }

    //------------------------------     ステージのクリア条件によって状態を変更     ----------------------------------//

    private void StateMiniGameECHomeRunEraser()
    {
        // A dropped player eraser gives a result of -1. Neither this branch nor the next sets the
        // clear flag or leaves the state.
        if( SingletonCustom<MiniGame_PlayerManager>.Instance.GetMyEraser().IsDrop() )
        {
            mResultNum = -1;
        }

        // Second case for -1: the eraser has come to rest with its z still below mCheckAnchor's z.
        if( SingletonCustom<MiniGame_PlayerManager>.Instance.GetMyEraser().transform.position.z < mCheckAnchor.position.z &&
            SingletonCustom<MiniGame_PlayerManager>.Instance.GetMyEraser().IsStop() )
        {
            mResultNum = -1;
        }
    }


    // サッカーミニゲームでの処理.
    private void StateSoccerMiniGameEC()
    {
    }

    // 破壊ミニゲームの処理.
    private void StateDestroyMiniGameEC()
    {
        // 全てのターゲットオブジェクトが地面に落ちているかをチェック
        for( int i = 0; i < mTarget.Length; ++i )
        {
            // Any target that has not dropped ends this call early. With an empty mTarget the loop
            // is skipped and the stage clears at once.
            if( !mTarget[i].IsDrop() )
                return;
        }

        SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameClear( true );

        // Passing null removes this check as the current state, so the clear is raised once rather
        // than on every later call.
        SetState( null, true );
    }

    // 落とすミニゲームの処理.
    private void StateFallMiniGameEC()
    {
        // オブジェクトの速度が全て0かチェック
        if( !IsAllStop() )
            return;

        // Reset before recounting, because the method keeps returning early until IsAllStop passes
        // and can count again on later calls.
        mFallNum    = 0;

        // 全てのターゲットオブジェクトが地面に静止オブジェクトの数を数える
        for( int i = 0; i < mTarget.Length; ++i )
        {
            Debug.Log( "Rot = " + mTarget[i].transform.GetNegativeNumberRotation() );

            Debug.Log( "Check = " + mFallRot );

            // A target counts when any one axis is inside its tilted band. With mFallRot =
            // (60,60,60), rotation (90,0,0) counts because 60 <= 90 <= 300, while (10,0,350) does
            // not, since 350 exceeds 300 and 0 and 10 are below 60.
            if( ( mTarget[i].transform.GetNegativeNumberRotation().x >= mFallRot.x &&
                  mTarget[i].transform.GetNegativeNumberRotation().x <= 360.0f - mFallRot.x ) ||
                ( mTarget[i].transform.GetNegativeNumberRotation().y >= mFallRot.y && 
                  mTarget[i].transform.GetNegativeNumberRotation().y <= 360.0f - mFallRot.y ) || 
                ( mTarget[i].transform.GetNegativeNumberRotation().z >= mFallRot.z && 
                  mTarget[i].transform.GetNegativeNumberRotation().z <= 360.0f - mFallRot.z ) )
            {
                mFallNum += 1;

                Debug.Log( "mFallNum = " + mFallNum );
            }
        }

        // The comparison is >=, so fallen targets beyond the quota still clear. Below the quota
        // nothing changes, and the check runs again while the state stays set.
        if( mFallNum >= QUOTA_FALL_NUM )
        {
            SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameClear( true );

            SetState( null, true );
        }
    }

    // 拾わせるミニゲームの処理.
    public void StateGetPointMiniGameEC()
    {
    }


    // 落とさないミニゲームの処理.
    private void StateFallOutMiniGameEC()
    {
        // すべてのターゲットが静止＆アクティブかチェック
        if( IsTargetAllStop() && IsTargetAllActive() )
        {
            // Unlike the other checks, this one never clears its state. It sets the clear flag on
            // every call that sees all targets at rest and active.
            SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameClear( true );
        }
    }

    // 回転ミニゲームの処理.
    private void StateRotMiniGameEC()
    {
        // 静止判定チェック
        if( !IsAllStop() )
            return;

        // ターゲットのx,y,z軸　角度が規定値になっているかをチェック
        for( int i = 0; i < mTarget.Length; ++i )
        {
            // This is the inverse of the fall test: any axis of any target inside [mCheckRot, 360
            // - mCheckRot] aborts, so a clear needs every axis within mCheckRot of 0 or 360. With
            // mCheckRot = (10,10,10), x = 5 or 355 passes but x = 20 aborts.
            if( ( mTarget[i].transform.GetNegativeNumberRotation().x >= mCheckRot.x &&
                  mTarget[i].transform.GetNegativeNumberRotation().x <= 360.0f - mCheckRot.x ) ||
                ( mTarget[i].transform.GetNegativeNumberRotation().y >= mCheckRot.y &&
                  mTarget[i].transform.GetNegativeNumberRotation().y <= 360.0f - mCheckRot.y ) ||
                ( mTarget[i].transform.GetNegativeNumberRotation().z >= mCheckRot.z &&
                  mTarget[i].transform.GetNegativeNumberRotation().z <= 360.0f - mCheckRot.z ) )
                return;

        }

        SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameClear( true );

        SetState( null, true );
    }

    // 全て削除するミニゲームの処理.
    private void StateAllDeleteMiniGameEC()
    {
        // オブジェクトとプレイヤーの速度が0かチェック
        if ( !IsAllStop() || !SingletonCustom<MiniGame_PlayerManager>.Instance.IsPlayerStop() )
            return;

        // すべてのオブジェクトが非アクティブになったかをチェック
        for( int i = 0; i < mTarget.Length; ++i )
        {
            // activeSelf reads only the target's own flag, so a target hidden only by deactivating
            // a parent still blocks the clear.
            if( mTarget[i].gameObject.activeSelf == true )
                return;
        }

        SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameClear( true );

        SetState( null, true );
    }

    // ターゲットオブジェクト群がすべてアクティブかどうか
    public bool IsTargetAllActive()
    {
        // An empty mTarget returns true.
        for( int i = 0; i < mTarget.Length; ++i )
        {
            if( !mTarget[i].gameObject.activeSelf )
                return false;
        }
        
        return true;
    }

    // ターゲットオブジェクト群がすべて静止しているかをチェック
    public bool IsTargetAllStop()
    {
        for( int i = 0; i < mTarget.Length; ++i )
        {
            // A dropped target counts as settled whatever IsStop reports. Only a target that is
            // neither dropped nor stopped returns false, and an empty array returns true.
            if( mTarget[i].IsDrop() || mTarget[i].IsStop() )
                continue;
            
            return false;
        }
        
        return true;
    }

    // mObject全ての速度が0かチェック
    public bool IsAllStop()
    {
        // Same rule as IsTargetAllStop but over mObject only, so the checks that wait on it do not
        // look at target motion. An empty mObject always passes.
        for( int i = 0; i < mObject.Length; ++i )
        {
            if( mObject[i].IsDrop() || mObject[i].IsStop() )
                continue;

            return false;
        }

        return true;
    }

    // プレイヤーの使用対象かを取得
    public bool IsPlayerStay()
    {
        return PLAYER_STAY;
    }

    // それぞれのミニゲームの処理が終了したかを取得
    public bool IsDefenseMiniGameFinish()
    {
        // 落とさないミニゲームだった場合
        if( IsState( StateFallOutMiniGameEC ) )
        {
            // ターゲットオブジェクトがすべて静止しているかを返す
            return IsTargetAllStop() && IsTargetAllActive();
        }

        // Any state other than the fall-out check reports finished immediately.
        return true;
    }

    //===============================　結果オブジェクト表示　===============================//
    public void OpenMiniGameResult( Vector3 _resultPos )
    {
        // Positioned before activation so the panel appears at the anchor. Activating it also
        // fires MiniGame_Result.OnEnable, which schedules the delayed ad, before the virtual
        // result display starts.
        mResultObj.transform.position = _resultPos;

        mResultObj.gameObject.SetActive( true );

        mResultObj.OpenMiniGameResult();
    }

    // クリアの結果を取得する
    public int GetResultNum()
    {
        return mResultNum;
    }

    // クリアの結果を設定する
    public int SetResultNum( int _resultNum )
    {
        // Returns the value just stored, so a caller can assign and use it in one expression.
        return mResultNum = _resultNum;
    }

    //　スクリーンショットコールバック関数
    public void ClickScreenShotButton()
    {
        // Pauses at GAME level before the capture starts; nothing in this class lifts that pause.
        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.GAME );

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

        StartCoroutine( ScreenShot() );
    }

    //　スクリーンショットの取得・表示
    IEnumerator ScreenShot()
    {
        // Waiting for end of frame lets ScreenShotManager.Shot read a fully rendered frame.
        yield return new WaitForEndOfFrame();
        
        // The texture from Init is passed by ref, so Shot may replace it. The returned path is
        // then handed back to the same manager for display.
        string path = SingletonCustom<ScreenShotManager>.Instance.Shot( ref mScreenShotTex, "JPG" );
        
        yield return new WaitForEndOfFrame();
        
        SingletonCustom<ScreenShotManager>.Instance.SetTexturePath( path );
        
        SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot( true );
    }

    //　ツイートボタンコールバック関数.
    public void ClickTwitterButton()
    {
        // Ignored while a scene fade is running.
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
            return;

        // 言語による処理分岐
        if( Define.IsEnglishLanguage() )
        {
            // Shares a fixed multi-line message with a store link. Define.IsEnglishLanguage
            // selects the English text, otherwise the Japanese text with the same layout is used.
            AdManager.Instance.ShowShareTwitter( "[DropEraser]" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "Flick! Hit! Push!" + System.Environment.NewLine +
                                                 "Let's play application in good old DropEraser!" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "AppURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }
        else
        {
            AdManager.Instance.ShowShareTwitter( "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine +
                                                 "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }
    
    //　ラインボタンコールバック関数.
    public void ClickLineButton()
    {
        // 言語による処理分岐
        if( Define.IsEnglishLanguage() )
        {
            // Same message pair as ClickTwitterButton, sent through the LINE share instead.
            AdManager.Instance.ShowShareLine( "[DropEraser]" + System.Environment.NewLine + System.Environment.NewLine +
                                              "Flick! Hit! Push!" + System.Environment.NewLine +
                                              "Let's play application in good old DropEraser!" + System.Environment.NewLine + System.Environment.NewLine +
                                              "AppURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }
        else
        {
            AdManager.Instance.ShowShareLine( "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine +
                                              "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine +
                                              "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine + System.Environment.NewLine +
                                              "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }
}
