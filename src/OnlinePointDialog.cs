/*
 * Runs the dialog for playing a match with points. Show displays the current eraser-point balance
 * and pops the dialog in. ClickPoint spends 100 points to start a rival search, or offers a
 * free-points dialog when the balance is short. Hide shrinks the dialog and returns onlineMain to
 * the NONE state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OnlinePointDialog : MonoBehaviour {

	[SerializeField]
	private OnlineMain onlineMain;

	/// <summary>ダイアログ</summary>
	[SerializeField]
	private GameObject dialog;
	/// <summary>使ったポイント</summary>
	[SerializeField]
	private Text pointText;
	/// <summary>フレーム</summary>
	[SerializeField]
	private GameObject Frame;

	void Start()
	{
		dialog.SetActive(false);
		Frame.SetActive(false);
	}

	/// <summary>ポイントを使って勝負した時のダイアログ表示</summary>
	public void Show()
	{
		Frame.SetActive(true);
		// The dialog is scaled up from zero only after 0.1 s, once the frame is already visible.
		Invoke("ShowInvoke", 0.1f);
		pointText.text = string.Empty + GameSaveData.GetEraserPoint();
	}

	public void ShowInvoke()
	{
		dialog.transform.localScale = new Vector3(0.0f, 0.0f, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog.SetActive(true);
	}

	/// <summary>OKボタン</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
	}

	/// <summary>ダイアログを隠す</summary>
	public void Hide()
	{
		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// Deactivation waits 0.3 s so the 0.2 s shrink tween can finish first.
		Invoke("HideInvoke", 0.3f);

		onlineMain.StateType = OnlineMain.STATE_TYPE.NONE;
	}

	/// <summary>ダイアログを隠す</summary>
	public void HideInvoke()
	{
		dialog.SetActive(false);
	}

	private void ClickPoint()
	{
		// Each point match costs 100. In the shortage dialog, the "はい" button is paired with this
		// object and the method name OpenPointGet, and "いいえ" has no target.
		if (GameSaveData.GetEraserPoint() < 100)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
			Hide();
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("ポイントが足りません" + System.Environment.NewLine
																	+ "無料でポイントを" + System.Environment.NewLine
																	+ "獲得しますか？",
																	new[] { this.gameObject, null },
																	new[] { "OpenPointGet", "" },
																	new[] { "はい", "いいえ" });
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
			GameSaveData.ReduceEraserPoint(100);
			pointText.text = string.Empty + GameSaveData.GetEraserPoint();
			onlineMain.MinusDayBattleNum();
			onlineMain.FindRival();
			Hide();
		}
	}

	public void OpenPointGet()
	{
		StartCoroutine(_OpenPointGetDialog());
	}

	public IEnumerator _OpenPointGetDialog()
	{
		// Waits 0.5 s after the "はい" press before opening the point-get dialog.
		yield return new WaitForSeconds(0.5f);
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
	}
	private void ClickDebug()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		// Adds 50 points at no cost and refreshes the shown balance.
		GameSaveData.AddEraserPoint(50);
		pointText.text = string.Empty + GameSaveData.GetEraserPoint();
	}
}
