/*
 * Intro animation run as a chain of StateBaseClass states, started by STATE_START. The start
 * letters first scale in one after another, then are pushed down by physics force until FALL_TIME.
 * In the next stage the eraser sprite also slides left for ERASER_MOVE_TIME. The letters then
 * fade, letters and eraser are set fully transparent, and an idle end state follows.
 * GetDirectionTime gives callers a fixed duration built from the timing fields.
 */
using UnityEngine;

public class MiniGame_Start : StateBaseClass //  ミニゲーム開始演出クラス.
{
	//-------------------------------------------------------------------//
	//--　変数宣言　--//
	// ゲームスタートの文字
	public tk2dSpriteController[] mStartText;
	// 消しゴムスプライト.
	public tk2dSpriteController mStartEraser;
	// 消しゴムのターゲット位置.
    private Vector3 mEraserTargetPos;
    // フェードかかるまでの時間
    public float FADE_TIME          = 0.3f;
	// 全てフェードがかかるまでに呼んであげるディレイ
    public float FADE_DELAY         = 0.2f;
	// 文字が落ちる速度
    public float FALL_SPEED         = 5000f;
	// 落ちるまでの時間.
    public float FALL_TIME          = 1f;
	// 消しゴムの移動スピード
    public float ERASER_MOVE_SPEED  = 3f;
	// 消しゴムの移動時間
    public float ERASER_MOVE_TIME   = 2.0f;
	// 消える時間.
    public float DELETE_TIME        = 0.5f;
	// 消えるまでのディレイ
    public float DELETE_DELAY       = 0.5f;

	//-------------------------------------------------------------------//
	//--　関数宣言　--//
    public override void Init()     //　ミニゲーム開始演出クラスの初期化.
    {
    }
    
    //　Startの演出.
    public void STATE_START()
    {
        // Each later state compares mStateTime against its own duration field to decide when to
        // move on.
        SetState( StateFallTextInit, StateFallText, false ); 
        
        for( int i = 0; i < mStartText.Length; ++i )
        {
            // Alpha is reset to opaque so that letters left at 0 by an earlier StateDestroy are
            // visible again.
            mStartText[i].ColorA = 1;
        }

        mEraserTargetPos = mStartEraser.gameObject.transform.position * -1;
	}
	//--------------------------------------------------------------------//
	//--　ステート状態ごとのコールバック関数　--//
	
	// Startの文字を下に落とす前の初期化処理
    private void StateFallTextInit()
    {
		for( int i = 0; i < mStartText.Length; ++i )
		{
            // Letter i starts after FADE_DELAY * i seconds. With FADE_DELAY 0.2 and FADE_TIME 0.3,
            // letter i = 3 starts at 0.6 s and finishes at 0.9 s.
            iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash( iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_DELAY * i ));
		}
	}
	
	// 文字を下に落としている処理.
    private void StateFallText()
    {	
        for( int i = 0; i < mStartText.Length; ++i )
        {
            // Each letter needs a Rigidbody. The force is scaled by Time.deltaTime, so at 60 fps
            // each call adds about 5000 / 60 ≈ 83 with the default FALL_SPEED.
            mStartText[i].gameObject.rigidbody.AddForce( Vector3.down.normalized * FALL_SPEED * Time.deltaTime );
        }

        // 落ちる時間ならステート変更.
        if( mStateTime >= FALL_TIME )
        {
            SetState( StateEraserCrashInit, StateEraserCrash, false );
        }
    }

	// 文字を消しゴムが拾う為の初期化.
    private void StateEraserCrashInit()
    {
    }

	// 文字を消しゴムが拾う時の処理.
    private void StateEraserCrash()
    {
		// 消しゴム移動.
        CalcManager.mCalcVector3  = mStartEraser.gameObject.transform.position;
        // The eraser moves only along x, ERASER_MOVE_SPEED units per second to the left; at the
        // defaults of 3 over 2 s it travels about 6 units.
        CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
        mStartEraser.gameObject.transform.position  = CalcManager.mCalcVector3;

        // The letters keep being pushed down while the eraser moves.
        for( int i = 0; i < mStartText.Length; ++i )
        {
			// 拾ってる時も文字を下に落としている
            mStartText[i].gameObject.rigidbody.AddForce( Vector3.down.normalized * FALL_SPEED * Time.deltaTime );
        }
	
        // 消しゴムの移動時間が過ぎたら削除の段階に移行する.
        if( mStateTime > ERASER_MOVE_TIME )
        {
            SetState( StateDestroyInit, StateDestroy, false );
        }
    }
	
	 // 文字を削除する為の初期化処理.
    private void StateDestroyInit()
    {
    }

	// 文字を削除する為の処理.
    private void StateDestroy()
    {
		// 文字を徐々にフェードをかけていく
        for( int i = 0; i < mStartText.Length; ++i )
        {
            // Alpha falls linearly with state time: with DELETE_TIME 0.5, alpha is 0.5 at 0.25 s.
            mStartText[i].ColorA = 1.0f - mStateTime / DELETE_TIME;
        }
            
        // 文字が消えたら明度下げ終了〜
        if( mStateTime >= FADE_TIME )
        {
            // Letters and eraser are forced to 0 alpha so no partial fade is left before the end
            // state.
            for( int i = 0; i < mStartText.Length; ++i )
            {
                mStartText[i].ColorA = 0;
                mStartEraser.ColorA = 0;
            }

            SetState( StateEndInit, StateEnd, false );
        }
    }

	// 終了時の初期化処理.
    private void StateEndInit()
    {
    }

	// 終了時の処理.
    private void StateEnd()
    {
    }
	
	// 演出がどのくらいのかかるのかを返してあげる
    public float GetDirectionTime()
    {
        // Fixed sum of the timing fields; with the defaults it is 0.3 + 0.2 * 5 + 0.5 + 0.5 = 2.3
        // seconds.
        return FADE_TIME + (FADE_DELAY * 5) + DELETE_DELAY + DELETE_TIME;
    }
}
