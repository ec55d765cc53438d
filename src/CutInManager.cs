using UnityEngine;

/// <summary>
/// Shows the points just given (video ad, offer wall) for a moment over any screen.
/// </summary>
public class CutInManager : SingletonCustom<CutInManager>
{
	private const float		SHOW_TIME	= 2.0f;		// 表示時間

	public GameObject			mCutInObj;			// カットイン(このオブジェクトの子)
	public NumberSpriteManager	mPointNumber;		// 獲得ポイント

	private float				mShowTime;

	public void ShowCutIn( int _point )
	{
		mPointNumber.SetNumber( _point.ToString(), -1.0f, NumberSpriteManager.FONT_TYPE.MAX );
		mCutInObj.SetActive( true );
		mShowTime = SHOW_TIME;
	}

	void Update()
	{
		if( mShowTime > 0.0f ){
			mShowTime -= Time.deltaTime;
			if( mShowTime <= 0.0f ){
				mCutInObj.SetActive( false );
			}
		}
	}
}
