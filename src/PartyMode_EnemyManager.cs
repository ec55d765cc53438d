/*
 * Runs the enemies' turns while the game is started and not cleared or failed. Once the players
 * and all enemies are still, it launches the current enemy toward a randomly chosen player eraser,
 * with a small random aim error and a spin. Then it hands the turn to the next enemy that has not
 * dropped. It also sets the once-failed flag when a player drops while the enemy stop flag is off.
 */
using UnityEngine;

public class PartyMode_EnemyManager : SingletonCustom<PartyMode_EnemyManager>
{
	[SerializeField]
	private Challenge_Enemy[]	mEnemy;
	private int					mEnemyMoveNo;

	[SerializeField]
	private float ENEMY_ERROR		= 5;
	private float ENEMY_DIR_TILT;

	private bool mShotFlg;
	private bool mFreezeFlg;
	
	[SerializeField][Header("回転威力調整")]
	private bool		ROT_ADJUST			= false;
	[SerializeField][Header("条件付き移動開始")]
	private bool		MOVE_CONDITIONS		= false;
	private bool		isMoveConditions	= true;


	void Awake()
	{
		// Converts ENEMY_ERROR from degrees to radians; the default 5 gives about 0.0873.
		ENEMY_DIR_TILT	= (2.0f * Mathf.PI / 360) * ENEMY_ERROR;
		for(int i = 0; i < mEnemy.Length; i++) {
			mEnemy[i].STATE_STOP_CHECK();
		}
		mEnemyMoveNo	 = 0;

	}

	void Update()
	{
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()
			&& !SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
			&& !SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
			&& !SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {

			if(mFreezeFlg) {
				SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
				mShotFlg	= false;
			} else if(SingletonCustom<Challenge_StageManager>.Instance.IsEnemy() 
				&& SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, true)
				&& IsAllEnemyStop()
				&& !SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop()) {
				if(!mShotFlg) {
					// With MOVE_CONDITIONS set, no velocity is applied until a player-tagged
					// collider has entered this object's trigger. The turn still counts as shot
					// either way.
					if(!MOVE_CONDITIONS || !isMoveConditions) {
						CalcManager.mCalcFloat		= mEnemy[mEnemyMoveNo].GetShootPower() / 17.0f;
						CalcManager.mCalcVector3	= Vector3.Normalize((SingletonCustom<Challenge_PlayerManager>.Instance.GetRandomEraser()).transform.position - mEnemy[mEnemyMoveNo].transform.position) * CalcManager.mCalcFloat;
						Vector3 tempPos				= CalcManager.mCalcVector3;
						CalcManager.mCalcFloat		= Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
						// Rotates the aim in the x-z plane by the random angle. For example, aim
						// (0,0,1) turned by 0.1 becomes about (-0.0998, 0, 0.995).
						tempPos.x					= CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
						tempPos.z					= CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
						tempPos.y					= 0;
						mEnemy[mEnemyMoveNo].rigidbody.velocity		 = tempPos;
						// Spin is rebuilt as pure y equal to the launch speed, optionally scaled
						// by GetRotPower, then negated and multiplied by 4 when assigned.
						CalcManager.mCalcVector3.y	= CalcManager.Length(CalcManager.mVector3Zero, tempPos);
						CalcManager.mCalcVector3.x					= 0;
						CalcManager.mCalcVector3.z					= 0;
						if(ROT_ADJUST) {
							CalcManager.mCalcVector3.y				 *= mEnemy[mEnemyMoveNo].GetRotPower();
						}
						mEnemy[mEnemyMoveNo].rigidbody.angularVelocity	= CalcManager.mCalcVector3 * -4;
					}
					mEnemy[mEnemyMoveNo].STATE_STOP_CHECK();
					mShotFlg	= true;
				}

				if(mEnemy[mEnemyMoveNo].IsStop() || mEnemy[mEnemyMoveNo].IsDrop()) {
					SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
					mShotFlg = false;
					// This guard is what lets the do-while end, since the loop needs at least one
					// enemy that has not dropped to stop on.
					if(!IsAllEnemyDestroy()) {
						do {
							mEnemyMoveNo = (mEnemyMoveNo + 1) % mEnemy.Length;
						} while(mEnemy[mEnemyMoveNo].IsDrop());
					}
				}
			}

			// IsPlayerDrop is called with -1 here, as elsewhere in these files.
			if(!SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(-1)) {
				Debug.Log("失敗");
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
		}
	}

	public bool IsAllEnemyDestroy() {
		for(int i = 0; i < mEnemy.Length; i++) {
			if(!mEnemy[i].IsDrop()) {
				return false;
			}
		}
		return true;
	}

	public bool IsAllEnemyStop() {
		for(int i = 0; i < mEnemy.Length; i++) {
			if(!mEnemy[i].IsStop() && !mEnemy[i].IsDrop()) {
				return false;
			}
		}
		return true;
	}
	
	public void SetFreezeFlg(bool _flg) {
		mFreezeFlg = _flg;
	}

	/// <summary>
	/// Raises the trigger event.
	/// </summary>
	/// <param name="_col">_col.</param>
	public void OnTriggerEnter(Collider _col)
	{
		if(_col.tag == Challenge_Data.TAG_PLAYER) {
			isMoveConditions	= false;
		} 
	}
}
