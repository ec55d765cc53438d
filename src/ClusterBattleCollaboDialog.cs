/*
 * Singleton that controls a collaboration dialog. Open activates it, hides the native ad and
 * scales it up over 0.5 s. Closing scales it down, stores a persistent flag in PlayerPrefs, and
 * after the same 0.5 s deactivates the dialog and shows the native ad again. The icon button opens
 * a store page whose language depends on Define.IsEnglishLanguage.
 */
using UnityEngine;
using System.Collections;

public class ClusterBattleCollaboDialog : SingletonCustom<ClusterBattleCollaboDialog> {

    /// <summary>
    /// Stored as int 1 or 0 under the key below, and a missing key reads as false. ClickCloseButton
    /// sets it to true.
    /// </summary>
    public static bool isCBDialogOpen {
        get {
            return PlayerPrefs.GetInt(PREF_IS_CB_DIALOG_OPEN, 0) == 1;
        }
        set {
            // Save writes the value to disk straight away instead of waiting for the application
            // to quit.
            PlayerPrefs.SetInt(PREF_IS_CB_DIALOG_OPEN, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    private static string PREF_IS_CB_DIALOG_OPEN = "PREF_IS_CB_DIALOG_OPEN_0";
    
    [SerializeField] private GameObject dialog;

    /// <summary>
    /// ダイアログ表示
    /// </summary>
    public void Open() {
        dialog.SetActive(true);
        AdManager.Instance.HideNativeAd(true);
        iTween.ScaleTo(dialog, iTween.Hash( iTween.PARAM_LIST.X,1.0f,
                                            iTween.PARAM_LIST.Y,1.0f,
                                            iTween.PARAM_LIST.TIME,0.5f,
                                            iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutBack
                                          )
            );
    }

    public void ClickCloseButton() {
        isCBDialogOpen = true;
        iTween.ScaleTo(dialog, iTween.Hash( iTween.PARAM_LIST.X,0.0f,
                                            iTween.PARAM_LIST.Y,0.0f,
                                            iTween.PARAM_LIST.TIME,0.5f,
                                            iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeInBack
                                          )
            );
        // The coroutine waits 0.5 s, matching the shrink tween's duration, so the dialog is
        // deactivated only after it has finished shrinking.
        StartCoroutine(_ObjHide());
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    private IEnumerator _ObjHide() {
        yield return new WaitForSeconds(0.5f);
        dialog.SetActive(false);
        AdManager.Instance.ShowNativeAd(true);
    }

    public void ClickIconButton() {
        // The store URL differs only in its hl language parameter.
        if (Define.IsEnglishLanguage()) {
            Application.OpenURL("market://details?id=com.example.collabgame&hl=en");
        } else {
            Application.OpenURL("market://details?id=com.example.collabgame&hl=jp");
        }
    }

    public bool IsOpen() {
        // Reports whether the dialog object is active, which stays true during the closing tween
        // until the coroutine deactivates it.
        return dialog.activeSelf;
    }
}
