/*
 * Once the game has started, wakes the player's Rigidbody on any frame it has gone to sleep, so
 * physics keeps simulating it even while it is still.
 */
using UnityEngine;

public class Challenge_AlwaysWakeUp : MonoBehaviour {
	bool isPlayer = true;
	
	// Update is called once per frame
	void Update () {
		if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
		{
			return;
		}

		if(isPlayer && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().rigidbody.IsSleeping())
		{
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().rigidbody.WakeUp();
		}
	}
}
