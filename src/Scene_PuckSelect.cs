/*
 * Runs the eraser select screen. Start gives each page its eraser numbers and the tap callback
 * ClickPuckFrame, and OnEnable resets the marks, the preview and the turn each time the screen is
 * shown. mTurnPlayer drives the flow. At -1 taps are ignored until a player count button, through
 * SelectPlayerNum, sets it to 0. Each tap saves that player's eraser and passes the turn on. After
 * the last player it goes back to -1 and the object count buttons appear, which Update watches
 * before leaving. In single play the turn stays 0. A locked eraser opens a dialog instead, whose
 * Yes button calls back here by method name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Eraser select scene. Single play: the eraser tapped becomes the player's and the slide-in panel
/// goes on to the area select. Versus: after the player count is chosen each player in turn taps an
/// eraser, then the object count buttons go on to the stage select, or back to the match this
/// screen was opened from. A locked eraser shows its unlock rule: points, online wins or a clear.
/// </summary>
public class Scene_PuckSelect : MonoBehaviour
{
	public enum SCENE_TYPE
	{
		NORMAL,
		ENDLESS,
	}

	/// <summary>
	/// Erasers won by online wins, with the wins each needs (as OnlineRewardManager gives them).
	/// </summary>
	public static readonly Dictionary<int, int> ERASER_UNLOCK_NEED_NUM = new Dictionary<int, int> {
		{ 111, 10 }, { 112, 50 }, { 113, 100 }, { 114, 200 }, { 115, 500 }, { 116, 1000 }, { 121, 2000 }, { 122, 5000 },
	};
	// 消しゴムくんモードのクリア報酬の消しゴム
	private static readonly int[] CHALLENGE_REWARD_ERASER_NO = { 154 };

	/// <summary>
	/// These are static, so they outlive this scene and are read by later scenes through the
	/// getters; the versus player and object counts keep their last choice.
	/// </summary>
	private static SCENE_TYPE mSceneType = SCENE_TYPE.ENDLESS;
	private static int mPlayerNum = 2;
	private static int mObjectNum = 4;

	// ページ(0:NORMAL 1:SPECIAL 2:DELUXE 3:CUSTOM)とそのスクロール
	public ScrollObjAnchor[] mScrollObjAnchor;
	public ScrollManager[] mScrollManager;
	public SelectPuckManager mSelectPuckManager;
	public SelectPlayerNumManager mSelectPlayerNumManager;
	public SelectObjectNumManager mSelectObjectNumManager;
	public SingleModeSelect mSingleModeSelect;
	// プレイヤーごとの選択マーク
	public GameObject[] mPlayerMark;

	/// <summary>
	/// This is each mark's original local offset, restored whenever a mark is moved onto a new
	/// button.
	/// </summary>
	private Vector3[] mPlayerMarkPos;
	private int mPageNo;
	/// <summary>
	/// This is the player whose tap is taken next; -1 means taps are ignored, either in versus
	/// before the count is chosen or after everyone has chosen.
	/// </summary>
	private int mTurnPlayer;
	private GameObject mSelectEraserObject;
	/// <summary>
	/// This is the button whose unlock dialog is open, read back by UnlockEraser when the dialog's
	/// Yes button sends its message.
	/// </summary>
	private PuckFrameButton mUnlockButton;

	public static void SetSceneType(SCENE_TYPE _type)	{ mSceneType = _type; }
	public static void SetPlayerNum(int _num)			{ mPlayerNum = _num; }
	public static int GetPlayerNum()					{ return mPlayerNum; }
	public static int GetObjectNum()					{ return mObjectNum; }

	public static bool CheckChallengeRewardEraser(int _eraserNo)
	{
		return System.Array.IndexOf(CHALLENGE_REWARD_ERASER_NO, _eraserNo) >= 0;
	}

	void Start()
	{
		// The fourth page has no fixed list and gets null. So mScrollObjAnchor can have at most
		// four entries, and mScrollManager needs at least as many.
		int[][] noList = { GachaEraserSetting.NORMAL_ERASER_NUM, GachaEraserSetting.SPECIAL_ERASER_NUM, GachaEraserSetting.DELUXE_ERASER_NUM, null };
		for (int i = 0; i < mScrollObjAnchor.Length; ++i) {
			mScrollObjAnchor[i].SetPageData(this, mScrollManager[i], noList[i], ClickPuckFrame);
		}
		mSelectPlayerNumManager.SetButtonTarget(gameObject);
	}

	/// <summary>
	/// The scene is kept and shown again on every visit, so each visit starts a new choice.
	/// </summary>
	void OnEnable()
	{
		// The offsets are captured only on the first enable, before any mark has been moved onto a
		// button.
		if (mPlayerMarkPos == null) {
			mPlayerMarkPos = new Vector3[mPlayerMark.Length];
			for (int i = 0; i < mPlayerMark.Length; ++i) {
				mPlayerMarkPos[i] = mPlayerMark[i].transform.localPosition;
			}
		}
		for (int i = 0; i < mPlayerMark.Length; ++i) {
			mPlayerMark[i].SetActive(false);
		}
		// This drops the preview model left from the previous visit.
		if (mSelectEraserObject != null) {
			Destroy(mSelectEraserObject);
		}
		// Single play takes taps at once; versus waits at -1 until a count button calls
		// SelectPlayerNum.
		mTurnPlayer = IsSingle() ? 0 : -1;
		mSelectPlayerNumManager.gameObject.SetActive(!IsSingle());
		mSelectObjectNumManager.gameObject.SetActive(false);
		mSingleModeSelect.gameObject.SetActive(false);
		ShowPage(0);
	}

	void Update()
	{
		// Page drags stop while a dialog is open or waiting to open, because IsOpenDialog also
		// counts a delayed dialog.
		mScrollManager[mPageNo].SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
		// 物の数が選ばれたら次へ
		if (mSelectObjectNumManager.gameObject.activeSelf && mSelectObjectNumManager.IsButtonDown()) {
			// Clearing the flag first keeps the next frame from acting on the same press again.
			mSelectObjectNumManager.SetButtonDownFlg(false);
			mObjectNum = mSelectObjectNumManager.GetObjectNum();
			// If MAIN is in the scene history, this screen was reached from a match and goes back
			// to it; otherwise it goes on to the stage select.
			SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.CheckPastScene(SceneManager.SCENE_TYPE.MAIN) ? SceneManager.SCENE_TYPE.MAIN : SceneManager.SCENE_TYPE.MULTI_STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
	}

	void FixedUpdate()
	{
		mScrollObjAnchor[mPageNo].FixedUpdateProcess();
	}

	bool IsSingle()
	{
		// A saved 1 means single play; any other value, including an unset key (which reads 0),
		// means versus.
		return PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1;
	}

	void ShowPage(int _pageNo)
	{
		mPageNo = _pageNo;
		for (int i = 0; i < mScrollManager.Length; ++i) {
			mScrollManager[i].gameObject.SetActive(i == mPageNo);
		}
	}

	/// <summary>
	/// A tap on an eraser button (not a drag of the page): a locked eraser opens its unlock dialog;
	/// otherwise it is saved as the choice of the player whose turn it is.
	/// </summary>
	public void ClickPuckFrame(PuckFrameButton _button)
	{
		// The tap is ignored during a scene fade, after a drag of 50 or more units (so releasing a
		// page swipe over a button picks nothing), and while no turn is open.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || mScrollManager[mPageNo].GetScrollLength() >= 50f || mTurnPlayer == -1) {
			return;
		}
		int no = _button.GetEraserNo();
		// An eraser is selectable when its normal colour is unlocked; ERASER_FIRST_NO itself is
		// always selectable, even without an unlock record.
		if (!GameSaveData.IsEraserUnlock(no, GameSaveData.ERASER_COLOR_TYPE.NORMAL) && no != CustomDataManager.ERASER_FIRST_NO) {
			OpenUnlockDialog(_button);
			return;
		}
		if (IsSingle()) {
			PuckStatusManager.SetUsePuckNo(no);
			// The colour is reset to 0 so each new pick starts in its normal colour;
			// ClickColorButton flips it afterwards.
			PuckStatusManager.SetUseEraserColor(0);
		} else {
			PuckStatusManager.SetMultiUseEraserNo(mTurnPlayer, no);
		}

		// 選んだプレイヤーのマークをボタンに付ける
		for (int i = 0; i < mScrollObjAnchor.Length; ++i) {
			// Every button on every page drops this player's mark data before the new button takes
			// it.
			for (int j = 0; j < mScrollObjAnchor[i].mPuckButton.Length; ++j) {
				mScrollObjAnchor[i].mPuckButton[j].RemovePlayerMarkData(mTurnPlayer);
			}
		}
		_button.PlayerSelect(mTurnPlayer, mPlayerMark[mTurnPlayer]);
		// Reparenting makes the mark scroll with its button, and the saved offset places it the
		// same way on any button.
		mPlayerMark[mTurnPlayer].transform.parent = _button.transform;
		mPlayerMark[mTurnPlayer].transform.localPosition = mPlayerMarkPos[mTurnPlayer];
		mPlayerMark[mTurnPlayer].SetActive(true);
		CreateSelectEraser(no);

		if (IsSingle()) {
			// The turn stays 0 here, so another tap in single play replaces the choice.
			mSingleModeSelect.gameObject.SetActive(true);
		} else if (++mTurnPlayer >= mPlayerNum) {
			// 全員選んだら物の数を選ぶ
			mTurnPlayer = -1;
			mSelectObjectNumManager.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The chosen eraser as a display model under the preview anchor, which SelectPuckManager turns.
	/// </summary>
	void CreateSelectEraser(int _no)
	{
		// The previous preview is removed before a new one is built.
		if (mSelectEraserObject != null) {
			Destroy(mSelectEraserObject);
		}
		Transform anchor = mSelectPuckManager.mSelectEraserAnchor.transform;
		// Numbers below ERASER_FIRST_NO are built-in models copied from GlobalEraserManager; the
		// colour variant is used only in single play with colour 1 chosen. Higher numbers are
		// custom erasers built from saved data.
		if (_no < CustomDataManager.ERASER_FIRST_NO) {
			mSelectEraserObject = (GameObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetEraser(_no, IsSingle() && PuckStatusManager.GetUseEraserColor() == 1).gameObject, anchor.position, anchor.rotation);
		} else {
			mSelectEraserObject = SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser(CustomDataManager.ConvertCustomEraserData(CustomDataManager.GetCustomEraserData(_no)), anchor.position, anchor.rotation, true).gameObject;
		}
		mSelectEraserObject.transform.parent = anchor;
		// Removing the rigidbody and MainObjectEraser keeps physics and game logic off the display
		// model.
		Destroy(mSelectEraserObject.rigidbody);
		Destroy(mSelectEraserObject.GetComponent<MainObjectEraser>());
		mSelectPuckManager.SetEraserScale(mSelectEraserObject.transform, _no);
	}

	void OpenUnlockDialog(PuckFrameButton _button)
	{
		mUnlockButton = _button;
		int no = _button.GetEraserNo();
		// The checks below run in order, and a price above 0 comes first: such an eraser offers
		// purchase even if it is also in the online-win table.
		int price = PuckStatusManager.GetPuckStatus(no).mPrice;
		string nl = System.Environment.NewLine;
		if (price > 0) {
			// ポイントが足りれば買うか、足りなければポイントをもらうか聞く
			bool enoughFlg = GameSaveData.GetEraserPoint() >= price;
			// For example, with 300 points and a price of 500, the Yes button sends
			// OpenPointGetDialog to this object. The No button has a null target and an empty
			// message, so it only closes the dialog.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
				enoughFlg ? GetText(price + "Pを消費して" + nl + "解放しますか？", "Do you use " + price + "P" + nl + "to unlock it?")
					: GetText("ポイントが足りません" + nl + "無料でポイントを" + nl + "獲得しますか？", "A point is insufficient." + nl + "Do you win the" + nl + "points free?"),
				new GameObject[] { gameObject, null },
				new string[] { enoughFlg ? "UnlockEraser" : "OpenPointGetDialog", string.Empty },
				new string[] { GetText("はい", "Yes"), GetText("いいえ", "No") }, -1f, false, 0.3f);
		} else if (ERASER_UNLOCK_NEED_NUM.ContainsKey(no)) {
			// For example, eraser 113 shows a need of 100 wins.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(GetText("ネット対戦で" + ERASER_UNLOCK_NEED_NUM[no] + "勝すると" + nl + "解放されます", "Win " + ERASER_UNLOCK_NEED_NUM[no] + " online battles" + nl + "to unlock it"));
		} else if (CheckChallengeRewardEraser(no)) {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(GetText("消しゴムくんモードを" + nl + "クリアすると解放されます", "Clear the eraser kun" + nl + "mode to unlock it"));
		} else {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(GetText("ガチャや1人プレイで" + nl + "手に入れよう", "Get it from the gacha" + nl + "or in single play"));
		}
	}

	public void UnlockEraser()
	{
		// The price is read again from the button stored by OpenUnlockDialog. The eraser is not
		// selected here, so the player taps it again to use it.
		GameSaveData.ReduceEraserPoint(PuckStatusManager.GetPuckStatus(mUnlockButton.GetEraserNo()).mPrice);
		GameSaveData.OpenEraser(mUnlockButton.GetEraserNo(), GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		mUnlockButton.Unlock();
		// The delay of 0.51 s keeps IsOpenDialog true in the meantime, so the page cannot be
		// dragged between the two dialogs.
		SingletonCustom<Tk2dDialogManager>.Instance.OpenDialogDelay(GetText("解放しました", "Unlocked"), null, string.Empty, -1f, 0.51f);
	}

	public void OpenPointGetDialog()
	{
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
	}

	string GetText(string _jp, string _en)
	{
		return Define.IsEnglishLanguage() ? _en : _jp;
	}

	// 1人プレイ: 色違いが解放されていれば切り替える
	public void ClickColorButton()
	{
		// This acts on the single play choice in PuckStatusManager and does nothing unless that
		// eraser's COLOR1 variant is unlocked.
		if (!GameSaveData.IsEraserUnlock(PuckStatusManager.GetUsePuckNo(), GameSaveData.ERASER_COLOR_TYPE.COLOR1)) {
			return;
		}
		// 1 minus the colour flips between 0 and 1.
		PuckStatusManager.SetUseEraserColor(1 - PuckStatusManager.GetUseEraserColor());
		CreateSelectEraser(PuckStatusManager.GetUsePuckNo());
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	// 1人プレイ: エリア選択へ
	public void ClickStartButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}
		// ENDLESS, the default, goes to the area select; NORMAL goes straight to MAIN.
		SingletonCustom<SceneManager>.Instance.NextScene(mSceneType == SCENE_TYPE.ENDLESS ? SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT : SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
	}

	// 対戦の人数ボタン(SelectPlayerNumManagerのボタンの送り先)
	public void ClickTwoPlayerButton()		{ SelectPlayerNum(2); }
	public void ClickThreePlayerButton()	{ SelectPlayerNum(3); }
	public void ClickFourPlayerButton()		{ SelectPlayerNum(4); }

	void SelectPlayerNum(int _num)
	{
		SetPlayerNum(_num);
		// This opens the first player's turn, so taps are taken from now on.
		mTurnPlayer = 0;
		mSelectPlayerNumManager.gameObject.SetActive(false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClickLeftArrowButton()
	{
		// Length is added before subtracting so the index stays non-negative: with 4 pages, page 0
		// goes to (0+4-1)%4 = 3.
		ShowPage((mPageNo + mScrollManager.Length - 1) % mScrollManager.Length);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClickRightArrowButton()
	{
		// With 4 pages, the last page wraps to the first: (3+1)%4 = 0.
		ShowPage((mPageNo + 1) % mScrollManager.Length);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void ClickTitleButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}

	/// <summary>
	/// This is null until an eraser has been picked on this visit.
	/// </summary>
	public GameObject GetSelectEraserObject()
	{
		return mSelectEraserObject;
	}

	/// <summary>
	/// The result is -1 while no turn is open.
	/// </summary>
	public int GetTurnPlayer()
	{
		return mTurnPlayer;
	}
}
