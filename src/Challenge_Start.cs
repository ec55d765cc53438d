/*
 * Plays the start animation as a chain of states. First the text pieces scale up one after another
 * and fall under a downward force, then the eraser slides left while the text keeps falling, and
 * then the text fades and all sprites go transparent. STATE_START resets alpha and starts the
 * chain, and IsGameStart turns true once the eraser phase begins.
 */
using UnityEngine;

public class Challenge_Start : StateBaseClass {


	public tk2dSpriteController[] mStartText;
	public tk2dSpriteController mStartEraser;

	private Vector3 mEraserTargetPos;

	public float FADE_TIME       = 0.3f;
	public float FADE_DELAY      = 0.2f;
	public float FALL_SPEED      = 5000f;
	public float FALL_TIME       = 1.0f;
	public float ERASER_MOVE_SPEED = 3.0f;
	public float ERASER_MOVE_TIME  = 2.0f;
	public float DELETE_TIME     = 0.5f;
	public float DELETE_DELAY    = 0.5f;

	private float mStartDirectionDelay = 0.0f;


	private bool mIsGameStart = false;

	//----------------------------------------
	public override void Init(){

	}

	//何かあったら初期の位置に動かす。
	public void STATE_START(float _delay = 0.0f){
		// The extra delay lengthens only the fall phase before the eraser starts moving.
		mStartDirectionDelay = _delay;
		//初期化処理
		SetState(StateFallTextInit, StateFallText);

		//ｂもどす
		for(int i = 0; i < mStartText.Length; i++){
			mStartText[i].ColorA = 1.0f;
		}

		mEraserTargetPos = mStartEraser.gameObject.transform.position * -1f;
	}
	
	private void StateFallTextInit(){
		//大きさ変更
		for(int i = 0; i < mStartText.Length; i++){
			// Staggered scaling: piece i starts FADE_DELAY*i later; with the defaults, piece 3
			// starts at 0.6 s and finishes at 0.9 s.
			iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1,
			                                                    iTween.PARAM_LIST.Y, 1,
			                                                    iTween.PARAM_LIST.TIME, FADE_TIME,
			                                                    iTween.PARAM_LIST.DELAY, FADE_DELAY * i));
		}
	}

	private void StateFallText(){
		for(int i = 0; i < mStartText.Length; i++){
			mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);
		}

		// With the defaults and no delay, the text falls for 1.0 s before the eraser phase.
		if(mStateTime >= FALL_TIME + mStartDirectionDelay){
			SetState(StateEraserCrashInit, StateEraserCrash);
		}
	}

	private void StateEraserCrashInit(){
		mIsGameStart = true;
	}
	
	private void StateEraserCrash(){
		CalcManager.mCalcVector3 = mStartEraser.gameObject.transform.position;
		CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
		mStartEraser.gameObject.transform.position = CalcManager.mCalcVector3;
		
		for(int i = 0; i < mStartText.Length; i++){
			mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);
		}
		
		if(mStateTime > ERASER_MOVE_TIME){
			SetState(StateDestroyInit, StateDestroy);
		}
	}

	private void StateDestroyInit(){
	}

	private void StateDestroy(){
		for(int i = 0; i < mStartText.Length; i++){
			// Alpha falls linearly over DELETE_TIME; with the default 0.5, it is 0.5 at 0.25 s.
			mStartText[i].ColorA = 1.0f - mStateTime / DELETE_TIME;
		}

		// After FADE_TIME in this phase, every sprite is forced fully transparent and the machine
		// idles in StateEnd.
		if(mStateTime >= FADE_TIME){
			for(int i = 0; i < mStartText.Length; i++){
				mStartText[i].ColorA    = 0;
				mStartEraser.ColorA = 0;
			}
		
			SetState(StateEndInit, StateEnd);
		}
	}

	private void StateEndInit(){

	}
	private void StateEnd(){

	}

	public float GetDirectionTime(){
		// Counts five staggered text delays; the defaults give 0.3 + 0.2*5 + 0.5 + 0.5 = 2.3 s.
		return FADE_TIME + FADE_DELAY * 5 + DELETE_DELAY + DELETE_TIME;
	}

	public bool IsGameStart(){
		return mIsGameStart;
	}
}
