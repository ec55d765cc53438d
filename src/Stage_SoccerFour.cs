/*
 * Runs a four-goal soccer round. When a goal's Challenge_HitCheck reports a hit, the goal index
 * gives the owner and the turn stored at the hit gives the scorer. The scorer gains a point and
 * the owner loses one. Reaching clearNeedNum gives the scorer the next rank and clears them, while
 * an own goal ranks everyone still playing and ends the round. A dropped ball is put back above
 * this object. The round ends once all but one player have reached clearNeedNum.
 */
using UnityEngine;

using RMCClass_V2;

public class Stage_SoccerFour : MonoBehaviour
{
	[Header("ゴール判定")]
	[SerializeField]
	private Challenge_HitCheck[]		goalCheck;
	/// <summary>
	/// Points per player, indexed like goalCheck. A player loses a point for each goal conceded, so
	/// it can drop below zero.
	/// </summary>
	private int[]	goalCnt;

	[Header("クリアに必要なゴール数")]
	[SerializeField]
	private int	clearNeedNum = 3;

	[Header("サッカーボール")]
	[SerializeField]
	private Challenge_Object		soccerBall;

	private int	isFinishNum;

	[Header("ゴール回数テキスト")]
	[SerializeField]
	private TextMesh[]	goalNumText = null;

	[Header("ゴールの蓋")]
	[SerializeField]
	private GameObject[]	goalLid;

	[Header("ゴールの蓋移動アンカー")]
	[SerializeField]
	private GameObject[]	goalLidMoveAnchor;
	/// <summary>
	/// Set for a player when that player clears.
	/// </summary>
	private bool[]			isMoveGoalLid;

	/// <summary>
	/// Next rank to hand out, starting at 0 and raised by each clear and each own-goal ranking.
	/// </summary>
	private int	rank;
	private int	nowPlayerNo;


	void Start()
	{
		goalCnt = new int[goalCheck.Length];
		for (int i = 0; i < goalNumText.Length; i++)
		{
			goalNumText[i].text = "0点";
		}
		isMoveGoalLid = new bool[goalLid.Length];
	}


	void Update()
	{
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd())
		{
			return;
		}

		if (soccerBall.IsDrop())
		{
			// The dropped ball is moved to this object, raised 0.75 in local Y and returned to
			// stop checking.
			soccerBall.transform.position = this.transform.position;
			soccerBall.transform.AddLocalPositionY(0.75f);

			soccerBall.STATE_STOP_CHECK();
		}

		if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop())
		{
			// Goals are read only while players are stopped, and the break handles at most one
			// goal per frame.
			for (int playerNo = 0; playerNo < goalCheck.Length; playerNo++)
			{
				if (goalCheck[playerNo].GetHitCnt() > 0) //	ゴールした
				{
					nowPlayerNo = goalCheck[playerNo].GetTurnNo();
					// Resetting the goal's hit data keeps the same goal from being counted again
					// on the next frame.
					goalCheck[playerNo].GetResetHitData();

					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE, false, 0f, 1f, 1f);
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER, false, 0f, 1f, 1f);

					// An own goal ends the game at once, with the players still playing ranked after
					// those who have finished and the scorer placed last.
					if (playerNo == nowPlayerNo)	//	自分に入れた
					{
						Debug.Log("オウンゴール");
						for (int i = 0; i < goalCnt.Length; i++)
						{
							// Example with four players: player 0 has already cleared at rank 0
							// and player 1 scores on goal 1. Players 2 and 3 get ranks 1 and 2,
							// and player 1 gets rank 3.
							if (i != nowPlayerNo && goalCnt[i] < clearNeedNum)
							{
								SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(rank, i);
								rank++;
							}
						}
						SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(goalCnt.Length - 1, nowPlayerNo);
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
						return;
					}
					else
					{
						Debug.Log("ゴール");
						goalCnt[nowPlayerNo]++;
						// With clearNeedNum 3, a scorer at 2 reaches 3 and clears, while the
						// owner's score drops by one.
						goalCnt[playerNo]--;
						if (goalCnt[nowPlayerNo] >= clearNeedNum)	//	クリア
						{
							goalNumText[nowPlayerNo].text = (rank + 1) + "位";
							SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(rank, nowPlayerNo);
							rank++;
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(nowPlayerNo).STATE_CLEAR();
							isMoveGoalLid[nowPlayerNo] = true;
						}
						else
						{
							goalNumText[nowPlayerNo].text = goalCnt[nowPlayerNo] + "点";
						}
						goalNumText[playerNo].text = goalCnt[playerNo] + "点";
					}
					break;
				}
			}
		}

		isFinishNum = 0;
		for (int i = 0; i < goalCnt.Length; i++)
		{
			isFinishNum += (goalCnt[i] >= clearNeedNum) ? 1 : 0;
		}
		// This check runs every frame. With four goals, the round ends once three players reach
		// the target, and the first player below it is given the last rank.
		if (isFinishNum >= (goalCnt.Length - 1))
		{
			//	全員ゴールゲットしたか確認
			for (int i = 0; i < goalCnt.Length; i++)
			{
				if (goalCnt[i] < clearNeedNum)
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(goalCnt.Length - 1, i);
					break;
				}
			}

			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
}
