/*
 * Opens a dialog by scaling its frame from zero to full size over 0.2 s with iTween. Closing
 * reverses the scale and deactivates the dialog 0.3 s later, after the shrink has finished.
 */
using UnityEngine;

public class MiniGame_Dialog : MonoBehaviour
{
	public FAILED_TYPE FailedType;

	public enum FAILED_TYPE
	{
		NONE,
		TITLE,
	}

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private GameObject frame;

	// Use this for initialization
	void Start()
	{
	}

	// 表示
	public void Show(FAILED_TYPE type)
	{
		FailedType = type;

		dialog.SetActive(true);

		frame.transform.localScale = new Vector3(0, 0, frame.transform.localScale.z);
		iTween.ScaleTo(frame, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	// 非表示
	public void ClickHide()
	{
		// ローカル音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		Hide();
	}

	public void Hide()
	{
		iTween.ScaleTo(frame, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		// Invoke finds HideInvoke by name, so renaming that method silently stops the dialog from
		// deactivating.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
	}
}
