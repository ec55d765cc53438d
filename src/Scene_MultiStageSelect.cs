/*
 * Runs the multiplayer stage select. Each button passes its number to ClickButton, which checks
 * whether that stage is unlocked, starts the main scene and stores the stage number. Unlocks come
 * from two places: Scene_SingleAreaSelect area unlocks, and per-stage flags in PlayerPrefs written
 * by OpenNewMultiStage. OnEnable gathers the unlocked stages for the random button 1000 and hides
 * lock icons. Update ties the arrows and scroll lock to the ScrollManager.
 */
using UnityEngine;
using System.Collections;


public class Scene_MultiStageSelect : MonoBehaviour
{
	public MultiStageSelect_Button[] mButton;
	public GameObject mLeftArrow, mRightArrow;

	public ScrollManager mScrollManager;

	public GameObject[] mLockObj;


	public static readonly string		PREF_MULTI_STAGE_SELECT_NO = "PREF_MULTI_STAGE_SELECT_NO";
	// new areaごとに一つのステージを開放するのに使う
	[SerializeField]
	private MultiStageSelect_Button[]	newStageButton;
	/// <summary>
	/// Stage numbers of the stages added with new areas. OpenNewMultiStage maps areas 50, 53 and 55
	/// to entries 0 to 2, and button or lock indices map to them by subtracting 18.
	/// </summary>
	private static int[]				newStageNo = new int[] { 35, 27, 38 };
	// 新エリアができたときに開放フラグを入れる場所
	private static readonly string		PREF_NEW_MULTI_STAGE_OPEN;

	private System.Collections.ArrayList mUnlockArea;

	/// <summary>ステージ番号を保存</summary>
	public static void SetSelectStageNo(int _no)
	{
		PlayerPrefs.SetInt(PREF_MULTI_STAGE_SELECT_NO, _no);
		PlayerPrefs.Save();
	}

	/// <summary>ステージ番号を取得</summary>
	public static int GetSelectStageNo()
	{
		return PlayerPrefs.GetInt(PREF_MULTI_STAGE_SELECT_NO, 0);
	}

	/// <summary>新エリアのステージが開放されるように保存する</summary>
	public static void OpenNewMultiStage( int _areaNo )
	{
		// Any area other than 50, 53 or 55 leaves num at 0, so a flag is written for stage 0. For
		// example, area 53 selects newStageNo[1], so the flag for stage 27 is set.
		int num = 0; 

		switch( _areaNo )
		{
		case 50:
			num = newStageNo[0];
			break;

		case 53:
			num = newStageNo[1];
			break;

		case 55:
			num = newStageNo[2];
			break;

		default:
			break;
		}

		// エリア開放
		PlayerPrefs.SetInt(PREF_NEW_MULTI_STAGE_OPEN + num, 1);
		PlayerPrefs.Save();
	}

	public static bool IsNewMultiStageOpen(int _newStageArrayNo = -1, int _newStageNo = -1)
	{
		if (_newStageArrayNo != -1)
		{
			// ステージがオープンしているかどうか
			if (PlayerPrefs.GetInt(PREF_NEW_MULTI_STAGE_OPEN + newStageNo[_newStageArrayNo - 18]) == 1)
			{
				return true;
			}
		}
		else
		{
			// ステージがオープンしているかどうか
			if (PlayerPrefs.GetInt(PREF_NEW_MULTI_STAGE_OPEN + _newStageNo) == 1)
			{
				return true;
			}
		}

		return false;
	}

	// Use this for initialization
	void OnEnable()
	{
		// Rebuilt on every enable so newly opened stages join the random pool. Stage 16 and stages
		// 0 to 5 go in unconditionally, matching the stages ClickButton always allows.
		mUnlockArea = new System.Collections.ArrayList();
		mUnlockArea.Add(16);

		for(int i=0 ; i < 6 ; i++ )
		{
			mUnlockArea.Add(i);
		}

		for (int i = 1; i < mButton.Length; ++i)
		{
			if (i <= 15)
			{
				// Area i unlocks stage i+5, so area 1 gives stage 6 and area 10 gives stage 15.
				// Buttons 16 and 17 add nothing here.
				if (Scene_SingleAreaSelect.IsAreaUnlockButton(i))
				{
					mUnlockArea.Add(i + 5);
				}
			}
			else if (i >= 18)
			{
				if (IsNewMultiStageOpen(i, -1))
				{
					mUnlockArea.Add(newStageNo[i - 18]);
				}
			}
		}

		// ロック用の鍵
		for (int i = 0; i < mLockObj.Length; ++i)
		{
			// The first ten locks follow areas 1 to 10. Later locks call IsNewMultiStageOpen with
			// i+8, so lock 10 follows index 18, which is stage 35.
			if (i < 10)
			{
				if (Scene_SingleAreaSelect.IsAreaUnlockButton(i + 1))
				{
					mLockObj[i].SetActive(false);
				}
			}
			else
			{
				if (IsNewMultiStageOpen(i + 8, -1))
				{
					mLockObj[i].SetActive(false);
				}
			}
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
	}

	// Use this for initialization
	void Start()
	{
		for( int i=0 ; i < mButton.Length ; i++ )
		{
			mButton[i].SetSendTarget(this);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Scrolling is switched off while any dialog is open, so a drag cannot move the pages
		// behind it.
		mScrollManager.SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());

		// Anchor 0 is the first page and anchor 3 the last; the arrow pointing past either end is
		// hidden.
		mLeftArrow.SetActive(mScrollManager.GetNowAnchorNo() != 0);
		mRightArrow.SetActive(mScrollManager.GetNowAnchorNo() != 3);
	}

	public void ClickButton(int _buttonNo)
	{
		// A scroll of 50 units or more is treated as a drag, not a tap, so releasing over a button
		// does not select it.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || mScrollManager.GetScrollLength() >= 50.0f)
		{
			return;
		}

		// 新たに追加したステージはアンロックされているかどうか判定する
		bool playFlg = false;

		if (_buttonNo <= 15)
		{
			// Stage n needs area n-5, the reverse of the mapping in OnEnable. Stages 0 to 5 pass
			// below regardless of this result.
			playFlg = Scene_SingleAreaSelect.IsAreaUnlockButton(_buttonNo - 5);
		}
		else if (_buttonNo >= 18 && _buttonNo != 1000)
		{
			// Here the button number is the stage number, such as 35, and not the 18 to 20 index
			// used in OnEnable. Button 17 matches no branch and is never accepted.
			playFlg = IsNewMultiStageOpen(-1, _buttonNo);
		}

		if (playFlg || _buttonNo <= 5 || _buttonNo == 16 || _buttonNo == 1000)
		{
			// SEを鳴らす
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
			// メインシーンに遷移する
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

			// ランダムのステージ番号を渡す
			if(	_buttonNo == 1000 )
			{
				// Random.Range with ints excludes the upper bound, so with 7 entries the index is
				// 0 to 6 and every unlocked stage can be picked.
				_buttonNo = (int)mUnlockArea[Random.Range( 0, mUnlockArea.Count )];
			}

			// 選んだステージ番号を保存
			SetSelectStageNo(_buttonNo);
		}
	}

	public void ClickTitleButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
	}

	public void ClickEraserSelectButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
	}


	public void ClickLeftArrowButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}
		// Moves one page back from the current anchor.
		mScrollManager.ForcingMove(mScrollManager.GetNowAnchorNo() - 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
	}

	public void ClicRightArrowButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}
		// Moves one page forward from the current anchor.
		mScrollManager.ForcingMove(mScrollManager.GetNowAnchorNo() + 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1f);
	}

	public void OnDisable()
	{
	}

}
