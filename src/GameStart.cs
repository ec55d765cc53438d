/*
 * Runs the start sequence as StateBaseClass states. STATE_START makes every sprite opaque and
 * enters the fall state. Each state moves on once mStateTime reaches its duration, and the
 * sequence ends with no state. GetDirectionTime sums those durations.
 */
using UnityEngine;

/// <summary>
/// Match start direction: the letters grow in one after another and fall, an eraser sweeps across
/// them, then they fade out.
/// </summary>
public class GameStart : StateBaseClass
{
	// ゲームスタートの文字
	public tk2dSpriteController[] mStartText;
	// 消しゴムスプライト
	public tk2dSpriteController mStartEraser;
	public float FADE_TIME = 0.3f;
	public float FADE_DELAY = 0.2f;
	public float FALL_SPEED = 5000f;
	public float FALL_TIME = 1f;
	public float ERASER_MOVE_SPEED = 3f;
	public float ERASER_MOVE_TIME = 2f;
	public float DELETE_TIME = 0.5f;

	public void STATE_START()
	{
		SetState(StateFallTextInit, StateFallText, false);
		for (int i = 0; i < mStartText.Length; ++i) {
			mStartText[i].ColorA = 1f;
		}
		mStartEraser.ColorA = 1f;
	}

	private void StateFallTextInit()
	{
		for (int i = 0; i < mStartText.Length; ++i) {
			// Each letter starts scaling to 1 after FADE_DELAY times its index. With the defaults,
			// the fourth letter (index 3) starts at 0.6 s and finishes at 0.9 s, just inside
			// FALL_TIME.
			iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_DELAY * i));
		}
	}

	private void StateFallText()
	{
		FallText();
		if (mStateTime >= FALL_TIME) {
			SetState(StateEraserCrash);
		}
	}

	private void StateEraserCrash()
	{
		mStartEraser.transform.AddPositionX(-ERASER_MOVE_SPEED * Time.deltaTime);
		FallText();
		if (mStateTime >= ERASER_MOVE_TIME) {
			SetState(StateDelete);
		}
	}

	private void StateDelete()
	{
		// 文字をフェードアウト
		for (int i = 0; i < mStartText.Length; ++i) {
			// With DELETE_TIME 0.5, alpha is 0.5 at 0.25 s, and Max holds it at 0 once a frame
			// overshoots the end.
			mStartText[i].ColorA = Mathf.Max(0f, 1f - mStateTime / DELETE_TIME);
		}
		if (mStateTime >= DELETE_TIME) {
			mStartEraser.ColorA = 0f;
			SetState(null);
		}
	}

	private void FallText()
	{
		for (int i = 0; i < mStartText.Length; ++i) {
			mStartText[i].gameObject.rigidbody.AddForce(Vector3.down * FALL_SPEED * Time.deltaTime);
		}
	}

	/// <summary>
	/// Length of the whole direction in seconds.
	/// </summary>
	public float GetDirectionTime()
	{
		return FALL_TIME + ERASER_MOVE_TIME + DELETE_TIME;
	}
}
