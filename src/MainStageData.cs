/*
 * Holds inspector-edited stage layouts for three areas and returns one layout by area and stage
 * index.
 */
using UnityEngine;

public class MainStageData : MonoBehaviour
{
	public enum OBJECT_TYPE
	{
		PENCIL,
		SCISSORS,
		BANANA,
		RULER,
		CAR1,
		SKI_CHARA,
		SUSHI_MAGURO,
		SUSHI_TAMAGO,
		FUDEBAKO,
		NOTE,
		CAR2,
		CONPAS,
		MAX_NUM
	}

	[System.Serializable]
	public class CREATE_OBJ_DATE
	{
		public OBJECT_TYPE		mType;
		public Vector3			mCreatePos;
		public Vector3			mMoveDir;
	}

	[System.Serializable]
	public class CREATE_WARP_DATE
	{
		public Vector3			mCreatePosStart;
		public Vector3			mCreatePosEnd;
		public Vector3			mMoveDirStart;
		public Vector3			mMoveDirEnd;
	}


	[System.Serializable]
	public class STAGE_DATE
	{
		public int 			mFieldAddNum;
		public Vector3[]	mTargetPos;
		public CREATE_OBJ_DATE[] 	mCreateObjData;
		public CREATE_WARP_DATE[] 	mWarpZone;
		public float[]		mFieldLeftSidePos;
		public float[]		mFieldRightSidePos;
	}

	private STAGE_DATE[] mStateData;
	/// <summary>
	/// Each array starts with Define.STAGE_NUM entries, though serialized inspector data can
	/// replace it.
	/// </summary>
	public STAGE_DATE[] mStateData01 = new STAGE_DATE[ Define.STAGE_NUM ];
	public STAGE_DATE[] mStateData02 = new STAGE_DATE[ Define.STAGE_NUM ];
	public STAGE_DATE[] mStateData03 = new STAGE_DATE[ Define.STAGE_NUM ];

	/// <summary>
	/// Areas 0 to 2 select an array; any other area falls back to stage 0 of area 0, and _stageNo
	/// is indexed without a check.
	/// </summary>
	public STAGE_DATE GetStageData( int _areaNo , int _stageNo )
	{
		switch ( _areaNo )
		{
			case 0:
				return mStateData01[_stageNo];
			case 1:
				return mStateData02[_stageNo];
			case 2:
				return mStateData03[_stageNo];
			default:
				return mStateData01[0];
		}
	}

	// ステージ上に作られるオブジェクトの数を返す
	public int GetObjectMaxNum()
	{
		// MAX_NUM follows the last real type, so it equals the type count, 12.
		return (int) OBJECT_TYPE.MAX_NUM ;
	}

}
