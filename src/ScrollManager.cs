using UnityEngine;

/// <summary>
/// Drag scroller of the select screens. A touch drag moves mScrollObj along the line from where
/// it starts to the end anchor and keeps it on that stretch; the scroll bar knob, when there is
/// one, follows it and can be dragged too. With auto-scroll anchors (pages) the nearest anchor is
/// the current one, and on release the object glides onto it; ForcingMove glides to an anchor
/// and MovePos puts it there at once. Drag deltas are the UI camera's world units, taken as the
/// scroll object's local units.
/// </summary>
public class ScrollManager : MonoBehaviour
{
	private const float		MOVE_SPEED		= 10.0f;		// アンカーへ寄る速さ(残り距離に対する毎秒の割合)
	private const float		STOP_LENGTH		= 0.5f;			// アンカーに着いたとみなす距離

	public Transform		mScrollObj;						// スクロールするオブジェクト
	public Vector3			mEndAnchorPos;					// スクロールの終端(mScrollObjのローカル座標)
	public Vector3[]		mAutoScrollAnchor;				// 自動で寄るアンカー(ページ)
	public GameObject		mTouchArea;						// ドラッグを受け付ける範囲(なし:画面全体)
	public Transform		mScrollBarKnob;					// スクロールバーのつまみ(なし:バーなし)
	public Vector3			mScrollBarEndPos;				// つまみの終端(ローカル座標)

	private Vector3			mStartAnchorPos;				// スクロールの始端
	private Vector3			mKnobStartPos;					// つまみの始端
	private int				mNowAnchorNo;
	private bool			mDisableFlg;
	private bool			mTouchFlg;						// ドラッグ中
	private bool			mKnobTouchFlg;					// つまみをドラッグ中
	private bool			mMoveFlg;						// アンカーへ移動中
	private float			mScrollLength;					// 今回(最後)のドラッグの長さ
	private Vector3			mPrevTouchPos;

	void Awake()
	{
		mStartAnchorPos = mScrollObj.localPosition;
		if( mScrollBarKnob != null ){
			mKnobStartPos = mScrollBarKnob.localPosition;
		}
	}

	void Update()
	{
		TouchManager touch = SingletonCustom<TouchManager>.Instance;
		if( touch.CheckTouchFlg( TouchManager.TOUCH_TYPE.DOWN ) ){
			mScrollLength = 0.0f;
			if( !mDisableFlg ){
				mKnobTouchFlg	= mScrollBarKnob != null && touch.CheckHitObject( mScrollBarKnob.gameObject );
				mTouchFlg		= !mKnobTouchFlg && ( mTouchArea == null || touch.CheckHitObject( mTouchArea ) );
				mPrevTouchPos	= touch.GetTouchPos( TouchManager.TOUCH_TYPE.MAX );
			}
		}

		if( mTouchFlg || mKnobTouchFlg ){
			mMoveFlg = false;
			Vector3 delta = touch.GetTouchPos( TouchManager.TOUCH_TYPE.MAX ) - mPrevTouchPos;
			mPrevTouchPos += delta;
			mScrollLength = touch.MoveLength();
			if( mKnobTouchFlg ){
				Vector3 knobLine = mScrollBarEndPos - mKnobStartPos;
				SetScrollRate( GetScrollRate() + Vector3.Dot( delta, knobLine ) / knobLine.sqrMagnitude );
			}else{
				SetScrollRate( GetScrollRate() + GetRate( delta ) );
			}
			mNowAnchorNo = GetNearAnchorNo();

			//離したらアンカーへ
			if( !touch.TouchFlg() || mDisableFlg ){
				mTouchFlg = mKnobTouchFlg = false;
				mMoveFlg = mAutoScrollAnchor != null && mAutoScrollAnchor.Length > 0;
			}
		}

		if( mMoveFlg ){
			Vector3 target = mAutoScrollAnchor[mNowAnchorNo];
			mScrollObj.localPosition = Vector3.Lerp( mScrollObj.localPosition, target, Mathf.Min( 1.0f, MOVE_SPEED * Time.deltaTime ) );
			if( Vector3.Distance( mScrollObj.localPosition, target ) <= STOP_LENGTH ){
				mScrollObj.localPosition = target;
				mMoveFlg = false;
			}
			SetKnobPos();
		}
	}

	//始端0～終端1で、始端から_deltaだけ進んだ割合
	private float GetRate( Vector3 _delta )
	{
		Vector3 line = mEndAnchorPos - mStartAnchorPos;
		return line.sqrMagnitude > 0.0f ? Vector3.Dot( _delta, line ) / line.sqrMagnitude : 0.0f;
	}

	private float GetScrollRate()
	{
		return GetRate( mScrollObj.localPosition - mStartAnchorPos );
	}

	private void SetScrollRate( float _rate )
	{
		mScrollObj.localPosition = Vector3.Lerp( mStartAnchorPos, mEndAnchorPos, _rate );
		SetKnobPos();
	}

	private void SetKnobPos()
	{
		if( mScrollBarKnob != null ){
			mScrollBarKnob.localPosition = Vector3.Lerp( mKnobStartPos, mScrollBarEndPos, GetScrollRate() );
		}
	}

	private int GetNearAnchorNo()
	{
		int no = mNowAnchorNo;
		for( int i = 0; i < ( mAutoScrollAnchor == null ? 0 : mAutoScrollAnchor.Length ); i++ ){
			if( Vector3.Distance( mScrollObj.localPosition, mAutoScrollAnchor[i] ) < Vector3.Distance( mScrollObj.localPosition, mAutoScrollAnchor[no] ) ){
				no = i;
			}
		}
		return no;
	}

	private int ClampAnchorNo( int _anchorNo )
	{
		return Mathf.Clamp( _anchorNo, 0, mAutoScrollAnchor.Length - 1 );
	}

	//ドラッグを受け付けない(ダイアログ表示中など)
	public void SetDisableFlg( bool _flg )
	{
		mDisableFlg = _flg;
	}

	public int GetNowAnchorNo()
	{
		return mNowAnchorNo;
	}

	public void SetEndAnchorPos( float _x, float _y, float _z )
	{
		mEndAnchorPos = new Vector3( _x, _y, _z );
	}

	public Vector3 GetEndAnchorLocalPos()
	{
		return mEndAnchorPos;
	}

	public void SetAutoScrollAnchor( Vector3[] _anchor )
	{
		mAutoScrollAnchor = _anchor;
		mNowAnchorNo = ClampAnchorNo( mNowAnchorNo );
	}

	public Transform GetScrollObj()
	{
		return mScrollObj;
	}

	/// <summary>
	/// Length of the current drag, or of the last one until the next touch; a button taps only
	/// under a small length.
	/// </summary>
	public float GetScrollLength()
	{
		return mScrollLength;
	}

	//ドラッグ中かアンカーへ移動中
	public bool GetScrollFlg()
	{
		return mTouchFlg || mMoveFlg;
	}

	public bool IsTouchScrollBarKnob()
	{
		return mKnobTouchFlg;
	}

	/// <summary>
	/// Glides to the anchor; a number past either end stops at that end.
	/// </summary>
	public void ForcingMove( int _anchorNo )
	{
		mNowAnchorNo = ClampAnchorNo( _anchorNo );
		mMoveFlg = true;
	}

	//すぐにアンカーの位置へ
	public void MovePos( int _anchorNo )
	{
		mNowAnchorNo = ClampAnchorNo( _anchorNo );
		mMoveFlg = false;
		mScrollObj.localPosition = mAutoScrollAnchor[mNowAnchorNo];
		SetKnobPos();
	}
}
