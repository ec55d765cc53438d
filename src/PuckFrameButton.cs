/*
 * One selectable frame in the puck select list: Awake routes the tk2d button press to
 * ClickPuckFrame, which hands this frame to the callback set by SetButtonInit or
 * SetButtonCallBack. SetButtonInit stores the page type before calling UpdateButtonData, because
 * that method picks its lock rules from the page type. UpdateButtonData then drives the thumbnail,
 * lock objects, lock tint, colour-variant mark, price text and per-player selection marks from the
 * save data for one eraser number.
 */
using UnityEngine;

public class PuckFrameButton : MonoBehaviour {
	public struct PlayerMark {
		public int eraserNo;
		public GameObject mark;
	}

	private tk2dButtonController mButton;

	private int mEraserNo;

	[Header("ボタン番号")][SerializeField]
	private int mButtonNo;

	private System.Action<PuckFrameButton> btnCallBack;

	[Header("サムネ")][SerializeField]
	private SelectObjectEraser thumbnail;

	[Header("色違いマーク")][SerializeField]
	private tk2dSpriteController differentColorMark;

	[Header("鍵オブジェクト")][SerializeField]
	private GameObject[] lockObj;

	[Header("鍵画像")][SerializeField]
	private tk2dSpriteController loclTex;

	[Header("鍵画像")][SerializeField]
	private TextMesh price;

	private ScrollObjAnchor.PageType pageType;

	/// <summary>
	/// One slot per player, so PlayerSelect and RemovePlayerMarkData accept indexes 0 to 3.
	/// </summary>
	private PlayerMark[] playerMarkData = new PlayerMark[4];

	void Awake() {
		mButton = this.GetComponent<tk2dButtonController>();
		mButton.SetTartget(this.gameObject);
		// Taking the name from a delegate keeps the message name equal to "ClickPuckFrame" if that
		// method is renamed.
		mButton.SetMessageName(new System.Action(ClickPuckFrame).Method.Name);
	}

	public void SetButtonInit(int _no,
		Scene_PuckSelect _scene,
		int _eraserNo,
		ScrollObjAnchor.PageType _pageType,
		System.Action<PuckFrameButton> _btnCallBack) {

		this.mButtonNo = _no;

		this.pageType = _pageType;

		if (this.thumbnail != null) {

			this.thumbnail.mSceneEraserSelect = _scene;
		}

		UpdateButtonData(_eraserNo);

		SetButtonCallBack(_btnCallBack);
	}

	public void UpdateButtonData(int _eraserNo) {
		SetEraserNo(_eraserNo);

		if (this.thumbnail != null) {

			this.thumbnail.SetEraserNo(_eraserNo);
			this.thumbnail.ChangeColorThumbnail();
		}

		//スタンダードタイプの場合はコレによって色分け
		if (this.pageType == ScrollObjAnchor.PageType.CUSTOM) {

			// Custom page: the lock hides when the normal colour is unlocked or the eraser is
			// ERASER_FIRST_NO.
			this.lockObj[0].SetActive(!(GameSaveData.IsEraserUnlock(_eraserNo, GameSaveData.ERASER_COLOR_TYPE.NORMAL) || _eraserNo == CustomDataManager.ERASER_FIRST_NO));
		}
		else {
			//値段データがある場合はトロフィーで解放できない
			if (PuckStatusManager.GetPuckStatus(_eraserNo).mPrice > 0) {
				this.lockObj[0].SetActive(false);
				if (this.lockObj.Length > 1) {

					this.lockObj[1].SetActive(!GameSaveData.IsEraserUnlock(_eraserNo, GameSaveData.ERASER_COLOR_TYPE.NORMAL));
				}
			}
			else {
				//解放用のトロフィー獲得数が設定されていればここの鍵の色を変化させる
				if (Scene_PuckSelect.ERASER_UNLOCK_NEED_NUM.ContainsKey(_eraserNo) || Scene_PuckSelect.CheckChallengeRewardEraser(_eraserNo)) {
					//鍵の色を変化させる
					this.loclTex.ColorR = 255f;
					this.loclTex.ColorG = 237f;
					this.loclTex.ColorB = 0f;
				}
				else {

					this.loclTex.ColorR = 255f;
					this.loclTex.ColorG = 255f;
					this.loclTex.ColorB = 255f;
				}

				this.lockObj[0].SetActive(!GameSaveData.IsEraserUnlock(_eraserNo, GameSaveData.ERASER_COLOR_TYPE.NORMAL));

				if (this.lockObj.Length > 1) {

					this.lockObj[1].SetActive(false);
				}
			}

			this.differentColorMark.gameObject.SetActive(GameSaveData.IsEraserUnlock(_eraserNo, GameSaveData.ERASER_COLOR_TYPE.COLOR1));

			if(price != null) {

				price.text = PuckStatusManager.GetPuckStatus(_eraserNo).mPrice + "P";
			}

			//選択状態ならマーク表示
			for (int i = 0; i < this.playerMarkData.Length; i++) {

				if (playerMarkData[i].mark != null) {

					playerMarkData[i].mark.SetActive(this.playerMarkData[i].eraserNo == this.mEraserNo);
				}
			}
		}
	}

	public void PlayerSelect(int _player, GameObject _mark) {

		// Records the eraser shown at call time, so the mark follows that eraser number rather
		// than the frame.
		playerMarkData[_player].eraserNo = this.mEraserNo;
		playerMarkData[_player].mark = _mark;
	}

	public void RemovePlayerMarkData(int _player) {

		// With the mark cleared, the refresh loop skips this slot, so the 0 here never shows a
		// mark.
		playerMarkData[_player].eraserNo = 0;
		playerMarkData[_player].mark = null;
	}

	public void SetButtonCallBack(System.Action<PuckFrameButton> _btnCallBack) {

		btnCallBack = _btnCallBack;
	}

	public void Unlock() {
		this.lockObj[0].SetActive(false);

		if (this.lockObj.Length > 1) {

			lockObj[1].SetActive(false);
		}
	}

	public void SetEraserNo(int _no) {
		this.mEraserNo = _no;
	}

	public int GetEraserNo() {
		return mEraserNo;
	}

	public void SetButtonNo(int _no) {
		this.mButtonNo = _no;
	}

	public int GetButtonNo() {
		return this.mButtonNo;
	}

	//決定ボタンを押した
	public void ClickPuckFrame() {

		if (btnCallBack != null) {

			btnCallBack(this);
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
	}
}
