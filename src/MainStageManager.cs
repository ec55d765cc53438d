/*
 * Builds one battle round on a desk stage: it picks a stage layout and field size, creates each
 * player's eraser, scatters obstacle objects, and can save their physics state so a single-mode
 * game can resume. In single mode the stage number drives lookup tables that set the object count,
 * the range of object types, the enemy eraser and the layout. In other modes the caller gives the
 * object count, and the layout is either the player's selection or a random draw for online
 * battles. CreateEndlessStage must run first, because it fills the stage, eraser, object and
 * field-size state that the other public methods and OnDrawGizmos read. Mode switches come from
 * PlayerPrefs keys, and intermediate values pass through CalcManager's shared scratch fields.
 */
using UnityEngine;
using System.Collections.Generic;

// ステージその他管理クラス.
public class MainStageManager : MonoBehaviour {

	// 定数定義(inspector調整可).
	private const float		OBJ_CREATE_OFFSET	=	1.8f;		// オブジェクト生成位置追加開始数(半径での比率).

	// 定数定義(inspectorではいじらないもの).
	private int FRONT_ANCHOR	=	0;		// 四隅アンカー参照用定数(前面).
	private int REAR_ANCHOR		=	1;		// 四隅アンカー参照用定数(背面).
	/// <summary>
	/// LEFT_ANCHOR and FRONT_ANCHOR are passed to FieldSizeManager.GetPos to get the field edges
	/// that every object create position is measured from.
	/// </summary>
	private int LEFT_ANCHOR		=	2;		// 四隅アンカー参照用定数(左面).
	private int RIGHT_ANCHOR	=	3;		// 四隅アンカー参照用定数(右面).

	// 定数定義.
	private int STAGE_OBJ_NUM = 39;		// ステージ数.

	/// <summary>
	/// Set in the inspector; it maps a field size type (0 to 4 as chosen here) to a width, a length
	/// and edge positions.
	/// </summary>
	[LabelAttribute("フィールドサイズ")]
	[SerializeField]
	private FieldSizeManager	mFieldSizeManager;				// フィールドサイズ管理クラスオブジェクト.
	/// <summary>
	/// Chosen in CreateEndlessStage from the built stage number by a switch; any stage number not
	/// listed falls back to 0.
	/// </summary>
	private	int					mFieldSizeType;					// フィールドサイズタイプ.
	/// <summary>
	/// Cached from mFieldSizeManager for the current size type; while it is still 0, OnDrawGizmos
	/// draws nothing.
	/// </summary>
	private float				mFieldWidth;					// フィールド幅.
	private float				mFieldLength;					// フィールド長さ.

	public	MainStageData				mStageData;					// ステージデータ.
	/// <summary>
	/// Written only by GetFieldAddNum.
	/// </summary>
	private	MainStageData.STAGE_DATE	mNowStageData;				// 今のステージデータ.

	/// <summary>
	/// One entry per player, rebuilt by each CreateEndlessStage call; in single mode index 0 is the
	/// player and index 1 the enemy.
	/// </summary>
	private MainObjectEraser[]			mEraser;					// 消しゴム.
	/// <summary>
	/// Holds the eraser prefab fetched for the player being built in the current loop pass; its
	/// colour is changed before it is instantiated.
	/// </summary>
	private	MainObjectEraser			mCreateEraserPref;			// 生成する消しゴムのプレファブ情報.

	/// <summary>
	/// Lazy prefab cache, parallel to mCreateObjPrefName: a type is loaded from Resources the first
	/// time it is requested.
	/// </summary>
	private MainObjectBase[]			mCreateObjPref;				// 生成するオブジェクトのプレファブ情報.
	public	string[]					mCreateObjPrefName;			// 生成するオブジェクトのプレファブ名前.
	/// <summary>
	/// The live stage instance; SetStage destroys it before loading the next one.
	/// </summary>
	private	Main_Stage					mStageObject;				// ステージ.

	public	Camera						mStageCamera;				// ステージカメラ.

	private	int							mPlayerNum;					// プレイヤー数.
	[SerializeField]
	private	Material[]					mDeskMaterial;				// 机のマテリアル(0=RB,1=オリジナル).

	private	MainObjectBase				mCreateObj;					// 生成オブジェクト.
	/// <summary>
	/// Index into mEndlessStageCreatePos of the slot being filled.
	/// </summary>
	private int							mEndlessStageCreatePosNo;	// 生成位置No(エンドレスステージモード用).
	/// <summary>
	/// Fractions of field width (x) and length (z): slot (0.25, 0, 0.75) lands at left edge + 0.25
	/// × width and front edge + 0.75 × length.
	/// </summary>
	private	Vector3[]					mEndlessStageCreatePos =	// 生成位置(エンドレスステージモード用).
		{
			new Vector3(	0.25f, 0.0f, 0.25f	),
			new Vector3(	0.75f, 0.0f, 0.25f	),
			new Vector3(	0.5f, 0.0f, 0.5f	),
			new Vector3(	0.25f, 0.0f, 0.75f	),
			new Vector3(	0.75f, 0.0f, 0.75f	)
		};
	/// <summary>
	/// Marks which of the five slots are taken; reset at the start of each CreateEndlessStage so
	/// slots are never shared within a round.
	/// </summary>
	private	bool[]						mEndlessStageCreateFlg =	// 生成位置(エンドレスステージモード用).
	{
		false,
		false,
		false,
		false,
		false
	};

	/// <summary>
	/// Together these allow at most one note, pen case or desk pad per round, since drawing any one
	/// of the three blocks all three.
	/// </summary>
	private bool						mCreateNoteFlg;				// ノート生成済みフラグ.
	private bool						mCreatePenCaseFlg;			// 筆箱生成済みフラグ.
	private bool						mCreateDeskPadFlg;			// デスクパッド生成済みフラグ.

	/// <summary>
	/// Camera local position indexed by stage number; its 39 entries match STAGE_OBJ_NUM, so stage
	/// numbers must stay in 0 to 38.
	/// </summary>
	private Vector3[]			CAMERA_POS			= new Vector3[]{
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 4.2f, -0.3f ),
		new Vector3( 0.0f, 4.1f, -0.1f ),
		new Vector3( 0.0f, 8.5f, -0.5f ),
		new Vector3( 0.0f, 9.2f, 0.0f ),
		new Vector3( 0.0f, 7.1f, -0.3f ),
		new Vector3( 0.0f, 4.2f, -0.3f ),
		new Vector3( 0.0f, 4.1f, -0.3f ),
		new Vector3( 0.0f, 3.7f, -0.2f ),
		new Vector3( 0.0f, 5.6f, -0.3f ),
		new Vector3( 0.0f, 4.2f, -0.3f ),
		new Vector3( 0.0f, 4.0f, -0.3f ),
		new Vector3( 0.0f, 3.5f, -0.2f ),
		new Vector3( 0.0f, 3.8f, -0.2f ),
		new Vector3( 0.0f, 5.9f, -0.4f ),
		new Vector3( 0.0f, 4.1f, -0.3f ),
		new Vector3( 0.0f, 4.2f, -0.4f ),
		new Vector3( 0.0f, 5.2f, -0.2f ),
		new Vector3( 0.0f, 4.4f, -0.18f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 4.6f, -0.3f ),
		new Vector3( 0.0f, 3.05f, -0.2f ),
		new Vector3( 0.0f, 4.2f, -0.3f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 4.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 2.7f, -0.2f ),
		new Vector3( 0.0f, 3.7f, -0.2f ),
		new Vector3( 0.0f, 3.7f, -0.2f ),
		new Vector3( 0.0f, 4.0f, -0.3f )
	};

	/// <summary>
	/// Object count for single-mode stages past the last row of CREATE_NUM_BORDER.
	/// </summary>
	private int							MAX_CREATE_NUM		= 4;
	/// <summary>
	/// Each row is {highest stage number, object count}, and the first row whose threshold is at
	/// least the stage wins: stage 7 skips 1 and 5 and stops at {10, 3}, giving 3 objects.
	/// </summary>
	private int[,]						CREATE_NUM_BORDER	= new int[,]{
		{ 1,	1 },
		{ 5,	2 },
		{ 10,	3 },
		{ 20,	4 },
		{ 30,	4 },
		{ 35,	4 },
		{ 40,	4 },
		{ 45,	4 },
		{ 50,	4 },
		{ 60,	4 }
	};
	/// <summary>
	/// Number of objects for the round, including the type-0 object, and the length of
	/// mCreateObject.
	/// </summary>
	private int							mCreateNum;

	/// <summary>
	/// Highest object type drawn in multiplayer, and the single-mode limit after stage 32.
	/// </summary>
	private int							MAX_CREATE_TYPE		= 33;
	/// <summary>
	/// Same first-match lookup, giving the highest object type that may be drawn: stage 7 matches
	/// {7, 5}, so types 0 to 5 are possible.
	/// </summary>
	private int[,]						CREATE_TYPE_BORDER	= new int[,]{
		{ 2,	0 },
		{ 3,	1 },
		{ 4,	2 },
		{ 5,	3 },
		{ 6,	4 },
		{ 7,	5 },
		{ 8,	6 },
		{ 9,	7 },
		{ 10,	8 },
		{ 11,	9 },
		{ 12,	10 },
		{ 13,	11 },
		{ 14,	12 },
		{ 15,	13 },
		{ 16,	14 },
		{ 18,	15 },
		{ 20,	16 },
		{ 21,	17 },
		{ 23,	18 },
		{ 25,	19 },
		{ 26,	20 },
		{ 28,	21 },
		{ 30,	22 },
		{ 32,	23 }
	};
	/// <summary>
	/// Inclusive upper bound for Random.Range when drawing single-mode object types.
	/// </summary>
	private int							mCreateTypeBorder;
	private int							mCreateType;

	/// <summary>
	/// Fallback enemy eraser; the table's last threshold is 54, so every value of stage % 55 finds
	/// a row.
	/// </summary>
	private int							MAX_CREATE_TARGET	= 33;
	/// <summary>
	/// The stage number is reduced modulo this before the target and stage lookups, so the enemy
	/// and layout sequence repeats every 55 stages.
	/// </summary>
	private int							LOOP_TARGET_NUM		= 55;
	/// <summary>
	/// Maps the reduced stage number to the enemy eraser number: stage 60 gives 60 % 55 = 5, which
	/// matches {6, 3}, so eraser 3.
	/// </summary>
	private int[,]						CREATE_TARGET_BORDER= new int[,]{
		{ 1,	0 },
		{ 3,	1 },
		{ 4,	2 },
		{ 6,	3 },
		{ 8,	4 },
		{ 9,	5 },
		{ 11,	6 },
		{ 13,	7 },
		{ 14,	8 },
		{ 16,	9 },
		{ 18,	10 },
		{ 19,	11 },
		{ 21,	12 },
		{ 23,	13 },
		{ 24,	14 },
		{ 26,	15 },
		{ 28,	16 },
		{ 29,	17 },
		{ 31,	18 },
		{ 33,	19 },
		{ 34,	20 },
		{ 36,	25 },
		{ 38,	26 },
		{ 39,	27 },
		{ 41,	28 },
		{ 43,	29 },
		{ 44,	30 },
		{ 46,	31 },
		{ 48,	32 },
		{ 49,	33 },
		{ 51,	128 },
		{ 53,	129 },
		{ 54,	130 }
	};
	/// <summary>
	/// Enemy eraser number for the round; also read by GetEnemyEraserNo when scaling the enemy's
	/// mass.
	/// </summary>
	private int							mCreateTargetBorder;
	private int							mCreateTarget;

	/// <summary>
	/// Fallback layout for the stage lookup; like the target table, rows cover every reduced value
	/// from 0 to 54.
	/// </summary>
	private int							DEF_STAGE			= 0;
	/// <summary>
	/// Maps the reduced stage number to the stage layout that is loaded: reduced 9 matches {9, 7},
	/// so Stage_7 is built.
	/// </summary>
	private int[,]						CREATE_STAGE_BORDER	= new int[,]{
		{ 1,	0 },
		{ 3,	0 },
		{ 4,	6 },
		{ 6,	0 },
		{ 8,	0 },
		{ 9,	7 },
		{ 11,	0 },
		{ 13,	0 },
		{ 14,	8 },
		{ 16,	0 },
		{ 18,	1 },
		{ 19,	9 },
		{ 21,	2 },
		{ 23,	2 },
		{ 24,	10 },
		{ 26,	2 },
		{ 28,	1 },
		{ 29,	11 },
		{ 31,	2 },
		{ 33,	1 },
		{ 34,	12 },
		{ 36,	0 },
		{ 38,	0 },
		{ 39,	13 },
		{ 41,	0 },
		{ 43,	1 },
		{ 44,	14 },
		{ 46,	0 },
		{ 48,	1 },
		{ 49,	15 },
		{ 51,	35 },
		{ 53,	27 },
		{ 54,	38 }
	};
	private int							mCreateStageBorder;
	/// <summary>
	/// mCreateStageBorder, not this field, holds the stage number that is actually built and
	/// returned by GetCreateStageNo.
	/// </summary>
	private int							mCreateStage;

	/// <summary>
	/// Objects created this round, indexed like the SAVE_OBJECT_* keys that SaveGameObject writes
	/// and a continued game reads back.
	/// </summary>
	private MainObjectBase[]			mCreateObject;				// 生成オブジェクト一時保存用.

	private int							ONLINE_NEW_STAGE_PER;
	/// <summary>
	/// Stage numbers already drawn for online rounds; CheckExclusionStageNo rejects them so no
	/// layout repeats.
	/// </summary>
	private List<int>					mOnlineCreateStageNo = new List<int>();

	/// <summary>
	/// Retry budget for finding a free create slot; reset to 20000 for each object.
	/// </summary>
	private int							mDebug = 20000;

	/// <summary>
	/// Stages the online random draw must skip; checked by CheckExclusionStageNo.
	/// </summary>
	private	int[]						ONLINE_EXCLUSION_STAGE_NO =	// オンライン通信時に出さないステージ
	{
		3,	// ステージ3.
		4,	// ステージ4.
		5,	// ステージ5.
		10,	// ステージ10.
		11,	// ステージ11.
		13,	// ステージ13.
		14,	// ステージ14.
		15,	// ステージ15.
		20,	// ステージ20.
		24,	// ステージ24.
		26,	// ステージ26.
		29,	// ステージ29.
		38	// ステージ38.
	};

	private int[]						ONLINE_NEW_STAGE_NO =	// オンライン通信時に出す新規ステージ
	{
		17,	// ステージ17.
		30	// ステージ30.
	};

	// -----------------------------------------------------

	// オブジェクト生成(0=何もなし).
	public MainObjectBase CreateObject( int _typeNo, Vector3 _createPos, Quaternion _createRot, int _areaNo )
	{
		// Allocates the cache on first use, sized to the name list, so _typeNo must be a valid
		// index into mCreateObjPrefName.
		if( mCreateObjPref == null )
		{
			mCreateObjPref = new MainObjectBase[ mCreateObjPrefName.Length ];
		}

		if( mCreateObjPref[ _typeNo ] == null )
		{
			// Names containing "Pen_" load from the StageObject/RulerBattlePen/ subfolder, and all
			// other names load directly under StageObject/.
			mCreateObjPref[ _typeNo ] = ( Resources.Load( "StageObject/" + (mCreateObjPrefName[ _typeNo ].IndexOf( "Pen_" ) < 0 ? string.Empty : "RulerBattlePen/" ) + mCreateObjPrefName[ _typeNo ] ) as GameObject ).GetComponent< MainObjectBase >();
		}
		// The instance is parented to this manager so it moves with it, and it is tagged with its
		// type number so SaveGameObject can store it.
		mCreateObj = (MainObjectBase)Instantiate( mCreateObjPref[ _typeNo ], _createPos, _createRot );
		mCreateObj.transform.parent = this.transform;
		mCreateObj.SetObjectType( _typeNo );

		return mCreateObj;
	}

	// エリア追加数を取得.
	public int GetFieldAddNum( int _areaNo, int _stageNo )
	{
		// Caches the looked-up stage record in mNowStageData and returns its field add count.
		mNowStageData = mStageData.GetStageData( _areaNo, _stageNo );
		return mNowStageData.mFieldAddNum;
	}

	// エンドレスモード時臨時生成.
	public void CreateEndlessStage( int _areaNo, int _stageNo, bool _singleModeFlg, int _objNum = 0, int _playerNum = 2 , bool _nextBattle = false )
	{		
		// Builds a whole round: the stage number is resolved first, then the field size, stage,
		// erasers and enemy mass, and finally the objects, in that order because each step reads
		// values set by the one before it.
		if( Scene_Main.IsOnlineBattle() == true )
		{
			// ⑦名前表示.
			SingletonCustom< MainScreenManager >.Instance.ShowOnlineRoundCutIn( false );
		}

		mCreateNoteFlg = false;
		mCreatePenCaseFlg = false;
		mCreateDeskPadFlg = false;
		mPlayerNum = _playerNum;

		// Clears slot usage left over from the previous round.
		for( int i=0; i<mEndlessStageCreateFlg.Length; ++i )
		{
			mEndlessStageCreateFlg[ i ] = false;
		}

		if( _singleModeFlg == true )
		{
			// 生成オブジェクト数を決定.
			mCreateNum = MAX_CREATE_NUM;
			// Each lookup scans its table top-down and stops at the first threshold that is at
			// least the stage number; the field set before the scan remains if no row matches.
			for( int j=0; j<CREATE_NUM_BORDER.GetLength( 0 ); ++j )
			{
				if( _stageNo <= CREATE_NUM_BORDER[ j, 0 ] )
				{
					mCreateNum = CREATE_NUM_BORDER[ j, 1 ];
					break;
				}
			}
			// 生成オブジェクトタイプの種類を決定(100の位以上)
			mCreateTypeBorder = MAX_CREATE_TYPE;
			for( int j=0; j<CREATE_TYPE_BORDER.GetLength( 0 ); ++j )
			{
				if( _stageNo <= CREATE_TYPE_BORDER[ j, 0 ] )
				{
					mCreateTypeBorder = CREATE_TYPE_BORDER[ j, 1 ];
					break;
				}
			}
			// ターゲットの種類を決定(10の位以下)
			CalcManager.mCalcInt = _stageNo % LOOP_TARGET_NUM;
			mCreateTargetBorder = MAX_CREATE_TARGET;
			for( int j=0; j<CREATE_TARGET_BORDER.GetLength( 0 ); ++j )
			{
				if( CalcManager.mCalcInt <= CREATE_TARGET_BORDER[ j, 0 ] )
				{
					mCreateTargetBorder = CREATE_TARGET_BORDER[ j, 1 ];
					break;
				}
			}
			// ステージを決定.
			mCreateStageBorder = DEF_STAGE;
			for( int j=0; j<CREATE_STAGE_BORDER.GetLength( 0 ); ++j )
			{
				if( CalcManager.mCalcInt <= CREATE_STAGE_BORDER[ j, 0 ] )
				{
					mCreateStageBorder = CREATE_STAGE_BORDER[ j, 1 ];
					break;
				}
			}
		}
		else
		{
			// 生成オブジェクト数を決定.
			mCreateNum = _objNum;
			// Online battle: redraw from 0 to 38 until the stage is neither excluded nor already
			// used, then record it so later rounds skip it.
			if( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 1 )
			{
				do
				{
					mCreateStageBorder = Random.Range( 0, STAGE_OBJ_NUM );
				}
				while( CheckExclusionStageNo( mCreateStageBorder ) == true );
				mOnlineCreateStageNo.Add( mCreateStageBorder );
			}
			else
			{
				// Offline multiplayer uses the stage chosen on the selection screen.
				mCreateStageBorder = Scene_MultiStageSelect.GetSelectStageNo();
			}
		}

		// デバッグモード時の上書き設定.
		if( MainDebugManager.IsStageDebug() == true )
		{
			Debug.Log("デバッ");
			// The debug stage number replaces whatever was chosen, so field size, camera and
			// layout all follow it.
			mCreateStageBorder = MainDebugManager.GetStageNo();
		}

		// フィールドのサイズを選択.
		switch( mCreateStageBorder )
		{
		case 0:
		case 8:
		case 12:
		case 13:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 22:
		case 23:
		case 24:
		case 25:
		case 30:
		case 31:
		case 32:
		case 33:
		case 34:
			mFieldSizeType = 0;
			break;
		case 1:
		case 2:
		case 6:
		case 7:
		case 9:
		case 10:
		case 11:
		case 14:
		case 38:
			mFieldSizeType = 1;
			break;
		case 3:
		case 4:
		case 5:
			mFieldSizeType = 2;
			break;
		case 21:
			mFieldSizeType = 3;
			break;
		case 29:
			mFieldSizeType = 4;
			break;
		default:
			mFieldSizeType = 0;
			break;
		}
		// Width and length come from the size type, so both must be set before any create position
		// is computed.
		mFieldWidth = mFieldSizeManager.GetFieldWidth( mFieldSizeType );
		mFieldLength = mFieldSizeManager.GetFieldLength( mFieldSizeType );

		// ステージ生成.
		this.SetStage( mCreateStageBorder );

		// 消しゴム生成.
		mEraser = new MainObjectEraser[ mPlayerNum ];
		// Each pass picks a prefab and pose for player i, then creates either a standard or a
		// custom eraser and sets its mass.
		for( int i=0; i<mPlayerNum; ++i )
		{
			if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 )
			{
				if( i == 0 )
				{
					// A new game uses the current puck; a continued game restores the saved puck
					// and colour, falling back to puck 0 and colour 0 when the saved puck's normal
					// colour is not unlocked.
					if( PlayerPrefs.GetInt( "CONTINUE_FLG" ) == 0 )
					{
						CalcManager.mCalcInt = PuckStatusManager.GetUsePuckNo();
					}
					else
					{
						PuckStatusManager.SetUsePuckNo( PlayerPrefs.GetInt( "SAVE_ERASER_TYPE", 0 ) );
						PuckStatusManager.SetUseEraserColor( PlayerPrefs.GetInt( "SAVE_ERASER_COLOR_TYPE", 0 ) );
						if( GameSaveData.IsEraserUnlock( PuckStatusManager.GetUsePuckNo(), GameSaveData.ERASER_COLOR_TYPE.NORMAL ) == false )
						{
							PuckStatusManager.SetUsePuckNo( 0 );
							PuckStatusManager.SetUseEraserColor( 0 );
						}
					}

					if( PuckStatusManager.GetUseEraserColor() == 0 )
					{
						mCreateEraserPref = SingletonCustom< GlobalEraserManager >.Instance.GetEraser( PuckStatusManager.GetUsePuckNo() );
					}
					else
					{
						mCreateEraserPref = SingletonCustom< GlobalEraserManager >.Instance.GetEraser( PuckStatusManager.GetUsePuckNo() , true );
					}
					// The player's prefab is recoloured with the selected colour before it is
					// instantiated.
					mCreateEraserPref.ChangeEraserColor( true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetUseEraserColor(), 1 );
				}
				else if( i == 1 )
				{
					// The enemy eraser is the one chosen by the target table.
					mCreateEraserPref = SingletonCustom< GlobalEraserManager >.Instance.GetEraser( mCreateTargetBorder );
				}
				// If the stage has no single-mode anchor for this index, the scratch pose left by
				// the previous pass is used unchanged.
				if( mStageObject.ThereIsCreateAnchorSingleMode( i ) == true )
				{
					CalcManager.mCalcVector3 = mStageObject.GetCreateEraserTransform( mPlayerNum, i, true ).position;
					CalcManager.mCalcQuaternion = mStageObject.GetCreateEraserTransform( mPlayerNum, i, true ).rotation;
				}
				if( i == 0 )
				{
					// Only the player's start is jittered, by up to 0.7 either way along x.
					CalcManager.mCalcVector3 += new Vector3( Random.Range( -0.7f, 0.7f ), 0.0f, 0.0f );
				}
			}
			else
			{
				mCreateEraserPref = SingletonCustom< GlobalEraserManager >.Instance.GetEraser( PuckStatusManager.GetMultiUseEraserNo( i ) );
				if( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 1 )
				{
					// In online play a colour type of 1 for either side switches that side to the
					// alternative eraser model.
					if( ( ( (int)PuckStatusManager.GetOnlineUseEraserColor( true ) == 1 ) && ( i == 0 ) ) || ( ( (int)PuckStatusManager.GetOnlineUseEraserColor( false ) == 1 ) && ( i == 1 ) ) )
					{
						mCreateEraserPref = SingletonCustom< GlobalEraserManager >.Instance.GetEraser( PuckStatusManager.GetMultiUseEraserNo( i ), true );
					}

					if( i == 0 )
					{
						mCreateEraserPref.ChangeEraserColor( true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor( true ), 1 );
					}
					else if( i == 1 )
					{
						mCreateEraserPref.ChangeEraserColor( true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor( false ), 1 );
					}
				}

				CalcManager.mCalcVector3 = mStageObject.GetCreateEraserTransform( mPlayerNum, i, false ).position;
				CalcManager.mCalcQuaternion = mStageObject.GetCreateEraserTransform( mPlayerNum, i, false ).rotation;
			}
			// Standard prefab when the eraser number is below ERASER_FIRST_NO, or for the
			// single-mode enemy; otherwise a custom eraser is assembled from stored data.
			if( ( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) && ( PuckStatusManager.GetUsePuckNo() < CustomDataManager.ERASER_FIRST_NO ) ) ||
				( ( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) && ( i == 1 ) ) || ( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 0 ) && ( PuckStatusManager.GetMultiUseEraserNo( i ) < CustomDataManager.ERASER_FIRST_NO ) ) ) )
			{
				mEraser[ i ] = (MainObjectEraser)Instantiate( mCreateEraserPref, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion );
			}
			else
			{
				int eraserNo = 0;
				if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 )
				{
					eraserNo = PuckStatusManager.GetUsePuckNo();
				}
				else if( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 0 )
				{
					eraserNo = PuckStatusManager.GetMultiUseEraserNo( i );
				}
				else
				{
					eraserNo = PuckStatusManager.GetMultiUseEraserNo( i );
				}

				string customEraserData;
				// Locally stored custom data is used, or the saved continue data when resuming
				// single mode; online, player 1 uses the rival's custom data.
				if( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 0 )
				{
					customEraserData = CustomDataManager.GetCustomEraserData( eraserNo );

					if( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) && ( PlayerPrefs.GetInt( "CONTINUE_FLG" ) == 1 ) )
					{
						customEraserData = CustomDataManager.GetContinueCustomEraserData();
					}
				}
				else
				{
					if( i == 0 )
					{
						customEraserData = CustomDataManager.GetCustomEraserData( eraserNo );
					}
					else
					{
						customEraserData = PuckStatusManager.GetOnlineRivalCustomData();
					}
				}
				mEraser[ i ] = SingletonCustom< GlobalEraserManager >.Instance.CreateCustomEraser( CustomDataManager.ConvertCustomEraserData( customEraserData ), CalcManager.mCalcVector3, CalcManager.mCalcQuaternion, true, true );
			}
			mEraser[ i ].transform.parent = this.transform;
			if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 )
			{
				// In single mode every eraser starts with the player's puck mass; the enemy's mass
				// is replaced further down.
				mEraser[ i ].rigidbody.mass = PuckStatusManager.GetPuckStatus( PuckStatusManager.GetUsePuckNo() ).mMass;
			}
			if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 0 )
			{
				mEraser[ i ].rigidbody.mass = PuckStatusManager.GetPuckStatus( PuckStatusManager.GetMultiUseEraserNo( i ) ).mMass;
				if( ( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 1 ) && ( i != 0 ) )
				{
					// In online play, non-host erasers get their mass scaled by the eraser
					// manager's correction factor.
					mEraser[ i ].rigidbody.mass *= SingletonCustom< MainEraserManager >.Instance.GetMassCorrection();
				}
			}
		}
		SingletonCustom< MainEraserManager >.Instance.SetPlayerNum( mPlayerNum );
		SingletonCustom< MainEraserManager >.Instance.SetEraser( mEraser );
		// The stock is initialised only for a new battle, so it carries over when _nextBattle is
		// true.
		if( _nextBattle == false )
		{
			SingletonCustom< MainEraserManager >.Instance.InitStockEraser();
		}
// Enemy mass rises with the endless score in tiers of 55 points: score 120 gives 120 / 55 + 1 = 3,
// adding 20% of base; tier 1 adds nothing and tier 4 and above stay at +20%.
if( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) && ( GameSaveData.IsRound1Mode() == false ) )
{
	int nowScore = 0;
	nowScore = GameSaveData.LoadEndlessNowData();
	CalcManager.mCalcInt = nowScore / LOOP_TARGET_NUM + 1;

	if( CalcManager.mCalcInt <= 3 )
	{
		CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass * ( ( CalcManager.mCalcInt - 1 ) * 0.1f );
	}
	else
	{
		CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass * 0.2f;
	}
	// The enemy's base mass comes from its own eraser number, not the player's.
	mEraser[ 1 ].rigidbody.mass = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass + CalcManager.mCalcFloat;

}
else if( ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) && ( GameSaveData.IsRound1Mode() == true ) )
{
	int nowScore = 0;
	nowScore = GameSaveData.GetRound1NowScore();
	// Jalnerel uses larger steps. Tiers 1 to 3 add 0%, 20% and 40%, and tier 4 and above add 160%,
	// so the enemy gets base mass × 2.6.
	CalcManager.mCalcInt = nowScore / LOOP_TARGET_NUM + 1;

	if( CalcManager.mCalcInt <= 3 )
	{
		CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass * ( ( CalcManager.mCalcInt - 1 ) * 0.2f );
	}
	else
	{
		CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass * 1.6f;
	}
	mEraser[ 1 ].rigidbody.mass = PuckStatusManager.GetPuckStatus( GetEnemyEraserNo() ).mMass + CalcManager.mCalcFloat;
}
		// オブジェクト生成計算.
		mCreateObject = new MainObjectBase[ mCreateNum ];
		// One slot from 3 or 4 (the z = 0.75 row) is marked used without an object, so it stays
		// empty this round.
		mEndlessStageCreatePosNo = Random.Range( 3, mEndlessStageCreatePos.Length );
		mEndlessStageCreateFlg[ mEndlessStageCreatePosNo ] = true;
		do
		{
			// The type-0 object then takes a random free slot from the remaining four.
			mEndlessStageCreatePosNo = Random.Range( 0, mEndlessStageCreatePos.Length );
		}
		while( mEndlessStageCreateFlg[ mEndlessStageCreatePosNo ] == true );
		mEndlessStageCreateFlg[ mEndlessStageCreatePosNo ] = true;
		CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos( mFieldSizeType, LEFT_ANCHOR ) + ( mFieldWidth * mEndlessStageCreatePos[ mEndlessStageCreatePosNo ].x );
		CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos( mFieldSizeType, FRONT_ANCHOR ) + ( mFieldLength * mEndlessStageCreatePos[ mEndlessStageCreatePosNo ].z );
		// The height is this manager's y plus the fixed offset, so objects drop in from above the
		// desk.
		CalcManager.mCalcVector3.y = this.transform.position.y + OBJ_CREATE_OFFSET;
		CalcManager.mCalcQuaternion.eulerAngles = new Vector3( 0.0f, Random.Range( 0.0f, 360.0f ), 0.0f );
		mCreateObj = this.CreateObject( 0, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion, _areaNo );
		if( ( PlayerPrefs.GetInt( "CONTINUE_FLG" ) == 1 ) && ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) )
		{
			// On a continued single-mode game, saved local pose and velocities overwrite the
			// random placement.
			mCreateObj.gameObject.transform.localPosition = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_POSITION" + 0 );
			mCreateObj.gameObject.transform.localEulerAngles = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_ROTATION" + 0 );
			mCreateObj.gameObject.rigidbody.velocity = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_VELOCITY" + 0 );
			mCreateObj.gameObject.rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_ANGULARVELOCITY" + 0 );
		}
		mCreateObject[ 0 ] = mCreateObj;
		mCreateObject[ 0 ].SetObjectType( 0 );
		// Each later object takes a free slot; with five slots and one reserved, at most four
		// objects fit.
		for( int i=1; i<mCreateNum; ++i )
		{
			mDebug = 20000;
			while( true )
			{
				mEndlessStageCreatePosNo = Random.Range( 0, mEndlessStageCreatePos.Length );
				if( mEndlessStageCreateFlg[ mEndlessStageCreatePosNo ] == false )
				{
					break;
				}
				mDebug--;
				// When no free slot is found within the budget, the method logs and returns,
				// leaving later entries of mCreateObject unset.
				if( mDebug <= 0 )
				{
					Debug.Log( "Endless Loop" );
					return;
				}
			}
			mEndlessStageCreateFlg[ mEndlessStageCreatePosNo ] = true;
			CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos( mFieldSizeType, LEFT_ANCHOR ) + ( mFieldWidth * mEndlessStageCreatePos[ mEndlessStageCreatePosNo ].x );
			CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos( mFieldSizeType, FRONT_ANCHOR ) + ( mFieldLength * mEndlessStageCreatePos[ mEndlessStageCreatePosNo ].z );
			CalcManager.mCalcVector3.y = this.transform.position.y + OBJ_CREATE_OFFSET;
			while( true )
			{
				// Single mode limits types to the stage's unlocked range; other modes draw from
				// all types 0 to 33.
				if( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 )
				{
					mCreateType = Random.Range( 0, mCreateTypeBorder + 1 );
				}
				else
				{
					mCreateType = Random.Range( 0, MAX_CREATE_TYPE + 1 );
				}
				if( mCreateType == (int)MainObjectBase.ENDLESS_OBJECT_TYPE.NOTE )
				{
					// A large type is accepted only if none of the three has been made yet;
					// otherwise the draw repeats.
					if( ( mCreateNoteFlg == false ) && ( mCreatePenCaseFlg == false ) && ( mCreateDeskPadFlg == false ) )
					{
						mCreateNoteFlg = true;
						break;
					}
				}
				else if( mCreateType == (int)MainObjectBase.ENDLESS_OBJECT_TYPE.PENCASE )
				{
					if( ( mCreateNoteFlg == false ) && ( mCreatePenCaseFlg == false ) && ( mCreateDeskPadFlg == false ) )
					{
						mCreatePenCaseFlg = true;
						break;
					}
				}
				else if( mCreateType == (int)MainObjectBase.ENDLESS_OBJECT_TYPE.DESKPAD )
				{
					if( ( mCreateNoteFlg == false ) && ( mCreatePenCaseFlg == false ) && ( mCreateDeskPadFlg == false ) )
					{
						mCreateDeskPadFlg = true;
						break;
					}
				}
				else
				{
					break;
				}
			}
			if( ( PlayerPrefs.GetInt( "CONTINUE_FLG" ) == 1 ) && ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) )
			{
				// On continue, the saved type replaces the random draw, while the random slot is
				// still consumed.
				mCreateType = PlayerPrefs.GetInt( "SAVE_OBJECT_TYPE" + i );
			}
			CalcManager.mCalcQuaternion.eulerAngles = new Vector3( 0.0f, Random.Range( 0.0f, 360.0f ), 0.0f );
			mCreateObj = this.CreateObject( mCreateType, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion, _areaNo );
			if( ( PlayerPrefs.GetInt( "CONTINUE_FLG" ) == 1 ) && ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 ) )
			{
				mCreateObj.gameObject.transform.localPosition = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_POSITION" + i );
				mCreateObj.gameObject.transform.localEulerAngles = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_ROTATION" + i );
				mCreateObj.gameObject.rigidbody.velocity = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_VELOCITY" + i );
				mCreateObj.gameObject.rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3( "SAVE_OBJECT_ANGULARVELOCITY" + i );
			}
			mCreateObject[ i ] = mCreateObj;
			mCreateObject[ i ].SetObjectType( mCreateType );
		}
	}

	// 全オブジェクト削除.
	public void AllDeleteObject( bool _includeEraser = true )
	{
		// Needs a prior CreateEndlessStage so mCreateObject exists; empty or already destroyed
		// entries are skipped.
		Debug.Log( "AllDeleteObject" );

		for( int i=0; i<mCreateObject.Length; ++i )
		{
			if( mCreateObject[ i ] )
			{
				mCreateObject[ i ].ObjectDestroy();
			}
		}
		// Erasers are kept when _includeEraser is false, so they can outlive the objects.
		if( _includeEraser == true )
		{
			for( int i=0; i<mPlayerNum; ++i )
			{
				DestroyObject( mEraser[ i ].gameObject );
			}
		}
	}

	// ステージ生成.
	private void SetStage( int _stageNo )
	{
		// Only one stage instance is kept; the previous one is destroyed before the next is
		// loaded.
		if( mStageObject != null )
		{
			Destroy( mStageObject.gameObject );
		}

		// Loads the prefab "Stage/StageObj/Stage_" followed by the number, at this manager's
		// position.
		mStageObject = ( Instantiate( (GameObject)Resources.Load( "Stage/StageObj/Stage_" + _stageNo ), this.transform.position, Quaternion.identity ) as GameObject ).GetComponent< Main_Stage >();
		mStageObject.transform.parent = this.transform;
// The camera position depends on the stage number, so this must run for every stage change.
mStageCamera.transform.localPosition = CAMERA_POS[ _stageNo ];
// Online battles use desk material 1 and all other modes use material 0.
if( PlayerPrefs.GetInt( "DEFINE_BATTLE" ) != 1 )
{
	mStageObject.ChangeDeskMaterial( mDeskMaterial[ 0 ] );
}
else
{
	mStageObject.ChangeDeskMaterial( mDeskMaterial[ 1 ] );
}
	}

	// ステージのカメラ情報を取得.
	public Camera GetStageCamera()
	{
		return mStageCamera;
	}

	// 敵の消しゴムNoを取得.
	public int GetEnemyEraserNo()
	{
		// Valid after a single-mode CreateEndlessStage; in other modes it keeps whatever value was
		// last set.
		return mCreateTargetBorder;
	}

	// 消しゴム生成位置(四隅)を取得.
	public Transform GetEraserCreateAnchor( int _no )
	{
		// Uses the multiplayer anchor set, whatever the mode.
		return mStageObject.GetCreateEraserTransform( mPlayerNum, _no, false );
	}

	// ゲームオブジェクト情報を端末内に記録.
	public void SaveGameObject()
	{
		// Each value is stored under a key ending in the player or object index, the same indices
		// CreateEndlessStage reads back when resuming.
		for( int i=0; i<mPlayerNum; ++i )
		{
			PlayerPrefsCustom.SetVector3( "SAVE_ERASER_POSITION" + i, mEraser[ i ].transform.localPosition );
			PlayerPrefsCustom.SetVector3( "SAVE_ERASER_ROTATION" + i, mEraser[ i ].transform.localEulerAngles );
			PlayerPrefsCustom.SetVector3( "SAVE_ERASER_VELOCITY" + i, mEraser[ i ].rigidbody.velocity );
			PlayerPrefsCustom.SetVector3( "SAVE_ERASER_ANGULARVELOCITY" + i, mEraser[ i ].rigidbody.angularVelocity );
			// The eraser's state is stored as the name of its current state method.
			PlayerPrefs.SetString( "SAVE_ERASER_STATE" + i, mEraser[ i ].GetStateMethod().Method.Name );
		}
		for( int i=0; i<mCreateObject.Length; ++i )
		{
			PlayerPrefsCustom.SetVector3( "SAVE_OBJECT_POSITION" + i, mCreateObject[ i ].transform.localPosition );
			PlayerPrefsCustom.SetVector3( "SAVE_OBJECT_ROTATION" + i, mCreateObject[ i ].transform.localEulerAngles );
			PlayerPrefsCustom.SetVector3( "SAVE_OBJECT_VELOCITY" + i, mCreateObject[ i ].rigidbody.velocity );
			PlayerPrefsCustom.SetVector3( "SAVE_OBJECT_ANGULARVELOCITY" + i, mCreateObject[ i ].rigidbody.angularVelocity );
			PlayerPrefs.SetInt( "SAVE_OBJECT_TYPE" + i, mCreateObject[ i ].GetObjectType() );
			Debug.Log( "mCreateObj " + i + " : " + mCreateObject[ i ].GetObjectType() );
			Debug.Log( "Save mCreateObj " + i + " : " + PlayerPrefs.GetInt( "SAVE_OBJECT_TYPE" + i ) );
		}
		PlayerPrefs.SetInt( "SAVE_ERASER_TYPE", PuckStatusManager.GetUsePuckNo() );
		// The object count is saved alongside the per-index keys.
		PlayerPrefs.SetInt( "SAVE_OBJECT_NUM", mCreateObject.Length );
		PlayerPrefs.SetInt( "SAVE_ERASER_COLOR_TYPE", PuckStatusManager.GetUseEraserColor() );
		PlayerPrefs.Save();
	}

	// ギズモ描画(消しゴム生成位置確認用).
	void OnDrawGizmos()
	{
		// Draws the five candidate create slots in blue, after a field width has been set.
		if( mFieldWidth != 0.0f )
		{
			for( int i=0; i<mEndlessStageCreatePos.Length; ++i )
			{
				CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos( mFieldSizeType, LEFT_ANCHOR ) + ( mFieldWidth * mEndlessStageCreatePos[ i ].x );
				CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos( mFieldSizeType, FRONT_ANCHOR ) + ( mFieldLength * mEndlessStageCreatePos[ i ].z );
				CalcManager.mCalcVector3.y = this.transform.position.y + OBJ_CREATE_OFFSET;
				Gizmos.color = Color.blue;
				Gizmos.DrawWireSphere( CalcManager.mCalcVector3, 0.2f );
			}
		}
	}

	// 生成したステージのNoを取得.
	public int GetCreateStageNo()
	{
		// Returns the stage that was actually built, including debug and online choices.
		return mCreateStageBorder;
	}

	// 指定したステージがオンライン時に出すステージとして除外されている場合はtrueを返す.
	private bool CheckExclusionStageNo( int _no )
	{
		// Returns true for a stage on the fixed online exclusion list or already drawn this
		// session, so the caller redraws.
		for( int i=0; i<ONLINE_EXCLUSION_STAGE_NO.Length; ++i )
		{
			if( _no == ONLINE_EXCLUSION_STAGE_NO[ i ] )
			{
				return true; // 除外ステージ.
			}
		}
		for( int i=0; i<mOnlineCreateStageNo.Count; ++i )
		{
			if( _no == mOnlineCreateStageNo[ i ] )
			{
				return true; // 除外ステージ.
			}
		}
		return false;
	}
}
