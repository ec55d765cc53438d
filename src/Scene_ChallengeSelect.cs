/*
 * Drives a horizontally scrolling challenge-area select screen. OnEnable works out which areas are
 * locked, sizes the scroll anchors to one page per area plus a trailing coming-soon page, and
 * creates three reusable page objects. Those pages always show the areas before, at and after the
 * current anchor. LateUpdate repositions and refills them whenever the anchor changes, and
 * ShowCollabo moves collaboration objects onto visible pages. A locked page leads to a dialog that
 * either spends points through UnlockChallenge or opens the point-get dialog after a delay, and
 * the remaining buttons handle navigation, help and store links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_ChallengeSelect : MonoBehaviour {
	[SerializeField][Header("スクロールマネージャー")]
	ScrollManager scrollManager;

	List<ChallengeSelect_Page> selectPageList = new List<ChallengeSelect_Page>();
	
	[SerializeField][Header("ComingSoonページ")]
	Transform comingSoonPage;

	/// <summary>
	/// Distance between neighbouring pages. Anchor i sits at x = -750 * i, and page content for
	/// area i sits at local x = 750 * i.
	/// </summary>
	float PAGE_WIDTH = 750f;
	Vector3[] autoScrollAnchorPos;

	/// <summary>
	/// Only three page objects exist. Index (3 - 1) / 2 = 1 is the page at the current anchor, and
	/// indices 0 and 2 are its neighbours.
	/// </summary>
	int CREATE_PAGE_NUM = 3;

	/// <summary>
	/// pageNum counts the coming-soon page too, so pageNum - 1 is the last anchor.
	/// </summary>
	int pageNum;
	int areaNum;

	int nowPageNo;

	[Header("ページ左移動ボタン")]
	[SerializeField]
	GameObject[] pageLeftMoveBtn;
	[SerializeField][Header("ページ右移動ボタン")]
	GameObject[] pageRightMoveBtn;

	ChallengeSelect_Help help;

	string PREF_HELP_OPEN = "PREF_HELP_OPEN";
	int CHALLENGE_UNLOCK_POINT = 5000;
	
	[SerializeField]
	[Header("所持ポイント表示")]
	NumberSpriteManager havePoint;

	/// <summary>
	/// True means locked, indexed by area number. Area 0 is always false.
	/// </summary>
	bool[] lockData = new bool[(int)Challenge_Data.CHALLENGE_SET_NUM];

	[System.Serializable]
	public struct ThumbnailList{
		public Sprite[] thumbnail;
	}
	/// <summary>
	/// Maps an area number to an index into collaboObj; for example, area 19 shows collaboObj[2].
	/// Areas not listed have no collaboration object.
	/// </summary>
	Dictionary<int, int> collaboData = new Dictionary<int, int>(){
		{12, 0},
		{13, 1},
		{19, 2},
		{24, 3},
		{29, 4},
		{30, 5},
		{33, 6},
		{36, 7}
	};
	[Header("コラボオブジェクト")][SerializeField]
	GameObject[] collaboObj;
	/// <summary>
	/// One sprite array per area, each holding CHALLENGE_ONESET_NUM thumbnails, filled by
	/// LoadThumbnail or lazily by GetThumbnail.
	/// </summary>
	ThumbnailList[] thumbnailList = new ThumbnailList[(int)Challenge_Data.CHALLENGE_SET_NUM];

	// Use this for initialization
	void Awake () {
		LoadThumbnail();
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolling is frozen while any dialog, the help or the point-get dialog is open.
		scrollManager.SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() || IsShowHelp() || SingletonCustom<PointGetManager>.Instance.IsOpenDialog());

		//スクロールの位置に応じて矢印のアクティブを変更する
		for(int i = 0;i < pageLeftMoveBtn.Length;i++){
			// Left arrows hide on the first anchor and right arrows hide on the last one, which is
			// the coming-soon page, so the single-step arrow buttons never target an anchor
			// outside the range.
			pageLeftMoveBtn[i].SetActive(scrollManager.GetNowAnchorNo() != 0);
		}
		for(int i = 0;i < pageRightMoveBtn.Length;i++){
			pageRightMoveBtn[i].SetActive(scrollManager.GetNowAnchorNo() != pageNum-1);
		}

		//所持ポイントの変更
		havePoint.SetNumber((GameSaveData.GetEraserPoint()).ToString(),-1f,NumberSpriteManager.FONT_TYPE.MAX);
	}
	
	void OnEnable(){
		//初めてこのシーンが呼ばれた場合は、ヘルプを表示するためPlayerPrefsを設定し保存する
		if(PlayerPrefs.GetInt(PREF_HELP_OPEN, 0) == 0){
			PlayerPrefs.SetInt(PREF_HELP_OPEN, 1);
			PlayerPrefs.Save();
			ShowHelp();
		}

		int clearCount = 0;
		//一つ前のエリアをクリアしているかどうか
		lockData[0] = false;
		// Area i unlocks when at least CHALLENGE_OPEN_NEED single challenges of area i - 1 are
		// cleared, or when it was bought with points. If N is CHALLENGE_ONESET_NUM, area 2 checks
		// challenges N through 2N - 1.
		for(int i = 1;i < (int)Challenge_Data.CHALLENGE_SET_NUM;i++){
			clearCount = 0;
			for(int j = 0;j < (int)Challenge_Data.CHALLENGE_ONESET_NUM;j++){
				if(Challenge_Data.GetChallengeClearData(Challenge_Data.ChallengeType.SINGLE, (i-1)*(int)Challenge_Data.CHALLENGE_ONESET_NUM + j)){
					clearCount++;
				}
			}
			lockData[i] = !(clearCount >= Challenge_Data.CHALLENGE_OPEN_NEED || Challenge_Data.IsUnlockChallenge(Challenge_Data.ChallengeType.SINGLE, i));
		}

		areaNum = SingletonCustom<Challenge_StageList>.Instance.AreaNum(Challenge_Data.GetChallengeTye());
		pageNum = areaNum + 1;

		//最後のcomingSoonのオブジェクトの位置を設定
		comingSoonPage.SetLocalPositionX(PAGE_WIDTH * areaNum);

		//リミットを設定する
		scrollManager.SetEndAnchorPos(-PAGE_WIDTH * areaNum, 0f, 0f);
		
		//各ページのアンカー位置を決める
		autoScrollAnchorPos = new Vector3[pageNum];
		for (int i = 0; i < autoScrollAnchorPos.Length; i++) {
			// Anchors are negative because the scroll object moves left to bring later pages into
			// view.
			autoScrollAnchorPos[i].x = -(PAGE_WIDTH * i);
		}
		scrollManager.SetAutoScrollAnchor(autoScrollAnchorPos);

		//現在のページ
		nowPageNo = scrollManager.GetNowAnchorNo();

		// On the first enable, each page is instantiated from the Resources prefab at offsets
		// -750, 0 and +750 from the scroll object; later enables reuse the same pages. A page is
		// shown only if its area number is a real area.
		for (int i = 0; i < CREATE_PAGE_NUM; i++) {
			//初めて回った時は、ページを作ってページに初期値を設定していく
			if(selectPageList.Count <= i){
				selectPageList.Add(Instantiate(((GameObject)Resources.Load("ChallengeSelectPage")).GetComponent<ChallengeSelect_Page>(),
				                               scrollManager.GetScrollObj().position + new Vector3(PAGE_WIDTH*(i - ((CREATE_PAGE_NUM - 1) / 2)),0f,0f),
				                               Quaternion.identity) as ChallengeSelect_Page);
				selectPageList[i].transform.parent = scrollManager.GetScrollObj();
			}

			selectPageList[i].gameObject.SetActive(IsActivePage(i));
			if(selectPageList[i].gameObject.activeSelf){
				// This setup call also hands the page its ClickButton and ClickLockButton
				// callbacks; the refresh in LateUpdate passes only the data.
				selectPageList[i].SetPageData(GetAreaNo(i),lockData[GetAreaNo(i)], GetThumbnail(GetAreaNo(i)),ClickButton,ClickLockButton);
			}
		}
		ShowCollabo();

		//バナー広告の表示。ゲーム開始、戻ってくる際、他から来た際の全パターンを網羅する必要がある
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP,false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);
		
		//一つ前にプレイシーンが呼ばれていた場合は、BGMを停止する
		if(SingletonCustom<SceneManager>.Instance.CheckPastScene(SceneManager.SCENE_TYPE.CHALLENGE)){
			if(!SingletonCustom<AudioManager>.Instance.GetSeFlg()){
				//SEが鳴らないのならBGMを止める
				SingletonCustom<AudioManager>.Instance.BgmStop();
			} else {
				//SEが鳴るのならBGMを止めてタイトルのBGMを鳴らし直す
				SingletonCustom<AudioManager>.Instance.BgmStop();
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE);
			}
		}

		//所持ポイント表示
		havePoint.SetNumber((GameSaveData.GetEraserPoint()).ToString(),-1f,NumberSpriteManager.FONT_TYPE.MAX);
	}

	/// <summary>
	/// アンカーポジションの変更のたびにページの中身入れ替え
	/// </summary>
	void LateUpdate(){
		//ページ遷移のたびに、各ボタン、文字の変更
		if(nowPageNo != scrollManager.GetNowAnchorNo()){
			nowPageNo = scrollManager.GetNowAnchorNo();
			for(int i = 0;i < selectPageList.Count;i++){
				selectPageList[i].gameObject.SetActive(IsActivePage(i));
				if(selectPageList[i].gameObject.activeSelf){
					selectPageList[i].transform.SetLocalPositionX(PAGE_WIDTH * GetAreaNo(i));
					selectPageList[i].SetPageData(GetAreaNo(i),lockData[GetAreaNo(i)], GetThumbnail(GetAreaNo(i)));
				}
			}
			ShowCollabo();
		}

	}

	int GetAreaNo(int _partsNo){
		// With three pages the offset is 1, so part 0 maps to nowPageNo - 1, part 1 to nowPageNo,
		// and part 2 to nowPageNo + 1.
		return nowPageNo + (_partsNo - ((CREATE_PAGE_NUM - 1) / 2));
	}
	bool IsActivePage(int _partsNo){
		// Excludes negative numbers and areaNum itself, which is the coming-soon position.
		return (GetAreaNo(_partsNo) >= 0 && GetAreaNo(_partsNo) < areaNum);
	}
	/// <summary>
	/// ページの端にコラボのサムネを表示させる
	/// </summary>
	void ShowCollabo(){
		// All collaboration objects are hidden first so that none stays on a page that has
		// scrolled away. Each visible page whose area is mapped then receives its object as a
		// child at local origin.
		for(int i = 0;i < collaboObj.Length;i++){
			collaboObj[i].gameObject.SetActive(false);
		}

		for(int i = 0;i < selectPageList.Count;i++){
			if(selectPageList[i].gameObject.activeSelf && collaboData.ContainsKey(GetAreaNo(i))){
				collaboObj[collaboData[GetAreaNo(i)]].transform.parent = selectPageList[i].transform;
				collaboObj[collaboData[GetAreaNo(i)]].transform.SetLocalPosition(0f,0f,0f);
				collaboObj[collaboData[GetAreaNo(i)]].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// サムネイル画像のロード
	/// </summary>
	void LoadThumbnail(){
		// Sprite paths use a global challenge index. If N were 10, area 2 would load
		// Area2/bt_challenge20 through bt_challenge29. Entries that already have an array are
		// skipped.
		for(int i = 0;i < (int)Challenge_Data.CHALLENGE_SET_NUM;i++){
			if(thumbnailList[i].thumbnail == null){
				thumbnailList[i].thumbnail = new Sprite[(int)Challenge_Data.CHALLENGE_ONESET_NUM];
				for (int j = 0; j < thumbnailList[i].thumbnail.Length; j++) {
					thumbnailList[i].thumbnail[j] = Resources.Load<Sprite>("Area"+i+"/bt_challenge"+(i*(int)Challenge_Data.CHALLENGE_ONESET_NUM + j));
				}
			}
		}
	}
	
	/// <summary>
	/// 必要なサムネイル画像を取得
	/// </summary>
	Sprite[] GetThumbnail(int _area){
		//まだ読み込まれていない時を想定
		if(thumbnailList[_area].thumbnail == null){
			thumbnailList[_area].thumbnail = new Sprite[(int)Challenge_Data.CHALLENGE_ONESET_NUM];
			for (int i = 0; i < thumbnailList[_area].thumbnail.Length; i++) {
				thumbnailList[_area].thumbnail[i] = Resources.Load<Sprite>("Area"+_area+"/bt_challenge"+(_area*(int)Challenge_Data.CHALLENGE_ONESET_NUM + i));
			}
		}
		return thumbnailList[_area].thumbnail;
	}
	/// <summary>
	/// シーン遷移ボタンが押された時に呼ばれる
	/// </summary>
	/// <param name="_buttonNo">押されたボタンのindex</param>
	public void ClickButton(int _buttonNo) {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		
		//ゲームプレイシーンへ遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE);
		
		Debug.Log("_buttonNo = " + _buttonNo);
		Challenge_Data.SetSelectChallengeNo(_buttonNo);

	}

	/// <summary>
	/// ホームボタンが押された時
	/// </summary>
	public void ClickTitleButton(){
		//遷移中は処理をしない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}

		//タイトルシーンへ遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE);
		
		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

	}

	/// <summary>
	/// 左矢印が押された時
	/// </summary>
	public void ClickLeftArrowButton(){
		//遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}
		
		//目的地を設定する
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 1);

		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 右矢印が押された時
	/// </summary>
	public void ClicRightArrowButton(){
		//遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}
		//目的地を設定する
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 1);

		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 左下矢印が押された時
	/// </summary>
	public void ClickLeftArrowDButton(){
		//遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}
		
		//目的地を設定する
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 5);

		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 右下矢印が押された時
	/// </summary>
	public void ClickRightArrowDButton(){
		//遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}
		//目的地を設定する
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 5);

		//音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	/// <summary>
	/// ヘルプが押された時
	/// </summary>
	public void ClickHelpButton(){
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()){
			return;
		}
		ShowHelp();
	}
	
	/// <summary>
	/// ヘルプを表示する
	/// </summary>
	void ShowHelp(){
		// The help is created from its prefab on first use, parented to this object, and reused
		// afterwards.
		if(help == null){
			help = Instantiate(((GameObject)Resources.Load("ChallengeSelectHelp")).GetComponent<ChallengeSelect_Help>(), transform.position, Quaternion.identity) as ChallengeSelect_Help;
			help.transform.parent = transform;
		}
		help.Show();
	}
	
	/// <summary>
	/// ヘルプが表示されているか
	/// </summary>
	bool IsShowHelp(){
		if(help == null){
			return false;
		}
		return help.IsShow();
	}

	/// <summary>
	/// ロックがクリックされた
	/// </summary>
	public void ClickLockButton(){
		// Same fade and drag guard as ClickButton.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			Debug.Log("return");
			return;
		}
		
		// In each dialog, the first entries of the target, method and label arrays form the
		// confirm button, which calls UnlockChallenge on this object. The second entries have no
		// target and no method.
		if (GameSaveData.GetEraserPoint() >= CHALLENGE_UNLOCK_POINT) {
			//ポイントが足りていればエリアを解放する
			if (Define.IsEnglishLanguage()){
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"You use 5000P, and"+System.Environment.NewLine+"do you open the area？",
					new GameObject[]{
						gameObject,
						null
					},
					new string[]{
						"UnlockChallenge",
						string.Empty
					},
					new string[]{
						"Yes",
						"No"
					}, -1f, false, 0.3f);
			}else{
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"5000Pを消費してエリア"+System.Environment.NewLine+"を開放しますか？",
					new GameObject[]{
						gameObject,
						null
					},
					new string[]{
						"UnlockChallenge",
						string.Empty
					},
					new string[]{
						"はい",
						"いいえ"
					}, -1f, false, 0.3f);				
			}
			
		} else {
			//ポイントが足りないので広告を見せてポイントを上げる
			if (Define.IsEnglishLanguage()){
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"A point is insufficient."+System.Environment.NewLine+"Do you win the"+System.Environment.NewLine+"points free?",
					new GameObject[]{
						gameObject,
						null
					},
					new string[]{
						"PlayVideAd",
						string.Empty
					},
					new string[]{
						"Yes",
						"No"
					}, -1f, false, 0.3f);
			}else{
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
					"ポイントが足りません"+System.Environment.NewLine+"無料でポイントを"+System.Environment.NewLine+"獲得しますか？",
					new GameObject[]{
						gameObject,
						null
					},
					new string[]{
						"PlayVideAd",
						string.Empty
					},
					new string[]{
						"はい",
						"いいえ"
					}, -1f, false, 0.3f);				
			}
		}
	}
	/// <summary>
	/// チャレンジ解放
	/// </summary>
	public void UnlockChallenge(){
		//エリア解放の保存処理
		Challenge_Data.UnlockChallenge(Challenge_Data.ChallengeType.SINGLE, scrollManager.GetNowAnchorNo());
		//ポイント消費
		GameSaveData.ReduceEraserPoint(CHALLENGE_UNLOCK_POINT);
		
		lockData[scrollManager.GetNowAnchorNo()] = false;
		//ページを解放させる
		selectPageList[(CREATE_PAGE_NUM - 1) / 2].SetPageData(scrollManager.GetNowAnchorNo(),false, GetThumbnail(scrollManager.GetNowAnchorNo()));
		//ダイアログ表示
		if (Define.IsEnglishLanguage()){
			// The confirmation opens after a 0.51 second delay.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialogDelay(
				"I opened the area",
				null,
				string.Empty,
				-1f,
				0.51f);
		}else{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialogDelay(
				"エリアを開放しました",
				null,
				string.Empty,
				-1f,
				0.51f);
		}
	}
	
	public void PlayVideAd(){
		//ダイアログ呼び出し処理を遅延させる
		StartCoroutine(_OpenPointGetDialog());
	}
	
	public IEnumerator _OpenPointGetDialog(){
		// Waits half a second before opening the point-get dialog.
		yield return new WaitForSeconds(0.5f);
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
	
	}
	/// <summary>
	/// ありんこリングボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLRulerBattle() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		Application.OpenURL("market://details?id=jp.co.dravito.lormerio.rulerbattle");
	}
	
	/// <summary>
	/// ダッシュ消しゴムボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLChalkDashDX() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		Application.OpenURL("market://details?id=com.lormerio.chalkdashdx");
	}

	/// <summary>
	/// 倒れない塔ボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLWorldSpin() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.turnworldcenter&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.turnworldcenter&hl=jp");
		}
	}
	
	/// <summary>
	/// クラスターバトルボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLClusterBattle() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.clusterbattleofficial&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.clusterbattleofficial&hl=jp");
		}
	}
	
	/// <summary>
	/// ゴルフボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLGolfOnDesk() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.golfondesk&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.golfondesk&hl=jp");
		}
	}
	
	/// <summary>
	/// 消しゴムパーティーボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLEraserParty() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty&hl=jp");
		}
	}
	
	/// <summary>
	/// ベースボールボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLBaseBallOnDesk() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.baseballondesk&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.baseballondesk&hl=jp");
		}
	}
	
	/// <summary>
	/// サッカーボタンが押された時に呼ばれる
	/// </summary>
	public void ClickDLSoocerOnDesk() {
		//スクロール中、遷移中は処理しない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || scrollManager.GetScrollLength() >= 50f){
			return;
		}
		
		//言語に応じて処理
		if (Define.IsEnglishLanguage()) {
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.soccerondesk&hl=en");
		}else{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.soccerondesk&hl=jp");
		}
	}

}
