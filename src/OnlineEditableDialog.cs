/*
 * Shows one of five profile dialogs indexed by DIALOG_TYPE and, on OK, starts the matching profile
 * action: both check types call Entry, the delete type calls DeleteData, and the other types only
 * close. Every close goes through Hide, which makes the profile interactable again.
 */
using UnityEngine;

///<summary>
///プロフィール編集の確認・お知らせダイアログ
///</summary>
public class OnlineEditableDialog : MonoBehaviour
{
	///<summary>
	///EDIT_NO:まだ変更できない TEXT:名前が正しくない FIRST_CHECK:登録の確認 EDIT_CHECK:変更の確認 (しばらく変更できなくなる) DELETE:削除の確認。
	///値はダイアログ配列の番号を兼ねる
	///</summary>
	public enum DIALOG_TYPE
	{
		EDITABLE_EDIT_NO,
		EDITABLE_TEXT,
		EDITABLE_EDIT_FIRST_CHECK,
		EDITABLE_EDIT_CHECK,
		EDITABLE_DELETE,
	}

	public DIALOG_TYPE dialogType;

	[SerializeField] private OnlineProfile onlineProfile;
	[SerializeField] private GameObject[] dialog;
	[SerializeField] private GameObject Frame;

	///<summary>表示</summary>
	public void Show(DIALOG_TYPE type)
	{
		dialogType = type;
		Frame.SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog[(int)dialogType].SetActive(true);
	}

	///<summary>はい・OK：確認なら登録・変更・削除へ進む</summary>
	public void ClickOk()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		// Hide runs before the action, so the profile is interactable again before Entry or
		// DeleteData is called; Hide does not change dialogType, so the checks below still see the
		// type that was shown.
		Hide();
		if(dialogType == DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK || dialogType == DIALOG_TYPE.EDITABLE_EDIT_CHECK)
		{
			onlineProfile.Entry();
		}
		if(dialogType == DIALOG_TYPE.EDITABLE_DELETE)
		{
			onlineProfile.DeleteData();
		}
	}

	///<summary>いいえ</summary>
	public void ClickCancel()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
	}

	///<summary>非表示：プロフィールの入力を戻す</summary>
	public void Hide()
	{
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
		onlineProfile.Interactable(true);
	}

	private void HideInvoke()
	{
		// Every dialog entry is deactivated, not only the current one.
		for(int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
	}
}
