/*
 * Plays a between-stage banner for endless play, as a small state machine driven by the base
 * class's SetState. START_DIRECTION chooses the route. Most stages slide "Next Area" texts and
 * stage numbers in, fade them up, then fade them out. Stage numbers divisible by 5 instead slide
 * two warning frames apart while the warning text and backdrop fade in and out. Both routes end
 * back in StatePause. Positions are staged through the shared CalcManager.mCalcVector3 scratch
 * vector, and alphas come from mStateTime divided by a fade time.
 */
using UnityEngine;

public class EndlessNextStage : StateBaseClass {
	
	public TextMesh[] mNextText;//"Next Area"のテキスト
	/// <summary>
	/// Index 0 and index 1 are placed as a mirrored pair around this object's x.
	/// </summary>
	public NumberSpriteManager[] mStageNum;
	public tk2dSpriteController mAreaBack;

	/// <summary>
	/// Only its x is used, as the slide-in start for texts and numbers.
	/// </summary>
	public Transform mMoveAnhor;
	public Transform mAreaTextAnchor;
	public Transform mStageNumAnchor;

	/// <summary>
	/// The fade times divide mStateTime, so a zero value yields infinite or NaN alphas.
	/// </summary>
	public float FADE_IN_TIME=1.0f;
	public float DIRECTION_DELAY=0.5f;
	public float FADE_OUT_TIME=1.0f;
	public float DEF_ALPHA=0.5f;

	public tk2dSpriteController mWarningText;
	public tk2dSpriteController mWarningBack;
	public tk2dSpriteController[] mWarningFrame = new tk2dSpriteController[2];
	public Transform[] mWarningFrameAnchor = new Transform[2];

	/// <summary>
	/// It is multiplied by Time.deltaTime, so it is in units per second.
	/// </summary>
	public float WARNING_FRAME_SPEED = 10f;
	public float WARNING_FADEIN_TIME = 1.0f;
	public float WARNING_FADEOUT_TIME = 1.0f;
	public float WARNING_DELAY_TIME = 1.0f;
	/// <summary>
	/// Caps the backdrop alpha during the warning fade-in and scales it during the fade-out.
	/// </summary>
	public float WARNING_BACK_ALPHA = 0.75f;


	/// <summary>
	/// Parks the machine in the empty StatePause until START_DIRECTION is called.
	/// </summary>
	public override void Init(){
		SetState (StatePause, true);
	}
	public override void Resume(){}

	/// <summary>
	/// Any multiple of 5, including 0, takes the warning branch. For example, stage 7 shows "Next
	/// Area" and stage 10 shows the warning.
	/// </summary>
	public void START_DIRECTION(int _areaNum,int _stageNum){
		if (_stageNum % 5 != 0) {
			//位置を決定する
			CalcManager.mCalcVector3 = mMoveAnhor.position;
			// Each object keeps its own y and z and takes x from mMoveAnhor.
			CalcManager.mCalcVector3.y = mNextText [0].transform.position.y;
			CalcManager.mCalcVector3.z = mNextText [0].transform.position.z;
			mNextText [0].transform.position = CalcManager.mCalcVector3;
			CalcManager.mCalcVector3.y = mStageNum [0].transform.position.y;
			CalcManager.mCalcVector3.z = mStageNum [0].transform.position.z;
			mStageNum [0].transform.position = CalcManager.mCalcVector3;
			// Reflects x across this object's x. With own x 0 and anchor x -5, the result is 5.
			CalcManager.mCalcVector3.x = transform.position.x + (transform.position.x - CalcManager.mCalcVector3.x);
			// The vector still holds mStageNum[0]'s y and z here, so number 1 shares number 0's
			// height.
			mStageNum [1].transform.position = CalcManager.mCalcVector3;
			CalcManager.mCalcVector3.y = mNextText [1].transform.position.y;
			CalcManager.mCalcVector3.z = mNextText [1].transform.position.z;
			mNextText [1].transform.position = CalcManager.mCalcVector3;

			for (int i = 0; i < mNextText.Length; i++) {
				mNextText [i].gameObject.SetActive (true);
				mNextText [i].color = new Color (0f, 0f, 0f, DEF_ALPHA);
			}
			for (int i = 0; i < mStageNum.Length; i++) {
				mStageNum [i].gameObject.SetActive (true);
				// All three listed areas choose blue; any other area number leaves the current
				// font.
				switch (_areaNum) {
				case 0:
					mStageNum [i].SetFont (NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
					break;
				case 1:
					mStageNum [i].SetFont (NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
					break;
				case 2:
					mStageNum [i].SetFont (NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
					break;
				}
				mStageNum [i].SetNumber (_stageNum.ToString (), 0.8f, NumberSpriteManager.FONT_TYPE.MAX);
				mStageNum [i].SetAlpha (DEF_ALPHA);
			}
			mAreaBack.gameObject.SetActive (true);

			SetState (StateFadeInInit, StateFadeIn, false);
		} else {
			mWarningText.ColorA = 0f;
			mWarningBack.ColorA = 0f;
			for(int i = 0;i < mWarningFrame.Length;i++){
				mWarningFrame [i].transform.position = mWarningFrameAnchor [i].transform.position;
				mWarningFrame[i].ColorA = 1f;
			}
			SetState (StateWarningFadeInInit, StateWarningFadeIn, false);
		}
	}

	void StateFadeInInit(){
		for(int i=0;i<mNextText.Length;i++){
			// Tweens only x toward the anchors with easeOutCubic, while StateFadeIn drives alpha
			// alongside.
			iTween.MoveTo (mNextText [i].gameObject, iTween.Hash (
						iTween.PARAM_LIST.X, mAreaTextAnchor.position.x,
						iTween.PARAM_LIST.TIME, FADE_IN_TIME,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
		}
		for(int i=0;i<mStageNum.Length;i++){
			iTween.MoveTo (mStageNum [i].gameObject, iTween.Hash (
						iTween.PARAM_LIST.X, mStageNumAnchor.position.x,
						iTween.PARAM_LIST.TIME, FADE_IN_TIME,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
		}

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.NEXT_AREA, false, 0f, 1f, 1f);
	}
	/// <summary>
	/// Alpha ramps as mStateTime / FADE_IN_TIME. At 0.5 with the default 1.0, alpha is 0.5.
	/// </summary>
	void StateFadeIn(){
		for(int i=0;i<mNextText.Length;i++){
			mNextText [i].color = new Color (0, 0, 0f, mStateTime / FADE_IN_TIME);
		}
		for(int i=0;i<mStageNum.Length;i++){
			mStageNum [i].SetAlpha (mStateTime / FADE_IN_TIME);
		}
		mAreaBack.ColorA = mStateTime / FADE_IN_TIME;
		// The exit test uses FADE_OUT_TIME. Values are then snapped to 1 so the last frame's ratio
		// cannot leave them partly faded or above 1.
		if (mStateTime >= FADE_OUT_TIME) {
			for(int i=0;i<mNextText.Length;i++){
				mNextText [i].color = new Color (0, 0, 0f, 1f);
			}
			for(int i=0;i<mStageNum.Length;i++){
				mStageNum [i].SetAlpha (1f);
			}
			mAreaBack.ColorA = 1f;
			SetState (StateFadeOutInit, StateFadeOut, false);
			mIntervalTime = DIRECTION_DELAY;
		}
	}
	void StateFadeOutInit(){}

	/// <summary>
	/// Alpha falls as 1 - mStateTime / FADE_OUT_TIME. At 0.25 with the default 1.0, it is 0.75.
	/// </summary>
	void StateFadeOut(){
		for(int i=0;i<mNextText.Length;i++){
			mNextText [i].color = new Color (0, 0, 0f, 1f - mStateTime / FADE_OUT_TIME);
		}
		for(int i=0;i<mStageNum.Length;i++){
			mStageNum [i].SetAlpha(1 - (mStateTime / FADE_OUT_TIME));
		}
		mAreaBack.ColorA = 1f - mStateTime / FADE_OUT_TIME;
		// Everything is snapped to 0 before pausing, but the objects stay active.
		if (mStateTime >= FADE_OUT_TIME) {
			for(int i=0;i<mNextText.Length;i++){
				mNextText [i].color = new Color (0, 0, 0f, 0f);
			}
			for(int i=0;i<mStageNum.Length;i++){
				mStageNum [i].SetAlpha(0f);
			}
			mAreaBack.ColorA = 0f;
			SetState (StatePause, true);
		}
	}

	void StateWarningFadeInInit()
	{
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BOSS_WARNING, false, 0f, 1f, 1f);
	}

	/// <summary>
	/// Frame 0 moves right and frame 1 moves left. At speed 10 and a 0.02 s frame, each shifts 0.2.
	/// </summary>
	void StateWarningFadeIn()
	{
		CalcManager.mCalcVector3 = mWarningFrame [0].transform.position;
		CalcManager.mCalcVector3.x += WARNING_FRAME_SPEED * Time.deltaTime;
		mWarningFrame [0].transform.position = CalcManager.mCalcVector3;
		CalcManager.mCalcVector3 = mWarningFrame [1].transform.position;
		CalcManager.mCalcVector3.x -= WARNING_FRAME_SPEED * Time.deltaTime;
		mWarningFrame [1].transform.position = CalcManager.mCalcVector3;

		mWarningText.ColorA = mStateTime / FADE_IN_TIME;
		mWarningBack.ColorA = mStateTime / FADE_IN_TIME;
		// The backdrop stops at WARNING_BACK_ALPHA while the text keeps rising to 1.
		if (mWarningBack.ColorA >= WARNING_BACK_ALPHA) {
			mWarningBack.ColorA = WARNING_BACK_ALPHA;
		}
		if (mStateTime >= FADE_IN_TIME) {
			mWarningText.ColorA = 1f;
		}
		// With both defaults at 1.0, the text reaches full alpha on the same frame this switches.
		if (mStateTime >= WARNING_DELAY_TIME) {
			SetState (StateWarningFadeOutInit, StateWarningFadeOut, false);
		}
	}

	public void StateWarningFadeOutInit()
	{

	}

	/// <summary>
	/// The frames keep sliding apart while everything fades.
	/// </summary>
	public void StateWarningFadeOut()
	{
		CalcManager.mCalcVector3 = mWarningFrame [0].transform.position;
		CalcManager.mCalcVector3.x += WARNING_FRAME_SPEED * Time.deltaTime;
		mWarningFrame [0].transform.position = CalcManager.mCalcVector3;
		CalcManager.mCalcVector3 = mWarningFrame [1].transform.position;
		CalcManager.mCalcVector3.x -= WARNING_FRAME_SPEED * Time.deltaTime;
		mWarningFrame [1].transform.position = CalcManager.mCalcVector3;

		mWarningText.ColorA = 1f - mStateTime / FADE_OUT_TIME;
		// Scaled so the backdrop starts from its cap. At t 0.5 it is 0.5 × 0.75 = 0.375.
		mWarningBack.ColorA = (1f - mStateTime / FADE_OUT_TIME) * WARNING_BACK_ALPHA;
		for(int i = 0;i < mWarningFrame.Length;i++){
			mWarningFrame[i].ColorA = 1f - mStateTime / FADE_OUT_TIME;
		}
		if (mStateTime >= FADE_OUT_TIME) {
			mWarningText.ColorA = 0f;
			for(int i = 0;i < mWarningFrame.Length;i++){
				mWarningFrame[i].ColorA = 0f;
			}
			SetState (StatePause, true);
		}
	}

	public void StatePause(){}
}
