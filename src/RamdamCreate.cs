/*
 * Spawns copies of gameObj[0] as children of this transform every fSpan seconds, up to CREATE_MAX,
 * once the game has started (when START_WAIT is set) and while it is neither paused nor ended.
 */
using UnityEngine;

public class RamdamCreate : MonoBehaviour
{
	[SerializeField, Header("ゲーム開始を待つ")]
	bool START_WAIT = true;

	[SerializeField, Header("移動開始遅延時間")]
	private float START_DELAY;
	private float startDelay;

	[SerializeField, Header("生成するオブジェクト")]
	public GameObject[] gameObj;

	[SerializeField, Header("範囲で生成するかどうか")]
	public bool isCreateArea;
	[SerializeField, Header("生成範囲")]
	public float fRange;
	[SerializeField, Header("生成指定位置")]
	public Transform[] createAnchor;

	[SerializeField,Header("生成間隔")]
	public float fSpan;
	[SerializeField, Header("最大生成個数")]
	public int CREATE_MAX;

	private int nNum;
	private float fCnt;
	
	void Start () {
		// Starting the countdown at fSpan delays the first spawn by one full interval.
		fCnt = fSpan;
		nNum = 0;
	}
	
	void Update () {
		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
			return;
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
			return;

		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd())
			return;

		// 生成個数以上になったか
		if (nNum >= CREATE_MAX) return;

		// 生成時間
		fCnt -= Time.deltaTime;
		if (fCnt <= 0)
		{
			// 生成位置
			Vector3 createpos = transform.position;
			float fCreRan;
			int nRanX;
			if (isCreateArea)
			{
				if (fRange != 0)
				{
					// Picks an offset between 0 and fRange, and a 0–9 roll below 5 flips its sign.
					// For example, fRange 3 with a draw of 2 shifts x by 2 or by -2.
					fCreRan = Random.Range(0, fRange);
					nRanX = Random.Range(0, 10);
					if (nRanX < 5)
					{
						fCreRan *= -1;
					}
					createpos.x = createpos.x - fCreRan;
				}
			}
			else {
				// The integer Random.Range excludes createAnchor.Length, so it picks every anchor
				// index with equal chance.
				createpos = createAnchor[Random.Range(0, createAnchor.Length)].position;
			}
			GameObject _obj = gameObj[0];
			GameObject obj = Instantiate (_obj, createpos, transform.rotation) as GameObject;
			// Each spawned copy is parented here and named SoccerBall.
			obj.transform.parent = transform;
			obj.name = "SoccerBall";
			nNum++;
			fCnt = fSpan;
		}
	}
}
