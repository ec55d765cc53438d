/*
 * Shows one page of edit slots and the player's eraser point balance. Start reads the page from
 * CustomDataManager and gives each CustomSelect_Eraser its slot number and this object as message
 * target, then builds each slot's display. Page arrows store a new page and reload this scene, so
 * Start rebuilds everything. A tap on an unlocked slot arrives in ClickFrame and opens the editor
 * for that slot.
 */
using UnityEngine;
using System.Collections;

public class Scene_CustomizeSelect : StateBaseClass
{
    [SerializeField]
    private CustomSelect_Eraser[] eraserFrame;
    [SerializeField]
    private TextMesh pageText;
    [SerializeField]
    private NumberSpriteManager pointNumObj;
    [SerializeField]
    private GameObject helpObj;
    [SerializeField]
    private GameObject helpBack;

    private int pageNo;
    private string PREF_CUSTOM_SELECT_HELP = "PREF_CUSTOM_SELECT_HELP";

    public void Start()
    {
        pageNo = CustomDataManager.GetSelectPageNo();
        // The page is shown 1-based, so index 0 reads as 1 over SELECT_PAGE_NUM.
        pageText.text = ( pageNo + 1 ) + "/" + CustomDataManager.SELECT_PAGE_NUM;

        // Slots below EDIT_FRAME_LOCK_NO are unlocked on every start, so they never show a lock.
        for( int i = 0; i < CustomDataManager.EDIT_FRAME_LOCK_NO; i++ )
        {
            CustomDataManager.UnlockEditFrame( i, true );
        }

        for( int i = 0; i < eraserFrame.Length; i++ )
        {
            // Slot numbers run across pages: slot i on page p is p * SELECT_PAGE_ERASER_NUM + i;
            // with 6 per page, slot 2 on page 1 is 8. SetData must come before CreateEditData,
            // which reads the unlock flag that SetData sets.
            eraserFrame[i].SetSelectEraserNo( pageNo * CustomDataManager.SELECT_PAGE_ERASER_NUM + i );
            eraserFrame[i].SetSendTarget( gameObject );
            eraserFrame[i].SetData();
            eraserFrame[i].CreateEditData();
        }

        UpdatePointNum();
    }

    public override void Resume()
    {
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP, false );
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );


        // Help opens automatically only on the first visit, because the flag is saved before the
        // panel is shown.
        if( PlayerPrefs.GetInt( PREF_CUSTOM_SELECT_HELP, 0 ) == 0 )
        {
            PlayerPrefs.SetInt( PREF_CUSTOM_SELECT_HELP, 1 );
            PlayerPrefs.Save();

            helpObj.SetActive( true );
            helpBack.SetActive( true );
            iTween.ScaleTo( helpObj, iTween.Hash(
            iTween.PARAM_LIST.X, 1f,
            iTween.PARAM_LIST.Y, 1f,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ) );
        }
    }

    void Update()
    {
        // Refreshing every frame shows point changes from unlocks or the point-get dialog without
        // any other call.
        UpdatePointNum();
    }

    public IEnumerator _SePlay( AudioManager.SE_INDEX _index, float _waitTime )
    {
        yield return new WaitForSeconds( _waitTime );
        SingletonCustom<AudioManager>.Instance.SePlay( _index, false );
    }

    public void ClickFrame( int _no )
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;

        // Converts the page-relative slot number into the absolute number the editor works with.
        CustomDataManager.SetSelectEraserNo( _no + CustomDataManager.ERASER_FIRST_NO );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE, LoadingManager.FADE_TYPE.OUT, false );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false );
    }

    public void ClickLeftArrowButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;

        // Page 0 wraps to the last page. The right arrow wraps from the last page back to 0 by
        // modulo.
        CustomDataManager.SetSelectPageNo( pageNo - 1 >= 0 ? pageNo - 1 : CustomDataManager.SELECT_PAGE_NUM - 1 );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    public void ClickRightArrowButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;

        CustomDataManager.SetSelectPageNo( ( pageNo + 1 ) % CustomDataManager.SELECT_PAGE_NUM );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    public void ClickTitleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false );
    }

    void UpdatePointNum()
    {
        pointNumObj.SetNumber( GameSaveData.GetEraserPoint().ToString(), -1f ,NumberSpriteManager.FONT_TYPE.MAX);
    }

    public void ClickHelpButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

        helpObj.SetActive( true );
        helpBack.SetActive( true );
        iTween.ScaleTo( helpObj, iTween.Hash(
        iTween.PARAM_LIST.X, 1f,
        iTween.PARAM_LIST.Y, 1f,
        iTween.PARAM_LIST.TIME, 0.5f,
        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ) );
    }

    public void ClickHelp()
    {
        iTween.ScaleTo( helpObj.gameObject, iTween.Hash(
            iTween.PARAM_LIST.X, 0f,
            iTween.PARAM_LIST.Y, 0f,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
        ) );

        // Deactivates the panel once the 0.5 s shrink tween has finished.
        StartCoroutine( _HelpClose() );
    }

    IEnumerator _HelpClose()
    {
        yield return new WaitForSeconds( 0.5f );
        helpObj.SetActive( false );
        helpBack.SetActive( false );
    }

    public void OnDisable()
    {
        helpObj.SetActive( false );
        helpBack.SetActive( false );
    }

    public void ClickDebugPoint()
    {
        // Adds 5000 points and updates the display at once.
        GameSaveData.AddEraserPoint( 5000 );
        UpdatePointNum();
    }
}
