/*
 * Runs the eraser editing screen. It shows a paged help panel on the first visit and offers
 * buttons to save, preview or leave. Saving passes through IsSavableEraser, a confirmation dialog
 * and SaveCustomEraserData, which writes both the registered custom eraser and the edit area and
 * then resets CustomSelectObjectManager's change baseline. Leaving compares the current layout
 * with that baseline through GetNowEditData(1); if they differ, it offers to write the edit area
 * and mark the slot unregistered. Dialog buttons call this object's private methods by name, so
 * those names must stay in step with the strings passed to OpenDialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_Customize : StateBaseClass
{
    [SerializeField]
    private GameObject checkEraserDialog;
    [SerializeField]
    private GameObject checkEraserParent;
    [SerializeField]
    private GameObject helpObj;
    [SerializeField]
    private GameObject helpBack;
    [SerializeField]
    private GameObject[] helpPageObj;

    /// <summary>
    /// Index of the help page on screen. ClickHelp advances it and sets it back to 0 when the panel
    /// closes.
    /// </summary>
    private int helpPageNo;
    /// <summary>
    /// Static so other code can ask through IsHelpOpen whether help is up.
    /// </summary>
    public static bool isHelpOpen;
    private string PREF_CUSTOM_HELP = "PREF_CUSTOM_HELP";
    /// <summary>
    /// Set when IsSavableEraser recolors parts cyan, and read or cleared through the static
    /// accessors at the end of the class.
    /// </summary>
    private static bool adjacentFrameColorFlg;

    public override void Init()
    { }

    public override void Resume()
    {
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP, false );
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );

        // The PlayerPrefs flag is written and saved before the help is shown, so the automatic
        // help appears only on the first visit.
        if( PlayerPrefs.GetInt( PREF_CUSTOM_HELP, 0 ) == 0 )
        {
            PlayerPrefs.SetInt( PREF_CUSTOM_HELP, 1 );
            PlayerPrefs.Save();

            for( int i = 0; i < helpPageObj.Length; i++ )
            {
                helpPageObj[i].SetActive( false );
            }
            // Only page 0 stays active. The panel then scales to 1 on x and y over 0.5 s with an
            // overshooting ease.
            for( int i = 0; i < helpPageObj.Length; i++ )
            {
                helpPageObj[i].SetActive( i == 0 );
            }
            helpObj.SetActive( true );
            helpBack.SetActive( true );
            iTween.ScaleTo( helpObj, iTween.Hash(
            iTween.PARAM_LIST.X, 1f,
            iTween.PARAM_LIST.Y, 1f,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ) );
            isHelpOpen = true;
        }
    }
    void Update()
    {
    }

    /// <summary>
    /// Plays a sound effect after waiting _waitTime seconds, when started as a coroutine.
    /// </summary>
    public IEnumerator _SePlay( AudioManager.SE_INDEX _index, float _waitTime )
    {
        yield return new WaitForSeconds( _waitTime );
        SingletonCustom<AudioManager>.Instance.SePlay( _index, false );
    }

    public void ClickSaveButton()
    {
        // Taps are ignored during a scene fade, while a part is held or being operated, while a
        // dialog is open, or while two or more touches are down.
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsHasObject() ) return;
        if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) return;
        if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsOperationObject() ) return;

        // On failure IsSavableEraser opens its own error dialog, so only the success path opens
        // this confirmation. Its "yes" button calls SaveCustomEraserData. The button sound plays
        // in both cases.
        if( IsSavableEraser() )
        {
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("作成した消しゴムを" + System.Environment.NewLine + "登録しますか？",
                                                                    new GameObject[] { gameObject, null }, 
                                                                    new string[] { "SaveCustomEraserData", string.Empty }, 
                                                                    new string[] { "はい", "いいえ" }, -1f, false, 0.3f);
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    IEnumerator OpneSaveEndDialog()
    {
        // Waits 0.6 s after saving before showing the result. The dialog's only button calls
        // ToSelect.
        yield return new WaitForSeconds( 0.6f );

        SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "消しゴムを登録しました" + System.Environment.NewLine + "各モードで使用する" + System.Environment.NewLine + "ことができます",
                                                                new GameObject[] { gameObject },
                                                                new string[] { "ToSelect" },
                                                                new string[] { "閉じる" }, -1f, false, 0.3f );
    }

    /// <summary>
    /// エディットデータ保存
    /// </summary>
    public void SaveEditData()
    {
        Debug.Log( "エディットデータ保存" );
        // Size comes from the grid's maximum before serializing, so the stored data carries the
        // current size. The data is written under the absolute number from GetSelectEraserNo,
        // which is the number CustomSelect_Eraser reads back for its preview.
        SingletonCustom<CustomSelectObjectManager>.Instance.SetEraserSize( SingletonCustom<CustomGridManager>.Instance.GetEraserMaxSize() );
        //現在のデータがエディットデータ
        string jsonString = CustomDataManager.ConvertCustomEraserData( 
                                                            "Eraser",
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList(), 
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetColorNo(),
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserSize(),
                                                            CustomDataManager.GetSelectEraserNo(),
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().x,
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().z,
                                                            3 );

        //保存先はエディットエリア
        CustomDataManager.SetEditData( CustomDataManager.GetSelectEraserNo(), jsonString );
    }

    /// <summary>
    /// カスタマイズ消しゴムデータ保存
    /// </summary>
    public void SaveCustomEraserData()
    {
        Debug.Log( "カスタマイズ消しゴム保存" );
        SingletonCustom<CustomSelectObjectManager>.Instance.SetEraserSize( SingletonCustom<CustomGridManager>.Instance.GetEraserMaxSize() );

        string jsonString = CustomDataManager.ConvertCustomEraserData( 
                                                            "Eraser",
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList(), 
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetColorNo(),
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserSize(),
                                                            CustomDataManager.GetSelectEraserNo(),
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().x,
                                                            SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().z,
                                                            3 );

        // The registered copy is written first, then the eraser is marked as opened in the save
        // data with the normal color type.
        CustomDataManager.SetCustomEraserData( CustomDataManager.GetSelectEraserNo(), jsonString );
        GameSaveData.OpenEraser( CustomDataManager.GetSelectEraserNo(), GameSaveData.ERASER_COLOR_TYPE.NORMAL );

        // The IsChangedData baseline is rebuilt in the same 1-digit, size-0 form that
        // ClickTitleButton and ClickSelectButton compare against. As a result, leaving right after
        // a save shows no overwrite prompt.
        SingletonCustom<CustomSelectObjectManager>.Instance.SetBeforeChangeData( GetNowEditData( 1 ) );

        SaveEditData();

        // Subtracting ERASER_FIRST_NO turns the absolute number back into the slot number that
        // CustomSelect_Eraser passes to IsRegisterEraser.
        CustomDataManager.SetRegisterEraser( CustomDataManager.GetSelectEraserNo() - CustomDataManager.ERASER_FIRST_NO, true );

        StartCoroutine( OpneSaveEndDialog() );
    }

    /// <summary>
    /// Checks run in order: no parts, no eraser placed, too many parts, not adjacent. The first
    /// failure opens one error dialog and returns false.
    /// </summary>
    bool IsSavableEraser()
    {
        List<CustomObject> placedObject = SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList();
        bool ret = true;
        ret = SingletonCustom<CustomGridManager>.Instance.IsAdjacentObj();

        // A single part counts as adjacent whatever IsAdjacentObj reported.
        if (placedObject.Count == 1)
        {
            ret = true;
        }

        if( placedObject.Count <= 0 )
        {
            //物がない
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "パーツがありません", new GameObject[] { null },
                                                                          new string[] { string.Empty },
                                                                          new string[] { "閉じる" }, -1f, false, 0.3f );
            return false;
        }

        if( !SingletonCustom<CustomSelectObjectManager>.Instance.IsPlacedEraser() )
        {
            //消しゴムが配置されてない
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "消しゴムを１つ以上" + System.Environment.NewLine + "配置してください",
                                                                    new GameObject[] { null },
                                                                    new string[] { string.Empty },
                                                                    new string[] { "閉じる" }, -1f, false, 0.3f );
            return false;
        }

        if( SingletonCustom<CustomSelectObjectManager>.Instance.GetTotalPlacedObjectNum() > CustomDataManager.TOTAL_PLACED_OBJECT_MAX )
        {
            //配置数が多い
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "最大配置数を" + System.Environment.NewLine + "超えています",
                                                                    new GameObject[] { null },
                                                                    new string[] { string.Empty },
                                                                    new string[] { "閉じる" }, -1f, false, 0.3f );
            return false;
        }

        if( !ret )
        {
            //隣接してない
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "パーツが" + System.Environment.NewLine + "隣接していません",
                                                                   new GameObject[] { null },
                                                                   new string[] { string.Empty },
                                                                   new string[] { "閉じる" }, -1f, false, 0.3f );

            // Every placed part is compared with every listed number. Parts whose GetCreateObjNo
            // appears in the list get a cyan frame, and the static flag records that frames were
            // recolored.
            List<int> adjacentList = SingletonCustom<CustomGridManager>.Instance.GetAdjacentObjNoList();

            for( int i = 0; i < placedObject.Count; i++ )
            {
                for( int j = 0; j < adjacentList.Count; j++ )
                {
                    if( placedObject[i].GetCreateObjNo() == adjacentList[j] )
                    {
                        placedObject[i].ChangeFrameColor( Color.cyan );
                    }
                }
            }
            adjacentFrameColorFlg = true;
        }

        return ret;
    }

    public void ClickCheckButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        // IsCheckFlg blocks a second preview while one is open. The flag is set right after the
        // guards pass.
        if( SingletonCustom<CustomCheckEraserManager>.Instance.IsCheckFlg() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsHasObject() ) return;
        if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) return;
        if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsOperationObject() ) return;

        SingletonCustom<CustomCheckEraserManager>.Instance.SetCheckFlg( true );
        SingletonCustom<CustomEraserManager>.Instance.ShowEraser( false );

        // The grid objects and the selection highlight are hidden so that only the preview is
        // visible. ClickCheckDialogClose turns them back on.
        GameObject[] gridObjects;
        SingletonCustom<CustomGridManager>.Instance.GetInGridObject( out gridObjects );
        for( int i = 0; i < gridObjects.Length; i++ )
        {
            gridObjects[i].SetActive( false );
        }

        SingletonCustom<CustomSelectObjectManager>.Instance.SetVisibleSelectHightlight( false );

        checkEraserDialog.SetActive( true );

        SingletonCustom<CustomCheckEraserManager>.Instance.InitRotation();

        // Unlike the change check, this passes true so the grid's maximum size is included, and it
        // uses 3 digits, the form that saves use.
        GameObject makeCheckEraser = ( SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser( CustomDataManager.ConvertCustomEraserData( GetNowEditData( 3 , true )), Vector3.zero, Quaternion.identity, true, false ) ).gameObject;
        makeCheckEraser.transform.parent = checkEraserParent.transform;
        // The Rigidbody and MainObjectEraser are removed so the preview is not simulated or
        // treated as a game eraser. Its local transform is then reset to sit at the parent's
        // origin.
        Destroy( makeCheckEraser.GetComponent<Rigidbody>() );
        Destroy( makeCheckEraser.GetComponent<MainObjectEraser>() );
        makeCheckEraser.transform.localPosition = Vector3.zero;
        makeCheckEraser.transform.localRotation = Quaternion.identity;
        makeCheckEraser.transform.localScale = Vector3.one;

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    public void ClickCheckDialogClose()
    {
        // Reverses ClickCheckButton: destroys the preview under checkEraserParent, clears the
        // check flag, and shows the eraser, grid and highlight again.
        SingletonCustom<GlobalEraserManager>.Instance.DestroyCustomEraser( checkEraserParent.gameObject );
        checkEraserDialog.SetActive( false );
        SingletonCustom<CustomCheckEraserManager>.Instance.SetCheckFlg( false );
        SingletonCustom<CustomEraserManager>.Instance.ShowEraser( true );
        GameObject[] gridObjects;
        SingletonCustom<CustomGridManager>.Instance.GetInGridObject( out gridObjects );
        for( int i = 0; i < gridObjects.Length; i++ )
        {
            gridObjects[i].SetActive( true );
        }

        SingletonCustom<CustomSelectObjectManager>.Instance.SetVisibleSelectHightlight( true );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    public void ClickTitleButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsHasObject() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsOperationObject() ) return;

        // The buttons map to ToTitleAndSave, ToTitle, and a cancel with no target. With no
        // changes, the scene changes at once.
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsChangedData( GetNowEditData( 1 ) ) )
        {
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "変更した内容を" + System.Environment.NewLine + "上書きしますか？",
                                                                new GameObject[] { gameObject, gameObject, null },
                                                                new string[] { "ToTitleAndSave", "ToTitle", string.Empty},
                                                                new string[] { "はい", "いいえ", "やめる" } , -1f , false , 0.15f);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false );
    }

    void ToTitleAndSave()
    {
        SaveEditData();
        // Only the edit area is written here and the registered custom eraser data is left as it
        // was, so the slot is marked unregistered.
        CustomDataManager.SetRegisterEraser( CustomDataManager.GetSelectEraserNo() - CustomDataManager.ERASER_FIRST_NO, false );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
    }

    void ToTitle()
    {
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
    }

    public void ClickSelectButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsHasObject() ) return;
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsOperationObject() ) return;

        // Same flow as ClickTitleButton, but the destination is the customize select scene.
        if( SingletonCustom<CustomSelectObjectManager>.Instance.IsChangedData( GetNowEditData( 1 ) ) )
        {
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "変更した内容を" + System.Environment.NewLine + "上書きしますか？",
                                                                new GameObject[] { gameObject, gameObject, null },
                                                                new string[] { "ToSelectAndSave", "ToSelect", string.Empty },
                                                                new string[] { "はい", "いいえ", "やめる" }, -1f, false, 0.15f );
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false );
    }

    void ToSelectAndSave()
    {
        SaveEditData();
        CustomDataManager.SetRegisterEraser( CustomDataManager.GetSelectEraserNo() - CustomDataManager.ERASER_FIRST_NO, false );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false );
    }

    void ToSelect()
    {
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CUSTOMIZE_SELECT, LoadingManager.FADE_TYPE.OUT, false );
    }

    /// <summary>
    /// Serializes the current layout. Size stays 0 unless _getSize is true. _decimalDigit is passed
    /// through: callers use 1 for change checks and 3 for previews.
    /// </summary>
    string GetNowEditData( int _decimalDigit, bool _getSize = false )
    {
        float size = 0f;

        if (_getSize)
        {
            size = SingletonCustom<CustomGridManager>.Instance.GetEraserMaxSize();
        }

        string retString = CustomDataManager.ConvertCustomEraserData( "Eraser",
                                                                      SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList(),
                                                                      SingletonCustom<CustomSelectObjectManager>.Instance.GetColorNo(),
                                                                      size,
                                                                      CustomDataManager.GetSelectEraserNo(),
                                                                      SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().x,
                                                                      SingletonCustom<CustomSelectObjectManager>.Instance.GetEraserCenterPos().z,
                                                                      _decimalDigit );

        return retString;
    }

    public void ClickHelpButton()
    {
        // Same opening sequence as the first-visit help in Resume, but guarded only by the fade
        // check.
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

        for( int i = 0; i < helpPageObj.Length; i++ )
        {
            helpPageObj[i].SetActive( false );
        }
        for( int i = 0; i < helpPageObj.Length; i++ )
        {
            helpPageObj[i].SetActive( i == 0 );
        }

        helpObj.SetActive( true );
        helpBack.SetActive( true );
        iTween.ScaleTo( helpObj, iTween.Hash(
        iTween.PARAM_LIST.X, 1f,
        iTween.PARAM_LIST.Y, 1f,
        iTween.PARAM_LIST.TIME, 0.5f,
        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ) );
        isHelpOpen = true;
    }

    public void ClickHelp()
    {
        // With three pages, starting on page 0, two taps show pages 1 and 2. The third tap makes
        // helpPageNo 3, equal to the page count, so the panel shrinks and the index returns to 0.
        helpPageNo++;
        
        if( helpPageNo != helpPageObj.Length )
        {
            for( int i = 0; i < helpPageObj.Length; i++ )
            {
                helpPageObj[i].SetActive( i == helpPageNo );
            }
        }
        else
        {
            iTween.ScaleTo( helpObj.gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, 0f,
                iTween.PARAM_LIST.Y, 0f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
            ) );

            helpPageNo = 0;
            // The coroutine waits the same 0.5 s as the shrink tween, then deactivates the panel
            // and clears isHelpOpen.
            StartCoroutine( _HelpClose() );
        }
    }

    IEnumerator _HelpClose()
    {
        yield return new WaitForSeconds( 0.5f );
        helpObj.SetActive( false );
        helpBack.SetActive( false );
        isHelpOpen = false;
    }

    public void OnDisable()
    {
        // Clears the static flag when this object is disabled, so it does not stay set after the
        // scene is gone.
        helpObj.SetActive( false );
        helpBack.SetActive( false );
        isHelpOpen = false;
    }

    public static bool IsHelpOpen() { return isHelpOpen; }

    public static void SetAdjacentFrameColorFlg( bool _value )
    {
        adjacentFrameColorFlg = _value;
    }

    public static bool IsAdjacentFrameColorFlg()
    {
        return adjacentFrameColorFlg;
    }
}
