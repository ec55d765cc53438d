/*
 * Maps a board laid out on the world X/Z plane into a grid of MAX_GRID_NUM_X by MAX_GRID_NUM_Y
 * cells, and records which placed object covers each cell. Start reads the four frame markers,
 * works out the cell size and every cell centre, and spawns the interior line renderers. Update
 * then turns the current touch into a cell index. Placement code checks a shape with
 * IsObjectInGrid and IsConflictGridObjNo before SetGridInfo writes object and creation numbers
 * into the cell tables; the Destroy methods clear them, and a per-cell overlap count lets object
 * number 4 share cells. The connectivity check, eraser sizing and creation-number allocation all
 * read these tables together with the placed-object list from CustomSelectObjectManager.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// エディタ使用時の注意
//
// 配置した回数はNoで管理する
// オブジェクト削除時はCreateObjNoを使用できるように管理する
//-----------------------------------------------------------------------------
public class CustomGridManager : SingletonCustom<CustomGridManager>
{
	[SerializeField]
	private Camera mainCamera;										// メインカメラ
	[SerializeField]
	private Transform[] gridLineObject;							// グリッドの枠obj
	[SerializeField]
	private LineRenderer gridPrefab;								// グリッド線のプレハブ

	public GameObject objectHightlight;								// マスのハイライト用ゲームオブジェクト
	public GameObject objectFrame;									// 盤面のオブジェクト

	private Vector2 touchPos;										// タッチ位置

	/// <summary>
	/// Holds the per-cell tables (objNo and createObjNo, where -1 means empty, the centre positions
	/// pos, and the overlap counts rulerOverlapNo), plus checkCreateObjFlg, which is indexed by
	/// creation number rather than by cell.
	/// </summary>
	private GridInfo gridInfo;										// グリッド情報

	/// <summary>
	/// Start sizes every cell table from these counts, so they must be set before Start runs.
	/// </summary>
	public static int MAX_GRID_NUM_X = 16;							// X方向の最大配置マス数
	public static int MAX_GRID_NUM_Y = 16;							// Y方向の最大配置マス数

	private GridLinePos gridLinePos;								// グリッドの枠の座標

	public static float TOTAL_GRID_SIZE = 2.0f;						// グリッドの全体のサイズ

	/// <summary>
	/// Static so that GetGridSize can work without an instance, but it stays zero until Start
	/// computes it.
	/// </summary>
	private static Vector2 gridSize;								// グリッドのサイズ

	/// <summary>
	/// Set to (-1, -1) until the first touch inside the board. When a touch moves outside, the last
	/// in-board cell is kept.
	/// </summary>
	private GridNo touchGridNo;										// 画面をタッチしたマスの番号

	private bool inGridFlg;											// グリッド内にタッチしているかのフラグ

	/// <summary>
	/// Holds only the interior lines: (X - 1) vertical lines followed by (Y - 1) horizontal ones.
	/// </summary>
	private GameObject[] inGridObject;								// グリッド内に配置するオブジェクト

	/// <summary>
	/// IsAdjacentObj() replaces this with a new list on every call, and GetAdjacentObjNoList hands
	/// out that same instance.
	/// </summary>
	private List<int> adjacentObjNo = new List<int>();				// オブジェクト番号の一致する隣接オブジェクトリスト

    //--------------------------------------------------------
    // 初期化
    //--------------------------------------------------------
	private void Start()
	{
        SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(mainCamera);

		//-----------------------------------------------------
		// グリッドの枠の座標を取得
		//-----------------------------------------------------
		gridLinePos.left = gridLineObject[0].position;
		// Index order matters: 0 is left, 1 is right, 2 is top and 3 is bottom. Every later
		// calculation relies on this order.
		gridLinePos.right = gridLineObject[1].position;
		gridLinePos.top = gridLineObject[2].position;
		gridLinePos.bottom = gridLineObject[3].position;

		// GetGridTouchPos indexes the position table with this value, so it only gives a usable
		// result after a touch has landed inside the board.
		touchGridNo = new GridNo(-1, -1);

		//-----------------------------------------------------
		// グリッドのサイズを計算
		//-----------------------------------------------------
		gridSize.x = (gridLinePos.right.x - gridLinePos.left.x) / MAX_GRID_NUM_X;
		// Rows are measured along world Z, from bottom to top. For example, with left.x = -1,
		// right.x = 1 and 16 cells, each cell is 0.125 wide.
		gridSize.y = (gridLinePos.top.z - gridLinePos.bottom.z) / MAX_GRID_NUM_Y;

		//-----------------------------------------------------
		// グリッドの情報を初期化
		//-----------------------------------------------------
		gridInfo.objNo = new int[MAX_GRID_NUM_X, MAX_GRID_NUM_Y];
		gridInfo.createObjNo = new int[MAX_GRID_NUM_X, MAX_GRID_NUM_Y];
		gridInfo.pos = new Vector2[MAX_GRID_NUM_X, MAX_GRID_NUM_Y];
		// Sized by the largest number of placed objects rather than by the grid, because it is
		// indexed by creation number.
		gridInfo.checkCreateObjFlg = new bool[CustomDataManager.TOTAL_PLACED_OBJECT_MAX];
		gridInfo.rulerOverlapNo = new int[MAX_GRID_NUM_X, MAX_GRID_NUM_Y];
		for(int i = 0; i < MAX_GRID_NUM_X; i++)
		{
			for(int j = 0; j < MAX_GRID_NUM_Y; j++)
			{
				gridInfo.objNo[i,j] = -1;
				gridInfo.createObjNo[i,j] = -1;
				gridInfo.rulerOverlapNo[i,j] = 0;
				// Cell centres run from the left edge to the right and from the top edge downward,
				// so row 0 is the top row. With left -1, top 1 and cell size 0.125, cell (0,0) is
				// at (-0.9375, 0.9375) and cell (15,0) is at (0.9375, 0.9375).
				gridInfo.pos[i,j].Set((gridLinePos.left.x + (gridSize.x / 2.0f) + ((gridSize.x) * i)), ((gridLinePos.top.z -(gridSize.y / 2.0f)) - ((gridSize.y) * j)));
			}
		}

		//-----------------------------------------------------
		// グリッド内のオブジェクトを配置
		//-----------------------------------------------------
		inGridObject = new GameObject[(MAX_GRID_NUM_X + MAX_GRID_NUM_Y) - 2];

		GameObject gridObj;

		//X座標にグリッドオブジェクトを設置
		for(int i = 1; i < MAX_GRID_NUM_X; i++)
		{
			gridObj = Instantiate(gridPrefab.gameObject) as GameObject;
			gridObj.transform.parent = transform ;
			// Spacing uses TOTAL_GRID_SIZE / MAX_GRID_NUM_X in local space, not gridSize. The
			// lines only line up with the cells while the frame's local width equals
			// TOTAL_GRID_SIZE. With 2.0 and 16, the lines sit at offsets 0.125 to 1.875 from the
			// left marker.
			gridObj.transform.SetLocalPosition((gridLineObject[0].localPosition.x + (TOTAL_GRID_SIZE / MAX_GRID_NUM_X * i)), 2.0f, 0.0f);
			inGridObject[i - 1] = gridObj;

			// The centre line (i = 8 when the count is 16) gets its own width of 0.01.
			if(i == (MAX_GRID_NUM_X / 2))
			{
				gridObj.GetComponent<LineRenderer>().SetWidth(0.01f, 0.01f);
			}
		}

		//Y座標にグリッドオブジェクトを設置
		for(int i = 1; i < MAX_GRID_NUM_Y; i++)
		{
			gridObj = Instantiate(gridPrefab.gameObject) as GameObject;
			gridObj.transform.parent = transform ;
			gridObj.transform.SetLocalPosition(0.0f, 2.0f, (gridLineObject[2].localPosition.z - (TOTAL_GRID_SIZE / MAX_GRID_NUM_Y * i)));
			// The prefab's line is rotated 90 degrees about Y so that these lines run across the
			// board instead of along it.
			gridObj.transform.Rotate(new Vector3(0.0f, 90.0f , 0.0f));
			// Horizontal lines are stored after the vertical ones; with 16 per side they fill
			// slots 15 to 29.
			inGridObject[(MAX_GRID_NUM_X - 1) + i - 1] = gridObj;

			if(i == (MAX_GRID_NUM_Y / 2))
			{
				gridObj.GetComponent<LineRenderer>().SetWidth(0.01f, 0.01f);
			}
		}
	}

    //--------------------------------------------------------
    // 更新
    //--------------------------------------------------------
	private void Update()
	{
		// Only a move or a down event on touch index 0 updates the state. On release, the last
		// cell and the in-grid flag stay as they were.
		if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE, 0) ||
			SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0))
		{
			// World X becomes touchPos.x and world Z becomes touchPos.y, matching how Start stored
			// the edges and cell centres.
			touchPos.Set(mainCamera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0)).x, mainCamera.ScreenToWorldPoint(SingletonCustom<TouchManager>.Instance.GetTouchScreenPos(TouchManager.TOUCH_TYPE.MAX, 0)).z);

			//グリッド内にタッチされた
			if(touchPos.x >= gridLinePos.left.x && touchPos.x <= gridLinePos.right.x &&
			   touchPos.y >= gridLinePos.bottom.z && touchPos.y <= gridLinePos.top.z)
			{
				// Uses the same formula as GetGridNo. For example, with touch x = -0.8, left -1
				// and cell 0.125, the result is 0.2 / 0.125 = 1.6, which truncates to column 1.
				// Rows count down from the top edge.
				touchGridNo.x = (int)((touchPos.x - gridLinePos.left.x) / gridSize.x);
				touchGridNo.y = (int)((gridLinePos.top.z - touchPos.y) / gridSize.y);

				inGridFlg = true;
			}
			else
			{
				inGridFlg = false;
			}
		}
	}

    //--------------------------------------------------------
    // グリッドのマス数を返す
    //--------------------------------------------------------
	public Vector2 GetGridNum()
	{
		// Returns the current static counts as floats.
		return new Vector2(CustomGridManager.MAX_GRID_NUM_X, CustomGridManager.MAX_GRID_NUM_Y);
	}

    //--------------------------------------------------------
    // グリッドタッチ時のマス番号を返す
    //--------------------------------------------------------
	public GridNo GetGridTouchNo()
	{
		return touchGridNo;
	}

    //--------------------------------------------------------
    // グリッドタッチ時のマス座標を返す
    //--------------------------------------------------------
	public Vector2 GetGridTouchPos()
	{
		// Returns the centre of the last cell touched inside the board.
		return gridInfo.pos[touchGridNo.x, touchGridNo.y];
	}

    //--------------------------------------------------------
    // タッチがグリッド内かどうか返す
    //--------------------------------------------------------
	public bool IsTouchInGrid()
	{
		return inGridFlg;
	}

    //--------------------------------------------------------
    // グリッド座標から対応したマス番号を返す
    //--------------------------------------------------------
	public GridNo GetGridNo(Vector2 _pos)
	{
		GridNo no = new GridNo(0, 0);

		// There is no bounds check, and the (int) cast truncates toward zero rather than flooring.
		no.x = (int)((_pos.x - gridLinePos.left.x) / gridSize.x);
		no.y = (int)((gridLinePos.top.z - _pos.y) / gridSize.y);

		return no;
	}

	//--------------------------------------------------------
	// マス座標の取得
	//--------------------------------------------------------
	public Vector2 GetGridPos(GridNo _gridNo)
	{
		// Returns the cached 2D centre (x, z) from Start. The Vector3 overload instead recomputes
		// the centre from the markers' current positions.
		return gridInfo.pos[_gridNo.x, _gridNo.y];
	}

    //--------------------------------------------------------
    // オブジェクトがグリッド内に収まるかどうかを返す
    //--------------------------------------------------------
	public bool IsObjectInGrid(int[] _objectElementX, int[] _objectElementY, bool _selectObjFlg = false)
	{
		// The element arrays are cell offsets from an anchor cell, and X and Y are tested
		// separately. For example, anchor column 14 with X offsets {0, 1, 2} reaches 16, which is
		// beyond 15, so the method returns false.
		GridNo objGridNo;

		//選択しているオブジェクト検査
		if(_selectObjFlg == true)
		{
			// When checking the selected object, the anchor is that object's own cell instead of
			// the touched cell.
			objGridNo = SingletonCustom<CustomSelectObjectManager>.Instance.GetSelectObject().GetObjectGridNo();
		}
		//新規オブジェクト検査
		else
		{
			// For a new object, the anchor is the cell last recorded by Update.
			objGridNo = touchGridNo;
		}

		//X軸外かをチェック
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			if(objGridNo.x + _objectElementX[i] < 0 || objGridNo.x + _objectElementX[i] > (MAX_GRID_NUM_X - 1))
			{
				return false;
			}
		}

		//Y軸外かをチェック
		for(int i = 0; i < _objectElementY.Length; i++)
		{
			if(objGridNo.y + _objectElementY[i] < 0 || objGridNo.y + _objectElementY[i] > (MAX_GRID_NUM_Y - 1))
			{
				return false;
			}
		}

		return true;
	}

	//--------------------------------------------------------
	// グリッド情報の登録(オブジェクト用)
	//--------------------------------------------------------
	public void SetGridInfo(int[] _objectElementX, int[] _objectElementY, int _objectNo, GridNo _objectGridNo, int _createObjNo)
	{
		GridNo objGridNo;
		// These are indexes into the element arrays, marking which elements of the shape may share
		// a cell.
		int[] rulerElementNo = CustomSelectObjectManager.rulerOverlapArrayNo;

		//マスにオブジェクト番号の登録
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			// The X and Y arrays are paired by index, so the Y array must be at least as long as
			// the X array.
			objGridNo.x = _objectGridNo.x + _objectElementX[i];
			objGridNo.y = _objectGridNo.y + _objectElementY[i];

			// Elements that fall outside the board are skipped, so a shape that hangs off the edge
			// registers only its in-board cells.
			if(objGridNo.x < 0 || objGridNo.x >= MAX_GRID_NUM_X || objGridNo.y < 0 || objGridNo.y >= MAX_GRID_NUM_Y)
			{
				continue;
			}

			// A later call overwrites whatever object and creation numbers the cell already held.
			gridInfo.objNo[objGridNo.x, objGridNo.y] = _objectNo;
			gridInfo.createObjNo[objGridNo.x, objGridNo.y] = _createObjNo;

			//定規ならば重複番号のインクリメント
			if(_objectNo == 4)
			{
				for(int j = 0; j < rulerElementNo.Length; j++)
				{
					// An element whose index appears in rulerOverlapArrayNo raises that cell's
					// overlap count. For example, with {0, 3}, elements 0 and 3 each add 1.
					if(i == rulerElementNo[j])
					{
						gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y]++;
					}
				}
			}
		}
	}

	//--------------------------------------------------------
	// グリッド情報の削除(オブジェクト用)
	//--------------------------------------------------------
	public void DestroyGridInfoAll(int[] _objectElementX, int[] _objectElementY, GridNo _objectGridNo)
	{
		GridNo objGridNo;

		// This is the counterpart of SetGridInfo and walks the same anchor and offset cells.
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			objGridNo.x = _objectGridNo.x + _objectElementX[i];
			objGridNo.y = _objectGridNo.y + _objectElementY[i];

			if(objGridNo.x < 0 || objGridNo.x >= MAX_GRID_NUM_X || objGridNo.y < 0 || objGridNo.y >= MAX_GRID_NUM_Y)
			{
				continue;
			}

			//重複していなければ
			if(gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y] <= 1)
			{
				//オブジェクトの番号の削除
				gridInfo.objNo[objGridNo.x, objGridNo.y] = -1;

				//生成番号の削除
				gridInfo.createObjNo[objGridNo.x, objGridNo.y] = -1;
			}

			//重複番号のデクリメント
			if(gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y] > 0)
			{
				gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y]--;
			}
		}
	}

	//--------------------------------------------------------
	// グリッド情報の削除(オブジェクト用)
	//--------------------------------------------------------
	public void DestroyGridObjNo(int[] _objectElementX, int[] _objectElementY, GridNo _objectGridNo)
	{
		GridNo objGridNo;

		// Works like DestroyGridInfoAll but leaves createObjNo in place; DestroyCreateGridObjNo
		// clears that table separately. The overlap count is decremented here and only here, so
		// calling both methods lowers it once.
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			objGridNo.x = _objectGridNo.x + _objectElementX[i];
			objGridNo.y = _objectGridNo.y + _objectElementY[i];

			if(objGridNo.x < 0 || objGridNo.x >= MAX_GRID_NUM_X || objGridNo.y < 0 || objGridNo.y >= MAX_GRID_NUM_Y)
			{
				continue;
			}

			//重複していなければ
			if(gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y] <= 1)
			{
				//オブジェクトの番号の削除
				gridInfo.objNo[objGridNo.x, objGridNo.y] = -1;
			}

			//重複番号のデクリメント
			if(gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y] > 0)
			{
				gridInfo.rulerOverlapNo[objGridNo.x, objGridNo.y]--;
			}
		}
	}

	//--------------------------------------------------------
	// 生成番号情報の削除
	//--------------------------------------------------------
	public void DestroyCreateGridObjNo(int[] _objectElementX, int[] _objectElementY, GridNo _objectGridNo)
	{
		GridNo objGridNo;
		// Clears the creation number of every in-board cell without regard to overlap counts, and
		// leaves objNo and rulerOverlapNo untouched.
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			objGridNo.x = _objectGridNo.x + _objectElementX[i];
			objGridNo.y = _objectGridNo.y + _objectElementY[i];

			if(objGridNo.x < 0 || objGridNo.x >= MAX_GRID_NUM_X || objGridNo.y < 0 || objGridNo.y >= MAX_GRID_NUM_Y)
			{
				continue;
			}

			//生成番号の削除
			gridInfo.createObjNo[objGridNo.x, objGridNo.y] = -1;
		}
	}

	//--------------------------------------------------------
	// オブジェクト番号の取得
	//--------------------------------------------------------
	public int GetGridObjNo(int _gridNoX, int _gridNoY)
	{
		// There is no bounds check, so indexes outside the grid throw IndexOutOfRangeException.
		return gridInfo.objNo[_gridNoX, _gridNoY];
	}

    //--------------------------------------------------------
    // 生成番号の取得
    //--------------------------------------------------------
	public int GetCreateGridObjNo(int _gridNoX, int _gridNoY)
	{
		// Returns -1 for a cell with no registered creation number.
		return gridInfo.createObjNo[_gridNoX, _gridNoY];
	}

    //--------------------------------------------------------
    // グリッドにオブジェクトが配置されているかどうか
    //--------------------------------------------------------
	public bool IsConflictGridObjNo(int[] _objectElementX, int[] _objectElementY, GridNo _objectGridNo, int _objNo)
	{
		GridNo objGridNo;
		int[] rulerElementNo = CustomSelectObjectManager.rulerOverlapArrayNo;
		GridNo rulerGridNo;
		
		// For any object number other than 4, the result is true as soon as one in-board cell
		// under the shape already holds an object.
		bool ret = false;
		int objElementNum = 0;
		// For each in-board element, this adds the number of overlap cells of the shape whose
		// count is already at least 1. It therefore grows as (in-board elements) times
		// (already-overlapped overlap cells).
		int overlapElementNum = 0;

		for(int i = 0; i < _objectElementX.Length; i++)
		{
			objGridNo.x = _objectGridNo.x + _objectElementX[i];
			objGridNo.y = _objectGridNo.y + _objectElementY[i];

			if(objGridNo.x < 0 || objGridNo.x >= MAX_GRID_NUM_X || objGridNo.y < 0 || objGridNo.y >= MAX_GRID_NUM_Y)
			{
				continue;
			}

			//オブジェクトが配置されているならば
			if(gridInfo.objNo[objGridNo.x, objGridNo.y] >= 0)
			{
				ret = true;
				objElementNum++;
			}

			//定規ならば
			if(_objNo == 4)
			{
				for(int j = 0; j < rulerElementNo.Length; j++)
				{
					// rulerElementNo entries must be valid indexes into both element arrays.
					rulerGridNo.x = _objectGridNo.x + _objectElementX[rulerElementNo[j]];
					rulerGridNo.y = _objectGridNo.y + _objectElementY[rulerElementNo[j]];

					//重複するオブジェクトを確認
					if(rulerGridNo.x < 0 || rulerGridNo.x >= MAX_GRID_NUM_X || rulerGridNo.y < 0 || rulerGridNo.y >= MAX_GRID_NUM_Y)
					{
						continue;
					}
					
					if(gridInfo.rulerOverlapNo[rulerGridNo.x, rulerGridNo.y] >= 1)
					{
						overlapElementNum++;
					}
				}
			}
		}

		//定規ならば
		if(_objNo == 4)
		{
			//重複したならば
			if(overlapElementNum / _objectElementX.Length != objElementNum)
			{
				// Integer division by the element count recovers the number of already-overlapped
				// overlap cells when every element is in the board. For example, with 5 elements
				// and indexes {0, 4}, suppose only element 0's cell is occupied and its count is
				// 1: 5 / 5 = 1 equals 1 occupied cell, so there is no conflict. If element 2's
				// cell is also occupied, 1 differs from 2, so there is a conflict.
				ret = true;
			}
			else
			{
				ret = false;
			}
		}

		return ret;
	}
	
    //--------------------------------------------------------
    // グリッドサイズを取得
    //--------------------------------------------------------
	public static Vector2 GetGridSize()
	{
		// Returns zero until Start has run.
		return gridSize;
	}

	//--------------------------------------------------------
	// グリッド内のオブジェクトを取得
	//--------------------------------------------------------
	public void GetInGridObject(out GameObject[] _gridObject)
	{
		// Hands out the internal array reference, so changes the caller makes to its entries
		// affect this manager.
		_gridObject = inGridObject;
	}
	
	//--------------------------------------------------------
	// グリッド座標を取得
	//--------------------------------------------------------
	public Vector3 GetGridPos(int _noX, int _noY)
	{
		// Reads the markers' current world positions, so the result matches the cached pos table
		// only while the frame has not moved since Start.
		float xPos;
		float zPos;
		Vector3 ret;

		//オブジェクトのポジションを取得
		xPos = gridLineObject[0].position.x;
		zPos = gridLineObject[2].position.z;

		//オブジェクトの位置をマス中央位置に合わせる
		ret.x = xPos + (gridSize.x / 2.0f) + (_noX * gridSize.x);
		// Z counts down from the top marker. For example, with top z = 1 and cell 0.125, row 2 has
		// its centre at 1 - 0.0625 - 0.25 = 0.6875.
		ret.z = zPos - (gridSize.y / 2.0f) - (_noY * gridSize.y);

		//Y座標はそのまま、グリッドオブジェクトのY座標を使用する
		ret.y = gridLineObject[0].position.y;

		return ret;
	}

	//--------------------------------------------------------
	// 配置オブジェクトの中に設置したオブジェクトがあるかどうか
	//--------------------------------------------------------
	public bool IsAdjacentObj(int[] _objectElementX, int[] _objectElementY, GridNo _objGridNo)
	{
		// Returns true when any of the four side neighbours of any element cell is occupied by
		// something other than this shape's own cells. Cells already registered for this shape
		// therefore do not count as contact.
		GridNo gridNo;
		int xNo = 0;
		int yNo = 0;
		for(int i = 0; i < _objectElementX.Length; i++)
		{
			for(int j = 0; j < 4; j++)
			{
				// The cell is rebuilt from the anchor and offset on every direction, so each
				// offset is applied to the element cell rather than added to the previous one.
				gridNo = new GridNo(_objGridNo.x + _objectElementX[i], _objGridNo.y + _objectElementY[i]);
				switch(j)
				{
				//上
				case 0:
					xNo = 0;
					yNo = -1;
					break;

				//右
				case 1:
					xNo = 1;
					yNo = 0;
					break;

				//下
				case 2:
					xNo = 0;
					yNo = 1;
					break;

				//左
				case 3:
					xNo = -1;
					yNo = 0;
					break;
				}

				gridNo = new GridNo(gridNo.x + xNo, gridNo.y + yNo);

				//配置されているならば
				if(gridNo.x >= 0 && gridNo.x < MAX_GRID_NUM_X && gridNo.y >= 0 && gridNo.y < MAX_GRID_NUM_Y)
				{
					// Reads objNo, so only cells registered through SetGridInfo count as occupied.
					if(GetGridObjNo(gridNo.x, gridNo.y) >= 0)
					{
						int checkNum = 0;
						for(int k = 0; k < _objectElementX.Length; k++)
						{
							//確認位置が自身のオブジェクトのマスと一致しない
							if(gridNo.x != (_objectElementX[k] + _objGridNo.x) ||
							   gridNo.y != (_objectElementY[k] + _objGridNo.y))
							{
								// For example, with cells (3,3) and (4,3), the right neighbour of
								// (3,3) is (4,3). It matches one own cell, so checkNum is 1, which
								// is not 2, and the neighbour is ignored.
								checkNum++;
							}
						}
						//自身のどのマスとも一致しなければtrueを返す
						if(checkNum == _objectElementX.Length)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	//--------------------------------------------------------
	// 配置オブジェクト全体が連結しているかどうか
	//--------------------------------------------------------
	public bool IsAdjacentObj()
	{
		// recordObjNoList holds the numbers touching one object, recordObjNoList2 holds groups not
		// yet linked to the main set, and overlapObjNoList holds indexes of groups to drop once
		// they are merged.
		List<int> checkedObjNoList = new List<int>();
		List<int> recordObjNoList = new List<int>();
		List<List<int>> recordObjNoList2 = new List<List<int>>();
		List<int> overlapObjNoList = new List<int>();

		List<CustomObject> customObjectList = SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList();
		CustomObject customObj;
		CustomObject neighborObj;
		int[] elementX;
		int[] elementY;
		GridNo checkGridNo;
		int xNo = 0;
		int yNo = 0;

		// A fresh list each call, so a list returned earlier by GetAdjacentObjNoList keeps its old
		// contents.
		adjacentObjNo = new List<int>();

		//すべてのオブジェクト配置グリッドノーを取得
		for(int j = 0; j < MAX_GRID_NUM_Y; j++)
		{
			for(int i = 0; i < MAX_GRID_NUM_X; i++)
			{
				// GetPlacedObj searches the whole placed list for every cell, so this scan grows
				// with cells times objects times cells per object.
				customObj = GetPlacedObj(i, j);

				//配置されているならば
				if(customObj != null)
				{
					//既にチェックしているオブジェクトでないならば
					if(IsCheckedObject(customObj.GetCreateObjNo(), checkedObjNoList) == false)
					{
						//チェック用リストに加える
						checkedObjNoList.Add(customObj.GetCreateObjNo());

						//一つのオブジェクトに対して記録するリストを初期化する
						recordObjNoList.Clear();

						customObj.GetElement(out elementX, out elementY);

						//オブジェクトに対して上下左右に一致するオブジェクトが配置されているならば
						for(int k = 0; k < elementX.Length; k++)
						{
							// l runs from 0 to 4. Case 4 uses a zero offset, so the object found
							// in the element's own cell is recorded along with the four side
							// neighbours.
							for(int l = 0; l < 5; l++)
							{
								//配置オブジェクトのグリッドノーを取得
								GridNo objGrid = customObj.GetObjectGridNo();
								checkGridNo = new GridNo(objGrid.x + elementX[k],
											   		 	 customObj.GetObjectGridNo().y + elementY[k]);
								switch(l)
								{
								//上
								case 0:
									xNo = 0;
									yNo = -1;
									break;
									
								//右
								case 1:
									xNo = 1;
									yNo = 0;
									break;
									
								//下
								case 2:
									xNo = 0;
									yNo = 1;
									break;
									
								//左
								case 3:
									xNo = -1;
									yNo = 0;
									break;
									
								//中央
								default:
									xNo = 0;
									yNo = 0;
									break;
								}

								checkGridNo = new GridNo(checkGridNo.x + xNo, checkGridNo.y + yNo);

								//グリッド内ならば
								if(checkGridNo.x >= 0 && checkGridNo.x < MAX_GRID_NUM_X && checkGridNo.y >= 0 && checkGridNo.y < MAX_GRID_NUM_Y)
								{
									//配置されていたならば
									neighborObj = GetPlacedObj(checkGridNo.x, checkGridNo.y);
									if(neighborObj != null)
									{
										//記録するリストに追加する
										if(recordObjNoList.Contains(neighborObj.GetCreateObjNo()) == false)
										{
											recordObjNoList.Add(neighborObj.GetCreateObjNo());
										}
									}
								}
							}
						}

						//--------------------------------------------------
						// リストに記録されているかの確認
						//--------------------------------------------------
						//存在するオブジェクト郡のリストが作られているならば
						if(adjacentObjNo.Count != 0)
						{
							for(int k = 0; k < recordObjNoList.Count; k++)
							{
								//とりあえず存在するオブジェクト郡のリストに隣接しているかをチェック
								if(adjacentObjNo.Contains(recordObjNoList[k]) == true)
								{
									//記録するリストに記録されているオブジェクトを全て
									//存在するオブジェクト郡のリストに加える
									for(int l = 0; l < recordObjNoList.Count; l++)
									{
										if(adjacentObjNo.Contains(recordObjNoList[l]) == false)
										{
											adjacentObjNo.Add(recordObjNoList[l]);
										}
									}

									//繋がれた事があるか調べる
									for(int l = recordObjNoList2.Count - 1; l >= 0; l--)
									{
										for(int m = 0; m < recordObjNoList2[l].Count; m++)
										{
											//重複記録リストに連結しているものがあったならば
											if(adjacentObjNo.Contains(recordObjNoList2[l][m]) == true)
											{
												//存在するオブジェクト群リストに重複記録リストに記録されているオブジェクトを全て加える
												for(int n = 0; n < recordObjNoList2[l].Count; n++)
												{
													if(adjacentObjNo.Contains(recordObjNoList2[l][n]) == false)
													{
														adjacentObjNo.Add(recordObjNoList2[l][n]);
													}

													//リストの最後になったら
													if(n >= recordObjNoList2[l].Count - 1)
													{
														//存在するオブジェクト群リストに加えたリストを削除対象にする
														overlapObjNoList.Add(l);
													}
												}
												//処理を終了する
												m = recordObjNoList2[l].Count;
											}
										}

										//リストの最後になったら
										if(l <= 0)
										{
											//繋がれたリストを削除する
											for(int k2 = 0; k2 < overlapObjNoList.Count; k2++)
											{
												// The indexes were added in descending order, so
												// each RemoveAt leaves the indexes still waiting to
												// be removed valid.
												recordObjNoList2.RemoveAt(overlapObjNoList[k2]);
											}

											overlapObjNoList.Clear();
										}
									}
									// One shared member is enough, so once the merge is done the
									// rest of this group is not checked.
									break;
								}
								else
								{
									//ここまでにそれぞれがまだ連結しているとは限らないリストに記録されているとする
									//記録されているリストの最後尾だったら最後にそのリストを加える
									if(k >= recordObjNoList.Count - 1)
									{
										// A group is parked only after its last member has been
										// checked without finding a link.
										recordObjNoList2.Add(new List<int>(recordObjNoList));
									}
								}
							}
						}
						else
						{
							// Nothing is in the main set yet, so this group starts it.
							for(int j2 = 0; j2 < recordObjNoList.Count; j2++)
							{
								adjacentObjNo.Add(recordObjNoList[j2]);
							}
						}
					}
				}

			}
		}

		//存在するオブジェクト郡と配置オブジェクトの総数が一致したならば
		if(adjacentObjNo.Count == customObjectList.Count)
		{
			// True when every placed object has ended up in the main set. An empty board gives 0
			// == 0, which is true.
			return true;
		}

		return false;
	}

	//--------------------------------------------------------
	// チェック済みのオブジェクトかどうか
	//--------------------------------------------------------
	private bool IsCheckedObject(int _checkedObjNo, List<int> _checkedObjNoList)
	{
		// This is a linear membership test over the creation numbers visited so far.
		for(int i = 0; i < _checkedObjNoList.Count; i++)
		{
			if(_checkedObjNoList[i] == _checkedObjNo)
			{
				return true;
			}
		}

		return false;
	}

	
	//--------------------------------------------------------
	// 配置されているオブジェクトの連結しているオブジェクトのリストを取得
	//--------------------------------------------------------
	public List<int> GetAdjacentObjNoList()
	{
		return adjacentObjNo;
	}
	
	//--------------------------------------------------------
	// 配置されているオブジェクトを取得
	//--------------------------------------------------------
	public CustomObject GetPlacedObj(int _gridNoX, int _gridNoY)
	{
		// Returns the first object in list order whose cells include the given cell. Where objects
		// share a cell, the earlier one in the list is returned.
		List<CustomObject> customObjectList = SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList();
		GridNo[] gridObjectNo;

		//配置されているオブジェクトの数分ループして
		for(int i = 0; i < customObjectList.Count; i++)
		{
			//自身の配置しているグリッドNO全てから
			customObjectList[i].GetObjectGridNoAll(out gridObjectNo);
			for(int j = 0; j < gridObjectNo.Length; j++)
			{
				//引数のグリッドNOと一致するオブジェクトが返る
				if(_gridNoX == gridObjectNo[j].x && _gridNoY == gridObjectNo[j].y)
				{
					return customObjectList[i];
				}
			}
		}
		return null;
	}

	//--------------------------------------------------------
	// 配置されているオブジェクトを取得
	//--------------------------------------------------------
	public CustomObject GetPlacedObj(int _createObjNo)
	{
		// Returns null when no placed object carries that creation number.
		List<CustomObject> customObjectList = SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList();

		//配置されているオブジェクトの数分ループして
		for(int i = 0; i < customObjectList.Count; i++)
		{
			//生成NOが一致するオブジェクトを返す
			if(customObjectList[i].GetCreateObjNo() == _createObjNo)
			{
				return customObjectList[i];
			}
		}
		return null;
	}

	public void SetCheckCreateObjFlg(int _no, bool _flg)
	{
		// Marks a creation number as used or free. _no must be below
		// CustomDataManager.TOTAL_PLACED_OBJECT_MAX.
		gridInfo.checkCreateObjFlg[_no] = _flg;
	}

	public bool IsCheckCreateObjFlg(int _no)
	{
		return gridInfo.checkCreateObjFlg[_no];
	}

	public int GetUnusedCreateObjNo()
	{
		// Returns the lowest free creation number, so freed numbers are reused first. For example,
		// flags {true, false, true} give 1, and -1 means every number is taken.
		for(int i = 0; i < gridInfo.checkCreateObjFlg.Length; i++)
		{
			if(gridInfo.checkCreateObjFlg[i] == false)
			{
				return i;
			}
		}

		return -1;
	}

	//--------------------------------------------------------
	// エレーサーの最大サイズを取得
	//--------------------------------------------------------
	public float GetEraserMaxSize()
	{
		// Four scans find the top, bottom, left and right occupied rows and columns. On an empty
		// board every value stays zero, so the size is 0 and both corner cells are (0,0).
		Vector2 minPos = Vector2.zero;
		Vector2 maxPos = Vector2.zero;
		GridNo minGridNo = new GridNo(0, 0);
		GridNo maxGridNo = new GridNo(0, 0);

		for(int j = 0; j < MAX_GRID_NUM_Y; j++)
		{
			for(int i = 0; i < MAX_GRID_NUM_X; i++)
			{
				if(gridInfo.objNo[i, j] >= 0)
				{
					maxPos.y = GetGridPos(i, j).z;
					minGridNo.y = j;
					// Pushing both counters past their limits ends both loops after the first hit.
					j = MAX_GRID_NUM_Y;
					i = MAX_GRID_NUM_X;
				}
			}
		}

		for(int j = MAX_GRID_NUM_Y - 1; j >= 0; j--)
		{
			for(int i = 0; i < MAX_GRID_NUM_X; i++)
			{
				if(gridInfo.objNo[i, j] >= 0)
				{
					// Rows count down in Z, so the bottom occupied row gives the smaller Z.
					minPos.y = GetGridPos(i, j).z;
					maxGridNo.y = j;
					j = -1;
					i = MAX_GRID_NUM_X;
				}
			}
		}

		for(int i = 0; i < MAX_GRID_NUM_X; i++)
		{
			for(int j = 0; j < MAX_GRID_NUM_Y; j++)
			{
				if(gridInfo.objNo[i, j] >= 0)
				{
					minPos.x = GetGridPos(i, j).x;
					minGridNo.x = i;
					i = MAX_GRID_NUM_X;
					j = MAX_GRID_NUM_Y;
				}
			}
		}
		
		for(int i = MAX_GRID_NUM_X - 1; i >= 0; i--)
		{
			for(int j = 0; j < MAX_GRID_NUM_Y; j++)
			{
				if(gridInfo.objNo[i, j] >= 0)
				{
					maxPos.x = GetGridPos(i, j).x;
					maxGridNo.x = i;
					i = -1;
					j = MAX_GRID_NUM_Y;
				}
			}
		}

		float xDistance = maxPos.x - minPos.x;
		float yDistance = maxPos.y - minPos.y;
		// The size is the larger of the width and the height measured between cell centres. For
		// example, columns 2 to 5 and rows 1 to 3 with cell 0.125 give max(0.375, 0.25) = 0.375,
		// and a single occupied cell gives 0.
		float zDistance = Mathf.Max(xDistance, yDistance);
		SingletonCustom<CustomSelectObjectManager>.Instance.SetEraserSize(zDistance);

		Vector3 minGridPos = GetGridPos(minGridNo.x, minGridNo.y);
		Vector3 maxGridPos = GetGridPos(maxGridNo.x, maxGridNo.y);
		// This is the midpoint of the bounding box corners, with Y set to 0.
		Vector3 centerGridPos = new Vector3((minGridPos.x + maxGridPos.x) / 2.0f, 0.0f, (minGridPos.z + maxGridPos.z) / 2.0f);
		// The value passed on is the eraser manager's position minus that midpoint.
		centerGridPos = SingletonCustom<CustomEraserManager>.Instance.transform.position - centerGridPos;
		SingletonCustom<CustomSelectObjectManager>.Instance.SetEraserCenterPos(centerGridPos);

		return zDistance;
	}

    //--------------------------------------------------------
    // グリッド左端座標を取得
    //--------------------------------------------------------
	public Vector3 GetLeftGridPos()
	{
		// Returns the marker position captured in Start, not the marker's current position.
		return gridLinePos.left;
	}

    //--------------------------------------------------------
    // グリッド右端座標を取得
    //--------------------------------------------------------
	public Vector3 GetRightGridPos()
	{
		return gridLinePos.right;
	}

    //--------------------------------------------------------
    // グリッド上端座標を取得
    //--------------------------------------------------------
	public Vector3 GetTopGridPos()
	{
		return gridLinePos.top;
	}

    //--------------------------------------------------------
    // グリッド下端座標を取得
    //--------------------------------------------------------
	public Vector3 GetBottomGridPos()
	{
		return gridLinePos.bottom;
	}
}
