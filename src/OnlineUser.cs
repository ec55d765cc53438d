/*
 * Shows one player's profile card and a 3D model of their eraser. The Set methods store each value
 * and write its text at once, and list-indexed values that run past their list fall back to entry
 * 0. Commit builds the eraser model, and 0.1 s later CommitInvoke rewrites every text from the
 * stored fields and sizes and tints the name frame. myFlg chooses whether the eraser edit data
 * comes from local save data or from SetEditEraser, and whether the result goes into the scene's
 * own or rival record.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class OnlineUser : MonoBehaviour
{
	[SerializeField] private TextMesh textAchieve;
	[SerializeField] private TextMesh textName;
	[SerializeField] private TextMesh textGender;
	[SerializeField] private TextMesh textAge;
	[SerializeField] private TextMesh textSubject;
	[SerializeField] private TextMesh textClub;
	[SerializeField] private TextMesh textAddress;
	[SerializeField] private TextMesh textBattle;
	[SerializeField] private TextMesh textTactics;

	private string achieve;
	private string name;
	private int eraser;
	private string editEraser;
	private int color;
	private int gender;
	private int age;
	private int subject;
	private int club;
	private int address;
	private int win;
	private int lose;
	private int tactics;

	private GameObject eraserObject;

	[SerializeField] private Scene_Online sceneOnline;
	[SerializeField] public SelectPuckManager mSelectPuckManager;

	private GameObject mSelectEraserObj;														// 生成した選択イレイサーを保持
	[SerializeField] private GameObject mSelectEraserAnchor;

	public GameObject frame;
	[SerializeField] private tk2dSprite nameFrame;

	/// <summary>
	/// When true, the card shows the local player: custom eraser data is read from local storage
	/// and written back to sceneOnline.myData.
	/// </summary>
	[SerializeField] private bool myFlg = true;

	private GameObject onlineRewardEffect;

	///<summary>
	///呼び出し
	///</summary>
	void Start()
	{
		Init();
	}

	///<summary>
	///初期化
	///</summary>
	private void Init()
	{
		textAchieve.text = string.Empty;
		textName.text = string.Empty;
		textGender.text = string.Empty;
		textAge.text = string.Empty;
		textSubject.text = string.Empty;
		textClub.text = string.Empty;
		textAddress.text = string.Empty;
		textBattle.text = string.Empty;
		if(textTactics != null)
		{
			textTactics.text = string.Empty;
		}

	}

	public void Commit()
	{
		CreateSelectEraser(eraser, editEraser);
        // CommitInvoke reads achieve and name, so SetAchieve and SetName must have been called
        // before this.
        Invoke("CommitInvoke", 0.1f);
	}

	private void CommitInvoke()
	{
		textAchieve.text = achieve;
		textName.text = name;
		textGender.text = OnlineUserData.GenderList[gender];
		textAge.text = age + "才";
		textSubject.text = OnlineUserData.SubjectList[subject];
		textClub.text = OnlineUserData.ClubList[club];
		textAddress.text = OnlineUserData.AddressList[address];
		textBattle.text = win + "勝" + lose + "敗";
		if(textTactics != null)
		{
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}
		// A gender index of 0 tints the frame blue. Any other index tints it pink.
		if(gender == 0){
			nameFrame.color = new Color(0.78f, 0.9f, 1.0f);
		}else{
			nameFrame.color = new Color(1.0f, 0.85f, 0.96f);
		}
		int totalCount = 0;
		// The frame widens to 2.0 when the longer of the title and name has at least 7 characters.
		// For example, a 5-character name with an 8-character title gives 8 and a wide frame.
		// Otherwise the width is 1.25.
		if(achieve.Length > name.Length)
		{
			totalCount = achieve.Length;
		}
		else
		{
			totalCount = name.Length;
		}
		if(totalCount >= 7){
			nameFrame.scale = new Vector3(2.0f, nameFrame.scale.y, nameFrame.scale.z);
		}
		else
		{
			nameFrame.scale = new Vector3(1.25f, nameFrame.scale.y, nameFrame.scale.z);
		}
       
	}

	///<summary>
	///称号の設定
	///</summary>
	public void SetAchieve(int _achieve1, int _achieve2, int _achieveLink)
	{

		// If any of the three indices is out of range, all three reset to 0 together, so a title
		// is never built from a mix of valid and reset parts.
		if(OnlineUserData.AchiveList.Length <= _achieve1)
		{
			_achieve1 = 0;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if(OnlineUserData.AchiveList.Length <= _achieve2)
		{
			_achieve1 = 0;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if(OnlineUserData.AchiveLinkList.Length <= _achieveLink)
		{
			_achieve1 = 0;
			_achieve2 = 0;
			_achieveLink = 0;
		}

		// With no chosen title, the first part is picked from the win count. Call SetBattle first,
		// or the win count used here is the old or default one.
		if(_achieve1 == 0 && _achieve2 == 0)
		{
			_achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(win);
			_achieve2 = 0;
			_achieveLink = 0;
		}

		// Only column 0 of the two-dimensional title list is used. The shown title reads first
		// part, then link, then second part.
		achieve = OnlineUserData.AchiveList[_achieve1,0] + OnlineUserData.AchiveLinkList[_achieveLink] + OnlineUserData.AchiveList[_achieve2,0];
		textAchieve.text = achieve;
	}

	///<summary>
	///名前の設定
	///</summary>
	public void SetName(string _name)
	{
		name = _name;
		textName.text = name;
	}

	///<summary>
	///使用イレイサの設定
	///</summary>
	public void SetEraser(int _eraser, int _color)
	{
		eraser = _eraser;
		color = _color;
	}

	///<summary>
	///イレイサEDITの設定
	///</summary>
	public void SetEditEraser(string _edit)
	{
		editEraser = _edit;
	}

	///<summary>
	///性別の設定
	///</summary>
	public void SetGender(int _gender)
	{
		gender = _gender;
		if(OnlineUserData.GenderList.Length <= gender)
		{
			gender = 0;
		}
		textGender.text = OnlineUserData.GenderList[gender];
	}

	///<summary>
	///年齢の設定
	///</summary>
	public void SetAge(int _age)
	{
		age = _age;
		textAge.text = age + "才";
	}

	///<summary>
	///得意科目の設定
	///</summary>
	public void SetSubject(int _subject)
	{
		subject = _subject;
		if(OnlineUserData.SubjectList.Length <= subject)
		{
			subject = 0;
		}
		textSubject.text = OnlineUserData.SubjectList[subject];
	}

	///<summary>
	///部活の設定
	///</summary>
	public void SetClub(int _club)
	{
		club = _club;
		if(OnlineUserData.ClubList.Length <= club)
		{
			club = 0;
		}
		textClub.text = OnlineUserData.ClubList[club];
	}

	///<summary>
	///都道府県の設定
	///</summary>
	public void SetAddrress(int _address)
	{
		address = _address;
		if(OnlineUserData.AddressList.Length <= address)
		{
			address = 0;
		}
		textAddress.text = OnlineUserData.AddressList[address];
	}

	///<summary>
	///バトル戦績の設定
	///</summary>
	public void SetBattle(int _win, int _lose)
	{
		win = _win;
		lose = _lose;
		textBattle.text = win + "勝" + lose + "敗";
	}

	///<summary>
	///戦術の設定
	///</summary>
	public void SetTactics(int _tactics)
	{
		tactics = _tactics;
		if(OnlineUserData.TacticsList.Length <= tactics)
		{
			tactics = 0;
		}
		if(textTactics != null)
		{
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}
	}

	//---------------------------------------------------------------------------
	// イレイサー選択メニューで選択したパズルを生成する
	// 引　数 ： _no イレイサー番号, _editData EDITデータ
	// 戻り値 ： なし
	//---------------------------------------------------------------------------
	void CreateSelectEraser(int _no, string _editData)
	{
		// 生成した選択イレイサーを削除
		if(mSelectEraserObj != null)
		{
			Destroy(mSelectEraserObj);
		}
		// Any colour value other than 0 is treated as colour 1.
		if(color == 0){
			PuckStatusManager.SetUseEraserColor(0);
		}else{
			PuckStatusManager.SetUseEraserColor(1);
		}
		// 生成するイレイサーの設定を取得し、生成
		if(_no < CustomDataManager.ERASER_FIRST_NO)
		{
			if(PuckStatusManager.GetUseEraserColor() == 0)
			{
				mSelectEraserObj = (GameObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no, false).gameObject);
			}
			else
			{
				mSelectEraserObj = (GameObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no, true).gameObject);
			}
		}else
		{
			string _newEditData;
			if(myFlg){
				_newEditData = CustomDataManager.GetCustomEraserData(_no);
			}else{
				_newEditData = _editData; 
			}
			// Custom erasers come from the local player's saved data when myFlg is set, or from
			// the edit string received through SetEditEraser otherwise.
			mSelectEraserObj = SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser(CustomDataManager.ConvertCustomEraserData(_newEditData), Vector3.zero, Quaternion.identity, true, false).gameObject;
		}
		mSelectEraserObj.transform.parent = mSelectEraserAnchor.transform;
		mSelectEraserObj.transform.localPosition = Vector3.zero;
		mSelectEraserObj.transform.localRotation = Quaternion.identity;

		float eraserSize = 0.6f;
		if(_no < CustomDataManager.ERASER_FIRST_NO)
		{
			mSelectPuckManager.SetEraserScale(mSelectEraserObj.transform, _no);
		}
		else
		{
			string _newEditData;
			if(myFlg){
				_newEditData = CustomDataManager.GetCustomEraserData(_no);
			}else{
				_newEditData = _editData; 
			}
			// Custom erasers are scaled by 100 × (TOTAL_GRID_SIZE − eraserSize + 1). A custom size
			// equal to the grid size gives 100, and each step smaller adds another 100. Built-in
			// erasers keep 0.6 on top of SetEraserScale.
			eraserSize = 100.0f * (CustomGridManager.TOTAL_GRID_SIZE - CustomDataManager.ConvertCustomEraserData(_newEditData).eraserSize + 1);
		}
		mSelectEraserObj.transform.localScale = (mSelectEraserObj.transform.localScale * eraserSize);
		// In single mode the eraser's colour is reapplied from the colour chosen above.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)		// シングルモードの時は色を戻す
		{
			mSelectEraserObj.GetComponent<MainObjectEraser>().ChangeEraserColor(true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetUseEraserColor(), 1);
		}
		// 図鑑用なので移動と説明を削除
		Destroy(mSelectEraserObj.rigidbody);
		Destroy(mSelectEraserObj.transform.FindChild("Effect").gameObject);
		Destroy(mSelectEraserObj.GetComponent<MainObjectEraser>());
		CalcManager.mCalcVector3.x = 40.0f;
		CalcManager.mCalcVector3.y = 240.0f;
		CalcManager.mCalcVector3.z = 20.0f;
		// Turns the model (40, 240, 20) degrees in world space. The angles go through the shared
		// scratch vector in CalcManager.
		mSelectEraserObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
		if(myFlg){
			// For the local player the kind and saved edit data are both recorded. For the rival
			// only the kind is recorded.
			sceneOnline.myData.kindEraser = _no;
			sceneOnline.myData.editEraser = CustomDataManager.GetCustomEraserData(_no);
		}else{
			sceneOnline.rivalData.kindEraser = _no;
		}
		PuckStatusManager.SetOnlineUseEraserColor(color, myFlg);
		// The previous reward effect is destroyed before a new one is taken, so repeated Commit
		// calls don't pile up effects.
		if(onlineRewardEffect != null)
		{
			Destroy(onlineRewardEffect);
		}
		onlineRewardEffect = mSelectEraserObj.GetComponent<MainObjectEraser>().GetOnlineRewardEffect();
		mSelectEraserObj.GetComponent<MainObjectEraser>().ShowOnlineRewardEffect(true);
	}
}
