/*
 * Turns this object between facing front and facing back with randomized timing, like a
 * hide-and-seek watcher. After the game starts and START_DELAY runs out, the first cycle waits 120
 * frames, turns to 180 degrees and sets bStart. From then on it loops: wait at front, turn back,
 * wait at back, then turn front or make a feint. The static bPlayerCheck is set true when a front
 * turn finishes and false once a back turn passes 10 degrees. Each frame reads the y angle, lets a
 * helper step it, and writes it back.
 */
using UnityEngine;

public class Kakurenbo : MonoBehaviour {

	[Header("移動開始遅延時間")]
	[SerializeField]
	private float START_DELAY;	//移動開始遅延時間
	private float startDelay;
    [SerializeField]
    [Header("前を向いている最小時間")]
    private int WaitTimeMin_F = 30;
    [Header("前を向いている最高時間")]
    [SerializeField]
    private int WaitTimeMax_F = 240;
    [SerializeField]
    [Header("後を向いている最小時間")]
    private int WaitTimeMin_B = 5;
    [Header("後を向いている最高時間")]
    [SerializeField]
    private int WaitTimeMax_B = 120;
    [Header("振り向き最低速度")]
    [SerializeField]
    private float fCirSpdMin = 2.5f;
    [SerializeField]
    [Header("振り向き最高速度")]
    private float fCirSpdMax = 10f;
    [Header("フェイント振り向き速度")]
    [SerializeField]
    private float fFeintCirSpd = 7f;
	private float DIRECT_FRONT;
	private float DIRECT_BACK;
	/// <summary>
	/// Holds a DIRECT value as an int: 0 waits at front, 1 turns back, 2 waits at back, 3 turns
	/// front, and 4 and 5 are the two halves of a feint.
	/// </summary>
	private int nDirect;
	private Vector3 vRot;
	private bool bStart;
	private int nWaitCntF;
	private int nWaitCntB;
    /// <summary>
    /// Turn speed for the first back turn only; later turns use a random speed or the feint speed.
    /// </summary>
    private float fInitCirSpd = 5f;
	private float fCircleSpd;
	[Header("ゲーム開始を待つ")]
	[SerializeField]
	private bool START_WAIT = true;

    private enum DIRECT 
	{
		FRONT,
		BACK_CIRCLE,
		BACK,
		FRONT_CIRCLE,
        FEINT_F,
        FEINT_B
    }
	public static bool bPlayerCheck;
    private float fFeintAngle;
    private int nFeintCnt;

    // Use this for initialization
    void Start () {
		nDirect = 0;
		nWaitCntF = 120;
		nWaitCntB = 0;
		fCircleSpd = fInitCirSpd;
		bStart = false;
		bPlayerCheck = true;
        fFeintAngle = 0f;
        nFeintCnt = 0;
        startDelay = START_DELAY;
    }
	
	// Update is called once per frame
	void Update () 
	{
        // Everything stops once KakurenboNg reports the end, and the angle stays where it is.
        if(KakurenboNg.bFoundEnd)
        {
            return;
        }
if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
		{
			return;
		}
        vRot = transform.eulerAngles;
		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
		{
			return;
		}
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
		{
			return;
		}
		if (startDelay > 0f) {
			startDelay -= Time.deltaTime;
			return;
		}

		if (!bStart) {
			if (nDirect == 0) {
				nWaitCntF--;
				if (nWaitCntF <= 0) {
					nDirect = 1;
				}
			}
			if (nDirect == 1) {
				if (BackCircle ()) {
					bStart = true;
					nWaitCntB = Random.Range (30, 120);
					nDirect = 2;
				}
			}
		} 
		else if (bStart) {
			switch (nDirect) {
			case 0:
				nWaitCntF--;
				if (nWaitCntF <= 0) {
					nDirect = 1;
					fCircleSpd = Random.Range (fCirSpdMin, fCirSpdMax);
				}
				break;
			case 1:
				if (BackCircle ()) {
					nDirect = 2;
					nWaitCntB = Random.Range(WaitTimeMin_B, WaitTimeMax_B);
				}
				break;
			case 2:
				nWaitCntB--;
				if (nWaitCntB <= 0) {
					// Random.Range(0, 10) on ints gives 0 to 9, so 0 to 6 turns front (7 in 10)
					// and 7 to 9 feints (3 in 10); after two feints in a row, a front turn is
					// forced.
					int nRand = Random.Range (0, 10);
					if (nRand <= 6) {
						nDirect = 3;
						fCircleSpd = Random.Range (fCirSpdMin, fCirSpdMax);
                        nFeintCnt = 0;
                    } else if (nRand > 6) {
                        if (nFeintCnt >= 2) {
                            nDirect = 3;
                            fCircleSpd = Random.Range(fCirSpdMin, fCirSpdMax);
                            nFeintCnt = 0;
                        }
                        else {
                            // A feint turns partway toward front, stops at 90 to 120 degrees, then
                            // turns back to 180 and waits again, without setting bPlayerCheck.
                            fFeintAngle = Random.Range(90f, 120f);
                            nDirect = 4;
                            fCircleSpd = fFeintCirSpd;
                            nFeintCnt++;
                        }
                    }
				}
				break;
			case 3:
				if (FrontCircle ()) {
					nDirect = 0;
					nWaitCntF = Random.Range (WaitTimeMin_F, WaitTimeMax_F);
					bPlayerCheck = true;
				}
				break;
            case 4:
                if(FeintCircleF())
                {
                    nDirect++;
                }
                break;
            case 5:
                if (FeintCircleB())
                {
                    nDirect = 2;
                    nWaitCntB = Random.Range(5, 80);
                }
                break;
            }
		}
        transform.eulerAngles = vRot;
	}
	private bool FrontCircle()
	{
		// Speeds are degrees per frame, not per second: at 5, a turn from 180 to 0 takes 36
		// frames.
		vRot.y -= fCircleSpd;
		if (vRot.y <= 0) {
			vRot.y = 0;
			return true;
		}
		return false;
	}
	private bool BackCircle()
	{
		vRot.y += fCircleSpd;
		if (vRot.y >= 10) {
			bPlayerCheck = false;
		}
		if (vRot.y >= 180) {
			vRot.y = 180;
			return true;
		}
		return false;
	}
    private bool FeintCircleF()
    {
        vRot.y -= fCircleSpd;
        if (vRot.y <= fFeintAngle)
        {
            vRot.y = fFeintAngle;
            return true;
        }
        return false;
    }
    private bool FeintCircleB()
    {
        vRot.y += fCircleSpd;
        if (vRot.y >= 180)
        {
            vRot.y = 180;
            return true;
        }
        return false;
    }
}
