/*
 * Scales its own GameObject to open and close an ability explanation panel, through state methods
 * driven by StateBaseClass. StateShowExplanation grows the x and y scale from 0 to 1 over
 * EXPAND_TIME, StateHideExplanation shrinks it back, and DirectHideExplanation zeroes the scale at
 * once and parks in an empty state. The two text arrays list six entries each, in matching order
 * per language.
 */
using UnityEngine;

/// <summary>
/// アビリティ説明表示マネージャ
/// </summary>
public class AbilityExplanationManager : StateBaseClass {

	/// <summary>
	/// 説明テキスト
	/// </summary>
	public TextMesh mExplanationText;

	string[] EXPLANATION_TEXT_JPN = new string[]{
		"特殊能力無し" ,
		"パックが回転しながら" + System.Environment.NewLine + "ショットされる" ,
		"パックの大きさが小さい" ,
		"ワープの影響を受けない" ,
		"壊れるオブジェクトを"+ System.Environment.NewLine + "１回で壊すことができる" ,
		"パックがゴールに入ると" + System.Environment.NewLine + "残機が回復する"};

	string[] EXPLANATION_TEXT_ENG = new string[]{
		"No special abilities.",
		"To fire the puck" + System.Environment.NewLine + "while rotating.",
		"The size of the puck " + System.Environment.NewLine + "is small." ,
		"Is not affected by the " + System.Environment.NewLine + "wormhole.",
		"It can be broken to " + System.Environment.NewLine + "obstacles in one go.",
		"When puck enters the " + System.Environment.NewLine + "goal, life is restored."
	};

	/// <summary>
	/// 押し出される演出時間
	/// </summary>
	public float EXPAND_TIME;

	/// <summary>
	/// 瞬時に閉じる
	/// </summary>
	public void DirectHideExplanation() {

		this.gameObject.transform.localScale = CalcManager.mVector3Zero;

		SetState(StateDirectHideExplanation, true);
	}

	/// <summary>
	/// 表示演出中
	/// </summary>
	private void StateShowExplanation() {

		// Scale is the elapsed fraction of EXPAND_TIME, e.g. EXPAND_TIME 0.5 and mStateTime 0.2
		// give 0.4; z is written only once the time is up.
		CalcManager.mCalcVector3.x = mStateTime / EXPAND_TIME;
		CalcManager.mCalcVector3.y = mStateTime / EXPAND_TIME;

		// Snaps to full size at the end; with EXPAND_TIME of zero the division above yields
		// infinity or NaN, and this branch overwrites it.
		if(mStateTime >= EXPAND_TIME) {

			CalcManager.mCalcVector3.x = 1.0f;
			CalcManager.mCalcVector3.y = 1.0f;
			CalcManager.mCalcVector3.z = 1.0f;
		}

		this.gameObject.transform.localScale = CalcManager.mCalcVector3;
	}

	/// <summary>
	/// 非表示演出中
	/// </summary>
	private void StateHideExplanation() {

		// Mirror of the show ramp: with the same numbers the scale is 1 - 0.4 = 0.6.
		CalcManager.mCalcVector3.x = 1.0f - mStateTime / EXPAND_TIME;
		CalcManager.mCalcVector3.y = 1.0f - mStateTime / EXPAND_TIME;

		if(mStateTime >= EXPAND_TIME) {

			CalcManager.mCalcVector3.x = 0;
			CalcManager.mCalcVector3.y = 0;
			CalcManager.mCalcVector3.z = 1.0f;
		}

		this.gameObject.transform.localScale = CalcManager.mCalcVector3;
	}

	/// <summary>
	/// 瞬時に非表示
	/// </summary>
	private void StateDirectHideExplanation() {

	}

	public bool IsExpand() {

		// Compares only time in the current state, so it is also true briefly after entering the
		// empty direct-hide state.
		return mStateTime < EXPAND_TIME;
	}
}
