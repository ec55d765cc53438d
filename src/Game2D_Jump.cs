/*
 * Spawns jumping enemies in three waves, parented to this object, while the game runs unpaused.
 * The static fields are shared with Jump_Enemy: this spawner raises nEnemyNum for each spawn, and
 * enemies raise nOverEnemyNum when they pass their limit. Jump_Enemy moves nCreateState on to the
 * next wave and zeroes both counters once a wave's total has passed. Each wave spawns up to its
 * ENMEY_NUM_MAX entry, one every CREATE_INTERVAL seconds, or every FINAL_CREATE_INTERVAL seconds
 * in the last wave.
 */
using UnityEngine;

public class Game2D_Jump : MonoBehaviour {

	[Header("移動開始遅延時間")]
	[SerializeField]
	private float START_DELAY;	//移動開始遅延時間
	private float startDelay;
	[Header("敵オブジェクト")]
	[SerializeField]
	public GameObject[] gameObj;		//敵オブジェクト
	[SerializeField]
	[Header("敵連続生成間隔時間")]
	public int CREATE_INTERVAL;			//敵連続生成時間
	[SerializeField]
	[Header("最終敵連続生成間隔時間")]
	public int FINAL_CREATE_INTERVAL;			//最終敵連続生成時間
	[Header("敵の数")]
	[SerializeField]
	public int[] ENMEY_NUM_MAX;		//敵の数
	public static int nEnmeyNum1;		//敵の数１
	public static int nEnmeyNum2;		//敵の数２
	public static int nEnmeyNum3;		//敵の数３
	/// <summary>
	/// 0, 1 and 2 select the wave; once Jump_Enemy raises it to 3, no switch case matches and
	/// spawning ends.
	/// </summary>
	public static int nCreateState;		//生成状態
	public static int nOverEnemyNum;		//敵が規定座標を超えた数
	public static int nEnemyNum;		//実際に出現している敵の数
	private float nCreateCnt;			//敵生成のカウント
	[SerializeField]
	[Header("ゲーム開始を待つ")]
	private bool START_WAIT = true;

	// Use this for initialization
	void Start () {
		nCreateState = 0;
		nCreateCnt = 0;
		nOverEnemyNum = 0;
		nEnemyNum = 0;
		// Copies the first three ENMEY_NUM_MAX entries, so the array needs at least three
		// elements.
		for(int i = 0; i < 3; i++)
		{
			switch(i)
			{
			case 0:
				nEnmeyNum1 = ENMEY_NUM_MAX[i];
				break;
			case 1:
				nEnmeyNum2 = ENMEY_NUM_MAX[i];
				break;
			case 2:
				nEnmeyNum3 = ENMEY_NUM_MAX[i];
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
		{
			return;
		}
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || 
            SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
			return;
		}
		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
		{
			return;
		}
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
			return;
		}
        switch(nCreateState)
		{
		case 0:

			// Once the wave's quota is spawned, the timer stops until Jump_Enemy resets nEnemyNum
			// for the next wave.
			if(nEnemyNum >= nEnmeyNum1)
			{
				return;
			}
			nCreateCnt += Time.deltaTime;
			// The int interval is compared with elapsed seconds: with 2, an enemy spawns after
			// every two seconds of unpaused play.
			if (nCreateCnt >= CREATE_INTERVAL) {
				GameObject obj = gameObj [0];
				obj = Instantiate (obj, transform.position, transform.rotation) as GameObject;
				obj.transform.parent = transform;
				obj.name = "JumpEnemy";
				nEnemyNum++;
				nCreateCnt = 0;
			}
			break;

		case 1:

			if(nEnemyNum >= nEnmeyNum2)
			{
				return;
			}
			nCreateCnt += Time.deltaTime;
			if (nCreateCnt >= CREATE_INTERVAL) {
				GameObject obj = gameObj [1];
				Vector3 vPos = transform.position;
				// Second-wave enemies spawn 0.002 units higher than the spawner.
				vPos.y += 0.002f;
				obj = Instantiate (obj, vPos, transform.rotation) as GameObject;
				obj.transform.parent = transform;
				obj.name = "JumpEnemy";
				nEnemyNum++;
				nCreateCnt = 0;
			}
			break;

		case 2:

			if(nEnemyNum >= nEnmeyNum3)
			{
				return;
			}
			nCreateCnt += Time.deltaTime;
			if (nCreateCnt >= FINAL_CREATE_INTERVAL) {
				GameObject obj = gameObj [2];
				Vector3 vPos = transform.position;
				vPos.y += 0;
				obj = Instantiate (obj, vPos, transform.rotation) as GameObject;
				obj.transform.parent = transform;
				obj.name = "JumpEnemy";
				nEnemyNum++;
				nCreateCnt = 0;
			}
			break;
		}
	}
}
