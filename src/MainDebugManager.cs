using UnityEngine;

/// <summary>
/// Debug switch of the match scene: when on (set in the inspector), every match is built on the
/// given stage.
/// </summary>
public class MainDebugManager : MonoBehaviour
{
	public bool STAGE_DEBUG_FLG;
	public int STAGE_NO;

	private static MainDebugManager mInstance;

	void Awake()
	{
		mInstance = this;
	}

	public static bool IsStageDebug()
	{
		return mInstance != null && mInstance.STAGE_DEBUG_FLG;
	}

	public static int GetStageNo()
	{
		return mInstance.STAGE_NO;
	}
}
