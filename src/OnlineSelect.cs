/*
 * Lets the player pick the eraser used online from the erasers they have unlocked. Show captures
 * the current choice, builds the list of unlocked normal-colour erasers, opens the page holding
 * the current one and slides the frames in. The arrow handlers move between pages of twelve, and
 * ChangePage fills the slot objects. Tapping a slot runs ChangeColor and then CreateSelectEraser,
 * which rebuilds the preview model and writes the new choice straight into sceneOnline.myData.
 * ClickReturn puts back the values captured by Show before leaving, while ClickChange leaves with
 * the new choice kept.
 */
using UnityEngine;

public class OnlineSelect : MonoBehaviour
{
	private enum PLAYER_TYPE{
		NONE = -1,
		PLAYER_1,
		PLAYER_2,
		PLAYER_3,
		PLAYER_4,
	};
	
	[SerializeField]
	private GameObject 			Frame;
	
	[SerializeField]
	private Scene_Online		sceneOnline = null;
	
	// eraser
	[SerializeField]
	public SelectPuckManager	mSelectPuckManager		= null;
	private GameObject			mSelectEraserObj		= null;
	[SerializeField]
	private GameObject			mSelectEraserAnchor		= null;
	
	// ダイアログ
	[SerializeField]
	private OnlineSelectList[]	onlineSelectList;
	/// <summary>
	/// Zero-based page shown; each page covers twelve entries of openEraserList.
	/// </summary>
	private int 				page;
	/// <summary>
	/// Last valid page index, set by Show as the list count divided by twelve.
	/// </summary>
	private int 				pageMax;
	
	/// <summary>
	/// Eraser numbers in ascending table order, rebuilt by every Show call.
	/// </summary>
	public System.Collections.Generic.List<int>	openEraserList;
	
	// byフィールド
	private int					workEraser;
	private int					workColor;
	private string				workEditData;
	
	[SerializeField]
	private GameObject 			selectobj;
	
	[SerializeField]
	private GameObject 			textFrame;
	
	[SerializeField]
	private GameObject 			eraserFrame;
	
	[SerializeField]
	private GameObject 			selectFrame;
	
	[SerializeField]
	private GameObject 			buttonFrame;
	
	/// <summary>
	/// Reward effect of the current preview, destroyed before the next preview takes its place.
	/// </summary>
	private GameObject			onlineRewardEffect;
	
	void Start(){
		
		
	}
	
	/// <summary>
	/// Restores the captured choice, undoing any picks made on this screen since Show. The sound
	/// plays even when NiftyNetwork's access flag blocks the action.
	/// </summary>
	void ClickReturn(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())return;
		sceneOnline.myData.kindEraser 		= this.workEraser;
		sceneOnline.myData.differentColor 	= this.workColor;
		sceneOnline.myData.editEraser 		= workEditData;
		sceneOnline.ToProfile(0.5f);
	}
	
	void ClickEdit(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())return;
		sceneOnline.ToEdit(0.5f);
	}
	
	/// <summary>
	/// Unlike ClickReturn, keeps whatever CreateSelectEraser has written into myData.
	/// </summary>
	void ClickChange(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())return;
		sceneOnline.ToProfile(0.5f);
	}
	
	void ClickArrowRight(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		page++;
		if(page > pageMax){
			page = 0;
		}
		ChangePage();
	}
	
	/// <summary>
	/// Moves two pages but stops at the last page first, wrapping to page 0 only when already
	/// there. Example with pageMax 3: from page 2 it goes to 3, and from 3 to 0.
	/// </summary>
	void ClickArrowRight2(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		int p = page;
		page+=2;
		if(page > pageMax){
			if(p==pageMax){
				page = 0;
			}
			else {
				page = pageMax;
			}
		}
		ChangePage();
	}
	
	void ClickArrowLeft(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		page--;
		if(page < 0){
			page = pageMax;
		}
		ChangePage();
	}
	
	/// <summary>
	/// Mirror of ClickArrowRight2: stops at page 0 first and wraps to pageMax only from page 0.
	/// </summary>
	void ClickArrowLeft2(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		int p = page;
		page-=2;
		if(page < 0){
			if(p==0){
				page = pageMax;
			}
			else {
				page = 0;
			}
		}
		ChangePage();
	}
	
	/// <summary>
	/// Slot s shows list entry s + page*12; slots past the end of the list or of
	/// OnlineEraserSetting.EraserTable stay hidden. Example: on page 2, slot 3 shows entry 27.
	/// </summary>
	void ChangePage(){
		 
		// The marker stays hidden unless a visible slot holds the current eraser.
		selectobj.renderer.enabled 	= false;
		
		for(int s = 0; s < onlineSelectList.Length; s++){
			onlineSelectList[s].gameObject.SetActive(false);
			int i = s + page*12;
			if(OnlineEraserSetting.EraserTable.Length <= i)continue;
			if(openEraserList.Count <= i)continue;
			onlineSelectList[s].gameObject.SetActive(true);
			onlineSelectList[s].SetImage(this.openEraserList[i]);
			if(onlineSelectList[s].index == sceneOnline.myData.kindEraser){
				Debug.Log("index:"+i);
				selectobj.renderer.enabled = true;
				selectobj.transform.position = new Vector3(onlineSelectList[s].transform.position.x,onlineSelectList[s].transform.position.y,selectobj.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Show must run before any page or slot handler, since it creates openEraserList and sets
	/// pageMax and page.
	/// </summary>
	public void Show(){
		Frame.SetActive(true);
		ShowInit();
		// ShowInvoke runs after 0.5 seconds, so the frames wait off-screen before sliding in.
		Invoke("ShowInvoke", 0.5f);
		
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.SELECT;
		
		workEraser		= sceneOnline.myData.kindEraser;
		workColor		= sceneOnline.myData.differentColor;
		workEditData	= sceneOnline.myData.editEraser;
		
		openEraserList = new System.Collections.Generic.List<int>();
		
		// Only erasers unlocked in the normal colour are listed; list position, not table index,
		// decides page and slot.
		for(int i = 0; i < GachaEraserSetting.EraserTable.Length; i++)
		{
			if(i == 42 || i == 43 || i == 44 || i == 45 || i == 46 || i == 47)		// 外伝消しゴムを除外
			{
				continue;
			}
			
			if(GameSaveData.IsEraserUnlock(i,GameSaveData.ERASER_COLOR_TYPE.NORMAL))
			{
				openEraserList.Add(i);
			}
		}
		
		// Example: 30 unlocked erasers give pageMax 2, so pages 0 to 2.
		pageMax = openEraserList.Count / 12;
		
		// Opens on the page containing the current eraser; if it is not in the list, page keeps
		// its previous value. Example: current eraser at list position 25 opens page 2.
		for(int i = 0;i<openEraserList.Count;i++){
			if(openEraserList[i] == sceneOnline.myData.kindEraser){
				page = i / 12;
			}
		}
		ChangePage();
		
		CreateSelectEraser(sceneOnline.myData.kindEraser);
	}
	
	/// <summary>
	/// Puts the four frames at the off-screen offsets that Hide also uses, so ShowInvoke can slide
	/// them to the origin.
	/// </summary>
	void ShowInit(){
		textFrame.transform.localPosition = new Vector3(0, 400, textFrame.transform.localPosition.z);
		eraserFrame.transform.localPosition = new Vector3(0, 640, eraserFrame.transform.localPosition.z);
		selectFrame.transform.localPosition = new Vector3(0, -800, selectFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
	}
	
	void ShowInvoke(){
		iTween.MoveTo(textFrame, 	iTween.Hash("x",0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, 	iTween.Hash("x",0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectFrame, 	iTween.Hash("x",0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, 	iTween.Hash("x",0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	/// <summary>
	/// time only delays deactivating Frame; the slide-out itself always lasts 0.4 seconds, so a
	/// smaller time hides Frame before the frames arrive.
	/// </summary>
	public void Hide(float time){
		iTween.MoveTo(textFrame, 	iTween.Hash("x",0, "y", 400f, 	"time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, 	iTween.Hash("x",0, "y", 640f, 	"time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectFrame, 	iTween.Hash("x",0, "y", -800f, 	"time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, 	iTween.Hash("x",0, "y", 	-300f, 	"time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", time);
	}
	
	void HideInvoke(){
		Frame.SetActive(false);
	}
	
	/// <summary>
	/// Each ClickListN handler is identical apart from the slot index. ChangeColor must run before
	/// CreateSelectEraser, because it compares the slot with myData.kindEraser, which
	/// CreateSelectEraser then overwrites, and CreateSelectEraser reads the colour ChangeColor set.
	/// </summary>
	private void ClickList0(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[0].GetIndex());
		CreateSelectEraser(onlineSelectList[0].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[0].transform.position.x,onlineSelectList[0].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList1(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[1].GetIndex());
		CreateSelectEraser(onlineSelectList[1].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[1].transform.position.x,onlineSelectList[1].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList2(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[2].GetIndex());
		CreateSelectEraser(onlineSelectList[2].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[2].transform.position.x,onlineSelectList[2].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList3(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[3].GetIndex());
		CreateSelectEraser(onlineSelectList[3].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[3].transform.position.x,onlineSelectList[3].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList4(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[4].GetIndex());
		CreateSelectEraser(onlineSelectList[4].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[4].transform.position.x,onlineSelectList[4].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList5(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[5].GetIndex());
		CreateSelectEraser(onlineSelectList[5].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[5].transform.position.x,onlineSelectList[5].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList6(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[6].GetIndex());
		CreateSelectEraser(onlineSelectList[6].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[6].transform.position.x,onlineSelectList[6].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList7(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[7].GetIndex());
		CreateSelectEraser(onlineSelectList[7].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[7].transform.position.x,onlineSelectList[7].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList8(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[8].GetIndex());
		CreateSelectEraser(onlineSelectList[8].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[8].transform.position.x,onlineSelectList[8].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList9(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[9].GetIndex());
		CreateSelectEraser(onlineSelectList[9].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[9].transform.position.x,onlineSelectList[9].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList10(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[10].GetIndex());
		CreateSelectEraser(onlineSelectList[10].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[10].transform.position.x,onlineSelectList[10].transform.position.y,selectobj.transform.position.z);
	}
	
	private void ClickList11(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		ChangeColor(onlineSelectList[11].GetIndex());
		CreateSelectEraser(onlineSelectList[11].GetIndex());
		selectobj.transform.position = new Vector3(onlineSelectList[11].transform.position.x,onlineSelectList[11].transform.position.y,selectobj.transform.position.z);
	}
	
	/// <summary>
	/// Picks the colour variant: without COLOR1 unlocked it is 0; tapping the eraser already chosen
	/// toggles between 0 and 1; tapping another eraser resets to 0. Example: tapping a new
	/// colour-unlocked eraser three times gives 0, then 1, then 0.
	/// </summary>
	void ChangeColor(int index){

			if(!GameSaveData.IsEraserUnlock(index, GameSaveData.ERASER_COLOR_TYPE.COLOR1))
			{
				sceneOnline.myData.differentColor = 0;
				return;
			}
		
		if(index == sceneOnline.myData.kindEraser)
		{
			if(sceneOnline.myData.differentColor == 0)
			{
				sceneOnline.myData.differentColor = 1;
			}
			else
			{
				sceneOnline.myData.differentColor = 0;
			}
		}
		else
		{
			sceneOnline.myData.differentColor = 0;
		}
	}
	
	/// <summary>
	/// Rebuilds the preview for eraser _no and makes it the current choice. Numbers below
	/// CustomDataManager.ERASER_FIRST_NO are stock erasers whose colour comes from
	/// myData.differentColor; others are custom erasers built from saved data and always use colour
	/// 0.
	/// </summary>
	void CreateSelectEraser(int _no)
	{		
		// mark
		selectobj.renderer.enabled  = true;
		
		// Only one preview exists at a time; the previous one is destroyed first.
		if(mSelectEraserObj != null)Destroy(mSelectEraserObj);
		
		if(_no < CustomDataManager.ERASER_FIRST_NO)
		{
			// Mono
			if(sceneOnline.myData.differentColor == 0)
			{
				PuckStatusManager.SetUseEraserColor(0);
			}
			else	// White
			{
				PuckStatusManager.SetUseEraserColor(1);
			}
			
			// The bool passed to GetEraser selects the colour-1 model.
			if(PuckStatusManager.GetUseEraserColor() == 0)
			{
				mSelectEraserObj = Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no,false).gameObject) as GameObject;
			}
			else
			{
				mSelectEraserObj = Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no,true).gameObject) as GameObject;
			}
		}
		else  // custom
		{
			PuckStatusManager.SetUseEraserColor(0);
			mSelectEraserObj = SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser(CustomDataManager.ConvertCustomEraserData(CustomDataManager.GetCustomEraserData(_no)),Vector3.zero,Quaternion.identity,true).gameObject;
			
		}
		
		mSelectEraserObj.transform.parent = mSelectEraserAnchor.transform;
		mSelectEraserObj.transform.localPosition = Vector3.zero;
		mSelectEraserObj.transform.localRotation = Quaternion.identity;
		mSelectPuckManager.SetEraserScale(mSelectEraserObj.transform, _no);
		
		float	scale;
		
		if(_no < CustomDataManager.ERASER_FIRST_NO)
		{
			mSelectPuckManager.SetEraserScale(mSelectEraserObj.transform, _no);
			scale = 0.8f;
		}
		else
		{
			// The multiplier grows as eraserSize falls; for example, eraserSize equal to
			// TOTAL_GRID_SIZE gives 150, and one less gives 300.
			scale = 150.0f * (CustomGridManager.TOTAL_GRID_SIZE - CustomDataManager.ConvertCustomEraserData(CustomDataManager.GetCustomEraserData(_no)).eraserSize + 1);
		}
		
		// Multiplies the scale SetEraserScale left, rather than replacing it.
		mSelectEraserObj.transform.localScale *= scale;
		
		// When the stored SINGLE_MODE_FLG is 1, the chosen colour is also applied to the model.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			mSelectEraserObj.GetComponent<MainObjectEraser>().ChangeEraserColor(true,(GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetUseEraserColor(),1);
		}
		
		// Strips physics, the "Effect" child and the eraser behaviour so the preview is
		// display-only.
		Destroy(mSelectEraserObj.rigidbody);
		Destroy(mSelectEraserObj.transform.FindChild("Effect").gameObject);
		Destroy(mSelectEraserObj.GetComponent<MainObjectEraser>());
		
		CalcManager.mCalcVector3.x = 40f;
		CalcManager.mCalcVector3.y = 240f;
		CalcManager.mCalcVector3.z = 20f;
		mSelectEraserObj.transform.Rotate(CalcManager.mCalcVector3);
		
		// set online eraser
		sceneOnline.myData.kindEraser = _no;
		// editEraser is refreshed from the custom data store for every choice, stock erasers
		// included.
		sceneOnline.myData.editEraser = CustomDataManager.GetCustomEraserData(_no);
		
		if(onlineRewardEffect != null)
		{
			Destroy(onlineRewardEffect);
			
		}
		
		// Object.Destroy takes effect only after the current frame's update, so the
		// MainObjectEraser removed above is still reachable here.
		onlineRewardEffect = mSelectEraserObj.GetComponent<MainObjectEraser>().GetOnlineRewardEffect();
		mSelectEraserObj.GetComponent<MainObjectEraser>().ShowOnlineRewardEffect(true);
	}
}
