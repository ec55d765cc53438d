/*
 * Drives one slot on the customize-select screen. Scene_CustomizeSelect assigns the slot number
 * and a message target, calls SetData to show the lock, registration label and fade from
 * CustomDataManager, then calls CreateEditData to build a preview from the stored edit data.
 * Tapping a locked slot offers to spend EDIT_FRAME_POINT points, or opens the point-get dialog
 * when the balance is short. Tapping an unlocked slot forwards the slot number to the target.
 * editFrameUnlockFlg decides which path a tap takes, so SetData must run before CreateEditData
 * reads it.
 */
using UnityEngine;
using System.Collections;

public class CustomSelect_Eraser : MonoBehaviour
{
    public void SetSelectEraserNo( int _no )
    {
        selectEraserNo = _no;
    }

    public void SetSendTarget( GameObject _target )
    {
        sendTarget = _target;
    }

    public void ClickFrame()
    {
        // Taps are ignored while a dialog is open or while two or more touches are down.
        if( isClickFrame ) return;
        if( SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) return;
        if( SingletonCustom<TouchManager>.Instance.GetTouchCount() >= 2 ) return;
        isClickFrame = true;

        // The balance is compared here, before any dialog opens. Each dialog pairs its button
        // labels with target objects and method names, so "yes" calls UnlockFrame or PlayVideAd on
        // this object and "no" has no target.
        if( !editFrameUnlockFlg )
        {
            if( GameSaveData.GetEraserPoint() >= CustomDataManager.EDIT_FRAME_POINT )
            {
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("枠を開放しますか？",
                                                          new GameObject[] { gameObject, null },
                                                          new string[] { "UnlockFrame", string.Empty },
                                                          new string[] { "はい", "いいえ" }, -1f, false, 0.3f );
            }
            else
            {
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("ポイントが足りません" + System.Environment.NewLine +
                                                          "無料でポイントを" + System.Environment.NewLine +
                                                          "獲得しますか？",
                                                          new GameObject[] { gameObject, null },
                                                          new string[] { "PlayVideAd", string.Empty },
                                                          new string[] { "はい", "いいえ" }, -1f, false, 0.3f );
            }
        }
        else
        {
            // The receiver is the object given to SetSendTarget. Scene_CustomizeSelect passes
            // itself, so this reaches its ClickFrame(int) with the page-relative slot number.
            sendTarget.SendMessage( "ClickFrame",selectEraserNo );
        }

        isClickFrame = false;
    }

    /// <summary>
    /// Deducts the cost, records the unlock for this slot, then plays the unlock presentation.
    /// </summary>
    void UnlockFrame()
    {
        GameSaveData.ReduceEraserPoint( CustomDataManager.EDIT_FRAME_POINT );
        CustomDataManager.UnlockEditFrame( selectEraserNo, true );
        StartCoroutine( _FrameUnlockDirection() );
    }

    /// <summary>
    /// After half a second this hides the lock, shows both labels and clears the fade. Setting
    /// editFrameUnlockFlg makes later taps go to the send target instead of the unlock dialog.
    /// </summary>
    IEnumerator _FrameUnlockDirection()
    {
        yield return new WaitForSeconds( 0.5f );
        lockObject.gameObject.SetActive( false );
        createText.SetActive( !lockObject.gameObject.activeSelf );
        fadeSprite.color = new Color( 1f, 1f, 1f, 0f );
        editFrameUnlockFlg = true;
        registerText.gameObject.SetActive( !lockObject.gameObject.activeSelf );
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f );
    }

    public void PlayVideAd()
    {
        StartCoroutine( _OpenPointGetDialog() );
    }

    public IEnumerator _OpenPointGetDialog()
    {
        yield return new WaitForSeconds( 0.5f );

        SingletonCustom<PointGetManager>.Instance.OpenDialog();
    }

    public void SetData()
    {
        // The lock shows exactly when the slot is not unlocked, and the flag and both labels
        // follow the lock's state.
        lockObject.gameObject.SetActive( !CustomDataManager.IsUnlockEditFrame( selectEraserNo ) );
        editFrameUnlockFlg = !lockObject.gameObject.activeSelf;
        createText.SetActive( !lockObject.gameObject.activeSelf );
        registerText.gameObject.SetActive( !lockObject.gameObject.activeSelf );

        // Registered slots get a green label and no fade. Unregistered slots get a red label and a
        // 0.15 alpha fade, except locked ones, whose fade stays at 0.
        if( CustomDataManager.IsRegisterEraser( selectEraserNo ) )
        {
            registerText.text = "登録済み";
            registerText.color = new Color( 0f, 0.64f, 0f, 1f );
            fadeSprite.color = new Color( 1f, 1f, 1f, 0f );
        }
        else
        {
            registerText.text = "未登録";
            registerText.color = Color.red;
            fadeSprite.color = new Color( 1f, 1f, 1f, 0.15f );
            if( lockObject.gameObject.activeSelf )
            {
                fadeSprite.color = new Color( 1f, 1f, 1f, 0f );
            }
        }
    }

    private const float EDIT_ERASER_SCALE = 154f;
    [SerializeField]
    private GameObject lockObject;
    [SerializeField]
    private GameObject createText;
    [SerializeField]
    private TextMesh registerText;
    [SerializeField]
    private tk2dSprite fadeSprite;
    private int selectEraserNo;
    private GameObject sendTarget;

    private bool editFrameUnlockFlg;
    private bool isClickFrame;

    public void CreateEditData()
    {
        // Edit data is read under the absolute number, slot plus ERASER_FIRST_NO, which is the
        // number Scene_Customize saves under.
        GameObject load = ( SingletonCustom<GlobalEraserManager>.Instance.CreateCustomEraser( CustomDataManager.ConvertCustomEraserData( CustomDataManager.GetEditData( selectEraserNo + CustomDataManager.ERASER_FIRST_NO ) ), transform.position, Quaternion.identity, false, false ) ).gameObject;
        load.transform.parent = transform;
        load.transform.localEulerAngles = new Vector3( 270f, 0f, 0f );
        load.transform.SetLocalScale( EDIT_ERASER_SCALE, EDIT_ERASER_SCALE, EDIT_ERASER_SCALE );
        load.transform.SetLocalPositionZ( 300f );

        // Physics, the Effect child and the gameplay component are removed so the preview stays a
        // static display.
        Destroy( load.rigidbody );
        Destroy( load.transform.FindChild( "Effect" ).gameObject );
        Destroy( load.GetComponent<MainObjectEraser>() );

        // Destroy takes effect at the end of the frame, so childCount still includes the Effect
        // child here. A count of 1 or less means no other children; in that case the create label
        // shows and the fade is cleared.
        createText.SetActive( editFrameUnlockFlg && !( load.transform.childCount > 1 ) );
        if( editFrameUnlockFlg && load.transform.childCount <= 1 )
        {
            fadeSprite.color = new Color( 1f, 1f, 1f, 0f );
        }
    }
}
