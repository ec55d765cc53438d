/*
 * Reports a stage failure when the shared Kakurenbo.bPlayerCheck flag is on and the current
 * player's eraser has stopped, or when a player-tagged body hits this object during such a check.
 * Update sets bStop from the eraser's state every frame, and the collision handlers ignore
 * contacts while bStop is true.
 */
using UnityEngine;

public class KakurenboNg : MonoBehaviour  {

    [SerializeField, Header("現在のプレイヤーのみ判定")] bool IS_NOW_TURN_PLAYER = true;

    public bool STOP_CHECK_FLG;
	private bool bStop;
	private bool bFound;
	public static bool bFoundEnd;
	// Use this for initialization
	void Start ()
	{
		bStop = true;
		bFound = false;
		bFoundEnd = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// bStop ends up true while the current eraser is moving and false once it has stopped.
		if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop())
		{
			bStop = true;
		} else if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop())
		{
			bStop = false;
		}
		if (!Kakurenbo.bPlayerCheck)
		{
			bFound = false;
		} else {
			bFound = true;
		}

		// bFound mirrors the check flag each frame. The failure and the static bFoundEnd flag are
		// therefore set again on every frame that both conditions hold.
		if (bFound && !bStop)
		{
			Debug.Log("失敗");
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			bFoundEnd = true;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (!Kakurenbo.bPlayerCheck)
		{
			return;
		}
		Debug.Log("発見");
		bFound = true;
	}
	void OnTriggerExit(Collider other)
	{
	}
	void OnCollisionEnter(Collision _col)
	{
		if (!Kakurenbo.bPlayerCheck)
		{
			return;
		}
		if (bStop) return;
		bFound = true;

        // With IS_NOW_TURN_PLAYER set, a contact from any eraser other than the current one is
        // ignored.
        if(IS_NOW_TURN_PLAYER && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1) != SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject))
        {
            return;
        }


		// With STOP_CHECK_FLG only a stopped player body fails the stage. Without it, any
		// player-tagged contact does.
		if (STOP_CHECK_FLG)
		{
			if (_col.transform.tag == Challenge_Data.TAG_PLAYER && _col.transform.GetComponent<Challenge_Player>().IsStop())
			{
				Debug.Log("失敗");
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
		}else {
			if (_col.transform.tag == Challenge_Data.TAG_PLAYER)
			{
				Debug.Log("if(_col.transform.tag == Scene_Challenge.TAG_PLAYER) : " + _col.gameObject.name);
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
		}
	}
	void OnCollisionStay(Collision _col)
	{
		if (!Kakurenbo.bPlayerCheck)
		{
			return;
		}
		if (bStop) return;
		bFound = true;
		// Repeats the stopped-player check on each contact frame but has no turn filter and no
		// branch for when STOP_CHECK_FLG is off.
		if (STOP_CHECK_FLG)
		{
			if (_col.transform.tag == Challenge_Data.TAG_PLAYER && _col.transform.GetComponent<Challenge_Player>().IsStop())
			{
				Debug.Log("失敗");
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
		}
	}
	void OnCollisionExit(Collision _col)
	{
	}
}
