/*
 * Pops a help panel in and out with iTween scaling. Show turns on the backdrop and the panel and
 * grows the panel to full size. ClickHelp and Close shrink it, then a coroutine switches both
 * objects off once the shrink has had time to finish. OnDisable stops any running tween and hides
 * both objects at once.
 */
using UnityEngine;
using System.Collections;

public class ChallengeSelect_Help : MonoBehaviour
{
	//ヘルプオブジェクト
	[SerializeField]
	[Header("ヘルプオブジェクト")]
	private GameObject helpObj;

	//ヘルプ背景
	[Header("ヘルプ背景")]
	[SerializeField]
	private GameObject helpBack;

	//! ヘルプ表示
	public void Show()
    {
        helpBack.SetActive( true );
        helpObj.SetActive( true );

        // Grows from whatever scale the panel has now; after a Close that scale is 0, so the panel
        // pops in from nothing over 0.5 s.
        iTween.ScaleTo( helpObj , iTween.Hash( iTween.PARAM_LIST.X , 1.0f , iTween.PARAM_LIST.Y , 1.0f , iTween.PARAM_LIST.TIME , 0.5f , iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeOutBack ) );

    }

    //! ヘルプクリック
    public void ClickHelp()
    {
        Close();

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
    }

    //! ヘルプ閉じる
    public void Close ()
    {
        iTween.ScaleTo(helpObj.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));

        StartCoroutine( _HelpClose() );
    }

    //! 0.5秒後に閉じる
    IEnumerator _HelpClose()
    {
        // This wait matches the 0.5 s shrink tween, so the objects switch off just as it ends;
        // until then IsShow still returns true.
        yield return new WaitForSeconds(0.5f);

        helpObj.SetActive(false);
        helpBack.SetActive(false);
    }

    //! 使わなくなったら非表示
    public void OnDisable ()
    {
        iTween.Stop(helpObj.gameObject);

        helpObj.SetActive( false );
        helpBack.SetActive( false );
    }

    //! ヘルプが表示中が
    public bool IsShow()
    {
        return helpObj.activeSelf;
    }
}
