/*
 * Drives the computer-controlled pieces in a melee. Each piece in mBattleEraserList has its own
 * countdown, and when it runs out the piece is launched at either the player's piece or another
 * live enemy. The target is chosen at random, the player only while alive, and the player becomes
 * the only target once no other enemy is left. The launch direction is rotated on the XZ plane by
 * a random angle within ENEMY_ERROR degrees, spin is added from GetRotPower, and the timer resets
 * to 1–2 seconds. Nothing runs before the game starts or after fail, clear or once-fail.
 */
using UnityEngine;

public class Challenge_Brawl : MonoBehaviour
{
    [SerializeField]
    Challenge_Enemy[] mBattleEraserList;	// プレイヤー以外の標的のリスト
	/// <summary>
	/// One countdown in seconds per entry of mBattleEraserList, matched by index; the piece attacks
	/// when its value reaches zero or below.
	/// </summary>
	private float[] mAtaackInterval;	// 攻撃の間隔
	private Vector3 attackTargetPos;	// 標的の座標

	private float ENEMY_DIR_TILT;	// 標的の角度ズレ幅

	private float ATTACK_INTERVAL = 2.0f;
	[SerializeField] float ENEMY_ERROR = 5.0f;

    // Use this for initialization
    void Start()
    {
		// ラジアンに変換
		ENEMY_DIR_TILT = ((0.017453292f) * ENEMY_ERROR);	// ラジアンへ変換(度数法 × π/180)(単位角を変更)

        mAtaackInterval = new float[mBattleEraserList.Length];
        for (int i = 0; i < mBattleEraserList.Length; ++i)
        {
            // Staggers the first attacks so piece i first fires i + 0.5 seconds of counted time
            // after start; with three pieces that is 0.5, 1.5 and 2.5 seconds.
            mAtaackInterval[i] = 0.5f + i;
        }

        for (int i = 0; i < mBattleEraserList.Length; i++ )
        {
            // Each piece starts in stop checking, and Update skips a piece while IsStopCheck is
            // true.
            mBattleEraserList[i].STATE_STOP_CHECK();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false)
            return;

        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }

        for (int i = 0; i < mBattleEraserList.Length; i++)
        {
			// 標的が死んでたら意味ない
			if (mBattleEraserList[i].IsDrop())
				continue;

            // 停止チェックしてる最中なら意味ない
            if (mBattleEraserList[i].IsStopCheck())
                continue;

			// 全標的死んでいたら攻撃する意味なし
			if (IsAllDestroyOtherThanMyOwn(i)) 
				continue;


            // The timer only runs for a live, settled piece that still has something to hit, so
            // time spent moving or dropped does not count.
            mAtaackInterval[i] -= Time.deltaTime;

            if (mAtaackInterval[i] <= 0)
            {
				// retarget is set when the inner random draw finds no other live enemy; the outer
				// loop then repeats the choice, and the first condition sends the shot at the
				// player.
				bool retarget;
				do
				{
					retarget = false;
					// Shot speed is shoot power divided by 17, so a power of 34 gives a speed of
					// 2; it sits in mCalcFloat until the direction is scaled, before that field is
					// reused for the tilt angle.
					CalcManager.mCalcFloat = (mBattleEraserList[i].GetShootPower() / 17.0f);

					// 他の標的が全滅していたらプレイヤーしか標的がない
					if (IsAllDestroyOtherThanMyOwn(i, false) || 
						((Random.Range(0, 2) == 0) && (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() == false)))		// ランダムでプレイヤーに当てる。ただし、プレイヤーが生きている時のみ
					{
						// プレイヤーが標的 
						attackTargetPos = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.position;
					}
					else
					{
						do
						{
							if (IsAllDestroyOtherThanMyOwn(i, false) == true || IsAllDestroyOtherThanMyOwn(i) == true)
							{
								Debug.Log("[" + i + "] : 無限ループのため対象を再照合する");
								retarget = true;
								break;
							}

							// Draws indexes until one that is neither this piece nor dropped; the
							// guard above breaks out when no such index exists.
							CalcManager.mCalcInt = Random.Range(0, mBattleEraserList.Length);
							// プレイヤー以外が標的
						} while (CalcManager.mCalcInt == i || mBattleEraserList[CalcManager.mCalcInt].IsDrop() == true);

						if (retarget == false)
							attackTargetPos = mBattleEraserList[CalcManager.mCalcInt].transform.position;
					}
				} while (retarget);

                // 標的は計算
                CalcManager.mCalcVector3 = 
					Vector3.Normalize(attackTargetPos - mBattleEraserList[i].transform.position) * CalcManager.mCalcFloat;

                // ちょっと標的ズラす
                Vector3 temp = CalcManager.mCalcVector3;

                // Random tilt in radians; with ENEMY_ERROR at 5 degrees this is roughly ±0.087.
                CalcManager.mCalcFloat = Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
                // Standard 2D rotation about the Y axis, which keeps the horizontal speed
                // unchanged; y is then forced to 0 so the launch is flat.
                temp.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
                temp.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
                temp.y = 0;

                mBattleEraserList[i].rigidbody.velocity = temp;

                // Spin about Y equals horizontal speed times GetRotPower, negated and scaled by 4
                // below; speed 2 with rot power 1.5 gives an angular velocity y of -12.
                CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, temp) * mBattleEraserList[i].GetRotPower();
                CalcManager.mCalcVector3.x = 0.0f;
                CalcManager.mCalcVector3.z = 0.0f;

                mBattleEraserList[i].rigidbody.angularVelocity = (CalcManager.mCalcVector3 * (-4));

                mBattleEraserList[i].STATE_STOP_CHECK();
                mBattleEraserList[i].STATE_STOP_CHECK();
                // Next attack comes 1 to 2 seconds later, since ATTACK_INTERVAL is 2.
                mAtaackInterval[i] = Random.Range(1.0f, ATTACK_INTERVAL);
            }
        }
    }

    /// <summary>
    /// True when every piece except index _no is dropped and, if _includingPlayer is true, the
    /// player's piece is dropped too. With the player excluded and only one piece in the list, it
    /// returns true.
    /// </summary>
    public bool IsAllDestroyOtherThanMyOwn(int _no, bool _includingPlayer = true) 
	{
        // プレイヤーを考慮する場合 かつ 生きている場合は当然ダメ
        if (_includingPlayer == true && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() == false)
			return false;

		// プレイヤーを考慮しない場合
		for (int i = 0; i < mBattleEraserList.Length; i++)
		{
			// 自分以外の消しゴムのうち、1個でも生きている場合ダメ
			if (i != _no && mBattleEraserList[i].IsDrop() == false)
				return false;
		}

		// すべて破壊されていれば攻撃しない
		return true;
	}
}
