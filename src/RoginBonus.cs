/*
 * Runs a monthly login bonus calendar. On start it asks the network for the current time. If the
 * stored last-login date differs from today and fewer than 25 bonuses were claimed this month, it
 * awards the next point value, builds a 5-by-5 grid with check marks and animates today's mark.
 * The claim count and last date live in PlayerPrefs, and a new month or year resets them. The end
 * callback runs when no calendar is shown, or after the player closes it, which is allowed only
 * once the award message has appeared.
 */
using UnityEngine;
using System.Collections;

public class RoginBonus : MonoBehaviour 
{
	[SerializeField]
	private GameObject listDialog;
	[SerializeField]
	private GameObject dialogBack;
	[SerializeField]
	private OnlineAccessDialog accessDialog;
	[SerializeField]
	private tk2dSprite monthSprite;
	[SerializeField]
	private Transform cellBaseAnchor;
	[SerializeField]
	private Transform cellParentObj;
	[SerializeField]
	private ParticleSystem checkEffect;

	private TextMesh[] cellText;
	private tk2dSprite[] checkSprite;

	private const float CELL_INTERVAL = 112.0f;
	private const int CELL_MAX_NUM = 25;
	private const float POINT_OFFSET = 8.0f;

	private const string DEFINE_ROGIN_BONUS_DAY = "DEFINE_ROGIN_BONUS_DAY";
	private const string DEFINE_ROGIN_BONUS_MONTH = "DEFINE_ROGIN_BONUS_MONTH";
	private const string DEFINE_ROGIN_BONUS_YEAR = "DEFINE_ROGIN_BONUS_YEAR";
	private const string DEFINE_ROGIN_COUNT = "DEFINE_ROGIN_COUNT";

	//何日目まで点数何点って入れていってください
	private int[] bonusPointList = new int[CELL_MAX_NUM]{
		300,100,100,100,500,
		100,300,100,100,1000,
		100,100,300,100,1500,
		100,100,100,300,2000,
		100,100,100,100,3000
	};

	private System.Action callBackEndProcess;
	private InviteDialog inviteDialog;

	/// <summary>
	/// Set only when the award message opens, so CloseListDialog does nothing while the check mark
	/// animation is still running.
	/// </summary>
	private bool isCanClose;

	// Use this for initialization
	void Start () 
	{
		listDialog.transform.SetLocalScale (0, 0, 1);
		dialogBack.SetActive (false);

		cellText = new TextMesh[CELL_MAX_NUM];
		checkSprite = new tk2dSprite[CELL_MAX_NUM];

		// Without a connection, no bonus is checked or given, and the end callback fires here only
		// if it was registered before Start ran.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{	
			accessDialog.Show (false, true);
			SingletonCustom<NiftyNetwork>.Instance.CallNowTime (CallbackTime, true);
		}
		else
		{
			if (callBackEndProcess != null) {
				callBackEndProcess ();
			}
		}

		inviteDialog = GameObject.Find ("InviteDialog").GetComponent<InviteDialog> ();
	}

	void OnDisable()
	{
		StopCoroutine (DelayAnimationCheckMark (0, 0));
		// Cancels a pending DelayBonusGetDialog so the award message does not open after the
		// object is turned off.
		CancelInvoke ();
	}

	public void CallbackTime(NiftyNetwork.ReturnTime time)
	{	
		accessDialog.Hide ();
		if(time.success)
		{
			Scene_Title.showRecommendAppNo = time.appNum;
			Scene_Title.showRecommendTextNo = time.appTextNum;

			SaveFirstDateInvite (time.dateTime.Value);
			SaveDateInvite (time.dateTime.Value);
			// The && order matters. CheckRoginToday resets the count to 0 on a new month or year
			// before GetRoginCount is read, so the cap of 25 applies per month. Example: a last
			// login in the previous month with count 20 resets to 0, the cap check passes, and the
			// first cell's bonus is given.
			if (!CheckRoginToday (time.dateTime.Value) && GetRoginCount () < CELL_MAX_NUM)  {
				// The date is stored before the dialog opens, so a second run on the same day
				// finds it and skips the bonus.
				SetDate (time.dateTime.Value);
				OpenListDialog (time.dateTime.Value.Month);
			}
			else
			{
				if (callBackEndProcess != null) {
					callBackEndProcess ();
				}
			}

			// The second check runs last and wins: once the tenth invite reward is saved, the
			// exclamation is off even if help was never viewed.
			if (PlayerPrefs.GetInt (InviteMenuDialog.SAVE_INVITE_HELP, 0) == 0) {
				time.newInviteFlg = true;
			}

			if (PlayerPrefs.GetInt (InviteRewardDialog.SAVE_INVITE_REWARD_10, 0) != 0) {
				time.newInviteFlg = false;
			}

			inviteDialog.ShowExclalmation (time.newInviteFlg);
		}
		else
		{	
			if (callBackEndProcess != null) {
				callBackEndProcess ();
			}
			return;
		}
	}

	public void SaveFirstDateInvite(System.DateTime dateTime)
	{
		// Written once only, because later logins find the key present and skip the write.
		if (PlayerPrefs.GetString (InviteDialog.SAVE_FIRST_LOGIN_TIME, "none") == "none") {
			PlayerPrefs.SetString (InviteDialog.SAVE_FIRST_LOGIN_TIME, dateTime.ToString ("yyyy/MM/dd"));
		}
	}

	public void SaveDateInvite(System.DateTime dateTime)
	{
		PlayerPrefs.SetString (InviteDialog.SAVE_LOGIN_TIME, dateTime.ToString ("yyyy/MM/dd"));
	}

	private void SetDate(System.DateTime dateTime)
	{
		SetLastRoginDay (dateTime.Day);
		SetLastRoginMonth (dateTime.Month);
		SetLastRoginYear (dateTime.Year);
	}

	private bool CheckRoginToday(System.DateTime dateTime)
	{
		// Returns true only when day, month and year all match the stored date. A day mismatch
		// alone returns false and keeps the count; a month or year mismatch clears it first.
		bool ret = true;
	
		if (GetLastRoginDay () != dateTime.Day) {
			ret = false;
		}


		if (GetLastRoginMonth () != dateTime.Month) {
			RecetRoginData ();
			return false;
		}

		if (GetLastRoginYear () != dateTime.Year) {
			RecetRoginData ();
			return false;
		}

		return ret;
	}

	private void RecetRoginData()
	{
		Debug.Log ("reset");
		SetRoginCount (0);
		SetLastRoginDay (0);
		SetLastRoginMonth (0);
		SetLastRoginYear (0);
	}

	private void SetLastRoginDay(int _day)
	{
		PlayerPrefs.SetInt (DEFINE_ROGIN_BONUS_DAY, _day);
	}
	private int GetLastRoginDay()
	{
		return PlayerPrefs.GetInt (DEFINE_ROGIN_BONUS_DAY, 0);
	}
	private void SetLastRoginMonth(int _month)
	{
		PlayerPrefs.SetInt (DEFINE_ROGIN_BONUS_MONTH, _month);
	}
	private int GetLastRoginMonth()
	{
		return PlayerPrefs.GetInt (DEFINE_ROGIN_BONUS_MONTH, 0);
	}
	private void SetLastRoginYear(int _year)
	{
		PlayerPrefs.SetInt (DEFINE_ROGIN_BONUS_YEAR, _year);
	}
	private int GetLastRoginYear()
	{
		return PlayerPrefs.GetInt (DEFINE_ROGIN_BONUS_YEAR, 0);
	}

	private void AddRoginCount()
	{
		PlayerPrefs.SetInt (DEFINE_ROGIN_COUNT, GetRoginCount() + 1);
	}
	private void SetRoginCount(int _count)
	{
		PlayerPrefs.SetInt (DEFINE_ROGIN_COUNT, _count);
	}
	private int GetRoginCount()
	{
		return PlayerPrefs.GetInt (DEFINE_ROGIN_COUNT, 0);
	}

	private void OpenListDialog(int _nowMonth)
	{
		listDialog.transform.SetLocalScale (0, 0, 1);
		dialogBack.SetActive (true);
		iTween.ScaleTo (listDialog, iTween.Hash ("x", 1, "y", 1, "delay", 0.4f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
		// Must run before CreateCellObj, which reads the new count to decide which cells get check
		// marks and which one animates.
		GiveRoginBonus ();
		monthSprite.SetSprite ("rogin_" + _nowMonth);

		CreateCellObj ();
	}

	public void CloseListDialog()
	{
		if (!isCanClose)
			return;

		iTween.ScaleTo (listDialog, iTween.Hash ("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "CompleteCloseDialog", "oncompletetarget", this.gameObject));
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	private void CompleteCloseDialog()
	{
		dialogBack.SetActive (false);
		if (callBackEndProcess != null) {
			callBackEndProcess ();
		}
	}

	private void GiveRoginBonus()
	{
		AddRoginCount ();
		Debug.Log ("login: " + GetRoginCount ());
		// The count was just incremented, so count minus one indexes today's reward. The third
		// login of a month gives count 3 and bonusPointList[2].
		GameSaveData.AddEraserPoint (bonusPointList [GetRoginCount () - 1]);
		Debug.Log ("point:" + bonusPointList [GetRoginCount () - 1]);
	}
		
	private void CreateCellObj()
	{
		for (int i = 0; i < CELL_MAX_NUM; i++) {

			// Point text is built for today's cell and every later one, while earlier days get
			// only a check mark. With count 3, cells 2 to 24 get text and cells 0 to 2 get marks.
			if (i + 1 >= GetRoginCount ()) {	
				//ポイント用テキスト
				cellText [i] = (GameObject.Instantiate (Resources.Load ("RoginBonus/RoginBonusPointText"), transform.position, Quaternion.identity) as GameObject).GetComponent<TextMesh> ();
				cellText [i].transform.parent = cellParentObj;
				// Cells run left to right in rows of five, going down. Cell 7 sits in column 2,
				// row 1: anchor x plus 224, and anchor y minus 112 minus the 8 offset.
				cellText [i].transform.SetLocalPosition (cellBaseAnchor.localPosition.x + (i % 5) * CELL_INTERVAL, cellBaseAnchor.localPosition.y - ((i / 5) * CELL_INTERVAL) - POINT_OFFSET, -1.0f);
				cellText [i].transform.SetLocalScale (1f, 1f, 1f);
				cellText [i].text = bonusPointList [i] + "P";

				// Every fifth day gets the orange-red colour. Of the rest, days 1, 7, 13 and 19
				// switch from the default green to blue.
				if ((i + 1) % 5 == 0) {
					cellText [i].color = new Color (1.0f, 0.2f, 0.0f, 1.0f);
				}
				else {
					cellText [i].color = new Color (0.16f, 0.36f, 0.02f, 1.0f);
					switch (i + 1) {
						case 1:				case 7:				case 13:				case 19:
							cellText [i].color = new Color (0.29f, 0.34f, 0.9f, 1.0f);
							break;
					}
				}
			}

			//チェックマーク
			if (i < GetRoginCount ()) {			
				checkSprite [i] = (GameObject.Instantiate (Resources.Load ("RoginBonus/RoginBonusCheckMark"), transform.position, Quaternion.identity) as GameObject).GetComponent<tk2dSprite> ();
				checkSprite [i].transform.parent = cellParentObj;
				checkSprite [i].transform.SetLocalPosition (cellBaseAnchor.localPosition.x + (i % 5) * CELL_INTERVAL, cellBaseAnchor.localPosition.y - ((i / 5) * CELL_INTERVAL) - POINT_OFFSET, -2.0f);
				checkSprite [i].transform.SetLocalScale (1f, 1f, 1f);

				if (i + 1 == GetRoginCount ()) {
					AnimationObject (i);
				}
			}
		}
	}

	private void AnimationObject(int _no)
	{
		// The mark is hidden now and revealed after 2 seconds, which is longer than the dialog's
		// 0.8 second opening.
		checkSprite[_no].gameObject.SetActive (false);
		StartCoroutine (DelayAnimationCheckMark (2.0f, _no));
	}

	private IEnumerator DelayAnimationCheckMark(float _delay, int _no)
	{	
		yield return new WaitForSeconds (_delay);

		checkSprite[_no].gameObject.SetActive (true);
		// Starts at five times size and shrinks to 1 over 0.2 seconds, then CompleteCheckMarkAnim
		// is called by name.
		checkSprite[_no].transform.SetLocalScale (5, 5, 1);

		iTween.ScaleTo (checkSprite[_no].gameObject,
			iTween.Hash ("x", 1f, "y", 1f,
				"time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
				"oncomplete", "CompleteCheckMarkAnim", "oncompletetarget", this.gameObject));
		// The particle effect is moved onto the mark's world position, and the cell's point text
		// beneath it is hidden.
		checkEffect.transform.SetPositionX (checkSprite[_no].transform.position.x);
		checkEffect.transform.SetPositionY (checkSprite[_no].transform.position.y);

		cellText [_no].gameObject.SetActive (false);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.OBJ_HIT05);
	}
	 
	private void CompleteCheckMarkAnim()
	{
		checkEffect.Play ();
		Invoke ("DelayBonusGetDialog", 0.5f);
	}

	private void DelayBonusGetDialog()
	{
		// Uses the same count minus one index as GiveRoginBonus, so the message shows the points
		// just awarded.
		SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog (bonusPointList [GetRoginCount () - 1] + "Pを" + System.Environment.NewLine + "獲得しました！",
			null, string.Empty, 13f, false, 1.0f);
		isCanClose = true;
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.ONLINE_WIN);
	}

	public void SetCallBackEndProcess(System.Action _callBack)
	{
		// Set replaces any existing callbacks, Add chains another one, and Reset clears them all.
		callBackEndProcess = _callBack;
	}

	public void AddCallBackEndProcess(System.Action _callBack)
	{
		callBackEndProcess += _callBack;
	}

	public void ResetCallBackEndProcess()
	{
		callBackEndProcess = null;
	}
}
