/*
 * Plays the start sequence after _delay, held in mIntervalTime, and reports when play may begin.
 * mIsGameStart turns true when the eraser state's init runs, and callers poll IsGameStart. States
 * advance when mStateTime reaches each duration, and the sequence ends with no state.
 */
using UnityEngine;

/// <summary>
/// GoEraserの開始演出。文字が拡大して落ち、消しゴムが横切り、文字が消える。消しゴムが動き出した所でゲーム開始
/// </summary>
public class GoEraserStart : StateBaseClass
{
	// ゲームスタートの文字
	public tk2dSpriteController[] mStartText;
	// 消しゴムスプライト.
	public tk2dSpriteController mStartEraser;
	// フェードかかるまでの時間
	public float FADE_TIME          = 0.3f;
	// 文字ごとのディレイ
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

	/// <summary>
	/// Stays true after the sequence ends; only STATE_START clears it.
	/// </summary>
	private bool mIsGameStart = false;

	//　Startの演出. _delay秒待ってから始める
	public void STATE_START(float _delay)
	{
		mIsGameStart = false;
		SetState( StateFallTextInit, StateFallText, false );
		mIntervalTime = _delay;

		for( int i = 0; i < mStartText.Length; ++i )
		{
			mStartText[i].ColorA = 1;
		}
	}

	// 文字を拡大
	private void StateFallTextInit()
	{
		for( int i = 0; i < mStartText.Length; ++i )
		{
			iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash( iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_DELAY * i ));
		}
	}

	// 文字を下に落とす
	private void StateFallText()
	{
		FallText();
		if( mStateTime >= FALL_TIME )
		{
			// The init form lets the game start be flagged once, as the sweep begins.
			SetState( StateEraserCrashInit, StateEraserCrash, false );
		}
	}

	// 消しゴムが動き出したらゲーム開始
	private void StateEraserCrashInit()
	{
		mIsGameStart = true;
	}

	// 消しゴムが文字を拾う
	private void StateEraserCrash()
	{
		// Transform.position returns a copy, so x is changed on the static scratch vector and then
		// written back.
		CalcManager.mCalcVector3 = mStartEraser.gameObject.transform.position;
		CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
		mStartEraser.gameObject.transform.position = CalcManager.mCalcVector3;
		FallText();

		if( mStateTime > ERASER_MOVE_TIME )
		{
			SetState( StateDestroy, true );
		}
	}

	// 文字を徐々に消して終わる
	private void StateDestroy()
	{
		for( int i = 0; i < mStartText.Length; ++i )
		{
			// Alpha falls linearly: with DELETE_TIME 0.5 it is 0.5 at 0.25 s, and Max holds it at
			// 0 once time passes the end.
			mStartText[i].ColorA = Mathf.Max(0.0f, 1.0f - mStateTime / DELETE_TIME);
		}

		if( mStateTime >= DELETE_TIME )
		{
			mStartEraser.ColorA = 0;
			SetState( null, true );
		}
	}

	private void FallText()
	{
		for( int i = 0; i < mStartText.Length; ++i )
		{
			mStartText[i].gameObject.rigidbody.AddForce( Vector3.down * FALL_SPEED * Time.deltaTime );
		}
	}

	public bool IsGameStart()
	{
		return mIsGameStart;
	}
}
