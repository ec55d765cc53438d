/*
 * Shows one of three help dialogs indexed by DIALOG_TYPE and sets showFlg while one is open.
 * Closing clears the flag, shrinks the dialog, and gives input back to the profile only when the
 * scene is in the PROFILE state.
 */
using UnityEngine;

///<summary>
///オンラインのヘルプダイアログ (プロフィール・メイン・ランキング)
///</summary>
public class OnlineHelpDialog : MonoBehaviour
{
	///<summary>値はダイアログ配列の番号を兼ねる</summary>
	public enum DIALOG_TYPE
	{
		HELP_PROFILE,
		HELP_MAIN,
		HELP_RANKING,
	}

	public DIALOG_TYPE dialogType;

	///<summary>表示中 (プロフィールのボタンはこの間受け付けない)</summary>
	public bool showFlg = false;

	[SerializeField] private Scene_Online sceneOnline;
	[SerializeField] private OnlineProfile onlineProfile;
	[SerializeField] private GameObject[] dialog;
	[SerializeField] private GameObject Frame;

	///<summary>表示</summary>
	public void Show(DIALOG_TYPE type)
	{
		dialogType = type;
		showFlg = true;
		Frame.SetActive(true);
		// x and y are set to zero before the 0.2 s tween so that the dialog grows from nothing
		// each time; z keeps its value.
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog[(int)dialogType].SetActive(true);
	}

	///<summary>閉じる：プロフィール画面なら入力を戻す</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		showFlg = false;
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// The 0.3 s delay lets the 0.2 s shrink finish before every dialog is deactivated.
		Invoke("HideInvoke", 0.3f);
		if(sceneOnline.StateType == Scene_Online.STATE_TYPE.PROFILE)
		{
			onlineProfile.Interactable(true);
		}
	}

	private void HideInvoke()
	{
		for(int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
	}
}
