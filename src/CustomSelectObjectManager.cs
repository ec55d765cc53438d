/*
 * Runs the eraser-customizing screen: picking parts from a palette, dragging them onto the
 * CustomGridManager grid, and editing the selected part. Each frame, Update shows or hides the
 * palette scroll arrows, handles touch through SelectCustomObject, and redraws the highlight that
 * follows a carried part. A touch-down picks a palette part (a new CustomObject instance) or a
 * placed part. Dragging past a threshold lifts it, which takes its cells off the grid and lowers
 * its type count. Touch-up drops it on the cell under touchAheadPos if it fits, otherwise puts it
 * back or destroys it. The rotate, reverse, scale and stand buttons are coroutines locked by
 * isObjOperation; for placed parts they clear the part's grid cells, retry the change until it
 * fits, and then write the cells back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Other code reaches the one instance through SingletonCustom's Instance; Unity calls Start,
/// OnEnable and Update on it.
/// </summary>
public class CustomSelectObjectManager : SingletonCustom<CustomSelectObjectManager> {
	
	[SerializeField]
	private GameObject leftArrow;

	[SerializeField]
	private GameObject rightArrow;

	[SerializeField]
	private ScrollManager scrollManager;

	[SerializeField]
	private Transform customEraserAnchor;

	[SerializeField]
	private Camera mainCamera;

	/// <summary>
	/// Parts currently written into the grid. A part is removed while it is carried and added again
	/// at the end by SetSelectObjectInfo when dropped, so the most recently placed part is last;
	/// Start and the delete button select that last entry.
	/// </summary>
	private List<CustomObject> placedObjectList = new List<CustomObject>();		//配置したオブジェクトのリスト

	/// <summary>
	/// -1 means nothing is selected. Otherwise it is a part type number, used as an index into
	/// placedObjectNum, limitNumText, objectButtonSprite and objectSprite, and parsed from a
	/// palette button's name.
	/// </summary>
	private int selectObjectNo = -1;

	/// <summary>
	/// Either a fresh palette instance, while objListCreateFlg is true, or one of the parts in
	/// placedObjectList.
	/// </summary>
	private CustomObject selectObject;

	[SerializeField]
	private int maxPlacedObjectNum;

	[SerializeField]
	private TextMesh[] limitNumText;				//配置可能数表示テキスト

	[SerializeField]
	private TextMesh totalLimitNumText;

	/// <summary>
	/// Count of placed parts per type, indexed by type number and sized to match
	/// CustomDataManager.PLACED_OBJECT_MAX, so each type's count is checked against the limit at
	/// the same index.
	/// </summary>
	private int[] placedObjectNum = new int[CustomDataManager.PLACED_OBJECT_MAX.Length];

	/// <summary>
	/// Starts at the full grid size; in this class it is only read and written through
	/// GetEraserSize and SetEraserSize.
	/// </summary>
	private float eraserSize = CustomGridManager.TOTAL_GRID_SIZE;

	private Vector3 eraserCenterPos = Vector3.zero;

	[SerializeField]
	private tk2dSprite[] objectButtonSprite;

	/// <summary>
	/// Save string of the design as it was when Start ran; IsChangedData compares a new save string
	/// against it to tell whether anything was edited.
	/// </summary>
	private string beforeChangeData = string.Empty;

	[SerializeField]
	private CustomChangeColorButton[] changeColorButton;

	[SerializeField]
	private GameObject objectHightlightAnchor;

	[SerializeField]
	private GameObject haveObjectHightlightAnchor;

	/// <summary>
	/// Footprint markers that follow a carried part. They are created as children of
	/// haveObjectHightlightAnchor and have the same length as the part's element arrays.
	/// </summary>
	private GameObject[] haveObjectLightlight;

	/// <summary>
	/// Markers under each cell of the selected placed part; every redraw destroys them and makes
	/// them again.
	/// </summary>
	private List<GameObject> selectObjectHightlight = new List<GameObject>();

	/// <summary>
	/// Destroyed and shown or hidden together with selectObjectHightlight.
	/// </summary>
	private List<GameObject> selectObjectFrame = new List<GameObject>();

	[SerializeField]
	private tk2dButtonController rotButton;

	[SerializeField]
	private tk2dButtonController reverseButton;

	[SerializeField]
	private tk2dButtonController scaleUpButton;

	[SerializeField]
	private tk2dButtonController scaleDownButton;

	[SerializeField]
	private tk2dButtonController standButton0;

	[SerializeField]
	private tk2dButtonController standButton1;

	[SerializeField]
	private tk2dButtonController deleteButton;

	[SerializeField]
	private tk2dButtonController registerButton;

	/// <summary>
	/// Colour applied to every placed part by ClickChangeColorButton, and to a palette part at the
	/// moment it is lifted.
	/// </summary>
	private int objectColorNo;

	/// <summary>
	/// True while a part is being carried by the finger. It blocks new touch-down selection and
	/// every operation button, and ShowHaveObjectHightlight draws the follow markers only while it
	/// is set.
	/// </summary>
	private bool objectHasFlg;

	//----------------------------------------

	public static int[] rulerOverlapArrayNo = new int[]{4, 8, 11, 13, 14};

	//----------------------------------------

	private GridNo prevMoveObjectGridNo;

	/// <summary>
	/// True while an operation coroutine is running, so touches and other buttons are ignored until
	/// the retries and waits finish.
	/// </summary>
	private bool isObjOperation;

	/// <summary>
	/// Pause in seconds between retry steps, so each rotation or stand attempt stays on screen
	/// briefly before the next one.
	/// </summary>
	private float OBJ_OPERATION_WAIT_TIME = 0.2f;

	[SerializeField]
	private tk2dSprite[] objectSprite;

	/// <summary>
	/// Makes the lift on a long drag happen only once per touch; touch-up clears it.
	/// </summary>
	private bool touchMoveMoment;

	/// <summary>
	/// Set when a palette button is tapped and used up by the lift, so only a drag that started on
	/// the palette lifts the new instance.
	/// </summary>
	private bool touchObjListFlg;

	/// <summary>
	/// Set when a touch-down lands on a cell of a placed part; cleared on touch-up or when the drag
	/// lifts that part.
	/// </summary>
	private bool touchInGridObjFlg;

	/// <summary>
	/// World x and world z (kept in y) of the drop point, which sits ahead of the finger.
	/// IsInGridObj recomputes it on each call; it picks the drop cell and the conflict colour of
	/// the follow markers.
	/// </summary>
	private Vector2 touchAheadPos = Vector2.zero;

	/// <summary>
	/// Base number of grid cells the drop point sits ahead of the finger along z; touchAheadOffset
	/// is added to it.
	/// </summary>
	private int TOUCH_AHEAD_VALUE = 3;

	/// <summary>
	/// Extra cells ahead that depend on the part's footprint and pose. IsInGridObj recomputes it,
	/// and MoveSelectObject reuses the last value.
	/// </summary>
	private int touchAheadOffset;

	/// <summary>
	/// True while selectObject is a palette instance that is not on the grid yet. Operation buttons
	/// then only change its shape with no grid checks, and delete does nothing.
	/// </summary>
	private bool objListCreateFlg;

	/// <summary>
	/// Type number the current palette instance was made from, so tapping a different palette
	/// button can tell that it must make a new instance.
	/// </summary>
	private int objListCreateNo = -1;

	/// <summary>
	/// Keeps the register button's looping tween from starting again each time OnEnable runs.
	/// </summary>
	private bool isRegisterButtonScaleFlg;

	/// <summary>
	/// Start this instance.
	/// エディターで設定したツールを配置する
	/// 移動スクリーンに配置したツールをセット
	/// </summary>
	void Start() {
		// 配置可能なオブジェクト数の初期化
		for(int i=0; i<placedObjectNum.Length; i++) {
			// Resets every type's count and refreshes its remaining-count text and the total text
			// before the saved design is loaded.
			placedObjectNum[i] = 0;
			this.UpdatePlacedObjectNum(i);
		}
		// Builds the saved design for the selected eraser number; the selection step below reads
		// placedObjectList after this call.
		CustomEraserManager.Instance.CreateCustomEraser(CustomDataManager.GetEditData(CustomDataManager.GetSelectEraserNo()));

		// 色ボタンの初期化
		for(int i=0; i<changeColorButton.Length; i++) {
			// The colour number comes from the button's GameObject name with "ColorButton_"
			// removed, e.g. "ColorButton_3" gives 3; any other text left in the name makes
			// int.Parse throw.
			this.changeColorButton[i].SetColorNo(int.Parse(this.changeColorButton[i].gameObject.name.Replace("ColorButton_", string.Empty)));
			// Points each colour button at this GameObject.
			this.changeColorButton[i].SetSendTarget(this.gameObject);
		}

		// With parts already placed, the last one in the list becomes the starting selection; with
		// none, the selection stays at -1 and null.
		if(this.placedObjectList.Count > 0) {
			this.selectObject = this.placedObjectList[this.placedObjectList.Count-1];
			this.selectObjectNo = this.placedObjectList[this.placedObjectList.Count-1].GetObjectNo();
		}

		// Draws the selection footprint and sets button alpha for the starting selection.
		this.ShowSelectHightlight();
		this.ChangeOperationButtonAlpha();

		SingletonCustom<CustomGridManager>.Instance.GetEraserMaxSize();		// centre of the loaded design, as the preview and the save work it out
		//変更前
		this.beforeChangeData = CustomDataManager.ConvertCustomEraserData("Eraser", CustomSelectObjectManager.Instance.GetPlacedObjectList(), CustomSelectObjectManager.Instance.GetColorNo(), 0.0f, CustomDataManager.GetSelectEraserNo(), CustomSelectObjectManager.Instance.GetEraserCenterPos().x, CustomSelectObjectManager.Instance.GetEraserCenterPos().z, 1);
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		// (-1,-1) marks "no earlier cell", so a drop that fails destroys the part instead of
		// putting it back.
		prevMoveObjectGridNo = new GridNo(-1,-1);
		// Clears any leftover selection markers each time the screen is enabled.
		this.DestroySelectHightlight();
		// Starts the register button's pulse only the first time.
		this.ScalingRegisterButton();
	}

	void Update() {
		// The palette has two scroll positions: the left arrow hides at anchor 0 and the right
		// arrow hides at anchor 1.
		this.leftArrow.SetActive(!(this.scrollManager.GetNowAnchorNo() == 0));
		this.rightArrow.SetActive(!(this.scrollManager.GetNowAnchorNo() == 1));

		// Touch is handled before the follow highlight is drawn, so the highlight uses this
		// frame's objectHasFlg and position.
		this.SelectCustomObject();
		this.ShowHaveObjectHightlight();
	}

	/// <summary>
	/// Selects the custom object.
	/// </summary>
	void SelectCustomObject() {
		// While a scene fade, a two-finger touch, a running operation or an eraser check is
		// active, touch is ignored entirely.
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) { return; }
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { return; }
		if( this.isObjOperation) { return; }					// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { return; }

		Vector3 touchPos = Vector2.zero;
		
		// Touch-down does two things in turn: a palette button hit, then a hit on a placed part's
		// grid cell.
		if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0)) {
			// A new selection is not allowed while a dialog, the help screen or a carried part is
			// active.
			if(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog()) { return; }
			if(Scene_Customize.IsHelpOpen()) { return; }
			if(this.objectHasFlg) { return; }
			// Converts the touch to world space; Physics2D.OverlapPoint below uses only x and y,
			// so palette buttons need 2D colliders.
			touchPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0));
			touchPos.Set(touchPos.x, SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0)).y, 0);
			Collider2D hitCol = Physics2D.OverlapPoint(touchPos);
			if(hitCol) {
				GameObject hitObj = hitCol.transform.gameObject;
				if(hitObj.gameObject.tag == "CustomSelectButton") {
						// Kept so the selection can go back to it if the part type cannot be
						// placed.
						int prevSelectObjectNo = this.selectObjectNo;					// 変更前のオブジェクトNoを記憶しておく
						// The type number comes from the button name, e.g. "Button_4" gives 4.
						this.selectObjectNo = int.Parse(hitObj.gameObject.name.Replace("Button_", string.Empty));
						// Checks the total limit and the per-type limit; when the total is full, a
						// dialog opens here as well.
						if(this.IsObjectPlaceable(this.selectObjectNo)) {
						this.touchObjListFlg = true;									// メニューからオブジェクトを選択したフラグをオンにする
						this.DestroySelectHightlight();
						// Marks the chosen palette button red and the others black.
						for(int i=0; i<this.objectButtonSprite.Length; i++) {
							if(this.selectObjectNo == i) {
								this.objectButtonSprite[i].color = Color.red;
								}else{
								this.objectButtonSprite[i].color = Color.black;
								}
							}
						// A palette part has no earlier cell, so a drop that fails destroys it.
						this.prevMoveObjectGridNo = new GridNo(-1,-1);
						// The first palette pick makes a copy of the type's prefab under
						// customEraserAnchor.
						if( !this.objListCreateFlg ) {				// 一度もオブジェクトリストからオブジェクトを選択していないなら初期化
							objListCreateNo = this.selectObjectNo;
							this.selectObject = (CustomObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetCustomEraserObject(this.selectObjectNo));
							this.selectObject.transform.parent = this.customEraserAnchor;
							this.ChangeOperationButtonAlpha();
						}
						// On a later pick of a different type, the old instance is destroyed and
						// the preview sprites are reset. A repeat tap on the same type keeps the
						// current instance.
						if( !this.objListCreateFlg ) {
							this.objListCreateFlg = true;			// オブジェクトをオブジェクトリストから選択した場所を記憶しておく
						}else if(objListCreateNo != this.selectObjectNo) {		// 選択中のオブジェクトが変化した時はCustomObjectを作り直す
							Destroy(selectObject.gameObject);
							this.InitObjectSprite();
							}
						// Example: Button_2 is tapped and makes type 2; Button_2 again changes
						// nothing; Button_5 then destroys the type 2 instance and makes a type 5
						// one here.
						if(this.objListCreateFlg && objListCreateNo != this.selectObjectNo) {
							objListCreateNo = this.selectObjectNo;
							this.selectObject = (CustomObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetCustomEraserObject(this.selectObjectNo));
							this.selectObject.transform.parent = this.customEraserAnchor;
							this.ChangeOperationButtonAlpha();
							}
						// An unplaced palette part cannot be deleted, so the delete button is
						// dimmed.
						this.ChangeButtonAlpha(this.deleteButton, false);
						// If the scene flag is set, every placed part's frame goes back to red and
						// the flag is cleared; each operation repeats this step.
						if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
							for(int i=0; i<this.placedObjectList.Count; i++) {
								this.placedObjectList[i].ChangeFrameColor(Color.red);
								}
							Scene_Customize.SetAdjacentFrameColorFlg(false);
							}
						// Type 3 starts with the reverse button dimmed; ChangeOperationButtonAlpha
						// has the same rule unless type 3 is in STAND_1.
						if(this.selectObjectNo == 3) {		// 障害物専用処理
							// 障害物のリバースボタンを無効にする
							this.ChangeButtonAlpha(this.reverseButton, false);
							}
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
						}else{
						this.selectObjectNo = prevSelectObjectNo;
						}
					}
			}
			// Runs on the same touch-down as the palette check, so a touch inside the grid can
			// replace a palette selection made just above.
			if( SingletonCustom<CustomGridManager>.Instance.IsTouchInGrid() ) {
			GridNo gridTouchNo = SingletonCustom<CustomGridManager>.Instance.GetGridTouchNo();
			// A grid object number of 0 or more means the touched cell is taken.
			if(SingletonCustom<CustomGridManager>.Instance.GetGridObjNo(gridTouchNo.x, gridTouchNo.y) >= 0) {
				if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
					for(int i=0; i<this.placedObjectList.Count; i++) {
						this.placedObjectList[i].ChangeFrameColor(Color.red);
						}
					Scene_Customize.SetAdjacentFrameColorFlg(false);
					}
				// Looks through every cell of every placed part to find the part that owns the
				// touched cell.
				for(int i=0; i<this.placedObjectList.Count; i++) {
					GridNo[] placedObjGridNo;
					this.placedObjectList[i].GetObjectGridNoAll(out placedObjGridNo);
					for(int j=0; j<placedObjGridNo.Length; j++) {
						if(placedObjGridNo[j].x == gridTouchNo.x && placedObjGridNo[j].y == gridTouchNo.y) {
							this.touchInGridObjFlg = true;
							// Choosing a placed part throws away any palette instance that was not
							// placed.
							if( this.objListCreateFlg ) {
								this.objListCreateFlg = false;
								Destroy(this.selectObject.gameObject);
							}
							this.selectObject = this.placedObjectList[i];
							this.selectObjectNo = this.selectObject.GetObjectNo();
							this.ShowSelectHightlight();
							this.ChangeOperationButtonAlpha();
							// Remembers the part's current cell so a drop that fails can put it
							// back there.
							this.prevMoveObjectGridNo = this.selectObject.GetObjectGridNo();
							for(int k=0; k<this.objectButtonSprite.Length; k++) {
								this.objectButtonSprite[k].color = Color.black;
								}
							}
						}
					}
				}
			}
		}else if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0)) {
			// Touch-up ends any drag, whether or not a part was carried.
			this.touchMoveMoment = false;
			this.touchInGridObjFlg = false;
			
			// The drop logic runs only if a part was actually lifted.
			if(this.selectObjectNo >= 0 && this.objectHasFlg) {
				int[] objElementX;
				int[] objElementY;
				this.selectObject.GetElement(out objElementX, out objElementY);
				// Recomputes touchAheadPos for the release point and reports whether it lies
				// within the grid bounds.
				if(this.IsInGridObj()) {
					// The part's grid number is set before the checks because IsConflictGridObjNo
					// reads it.
					this.selectObject.SetObjectGridNo(SingletonCustom<CustomGridManager>.Instance.GetGridNo(this.touchAheadPos));
					// The drop succeeds only if every cell fits inside the grid and no cell hits
					// another part.
					if(SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(objElementX, objElementY, true) && !SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(objElementX, objElementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {					// グリッド内にオブジェクトがあるなら
						// Writes the cells, gets a creation number and adds the part back to the
						// list; the count lowered at lift is raised again.
						this.SetSelectObjectInfo(SingletonCustom<CustomGridManager>.Instance.GetGridNo(this.touchAheadPos), objElementX, objElementY);
						AddPlacedObjectNum(this.selectObjectNo);
						this.ShowSelectHightlight();
						// Snaps the part to the centre of its drop cell.
						this.MoveSelectObject();
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
					} else {
						// A palette part with no earlier cell is destroyed when it does not fit.
						if(this.prevMoveObjectGridNo.x < 0) {			// 移動前の位置がない時は削除して終了
							Destroy(this.selectObject.gameObject);
						} else {					// 移動前の位置に戻す
							// A placed part goes back to its earlier cell at its current height,
							// and its cells and count are restored.
							Vector3 prevPos = SingletonCustom<CustomGridManager>.Instance.GetGridPos(this.prevMoveObjectGridNo.x, this.prevMoveObjectGridNo.y);
							prevPos.y = this.selectObject.transform.position.y;
							this.selectObject.transform.position = prevPos;
							this.SetSelectObjectInfo(this.prevMoveObjectGridNo, objElementX, objElementY);
							this.ShowSelectHightlight();
							AddPlacedObjectNum(this.selectObjectNo);
						}
				}
				} else {
					// The release point lies outside the grid bounds.
					if(this.prevMoveObjectGridNo.x < 0) {
						Destroy(this.selectObject.gameObject);
					} else {
						// When touchAheadPos.y is above 458.7 the part is put back in its earlier
						// cell; otherwise it is destroyed and the selection is cleared. Its count
						// stays lowered from the lift.
						if(this.touchAheadPos.y > 458.7f) {
							Vector3 prevPos = SingletonCustom<CustomGridManager>.Instance.GetGridPos(this.prevMoveObjectGridNo.x, this.prevMoveObjectGridNo.y);
							prevPos.y = this.selectObject.transform.position.y;
							this.selectObject.transform.position = prevPos;
							this.SetSelectObjectInfo(this.prevMoveObjectGridNo, objElementX, objElementY);
							this.ShowSelectHightlight();
							AddPlacedObjectNum(this.selectObjectNo);
						} else {
						Destroy(this.selectObject.gameObject);
						this.selectObject = null;
						this.selectObjectNo = -1;
						}
					}
				}
				// Dropping ends carrying, and a part that is still there gets its frame changed
				// from blue to red.
				this.objectHasFlg = false;
				if(this.selectObject != null) {
					this.selectObject.ChangeFrameColor(Color.red);
					}
				}
			}else if(SingletonCustom<TouchManager>.Instance.CheckTouchMove(0, 0.0f)) {
			// Any movement moves the carried part with the finger; MoveSelectObject does nothing
			// until objectHasFlg is set.
			this.MoveSelectObject();
			// Once the touch has moved past 30, the touched part is lifted, and only once per
			// touch because of touchMoveMoment.
			if(SingletonCustom<TouchManager>.Instance.CheckTouchMove(0, 30.0f) && !this.touchMoveMoment) {
				this.touchMoveMoment = true;
				// Lifting a palette part gives it the current colour, a blue frame, and resets the
				// palette buttons and preview sprites.
				if(this.touchObjListFlg) {				// メニューから選択したオブジェクトをタッチした時
					this.touchObjListFlg = false;
					if(this.objListCreateFlg) {
						this.objListCreateFlg = false;
						this.selectObject.ChangeColor(this.objectColorNo);
					this.objectHasFlg = true;
						this.selectObject.ShowFrame(Color.blue);
						for(int i=0; i<this.objectButtonSprite.Length; i++) {
							this.objectButtonSprite[i].color = Color.black;
							}
						this.InitObjectSprite();
						}
					}else if(this.touchInGridObjFlg) {		// 配置済みのオブジェクトをタッチした時
					this.touchInGridObjFlg = false;
					this.objectHasFlg = true;
					int[] objElementX;
					int[] objElementY;
					this.selectObject.GetElement(out objElementX, out objElementY);
					SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(objElementX, objElementY, this.selectObject.GetObjectGridNo());
					SingletonCustom<CustomGridManager>.Instance.SetCheckCreateObjFlg(this.selectObject.GetCreateObjNo(), false);
					if(this.placedObjectList.Contains(this.selectObject)) {
						this.placedObjectList.Remove(this.selectObject);
						}
					DeletePlacedObjectNum(this.selectObjectNo);
					// The footprint markers are for the old cell, so they are removed while the
					// part moves.
					this.DestroySelectHightlight();		// 移動に合わせて位置が変わってしまうためハイライトは消しておく
						this.selectObject.ShowFrame(Color.blue);
					}
				}
			}
		}
	
	/// <summary>
	/// Always updates touchAheadPos and returns true only when the ahead point is within the grid's
	/// x and z bounds. The world z of the touch is kept in touch.y.
	/// </summary>
	private bool IsInGridObj() {
		Vector2 touch = Vector2.zero;
		Vector3 tp = this.mainCamera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0));
		touch.Set(tp.x, this.mainCamera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0)).z);
		// A part in the DOWN rotation uses no extra offset; the other rotations get an offset
		// based on their footprint below.
		if(this.selectObject.GetRotType() != CustomObject.ROT_TYPE.DOWN) {
			int[] elementX;
			int[] elementY;
			if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.NORMAL) {
				this.selectObject.GetElement(out elementX, out elementY, CustomObject.STAND_TYPE.NORMAL);
				}else if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_0) {
				this.selectObject.GetElement(out elementX, out elementY, CustomObject.STAND_TYPE.STAND_0);
				}else{
				this.selectObject.GetElement(out elementX, out elementY, CustomObject.STAND_TYPE.STAND_1);
				}
			// スタンド状態時の影響範囲を計算
			this.touchAheadOffset = Mathf.Max(elementY) - Mathf.Min(elementY);
			// Types 6 and 7 halve it with integer division: 2 becomes 1 and 3 becomes 1.
			if(this.selectObject.GetObjectNo() == 6 || this.selectObject.GetObjectNo() == 7) {
				if(this.selectObject.GetRotType() != CustomObject.ROT_TYPE.DOWN) {
					this.touchAheadOffset /= 2;
					}
				}
			// For types 0, 1, 2, 4 and 5 in the LEFT rotation, the height is taken off again, so
			// the offset becomes 0.
			if(this.selectObject.GetObjectNo() == 0 || 
			   this.selectObject.GetObjectNo() == 1 || 
			   this.selectObject.GetObjectNo() == 2 || 
			   this.selectObject.GetObjectNo() == 4 || 
			   this.selectObject.GetObjectNo() == 5) {
				if(this.selectObject.GetRotType() == CustomObject.ROT_TYPE.LEFT) {
					this.touchAheadOffset -= Mathf.Max(elementY) - Mathf.Min(elementY);
					}
				}
			// Reversed types 4 and 5 change it once more by the height. With height 2 in RIGHT:
			// 2-2 gives 0. In LEFT: 2-2+2 gives 2.
			if(this.selectObject.GetObjectNo() == 4 || this.selectObject.GetObjectNo() == 5) {
				if(this.selectObject.GetReverseNo() == 1) {
					if(this.selectObject.GetRotType() == CustomObject.ROT_TYPE.RIGHT) {
						this.touchAheadOffset -= (Mathf.Max(elementY) - Mathf.Min(elementY));
						}else if(this.selectObject.GetRotType() == CustomObject.ROT_TYPE.LEFT) {
						this.touchAheadOffset += (Mathf.Max(elementY) - Mathf.Min(elementY));
						}
					}
				}
			}else{
			this.touchAheadOffset = 0;
			}
		// Example: with cell height 10 and offset 1, the ahead point is 10*(3+1)=40 beyond the
		// touch, and that z must fall between the bottom and top grid z.
		if(touch.x >= SingletonCustom<CustomGridManager>.Instance.GetLeftGridPos().x &&
		   touch.x <= SingletonCustom<CustomGridManager>.Instance.GetRightGridPos().x &&
		   touch.y + (CustomGridManager.GetGridSize().y * (this.TOUCH_AHEAD_VALUE+this.touchAheadOffset)) >= SingletonCustom<CustomGridManager>.Instance.GetBottomGridPos().z &&
		   touch.y + (CustomGridManager.GetGridSize().y * (this.TOUCH_AHEAD_VALUE+this.touchAheadOffset)) <= SingletonCustom<CustomGridManager>.Instance.GetTopGridPos().z) {
			this.touchAheadPos.x = touch.x;
			this.touchAheadPos.y = touch.y + (CustomGridManager.GetGridSize().y * (this.TOUCH_AHEAD_VALUE+this.touchAheadOffset));
			return true;
			}
		// Filled in even when out of bounds, so touch-up can still test how far the release went.
		this.touchAheadPos.x = touch.x;
		this.touchAheadPos.y = touch.y + (CustomGridManager.GetGridSize().y * (this.TOUCH_AHEAD_VALUE+this.touchAheadOffset));
		return false;
		}
	
	//グリッド情報を変更したり、移動先にオブジェクトを配置したりする準備
	private void SetSelectObjectInfo(GridNo _gridNo, int[] _elementX, int[] _elementY) {
		// CreateObjNoを採番、グリッドにセットして、配置オブジェクトリストに今回作ったCustomObjectを追加
		this.selectObject.SetCreateObjNo(SingletonCustom<CustomGridManager>.Instance.GetUnusedCreateObjNo());
		// Marks the new creation number as used before the cells are written with it.
		SingletonCustom<CustomGridManager>.Instance.SetCheckCreateObjFlg(this.selectObject.GetCreateObjNo(), true);
		// Writes the footprint into the grid at _gridNo with the part's type and creation number.
		SingletonCustom<CustomGridManager>.Instance.SetGridInfo(_elementX, _elementY, this.selectObjectNo, _gridNo, this.selectObject.GetCreateObjNo());
		this.selectObject.SetObjectGridNo(_gridNo);
		// Adds the part with no duplicate check; callers take a carried part out of the list at
		// lift time before it comes back here.
		this.placedObjectList.Add(this.selectObject);
		this.ChangeOperationButtonAlpha();
	}

	//配置したオブジェクトを削除する
	private void DestoryCustomObject(CustomObject _object ) {
		// Removes a placed part from the grid, from placedObjectList and from the scene.
		int[] elementX;
		int[] elementY;
		// The footprint and creation number come from selectObject; the only caller passes
		// selectObject, so both refer to the same part.
		this.selectObject.GetElement(out elementX, out elementY);
		SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, _object.GetObjectGridNo());
		SingletonCustom<CustomGridManager>.Instance.SetCheckCreateObjFlg(this.selectObject.GetCreateObjNo(), false);
		
		// After a null test, the part is taken out of the list and its GameObject destroyed.
		if(_object != null) {
			if(this.placedObjectList.Contains(_object)) {
				this.placedObjectList.Remove(_object);
			}
			Destroy(_object.gameObject);
		}
	}

	//配置したオブジェクトを上下左右に移動させる
	private void MoveSelectObject() {
		Vector3 touchPos = Vector3.zero;
		// Only a carried part follows the finger.
		if(this.objectHasFlg && this.selectObject != null) {
			if(this.IsInGridObj()) {
				// Inside the grid, the part snaps to its drop cell: the cell's x, the anchor's
				// height, and the grid position's y used as world z.
				Vector3 gridPos = SingletonCustom<CustomGridManager>.Instance.GetGridPos(SingletonCustom<CustomGridManager>.Instance.GetGridNo(this.touchAheadPos));
				Vector3 offsetGridPos = new Vector3(gridPos.x, this.customEraserAnchor.position.y, gridPos.y);
				this.selectObject.transform.position = offsetGridPos;
			} else {
				// Outside the grid, the part follows the finger freely at the anchor's height and
				// is shifted ahead along z by the same number of cells as touchAheadPos.
				touchPos = SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0);
				touchPos.z = 0.0f;
				touchPos = mainCamera.ScreenToWorldPoint(touchPos);
				touchPos.y = customEraserAnchor.position.y;
				touchPos.z = touchPos.z + (CustomGridManager.GetGridSize().y * (this.TOUCH_AHEAD_VALUE+this.touchAheadOffset));										// オフセットを設定
				this.selectObject.transform.position = touchPos;
				}
			}
		}

	//カスタムオブジェクトの左右移動ボタンをクリックした時の処理
	public void ClickLeftArrowButton() {
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) { return; }
		if(this.objectHasFlg) { return; }				// オブジェクトを触っている間は操作不可
		// Scrolls the palette one anchor; Update hides the arrow at each end.
		this.scrollManager.ForcingMove(this.scrollManager.GetNowAnchorNo() - 1);		// 配置パネルを移動
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
	}

	public void ClickRightArrowButton() {
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) { return; }
		if(this.objectHasFlg) { return; }				// オブジェクトを触っている間は操作不可
		this.scrollManager.ForcingMove(this.scrollManager.GetNowAnchorNo() + 1);		// 配置パネルを移動
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Clicks the object rot button.
	/// </summary>
	public IEnumerator ClickObjectRotButton() {
		// The guards end the coroutine with no effect: no selection, carrying, operation not
		// allowed, a running operation, two fingers, an eraser check, or an open dialog.
		if(this.selectObject == null) { yield break; }					// オブジェクトがない時
		if(this.objectHasFlg) { yield break; }							// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.ROTATION)) { yield break; }						// 回転不可なら不可
		if( this.isObjOperation ) { yield break; }					// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		// Blocks touches and other operations until the coroutine finishes.
		isObjOperation = true;												// 回転中は回避用のフラグをオンにする
		// For a placed part the rotation must fit the grid; a palette part just rotates.
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			int loopCount = 0;
			// Clears the part's own cells first, so the conflict test does not find the part
			// itself.
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			// Keeps rotating, 0.2 s apart, until the footprint fits and does not collide. After
			// the 11th rotation it logs an error and stops without the wait, so at most 11
			// rotations are tried.
			do {
				this.selectObject.RotObject();													// オブジェクトを回転する
				this.selectObject.GetElement(out elementX, out elementY);						// スタンド状態なら頂点情報を返却
				this.ShowSelectHightlight();
				loopCount++;
				if(loopCount > 10) { Debug.LogError("注意！無限ループかも！"); break; }
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);
				}while(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo()));// グリッド内にオブジェクト全体があるかどうか	
			// Cells are written back only when there is no conflict, so a loop that stops by count
			// while still colliding leaves the part off the grid.
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
		}else{
			// An unplaced palette part rotates once, and its palette preview sprite turns to
			// match.
			this.selectObject.RotObject();													// オブジェクトを回転する
			this.RotObjectSprite();
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		
		// Reached only after the steps above finish; the guards at the top return before the flag
		// is set.
		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// ClickObjectReverseButton
	/// </summary>
	public IEnumerator ClickObjectReverseButton() {
		// Same guards as rotation, plus type 3 may reverse only in STAND_1.
		if(this.selectObject == null) { yield break; }					// オブジェクトがない時
		if(this.objectHasFlg) { yield break; }							// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.REVERSE)) { yield break; }						// リバース不可なら不可
		//障害物のみ
		if(this.selectObject.GetObjectNo() == 3) {
			if(this.selectObject.GetStandType() != CustomObject.STAND_TYPE.STAND_1) {	// スタンドでなければ不可
				yield break;
				}
			}
		
		if( this.isObjOperation ) { yield break; }					// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		// Reverse runs the same clear, retry and write-back pattern as rotation, with the same
		// limit of 11 tries.
		isObjOperation = true;												//回転中は回避用のフラグをオンにする
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			int loopCount = 0;
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			do {
				this.selectObject.ReverseObject();												// オブジェクトを反転する
				this.selectObject.GetElement(out elementX, out elementY);						// スタンド状態なら頂点情報を返却
				this.ShowSelectHightlight();
				loopCount++;
				if(loopCount > 10) { Debug.LogError("注意！無限ループかも！"); break; }
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);
			} while(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo()));	// グリッド内にオブジェクト全体があるかどうか	
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
			// Reversing can change which buttons apply (e.g. type 3 stand rules), so alpha is
			// refreshed and the frame shown red again.
			this.ChangeOperationButtonAlpha();
			this.selectObject.ShowFrame(Color.red);
		}else{
			// A palette part is reversed once, delete stays dimmed because it is unplaced, and
			// types 4 and 5 mirror their preview sprite.
			this.selectObject.ReverseObject();													// オブジェクトを反転する
			this.ChangeOperationButtonAlpha();
			this.ChangeButtonAlpha(this.deleteButton, false);
			this.ReverseObjectSprite();																	// 反転したオブジェクトを映すスプライトを反転する
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		
		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// Clicks the object scale up button.
	/// </summary>
	public IEnumerator ClickObjectScaleUpButton() {
		// Scaling up needs the NORMAL stand type and a scale number below the part's limit.
		if(this.selectObject == null) { yield break; }						// オブジェクトがない時
		if(this.selectObject.GetStandType() != CustomObject.STAND_TYPE.NORMAL) { yield break; }						// スタンド状態だ不可
		if(this.selectObject.GetScaleNo() >= this.selectObject.GetScaleLimitNum()) { yield break; }				// 最大サイズより大きくなる時
		if(this.objectHasFlg) { yield break; }								// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.SCALE_UP)) { yield break; }							// サイズ変更不可なら不可
		if( this.isObjOperation ) { yield break; }							// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		this.isObjOperation = true;											// 回転中は回避用のフラグをオンにする
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			// A placed part gets one try: scale up, and if it overflows or collides, wait 0.2 s
			// and scale back down.
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			this.selectObject.ScalingObject(true);													// スケールアップ
			this.selectObject.GetElement(out elementX, out elementY);										// 拡大縮小後の頂点情報を取得
			this.ShowSelectHightlight();
			if(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {		// 新しいサイズがグリッドからはみ出たり、他のオブジェクトに重なるなら
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);							// 少し待つ
				this.selectObject.ScalingObject(false);													// スケールダウンしなおす
				this.ShowSelectHightlight();
			}
			// Reads the footprint after any rollback and writes the cells back if there is no
			// conflict.
			this.selectObject.GetElement(out elementX, out elementY);										// スケール後の頂点情報を取得
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
			this.selectObject.ShowFrame(Color.red);
		}else{
			// An unplaced palette part scales with no grid checks; the limit check above still
			// applies.
			this.selectObject.ScalingObject(true);
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}

		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// Clicks the object scale down button.
	/// </summary>
	public IEnumerator ClickObjectScaleDownButton() {
		// The mirror of scale up: NORMAL stand type only, and the scale number must be above 0.
		if(this.selectObject == null) { yield break; }						// オブジェクトがない時
		if(this.selectObject.GetStandType() != CustomObject.STAND_TYPE.NORMAL) { yield break; }						// スタンド状態だ不可
		if(this.selectObject.GetScaleNo() <= 0) { yield break; }				// 最小サイズより小さくなる時
		if(this.objectHasFlg) { yield break; }								// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.SCALE_DOWN)) { yield break; }							// サイズ変更不可なら不可
		if( this.isObjOperation ) { yield break; }							// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		this.isObjOperation = true;											// 回転中は回避用のフラグをオンにする
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			// A placed part gets one try: scale down, and if the result overflows or collides,
			// scale back up after the wait.
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			this.selectObject.ScalingObject(false);													// スケールダウン
			this.selectObject.GetElement(out elementX, out elementY);										// 拡大縮小後の頂点情報を取得
			this.ShowSelectHightlight();
			if(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {		// 新しいサイズがグリッドからはみ出たり、他のオブジェクトに重なるなら、他にもはみ出る時
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);							// 少し待つ
				this.selectObject.ScalingObject(true);													// スケールアップしなおす
				this.ShowSelectHightlight();
			}
			this.selectObject.GetElement(out elementX, out elementY);										// スケール後の頂点情報を取得
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
			this.selectObject.ShowFrame(Color.red);
		}else{
			this.selectObject.ScalingObject(false);
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		
		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// Clicks the object stand button.
	/// </summary>
	public IEnumerator ClickObjectStand0Button() {
		// STAND_0 cannot be chosen while the part is in STAND_1; the other guards match rotation.
		if(this.selectObject == null) { yield break; }						// オブジェクトがない時
		if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_1) { yield break; }			// スタンド1状態なら不可
		if(this.objectHasFlg) { yield break; }								// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.STAND_0)) { yield break; }							// スタンド状態変更不可なら不可
		if( this.isObjOperation ) { yield break; }							// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		this.isObjOperation = true;											// 回転中は回避用のフラグをオンにする
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			int loopCount = 0;
			// Clears the part's own cells, then calls StandObject(STAND_0) up to 11 times, 0.2 s
			// apart, until the footprint fits and does not collide.
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			do {
				this.selectObject.StandObject(CustomObject.STAND_TYPE.STAND_0);					// スタンド0する
				this.selectObject.GetElement(out elementX, out elementY);						// スタンド状態なら頂点情報を返却
				this.ShowSelectHightlight();
				loopCount++;
				if(loopCount > 10) { Debug.LogError("注意！無限ループかも！"); break; }
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);
			} while(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo()));		// グリッド内にオブジェクト全体があるかどうか	
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
			this.ChangeOperationButtonAlpha();
			this.selectObject.ShowFrame(Color.red);
		}else{
			// A palette part takes the stand pose at once, and delete stays dimmed.
			this.selectObject.StandObject(CustomObject.STAND_TYPE.STAND_0);
			this.ChangeOperationButtonAlpha();
			this.ChangeButtonAlpha(this.deleteButton, false);
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// Clicks the object stand button.
	/// </summary>
	public IEnumerator ClickObjectStand1Button() {
		// STAND_1 cannot be chosen while the part is in STAND_0, and type 3 cannot stand while
		// reversed.
		if(this.selectObject == null) { yield break; }						// オブジェクトがない時
		if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_0) { yield break; }						// オブジェクトがスタンド0状態なら不可
		if(this.objectHasFlg) { yield break; }								// オブジェクトを触っている間は操作不可
		if(!this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.STAND_1)) { yield break; }							// スタンド状態変更不可なら不可
		//障害物のみ
		if(this.selectObject.GetObjectNo() == 3) {
			if(this.selectObject.GetReverseNo() == 1) {				// 障害物がリバース状態なら不可
				yield break;
				}
			}
		
		if( this.isObjOperation ) { yield break; }							// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { yield break; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { yield break; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { yield break; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);

		this.isObjOperation = true;											// 回転中は回避用のフラグをオンにする
		if( !this.objListCreateFlg ) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			int loopCount = 0;
			// Same clear, retry and write-back pattern as STAND_0, using the STAND_1 pose.
			SingletonCustom<CustomGridManager>.Instance.DestroyGridInfoAll(elementX, elementY, this.selectObject.GetObjectGridNo());
			do {
				this.selectObject.StandObject(CustomObject.STAND_TYPE.STAND_1);					// スタンド1する
				this.selectObject.GetElement(out elementX, out elementY);						// スタンド状態なら頂点情報を返却
				this.ShowSelectHightlight();
				loopCount++;
				if(loopCount > 10) { Debug.LogError("注意！無限ループかも！"); break; }
				yield return new WaitForSeconds(this.OBJ_OPERATION_WAIT_TIME);
			} while(!SingletonCustom<CustomGridManager>.Instance.IsObjectInGrid(elementX, elementY, true) || SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo()));		// グリッド内にオブジェクト全体があるかどうか	
			if(!SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, this.selectObject.GetObjectGridNo(), this.selectObject.GetObjectNo())) {
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(elementX, elementY, this.selectObjectNo, this.selectObject.GetObjectGridNo(), this.selectObject.GetCreateObjNo());				// グリッド情報をセット
				}
			this.ChangeOperationButtonAlpha();
			this.selectObject.ShowFrame(Color.red);
		}else{
			this.selectObject.StandObject(CustomObject.STAND_TYPE.STAND_1);
			this.ChangeOperationButtonAlpha();
			this.ChangeButtonAlpha(this.deleteButton, false);
			}
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		
		this.isObjOperation = false;										// ループを抜けたら回転不可の状態を解除する
	}

	/// <summary>
	/// Raises the destroy object event.
	/// </summary>
	public void ClickObjectDeleteButton() {
		
		// Only a placed part can be deleted, and not during carrying, an operation, two-finger
		// touch, an eraser check or a dialog.
		if(this.selectObject == null) { return; }						// オブジェクトがない時
		if(this.objectHasFlg) { return; }								// オブジェクトを触っている間は操作不可
		if(this.isObjOperation) { return; }							// オブジェクトを回転中はタッチを受け付けない
		if(this.objListCreateFlg) { return; }
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { return; }
		if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) { return; }
		if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) { return; }

		// The count is lowered first, using the selected type number, and then the part is removed
		// from the grid and destroyed.
		this.DeletePlacedObjectNum(this.selectObjectNo);
		this.DestoryCustomObject(this.selectObject);
		// The last remaining placed part becomes the selection; with none left,
		// ShowSelectHightlight draws nothing.
		if(this.placedObjectList.Count > 0) {
		this.selectObject = this.placedObjectList[this.placedObjectList.Count-1];
		this.selectObjectNo = this.selectObject.GetObjectNo();
		}
		this.ShowSelectHightlight();
		this.ChangeOperationButtonAlpha();
		if(Scene_Customize.IsAdjacentFrameColorFlg()) {		// 上を通ったフレームの色を赤にする
			for(int i=0; i<this.placedObjectList.Count; i++) {
				this.placedObjectList[i].ChangeFrameColor(Color.red);
				}
			Scene_Customize.SetAdjacentFrameColorFlg(false);
			}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Clicks the change color button.
	/// </summary>
	/// <param name="_colorNo">Color no.</param>
	public void ClickChangeColorButton(int _colorNo) {
		// Recolours all placed parts at once; a palette part gets the stored colour when it is
		// lifted.
		if(this.objectHasFlg) { return; }								// オブジェクトを触っている間は操作不可
		if(this.isObjOperation) { return; }							// オブジェクトを回転中はタッチを受け付けない
		if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) { return; }

		this.objectColorNo = _colorNo;
		
		for(int i=0; i<this.placedObjectList.Count; i++) {
			this.placedObjectList[i].ChangeColor(_colorNo);
			}
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// オブジェクトに合わせて、使用可能なオペレーションのボタンだけ表示する
	/// </summary>
	public void ChangeOperationButtonAlpha() {
		// Sets each button to full or dimmed alpha from what the selected part allows; with no
		// selection, nothing changes. Later calls override earlier ones.
		if(this.selectObject != null) {
			// 回転ボタン
			this.ChangeButtonAlpha(this.rotButton, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.ROTATION));
			// リバースボタン
			this.ChangeButtonAlpha(this.reverseButton, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.REVERSE));
			// アップボタン
			this.ChangeButtonAlpha(this.scaleUpButton, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.SCALE_UP));
			// ダウンボタン
			this.ChangeButtonAlpha(this.scaleDownButton, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.SCALE_DOWN));
			// スタンド0ボタン
			this.ChangeButtonAlpha(this.standButton0, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.STAND_0));
			// スタンド1ボタン
			this.ChangeButtonAlpha(this.standButton1, this.selectObject.IsOperation(CustomObject.OPERATION_TYPE.STAND_1));
			// 削除ボタン
			this.ChangeButtonAlpha(this.deleteButton, true);		// 選択中は削除ボタンを押せるようにしておく
			// 使われていないスタンドボタンは無効にしておく
			if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_0) {
				this.ChangeButtonAlpha(this.standButton0, true);
				this.ChangeButtonAlpha(this.standButton1, false);
			} else if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_1) {
				this.ChangeButtonAlpha(this.standButton0, false);
				this.ChangeButtonAlpha(this.standButton1, true);
			}
			// Type 3 rules: reverse only in STAND_1, no STAND_1 while reversed, and no scaling
			// while in STAND_1.
			if(this.selectObject.GetObjectNo() == 3) {		// 障害物はサイズ変更、左右反転ボタンを無効にする
				// 障害物の左右反転でスタンドの時はリセットされてしまうのでリバースボタンを押せなくしておく
				if(this.selectObject.GetStandType() != CustomObject.STAND_TYPE.STAND_1) {
					this.ChangeButtonAlpha(this.reverseButton, false);
				}
				// リバース中はスタンドできない
				if(this.selectObject.GetReverseNo() == 1) {
					this.ChangeButtonAlpha(this.standButton1, false);
				}
				// スタンド状態はスケールできない
				if(this.selectObject.GetStandType() == CustomObject.STAND_TYPE.STAND_1) {
					this.ChangeButtonAlpha(this.scaleUpButton, false);
					this.ChangeButtonAlpha(this.scaleDownButton, false);
				}
			}
		}
	}

	/// <summary>
	/// Alpha 1 means enabled and 0.4 means dimmed. It is applied to the button and to the TextMesh
	/// on each direct child, so every child must carry a TextMesh.
	/// </summary>
	private void ChangeButtonAlpha(tk2dButtonController _buttonSprite, bool _value) {
		float maxAlpha = 0f;
		if(_value) {
			maxAlpha = 1f;
		} else {
			maxAlpha = 0.4f;
		}
		_buttonSprite.ColorA = maxAlpha;
		foreach(Transform childTransform in _buttonSprite.transform) {
			childTransform.GetComponent<TextMesh>().color = new Color(255.0f, 255.0f, 255.0f, maxAlpha);
		}
	}

	/// <summary>
	/// Makes the register button grow and shrink between its scale and 1.1 over one second,
	/// looping, started once for the life of this object.
	/// </summary>
	void ScalingRegisterButton() {
		if(!this.isRegisterButtonScaleFlg) {
				this.isRegisterButtonScaleFlg = true;
				iTween.ScaleTo(this.registerButton.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1.1f,
														   iTween.PARAM_LIST.Y, 1.1f,
														   iTween.PARAM_LIST.TIME, 1.0f,
														   iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
														   iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
		}
	}
	
	/// <summary>
	/// 選択オブジェクトの足元を表示する
	/// </summary>
	public void ShowSelectHightlight() {
		// Old markers are always removed. New ones are drawn only when placedObjectList is not
		// empty, using selectObject's footprint at its grid number.
		for(int i=0; i<this.selectObjectHightlight.Count; i++) {
			Destroy(this.selectObjectHightlight[i]);
			}
		this.selectObjectHightlight.Clear();
		if(this.placedObjectList.Count > 0) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			Vector3[] hightlightPos = new Vector3[elementX.Length];
			for(int i=0; i<elementX.Length; i++) {
				// Each marker sits on the grid cell at the part's cell plus the element offset, 1
				// unit above it, and is turned 90 degrees about x so it lies flat.
				hightlightPos[i] = SingletonCustom<CustomGridManager>.Instance.GetGridPos(this.selectObject.GetObjectGridNo().x+elementX[i], this.selectObject.GetObjectGridNo().y+elementY[i]);
				hightlightPos[i].y += 1.0f;
				GameObject gridObj = (GameObject)Instantiate(SingletonCustom<CustomGridManager>.Instance.objectHightlight, hightlightPos[i] ,Quaternion.Euler(90,0,0));
				gridObj.transform.parent = this.objectHightlightAnchor.transform;
				selectObjectHightlight.Add(gridObj);
				}
			}
		}

	/// <summary>
	/// Runs every frame: while carrying it makes the follow markers once, moves them with the part
	/// and colours them by conflict; otherwise it destroys them.
	/// </summary>
	public void ShowHaveObjectHightlight() {
		if(this.objectHasFlg) {
			int[] elementX;
			int[] elementY;
			this.selectObject.GetElement(out elementX, out elementY);
			// Markers are made only when the anchor has no children, so they are built once per
			// carry.
			if(this.haveObjectHightlightAnchor.transform.childCount <= 0) {
				// 生成するが、ハイライトの位置に動かせるようにしておく
				this.haveObjectLightlight = new GameObject[elementX.Length];
				Vector3 hightlightPos = Vector3.zero;
				for(int i=0; i<elementX.Length; i++) {
					hightlightPos = this.haveObjectHightlightAnchor.transform.position;
					// Offsets follow the footprint: +x per element column and -z per element row,
					// one grid cell each, at grid height plus 1.1.
					hightlightPos.x += elementX[i] * CustomGridManager.GetGridSize().x;
					hightlightPos.z -= elementY[i] * CustomGridManager.GetGridSize().y;
					hightlightPos.y = SingletonCustom<CustomGridManager>.Instance.GetGridPos(0, 0).y;
					hightlightPos.y += 1.1f;
					this.haveObjectLightlight[i] = (GameObject)Instantiate(SingletonCustom<CustomGridManager>.Instance.objectHightlight, hightlightPos ,Quaternion.Euler(90,0,0));
					this.haveObjectLightlight[i].transform.parent = this.haveObjectHightlightAnchor.transform;
					this.DestroySelectHightlight();
					}
				}
			// Moving the anchor moves all marker children with the carried part.
			this.haveObjectHightlightAnchor.transform.position = this.selectObject.transform.position;
			// Black at 0.7 alpha when the cell under touchAheadPos would collide with another
			// part, yellow otherwise.
			if(SingletonCustom<CustomGridManager>.Instance.IsConflictGridObjNo(elementX, elementY, SingletonCustom<CustomGridManager>.Instance.GetGridNo(this.touchAheadPos), this.selectObject.GetObjectNo())) {// もしすでにオブジェクトが配置されている範囲に、これから配置予定のオブジェクトがある場合は、黒くする
				for(int i=0; i<elementX.Length; i++) {
					this.haveObjectLightlight[i].GetComponent<tk2dSprite>().color = new Color(0.0f, 0.0f, 0.0f, 0.7f);
					}
			}else{
				for(int i=0; i<elementX.Length; i++) {
					this.haveObjectLightlight[i].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 0.0f, 0.7f);
					}
					}
		}else if(this.haveObjectHightlightAnchor.transform.childCount > 0) {
			for(int i=0; i<this.haveObjectLightlight.Length; i++) {
				Destroy(this.haveObjectLightlight[i]);
				}
			}
		}
		
	/// <summary>
	/// 配置したオブジェクトの枠を表示
	/// </summary>
	public void ShowObjectFrame() {
		}
	
	/// <summary>
	/// Clears and destroys both the footprint markers and the frame objects.
	/// </summary>
	public void DestroySelectHightlight() {
		for(int i=0; i<this.selectObjectHightlight.Count; i++) {
			Destroy(this.selectObjectHightlight[i]);
			}
		this.selectObjectHightlight.Clear();
		//選択ハイライトと併せて消す
		for(int i=0; i<this.selectObjectFrame.Count; i++) {
			Destroy(this.selectObjectFrame[i]);
			}
		this.selectObjectFrame.Clear();
		}
	
	/// <summary>
	/// Shows or hides the same two marker lists without destroying them.
	/// </summary>
	public void SetVisibleSelectHightlight(bool _value) {
		for(int i=0; i<this.selectObjectHightlight.Count; i++) {
			this.selectObjectHightlight[i].SetActive(_value);
			}
		//選択ハイライトと併せて消す
		for(int i=0; i<this.selectObjectFrame.Count; i++) {
			this.selectObjectFrame[i].SetActive(_value);
			}
		}
	
	//オブジェクトを回転させた時に、オブジェクトに合わせてスプライトを回転させる
	private void RotObjectSprite() {
		// Turns only the selected type's preview sprite -90 degrees per rotation and resets all
		// the other previews.
		int objNo = this.selectObject.GetObjectNo();
		for(int i=0; i<this.objectSprite.Length; i++) {
			if(i == objNo) {
				this.objectSprite[i].transform.AddLocalEulerAnglesZ(-90.0f);
				// Euler angles read back as floats, so 90 and 270 are matched within 2 degrees.
				// Example: 0 gives 270, so types 6 and 7 shrink to 0.8; the next step gives 180,
				// so they go back to 1.
				if(this.objectSprite[i].transform.localEulerAngles.z > 88.0f && this.objectSprite[i].transform.localEulerAngles.z < 92.0f ||
				   this.objectSprite[i].transform.localEulerAngles.z > 268.0f && this.objectSprite[i].transform.localEulerAngles.z < 272.0f) {
					if(objNo == 6 || objNo == 7) {		// 90度ごと回転させるとはみ出て見えてしまうので、スプライトを縮小しておく
						this.objectSprite[i].scale = new Vector3(0.8f, 0.8f, this.objectSprite[i].scale.z);
					}
				} else {
					if(objNo == 6 || objNo == 7) {		// 戻しておく
						this.objectSprite[i].scale = new Vector3(1f, 1f, this.objectSprite[i].scale.z);
					}
				}
			} else {
				this.objectSprite[i].transform.localRotation = Quaternion.identity;
				this.objectSprite[i].scale = Vector3.one;
			}
		}
	}
	
	//オブジェクトを反転させた時に、オブジェクトに合わせてスプライトを反転させる
	private void ReverseObjectSprite() {
		// Only types 4 and 5 mirror their preview by flipping the sign of x scale; the other
		// previews reset.
		int objNo = this.selectObject.GetObjectNo();
		if(objNo == 4 || objNo == 5) {
			for(int i=0; i<this.objectSprite.Length; i++) {
				if(i == objNo) {
					this.objectSprite[i].scale = new Vector3(this.objectSprite[i].scale.x * -1.0f, this.objectSprite[i].scale.y, this.objectSprite[i].scale.z);
				} else {
					this.objectSprite[i].transform.localRotation = Quaternion.identity;
					this.objectSprite[i].scale = Vector3.one;
				}
			}
		}
	}

	//オブジェクトを回転、反転させた状態が残らないように、スプライトの回転などを初期化する
	private void InitObjectSprite() {
		// Clears rotation and scale from every preview sprite, so a new palette pick starts with
		// no earlier pose.
		for(int i=0; i<this.objectSprite.Length; i++) {
				this.objectSprite[i].transform.localRotation = Quaternion.identity;
				this.objectSprite[i].scale = Vector3.one;
			}
	}
	
	/// <summary>
	/// 指定したオブジェクトの配置可能数の表示を更新する
	/// </summary>
	/// <param name="_objNo">Object no.</param>
	private void UpdatePlacedObjectNum(int _objNo) {
		// Shows the total as "placed/limit" and, for this type, how many are left. Example: limit
		// 3 with 1 placed shows "2".
		this.totalLimitNumText.text = this.GetTotalPlacedObjectNum() + "/" + CustomDataManager.TOTAL_PLACED_OBJECT_MAX;
		this.limitNumText[_objNo].text = (CustomDataManager.PLACED_OBJECT_MAX[_objNo] - this.placedObjectNum[_objNo]).ToString();
	}
	
	/// <summary>
	/// 指定したオブジェクトの配置数を足して、オブジェクトが配置可能数を超えているか確認する
	/// </summary>
	/// <param name="_objNo">Object no.</param>
	public void AddPlacedObjectNum(int _objNo) {
		// Increases the count only while it is below the type's limit; when none are left, the
		// text turns red.
		if(this.placedObjectNum[_objNo] < CustomDataManager.PLACED_OBJECT_MAX[_objNo]) {
			this.placedObjectNum[_objNo]++;
			this.UpdatePlacedObjectNum(_objNo);
		}
		if(CustomDataManager.PLACED_OBJECT_MAX[_objNo] - this.placedObjectNum[_objNo] == 0) {
			this.limitNumText[_objNo].color = Color.red;
		}
	}
	
	/// <summary>
	/// 指定したオブジェクトの配置数を引いて、オブジェクトが配置可能数を超えているか確認する
	/// </summary>
	/// <param name="_objNo">Object no.</param>
	public void DeletePlacedObjectNum(int _objNo) {
		// Decreases the count whenever the type's limit is above zero, and turns the text black
		// again when some are left.
		if(CustomDataManager.PLACED_OBJECT_MAX[_objNo] > 0) {
			this.placedObjectNum[_objNo]--;
			this.UpdatePlacedObjectNum(_objNo);
		}
		if(CustomDataManager.PLACED_OBJECT_MAX[_objNo] - this.placedObjectNum[_objNo] > 0) {
			this.limitNumText[_objNo].color = Color.black;
		}
	}

	/// <summary>
	/// 配置したオブジェクトの総合計数を返す
	/// </summary>
	/// <returns>The total placed object number.</returns>
	public int GetTotalPlacedObjectNum() {
		// Sum of all per-type counts; used for the total text and the total limit.
		int count = 0;
		for(int i=0; i<this.placedObjectNum.Length; i++) {
			count += this.placedObjectNum[i];
			}
		return count;
		}
	
	/// <summary>
	/// 指定したオブジェクトを配置できるかどうか返す
	/// </summary>
	/// <returns><c>true</c>, if object placeable was ised, <c>false</c> otherwise.</returns>
	/// <param name="_objNo">Object no.</param>
	private bool IsObjectPlaceable(int _objNo) {
		// Despite its name, maxPlacedOver is true when this type still has room.
		bool maxPlacedOver = false;		// 個数制限内ならフラグ
		bool isObjPlaceable = false;		// 合計数制限内ならフラグ
		if(this.GetTotalPlacedObjectNum() < CustomDataManager.TOTAL_PLACED_OBJECT_MAX) {
			isObjPlaceable = true;
			}
		if(this.placedObjectNum[_objNo] < CustomDataManager.PLACED_OBJECT_MAX[_objNo]) {
				maxPlacedOver = true;
		}

		// Only the total limit opens a dialog; a full per-type limit returns false without one.
		if(!isObjPlaceable) {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("これ以上パーツを" + System.Environment.NewLine + "置くことができません", new GameObject[1], new string[]{string.Empty}, new string[]{"閉じる"}, -1f, false, 0.3f);
			}

		// True only when both limits have room. Example: total at its limit gives a dialog and
		// false.
		if(isObjPlaceable) {
			if(maxPlacedOver) {
				return true;
			}
		}
		return false;
	}
	
	public int GetPlacedObjectNum(int _objNo) {
		return this.placedObjectNum[_objNo];
		}

	/// <summary>
	/// Returns the same list instance, so callers see and change the live placement list.
	/// </summary>
	public List<CustomObject> GetPlacedObjectList() {
		return this.placedObjectList;
		}
	
	/// <summary>
	/// 選択中のオブジェクトの色を設定する
	/// </summary>
	/// <param name="_colorNo">Color no.</param>
	public void SetColorNo(int _colorNo) {
		this.objectColorNo = _colorNo;
		}

	public int GetColorNo() {
		return this.objectColorNo;
		}
	
	public void SetEraserSize(float _size) {
		this.eraserSize = _size;
		}
	
	public float GetEraserSize() {
		return this.eraserSize;
		}

	public void SetEraserCenterPos(Vector3 _pos) {
		this.eraserCenterPos = _pos;
		}
	
	public Vector3 GetEraserCenterPos() {
		return this.eraserCenterPos;
		}

	public CustomObject GetSelectObject() {
		return this.selectObject;
		}
	
	public void SetBeforeChangeData(string _data) {
		this.beforeChangeData = _data;
		}
	
	public string GetBeforeChangeData() {
		return this.beforeChangeData;
		}
	
	/// <summary>
	/// Uses ordinal string inequality, so any difference from the Start snapshot counts as a
	/// change.
	/// </summary>
	public bool IsChangedData(string _data) {
		return this.beforeChangeData != _data;
		}
	
	/// <summary>
	/// True as soon as any placed part has type 0, 1 or 2; false for an empty list.
	/// </summary>
	public bool IsPlacedEraser() {
		for(int i=0; i<this.placedObjectList.Count; i++) {
			switch(this.placedObjectList[i].GetObjectNo()) {
				case 0:
				case 1:
				case 2:
					return true;
				}
			}
		return false;
		}
	
	/// <summary>
	/// Lets other code know whether a part is being carried right now.
	/// </summary>
	public bool IsHasObject() {
		return this.objectHasFlg;
		}
	
	/// <summary>
	/// Lets other code know whether an operation coroutine is running right now.
	/// </summary>
	public bool IsOperationObject() {
		return this.isObjOperation;
		}
	}
