/*
 * When play is still running, players and stage objects have stopped and no stock remains, ranks
 * the rolling objects by how far a capsule cast travels toward -Z. Each cast starts at this
 * object's position, shifted to that object's X. Scenery, all erasers and all rolling objects are
 * hidden first. Each rolling object is then shown alone for its cast, so the others and the
 * erasers cannot block it. The index and distance are stored, sorted ascending and passed to
 * SetPlayerRank in that order. Everything is then shown again and the game is set clear.
 */
using System.Collections.Generic;
using UnityEngine;

using RMCClass_V2;

public class Stage_RollingObject : MonoBehaviour
{
	[Header("転がすオブジェクト")]
	[SerializeField]
	private Challenge_Object[]	rollingObj;

	[Header("判定時に非表示にするオブジェクト")]
	[SerializeField]
	private GameObject[]	invisibleObjWhenCheck;


	/// <summary>
	/// Output of the capsule cast, reused for every rolling object.
	/// </summary>
	private RaycastHit	checkData;

	/// <summary>
	/// Array index of a rolling object, used as its player number, paired with its cast distance.
	/// </summary>
	public class ObjData	//	転がした際のプレイヤーの情報
	{
		public int		playerNo;
		public float	distance;

		public ObjData(int _playerNo, float _distance)
		{
			playerNo = _playerNo;
			distance = _distance;
		}
	}
	private List<ObjData>	objData = new List<ObjData>();	//	距離を測った情報リスト


	void Update()
	{
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() == true ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{
			return;
		}

		if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() == true &&
			SingletonCustom<Challenge_StageManager>.Instance.IsAllStop() &&
			SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock())
		{
			//	見えなくする
			for (int i = 0; i < invisibleObjWhenCheck.Length; i++)
			{
				invisibleObjWhenCheck[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
			{
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(false);
			}
			for (int i = 0; i < rollingObj.Length; i++)
			{
				rollingObj[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < rollingObj.Length; i++)
			{
				// Only this rolling object is active during its cast, and it is hidden again right
				// after.
				rollingObj[i].gameObject.SetActive(true);

				CalcManager.mCalcVector3 = this.transform.position;
				CalcManager.mCalcVector3.x = rollingObj[i].transform.position.x;

				// The capsule spans one unit left and right of the point, has a radius of 0.99
				// times this object's local Y, and travels at most 20 units. An object not reached
				// within 20 units gets no entry and so no rank.
				if (Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left, CalcManager.mCalcVector3 + Vector3.right, this.transform.localPosition.y * 0.99f, Vector3.back, out checkData, 20f)) 
				{
					Debug.Log("No." + i + " : " + checkData.collider.name + "までの距離 : " + checkData.distance);
					objData.Add(new ObjData(i, checkData.distance));
				}
				rollingObj[i].gameObject.SetActive(false);
			}
			// Shortest distance first, so the rolling object reached soonest is ranked first.
			objData.Sort(CompareByID);
			for (int i = 0; i < objData.Count; i++)
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(objData[i].playerNo);
			}

			//	表示する
			for (int i = 0; i < invisibleObjWhenCheck.Length; i++)
			{
				invisibleObjWhenCheck[i].gameObject.SetActive(true);
			}
			for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
			{
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
			}
			for (int i = 0; i < rollingObj.Length; i++)
			{
				rollingObj[i].gameObject.SetActive(true);
			}
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			return;
		}
	}

	//		ゲームオブジェクトの距離で昇順に並び替える。
	int CompareByID(ObjData a, ObjData b)
	{
		if (a.distance > b.distance) { return 1; }
		if (a.distance < b.distance) { return -1; }
		return 0;
	}


	void OnDrawGizmos()
	{
		// Draws one sphere per measured entry, with the cast distance as its radius. Players 0 to
		// 3 have their own colors; any other number keeps the previous color.
		for (int i = 0; i < objData.Count; i++)
		{
			//	表示する色を確認
			switch ((objData[i].playerNo))
			{
				case 0:
					Gizmos.color = Color.green;
					break;
				case 1:
					Gizmos.color = Color.red;
					break;
				case 2:
					Gizmos.color = Color.blue;
					break;
				case 3:
					Gizmos.color = Color.yellow;
					break;
			}
			Gizmos.DrawWireSphere(transform.position, objData[i].distance);
		}
	}
}
