/*
 * Clears the stage when the stopped player piece stays in this trigger with its rotation inside
 * the configured range on each enabled axis. Axes whose flag is off are ignored, and any enabled
 * axis out of range returns without clearing.
 */
using UnityEngine;

public class Challenge_AreaAndRotCheck : MonoBehaviour {

	/// <summary>
	/// Target angle per axis; each is checked with CHECK_ROT_RANGE against the measured angle in
	/// CalcManager.ChackRange.
	/// </summary>
	public Vector3 CHECK_ROT;
	public Vector3 CHECK_ROT_RANGE;
	public bool CHECK_ROT_X;
	public bool CHECK_ROT_Y;
	public bool CHECK_ROT_Z;
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
	}

	void OnTriggerStay(Collider other)
	{
		Debug.Log("Stay : " + other.transform.parent.tag);
		// Reads the parent's tag and Challenge_Player, so the collider must have a parent carrying
		// that component.
		if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
		   other.transform.parent.GetComponent<Challenge_Player>().IsStop())
		{
			if(CHECK_ROT_X)
			{
				Vector3 vx = other.transform.parent.GetNegativeNumberRotation();
				if(!CalcManager.ChackRange(vx.x,CHECK_ROT.x,CHECK_ROT_RANGE.x))
				{
					return;
				}
			}
			if(CHECK_ROT_Y)
			{
				Vector3 vy = other.transform.parent.GetNegativeNumberRotation();
				if(!CalcManager.ChackRange(vy.y,CHECK_ROT.y,CHECK_ROT_RANGE.y))
				{
					return;
				}
			}
			if(CHECK_ROT_Z)
			{
				if(!CalcManager.ChackRange(other.transform.parent.GetNegativeNumberRotation().z,CHECK_ROT.z,CHECK_ROT_RANGE.z))
				{
					return;
				}
			}
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	void OnTriggerExit(Collider other)
	{
	}
}
