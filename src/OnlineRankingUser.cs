/*
 * Shows a detail card for one daily-ranking user, with achievement, profile, win and loss counts,
 * rank, and a 3D preview of the user's eraser. Any out-of-range index in the user data falls back
 * to a default before it is used. Opening is staged: Show fills the text, ShowInvoke grows the
 * card after 0.1 s, and CreateSelectEraser builds the preview 0.25 s later. Two flags block
 * reopening until HideInvoke has run, and block closing until the preview exists.
 */
using UnityEngine;

/*
 * 詳細データを見るダイアログにつける
 */
public class OnlineRankingUser : MonoBehaviour
{
	[SerializeField]
	private TextMesh textAchieve = null;
	[SerializeField]
	private TextMesh textName = null;
	[SerializeField]
	private TextMesh textGender = null;
	[SerializeField]
	private TextMesh textAge = null;
	[SerializeField]
	private TextMesh textSubject = null;
	[SerializeField]
	private TextMesh textClub = null;
	[SerializeField]
	private TextMesh textAddress = null;
	[SerializeField]
	private TextMesh textBattle = null;
	[SerializeField]
	private TextMesh textNum = null;

	/// <summary>
	/// The user's differentColor value. Zero selects eraser color 0 in CreateSelectEraser, and any
	/// other value selects color 1.
	/// </summary>
	private int color = 0;

	public SelectPuckManager mSelectPuckManager;

	// 選択ステージ用の、消しゴムの表示オブジェクト.
	[SerializeField]
	private GameObject mSelectEraserAnchor = null;
	private GameObject mSelectEraserObj = null;

	[SerializeField]
	private Scene_Online sceneOnline = null;
	private GameObject onlineRewardEffect = null;


	[SerializeField]
	private GameObject dialog = null;

	[SerializeField]
	private GameObject Frame = null;

	//名前のCircle
	[SerializeField]
	tk2dSprite nameFrame = null;

	private int kindEraser = 0;
	private string editEraserData = "";

	public bool showFlg = false;
	/// <summary>
	/// Set to false by Show and to true at the end of CreateSelectEraser, so ClickHide is ignored
	/// while the preview is still being built.
	/// </summary>
	private bool deleteOkFlg = false;
	/// <summary>
	/// Set to false by Show and to true again only in HideInvoke, so the card cannot be reopened
	/// mid-animation.
	/// </summary>
	private bool showOkFlg = true;

	// Use this for initialization
	private void Start ()
	{
		dialog.SetActive(false);
		Frame.SetActive(false);
	}

	//表示
	public void Show(NiftyNetwork.DailyUser user, int index)
	{
		if(!showOkFlg){
			return;
		}

		Frame.SetActive(true);

		deleteOkFlg = false;
		showOkFlg = false;
		// If either achievement index or the link index is out of range, all three are reset
		// together: achieve1 to the default for the user's win count, and the others to 0.
		if(OnlineUserData.AchiveList.GetLength(0) <= user.achieve1){
			user.achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(user.battleWin);
			user.achieve2 = 0;
			user.achieveLink = 0;
		}
		if(OnlineUserData.AchiveList.GetLength(0) <= user.achieve2){
			user.achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(user.battleWin);
			user.achieve2 = 0;
			user.achieveLink = 0;
		}
		if(OnlineUserData.AchiveLinkList.Length <= user.achieveLink){
			user.achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(user.battleWin);
			user.achieve2 = 0;
			user.achieveLink = 0;
		}
		textAchieve.text = OnlineUserData.AchiveList[user.achieve1, 0] + OnlineUserData.AchiveLinkList[user.achieveLink] + OnlineUserData.AchiveList[user.achieve2, 0];
		textName.text = user.userName;
		if(OnlineUserData.GenderList.Length <= user.gender){
			user.gender = 0;
		}
		textGender.text = OnlineUserData.GenderList[user.gender];
		textAge.text = user.age + "才";
		if(OnlineUserData.SubjectList.Length <= user.subject){
			user.subject = 0;
		}
		textSubject.text = OnlineUserData.SubjectList[user.subject];
		if(OnlineUserData.ClubList.Length <= user.club){
			user.club = 0;
		}
		textClub.text = OnlineUserData.ClubList[user.club];
		if(OnlineUserData.AddressList.Length <= user.address){
			user.address = 0;
		}
		textAddress.text = OnlineUserData.AddressList[user.address];
		textBattle.text = user.battleWin + "勝" + user.battleLose + "敗";

		textNum.text = (index+1) + "位";
		if(user.gender == 0){
			nameFrame.color = new Color(0.78f, 0.9f, 1);
		}
		else {
			nameFrame.color = new Color(1, 0.85f, 0.96f);
		}

		//名前か称号どっちか長い奴でサイズを調整
		int length = 0;
		// The badge is sized by the longer of the achievement text and the name. For example, a
		// 5-character name with an 8-character title gives length 8, which is 7 or more, so the x
		// scale is 2; anything shorter gets 1.25.
		if(textAchieve.text.Length > user.userName.Length){
			length = textAchieve.text.Length;
		}
		else {
			length = user.userName.Length;
		}
		if(length >= 7){
			nameFrame.scale = new Vector3(2, nameFrame.scale.y, nameFrame.scale.z);
		}
		else {
			nameFrame.scale = new Vector3(1.25f, nameFrame.scale.y, nameFrame.scale.z);
		}

		color = user.differentColor;
		kindEraser = user.kindEraser;
		editEraserData = user.editEraser;
		// A custom eraser whose data is not present on this device falls back to kind 0 with no
		// edit data and color 0, so CreateSelectEraser builds a built-in eraser instead.
		if(kindEraser >= CustomDataManager.ERASER_FIRST_NO && editEraserData != string.Empty && editEraserData != null && !CustomDataManager.IsExistsObject(editEraserData)){
			kindEraser = 0;
			editEraserData = string.Empty;
			color = 0;
		}
		Invoke("ShowInvoke", 0.1f);
	}

	//表示
	public void ShowInvoke()
	{
		showFlg = true;
		dialog.transform.localScale = new Vector3(0, 0, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog.SetActive(true);

		Invoke("CreateSelectEraser", 0.25f);
	}

	//退場クリック
	public void ClickHide()
	{
		if(!deleteOkFlg){
			return;
		}

		showFlg = false;

		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		Hide();
	}

	//退場
	public void Hide()
	{
		if(mSelectEraserObj != null){
			GameObject.Destroy(mSelectEraserObj);
		}
		Frame.SetActive(false);
		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", 0.3f);
	}

	//退場
	public void HideInvoke()
	{
		dialog.SetActive(false);
		showOkFlg = true;
	}

	//消しゴムを作成
	private void CreateSelectEraser()
	{
		int kind = kindEraser;
		if(mSelectEraserObj != null){
			GameObject.Destroy(mSelectEraserObj);
		}

		//入手したファーストエディションの色
		if(color == 0){
			// Sets the shared eraser color before creation, which the GetUseEraserColor check
			// below then reads back.
			PuckStatusManager.SetUseEraserColor(0);
		}
		else {
			PuckStatusManager.SetUseEraserColor(1);
		}

		if(kind < CustomDataManager.ERASER_FIRST_NO){
			// 消してよい色の消しゴムを作成.
			if( PuckStatusManager.GetUseEraserColor() == 0 ){
				mSelectEraserObj = (GameObject)Instantiate(GlobalEraserManager.Instance.GetEraser(kind).gameObject);
			}else{
				mSelectEraserObj = (GameObject)Instantiate(GlobalEraserManager.Instance.GetEraser(kind, true).gameObject);
			}
		}
		else {
			mSelectEraserObj = GlobalEraserManager.Instance.CreateCustomEraser(CustomDataManager.ConvertCustomEraserData(editEraserData), Vector3.zero, Quaternion.identity, true, false).gameObject;
		}
		mSelectEraserObj.transform.parent = mSelectEraserAnchor.transform;
		mSelectEraserObj.transform.localPosition = Vector3.zero;
		mSelectEraserObj.transform.localRotation = Quaternion.identity;

		// 大きさ調整.
		mSelectPuckManager.SetEraserScale( mSelectEraserObj.transform, kind );
		float scale_bias = 0.6f;
		if(kind < CustomDataManager.ERASER_FIRST_NO){
			mSelectPuckManager.SetEraserScale( mSelectEraserObj.transform, kind );
		}
		else {
			// Custom erasers use a larger multiplier instead of 0.6: each unit eraserSize falls
			// below TOTAL_GRID_SIZE adds 100 to it. An eraserSize equal to TOTAL_GRID_SIZE gives
			// 100.
			scale_bias = 100 * (CustomGridManager.TOTAL_GRID_SIZE - CustomDataManager.ConvertCustomEraserData(editEraserData).eraserSize + 1);
		}
		mSelectEraserObj.transform.localScale *= scale_bias;

		// 他のユーザーの消しゴムだから光らないようにしてあげる。
		if( PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 ) {
			mSelectEraserObj.GetComponent<MainObjectEraser>().ChangeEraserColor(true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetUseEraserColor(), 1);
		}

		// 不要なコンポーネントの削除.
		Destroy (mSelectEraserObj.rigidbody);
		// Unity's Destroy is deferred to the end of the frame, so the MainObjectEraser calls below
		// still find the component within this call.
		Destroy (mSelectEraserObj.transform.FindChild("Effect").gameObject);
		Destroy (mSelectEraserObj.GetComponent<MainObjectEraser>());

		// Writes a shared vector from CalcManager to give the preview a fixed tilt of (40, 240,
		// 20) degrees.
		CalcManager.mCalcVector3.x = 40;
		CalcManager.mCalcVector3.y = 240;
		CalcManager.mCalcVector3.z = 20;
		// 回転.
		mSelectEraserObj.transform.Rotate(CalcManager.mCalcVector3);

		PuckStatusManager.SetOnlineUseEraserColor(color, true);

		//エフェクト生成
		if(onlineRewardEffect != null){
			Destroy(onlineRewardEffect);
		}
		onlineRewardEffect = mSelectEraserObj.GetComponent<MainObjectEraser>().GetOnlineRewardEffect();
		mSelectEraserObj.GetComponent<MainObjectEraser>().ShowOnlineRewardEffect(true);

		deleteOkFlg = true;
	}
}
