/*
 * Turns a touch drag into a flick of the player's eraser and decides when a turn ends. Update
 * records a press made while the eraser is in standby. On release with a long enough drag, it sets
 * the eraser's velocity and spin, calls STATE_STOP_CHECK and uses up one stock, and while dragging
 * it shows an aiming arrow through PuckArrowSetting. When MiniGame_MiniGameManager reports that
 * everything has stopped, a settled or fallen eraser either gets a new turn or sets mFinishFlg,
 * which reports the game as failed. SetEraser and SetCamera supply the eraser and 3D camera used
 * by Update and the arrow code.
 */
using UnityEngine;

public class MiniGame_PlayerManager : SingletonCustom<MiniGame_PlayerManager>
{
	/// <summary>
	/// Final scale of the flick velocity; it is applied negated, so the eraser travels opposite to
	/// the drag.
	/// </summary>
	private float PACK_SPEED		= 0.00045f;
	/// <summary>
	/// Fraction of mPuckSpeed that a drag must exceed to count; shorter drags cancel. For example,
	/// mPuckSpeed 200 gives a threshold of 60.
	/// </summary>
	private float CANCEL_POWER		= 0.3f;
	/// <summary>
	/// World distance from the eraser to the point the arrow aims at.
	/// </summary>
	private float ARROW_LENGTH		= 6.0f;
	/// <summary>
	/// Arrow growth stops once the drag reaches this multiple of mPuckSpeed.
	/// </summary>
	private const float ARROW_SCALE	= 1.8f;

	Camera	m3DCamera;

	MiniGame_Player mEraser;

	public GameObject[]	mStockObj;

	bool	mTouchFlg;

	float	mPuckSpeed;
	float	mEraserRot;

	public tk2dSpriteController mPuckArrow;

	Vector2 mPuckArrowDefScale;
	Vector2 mPuckArrowDefScaleBuf;

	bool	mGameStartFlg;

	/// <summary>
	/// Erasers left. Every flick and every APPEAR_ERASER subtracts one, so the value is -1 once the
	/// last eraser has been flicked.
	/// </summary>
	int		mStockNum;

	enum GAME_MODE
	{
		TIME,
		NUM,
	}
	GAME_MODE	mGameMode;
	bool	mFinishFlg;
	float	mFinishTime;

	//--------------------------------
	// 初期化
	//--------------------------------
	void Awake()
	{
		mTouchFlg			= false;
		
		// Kept unchanged; PuckArrowSetting derives the camera-adjusted size from it each time.
		mPuckArrowDefScaleBuf	= mPuckArrow.Scale;
		mPuckSpeed		= MiniGame_Data.GetPuckStatusMiniGame( SingletonCustom<MiniGame_MiniGameManager>.Instance.GetPlayerUserNo(-1) ).mSpeed;
		mEraserRot		= MiniGame_Data.GetPuckStatusMiniGame( SingletonCustom<MiniGame_MiniGameManager>.Instance.GetPlayerUserNo(-1) ).mRot;

		mGameStartFlg			= false;

		mGameMode			= GAME_MODE.NUM;

		mStockNum		= MiniGame_Data.mMiniGameData[Scene_MiniGame.GetSelectMiniGameNo()].mStockNum;
		UpdateStockObj();
		
		mFinishTime			= 0.0f;

	}

	//--------------------------------
	public void APPEAR_ERASER()
	{
		mEraser.STATE_APPER();
		mStockNum--;
		UpdateStockObj();
	}

	//--------------------------------
	// 更新
	//--------------------------------
	void Update()
	{
		if( mFinishFlg == true ) {
			mFinishTime	+= Time.deltaTime;

			// mFinishTime starts at 0 and only grows, so failure is reported on every frame from
			// the first one after mFinishFlg is set.
			if( 0.0f <= mFinishTime ) {
				Debug.Log( "if(mFinishTime >= 1.0f)" );
				SingletonCustom<MiniGame_MiniGameManager>.Instance.SetGameFailed(true);
			}
		}

		//　チャレンジクリアではギブアップできない
		if( mGameStartFlg == false ||  mFinishFlg == true || SingletonCustom<MiniGame_MiniGameManager>.Instance.IsGameClear() == true ||
			SingletonCustom<MiniGame_MiniGameManager>.Instance.IsGameFailed() == true || StateBaseClass.CheckPauseFlg( StateBaseClass.PAUSE_LEVEL.GAME ) ) {
			return;
		}

		//--------------------------------
		//--------------------------------
		if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.DOWN, 0 ) == true && mEraser.IsStandby() == true ) {
			mTouchFlg	= true;
		}

		if( mTouchFlg == true && SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.UP, 0 ) == true ) {
			mTouchFlg	= false;

			// A drag of 30 percent of mPuckSpeed or less is a cancel: mTouchFlg is still cleared
			// but nothing moves.
			if( SingletonCustom<TouchManager>.Instance.MoveLength(0) > mPuckSpeed * CANCEL_POWER ) {
				mEraser.rigidbody.constraints	= RigidbodyConstraints.None;

				//　力を設定
				CalcManager.mCalcVector3	= SingletonCustom<TouchManager>.Instance.MoveDir(0);
				// The velocity is MoveDir times the square of the drag length, capped at
				// mPuckSpeed, times -PACK_SPEED. For example, with mPuckSpeed 100, a drag of 50
				// gives 2500 * -0.00045 = -1.125, and any drag of 100 or more gives -4.5.
				if( SingletonCustom<TouchManager>.Instance.MoveLength(0) > mPuckSpeed ) {
					CalcManager.mCalcVector3	*= Mathf.Pow( mPuckSpeed, 2.0f );
				}
				else {
					CalcManager.mCalcVector3	*= Mathf.Pow( SingletonCustom<TouchManager>.Instance.MoveLength(0), 2.0f );
				}
				CalcManager.mCalcVector3	*= -PACK_SPEED;
				// Screen y becomes world z and y is cleared, so the flick stays in the horizontal
				// plane.
				CalcManager.mCalcVector3.z	= CalcManager.mCalcVector3.y;
				CalcManager.mCalcVector3.y			= 0.0f;

				mEraser.rigidbody.velocity			= CalcManager.mCalcVector3;

				// The shared scratch vector is reused for spin around Y only. For example,
				// mEraserRot 10 and GetEraserRot 0.5 give -5; results beyond plus or minus 10 are
				// clamped.
				CalcManager.mCalcVector3.y			= GetEraserRot() * -1.0f * mEraserRot;
				//　力差
				if( CalcManager.mCalcVector3.y > mEraserRot ) {
					CalcManager.mCalcVector3.y	= mEraserRot;
				}
				else if( CalcManager.mCalcVector3.y < -mEraserRot ) {
					CalcManager.mCalcVector3.y	= -mEraserRot;
				}
				CalcManager.mCalcVector3.x			= 0.0f;
				CalcManager.mCalcVector3.z			= 0.0f;
				mEraser.rigidbody.angularVelocity	= CalcManager.mCalcVector3;

				mEraser.STATE_STOP_CHECK();

				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_FLIP);

				mStockNum--;
			}
		}
		// The arrow is shown only while a press is held with a drag long enough to flick.
		mPuckArrow.gameObject.SetActive( mTouchFlg == true && SingletonCustom<TouchManager>.Instance.MoveLength(0) > mPuckSpeed * CANCEL_POWER );
		if( mPuckArrow.gameObject.activeSelf == true ) {
			PuckArrowSetting();
		}

		if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsAllStop() == true ) {
			if( mEraser.IsStopDecision() == true ) {
				Debug.Log( "if (mEraser.IsStopDecision())" );

				// Below 0 means the last eraser has been flicked; the game finishes only if it is
				// not cleared and the defense check agrees, otherwise this repeats on later
				// frames. With stock left, the next turn starts either from the start pose or in
				// place, and the stock icons are refreshed.
				if( mStockNum < 0 ) {
					if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsGameClear() == false ) {
						if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsDefenseMiniGameFinish() == true ) {
							mFinishFlg	= true;
							Debug.Log( "残弾無し" );
						}
					}
				}
				else {
					if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsPlayerResetPos() == true ) {
						mEraser.STATE_APPER();
					}
					else {
						mEraser.STATE_STANDBY();
					}

					UpdateStockObj();
				}
			}

			// A fallen eraser gets another turn only if stock remains and positions are reset; in
			// every other case the game finishes.
			if( mEraser.IsDropDecision() == true ) {
				if( mStockNum >= 0 ) {
					if( SingletonCustom<MiniGame_MiniGameManager>.Instance.IsPlayerResetPos() == true ) {
						mEraser.STATE_APPER();

						UpdateStockObj();
					}
					else{
						mFinishFlg	= true;
						Debug.Log( "自機落下" );
					}
				}
				else {
					mFinishFlg	= true;
					Debug.Log( "自機落下" );

				}
			}
		}
	}
	//--------------------------------
	// パック回転割合取得
	//--------------------------------
	float GetEraserRot()
	{
		//--------------------------
		// パックの方向はDOWNとUPで決定する
		Vector3 v1,v2;
		// The first direction runs from the release point to the press point, which is the flick
		// direction. The second runs from the release point to the eraser's screen position mapped
		// into the main camera's world. Their Vec2Cross decides the spin's direction and size, so
		// it depends on where the drag lies relative to the eraser.
		Vector3 v3 = SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.DOWN, 0) - SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.UP, 0);
		v1 = v3.normalized;
		//--------------------------

		//--------------------------
		// パック角度はUPと中心点から角度求めるで比較
		v2 = ( SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser.gameObject.transform.position)) - SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.UP, 0) ).normalized;
		
		CalcManager.mCalcFloat = CalcManager.Vec2Cross( v1, v2 );
		return CalcManager.mCalcFloat;
		//--------------------------
	}
	//--------------------------------
	//　パック向いてる角度設定
	//--------------------------------
	public void PuckArrowSetting()
	{
		Debug.Log( "PuckArrowSetting" );
		// Maps the eraser's 3D position to a screen point and then into the main camera's world,
		// so the arrow sits over the eraser; this overwrites the shared CalcManager.mCalcVector3.
		CalcManager.mCalcVector3	= SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint( m3DCamera.WorldToScreenPoint(mEraser.transform.position) );
		mPuckArrow.transform.position	= CalcManager.mCalcVector3;

		// The base size shrinks as the 3D camera's field of view grows relative to
		// Define.CAMERA_DEF_SIZE.
		mPuckArrowDefScale	= mPuckArrowDefScaleBuf / ( m3DCamera.fieldOfView / Define.CAMERA_DEF_SIZE );
		// For example, with mPuckSpeed 100 and a drag of 90: 90 / 100 * 1.8 = 1.62, and 1.62 / 1.5
		// = 1.08 is added to the base Y scale. Drags of 180 or more cap the addition at 2.16.
		mPuckArrow.ScaleY	= mPuckArrowDefScale.y + ( ( SingletonCustom<TouchManager>.Instance.MoveLength(0) > mPuckSpeed * ARROW_SCALE ? mPuckSpeed * ARROW_SCALE : SingletonCustom<TouchManager>.Instance.MoveLength(0) ) / mPuckSpeed * ARROW_SCALE ) / 1.5f;

		mArrowCenterPos	= mEraser.transform.position;
		mArrowCenterPos.y	+= 0.05f;
		// The drag angle is held briefly in the y slot. It is turned into a unit vector on the X-Z
		// plane and negated, so the aim point lies ARROW_LENGTH units from the eraser opposite to
		// the drag, the way the flick will send it.
		CalcManager.mCalcVector3.y	= Mathf.Atan2( 
			SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.MOVE, 0).y - SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.DOWN, 0).y, 
			SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.MOVE, 0).x - SingletonCustom<TouchManager>.Instance.GetTouchPos( TouchManager.TOUCH_TYPE.DOWN, 0).x );
		CalcManager.mCalcVector3.x	= Mathf.Cos( CalcManager.mCalcVector3.y );
		CalcManager.mCalcVector3.z	= Mathf.Sin( CalcManager.mCalcVector3.y );
		CalcManager.mCalcVector3.y	= 0.0f;
		CalcManager.mCalcVector3		*= -1.0f;
		mArrowCenterPos		= SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint( m3DCamera.WorldToScreenPoint( mArrowCenterPos + CalcManager.mCalcVector3 * ARROW_LENGTH ) );
		// 57.29578 converts radians to degrees; the arrow turns along the line between its
		// position and the aim point, with a 90 degree offset.
		mPuckArrow.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, Mathf.Atan2( mPuckArrow.transform.position.y - mArrowCenterPos.y , mPuckArrow.transform.position.x - mArrowCenterPos.x ) * 57.29578f + 90.0f );
	}

	public void SetCamera( Camera _camera )	
	{
		m3DCamera	= _camera;
	}

	public void SetEraser( MiniGame_Player _eraser )
	{ 
		// Parents the eraser under this manager.
		mEraser = _eraser;
		mEraser.transform.parent	= transform;
	}

	public void SetGameStartFlg( bool _flg )	{ mGameStartFlg	= _flg; }

	public bool GetFinishFlg()					{ return mFinishFlg; }
	//--------------------------------
	//　ストックオブジェクトの更新
	//--------------------------------
	public void UpdateStockObj()
	{
		// Icon i is shown only while i is below mStockNum. For example, 2 shows icons 0 and 1, and
		// 0 or -1 hides all icons.
		for( int i=0;i<mStockObj.Length;i++ ) {
			mStockObj[i].SetActive( mStockNum > i );
		}
	}

	//--------------------------------
	//　取得
	//--------------------------------
	Vector3	mArrowCenterPos;
	public bool GetGameStartFlg()	{ return mGameStartFlg; }
	public int GetStockNum()		{ return mStockNum; }
	public bool IsPlayerStop()		{ return mEraser.IsStop(); }
	public MiniGame_Player GetMyEraser() { return mEraser; }
}
