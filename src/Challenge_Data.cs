using UnityEngine;

/// <summary>
/// チャレンジ・パーティモードのデータ. The selection (type, area, stage) and the clear and bought-area
/// flags live in PlayerPrefs, so they outlast scene changes and restarts.
/// </summary>
public class Challenge_Data : MonoBehaviour
{
	public static readonly bool DEBUG = false;

	/// <summary>
	/// エリア数. The collabo badges of the select scene go up to area 36.
	/// </summary>
	public const int CHALLENGE_SET_NUM = 37;

	/// <summary>
	/// 1エリアのステージ数. Stages are numbered flat: area * CHALLENGE_ONESET_NUM + index.
	/// </summary>
	public const int CHALLENGE_ONESET_NUM = 6;

	/// <summary>
	/// 次のエリアを開放するのに必要な前のエリアのクリア数
	/// </summary>
	public const int CHALLENGE_OPEN_NEED = 3;

	/// <summary>
	/// コラボステージ番号 (the first stage of the first collabo area)
	/// </summary>
	public const int CB_COLLABO_STAGE_NO = 12 * CHALLENGE_ONESET_NUM;

	// タグ
	public static readonly string TAG_PLAYER = "Player";
	public static readonly string TAG_TARGET = "Target";
	public static readonly string TAG_OBJECT = "Object";
	public static readonly string TAG_ENEMY = "Enemy";
	public static readonly string TAG_FIELD = "Field";

	static readonly string PREF_CHALLENGE_TYPE = "PREF_CHALLENGE_TYPE";
	static readonly string PREF_SELECT_CHALLENGE_NO = "PREF_SELECT_CHALLENGE_NO";
	static readonly string PREF_SELECT_CHALLENGE_AREA_NO = "PREF_SELECT_CHALLENGE_AREA_NO";
	static readonly string PREF_CHALLENGE_CLEAR = "PREF_CHALLENGE_CLEAR";
	static readonly string PREF_CHALLENGE_UNLOCK = "PREF_CHALLENGE_UNLOCK";

	public enum ChallengeType
	{
		SINGLE,
		PARTY_MODE_BATTLE,
		PARTY_MODE_COOP,
	}

	/// <summary>
	/// クリアタイプ. Stored as int in the stage prefabs. OTHER runs no common check: the stage's own
	/// scripts decide. TARGET_DEFENSE (single stages): clear when the stock is used up with every
	/// target still standing.
	/// </summary>
	public enum ClearType
	{
		OTHER,
		TARGET_DROP,
		TARGET_FALL,
		CONTACT_CHECK,
		ENEMY_DROP,
		TARGET_DROP_PB,
		TARGET_FALL_PB,
		BATTLE_ROYAL,
		TARGET_DEFENSE,
	}

	/// <summary>
	/// プレイタイプ (stored in the party stage prefabs; no value is read by code)
	/// </summary>
	public enum PlayType
	{
	}

	/// <summary>
	/// 使用する消しゴム: the value is the eraser prefab number ("Eraser/Eraser" + value), set in the
	/// party stage prefabs.
	/// </summary>
	public enum EraserType
	{
	}

	/// <summary>
	/// Each member's ordinal indexes CAMERA_Y_POS_TABLE.
	/// </summary>
	public enum CAMERA_Y_POS_TYPE
	{
		DESK_ONE,
		DESK_TWO,
		DESK_ONE_PLUS,
		DESK_TWO_PLUS,
	}

	/// <summary>
	/// カメラ高さリスト
	/// </summary>
	public static readonly float[] CAMERA_Y_POS_TABLE =
	{
		-3.9f,		// 机１
		-2.4f,		// 机２
		-3.3f,		// 机１追加分
		-1.9f,		// 机２追加分
	};

	/// <summary>
	/// チャレンジデータ構造体
	/// </summary>
	public struct ChallengeData
	{
		public int mStockNum;				// ショット数 (負なら無限)
		public int mUseEraserNo;			// 使用する消しゴム
		public float mCameraPos;			// カメラのY座標の高さ
		public string mExplanationJPN;		// クリア条件　日本語
		public string mExplanationEN;		// クリア条件　英語

		public ChallengeData(int _stockNum, int _useEraserNo, float _cameraPos, string _explanationJpn, string _explanationEn)
		{
			mStockNum		= _stockNum;
			mUseEraserNo	= _useEraserNo;
			mCameraPos		= _cameraPos;
			mExplanationJPN	= _explanationJpn;
			mExplanationEN	= _explanationEn;
		}
	}

	/// <summary>
	/// 各ステージのデータ, indexed by flat stage number. Every stage starts from the same row: one
	/// shot with eraser 0 over the first desk; the texts are not known and stay empty.
	/// </summary>
	public static ChallengeData[] mChallengeData = CreateChallengeData();

	static ChallengeData[] CreateChallengeData()
	{
		ChallengeData[] data = new ChallengeData[CHALLENGE_SET_NUM * CHALLENGE_ONESET_NUM];
		for( int i = 0; i < data.Length; i++ )
		{
			data[i] = new ChallengeData(1, 0, CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE], string.Empty, string.Empty);
		}
		return data;
	}

	/// <summary>
	/// Challenge erasers share the numbering of the eraser status table.
	/// </summary>
	public static PuckStatus GetPuckStatusChallenge(int _no) { return PuckStatusManager.GetPuckStatus(_no); }

	//================================ 選択中のタイプ・ステージ ================================//
	public static void SetChallengeType(ChallengeType _type)
	{
		PlayerPrefs.SetInt(PREF_CHALLENGE_TYPE, (int)_type);
		PlayerPrefs.Save();
	}

	public static ChallengeType GetChallengeTye()
	{
		return (ChallengeType)PlayerPrefs.GetInt(PREF_CHALLENGE_TYPE, (int)ChallengeType.SINGLE);
	}

	public static bool CheckChallengeType(ChallengeType _type)
	{
		return GetChallengeTye() == _type;
	}

	/// <summary>
	/// Single: the flat stage number. Party: the stage index inside the selected area.
	/// </summary>
	public static void SetSelectChallengeNo(int _no)
	{
		PlayerPrefs.SetInt(PREF_SELECT_CHALLENGE_NO, _no);
		PlayerPrefs.Save();
	}

	public static int GetSelectChallengeNo()
	{
		return PlayerPrefs.GetInt(PREF_SELECT_CHALLENGE_NO, 0);
	}

	public static void SetSelectChallengeAreaNo(int _no)
	{
		PlayerPrefs.SetInt(PREF_SELECT_CHALLENGE_AREA_NO, _no);
		PlayerPrefs.Save();
	}

	public static int GetSelectChallengeAreaNo()
	{
		return PlayerPrefs.GetInt(PREF_SELECT_CHALLENGE_AREA_NO, 0);
	}

	//================================ クリア・エリア開放 ================================//
	public static void SetChallengeClearData(ChallengeType _type, int _no, bool _clear)
	{
		PlayerPrefs.SetInt(PREF_CHALLENGE_CLEAR + (int)_type + "_" + _no, _clear ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetChallengeClearData(ChallengeType _type, int _no)
	{
		return PlayerPrefs.GetInt(PREF_CHALLENGE_CLEAR + (int)_type + "_" + _no, 0) == 1;
	}

	public static int GetChallengeClearNum(ChallengeType _type)
	{
		int num = 0;
		for( int i = 0; i < CHALLENGE_SET_NUM * CHALLENGE_ONESET_NUM; i++ )
		{
			if( GetChallengeClearData(_type, i) ) num++;
		}
		return num;
	}

	/// <summary>
	/// Every stage of the area cleared, for the current type.
	/// </summary>
	public static bool IsAllClear(int _area)
	{
		for( int i = 0; i < CHALLENGE_ONESET_NUM; i++ )
		{
			if( !GetChallengeClearData(GetChallengeTye(), _area * CHALLENGE_ONESET_NUM + i) ) return false;
		}
		return true;
	}

	public static void UnlockChallenge(ChallengeType _type, int _area)
	{
		PlayerPrefs.SetInt(PREF_CHALLENGE_UNLOCK + (int)_type + "_" + _area, 1);
		PlayerPrefs.Save();
	}

	public static bool IsUnlockChallenge(ChallengeType _type, int _area)
	{
		return PlayerPrefs.GetInt(PREF_CHALLENGE_UNLOCK + (int)_type + "_" + _area, 0) == 1;
	}

	//================================ タグ確認 ================================//
	public static bool CheckTagPlayer(GameObject _obj) { return _obj.tag == TAG_PLAYER; }
	public static bool CheckTagTarget(GameObject _obj) { return _obj.tag == TAG_TARGET; }
	public static bool CheckTagObject(GameObject _obj) { return _obj.tag == TAG_OBJECT; }
}
