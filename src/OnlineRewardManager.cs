/*
 * Grants and records rewards for online win counts. CheckReward walks the threshold table, unlocks
 * the eraser for the first unclaimed reward whose threshold the player's win total has reached,
 * and stores a claim flag in PlayerPrefs. ShowRewardDialog calls it and, on a grant, shows a
 * display-only copy of that eraser in a scaling dialog. The static helpers expose the claim flags
 * and the reward count to other screens, and DataReset clears every flag and relocks the reward
 * erasers.
 */
using UnityEngine;
using System.Collections;

public class OnlineRewardManager : MonoBehaviour
{
	[Label ("シーン")]
	[SerializeField]
	private Scene_Online		mSceneOnline			= null;
	
	bool						mGetRewardFlg			= false;
	
	static string				PREF_REWARD_GET			= "PREF_REWARD_GET";
	
	/// <summary>
	/// Parallel with REWARD_ERASER_NO: index i pairs a win threshold with the eraser it unlocks,
	/// and i is also the suffix of the claim key.
	/// </summary>
	static int[]				REWARD_WIN_NUM 			= {10, 50, 100,  200, 500, 1000, 2000, 5000};
	static int[]				REWARD_ERASER_NO 		= {111, 112, 113, 114, 115, 116, 121, 122};
	
	int							mGetRewardEraserNo		= 0;
	
	[SerializeField]
	private GameObject			mRewardDialog			= null;
	
	[SerializeField]
	private Transform			mEraserCreateAnchor		= null;
	
	[SerializeField]
	private TextMesh			mHeadingText			= null;
	
	// eraser
	private GameObject			mRewardEraserObj		= null;
	[SerializeField]
	public SelectPuckManager	mSelectPuckManager		= null;
	private GameObject			mEraserEffect			= null;
	
	[SerializeField]
	private GameObject			mBackBlock				= null;
	
	float 						DIALOG_SCALE_TIME		= 0.2f;
	
	/// <summary>
	/// Grants at most one reward per call, scanning thresholds in ascending order. Example: with
	/// 120 wins and nothing claimed, the first call grants index 0 (10 wins), the next index 1
	/// (50), the next index 2 (100), and a fourth call returns false.
	/// </summary>
	public bool		CheckReward()
	{
		mGetRewardFlg = false;
		
		for(int i = 0; i < REWARD_WIN_NUM.Length; i++)
		{
			if(IsAlreadyGetReward(i))	continue;		// 取得済みはパス
			
			if(mSceneOnline.myData.win >= REWARD_WIN_NUM[i])
			{
				mGetRewardFlg = true;
				mGetRewardEraserNo = REWARD_ERASER_NO[i];
				mHeadingText.text = REWARD_WIN_NUM[i].ToString() + "勝報酬!!";
				GameSaveData.OpenEraser(REWARD_ERASER_NO[i],GameSaveData.ERASER_COLOR_TYPE.NORMAL);
				// The flag is saved right away, so a later call skips this index.
				GetRewardFlg(i);
				Debug.Log("報酬獲得");
				return true;
			}
		}
		
		return false;
	}
	
	public bool	IsGetRewardFlg()
	{
		return mGetRewardFlg;	
	}
	
	public void	ShowRewardDialog()
	{
		// CheckReward both decides and grants, so each call of this method can claim a new reward.
		if(CheckReward())
		{
			mRewardDialog.SetActive(true);
			CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
			CalcManager.mCalcVector3.z = 1f;
			mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
			iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,0.01f,iTween.PARAM_LIST.Y,0.01f,iTween.PARAM_LIST.TIME,0f));
			
			if(mRewardEraserObj != null)	Destroy(mRewardEraserObj);
			
			mRewardEraserObj = Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(mGetRewardEraserNo,false).gameObject) as GameObject;
			mRewardEraserObj.transform.parent = mEraserCreateAnchor.transform;
			mRewardEraserObj.transform.localPosition = Vector3.zero;
			mRewardEraserObj.transform.localRotation = Quaternion.identity;
			mSelectPuckManager.SetEraserScale(mRewardEraserObj.transform, mGetRewardEraserNo);
			
			// online達成エフェクト
			mRewardEraserObj.GetComponent<MainObjectEraser>().ShowOnlineRewardEffect(true);
			// The effect reference is taken before the MainObjectEraser component is removed
			// below.
			mEraserEffect	= mRewardEraserObj.GetComponent<MainObjectEraser>().GetOnlineRewardEffect();

			// Removing the rigidbody, the "Effect" child and the eraser behaviour leaves a
			// display-only model.
			Destroy(mRewardEraserObj.rigidbody);
			Destroy(mRewardEraserObj.transform.FindChild("Effect").gameObject);
			Destroy(mRewardEraserObj.GetComponent<MainObjectEraser>());
			
			// Fixed tilt so the eraser is shown at an angle inside the dialog.
			CalcManager.mCalcVector3.x = 40f;
			CalcManager.mCalcVector3.y = 240f;
			CalcManager.mCalcVector3.z = 20f;
			mRewardEraserObj.transform.Rotate(CalcManager.mCalcVector3);
			
			iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,1f,iTween.PARAM_LIST.Y,1f,iTween.PARAM_LIST.TIME,DIALOG_SCALE_TIME,iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutQuad));
			
			mBackBlock.SetActive(true);
		}
	}
	
	public void	CloseDialog()
	{
		iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X,0.01f,iTween.PARAM_LIST.Y,0.01f,iTween.PARAM_LIST.TIME,DIALOG_SCALE_TIME,iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(false);
		if(mEraserEffect!=null)mEraserEffect.SetActive(false);
		StartCoroutine(_CloseDialog());
	}
	
	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
	}
	
	void	OnDestroy()
	{
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}
	
	public static bool	IsAlreadyGetReward(int _no)
	{
		// A key that was never set reads as 0, so unclaimed rewards need no initial entry.
		return (PlayerPrefs.GetInt(PREF_REWARD_GET + _no) == 1);	
	}	
	
	void GetRewardFlg(int _no)
	{
		PlayerPrefs.SetInt(PREF_REWARD_GET + _no,1);
		PlayerPrefs.Save();
	}
	
	public static int	GetRewardNum()
	{
		return REWARD_WIN_NUM.Length;	
	}
	
	public static void DataReset()
	{		
		for(int i = 0; i < REWARD_WIN_NUM.Length; i++)
		{
			PlayerPrefs.SetInt(PREF_REWARD_GET + i,0);
			GameSaveData.LockEraser(REWARD_ERASER_NO[i],GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		}
		
		PlayerPrefs.Save();
	}
}
