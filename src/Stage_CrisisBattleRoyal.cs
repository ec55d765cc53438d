/*
 * Collapses one floor piece per turn. The first frame that all players report stopped, it picks
 * one of four sides of the floor grid at random and gathers the still-static pieces in the
 * outermost row or column on that side that has any. It then drops one of them at random by
 * enabling physics and adding a random torque. isCollapseFloor blocks further collapses until the
 * players return to standby.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage_CrisisBattleRoyal : MonoBehaviour
{
	[System.Serializable]
	public struct FloorList
	{
		public GameObject[]		floor;
	}

	[SerializeField][Header("床リスト")]
	public FloorList[]		floorList;

	/// <summary>
	/// Rebuilt each turn; isStatic marks pieces that have not collapsed yet.
	/// </summary>
	private List<GameObject>	collapseFloorList	= new List<GameObject>();

	private int 				collapseFloorNo;
	private bool				isCollapseFloor;
	private GameObject			floorTemp;
	private Rigidbody[]			floorTempList;

	// Update is called once per frame
	void Update()
	{
		if(!isCollapseFloor && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1)) {
			collapseFloorNo	= Random.Range(0, 4);

			collapseFloorList.Clear();
			switch(collapseFloorNo) {
				case 0:
					// Cases 0 and 1 walk one column index across every row, assuming each row is
					// at least as long as row 0. Cases 2 and 3 walk whole rows.
					for(int i = 0; i < floorList[0].floor.Length; i++) {
						for(int j = 0; j < floorList.Length; j++) {
							if(floorList[j].floor[i].isStatic) {
								collapseFloorList.Add(floorList[j].floor[i]);
							}
						}
						if(collapseFloorList.Count >= 1) {
							break;
						}
					}
				break;
				case 1:
					for(int i = floorList[0].floor.Length - 1; i >= 0; i--) {
						for(int j = 0; j < floorList.Length; j++) {
							if(floorList[j].floor[i].isStatic) {
								collapseFloorList.Add(floorList[j].floor[i]);
							}
						}
						if(collapseFloorList.Count >= 1) {
							break;
						}
					}
				break;
				case 2:
					for(int i = 0; i < floorList.Length; i++) {
						for(int j = 0; j < floorList[i].floor.Length; j++) {
							if(floorList[i].floor[j].isStatic) {
								collapseFloorList.Add(floorList[i].floor[j]);
							}
						}
						if(collapseFloorList.Count >= 1) {
							break;
						}
					}
				break;
				case 3:
					for(int i = floorList.Length - 1; i >= 0; i--) {
						for(int j = 0; j < floorList[i].floor.Length; j++) {
							if(floorList[i].floor[j].isStatic) {
								collapseFloorList.Add(floorList[i].floor[j]);
							}
						}
						if(collapseFloorList.Count >= 1) {
							break;
						}
					}
				break;
			}

			// At least one piece must still be static here, since an empty list has no element to
			// pick.
			floorTemp		= collapseFloorList[Random.Range(0, collapseFloorList.Count)];
			floorTemp.transform.Translate(0, -0.025f, 0);
			floorTemp.isStatic	= false;
			floorTempList	= floorTemp.GetComponentsInChildren<Rigidbody>();
			for(int i = 0; i < floorTempList.Length; i++) {
				floorTempList[i].gameObject.isStatic	= false;
				// Non-kinematic bodies with gravity let the piece fall, and the torque of -1 to 1
				// on each axis makes it tumble.
				floorTempList[i].isKinematic			= false;
				floorTempList[i].useGravity				= true;
				floorTempList[i].AddTorque(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
			}

			isCollapseFloor	= true;
		} else if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {
			isCollapseFloor	= false;
		}
	}
}
