/*
 * Holds one challenge stage's settings and runs its clear check while the stage is played.
 * STATE_CLEAR_CHECK picks a check state from the clear type, and that state tests the stage's
 * objects each time it runs. A check only counts when the game has started, has not ended, and
 * every object and the players are at rest. A met condition reports the clear to the stage manager
 * and then drops the check state. The objects list can grow through AddObject, and every count
 * reads the current list.
 */
using UnityEngine;

/// <summary>
/// ステージ情報(ひとりでチャレンジ用): the settings of one stage prefab, read through
/// Challenge_StageManager, and the common clear check chosen by mClearType. Stages of type OTHER are
/// judged by their own scripts.
/// </summary>
public class Challenge_Stage : StateBaseClass
{
	/// <summary>
	/// Index 0 is the first spawn point; each reset moves to the next.
	/// </summary>
	public GameObject[] mPlayerAnchor;						// プレイヤー出現アンカー(0:最初、リセット毎に次へ)
	[SerializeField]
	private Challenge_Object[] mObject = new Challenge_Object[0];	// ステージのオブジェクト群
	[SerializeField]
	private Challenge_Data.ClearType mClearType;			// クリアタイプ
	[SerializeField]
	private int CLEAR_NEED_NUM = -1;						// クリア必要数(-1:ターゲット全部)

	public bool PLAYER_RESET_POS;							// ターン毎にプレイヤーを出現位置に戻すか
	public bool PLAYER_RESET_POS_WHEN_DROP;					// 落ちたプレイヤーを出現位置に戻すか
	public bool PLAYER_STAY;								// 撃ったプレイヤーをその場に残すか
	public bool PLAYER_STAY_ADD_RIGIDBODY;					// 残すプレイヤーにRigidbodyを加えるか
	public bool PLAYER_DROP_NG;								// プレイヤーが落ちたら失敗か
	public bool NOT_FAILED_WITH_STOCK_EMPTY;				// ストックが無くなっても失敗にしないか
	public bool NOT_AGAIN_STOP_CHECK;						// 止まった後は当たっても停止確認に戻さないか
	public bool NOT_SHOT_INTERVAL;							// 止まる前に撃ち直せるか
	public bool ENEMY;										// プレイヤー以外の攻撃者がいるか
	public bool RESTART_DIRECTION;							// リトライ時もスタート演出を出すか
	public float STOP_TIME_LIMIT = -1.0f;					// プレイヤーの停止制限時間(0以下:プレイヤーの既定値)
	public float START_DELAY_TIME;							// スタート演出に足す時間
	public float PLAYER_STOP_SPEED_MAG = 1.0f;				// プレイヤーの停止速度の倍率
	public PartyMode_Stage.PlayerConstraints mPlayerConstraints = new PartyMode_Stage.PlayerConstraints();

	// ステージクリアチェック開始
	public void STATE_CLEAR_CHECK()
	{
		// Any clear type outside these three sets no state, so no common check runs for it.
		switch( mClearType )
		{
			case Challenge_Data.ClearType.TARGET_DROP:
				SetState( StateTargetDrop, true );
				break;
			case Challenge_Data.ClearType.TARGET_FALL:
				SetState( StateTargetFall, true );
				break;
			case Challenge_Data.ClearType.TARGET_DEFENSE:
				SetState( StateTargetDefense, true );
				break;
		}
	}

	// 判定できる状態か: game running, every object and the players at rest
	private bool IsCheckTiming()
	{
		// All four conditions must hold at once. Either the players have stopped moving, or they
		// are on standby.
		return SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() &&
			!SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd() && IsAllStop() &&
			( SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop( -1 ) || SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby() );
	}

	private void StateTargetDrop()
	{
		// Only objects tagged Target are counted. They are compared with the needed number, not
		// required to match it exactly.
		if( IsCheckTiming() && GetTargetNum( IsDrop ) >= GetClearNeedNum() )
			StageClear();
	}

	private void StateTargetFall()
	{
		if( IsCheckTiming() && GetTargetNum( IsFall ) >= GetClearNeedNum() )
			StageClear();
	}

	// 守りきり: the last shot has settled and no target dropped or fell
	private void StateTargetDefense()
	{
		// A clear needs no stock left and no target fallen. Since fallen includes dropped, one
		// dropped target blocks the clear.
		if( IsCheckTiming() && SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock() && GetTargetNum( IsFall ) == 0 )
			StageClear();
	}

	private void StageClear()
	{
		SingletonCustom<Challenge_StageManager>.Instance.SetGameClear( true );
		// Setting no state ends the check, so the clear is reported from this state only once.
		SetState( null, true );
	}

	static bool IsDrop( Challenge_Object _obj ) { return _obj.IsDrop(); }
	static bool IsFall( Challenge_Object _obj ) { return _obj.IsFall(); }	// 落ちたものも含む

	// 条件に合うターゲットの数(null:全部)
	private int GetTargetNum( System.Func<Challenge_Object, bool> _check )
	{
		int num = 0;
		for( int i = 0; i < mObject.Length; i++ )
		{
			// A null check counts every Target-tagged object. Objects with other tags are never
			// counted.
			if( Challenge_Data.CheckTagTarget( mObject[i].gameObject ) && ( _check == null || _check( mObject[i] ) ) )
				num++;
		}
		return num;
	}

	private int GetClearNeedNum()
	{
		return CLEAR_NEED_NUM == -1 ? GetTargetNum( null ) : CLEAR_NEED_NUM;
	}

	// 守りきりステージは、ターゲットを失った時だけストック切れで終わる
	public bool IsDefenseChallengeFinish()
	{
		// Outside the defense check this always returns true. Inside it, the stage finishes only
		// once some target has fallen: with none fallen it returns false.
		if( IsState( StateTargetDefense ) )
			return GetTargetNum( IsFall ) > 0;
		return true;
	}

	// オブジェクトがすべて停止か落下しているか
	public bool IsAllStop()
	{
		for( int i = 0; i < mObject.Length; i++ )
		{
			// A dropped object counts as stopped. An empty list returns true.
			if( !mObject[i].IsStop() && !mObject[i].IsDrop() )
				return false;
		}
		return true;
	}

	public Challenge_Object[] GetObjectList() { return mObject; }

	public void AddObject( Challenge_Object[] _objList )
	{
		// A new array replaces the old one. An array taken earlier from GetObjectList does not see
		// the added objects.
		Challenge_Object[] list = new Challenge_Object[mObject.Length + _objList.Length];
		mObject.CopyTo( list, 0 );
		_objList.CopyTo( list, mObject.Length );
		mObject = list;
	}

	public bool IsPlayerResetPos() { return PLAYER_RESET_POS; }
	public bool IsPlayerResetPosWhenDrop() { return PLAYER_RESET_POS_WHEN_DROP; }
	public bool IsPlayerStay() { return PLAYER_STAY; }
	public bool IsPlayerStayAddRigidbody() { return PLAYER_STAY_ADD_RIGIDBODY; }
	public bool IsPlayerDropNG() { return PLAYER_DROP_NG; }
	public bool IsNotFailedWithStockEmpty() { return NOT_FAILED_WITH_STOCK_EMPTY; }
	public bool IsNotAgainStopCheck() { return NOT_AGAIN_STOP_CHECK; }
	public bool IsNotShotInterval() { return NOT_SHOT_INTERVAL; }
	public bool IsEnemy() { return ENEMY; }
	public bool IsRestartDirection() { return RESTART_DIRECTION; }
	public float GetStopTimeLimit() { return STOP_TIME_LIMIT; }
	public float GetStartDelayTime() { return START_DELAY_TIME; }
	public float GetPlayerStopSpeedMag() { return PLAYER_STOP_SPEED_MAG; }

	// 固定の有無を返す
	public bool IsFreezePX() { return mPlayerConstraints.px; }
	public bool IsFreezePY() { return mPlayerConstraints.py; }
	public bool IsFreezePZ() { return mPlayerConstraints.pz; }
	public bool IsFreezeRX() { return mPlayerConstraints.rx; }
	public bool IsFreezeRY() { return mPlayerConstraints.ry; }
	public bool IsFreezeRZ() { return mPlayerConstraints.rz; }
}
