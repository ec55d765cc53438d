/*
 * Party mode stage select: a horizontal scroll of area pages plus a final coming-soon page.
 * Scene_PartyModeSelect keeps three recycled PartyModeSelectPage objects that show the previous,
 * current and next area. It moves and refills them whenever the ScrollManager anchor changes. Each
 * page fills its PartyModeSelectButton children from Challenge_StageList, and a button press
 * travels button, page, scene through a SendMessage and a callback. The scene stores the chosen
 * area and stage in Challenge_Data before the challenge scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyModeSelectButton : MonoBehaviour {
	/// <summary>
	/// プレイ人数
	/// </summary>
	[SerializeField, Header("プレイ人数")]
	private TextMesh playNum;
	/// <summary>
	/// プレイ人数背景
	/// </summary>
	[SerializeField, Header("プレイ人数背景")]
	private tk2dSpriteController playNumBack;

	/// <summary>
	/// サムネイル
	/// </summary>
	[SerializeField, Header("サムネイル")]
	private Renderer thumbnail;

	/// <summary>
	/// ボタンフレーム
	/// </summary>
	[Header("ボタンフレーム")]
	[SerializeField]
	private tk2dSpriteController frame;

	public void SetButtonData(Challenge_Data.ChallengeType _type, PartyMode_Stage _stageData) {
		// Battle frames are red and coop frames blue; the player-count badge is a separate colour
		// for two players, and other types leave colours as they were.
		switch (_type) {
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			//背景の色
			if (_stageData.playerNum == 2) {
				playNumBack.SpriteColor = new Color32(131, 194, 20, 255);
			}
			else {
				playNumBack.SpriteColor = new Color32(233, 59, 44, 255);
			}
			frame.SpriteColor = new Color32(233, 59, 44, 255);
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			//背景の色
			if (_stageData.playerNum == 2) {
				playNumBack.SpriteColor = new Color32(255, 153, 0, 255);
			}
			else {
				playNumBack.SpriteColor = new Color32(6, 112, 226, 255);
			}
			frame.SpriteColor = new Color32(6, 112, 226, 255);
			break;
		}

		//プレイ人数
		playNum.text = _stageData.playerNum + "人用";
		//サムネ
		thumbnail.material.mainTexture = _stageData.thumbnail;
	}

	public void ClickButton() {
		// The index comes from the object's name, e.g. "Button3" gives 3; a name with other
		// characters makes int.Parse throw. The parent's ClickButton(int) receives it, as
		// PartyModeSelectPage does.
		this.transform.parent.gameObject.SendMessage("ClickButton",int.Parse(this.gameObject.name.Replace("Button",string.Empty)));
	}
}

public class PartyModeSelectPage : MonoBehaviour {
	[Header("ボタン")]
	[SerializeField]
	private PartyModeSelectButton[] buttonList;

	private System.Action<int> callBack;

	public void SetPageData(int _areaNo,System.Action<int> _callBack) {
		callBack = _callBack;
		for (int i = 0;i < this.buttonList.Length;i++) {
			// Button i shows stage i of the given area for the current challenge type.
			buttonList[i].SetButtonData(Challenge_Data.GetChallengeTye(),SingletonCustom<Challenge_StageList>.Instance.GetMultiStagePref(Challenge_Data.GetChallengeTye(),_areaNo,i));
		}
	}

	/// <summary>
	/// Same refill as SetPageData but keeps the existing callback, for when the scene reuses the
	/// page for another area.
	/// </summary>
	public void SetPageNo(int _areaNo) {
		for(int i = 0;i < this.buttonList.Length;i++) {
			buttonList[i].SetButtonData(Challenge_Data.GetChallengeTye(),SingletonCustom<Challenge_StageList>.Instance.GetMultiStagePref(Challenge_Data.GetChallengeTye(),_areaNo,i));
		}
	}

	public void ClickButton(int _no) {
		if(callBack != null) {
			callBack(_no);
		}
	}
}
public class Scene_PartyModeSelect : MonoBehaviour {

	/// <summary>
	/// パーティタイプ
	/// </summary>
	[SerializeField]
	[Header("パーティタイプ")]
	private tk2dSpriteController partyType;

	/// <summary>
	/// スクロールマネージャー
	/// </summary>
	[SerializeField][Header("スクロールマネージャー")]
	private ScrollManager scrollManager;

	/// <summary>
	/// ComingSoonページ
	/// </summary>
	[Header("ComingSoonページ")]
	[SerializeField]
	private Transform comingSoonPage;

	/// <summary>
	/// オートスクロールピッタリポジション
	/// </summary>
	private Vector3[] autoScrollAnchorPos;

	/// <summary>
	/// ページの数
	/// </summary>
	private int pageNum;

	/// <summary>
	/// エリアの数
	/// </summary>
	private int areaNum;

	/// <summary>
	/// ページ左移動ボタン
	/// </summary>
	[Header("ページ左移動ボタン")]
	[SerializeField]
	private GameObject[] pageLeftMoveBtn;

	/// <summary>
	/// ページ右移動ボタン
	/// </summary>
	[SerializeField]
	[Header("ページ右移動ボタン")]
	private GameObject[] pageRightMoveBtn;

	/// <summary>
	/// ヘルプダイアログ
	/// </summary>
	[SerializeField]
	[Header("ヘルプダイアログ")]
	private GameObject helpDialog;

	/// <summary>
	/// 所持ポイント表示
	/// </summary>
	[SerializeField]
	[Header("所持ポイント表示")]
	private NumberSpriteManager havePoint;

	/// <summary>
	/// タイプ切り替えボタン
	/// </summary>
	[SerializeField]
	[Header("タイプ切り替えボタン")]
	private tk2dButtonController typeChangeBtn;

	private Challenge_Data.ChallengeType nowType = Challenge_Data.ChallengeType.PARTY_MODE_BATTLE;

	private int nowPageNo;

	/// <summary>
	/// エリア番号
	/// </summary>
	[SerializeField]
	[Header("エリア番号")]
	private TextMesh areaNoText;

	private List<PartyModeSelectPage> selectPageList = new List<PartyModeSelectPage>();

	#region 定数
	/// <summary>
	/// Width of one page in scroll units; page positions and snap anchors are multiples of it.
	/// </summary>
	private float PAGE_WIDTH = 750f;
	#endregion


	/// <summary>
	/// Example with 3 areas: 4 pages, snap anchors at x 0, -750, -1500, -2250, and the coming-soon
	/// page at 2250.
	/// </summary>
	private void OnEnable() {
		//エリアの数
		areaNum = SingletonCustom<Challenge_StageList>.Instance.AreaNum(Challenge_Data.GetChallengeTye());
		//ページの数
		pageNum = areaNum + 1;
		//クワエリページの位置
		comingSoonPage.SetLocalPositionX(PAGE_WIDTH * (areaNum));
		//ピッタリオートスクロールの端位置を指定
		scrollManager.SetEndAnchorPos(-(PAGE_WIDTH * (areaNum)),0f,0f);
		//ピッタリオートスクロールのポジションを指定
		autoScrollAnchorPos = new Vector3[pageNum];
		for (int i = 0; i < autoScrollAnchorPos.Length; i++) {
			autoScrollAnchorPos[i].x = -(PAGE_WIDTH * i);
		}
		scrollManager.SetAutoScrollAnchor(autoScrollAnchorPos);

		// Switching between battle and coop resets the scroll to the first page, since the two
		// types list different areas.
		if (nowType != Challenge_Data.GetChallengeTye()) {
			nowType = Challenge_Data.GetChallengeTye();
			scrollManager.MovePos(0);
		}

		nowPageNo = scrollManager.GetNowAnchorNo();

		// The three slots are created once and reused on later enables; slot i shows area
		// nowPageNo + i - 1.
		for(int i = 0;i < 3;i++) {
			//追加なければ
			if(selectPageList.Count <= i) {
				//生成
				selectPageList.Add((PartyModeSelectPage)Object.Instantiate(
					(Resources.Load("Page/PartyModeSelectPage") as GameObject).GetComponent<PartyModeSelectPage>(),
					scrollManager.GetScrollObj().position + new Vector3(PAGE_WIDTH * (i - 1), 0f, 0f),
					Quaternion.identity)
					);
				//親を指定
				selectPageList[i].transform.parent = scrollManager.GetScrollObj();
			}
			//初期化
			selectPageList[i].gameObject.SetActive(IsActivePage(i));
			// Slots whose area is out of range stay inactive and are not filled.
			if(selectPageList[i].gameObject.activeSelf) {
				selectPageList[i].SetPageData(GetAreaNo(i),ClickButton);
			}
		}

		switch (Challenge_Data.GetChallengeTye()) {
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			// Swaps the type keyword inside the texture name, and shows the button for the other
			// type.
			partyType.TextureName = partyType.TextureName.Replace("coop", "vs");
			typeChangeBtn.TextureName = "party_mode_coop";
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			partyType.TextureName = partyType.TextureName.Replace("vs", "coop");
			typeChangeBtn.TextureName = "party_mode_vs";
			break;
		}
		//バナー
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		AdManager.Instance.ShowInterstitial(0);

		//周遊数
		areaNoText.text = "エリア" + (nowPageNo + 1).ToString().ConvertToFullWidth();

		// Title music restarts only when the previous scene was the challenge scene.
		if (SingletonCustom<SceneManager>.Instance.CheckPastScene(SceneManager.SCENE_TYPE.CHALLENGE)) {
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0f, 0.5f,1f);
		}
	}

	/// <summary>
	/// Scrolling is disabled while any dialog or the help panel is open.
	/// </summary>
	private void Update () {
		//入力停止するか
		scrollManager.SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog()
			|| helpDialog.activeSelf
			|| SingletonCustom<PointGetManager>.Instance.IsOpenDialog()
			);

		// Only the first arrow of each array is toggled: left hides on page 0, right on the
		// coming-soon page (pageNum - 1).
		for(int i = 0;i < pageLeftMoveBtn.Length;i++) {
			if (i == 0) {
				pageLeftMoveBtn[i].SetActive(scrollManager.GetNowAnchorNo() != 0);
			}
		}
		for (int i = 0; i < pageRightMoveBtn.Length; i++) {
			if (i == 0) {
				pageRightMoveBtn[i].SetActive(scrollManager.GetNowAnchorNo() != pageNum - 1);
			}
		}

		//ゲームコイン
		havePoint.SetNumber(GameSaveData.GetEraserPoint().ToString(), -1f, NumberSpriteManager.FONT_TYPE.MAX);

		//ページが変わったら
		if(nowPageNo != scrollManager.GetNowAnchorNo()) {
			nowPageNo = scrollManager.GetNowAnchorNo();

			//周遊数
			areaNoText.text = "エリア" + (nowPageNo + 1).ToString().ConvertToFullWidth();
			//クワエリならなし
			if(nowPageNo == areaNum) {
				// The coming-soon page has no area number.
				areaNoText.text = string.Empty;
			}

			for(int i = 0;i < selectPageList.Count;i++) {
				selectPageList[i].gameObject.SetActive(IsActivePage(i));
				if(selectPageList[i].gameObject.activeSelf) {
					selectPageList[i].transform.SetLocalPositionX((nowPageNo + (i - 1)) * PAGE_WIDTH);
					selectPageList[i].SetPageNo(GetAreaNo(i));
				}
			}
		}
	}

	/// <summary>
	/// 指定した部品のエリア番号
	/// </summary>
	/// <param name="_partsNo"></param>
	/// <returns></returns>
	private int GetAreaNo(int _partsNo) {
		// Slot 0 is one page left of the current page, slot 1 the current page, slot 2 one page
		// right.
		return nowPageNo + (_partsNo - 1);
	}

	private bool IsActivePage(int _partsNo) {
		// Valid areas are 0 to areaNum - 1; the coming-soon index areaNum is excluded.
		return GetAreaNo(_partsNo) >= 0 && GetAreaNo(_partsNo) < areaNum;
	}

	/// <summary>
	/// ボタンを押した
	/// </summary>
	public void ClickButton(int _buttonNo) {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		//次のシーンへいく
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false);

		// Area is the current snap anchor and the stage number is the button index parsed from its
		// name.
		Challenge_Data.SetSelectChallengeAreaNo(scrollManager.GetNowAnchorNo());
		Challenge_Data.SetSelectChallengeNo(_buttonNo);

	}

	/// <summary>
	/// 左移動ボタンを押した
	/// </summary>
	public void ClickLeftArrowButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 1);
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 右移動ボタンを押した
	/// </summary>
	public void ClickRightArrowButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 1);
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 大きく左移動ボタンを押した
	/// </summary>
	public void ClickLeftArrowDButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		// Jumps five pages at once; how an index outside 0 to pageNum - 1 is handled is left to
		// ScrollManager.ForcingMove.
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 5);
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	/// <summary>
	/// 大きく右移動ボタンを押した
	/// </summary>
	public void ClickRightArrowDButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 5);
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	/// <summary>
	/// 戻るボタンを押した
	/// </summary>
	public void ClickReturnButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		//次のシーンへいく
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
	
	/// <summary>
	/// タイプ切り替えボタンを押した
	/// </summary>
	public void ClickTypeChangeButton() {
		//入力できるか
		if (!IsButtonActive()) {

			return;
		}
		//次のシーンへいく
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);

		//チャレンジタイプを切り替える
		switch (Challenge_Data.GetChallengeTye()) {
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
			break;
		}
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	private bool IsButtonActive() {
		// Presses are ignored during a fade and once the scroll distance reaches 50, so a drag is
		// not taken as a tap.
		return !SingletonCustom<SceneManager>.Instance.GetFadeFlg() && scrollManager.GetScrollLength() < 50f;
	}
}
