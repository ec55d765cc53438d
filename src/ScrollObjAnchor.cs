/*
 * Fills one page of the eraser-selection scroll with buttons, in one of two modes chosen by
 * pageType. On a custom page, each button slot gets a display-only model built from stored custom
 * eraser data, and that model is rebuilt on enable if the data changed. On other pages,
 * SetPageData copies the eraser number list, sets the scroll end and places the coming-soon
 * objects. FixedUpdateProcess then recycles a fixed pool of buttons as the view scrolls. Both the
 * recycling and the enable-time refresh wait on isInit, so SetPageData must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using CalculateUtility;

public class ScrollObjAnchor : MonoBehaviour
{
    /// <summary>
    /// Only CUSTOM is tested on its own; every other value takes the list-driven path.
    /// </summary>
    public enum PageType
    {
        NORMAL,
        SPECIAL,
        DELUXE,
        CUSTOM,
    }

    [SerializeField, Header( "ページタイプ" )]
    private PageType pageType;
    /// <summary>
    /// The page's own copy of eraser numbers, indexed by button number; it stays null until
    /// SetPageData runs on a non-custom page.
    /// </summary>
    private int[] eraserNoList;
    /// <summary>
    /// On non-custom pages each button shows the eraserNoList entry at its current button number;
    /// on the custom page, slot i shows custom eraser i + ERASER_FIRST_NO.
    /// </summary>
    public PuckFrameButton[]            mPuckButton;
    private ScrollManager               scrollManager;


    /// <summary>
    /// Index 1 is used for both odd and even list lengths, index 0 only for even ones.
    /// </summary>
    [SerializeField, Header( "カミングスーンボタン" )]
    private GameObject[]                commingSoon;
    /// <summary>
    /// Column spacing, used for the scroll end, the coming-soon offset and the recycle thresholds.
    /// </summary>
    private float BUTTON_SPACE = 220f;


    public GameObject customUncreatedText;
    /// <summary>
    /// Snapshot taken in Awake and compared in OnEnable to detect edited slots.
    /// </summary>
    private string[] customEraserData;  // カスタム消しゴムのデータ
    /// <summary>
    /// Models made by CreateCustomEraser, one per slot, kept so that a changed slot can be
    /// destroyed.
    /// </summary>
    private GameObject[] customEraserObj;

    /// <summary>
    /// Set at the end of SetPageData.
    /// </summary>
    private bool isInit;

    void Awake()
    {

                // Both arrays must exist before CreateCustomEraser runs, because it writes its
                // model into customEraserObj.
                if( pageType == PageType.CUSTOM )
        {
            customEraserData = new string[mPuckButton.Length];
            customEraserObj = new GameObject[mPuckButton.Length];

            for( int i = 0; i < mPuckButton.Length; i++ )
            {
                CreateCustomEraser( i + CustomDataManager.ERASER_FIRST_NO );
                customEraserData[i] = CustomDataManager.GetCustomEraserData( i + CustomDataManager.ERASER_FIRST_NO );
            }
        }
    }

    void OnEnable()
    {
        if( pageType == PageType.CUSTOM )
        {
            for( int i = 0; i < mPuckButton.Length; i++ )
            {
                // A slot with a null snapshot never counts as changed; otherwise the old model is
                // destroyed and a new one is parented to the same button.
                if( IsChangeCustomData( i ) )
                {
                    UnityEngine.Object.Destroy( customEraserObj[i] );
                    CreateCustomEraser( i + CustomDataManager.ERASER_FIRST_NO );
                }
            }

            // Only the first custom slot decides whether the not-yet-created text is hidden;
            // nothing here shows it again.
            if( CustomDataManager.GetCustomEraserData( CustomDataManager.ERASER_FIRST_NO ) != string.Empty )
            {
                customUncreatedText.SetActive( false );
            }
        }
        else
        {
            // The first enable comes before SetPageData and is skipped. On later enables, all four
            // player marks are cleared on every button, and only visible buttons reload data for
            // their current number.
            if( isInit == true )
            {
                for( int i = 0; i < mPuckButton.Length; i++ )
                {
                    for( int j = 0; j < 4; j++ )
                    {
                        mPuckButton[i].RemovePlayerMarkData( j );
                    }

                    if( mPuckButton[i].gameObject.activeSelf == true )
                    {
                        mPuckButton[i].UpdateButtonData( eraserNoList[mPuckButton[i].GetButtonNo()] );
                    }
                }
            }
        }
    }

    public void SetPageData( Scene_PuckSelect _scene, ScrollManager _scrollManager, int[] _noList, System.Action<PuckFrameButton> _btnCallBack )
    {
        scrollManager = _scrollManager;

        if( pageType == PageType.CUSTOM )
        {
            for( int i = 0; i < mPuckButton.Length; i++ )
            {
                mPuckButton[i].SetButtonInit( i, _scene, i + CustomDataManager.ERASER_FIRST_NO, pageType, _btnCallBack );
            }
        }
        else
        {
            // Copied so the page keeps its own list whatever later happens to the caller's array.
            eraserNoList = new int[_noList.Length];
            _noList.CopyTo( eraserNoList, 0 );

            // Integer division: with 10 erasers, (10+2)/2-3 = 3, so the end anchor is -660; with
            // 11 it is also 6-3 = 3, giving -660.
            scrollManager.SetEndAnchorPos( -BUTTON_SPACE * ( ( eraserNoList.Length + 2 ) / 2 - 3 ), 0f, 0f );

            // Buttons sit two per column. An even count leaves the extra column added by the +2 to
            // both coming-soon objects, while an odd count leaves one free cell for
            // commingSoon[1]. Either way they sit one spacing past the end anchor, e.g. 660 + 220
            // = 880.
            if( ( eraserNoList.Length % 2 ) == 0 )
            {
                commingSoon[0].SetActive( true );
                commingSoon[1].SetActive( true );

                commingSoon[0].transform.SetLocalPositionX( (-scrollManager.GetEndAnchorLocalPos().x) + BUTTON_SPACE );
                commingSoon[1].transform.SetLocalPositionX( (-scrollManager.GetEndAnchorLocalPos().x) + BUTTON_SPACE );
            }
            else
            {
                commingSoon[1].SetActive( true );

                commingSoon[1].transform.SetLocalPositionX( (-scrollManager.GetEndAnchorLocalPos().x) + BUTTON_SPACE );
            }

            // Button i starts on entry i, so eraserNoList needs at least as many entries as there
            // are buttons.
            for( int i = 0; i < mPuckButton.Length; i++ )
            {
                mPuckButton[i].SetButtonInit( i, _scene, eraserNoList[i], pageType, _btnCallBack );
            }
        }

        isInit = true;
    }

    /// <summary>
    /// Runs only while the scroll moves or its knob is held, and never on the custom page or before
    /// SetPageData.
    /// </summary>
    public void FixedUpdateProcess()
    {
        if(isInit == false )
        {
            return;
        }

        if( pageType != PageType.CUSTOM )
        {

            // 表示アイテムの入れ替え
            if ( scrollManager.GetScrollFlg() || scrollManager.IsTouchScrollBarKnob() )
            {
                for ( int i = 0; i < mPuckButton.Length; i++ )
                {
                    // The pool spans 7 columns of two, so a button 4 spacings left of the scroll
                    // centre jumps 7 spacings right and its number rises by 14. For example,
                    // button 3 becomes 17, and with 15 erasers it is hidden. Hidden buttons are
                    // still tested and moved.
                    if ( mPuckButton[i].transform.position.x <= scrollManager.transform.position.x - BUTTON_SPACE * 4 )
                    {
                        mPuckButton[i].transform.AddLocalPositionX( BUTTON_SPACE * 7 );

                        mPuckButton[i].SetButtonNo( mPuckButton[i].GetButtonNo() + 14 );

                        if( mPuckButton[i].GetButtonNo() < eraserNoList.Length )
                        {
                            mPuckButton[i].UpdateButtonData( eraserNoList[mPuckButton[i].GetButtonNo()] );
                            mPuckButton[i].gameObject.SetActive( true );
                        }
                        else
                        {
                            mPuckButton[i].gameObject.SetActive( false );
                        }
                    }
                    else if ( mPuckButton[i].transform.position.x >= scrollManager.transform.position.x + BUTTON_SPACE * 4 )
                    {
                        // Mirror case: the number drops by 14, and a negative result hides the
                        // button, e.g. 10 becomes -4.
                        mPuckButton[i].transform.AddLocalPositionX( -BUTTON_SPACE * 7 );

                        mPuckButton[i].SetButtonNo( mPuckButton[i].GetButtonNo() - 14 );

                        if( 0 <= mPuckButton[i].GetButtonNo() )
                        {
                            mPuckButton[i].UpdateButtonData( eraserNoList[mPuckButton[i].GetButtonNo()] );
                            mPuckButton[i].gameObject.SetActive( true );
                        }
                        else
                        {
                            mPuckButton[i].gameObject.SetActive( false );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The slot is _eraserNo - ERASER_FIRST_NO; the model is created at that button's position,
    /// parented to it and stored in customEraserObj.
    /// </summary>
    private void CreateCustomEraser( int _eraserNo )
    {
        GameObject customEraser = SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser( CustomDataManager.ConvertCustomEraserData( CustomDataManager.GetCustomEraserData( _eraserNo ) ),
                                                                                    mPuckButton[_eraserNo - CustomDataManager.ERASER_FIRST_NO].transform.position,
                                                                                    Quaternion.identity,
                                                                                    true ).gameObject;
        customEraser.transform.parent = mPuckButton[_eraserNo - CustomDataManager.ERASER_FIRST_NO].transform;
        customEraser.transform.localEulerAngles = new Vector3( 40.0f, 240.0f, 20.0f );
        // A smaller eraserSize gives a larger scale: if TOTAL_GRID_SIZE were 5 and eraserSize 3,
        // the factor would be 55 * 3 = 165, multiplied onto the created scale.
        float buttonScale = 55.0f * ( CustomGridManager.TOTAL_GRID_SIZE - CustomDataManager.ConvertCustomEraserData( CustomDataManager.GetCustomEraserData( _eraserNo ) ).eraserSize + 1.0f );
        customEraser.transform.localScale *= buttonScale;
        customEraser.transform.SetLocalPositionZ( 200.0f );
        customEraser.transform.SetLocalPositionY( -10.0f );
        // Physics, the Effect child and MainObjectEraser are removed so the model only shows on
        // the button; FindChild expects an Effect child to exist.
        UnityEngine.Object.Destroy( customEraser.rigidbody );
        UnityEngine.Object.Destroy( customEraser.transform.FindChild( "Effect" ).gameObject );
        UnityEngine.Object.Destroy( customEraser.GetComponent<MainObjectEraser>() );
        customEraserObj[_eraserNo - CustomDataManager.ERASER_FIRST_NO] = customEraser;
    }

    /// <summary>
    /// True only when a snapshot exists and differs from the current data; _buttonNo is a slot
    /// index, not an eraser number.
    /// </summary>
    private bool IsChangeCustomData( int _buttonNo )
    {
        if( customEraserData[_buttonNo] != null && customEraserData[_buttonNo] != CustomDataManager.GetCustomEraserData( _buttonNo + CustomDataManager.ERASER_FIRST_NO ) )
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
