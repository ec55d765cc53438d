/*
 * Drives the online profile screen. It loads the player's saved record in sceneOnline.myData into
 * the profileUser form, decides which fields may be edited, and sends the result to NiftyNetwork
 * as a sign-up or an update. Show must run first, because it sets firstSignUpFlg from PlayerPrefs,
 * snapshots the eraser settings and computes editOkFlg; Interactable, ClickEntry, Entry and
 * ClickReturn all read these. ClickEntry calls Entry directly when no identity field changed and
 * otherwise opens a confirmation dialog, while ClickDelete only opens a dialog and DeleteData
 * sends the request. Every network-calling method returns early while GetAccessFlg is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfile : MonoBehaviour
{
	[SerializeField]
	private Scene_Online sceneOnline;
	[SerializeField]
	private OnlineMain onlineMain;
	[SerializeField]
	private OnlineProfileUser sceneProfileUser;
	[SerializeField]
	private GameObject Frame;

	[SerializeField]
	private OnlineProfileUser profileUser;

	/// <summary>
	/// True when PlayerPrefs DEFINE_SIGNUP is 0 at Show. It makes every field editable, makes Entry
	/// call SignUp instead of UpdateData, and sends Return to the title instead of the main screen.
	/// </summary>
	private bool firstSignUpFlg = false;

	[SerializeField]
	private GameObject eraserFrame;
	[SerializeField]
	private GameObject profileFrame;
	[SerializeField]
	private GameObject buttonFrame;

	public const string DEFINE_PROFILE_EDIT_YEAR = "DEFINE_PROFILE_EDIT_YEAR";
	public const string DEFINE_PROFILE_EDIT_MONTH = "DEFINE_PROFILE_EDIT_MONTH";
	public const string DEFINE_PROFILE_EDIT_DAY = "DEFINE_PROFILE_EDIT_DAY";

	/// <summary>
	/// Set by CheckEdit. When false, Interactable(true) locks name, gender, age, address, club and
	/// subject but keeps tactics and achievements editable.
	/// </summary>
	private bool editOkFlg = true;

	/// <summary>
	/// Set by ClickEntry when any of the six identity fields differs from the saved record, and
	/// passed on to CallUpdateData.
	/// </summary>
	private bool editNoFlg = false;

	/// <summary>戻った時のための結果を保持して置く領域</summary>
	private int workEraser;
	/// <summary>
	/// Together with workEraser and workEditData, this is a snapshot of the eraser settings taken
	/// by Show unless the screen is entered from SELECT. ClickReturn writes them back into myData,
	/// so eraser changes are dropped on Return.
	/// </summary>
	private int workColor;
	private string workEditData;

	[SerializeField]
	private InputField name;
	[SerializeField]
	private Toggle boy;
	[SerializeField]
	private Toggle girl;
	[SerializeField]
	private InputField age;
	[SerializeField]
	private Button address;
	[SerializeField]
	private Button club;
	[SerializeField]
	private Button subject;
	[SerializeField]
	private Button tactics;
	[SerializeField]
	private Button achieve1;
	[SerializeField]
	private Button achieve2;
	[SerializeField]
	private Button achieveLink;

	/// <summary>削除</summary>
	[SerializeField]
	private GameObject deleteBt;

	/// <summary>はじめの性別決まるごとを無視するために使う</summary>
	private bool firstGenderFlg = false;

	/// <summary>前回と編集する時間を見て，編集できるかを見る切り替えボタンの表示</summary>
	[SerializeField]
	private GameObject changeButtonFrame;

	/// <summary>エントリーを押したか</summary>
	private bool entryFlg = false;

	/// <summary>
	/// RandomProfile draws from this pool when gender is 0; any other gender draws from GirlName.
	/// </summary>
	private string[] BoyName =
	{
		"たろう",
		"じろう",
		"たかし",
		"ひろし",
		"おさむ",
		"てつや",
		"つよし",
		"まこと",
		"けんじ",
		"だいすけ",
		"なおき",
		"たくや",
		"すすむ",
		"しげる",
		"いちろう",
		"よしお",
		"ゆうと",
		"しょうた",
		"つばさ",
		"たくみ",
		"けんじ",
		"わたる",
		"ゆうた",
		"けいすけ",
		"かずや",
		"とものり",
		"こうへい",
		"りょうへい",
		"ひろゆき",
		"ゆうや",
		"ともや",
		"きょうすけ",
		"けいいち",
		"えいじ",
		"ひろと",
		"あつし",
		"かずき",
		"ひろき",
		"けん",
		"しゅんすけ"
	};
	private string[] GirlName =
	{
		"はなこ",
		"さちよ",
		"かずこ",
		"ようこ",
		"あけみ",
		"まゆみ",
		"まい",
		"めぐみ",
		"あや",
		"みほ",
		"さおり",
		"あい",
		"みさと",
		"さくら",
		"あおい",
		"はるか",
		"あゆみ",
		"ひとみ",
		"ゆうこ",
		"ゆい",
		"あすか",
		"みどり",
		"みさき",
		"ゆみ",
		"みき",
		"あかね",
		"ゆり",
		"あずさ",
		"かな",
		"なな",
		"ちか",
		"あかり",
		"かなこ",
		"しずか",
		"しほ",
		"れいな",
		"ななこ",
		"えりか",
		"りか",
		"えり",
	};
	void Start()
	{
	}

	/// <summary>
	/// With flg false every input is locked, as is done while a dialog is open. With flg true the
	/// result depends on editOkFlg, so CheckEdit must run first.
	/// </summary>
	public void Interactable(bool flg)
	{
		if (flg)
		{
			if (this.editOkFlg)
			{
				this.name.interactable = true;
				this.boy.interactable = true;
				this.girl.interactable = true;
				this.age.interactable = true;
				this.address.interactable = true;
				this.club.interactable = true;
				this.subject.interactable = true;
				this.tactics.interactable = true;
				this.achieve1.interactable = true;
				this.achieve2.interactable = true;
				this.achieveLink.interactable = true;

				// The change button frame is shown only while identity fields are locked; pressing
				// it then opens the EDIT_NO dialog through ChangeBt.
				changeButtonFrame.SetActive(false);
			}
			else
			{
				this.name.interactable = false;
				this.boy.interactable = false;
				this.girl.interactable = false;
				this.age.interactable = false;
				this.address.interactable = false;
				this.club.interactable = false;
				this.subject.interactable = false;

				this.tactics.interactable = true;
				this.achieve1.interactable = true;
				this.achieve2.interactable = true;
				this.achieveLink.interactable = true;

				changeButtonFrame.SetActive(true);
			}
		}
		else
		{
			this.name.interactable = false;
			this.boy.interactable = false;
			this.girl.interactable = false;
			this.age.interactable = false;
			this.address.interactable = false;
			this.club.interactable = false;
			this.subject.interactable = false;
			this.tactics.interactable = false;
			this.achieve1.interactable = false;
			this.achieve2.interactable = false;
			this.achieveLink.interactable = false;
		}
	}

	private void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		// The click is ignored while a network access is in progress, after the click sound has
		// already played.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Restores the eraser snapshot taken in Show before leaving the screen.
		sceneOnline.myData.kindEraser = this.workEraser;
		sceneOnline.myData.differentColor = this.workColor;
		sceneOnline.myData.editEraser = this.workEditData;

		if (firstSignUpFlg)
		{
			sceneOnline.ToTitle();
		}
		else
		{
			sceneOnline.ToMain(0.5f);
		}
	}

	private bool CheckEdit()
	{
		if (firstSignUpFlg)
		{
			this.editOkFlg = true;
			return this.editOkFlg;
		}

		// Editing is allowed from midnight of the edit date. An edit time of 15:30 becomes 00:00
		// of that day, and any GetNowTime(0) from that moment on sets editOkFlg.
		System.DateTime now = SingletonCustom<NiftyNetwork>.Instance.GetEditTime();
		System.DateTime serverEdit = new System.DateTime(now.Year, now.Month, now.Day);

		if (SingletonCustom<NiftyNetwork>.Instance.GetNowTime(0) >= serverEdit)
		{
			this.editOkFlg = true;
		}
		else
		{
			this.editOkFlg = false;
		}

		return this.editOkFlg;
	}

	public bool GetEditOkFlg()
	{
		return this.editOkFlg;
	}

	/// <summary>切り替えボタンを押したら，入力可能できないダイアログを表示したい</summary>
	public void ChangeBt()
	{
		// Ignored while the help dialog is open; only a locked profile shows the EDIT_NO dialog.
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}
		if (!editOkFlg)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
		}
	}

	/// <summary>エントリー</summary>
	private void ClickEntry()
	{
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// A text input error blocks entry and shows the text dialog instead.
		if (sceneProfileUser.textErrorFlg)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_TEXT);
			Interactable(false);
			return;
		}

		// A first sign-up always asks for confirmation, whatever was changed.
		if (firstSignUpFlg)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK);
			Interactable(false);
		}
		else
		{
			// Only name, gender, age, subject, club and address are compared. A change to tactics,
			// achievements or eraser alone therefore goes straight to Entry without a confirmation
			// dialog.
			this.editNoFlg = false;
			if (sceneOnline.myData.name != sceneProfileUser.workName)
			{
				this.editNoFlg = true;
			}
			if (sceneOnline.myData.gender != sceneProfileUser.gender)
			{
				this.editNoFlg = true;
			}
			if (sceneOnline.myData.age != sceneProfileUser.workAge)
			{
				this.editNoFlg = true;
			}
			if (sceneOnline.myData.subject != sceneProfileUser.subject)
			{
				this.editNoFlg = true;
			}
			if (sceneOnline.myData.club != sceneProfileUser.club)
			{
				this.editNoFlg = true;
			}
			if (sceneOnline.myData.address != sceneProfileUser.address)
			{
				this.editNoFlg = true;
			}

			if (!this.editNoFlg)
			{
				Entry();
			}
			else
			{
				sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK);
				Interactable(false);
			}
		}
	}

	/// <summary>エントリー</summary>
	public void Entry()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		// SetMyData runs first; SignUp and UpdateData then read every value from
		// sceneOnline.myData.
		profileUser.SetMyData();
		if (firstSignUpFlg)
		{
			SignUp();
		}
		else
		{
			UpdateData();
		}
	}

	/// <summary>DELETEボタン</summary>
	private void ClickDelete()
	{
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Only opens the delete confirmation and locks input; the request itself is sent by
		// DeleteData.
		sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE);
		Interactable(false);
	}

	/// <summary>データを消す</summary>
	public void DeleteData()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// The access dialog stays up until CallbackDeleteData, which moves to the title on
		// success.
		sceneOnline.accessDialog.Show(false, false);
		SingletonCustom<NiftyNetwork>.Instance.CallDeleteData(CallbackDeleteData);
	}

	/// <summary>SELECT画面へ遷移</summary>
	private void ClickSelect()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		sceneOnline.ToSelect(0.5f);
	}

	/// <summary>表示する</summary>
	public void Show()
	{
		Frame.SetActive(true);
		ShowInit();
		// The frames start off-screen via ShowInit and slide in 0.5 s later.
		Invoke("ShowInvoke", 0.5f);

		// The previous state is recorded first because the rest of Show branches on it.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.PROFILE;

		if (PlayerPrefs.GetInt("DEFINE_SIGNUP", 0) == 0)
		{
			this.firstSignUpFlg = true;
			deleteBt.SetActive(false);

			//プロフィール初めて開いても，今の勲章のプロフィールの取得をしたい
			onlineMain.CheckAchieve(true);
		}
		else
		{
			this.firstSignUpFlg = false;
			deleteBt.SetActive(true);
		}

		// Random data is generated only for a first sign-up that did not come from SELECT, so
		// returning from SELECT leaves the form's other fields as they were.
		if (sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.SELECT)
		{
			if (firstSignUpFlg)
			{
				RandomProfile();
			}
		}

		// Coming back from SELECT, only the eraser is refreshed and the earlier snapshot is kept,
		// so Return still restores the eraser from before SELECT. Any other entry reloads the
		// whole form and retakes the snapshot.
		if (sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.SELECT)
		{
			SetEraser();
		}
		else
		{
			SetData();

			this.workEraser = sceneOnline.myData.kindEraser;
			this.workColor = sceneOnline.myData.differentColor;
			this.workEditData = sceneOnline.myData.editEraser;
		}


		sceneOnline.accessDialog.Hide();

		// CheckEdit must come before Interactable(true), which reads editOkFlg.
		CheckEdit();

		Interactable(true);

		// The help dialog appears only while DEFINE_FIRST_HELP_PROFILE is 0. Setting it to 1
		// straight away keeps it from showing again, and inputs stay locked while it is open.
		if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_PROFILE", 0) == 0)
		{
			sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
			Interactable(false);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_PROFILE", 1);
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	private void ShowInit()
	{
		// Off-screen start positions; Hide tweens back to these same values.
		this.eraserFrame.transform.localPosition = new Vector3(0.0f, 600.0f, this.eraserFrame.transform.localPosition.z);
		this.profileFrame.transform.localPosition = new Vector3(0.0f, -1100.0f, this.profileFrame.transform.localPosition.z);
		this.buttonFrame.transform.localPosition = new Vector3(0.0f, -300.0f, this.buttonFrame.transform.localPosition.z);
	}

	private void ShowInvoke()
	{
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>隠す</summary>
	/// <param name="time"></param>
	public void Hide(float time)
	{
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 600.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", -1100.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		// Frame is deactivated after time seconds; a value under 0.4 cuts off the 0.4 s slide.
		Invoke("HideInvoke", time);
	}

	/// <summary>フレームを隠す</summary>
	private void HideInvoke()
	{
		Frame.SetActive(false);
	}

	/// <summary>全部ランダムでデータを入力</summary>
	private void RandomProfile()
	{
		// Each index is drawn from 0 to its list length minus 1. Age uses the integer
		// Random.Range(6, 23), which excludes 23 and so gives 6 to 22.
		sceneOnline.myData.gender = Random.Range(0, OnlineUserData.GenderList.Length);
		if (sceneOnline.myData.gender == 0)
		{
			sceneOnline.myData.name = BoyName[Random.Range(0, BoyName.Length)];
		}
		else
		{
			sceneOnline.myData.name = GirlName[Random.Range(0, GirlName.Length)];
		}
		sceneOnline.myData.club = Random.Range(0, OnlineUserData.ClubList.Length);
		sceneOnline.myData.age = Random.Range(6, 23);
		sceneOnline.myData.subject = Random.Range(0, OnlineUserData.SubjectList.Length);
		sceneOnline.myData.address = Random.Range(0, OnlineUserData.AddressList.Length);
		sceneOnline.myData.tactics = Random.Range(0, OnlineUserData.TacticsList.Length);
		sceneOnline.myData.kindEraser = 0;
		sceneOnline.myData.differentColor = 0;
		sceneOnline.myData.win = 0;
		sceneOnline.myData.lose = 0;
		sceneOnline.myData.achieve1 = 1;
		sceneOnline.myData.achieve2 = 0;
		sceneOnline.myData.achieveLink = 0;
	}

	/// <summary>プロフィールにデータをセットしたい</summary>
	private void SetData()
	{
		// Pushes every saved field into the form and applies them with Commit. SetEraser below
		// touches only the eraser and uses CommitEraser.
		profileUser.SetName(sceneOnline.myData.name);
		profileUser.SetGender(sceneOnline.myData.gender);
		profileUser.SetAge(sceneOnline.myData.age);
		profileUser.SetSubject(sceneOnline.myData.subject);
		profileUser.SetClub(sceneOnline.myData.club);
		profileUser.SetAddrress(sceneOnline.myData.address);
		profileUser.SetTactics(sceneOnline.myData.tactics);
		profileUser.SetEraser(sceneOnline.myData.kindEraser, sceneOnline.myData.differentColor);
		profileUser.SetEditEraser(sceneOnline.myData.editEraser);

		profileUser.SetAchieve1(sceneOnline.myData.achieve1);
		profileUser.SetAchieve2(sceneOnline.myData.achieve2);
		profileUser.SetAchieveLink(sceneOnline.myData.achieveLink);

		profileUser.Commit();
	}

	/// <summary>消しゴムのみ取得する</summary>
	private void SetEraser()
	{
		profileUser.SetEraser(sceneOnline.myData.kindEraser, sceneOnline.myData.differentColor);
		profileUser.SetEditEraser(sceneOnline.myData.editEraser);
		profileUser.CommitEraser();
	}

	/// <summary>サインアップ</summary>
	public void SignUp()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// The access dialog is shown after the request has been issued, and CallbackSignUp hides
		// it.
		SingletonCustom<NiftyNetwork>.Instance.CallSignUp(sceneOnline.myData.name,
															sceneOnline.myData.kindEraser,
															sceneOnline.myData.differentColor,
															sceneOnline.myData.gender,
															sceneOnline.myData.age,
															sceneOnline.myData.subject,
															sceneOnline.myData.club,
															sceneOnline.myData.address,
															sceneOnline.myData.tactics,
															sceneOnline.myData.achieve1,
															sceneOnline.myData.achieve2,
															sceneOnline.myData.achieveLink,
															sceneOnline.myData.editEraser,
															CallbackSignUp);

		sceneOnline.accessDialog.Show(false, true);
	}

	/// <summary>データを更新する</summary>
	public void UpdateData()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Sends the same fields as SignUp, plus editNoFlg from the last ClickEntry comparison.
		SingletonCustom<NiftyNetwork>.Instance.CallUpdateData(sceneOnline.myData.name,
																sceneOnline.myData.kindEraser,
																sceneOnline.myData.differentColor,
																sceneOnline.myData.gender,
																sceneOnline.myData.age,
																sceneOnline.myData.subject,
																sceneOnline.myData.club,
																sceneOnline.myData.address,
																sceneOnline.myData.tactics,
																sceneOnline.myData.achieve1,
																sceneOnline.myData.achieve2,
																sceneOnline.myData.achieveLink,
																editNoFlg,
																sceneOnline.myData.editEraser,
																CallbackUpdateData);

		sceneOnline.accessDialog.Show(false, false);
	}

	/// <summary>タップ音</summary>
	public void SePlay()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	/// <summary>性別タップ音</summary>
	public void SePlayGender()
	{
		// Only the first call is silent; every later call plays the tap sound.
		if (!firstGenderFlg)
		{
			firstGenderFlg = true;
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	////////////////////////////////////////////////////////////////////

	/// <summary>サインアップのコールバック関数</summary>
	/// <param name="value"></param>
	public void CallbackSignUp(NiftyNetwork.ReturnValue value)
	{
		// With the debug failure switch on, the result is forced to failure and the switch is
		// toggled through ClickSwitch.
		if (sceneOnline.debugFailed.DebugFailedFlg)
		{
			value.success = false;
			sceneOnline.debugFailed.ClickSwitch();
		}

		sceneOnline.accessDialog.Hide();
		// On failure the screen stays on the profile and shows the failure dialog; on success it
		// moves to main.
		if (!value.success)
		{
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}

		sceneOnline.ToMain(0.5f);
	}

	/// <summary>データ更新のコールバック</summary>
	/// <param name="value"></param>
	public void CallbackUpdateData(NiftyNetwork.ReturnValue value)
	{
		if (sceneOnline.debugFailed.DebugFailedFlg)
		{
			value.success = false;
			sceneOnline.debugFailed.ClickSwitch();
		}

		sceneOnline.accessDialog.Hide();
		if (value.success)
		{
			// After a successful update, editOkFlg is recomputed and onlineMain.checkAchieveFlg is
			// cleared before moving to main.
			CheckEdit();
			onlineMain.checkAchieveFlg = false;
		}
		else
		{
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}

		sceneOnline.ToMain(0.5f);
	}

	/// <summary>データ削除のコールバック</summary>
	/// <param name="value"></param>
	public void CallbackDeleteData(NiftyNetwork.ReturnValue value)
	{
		// Unlike the other two callbacks, this one has no debug failure check.
		if (value.success)
		{
			Debug.Log("データが消えました");
			// Clearing DEFINE_SIGNUP makes the next Show treat the player as a first sign-up. The
			// win and lose counters and the reward data are reset as well.
			PlayerPrefs.SetInt("DEFINE_SIGNUP", 0);

			PlayerPrefs.SetInt("DEFINE_BEFORE_WIN", 0);
			PlayerPrefs.SetInt("DEFINE_BEFORE_LOSE", 0);
			PlayerPrefs.Save();

			OnlineRewardManager.DataReset();

			sceneOnline.ToTitle();
		}
		else
		{
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			sceneOnline.accessDialog.Hide();
		}
	}
	////////////////////////////////////////////////////////////////////
}
