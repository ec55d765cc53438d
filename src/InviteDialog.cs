/*
 * Opens the invite guide at most once. OpenFirstDialog shows it only when the saved first-login
 * date equals the saved last-login date and the shown flag is unset, and it stores the flag before
 * the pop-in animation. CloseDialog hides the backdrop at once and shrinks the dialog to zero
 * scale without deactivating it.
 */
using UnityEngine;

/// <summary>
/// 友達招待ダイアログ (タイトル)。招待ボタンの「！」と、はじめてログインした日にだけ開く案内
/// </summary>
public class InviteDialog : MonoBehaviour
{
	/// <summary>最後にログインしたサーバーの日付 (yyyy/MM/dd)</summary>
	public const string SAVE_LOGIN_TIME = "SAVE_LOGIN_TIME";
	/// <summary>はじめてログインしたサーバーの日付 (yyyy/MM/dd、まだなら "none")</summary>
	public const string SAVE_FIRST_LOGIN_TIME = "SAVE_FIRST_LOGIN_TIME";
	/// <summary>はじめての案内を出したか</summary>
	private const string SAVE_FIRST_DIALOG = "SAVE_INVITE_FIRST_DIALOG";

	[SerializeField] private GameObject dialog = null;
	[SerializeField] private GameObject dialogBack = null;
	/// <summary>招待ボタンの「！」</summary>
	[SerializeField] private GameObject exclamation = null;

	/// <summary>ログインボーナスの後：はじめてログインした日なら一度だけ案内を開く</summary>
	public void OpenFirstDialog()
	{
		string first = PlayerPrefs.GetString(SAVE_FIRST_LOGIN_TIME, "none");
		// Without a stored first login, the default "none" stops it; a missing last login reads as
		// empty and cannot match.
		if(first == "none" || first != PlayerPrefs.GetString(SAVE_LOGIN_TIME, string.Empty)) return;
		if(PlayerPrefs.GetInt(SAVE_FIRST_DIALOG, 0) != 0) return;

		PlayerPrefs.SetInt(SAVE_FIRST_DIALOG, 1);
		PlayerPrefs.Save();
		// Starting from zero scale lets the easeOutBack tween grow it past 1 and then settle.
		dialog.transform.SetLocalScale(0, 0, 1);
		dialog.SetActive(true);
		dialogBack.SetActive(true);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
	}

	/// <summary>閉じる</summary>
	public void CloseDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		dialogBack.SetActive(false);
		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	/// <summary>招待ボタンの「！」</summary>
	public void ShowExclalmation(bool _flg)
	{
		exclamation.SetActive(_flg);
	}
}
