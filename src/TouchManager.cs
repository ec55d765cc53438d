using UnityEngine;

/// <summary>
/// The touch read from Input once a frame (the mouse stands for the first finger, the one every
/// caller follows): where it went down, last moved and came up, whether it did so this frame,
/// and the drag from the down point. Positions come as screen points, or as world points of the
/// UI camera (GlobalCameraManager), the units the drag lengths are measured in.
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	public enum TOUCH_TYPE
	{
		DOWN,		// 押した
		UP,			// 離した
		MOVE,		// 動かした
		MAX,		// 現在位置
	}

	private int			mFrameCount		= -1;
	private bool		mTouchFlg;
	private bool[]		mTypeFlg		= new bool[(int)TOUCH_TYPE.MAX];
	private Vector3[]	mScreenPos		= new Vector3[(int)TOUCH_TYPE.MAX + 1];
	private Vector3		mDeltaPos;

	void Update()
	{
		UpdateTouch();
	}

	/// <summary>
	/// Runs once a frame, from Update or from the first query of the frame, whichever comes first.
	/// </summary>
	private void UpdateTouch()
	{
		if( mFrameCount == Time.frameCount ){
			return;
		}
		mFrameCount = Time.frameCount;

		Vector3 pos = Input.mousePosition;
		mTypeFlg[(int)TOUCH_TYPE.DOWN]	= Input.GetMouseButtonDown( 0 );
		mTypeFlg[(int)TOUCH_TYPE.UP]	= Input.GetMouseButtonUp( 0 );
		if( mTypeFlg[(int)TOUCH_TYPE.DOWN] ){
			mScreenPos[(int)TOUCH_TYPE.DOWN]	= pos;
			mScreenPos[(int)TOUCH_TYPE.MOVE]	= pos;
			mScreenPos[(int)TOUCH_TYPE.MAX]		= pos;
		}
		mDeltaPos = ( mTouchFlg || mTypeFlg[(int)TOUCH_TYPE.DOWN] ) ? pos - mScreenPos[(int)TOUCH_TYPE.MAX] : Vector3.zero;
		mTouchFlg = Input.GetMouseButton( 0 );
		mTypeFlg[(int)TOUCH_TYPE.MOVE] = mTouchFlg && mDeltaPos != Vector3.zero;
		if( mTypeFlg[(int)TOUCH_TYPE.MOVE] ){
			mScreenPos[(int)TOUCH_TYPE.MOVE] = pos;
		}
		if( mTypeFlg[(int)TOUCH_TYPE.UP] ){
			mScreenPos[(int)TOUCH_TYPE.UP] = pos;
		}
		mScreenPos[(int)TOUCH_TYPE.MAX] = pos;
	}

	/// <summary>
	/// DOWN, UP: this frame; MOVE: held and moved this frame; MAX: held.
	/// </summary>
	public bool CheckTouchFlg( TOUCH_TYPE _type, int _fingerNo = 0 )
	{
		UpdateTouch();
		return _type == TOUCH_TYPE.MAX ? mTouchFlg : mTypeFlg[(int)_type];
	}

	public bool CheckTouchDown( int _fingerNo = 0 )
	{
		return CheckTouchFlg( TOUCH_TYPE.DOWN, _fingerNo );
	}

	//押しているか
	public bool TouchFlg( int _fingerNo = 0 )
	{
		UpdateTouch();
		return mTouchFlg;
	}

	public int GetTouchCount()
	{
		return Input.touchCount;
	}

	/// <summary>
	/// Screen point where the touch went down, came up or last moved; MAX is where it is now.
	/// </summary>
	public Vector3 GetTouchScreenPos( TOUCH_TYPE _type, int _fingerNo = 0 )
	{
		UpdateTouch();
		return mScreenPos[(int)_type];
	}

	/// <summary>
	/// The same point in the UI camera's world.
	/// </summary>
	public Vector3 GetTouchPos( TOUCH_TYPE _type, int _fingerNo = 0 )
	{
		return SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint( GetTouchScreenPos( _type, _fingerNo ) );
	}

	/// <summary>
	/// Screen movement since the last frame while touching.
	/// </summary>
	public Vector3 GetMouseDeltaPos()
	{
		UpdateTouch();
		return mDeltaPos;
	}

	/// <summary>
	/// Drag from the down point to where the touch is now, or where it came up once released.
	/// </summary>
	private Vector3 GetMoveVector( int _fingerNo )
	{
		return GetTouchPos( TouchFlg( _fingerNo ) ? TOUCH_TYPE.MAX : TOUCH_TYPE.UP, _fingerNo ) - GetTouchPos( TOUCH_TYPE.DOWN, _fingerNo );
	}

	public float MoveLength( int _fingerNo = 0 )
	{
		return GetMoveVector( _fingerNo ).magnitude;
	}

	public Vector3 MoveDir( int _fingerNo = 0 )
	{
		return GetMoveVector( _fingerNo ).normalized;
	}

	//押したまま_length以上動かしたか
	public bool CheckTouchMove( int _fingerNo, float _length )
	{
		return TouchFlg( _fingerNo ) && MoveLength( _fingerNo ) > _length;
	}

	/// <summary>
	/// True while the touch is on the object's collider, the first one seen through the UI camera.
	/// </summary>
	public bool CheckHitObject( GameObject _obj, int _fingerNo = 0 )
	{
		if( !TouchFlg( _fingerNo ) ){
			return false;
		}
		Camera camera = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera;
		RaycastHit hit;
		return Physics.Raycast( camera.ScreenToWorldPoint( GetTouchScreenPos( TOUCH_TYPE.MAX, _fingerNo ) ), camera.transform.forward, out hit, Mathf.Infinity ) && hit.collider.gameObject == _obj;
	}
}
