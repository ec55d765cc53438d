/*
 * Opens and closes the list of win-count rewards. ClickRewardList marks each reward slot from the
 * claim flags that OnlineRewardManager keeps, then grows the dialog from near-zero scale.
 * CloseDialog shrinks it and starts a coroutine that deactivates it once the shrink has had time
 * to finish.
 */
using UnityEngine;
using System.Collections;

public class OnlineRewardListManager : MonoBehaviour
{
	[SerializeField]
	private Scene_Online	sceneOnline		= null;
	
	[SerializeField]
	private GameObject		mRewardDialog	= null;
	
	[SerializeField]
	private GameObject		mBackBlock		= null;
	
	[SerializeField]
	private GameObject[]	mSettledMark	= null;
	
	float	DIALOG_SCALE_TIME	= 0.2f;
	
	
	
	public void	ClickRewardList()
	{
		// Taps are ignored while the help dialog is showing.
		if(sceneOnline.helpDialog.showFlg)
		{
			return;	
		}
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		
		// mSettledMark needs at least GetRewardNum() entries (eight with the current table), one
		// per reward index.
		for(int i = 0; i < OnlineRewardManager.GetRewardNum(); i++)
		{
			mSettledMark[i].SetActive(OnlineRewardManager.IsAlreadyGetReward(i));	
		}
		
		mRewardDialog.SetActive(true);
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,0f,iTween.PARAM_LIST.Y,0f,iTween.PARAM_LIST.TIME,0f));
		iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,1f,iTween.PARAM_LIST.Y,1f,iTween.PARAM_LIST.TIME,DIALOG_SCALE_TIME,iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutQuad));

		mBackBlock.SetActive(true);
	}
	
	public void	CloseDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,0f,iTween.PARAM_LIST.Y,0f,iTween.PARAM_LIST.TIME,DIALOG_SCALE_TIME,iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(false);
		// The coroutine waits the same DIALOG_SCALE_TIME as the shrink tween, so the dialog is
		// hidden only after it has visibly collapsed.
		StartCoroutine(_CloseDialog());
	}
	
	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the dialog inactive at near-zero scale, the same state ClickRewardList starts from.
	/// </summary>
	void	OnDestroy()
	{
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}
}
