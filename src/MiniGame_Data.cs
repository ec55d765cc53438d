/*
 * Keeps static setup tables for the mini games: a table of PuckStatus rows, and for each stage a
 * stock count, the eraser kind to use, the camera height, goal text in Japanese and English, and a
 * clear-type code. Private enums give names to indexes into CAMERA_Y_POS_TABLE and to the integer
 * codes stored in each MiniGameData. Camera heights from that table are copied into mMiniGameData
 * when the class is first initialised. Both tables are zero-based while their row comments count
 * from 1, so row //05 of mMiniGameData, the strike stage, sits at index 4. All state is static, so
 * callers read the arrays or GetPuckStatusMiniGame without needing an instance.
 */
using UnityEngine;

public class MiniGame_Data : MonoBehaviour
{
	/// <summary>
	/// A static readonly int rather than a const, so code in other assemblies reads the value 6 at
	/// run time instead of having it compiled in.
	/// </summary>
	public static readonly int MINIGAME_ONESET_NUM = 6;

	/// <summary>
	/// カメラ高さリスト
	/// </summary>
	private	static readonly float[] CAMERA_Y_POS_TABLE =
													{
														-3.9f,														// 机１
														-2.4f,														// 机２
														-3.3f,														// 机１追加分
														-1.9f,														// 机２追加分
													};

	/// <summary>
	/// Each member's integer value is its position, and it is used as an index into
	/// CAMERA_Y_POS_TABLE: DESK_ONE (0) gives -3.9, DESK_TWO (1) gives -2.4, DESK_ONE_PLUS (2)
	/// gives -3.3 and DESK_TWO_PLUS (3) gives -1.9. Reordering the members or the table entries
	/// changes the height of every stage that uses them. Static field initialisers run in text
	/// order, so CAMERA_Y_POS_TABLE must stay above mMiniGameData; otherwise the lookups would hit
	/// a null array while the type initialises.
	/// </summary>
	private enum CAMERA_Y_POS_TYPE
	{
		DESK_ONE,
		DESK_TWO,
		DESK_ONE_PLUS,
		DESK_TWO_PLUS,
	}

	/// <summary>
	/// クリアタイプ
	/// </summary>
	private enum CLEAR_TYPE_TABLE
	{
		/// <summary>
		/// These values are cast to int and stored in MiniGameData.mClearType, so each code is the
		/// member's position: OTHER is 0, and GET_POINT is 6, as stored for stage //36. Inserting
		/// or reordering members shifts the codes of every later member, and with them what each
		/// stage stores.
		/// </summary>
		OTHER,
		HOMERUN_ERASER,
		TARGET_IN,
		TARGET_DESTROY,
		TARGET_FALL,
		TARGET_FALL_OUT,
		GET_POINT,
		TARGET_ROT,
		ALL_DELETE,
	}

	/// <summary>
	/// 使用する消しゴムの種類
	/// </summary>
	private enum ERASER_TYPE
	{
		/// <summary>
		/// These values are cast to int into MiniGameData.mUseEraserNo, so each kind's code is its
		/// position, from HOMERUN_ERASER at 0 to FROG at 14. Stage //04 stores CAKE as 7 and stage
		/// //30 stores FROG as 14. Adding a kind anywhere but the end shifts the stored numbers.
		/// </summary>
		HOMERUN_ERASER,
		NORMAL,
		LEMON,
		DONUT,
		SOCCER_BALL,
		HAMMER,
		CAR,
		CAKE,
		GOLF_BALL,
		RUGBY_BALL,
		DUCK,
		MACARON,
		LEMON_SKEWER,
		BASKET,
		FROG,
	}

	/// <summary>
	/// パックステータス.
	/// </summary>
	private static PuckStatus[]
		mPuckStatusMiniGame = new PuckStatus[] { 
									// 移動力 摩擦力 回転力 追加移動力ペア(儀式AR用) 弾反発力 抗力 吸着 (0.01f)
		new PuckStatus(150.0f, 0.1f, 50.0f, 1, 0, 150.0f, true,0) ,							//1  消しゴム敷き詰め		* 毎日

		new PuckStatus(150.0f, 0.1f, 50.0f, 1, 0, 150.0f, true,0) ,							//2  シュート

		new PuckStatus(120.0f, 0.1f, 20.0f, 1, 17, 70.0f, false,0) ,						//3  机移動大

		new PuckStatus(150.0f, 0.1f, 50.0f, 1, 0, 150.0f, true,0) ,							//4  サッカーゴール

		new PuckStatus(150.0f, 0.1f, 40.0f, 1, 7, 140.0f, true,0) ,							//5  ダーツ							* 毎日

		new PuckStatus(150.0f, 0.1f, 50.0f, 1, 1, 150.0f, true,0) ,							//6  10pinボウリング				* 毎日　

		new PuckStatus(130.0f, 0.1f, 30.0f, 1, 6, 100.0f, false,0) ,						//7  木馬					* 毎日

		new PuckStatus(200.0f ,0.09f, 50.0f, 1, 0, 150.0f, true,0) ,						//8  机移動中*2				

		new PuckStatus(200.0f ,0.09f, 50.0f, 1, 0, 150.0f, true,0) ,						//9  猛スピード					

		new PuckStatus(130.0f, 0.2f, 25.0f, 1, 39, 90.0f, true,0) ,							//10 机移動小

		new PuckStatus(120.0f, 0.25f, 20.0f, 1, 18, 80.0f, true,0) ,						//11 木馬消し		* 毎日　木の棒とずらす

		new PuckStatus(100.0f, 0.2f, 40.0f, 1, 25, 90.0f, true ,0) ,						//12 ドミノ		

		new PuckStatus(110.0f, 0.3f, 25.0f, 1, 30, 90.0f, true ,0) ,						//13 木

		new PuckStatus(140.0f, 0.2f, 40.0f, 1, 38, 90.0f, true ,0) ,						//14 机移動小
	};

	/// <summary>
	/// Returns the row straight from the shared 14-row array with no range check. _no must be 0 to
	/// 13, where 0 is the row commented //1, and any other value throws IndexOutOfRangeException.
	/// </summary>
	public static PuckStatus GetPuckStatusMiniGame(int _no = -1) { return mPuckStatusMiniGame[_no]; }

	/// <summary>
	/// ミニゲームデータ構造体
	/// </summary>
	public struct MiniGameData
	{
		// めんどいからプロパティとかやめ
		public int mStockNum;							// 完了条件の消しゴム選択回数
		/// <summary>
		/// Holds an ERASER_TYPE value as an int, for example 1 for NORMAL or 4 for SOCCER_BALL.
		/// </summary>
		public int mUseEraserNo;						// 使用する消しゴム
		/// <summary>
		/// An absolute Y height. The table sets it in one of three ways: straight from
		/// CAMERA_Y_POS_TABLE; from a table entry plus an offset, as in stage //23 (DESK_ONE -3.9 +
		/// 0.5 = -3.4) and stage //29 (DESK_TWO_PLUS -1.9 + 0.45 = -1.45); or as a literal, such as
		/// -3.65 for stage //16 or 0.0 for stage //01.
		/// </summary>
		public float mCameraPos;						// カメラのY座標の高さ
		/// <summary>
		/// May contain System.Environment.NewLine between phrases, so the exact line-break
		/// characters depend on the platform the game runs on. mExplanationEN has its own break
		/// points and does not match this text line for line; stage //28 has three Japanese lines
		/// and five English ones.
		/// </summary>
		public string mExplanationJPN;					// クリア条件　日本語
		public string mExplanationEN;					// クリア条件　英語
		/// <summary>
		/// Holds a CLEAR_TYPE_TABLE value as an int; 22 of the 36 stages store OTHER (0).
		/// </summary>
		public int mClearType;							// クリアタイプ

		// コンストラクタ
		public MiniGameData(int _stockNum, int _useEraserNo, float _cameraPos, string _explanationJpn, string _explanationEn, int _clearType)
		{
			// Copies the six arguments into the fields in order with no checks, so whoever builds
			// the table must keep eraser numbers, clear codes and camera heights in range.
			mStockNum		= _stockNum;
			mUseEraserNo	= _useEraserNo;
			mCameraPos		= _cameraPos;
			mExplanationJPN = _explanationJpn;
			mExplanationEN	= _explanationEn;
			mClearType		= _clearType;
		}
	}

	// 各クリアタイプのミニゲームデータ
	public static MiniGameData[] mMiniGameData = new MiniGameData[] {
		new MiniGameData(1, (int)ERASER_TYPE.HOMERUN_ERASER, 0.0f													,"えんぴつを倒せ!"		, "Knock over a pencil!"																						,(int)CLEAR_TYPE_TABLE.HOMERUN_ERASER	),	//01
		new MiniGameData(1, (int)ERASER_TYPE.SOCCER_BALL,	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"サッカーボールを"+System.Environment.NewLine+"ゴールに入れろ!"	, "Put a soccer ball"+System.Environment.NewLine+"in a goal!"																	,(int)CLEAR_TYPE_TABLE.OTHER			),	//02
		new MiniGameData(3, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE_PLUS],"えんぴつを"+System.Environment.NewLine+"すべて倒せ!"			, "Knock over all"+System.Environment.NewLine+"the pencil!"																	,(int)CLEAR_TYPE_TABLE.TARGET_FALL		),	//03
		new MiniGameData(1, (int)ERASER_TYPE.CAKE,			 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"ホールケーキを"+System.Environment.NewLine+"完成させろ!"		, "Complete a"+System.Environment.NewLine+"hall cake!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//04
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]	,"ストライクを"+System.Environment.NewLine+"決めろ!"				, "Achieve a strike!"																							,(int)CLEAR_TYPE_TABLE.TARGET_FALL		),	//05
		new MiniGameData(8, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"レモンをすべて"+System.Environment.NewLine+"落とせ!"			, "Drop all the lemons!"																						,(int)CLEAR_TYPE_TABLE.TARGET_DESTROY	),	//06
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 -3.0f													,"ケーキを落とせ!"				, "Drop a cake!"																								,(int)CLEAR_TYPE_TABLE.TARGET_FALL		),	//07
		new MiniGameData(1, (int)ERASER_TYPE.LEMON,			 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"向こう側まで"+System.Environment.NewLine+"渡りきれ!"				, "Pass to the"+System.Environment.NewLine+"other side!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//08
		new MiniGameData(1, (int)ERASER_TYPE.SOCCER_BALL,	 -1.5f													,"向こう側まで"+System.Environment.NewLine+"渡りきれ!"				, "Pass to the"+System.Environment.NewLine+"other side!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//09
		new MiniGameData(5, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]	,"赤い消しゴムまで"+System.Environment.NewLine+"渡りきれ!"		, "Pass to a red eraser!"																						,(int)CLEAR_TYPE_TABLE.OTHER			),	//10
		new MiniGameData(1, (int)ERASER_TYPE.CAR,			 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"縦列駐車を"+System.Environment.NewLine+"ぶつからずに"+System.Environment.NewLine+"成功させろ!", "Succeed without"+System.Environment.NewLine+"clashing with"+System.Environment.NewLine+"each other by"+System.Environment.NewLine+"parallel parking!",(int)CLEAR_TYPE_TABLE.OTHER			),	//11
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"向こう側まで"+System.Environment.NewLine+"渡りきれ!"				, "Pass to the"+System.Environment.NewLine+"other side!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//12
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"スティックのりを"+System.Environment.NewLine+"すべて倒せ!"	, "Defeat all"+System.Environment.NewLine+"the stick paste!"																	,(int)CLEAR_TYPE_TABLE.TARGET_FALL		),	//13
		new MiniGameData(1, (int)ERASER_TYPE.HAMMER,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"三角定規の上で"+System.Environment.NewLine+"止まれ!"			, "Stop on "+System.Environment.NewLine+"a triangle!"																			,(int)CLEAR_TYPE_TABLE.OTHER			),	//14
		new MiniGameData(5, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE_PLUS],"ふでばこを"+System.Environment.NewLine+"守りきれ!"				, "Hold a pencil case!"																						,(int)CLEAR_TYPE_TABLE.TARGET_FALL_OUT	),	//15
		new MiniGameData(7, (int)ERASER_TYPE.SOCCER_BALL,	 -3.65f													,"迷路を脱出しろ!"				, "Escape in a maze!"																							,(int)CLEAR_TYPE_TABLE.OTHER			),	//16
		new MiniGameData(4, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"ラグビーボールを"+System.Environment.NewLine+"すべて落とせ!"	, "Fail all "+System.Environment.NewLine+"the rugby balls!"																	,(int)CLEAR_TYPE_TABLE.TARGET_DESTROY	),	//17
		new MiniGameData(2, (int)ERASER_TYPE.NORMAL,		 -0.5f													,"三角定規の上で"+System.Environment.NewLine+"止まれ!"			, "Stop on"+System.Environment.NewLine+"a triangle!"																			,(int)CLEAR_TYPE_TABLE.OTHER			),	//18
		new MiniGameData(1, (int)ERASER_TYPE.RUGBY_BALL,	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]	,"ラグビーボールを"+System.Environment.NewLine+"ゴールに入れろ!"	, "Put a rugby ball"+System.Environment.NewLine+"in a goal!"																	,(int)CLEAR_TYPE_TABLE.OTHER			),	//19
		new MiniGameData(1, (int)ERASER_TYPE.MACARON,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"マカロンを"+System.Environment.NewLine+"円の中で止めろ!"		, "Stop a macaroon"+System.Environment.NewLine+"in Japanese yen!"																,(int)CLEAR_TYPE_TABLE.OTHER			),	//20
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"イカダに乗り込め!"			, "Get in a raft!"																								,(int)CLEAR_TYPE_TABLE.OTHER			),	//21
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]	,"サッカーボールを"+System.Environment.NewLine+"向こう側まで"+System.Environment.NewLine+"飛ばせ!", "Fly a soccer ball"+System.Environment.NewLine+"to the other side!"																,(int)CLEAR_TYPE_TABLE.OTHER			),	//22
		new MiniGameData(2, (int)ERASER_TYPE.DUCK,		 	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]+0.5f,"車にぶつからずに"+System.Environment.NewLine+"仲間のもとに行け!"	 , "Go to the friend"+System.Environment.NewLine+"without hitting the car!"													,(int)CLEAR_TYPE_TABLE.OTHER			),	//23
		new MiniGameData(3, (int)ERASER_TYPE.DONUT,			 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"すべてのえんぴつに"+System.Environment.NewLine+"入れろ!"	, "Put it in"+System.Environment.NewLine+"all pencils!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//24
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"サイコロで"+System.Environment.NewLine+"６をだせ!"				, "Make 6 with the dice!"																						,(int)CLEAR_TYPE_TABLE.TARGET_ROT		),	//25
		new MiniGameData(1, (int)ERASER_TYPE.LEMON_SKEWER,	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"向こう側に行け!"				, "Go to the other side!"																						,(int)CLEAR_TYPE_TABLE.OTHER			),	//26
		new MiniGameData(5, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"赤い消しゴムまで"+System.Environment.NewLine+"たどり着け!"		, "Arrive to"+System.Environment.NewLine+"a red eraser!"																		,(int)CLEAR_TYPE_TABLE.OTHER			),	//27
		new MiniGameData(4, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]	,"青→赤→緑の順に"+System.Environment.NewLine+"ゲートをくぐり"+System.Environment.NewLine+"スティックのりを倒せ!","You pass through"+System.Environment.NewLine+"the gate in order"+System.Environment.NewLine+"of blue→red→green,"+System.Environment.NewLine+"and knock over "+System.Environment.NewLine+"stick paste!",(int)CLEAR_TYPE_TABLE.OTHER),//28
		new MiniGameData(1, (int)ERASER_TYPE.SOCCER_BALL,	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS]+0.45f,"曲面の道を進んで"+System.Environment.NewLine+"かごに入れろ!", "Put the way of"+System.Environment.NewLine+"the curved surface"+System.Environment.NewLine+"in a progress basket!",(int)CLEAR_TYPE_TABLE.ALL_DELETE		),	//29
		new MiniGameData(2, (int)ERASER_TYPE.FROG,			 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"赤い消しゴムまで"+System.Environment.NewLine+"渡りきれ!"		, "Pass to a red eraser!"																						,(int)CLEAR_TYPE_TABLE.OTHER			),	//30
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,	 	 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]		,"ドミノを"+System.Environment.NewLine+"成功させろ!"				, "Let domino succeed!"																						,(int)CLEAR_TYPE_TABLE.TARGET_DESTROY	),	//31
		new MiniGameData(1, (int)ERASER_TYPE.GOLF_BALL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE]		,"頂上で止まれ!"				, "Stop on top!"																								,(int)CLEAR_TYPE_TABLE.OTHER			),	//32
		new MiniGameData(1, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]		,"サッカーボールを"+System.Environment.NewLine+"ゴールに入れろ!"		, "Put a soccer ball"+System.Environment.NewLine+"in a goal!"																,(int)CLEAR_TYPE_TABLE.OTHER			),	//33
		new MiniGameData(2, (int)ERASER_TYPE.HAMMER,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO_PLUS],"向こう側の"+System.Environment.NewLine+"消しゴムを"+System.Environment.NewLine+"すべて倒せ!", "Defeat all the"+System.Environment.NewLine+"eraser of"+System.Environment.NewLine+"the other side!",(int)CLEAR_TYPE_TABLE.TARGET_FALL),//34
		new MiniGameData(3, (int)ERASER_TYPE.NORMAL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_TWO]		,"木馬を倒さずに"+System.Environment.NewLine+"スティックのりを"+System.Environment.NewLine+"６本倒せ!", "Knock over"+System.Environment.NewLine+"six stick paste"+System.Environment.NewLine+"without knocking over"+System.Environment.NewLine+"a wooden horse!",(int)CLEAR_TYPE_TABLE.TARGET_FALL),//35
		new MiniGameData(3, (int)ERASER_TYPE.GOLF_BALL,		 CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE_PLUS],"合計１００以上をとれ!", "Take 100 or more"+System.Environment.NewLine+"in total!",(int)CLEAR_TYPE_TABLE.GET_POINT),//36
	};
}
