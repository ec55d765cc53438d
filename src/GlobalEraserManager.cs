/*
 * Supplies eraser prefabs, counts of unlocked erasers and assembled custom erasers. Prefabs are
 * loaded from Resources on first request, using name lists set in the inspector, and cached in
 * arrays that Awake sizes, so Awake must run before any lookup. Unlock counts and month checks
 * read save data through fixed lists of eraser numbers. CreateCustomEraser instantiates a base
 * prefab and builds it from parts. Each part is placed, rotated, stood up, flipped, resized and
 * recolored in that order, and then all parts can be shifted by the data's center offset.
 */
using UnityEngine;

/// <summary>
/// Eraserを管理するクラス
/// </summary>
public class GlobalEraserManager : SingletonCustom<GlobalEraserManager> {
	//===============================
	//		列挙型宣言
	//===============================
	/// <summary>
	/// Eraserの種類
	/// </summary>
	public enum EraserType : int{
		/// <summary>
		/// Used only by GetOpenEraserCount, where it sums the three category lists.
		/// </summary>
		ALL,
		NORMAL,
		SPECIAL,
		DELUXE,
	}

	//===============================
	//		定数宣言
	//===============================
	public const int CUSTOM_ERASER_OBJ_NUM = 8;//カスタムObjectの数


	//===============================
	//		変数宣言
	//===============================
	private MainObjectEraser[] eraserPrefab;
	/// <summary>
	/// Slot i holds the colored variant of the eraser whose number is differentColorEraserNo[i]. It
	/// is sized from differentColorEraserPrefabName in Awake, so that name list needs at least as
	/// many entries as differentColorEraserNo.
	/// </summary>
	private MainObjectEraser[] differentColorEraserPrefab;	
	/// <summary>
	/// Loaded on the first CreateCustomEraser call and reused afterwards.
	/// </summary>
	private MainObjectEraser baseCustomEraserPrefab;


	/// <summary>
	/// The index is the eraser number, and the array length sets how many erasers exist. Each name
	/// must contain Normal, Special or Deluxe to pick its Resources folder.
	/// </summary>
	[SerializeField]
	private string[] eraserPrefabName;
	[SerializeField]
	private string[] differentColorEraserPrefabName;

	/// <summary>
	/// Cache indexed by custom object number, 0 to CUSTOM_ERASER_OBJ_NUM - 1, filled by
	/// GetCustomEraserObject.
	/// </summary>
	private CustomObject[] customEraserObject;			//カスタムEraser用Object
	/// <summary>
	/// The position of a number in this list, not the number itself, selects the entry in
	/// differentColorEraserPrefabName and differentColorEraserPrefab.
	/// </summary>
	private int[] differentColorEraserNo = new int[]{	//色違いEraserの番号
			6,
			7,
			26,
			33,
			53,
			77,
			80,
			109,
			110,
			117,
			139,
	};
	/// <summary>
	/// These eraser numbers are checked against save data by GetOpenEraserCount. The three category
	/// lists share no number, so under ALL each unlocked eraser is counted once.
	/// </summary>
	private int[] NORMAL_ERASER_NO = new int[]{
		0,
		1,
		2,
		3,
		4,
		5,
		
		8,
		9,
		10,
		11,
		12,
		13,
		14,
		15,
		16,
		17,
		20,
		25,
		26,
		27,
		28,
		29,
		30,
		31,
		32,
		33,

		128,
		129,
		130,
	};
	private int[] SPECIAL_ERASER_NO = new int[]{
		6,
		7,
		
		18,
		19,
		21,
		22,
		23,
		24,
		34,
		35,
		36,
		37,
		38,
		39,
		40,
		41,
		58,
		59,
		60,
		61,
		62,
		63,
		64,
		65,
		74,
		75,
		76,
		77,
		78,
		79,

		80,
		81,
		82,
		83,
		84,
		85,
		86,
		87,
		88,
		89,
		90,
		91,
		92,
		93,
		94,
		95,
		96,
		97,
		98,
		99,
		100,
		101,
		102,
		103,
		104,
		105,
		106,

		117,
		118,
		119,
		120,
		123,
		124,
		125,
		126,
		127,
		
		131,
		132,
		133,
		134,
		137,
		138,

		142,
		143,
		144,
		145,
		146,
		147,
		148,
		149,
		150,
		151,

		155,
		156,
		160,
		161,
		
		166,
		170,
		
	};
	private int[] DELUXE_ERASER_NO = new int[]{
		48,
		49,
		50,
		51,
		52,
		53,
		54,
		55,
		56,
		57,

		66,
		67,
		68,
		69,
		70,
		71,
		72,
		73,

		107,
		108,
		109,
		110,
		111,
		112,
		113,
		114,
		115,
		116,
		
		121,
		122,

		135, 
		136,

		139,
		140,
		141,

		152,
		153,
		154,

		157,
		158,
		159,

		162,
		163,
		164,
		165,

		167,
		168,
		169,
	};

	//=============================
	//
	//		MonoBehaviour宣言
	//
	//=============================
	//---------------------
	//		初期化
	//---------------------
	void Awake () {
	    // The eraser count comes from the inspector name list, and GetEraserMaxNum reports this
	    // length.
	    eraserPrefab			=	new MainObjectEraser[this.eraserPrefabName.Length];		//Eraser分を确保
		differentColorEraserPrefab	=	new MainObjectEraser[this.differentColorEraserPrefabName.Length];		//色違いEraser分を確保


	customEraserObject		=	new CustomObject[GlobalEraserManager.CUSTOM_ERASER_OBJ_NUM];	//カスタムEraser分を确保
	}

	/// <summary>
	/// Eraserを取得
	/// </summary>
	/// <param name="_no">Eraser番号</param>
	/// <param name="_differentColor">色違いEraserかどうか</param>
	public MainObjectEraser GetEraser(int _no , bool _differentColor = false ){
		// Numbers past the last index fall back to eraser 0. For example, with 140 names a request
		// for 140 or higher returns eraser 0, loading it on demand.
		if( this.GetEraserMaxNum() - 1 < _no ){
			if( this.eraserPrefab[0] == null ){
				this.eraserPrefab[0] = this.GetEraserPrefab( 0 );
			}
			return eraserPrefab[0];
		}
		
		// Regular path: load once into slot _no, then serve from the cache.
		if( _differentColor == false ){
			if( this.eraserPrefab[_no] == null ){
				this.eraserPrefab[_no] = this.GetEraserPrefab( _no );
			}
			return eraserPrefab[_no];
		}
		else{
			// Linear search for _no, where the match position i indexes the variant arrays. For
			// example, _no 26 is found at i 2, so differentColorEraserPrefabName[2] is loaded.
			for( int i = 0; i < differentColorEraserNo.Length; i++ ){
				if( differentColorEraserNo[i] == _no ){
					//prefabがnullの時はprefabを取得
					if( this.differentColorEraserPrefab[i] == null ){
						this.differentColorEraserPrefab[i] = this.GetDifferentColorEraserPrefab( i );
					}
					return differentColorEraserPrefab[i];
				}
			}
			
			//ここに来たら仕方なく被るパターン
			if( this.eraserPrefab[_no] == null ){
				// No variant is listed for this number, so the regular prefab is returned from the
				// same cache slot a non-variant request uses.
				this.eraserPrefab[_no] = this.GetEraserPrefab( _no );
			}
			return eraserPrefab[_no];
		}
	}

	/// <summary>
	/// Eraserの数を取得
	/// </summary>
	/// <returns>Eraserの最大数</returns>
	public int GetEraserMaxNum(){
		// Valid eraser numbers run from 0 to this value minus 1.
		return eraserPrefab.Length;
	}

	/// <summary>
	/// Eraserを取得
	/// </summary>
	private MainObjectEraser GetEraserPrefab( int _no ){
		// Keywords are tested in the order Normal, Special, Deluxe. A name containing more than
		// one of them uses the first match's folder under "Eraser/".
		if( this.eraserPrefabName[_no].IndexOf("Normal") >= 0 ){
			return ( Resources.Load("Eraser/Normal/" + eraserPrefabName[_no] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		if( this.eraserPrefabName[_no].IndexOf("Special") >= 0 ){
			return ( Resources.Load("Eraser/Special/" + eraserPrefabName[_no] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		if( this.eraserPrefabName[_no].IndexOf("Deluxe") >= 0 ){
			return ( Resources.Load("Eraser/Deluxe/" + eraserPrefabName[_no] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		
		// When no keyword matches, this returns null. GetEraser stores the null, so the load is
		// tried again on the next request.
		Debug.LogError("No eraser prefab");
		return null;
	}

	/// <summary>
	/// 色違いEraserを取得
	/// </summary>
	private MainObjectEraser GetDifferentColorEraserPrefab( int _index ){
		// Same folder choice as GetEraserPrefab, but it reads the variant name at the matched
		// position from GetEraser.
		if( this.differentColorEraserPrefabName[_index].IndexOf("Normal") >= 0 ){
			return ( Resources.Load("Eraser/Normal/" + differentColorEraserPrefabName[_index] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		if( this.differentColorEraserPrefabName[_index].IndexOf("Special") >= 0 ){
			return ( Resources.Load("Eraser/Special/" + differentColorEraserPrefabName[_index] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		if( this.differentColorEraserPrefabName[_index].IndexOf("Deluxe") >= 0 ){
			return ( Resources.Load("Eraser/Deluxe/" + differentColorEraserPrefabName[_index] ) as GameObject).GetComponent<MainObjectEraser>();
		}
		
		Debug.LogError("No eraser prefab");
		return null;
	}

	/// <summary>
	/// 現在のEraserの数を取得
	/// </summary>
	public int GetOpenEraserCount( EraserType _type ){
		// Only the NORMAL color unlock flag is checked, so unlocked colored variants add nothing.
		int count = 0;
		switch( _type ){
			// Sums the three category lists. An EraserType outside the four listed values returns
			// 0.
			case EraserType.ALL:
				for( int i = 0; i < NORMAL_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( NORMAL_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
				for( int i = 0; i < SPECIAL_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( SPECIAL_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
				for( int i = 0; i < DELUXE_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( DELUXE_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
				break;
				
				case EraserType.NORMAL:
					for( int i = 0; i < NORMAL_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( NORMAL_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
					break;
					
				case EraserType.SPECIAL:
					for( int i = 0; i < SPECIAL_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( SPECIAL_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
					break;
					
				case EraserType.DELUXE:
					for( int i = 0; i < DELUXE_ERASER_NO.Length; i++ ){
					if( GameSaveData.IsEraserUnlock( DELUXE_ERASER_NO[i], GameSaveData.ERASER_COLOR_TYPE.NORMAL ) ){
						count++;
					}
				}
					break;
		}
		
		return count;
	}

	/// <summary>
	/// 指定した月に解禁できるEraserを全て開放状態しているかどうか
	/// </summary>
	/// <param name="_monthNo"></param>
	public bool IsOpenAllSeasonEraser( int _monthNo ){
		// A month outside 1 to 12 logs an error and returns false.
		bool flg = false;

		switch(_monthNo){
			case 1:		//Jan
				// Each month lists four eraser numbers, and the result is true only if all four
				// are unlocked.
				flg = this.IsOpen( 131,132,133,134 );
			break;
			
			case 2:		//Feb
				flg = this.IsOpen( 21,22,23,24 );
			break;
			
			case 3:		//Mar
				flg = this.IsOpen( 34,35,36,37 );
			break;
			
			case 4:		//Apr
				flg = this.IsOpen( 60,61,62,63 );
			break;
			
			case 5:		//May
				flg = this.IsOpen( 76,77,78,79 );
			break;
			
			case 6:		//Jun
				flg = this.IsOpen( 80,81,82,83 );
			break;
			
			case 7:		//Jul
				flg = this.IsOpen( 86,87,88,89 );
			break;
			
			case 8:		//Aug
				flg = this.IsOpen( 90,91,92,93 );
			break;
			
			case 9:		//Sep
				flg = this.IsOpen( 96,97,98,99 );
			break;
			
			case 10:		//Oct
				flg = this.IsOpen( 102,103,104,105 );
			break;
			
			case 11:		//Nov
				flg = this.IsOpen( 117,118,119,120 );
			break;
			
			case 12:		//Dec
				flg = this.IsOpen( 123,124,125,126 );
			break;
			default:
			Debug.LogError("そんな月ないよ！！");
				break;
				
		}
		
		return flg;
	}

	/// <summary>
	/// EraserNoを指定して開放度を調べたい奴
	/// </summary>
	/// <param name="_eraserNo"></param>
	private bool IsOpen( params int[] _eraserNo ){
		// Starts at true and stops at the first locked number. An empty argument list returns
		// true.
		bool flg = true;
		for( int i = 0; i < _eraserNo.Length; i++ ){
			if( GameSaveData.IsEraserUnlock( _eraserNo[i] , GameSaveData.ERASER_COLOR_TYPE.NORMAL ) == false ){
				flg = false;
				break;
			}
		}

		return flg;
	}

	//===============================
	//		カスタムEraser取得
	//===============================
	/// <summary>
	/// カスタムEraserを生成
	/// </summary>
	public MainObjectEraser CreateCustomEraser( CustomDataManager.CustomEraserData _data , Vector3 _pos , Quaternion _rot , bool _centerFlg = true , bool _isCollider = true){
		//カスタムEraserの元Prefabを取得
		if( this.baseCustomEraserPrefab == null ){
			this.baseCustomEraserPrefab = (Resources.Load("BaseEraser/CustomEraser") as GameObject).GetComponent<MainObjectEraser>();
		}
		
		//作成
		MainObjectEraser erasor = GameObject.Instantiate( this.baseCustomEraserPrefab , _pos , _rot ) as MainObjectEraser;

		//------------------------------
		//	カスタムEraserの作成
		//------------------------------
		if( _data.objData != null ){
			// Keeps the created parts so the centering pass can shift them after all are built.
			CustomObject[] objectList = new CustomObject[ _data.objData.Length ];

			//------------------------------
			//	Object分ループ
			//------------------------------
			for( int i = 0; i < _data.objData.Length; i++ ){
				// Each part is a new copy of the cached prefab for its objNo, so objNo must be in
				// 0 to CUSTOM_ERASER_OBJ_NUM - 1.
				CustomObject co = GameObject.Instantiate(GetCustomEraserObject( _data.objData[i].objNo )) as CustomObject;
				// The part is parented first and its local rotation and scale reset, so the data's
				// position and later rotations are in the eraser's local space.
				co.transform.parent = erasor.gameObject.transform;
				co.transform.localPosition = _data.objData[i].localPos;
				co.transform.localEulerAngles = Vector3.zero;
				co.transform.localScale = Vector3.one;

				// Only direct children of the part are checked for a MeshCollider.
				if( _isCollider == false ){
					//コリダーを無くす
					foreach( Transform ctrans in co.transform){
						if( ctrans.GetComponent<MeshCollider>() != null ){
							ctrans.GetComponent<MeshCollider>().enabled = false;
						}
					}
				}
				
				//------------------------------------------
				//向き設定
				//------------------------------------------
				switch( _data.objData[i].rotNo ){
					// rotNo 0 to 3 adds quarter turns about local Y, and any other value adds no
					// turn.
					case 0:
						break;
						
					case 1:
						co.transform.AddLocalEulerAnglesY( 90 );
						break;
						
					case 2:
						co.transform.AddLocalEulerAnglesY( 180 );
						break;
						
					case 3:
						co.transform.AddLocalEulerAnglesY( 270 );
						break;
				}
				
				//------------------------------------------
				//立たせるよ
				//------------------------------------------
				if( _data.objData[i].standNo != 0 ){

					//----------------------------------------------
					//	回転
					//----------------------------------------------
					if( _data.objData[i].standNo == 1 ){
						// standNo 1 tips the part about Z and 2 about X. Any other nonzero value
						// skips the rotation but can still apply the offset below.
						co.transform.AddLocalEulerAnglesZ( 90 );
					}
					else if(_data.objData[i].standNo == 2){
						co.transform.AddLocalEulerAnglesX( -90 );
					}

					//----------------------------------------------
					//	位置移動
					//----------------------------------------------
					if( co.IsStandOffset() ){
						// Half of one grid cell, where the cell is total grid size over cells
						// along X. For example, a size of 10 over 5 cells gives a cell of 2 and an
						// offset of 1, which every child moves down.
						float offsetY = (CustomGridManager.TOTAL_GRID_SIZE / CustomGridManager.MAX_GRID_NUM_X) / 2;

						foreach( Transform ctrans in co.transform ){
							ctrans.AddLocalPositionY( - offsetY );
						}
					}
				}

				//------------------------------------------
				//	逆さまも
				//------------------------------------------
				if( _data.objData[i].reverseNo == 1 ){
					// Parts other than objNo 3 flip 180 degrees about Z. For objNo 3, each
					// collider child turns 180 degrees about world X around a point raised
					// (scaleNo + 2.5) / 2 cells, so a scaleNo of 1 raises it 1.75 cells.
					if( _data.objData[i].objNo != 3 ){
						co.transform.AddLocalEulerAnglesZ( 180 );
					}
					else{
						foreach( Transform ctrans in co.transform ){
							if( ctrans.GetComponent<MeshCollider>() ){
								Vector3 pos = new Vector3( ctrans.transform.position.x , ctrans.transform.position.y + ((_data.objData[i].scaleNo + 2.5f) / 2) * (CustomGridManager.TOTAL_GRID_SIZE / CustomGridManager.MAX_GRID_NUM_X), ctrans.transform.position.z );
								ctrans.RotateAround( pos , new Vector3(1,0,0) , 180 );
							}
						}
					}
				}

				
				//------------------------------------------
				//サイズアリ
				//------------------------------------------
				if( _data.objData[i].scaleNo > 0 ){

					// Only objNo 3 is resized, and the other parts ignore scaleNo.
					if( _data.objData[i].objNo == 3 ){
						
						//板可変処理
						Vector3 elementOneNum = co.GetElementNum();
						// The step per axis is scale ratio divided by element count, and an axis
						// with a count of zero keeps a step of 0. For example, a count of 2 and a
						// ratio of 1 give 0.5, so a scaleNo of 3 adds 1.5.
						if( elementOneNum.x > 0 ){
							elementOneNum.x = 1.0f / co.GetElementNum().x * co.GetScaleRatio().x;
						}
						if( elementOneNum.y > 0 ){
							elementOneNum.y = 1.0f / co.GetElementNum().y * co.GetScaleRatio().y;
						}
						if( elementOneNum.z > 0 ){
							elementOneNum.z = 1.0f / co.GetElementNum().z * co.GetScaleRatio().z;
						}
								
						//可変スケール
						for( int countNum = 0; countNum < _data.objData[i].scaleNo; countNum++ ){
							foreach( Transform ctrans in co.transform ){
								if( ctrans.GetComponent<MeshCollider>() ){
									ctrans.AddLocalScale( elementOneNum.x , elementOneNum.y , elementOneNum.z );
								}
							}
						}
						
					}
				}				

				//------------------------------------------
				//色変更
				//------------------------------------------
				if( _data.colorNo != 0 ){
					// colorNo 0 keeps the prefab colors. Any other value is applied to every part
					// alike.
					co.ChangeColor( _data.colorNo );
				}



				objectList[i] = co;
			}




			//------------------------------
			//	中心移動
			//------------------------------
			if( _centerFlg == true ){
				for( int i = 0; i < objectList.Length; i++ ){
					// centerPos is two-dimensional: its x shifts local X and its y shifts local Z.
					objectList[i].transform.SetLocalPositionX( objectList[i].transform.localPosition.x + _data.centerPos.x );
					objectList[i].transform.SetLocalPositionZ( objectList[i].transform.localPosition.z + _data.centerPos.y );
				}
			}
		}



		return erasor;
	}

	/// <summary>
	/// カスタムEraser破棄
	/// </summary>
	public void DestroyCustomEraser( GameObject _parentObj ){
		// Only the children are destroyed and the parent object is kept. Unity's Destroy takes
		// effect at the end of the frame.
		foreach( Transform trans in _parentObj.transform ){
			Destroy( trans.gameObject );
		}
	}

	/// <summary>
	/// 指定するobjectを取得
	/// </summary>
	public CustomObject GetCustomEraserObject( int _no ){
		// Loads "Object/CustomObject_" plus the number the first time it is asked for, then serves
		// it from the cache.
		if( this.customEraserObject[_no] == null ){
			this.customEraserObject[_no] = (Resources.Load("Object/CustomObject_" + _no) as GameObject).GetComponent<CustomObject>();
		}
		

		return this.customEraserObject[_no];
	}

	/// <summary>
	/// カスタムObjectの総数を取得
	/// </summary>
	public int GetCustomObjectNum(){
		// A fixed constant, whether or not any object has been loaded.
		return GlobalEraserManager.CUSTOM_ERASER_OBJ_NUM;
	}
}
