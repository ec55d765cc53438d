using UnityEngine;

public class Challenge_AllDelete : MonoBehaviour {

	public Challenge_DeleteObj[] mTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//プレイヤーが減速しているかどうか
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop())
		{
			// Clears only when the player is stopped and every target is erased. An empty array
			// clears on the first stop.
			for(int ii = 0;ii < mTarget.Length;ii ++)
			{
				if(!mTarget[ii].IsErase())
				{
					return;
				}
			}
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
}
