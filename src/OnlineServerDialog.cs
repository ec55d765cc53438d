/*
 * Drives a modal server dialog: Show records which of three panels to use, fills the message or
 * error text, turns on the backing frame, and 0.3 s later pops the panel in with a scale tween.
 * Hide and the button handlers shrink the panel, drop the frame and 0.3 s later turn every panel
 * off. The dialogType field carries the choice from Show to ShowInvoke and Hide, so Hide must
 * follow a Show.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///オンラインサーバーダイアログクラス
///</summary>
public class OnlineServerDialog : MonoBehaviour 
{

	/// <summary>
	/// The numeric value of each entry indexes the dialog array, so the inspector order of dialog
	/// must be version, message, error (0, 1, 2).
	/// </summary>
	public enum DIALOG_TYPE
	{
		SERVER_VERSION,
		SERVER_MESSAGE,
		SERVER_ERROR,
	}

	public DIALOG_TYPE dialogType;

	///<summary>
	///シーンオンライン
	///</summary>
	[SerializeField] private Scene_Online sceneOnline;

	///<summary>
	///ダイアログオブジェクト
	///</summary>
	[SerializeField] private GameObject[] dialog;

	///<summary>
	///メッセージ
	///</summary>
	[SerializeField] private Text message;

	///<summary>
	///エラー
	///</summary>
	[SerializeField] private Text error;

	///<summary>
	///フレーム
	///</summary>
	[SerializeField] private GameObject Frame;


	///<summary>
	///初期化設定
	///</summary>
	void Start() 
	{

	}

	///<summary>
	///ダイアログを表示
	///</summary>
	public void Show(DIALOG_TYPE type, string text = "")
	{
		// Text is copied only for the message and error panels; SERVER_VERSION ignores it.
		dialogType = type;
		if(dialogType == DIALOG_TYPE.SERVER_MESSAGE) message.text = text;
		if(dialogType == DIALOG_TYPE.SERVER_ERROR) error.text = text;
		Frame.SetActive(true);
		// The panel appears after a 0.3 s delay. Invoke finds the method by its name string, so
		// renaming ShowInvoke stops the dialog from showing.
		Invoke("ShowInvoke", 0.3f);
	}

	///<summary>
	///ダイアログを表示
	///</summary>
	public void ShowInvoke()
	{
		// Collapsing x and y to 0 while keeping z gives the tween below a starting point to grow
		// from, up to full size over 0.2 s.
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo (dialog[(int)dialogType], iTween.Hash ("x", 1, "y", 1, "time", 0.2f, 
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad)); 
		dialog[(int)dialogType].SetActive(true);
	}

	///<summary>
	///ダイアログを非表示
	///</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
	}
	///<summary>
	///ダイアログを非表示
	///</summary>
	public void Hide()
	{
		// The shrink tween lasts 0.2 s, and HideInvoke runs at 0.3 s, so the panels are turned off
		// only after they have finished shrinking.
		iTween.ScaleTo (dialog[(int)dialogType], iTween.Hash ("x", 0, "y", 0, "time", 0.2f, 
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad)); 
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	///<summary>
	///ダイアログを非表示
	///</summary>
	public void HideInvoke()
	{
		// Every panel is turned off, not only the current one, so a stray panel left on by an
		// earlier Show is cleared as well.
		for(int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
	}

	///<summary>
	///ロビーへ
	///</summary>
	public void ToStart()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		sceneOnline.ToStart();
		Hide();
	}

	///<summary>
	///タイトルへ
	///</summary>
	public void ToTitle()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		sceneOnline.ToTitle();
		Hide();
	}

	///<summary>
	///マーケットへ
	///</summary>
	public void ToMarket()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Debug.Log("マーケットへ");
		// On iPhone a store web page opens; every other platform gets a market: scheme link for
		// the app store handler.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("https://itunes.apple.com/jp/app/droperaser/id948089675?l=ja&ls=1&mt=8");
		}
		else
		{
			Application.OpenURL("market://details?id=jp.co.dravito.lormerio.droperaser");
		}
	}

}
