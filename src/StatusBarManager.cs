/*
 * Shows the first _num status bars, makes every bar transparent, then fades the bars in one at a
 * time through the state set with SetState.
 */
using UnityEngine;

// クラスの宣言
public class StatusBarManager : StateBaseClass {

    // メンバ変数の定義
    public tk2dSpriteController[]           mStatusBar;
    public float                            ANIMATION_TIME;
    private int                             mAnimationNo;

    // Use this for initialization
	public override void Init () {
	
	}
	
    public void SetStatusBar( int _num )
    {
        for( int i = 0; i < mStatusBar.Length; i ++ )
        {
            if( i < _num )
            {
                mStatusBar[i].gameObject.SetActive( true );
            }
            else
            {
                mStatusBar[i].gameObject.SetActive( false );
            }

            mStatusBar[i].ColorA = 0.0f;
        }

        mAnimationNo = 0;

        SetState( StateBarAnimation, true );
    }

    public void StateBarAnimation()
    {
        // Alpha is mStateTime / ANIMATION_TIME, e.g. 0.25 of 0.5 gives 0.5. At the limit the bar
        // becomes fully opaque, the next bar starts from zero time, and after the last one the
        // state is cleared. Hidden bars are faded in too.
        mStatusBar[mAnimationNo].ColorA = mStateTime / ANIMATION_TIME;

        if( mStateTime >= ANIMATION_TIME )
        {
            mStatusBar[mAnimationNo].ColorA = 1.0f;
            mAnimationNo ++;

            if( mAnimationNo >= mStatusBar.Length )
            {
                SetState( null, true );
            }

            mStateTime = 0.0f;
        }
    }
}
