/*
 * Pops up one of three failure dialogs chosen by FAILED_TYPE and stores the type so that the OK
 * handler and the delayed hide act on the same dialog; on OK, any type other than NONE sends the
 * scene to the title.
 */
using UnityEngine;

///<summary>
///通信失敗ダイアログ
///</summary>
public class OnlineAccessFailedDialog : MonoBehaviour
{
	///<summary>
	///閉じた後の行き先 (NONE:閉じるだけ TITLE:タイトルへ DISCONNECT:切断したのでタイトルへ)。
	///値はダイアログ配列の番号を兼ねる
	///</summary>
	public enum FAILED_TYPE
	{
		NONE,
		TITLE,
		DISCONNECT,
	}

	public FAILED_TYPE failedType;

	[SerializeField] private Scene_Online sceneOnline;
	[SerializeField] private GameObject[] dialog;
	[SerializeField] private GameObject Frame;

	///<summary>表示</summary>
	public void Show(FAILED_TYPE type)
	{
		failedType = type;
		Frame.SetActive(true);
		// The type's int value indexes dialog, so the array must follow the enum order; x and y
		// start at zero and z is kept, so the 0.2 s tween grows the dialog from nothing.
		dialog[(int)failedType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)failedType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)failedType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog[(int)failedType].SetActive(true);
	}

	///<summary>OKボタン</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		iTween.ScaleTo(dialog[(int)failedType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// The 0.3 s delay outlasts the 0.2 s shrink tween, so the dialog is deactivated only after
		// it has visibly closed.
		Invoke("HideInvoke", 0.3f);

		if(failedType != FAILED_TYPE.NONE)
		{
			sceneOnline.ToTitle();
		}
	}

	private void HideInvoke()
	{
		dialog[(int)failedType].SetActive(false);
	}
}
