/*
 * Holds the player's profile for the online screen, keeping stored values in fields and mirroring
 * them into the name and age inputs, gender toggles and choice labels. Values arrive through the
 * Set methods; Commit builds the eraser preview at once and, 0.1 s later, CommitInvoke pushes
 * every stored value into the UI, clamping list indices. SetMyData reads the edited UI back and
 * copies everything into sceneOnline.myData, which CreateSelectEraser also writes the eraser
 * choice to. ShowList and ShowAchieveList spawn pop-up lists under listParent that call back into
 * the setters, and seInterval is a sound throttle shared with OnlineProfileList.Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileUser : MonoBehaviour {

    [SerializeField]
    private OnlineProfile onlineProfile;

    // 名前
    [SerializeField]
    private InputField textName;

    // 性別
    [SerializeField]
    private Toggle toggleBoy;
    [SerializeField]
    private Toggle toggleGirl;

    // 年齢
    [SerializeField]
    private InputField textAge;

    // 教科
    [SerializeField]
    private Text textSubject;

    // 部活
    [SerializeField]
    private Text textClub;

    // 住所
    [SerializeField]
    private Text textAddress;

    // 作戦
    [SerializeField]
    private Text textTactics;

    // 実績１
    [SerializeField]
    private Text textAchieve1;

    // 実績２
    [SerializeField]
    private Text textAchieve2;

    // 実績リンクワード
    [SerializeField]
    private Text textAchieveLink;


    // データベースに保存
    private string name;
    /// <summary>
    /// Eraser number and color index set by SetEraser and read by CreateSelectEraser; color 0 stays
    /// 0 and any other value selects color 1.
    /// </summary>
    private int eraser;
    private string editEraser;
    private int color;
    /// <summary>
    /// 0 when toggleBoy is on and 1 otherwise, per SetMyData; CommitInvoke turns the value back
    /// into the two toggles.
    /// </summary>
    public int gender;
    private int age;
    /// <summary>
    /// Indices into the OnlineUserData lists; public so OnlineProfileList.Show can read the current
    /// choice to position its list.
    /// </summary>
    public int subject;
    public int club;
    public int address;
    public int tactics;
    public int achieve1;
    public int achieve2;
    public int achievelink;

    // 編集中
    public string workName;
    /// <summary>
    /// workName and workAge are refreshed from the inputs every frame in Update.
    /// </summary>
    public int workAge;

    [SerializeField]
    private Scene_Online sceneOnline;

    [SerializeField]
    public SelectPuckManager mSelectPuckManager;

    private GameObject mSelectEraserObj = null;

    [SerializeField]
    private GameObject mSelectEraserAnchor;

    public bool textErrorFlg;

    private GameObject onlineRewardEffect;

    /// <summary>
    /// Counted down by Update; OnlineProfileList.Hide plays its sound only at or below 0 and then
    /// resets it to 0.2.
    /// </summary>
    public float seInterval;

    [SerializeField]
    private OnlineProfileList onlineProfileList;
    /// <summary>
    /// Only the latest spawned list is kept here, so HideList and HideAchieveList close that one.
    /// </summary>
    private OnlineProfileList profileList;

    [SerializeField]
    private OnlineAchieveList onlineAchieveList;
    private OnlineAchieveList achieveList;

    [SerializeField]
    private GameObject listParent;

    // Use this for initialization
    void Start () {
        Init ();
    }
	
	// Update is called once per frame
	void Update () {
        workName = textName.text;
        // Parsed every frame; an empty or non-numeric age field reads as 0.
        int.TryParse (textAge.text, out workAge);

        if (seInterval > 0) {
            seInterval -= Time.deltaTime;
        }
    }

    private void Init(){
        textName.text = string.Empty;
        // Concatenating 0 makes the age field read 0 instead of staying empty.
        textAge.text = string.Empty + 0;
        textClub.text = string.Empty;
        textAddress.text = string.Empty;
        textTactics.text = string.Empty;
        textAchieve1.text = string.Empty;
        textAchieve2.text = string.Empty;
        textAchieveLink.text = string.Empty;
    }

    public void Commit(){

        // The eraser preview is built immediately; the UI fill waits 0.1 s in CommitInvoke.
        CreateSelectEraser(eraser);

        Invoke ("CommitInvoke", 0.1f);
    }

    public void CommitEraser(){
        CreateSelectEraser(eraser);
    }

    private void CommitInvoke(){

        textName.text = name;

        if(gender == 1){
            toggleBoy.isOn = false;
            toggleGirl.isOn = true;
        } else {
            toggleBoy.isOn = true;
            toggleGirl.isOn = false;
        }

        textAge.text = string.Empty + age;

        // Each index at or past the end of its list is reset to 0 and written back to the field
        // before use; only that upper bound is checked.
        if(OnlineUserData.SubjectList.Length <= subject){
            subject = 0;
        }
        textSubject.text = OnlineUserData.SubjectList[subject];

        if(OnlineUserData.ClubList.Length <= club){
            club = 0;
        }
        textClub.text = OnlineUserData.ClubList[club];

        if(OnlineUserData.AddressList.Length <= address){
            address = 0;
        }
        textAddress.text = OnlineUserData.AddressList[address];

        if(OnlineUserData.TacticsList.Length <= tactics){
            tactics = 0;
        }
        textTactics.text = OnlineUserData.TacticsList[tactics];

        // AchiveList is two-dimensional: GetLength(0) counts its rows and column 0 holds the label
        // shown.
        if(OnlineUserData.AchiveList.GetLength(0) <= achieve1){
            achieve1 = 0;
        }
        textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];

        if(OnlineUserData.AchiveList.GetLength(0) <= achieve2){
            achieve2 = 0;
        }
        textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];

        if(OnlineUserData.AchiveLinkList.Length <= achievelink){
            achievelink = 0;
        }
        textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];
    }

    /// <summary>
    /// プレイヤーのデータにセット
    /// </summary>
    public void SetMyData(){

        // Only name, gender and age are read back from the UI; the list-chosen fields already hold
        // what the setters stored.
        name = textName.text;

        if(toggleBoy.isOn){
            gender = 0;
        } else {
            gender = 1;
        }

        // TryParse leaves age at 0 when the text isn't a number.
        int.TryParse(textAge.text, out age);

        sceneOnline.myData.name = name;
        sceneOnline.myData.gender = gender;
        sceneOnline.myData.age = age;
        sceneOnline.myData.subject = subject;
        sceneOnline.myData.club = club;
        sceneOnline.myData.address = address;
        sceneOnline.myData.tactics = tactics;
        sceneOnline.myData.achieve1 = achieve1;
        sceneOnline.myData.achieve2 = achieve2;
        sceneOnline.myData.achieveLink = achievelink;
    }

    public void NameCheck(){
        // Accepts 1 to 7 characters with at least one non-whitespace character, setting
        // textErrorFlg on each failure. E.g. abcdefgh (8) fails on length; three spaces pass the
        // length checks but are all whitespace, so the input is also cleared.
        if(textName.text.Length < 1){
            textErrorFlg = true;
            return;
        }

        if(textName.text.Length > 7){
            textErrorFlg = true;
            return;
        }

        bool isSpace = true;
        for (int i = 0; i < textName.text.Length; i++)
        {
            if (! char.IsWhiteSpace(textName.text, i))
            {
                isSpace = false;
                break;
            }
        }

        if (isSpace)
        {
            Debug.Log("スペース");
            textName.text = string.Empty;
            textErrorFlg = true;
            return;
        }
        textErrorFlg = false;
    }

    /// <summary>
    /// 名前
    /// </summary>
    public void SetName(string _name){
        // Stores and displays the name; SetMyData later overwrites the field from whatever the
        // input then holds.
        name = _name;
        textName.text = name;
    }

    /// <summary>
    /// 消しゴム
    /// </summary>
    public void SetEraser(int _eraser, int _color){
        eraser = _eraser;

        color = _color;
    }

    public void SetEditEraser(string _edit){
        editEraser = _edit;
    }

    /// <summary>
    /// 性別
    /// </summary>
    /// <param name="_gender">_name.</param>
    public void SetGender(int _gender){
        // Only the field changes; the toggles follow at the next CommitInvoke.
        gender = _gender;
    }

    /// <summary>
    /// 年齢
    /// </summary>
    /// <param name="_age">_name.</param>
    public void SetAge(int _age){
        age = _age;
        textAge.text = string.Empty + age;
    }

    /// <summary>
    /// 教科
    /// </summary>
    /// <param name="_subject">_name.</param>
    public void SetSubject(int _subject){
        subject = _subject;

        // Same clamp as CommitInvoke: 7 against a 5-entry list becomes 0 and the first entry is
        // shown.
        if(OnlineUserData.SubjectList.Length <= subject){
            subject = 0;
        }
        textSubject.text = OnlineUserData.SubjectList[subject];
    }

    /// <summary>
    /// 部活
    /// </summary>
    /// <param name="_club">_name.</param>
    public void SetClub(int _club){
        club = _club;

        if(OnlineUserData.ClubList.Length <= club){
            club = 0;
        }
        textClub.text = OnlineUserData.ClubList[club];
    }

    /// <summary>
    /// 住所
    /// </summary>
    /// <param name="_address">_name.</param>
    public void SetAddrress(int _address){
        address = _address;

        if(OnlineUserData.AddressList.Length <= address){
            address = 0;
        }
        textAddress.text = OnlineUserData.AddressList[address];
    }

    /// <summary>
    /// 作戦
    /// </summary>
    /// <param name="_tactics">_name.</param>
    public void SetTactics(int _tactics){
        tactics = _tactics;

        if(OnlineUserData.TacticsList.Length <= tactics){
            tactics = 0;
        }
        textTactics.text = OnlineUserData.TacticsList[tactics];
    }

    /// <summary>
    /// 実績１
    /// </summary>
    /// <param name="_achieve">_name.</param>
    public void SetAchieve1(int _achieve){
        achieve1 = _achieve;

        if(OnlineUserData.AchiveList.GetLength(0) <= achieve1){
            achieve1 = 0;
        }

        textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];
    }

    /// <summary>
    /// 実績２
    /// </summary>
    /// <param name="_achieve">_name.</param>
    public void SetAchieve2(int _achieve){
        achieve2 = _achieve;

        if(OnlineUserData.AchiveList.GetLength(0) <= achieve2){
            achieve2 = 0;
        }

        textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];
    }

    /// <summary>
    /// 実績リンクワード
    /// </summary>
    /// <param name="_achieve">_name.</param>
    public void SetAchieveLink(int _achieve){
        achievelink = _achieve;

        if(OnlineUserData.AchiveLinkList.Length <= achievelink){
            achievelink = 0;
        }
        textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];
    }

    /// <summary>
    /// 選択中の消しゴム作成
    /// </summary>
    private void CreateSelectEraser(int _no){

        // 前に出てた消しゴムを破棄
        if(mSelectEraserObj != null){
            Destroy(mSelectEraserObj);
        }

        // Any nonzero color collapses to 1 before becoming the global use-color.
        if(color == 0){
            PuckStatusManager.SetUseEraserColor(0);
        } else {
            PuckStatusManager.SetUseEraserColor(1);
        }

        // ノーマル/再生産消しゴムと編集消しゴムの場合で作り方が違う
        if(_no< CustomDataManager.ERASER_FIRST_NO){
            // Numbers below ERASER_FIRST_NO clone an eraser from GlobalEraserManager, with the
            // bool taken from the use-color just set; other numbers are built from that number's
            // custom data.
            if (PuckStatusManager.GetUseEraserColor() == 0) {
                mSelectEraserObj = (GameObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no, false).gameObject);
            } else {
                mSelectEraserObj = (GameObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no, true).gameObject);
            }

        } else {
			mSelectEraserObj = SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser( CustomDataManager.ConvertCustomEraserData(CustomDataManager.GetCustomEraserData(_no)),
				Vector3.zero, Quaternion.identity, true, false ).gameObject;

        }
		// Parenting to the anchor with zero local position and rotation makes the scale and tilt
		// below relative to it.
		mSelectEraserObj.transform.parent = mSelectEraserAnchor.transform;
        mSelectEraserObj.transform.localPosition = Vector3.zero;
        mSelectEraserObj.transform.localRotation = Quaternion.identity;

        // 大きさ変更
        float ajustSizeRate = 0.65f;
        // 企業消しゴムの時は別処理
        if(_no < CustomDataManager.ERASER_FIRST_NO){
            mSelectPuckManager.SetEraserScale(mSelectEraserObj.transform, _no);
        } else {
            // Custom erasers drop the 0.65 and scale by 120 * (TOTAL_GRID_SIZE - eraserSize + 1),
            // so a smaller eraserSize gives a larger factor; eraserSize comes from
            // sceneOnline.myData.editEraser, which this method only reassigns further down, so the
            // value on entry is used.
            ajustSizeRate = 120f * (CustomGridManager.TOTAL_GRID_SIZE - CustomDataManager.ConvertCustomEraserData(sceneOnline.myData.editEraser).eraserSize + 1f);
        }
        mSelectEraserObj.transform.localScale = mSelectEraserObj.transform.localScale * ajustSizeRate;

        // タイトル画面ならごまかすために色を辞める
        if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1){
            mSelectEraserObj.GetComponent<MainObjectEraser>().ChangeEraserColor(true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetUseEraserColor(), 1);
        }

        // もう呼ばれないので
        Destroy(mSelectEraserObj.rigidbody);
        Destroy(mSelectEraserObj.transform.FindChild("Effect").gameObject);
        // Destroy takes effect at the end of the frame, so the MainObjectEraser lookups below
        // still find the component.
        Destroy(mSelectEraserObj.GetComponent<MainObjectEraser>());

        // 位置調整（上から見た感じ）
        CalcManager.mCalcVector3.x = 40f;
        CalcManager.mCalcVector3.y = 240f;
        CalcManager.mCalcVector3.z = 20f;
        mSelectEraserObj.transform.Rotate(CalcManager.mCalcVector3);

        // myData's kindEraser and editEraser follow every preview build.
        sceneOnline.myData.kindEraser = _no;
        sceneOnline.myData.editEraser = CustomDataManager.GetCustomEraserData(_no);

        // 前に出てた消しゴムのレアエフェクト消す
        if(onlineRewardEffect != null){
            Destroy(onlineRewardEffect);
        }

        // The old reward effect was destroyed above; the new eraser's effect is kept so the next
        // call can remove it.
        onlineRewardEffect = mSelectEraserObj.GetComponent<MainObjectEraser>().GetOnlineRewardEffect();
        mSelectEraserObj.GetComponent<MainObjectEraser>().ShowOnlineRewardEffect(true);
    }

    public void ShowList(int index){
        // A fresh list per call, parented and given its references before Show, which uses them
        // straight away; the list destroys itself when it closes.
        profileList = (OnlineProfileList)Instantiate (onlineProfileList, new Vector3 (), Quaternion.identity);
        profileList.transform.parent = listParent.transform;
        profileList.transform.localPosition = new Vector3();
        profileList.sceneOnline = sceneOnline;
        profileList.onlineProfile = onlineProfile;
        // GetComponent on this object returns this component, the editor the list writes choices
        // back to.
        profileList.onlineProfileUser = gameObject.GetComponent<OnlineProfileUser> ();
        profileList.Show (index);
    }

    public void HideList(){
        profileList.Hide();
    }

    /// <summary>
    /// Same pattern with OnlineAchieveList for the achievement choices.
    /// </summary>
    public void ShowAchieveList(int index){
        achieveList = (OnlineAchieveList)Instantiate (onlineAchieveList, new Vector3 (), Quaternion.identity);
        achieveList.transform.parent = listParent.transform;
        achieveList.transform.localPosition = new Vector3();
        achieveList.sceneOnline = sceneOnline;
        achieveList.onlineProfile = onlineProfile;
        achieveList.onlineProfileUser = gameObject.GetComponent<OnlineProfileUser> ();
        achieveList.Show (index);
    }

    public void HideAchieveList(){
        achieveList.Hide();
    }
}
