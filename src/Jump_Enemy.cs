/*
 * Moves a jumping enemy toward a limit coordinate. When it passes the limit, the enemy is counted
 * in Game2D_Jump's shared tally and destroyed. Each enemy also checks whether the current wave's
 * total has passed. If so, it moves the spawner on to the next wave, or clears the stage after the
 * third wave.
 */
using UnityEngine;

public class Jump_Enemy : MonoBehaviour {

	[SerializeField]
	[Header("敵のタイプ")]
	private int ENEMY_TYPE;
	[SerializeField]
	[Header("敵の速度")]
	private float ENEMY_SPEED;
	[Header("移動方向: 0 ← 上: 1 ← 右: 2 ← 下: 3 ← 左")]
	[SerializeField]
	private int DIRECT;
	[SerializeField]
	[Header("行動限界位置")]
	private float ENEMY_MOVE_LIMIT;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 vPos = transform.position;
		// Pausing destroys the enemy instead of stopping it; Destroy takes effect at the end of
		// the frame, so this frame's movement and wave check still run.
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
		{
			Destroy(this.gameObject);
		}
		switch (ENEMY_TYPE) {

		case 0:

			switch (DIRECT) {

			case 0:
				vPos.z += ENEMY_SPEED * Time.deltaTime;
				transform.position = vPos;
				if (vPos.z >= ENEMY_MOVE_LIMIT) {
					Game2D_Jump.nOverEnemyNum++;
					Destroy (gameObject);
				}
				break;

			case 1:
				vPos.x += ENEMY_SPEED * Time.deltaTime;
				transform.position = vPos;
				if (vPos.x >= ENEMY_MOVE_LIMIT) {
					Game2D_Jump.nOverEnemyNum++;
					Destroy (gameObject);
				}
				break;

			case 2:
				vPos.z -= ENEMY_SPEED * Time.deltaTime;
				transform.position = vPos;
				if (vPos.z <= ENEMY_MOVE_LIMIT) {
					Game2D_Jump.nOverEnemyNum++;
					Destroy (gameObject);
				}
				break;

			case 3:
				vPos.x -= ENEMY_SPEED * Time.deltaTime;
				transform.position = vPos;
				if (vPos.x <= ENEMY_MOVE_LIMIT) {
					Game2D_Jump.nOverEnemyNum++;
					Destroy (gameObject);
				}
				break;
			}
			// Every live type-0 enemy runs this check each frame, so the first one to see the
			// total passed advances the state; both counters are zeroed together so later checks
			// see a fresh wave.
			switch (Game2D_Jump.nCreateState) {
			case 0:
				if (Game2D_Jump.nEnmeyNum1 <= Game2D_Jump.nOverEnemyNum) {
					Game2D_Jump.nEnemyNum = 0;
					Game2D_Jump.nOverEnemyNum = 0;
					Game2D_Jump.nCreateState++;
				}
				break;

			case 1:
				if (Game2D_Jump.nEnmeyNum2 <= Game2D_Jump.nOverEnemyNum) {
					Game2D_Jump.nEnemyNum = 0;
					Game2D_Jump.nOverEnemyNum = 0;
					Game2D_Jump.nCreateState++;
				}
				break;

			case 2:
				if (Game2D_Jump.nEnmeyNum3 <= Game2D_Jump.nOverEnemyNum) {
					Game2D_Jump.nEnemyNum = 0;
					Game2D_Jump.nOverEnemyNum = 0;
					Game2D_Jump.nCreateState++;

					SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
				}
				break;
			}
			break;
		}
	}
}
