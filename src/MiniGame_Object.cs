/*
 * Follows a placed mini-game object through the states of StateBaseClass. It begins in a stop
 * check, becomes stopped once both linear and angular speed are at or below STOP_SPEED, and goes
 * back to checking if either rises above it. While checking, a tilt past FALL_CHECK_ROT on any
 * axis fails the game when FALL_NG_FLG is set. Touching a GoalCheck-tagged collider from the
 * stop-check, stop or standby state moves the object to the drop state and calls Drop, and may
 * also fail the game and play a death effect.
 */
using UnityEngine;

/// <summary>
/// Mini game_ object.
/// ミニゲームでおいてあるモノの状態管理のクラス
/// </summary>
public class MiniGame_Object : StateBaseClass
{
	[SerializeField]
	private float STOP_SPEED = 0.1f; // この速度以下であれば停止と判定

	[SerializeField]
	private bool FALL_NG_FLG; // 傾いたらアウトか

	[SerializeField]
	private Vector3 FALL_CHECK_ROT; // 各傾き角
	private bool mStopFlg; // 停止チェック終わった
	private bool mDropFlg; // 落っこっている
	public bool DROP_NG_FLG; // 落ちたらアウトチェック
	public bool DEATH_EFFECT_FLG;

	public ParticleSystem mDeathEffect;

	/// <summary>
	/// スタート時に呼ばれます
	/// </summary>
	private void Start()
	{
		// 停止チェックから開始
		STATE_STOP_CHECK();
	}

	/// <summary>
	/// 待機の初期処理です
	/// </summary>
	private void StateStandbyInit()
	{
	}

	/// <summary>
	/// 待機の処理です
	/// </summary>
	private void StateStandby()
	{
		Debug.Log("Standby");
	}

	/// <summary>
	/// 待機かどうか
	/// </summary>
	/// <returns>待機かどうか</returns>
	public bool IsStandby()
	{
		return IsState(StateStandby);
	}

	/// <summary>
	/// 停止中か確認する初期処理です
	/// </summary>
	public void STATE_STOP_CHECK()
	{
		SetState(StateStopCheck, true);
	}

	/// <summary>
	/// 停止中か確認する処理です
	/// </summary>
	private void StateStopCheck()
	{
		// 止まってたら
		if(CalcManager.Length(CalcManager.mVector3Zero,GetComponent<Rigidbody>().velocity) <= STOP_SPEED &&
		   CalcManager.Length(CalcManager.mVector3Zero,GetComponent<Rigidbody>().angularVelocity) <= STOP_SPEED){
			// There is no return here, so the tilt test below still runs on the step in which the
			// object is judged stopped.
			SetState(StateStopInit, StateStop, false);
		}

		// 傾いたらアウト
		if(FALL_NG_FLG){
			// With FALL_CHECK_ROT.x at 30, x readings from 30 through 330 count as tipped, leaving
			// only readings under 30 or over 330 as upright.
			if((transform.GetNegativeNumberRotation().x >= FALL_CHECK_ROT.x && transform.GetNegativeNumberRotation().x <= 360.0f - FALL_CHECK_ROT.x) ||
			   (transform.GetNegativeNumberRotation().y >= FALL_CHECK_ROT.y && transform.GetNegativeNumberRotation().y <= 360.0f - FALL_CHECK_ROT.y) ||
			   (transform.GetNegativeNumberRotation().z >= FALL_CHECK_ROT.z && transform.GetNegativeNumberRotation().z <= 360.0f - FALL_CHECK_ROT.z)){
				// Called on every step that the tilt lasts, not just once.
				SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameFailed(true);
			}
		}
	}

	/// <summary>
	/// 停止中かどうか
	/// </summary>
	/// <returns>停止中かどうか</returns>
	public bool IsStopCheck()
	{
		return IsState(StateStopCheck);
	}

	/// <summary>
	/// 停止時の初期処理です
	/// </summary>
	private void StateStopInit()
	{
		mStopFlg = true;
		Debug.Log("Stop");
	}

	/// <summary>
	/// 停止時の処理です
	/// </summary>
	private void StateStop()
	{
		// 動いたら
		if(CalcManager.Length(CalcManager.mVector3Zero,GetComponent<Rigidbody>().velocity) > STOP_SPEED ||
			CalcManager.Length(CalcManager.mVector3Zero,GetComponent<Rigidbody>().angularVelocity) > STOP_SPEED){
			SetState(StateStopCheck, true);
		}
	}

	/// <summary>
	/// 停止中かどうか
	/// </summary>
	/// <returns>停止中かどうか</returns>
	public bool IsStop()
	{
		return IsState(StateStop);
	}

	/// <summary>
	/// イベントの判定です
	/// </summary>
	/// <param name="col">コリジョン.</param>
	private void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Field")
		{
			return;
		}

		// 落ちたらアウト
		if(col.gameObject.tag == "GoalCheck"){
			// The drop state is left out of this test, so later GoalCheck hits while already
			// dropping do nothing and Drop is not repeated.
			if(IsStopCheck() || IsStop() || IsStandby()){
				SetState(StateDropInit, StateDrop, false);
				Drop();
				if(DROP_NG_FLG){
					Debug.Log("if(DROP_NG_FLG)");
					SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameFailed(true);
				}

				if(DEATH_EFFECT_FLG && mDeathEffect != null){
					// Moved under MiniGame_PlayerManager so the effect is no longer a child of
					// this object when it plays.
					mDeathEffect.transform.parent = SingletonCustom<MiniGame_PlayerManager>.Instance.transform;
					mDeathEffect.transform.position = transform.position;
					mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90.0f,0,0));
					mDeathEffect.Play();
				}
			}
		}
	}

	/// <summary>
	/// 落ちたときの処理
	/// </summary>
	public virtual void Drop (){
	}

	/// <summary>
	/// 落下中の初期処理
	/// </summary>
	private void StateDropInit()
	{
	}

	/// <summary>
	/// 落下中の処理
	/// </summary>
	private void StateDrop()
	{
	}

	/// <summary>
	/// 落ちているか
	/// </summary>
	/// <returns>落ちているか.</returns>
	public bool IsDrop()
	{
		return IsState(StateDrop);
	}

}
