using UnityEngine;

/// <summary>
/// Builds and clears the match stage for Scene_Main through MainStageManager: the endless area and
/// stage number come from the saved progress, and every stage after the first in a scene is a
/// following battle that keeps the stock.
/// </summary>
public class Main3DObjectManger : MonoBehaviour
{
	public MainStageManager mMainStageManager;
	// 一度作ったら次からは続きの対戦
	private bool mCreateFlg;

	public void CreateObjectEndlessStage(bool _singleFlg, int _objNum, int _playerNum)
	{
		mMainStageManager.CreateEndlessStage(Scene_Main.GetEndlessAreaNum(), Scene_Main.GetEndlessStageNum(), _singleFlg, _objNum, _playerNum, mCreateFlg);
		mCreateFlg = true;
	}

	public void AllDeleteObject()
	{
		mMainStageManager.AllDeleteObject();
	}

	public static int GetSelectAreaNo()
	{
		return Scene_SingleAreaSelect.GetSelectAreaNo();
	}

	public static int GetSelectMapNo()
	{
		return Scene_MultiStageSelect.GetSelectStageNo();
	}
}
