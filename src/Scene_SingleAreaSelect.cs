/*
 * Drives an area select screen whose choice and unlock state live in PlayerPrefs. Each area button
 * reports its number to ClickButton. ClickButton starts the main scene only for unlocked areas and
 * stores the chosen area, the endless progress to start from, and whether play began at area 0.
 * OnEnable unlocks area 0, hides locks for unlocked areas and sets localized text. Update disables
 * scrolling while a dialog is open and hides the left arrow on anchor 0 and the right arrow on
 * anchor 1.
 */
using UnityEngine;

public class Scene_SingleAreaSelect : MonoBehaviour 
{
	public static readonly string PREF_SINGLE_AREA_SELECT_NO = "PREF_SINGLE_AREA_SELECT_NO";
	public static readonly string PREF_START_FIRST_AREA = "PREF_START_FIRST_AREA";
	public static readonly string PREF_SINGLE_AREA_UNLOCK = "PREF_SINGLE_AREA_UNLOCK";
	public SingleAreaSelect_Button[] mButton;
	public GameObject mLeftArrow;
	public GameObject mRightArrow;
	public ScrollManager mScrollManager;
	public TextMesh[] mInfoText;
	public GameObject[] mLockObj;
	public TextMesh[] mAreaText;

	public static void SetSelectAreaNo (int _no)
	{
		PlayerPrefs.SetInt (PREF_SINGLE_AREA_SELECT_NO, _no);
		PlayerPrefs.Save ();
	}

	public static int GetSelectAreaNo ()
	{
		return PlayerPrefs.GetInt (PREF_SINGLE_AREA_SELECT_NO, 0);
	}

	public static void SetStartFirstAreaFlg(bool _flg)
	{
		if (_flg) {
			PlayerPrefs.SetInt (PREF_START_FIRST_AREA, 1);
		} else {
			PlayerPrefs.SetInt (PREF_START_FIRST_AREA, 0);
		}
		PlayerPrefs.Save ();
	}

	public static bool GetStartFirstAreaFlg()
	{
		// Any stored value other than 1 reads as false, including the 0 default for a missing key.
		if(PlayerPrefs.GetInt (PREF_START_FIRST_AREA, 0) == 0) return false;
		else if(PlayerPrefs.GetInt (PREF_START_FIRST_AREA, 0) == 1) return true;
		return false;
	}

	public static void SetAreaUnlockButton(int _no)
	{
		// The area number is appended to the key, so area 3 uses PREF_SINGLE_AREA_UNLOCK3.
		PlayerPrefs.SetInt (PREF_SINGLE_AREA_UNLOCK + _no, 1);
		PlayerPrefs.Save ();
	}
	public static bool IsAreaUnlockButton(int _no)
	{
		bool ret = false;
		// Only a stored 1 counts as unlocked, and a missing key reads 0.
		if (PlayerPrefs.GetInt (PREF_SINGLE_AREA_UNLOCK + _no, 0) == 1) {
			ret = true;
		} else if (PlayerPrefs.GetInt (PREF_SINGLE_AREA_UNLOCK + _no, 0) == 0) {
			ret = false;
		}
		return ret;
	}

	private void OnEnable()
	{
		// Area 0 is unlocked on every enable, so the first area can always be chosen.
		SetAreaUnlockButton (0);
		for (int i = 0; i < mLockObj.Length; i ++) {
			// Lock object i covers area i + 1, since area 0 has no lock object.
			if (IsAreaUnlockButton (i + 1)) {
				mLockObj [i].SetActive (false);
			}
		}
		if (Define.IsEnglishLanguage ()) {
			mInfoText [0].text = "You are not reflected by a ranking when you";
			mInfoText [1].text = "begin it from any place other than area 1";
			for (int i = 0; i < mAreaText.Length; i ++) {
				mAreaText [i].text = "Area";
			}
		} else {
			mInfoText [0].text = "エリア１以外から始めると";
			mInfoText [1].text = "ランキングに反映されません";
			for (int i = 0; i < mAreaText.Length; i ++) {
				mAreaText [i].text = "エリア";
			}
		}

		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM, true);
	}

	// Use this for initialization
	void Start () 
	{
		for (int i = 0; i < mButton.Length; i ++) {
			// Each button parses its own GameObject name, minus the Button prefix, into the number
			// it passes back. A button named Button2 calls ClickButton(2).
			mButton [i].SetSendTarget (this);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		mScrollManager.SetDisableFlg (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog ());
		mLeftArrow.SetActive (mScrollManager.GetNowAnchorNo () != 0);
		mRightArrow.SetActive (mScrollManager.GetNowAnchorNo () != 1);
	}

	public void ClickButton(int _buttonNo)
	{	
		// A scroll length of 50 or more counts as a drag, so releasing after a swipe does not pick
		// an area.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() || mScrollManager.GetScrollLength() >= 50) return;
		if (IsAreaUnlockButton (_buttonNo)) {
			SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
			// ゲーム開始
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
			PlayerPrefs.SetInt ("CONTINUE_FLG", 0);
			SetSelectAreaNo (_buttonNo);
			if (_buttonNo == 0) {
				GameSaveData.SaveEndlessNowData(0);
				SetStartFirstAreaFlg (true);
			} else {
				// Each area after the first starts at endless index five times the area, minus
				// one: area 1 gives 4, and area 2 gives 9.
				GameSaveData.SaveEndlessNowData(_buttonNo * 5 - 1);
				SetStartFirstAreaFlg (false);
			}
		}
		// This reset also runs for locked buttons, since it sits outside the unlock check.
		PlayerPrefs.SetInt ("AREA_CLEAR_NUM", 0);
		PlayerPrefs.Save ();
	}

	public void ClickTitleButton()
	{	
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClickEraserSelectButton()
	{	
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClickLeftArrowButton()
	{	
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		mScrollManager.ForcingMove (mScrollManager.GetNowAnchorNo () - 1);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClicRightArrowButton()
	{	
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;
		mScrollManager.ForcingMove (mScrollManager.GetNowAnchorNo () + 1);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void OnDisable()
	{
		
	}
}
