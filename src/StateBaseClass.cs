using UnityEngine;

/// <summary>
/// Base of the state-driven behaviours: the current state is an update method run every frame, with an optional
/// init method run once when the state begins. mIntervalTime delays both; mStateTime counts the seconds spent in
/// the state. Nothing steps while the game is paused.
/// </summary>
public class StateBaseClass : MonoBehaviour
{
	public delegate void StateMethod();

	public enum PAUSE_LEVEL
	{
		NONE,
		GAME,
	}

	private static PAUSE_LEVEL	mPauseLevel = PAUSE_LEVEL.NONE;

	private StateMethod			mStateInit;
	private StateMethod			mStateUpdate;
	protected float				mStateTime;
	protected float				mIntervalTime;

	//初期化（最初に起きた時に１回）
	public virtual void Init()
	{
	}

	//有効になる度に呼ばれる
	public virtual void Resume()
	{
	}

	protected void Awake()
	{
		Init();
	}

	protected void OnEnable()
	{
		Resume();
	}

	//ステート実行
	protected void Update()
	{
		if(CheckPauseFlg(PAUSE_LEVEL.GAME))	return;
		if(mIntervalTime > 0f)
		{
			mIntervalTime -= Time.deltaTime;
			return;
		}
		if(mStateInit != null)
		{
			StateMethod init = mStateInit;
			StateMethod update = mStateUpdate;
			mStateInit = null;
			init();
			// The init may already have moved on to another state or set a delay.
			if(update != mStateUpdate || mStateInit != null || mIntervalTime > 0f)	return;
		}
		mStateTime += Time.deltaTime;
		if(mStateUpdate != null)	mStateUpdate();
	}

	public void SetState(StateMethod _update)
	{
		SetState(null, _update);
	}

	public void SetState(StateMethod _update, bool _flg)
	{
		SetState(null, _update);
	}

	public void SetState(StateMethod _init, StateMethod _update, bool _flg)
	{
		SetState(_init, _update);
	}

	//ステート設定（mIntervalTimeはそのまま）
	public void SetState(StateMethod _init, StateMethod _update)
	{
		mStateInit		= _init;
		mStateUpdate	= _update;
		mStateTime		= 0f;
	}

	public bool IsState(StateMethod _state)
	{
		return mStateUpdate == _state;
	}

	public StateMethod GetState()
	{
		return mStateUpdate;
	}

	public void ResetState()
	{
		SetState(null, null);
	}

	public static void SetPauseFlg(PAUSE_LEVEL _level)
	{
		mPauseLevel = _level;
	}

	public static bool CheckPauseFlg(PAUSE_LEVEL _level)
	{
		return mPauseLevel == _level;
	}
}
