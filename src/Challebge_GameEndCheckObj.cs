using UnityEngine;

public class Challebge_GameEndCheckObj : MonoBehaviour {

	[SerializeField, Header("オブジェクト")]
	private	Challenge_Object	mObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Before game start the object's resting state is ignored.
		if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
		{
			return;
		}
		// Clears the stage on every frame that mObj is stopped or dropped.
		if (mObj.IsStop() || mObj.IsDrop())
		{
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
}
