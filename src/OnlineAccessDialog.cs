/*
 * Switches a progress dialog between two wordings and an optional input-blocking frame; Show and
 * Hide only turn GameObjects on and off, with no animation or stored state.
 */
using UnityEngine;

///<summary>
///通信中ダイアログ (対戦相手の検索中と通常の通信中)
///</summary>
public class OnlineAccessDialog : MonoBehaviour
{
	///<summary>ダイアログ</summary>
	[SerializeField] private GameObject dialog = null;
	///<summary>「対戦相手をさがしています」</summary>
	[SerializeField] private GameObject findText = null;
	///<summary>「通信中」</summary>
	[SerializeField] private GameObject accessText = null;
	///<summary>画面を暗くして入力を止めるフレーム</summary>
	[SerializeField] private GameObject Frame = null;

	///<summary>
	///表示 _findFlg:対戦相手の検索中の文言 _frameFlg:後ろを暗くして入力を止める
	///</summary>
	public void Show(bool _findFlg, bool _frameFlg)
	{
		findText.SetActive(_findFlg);
		// The two texts are set to opposite states, so exactly one wording is visible after each
		// Show.
		accessText.SetActive(!_findFlg);
		Frame.SetActive(_frameFlg);
		dialog.SetActive(true);
	}

	///<summary>非表示</summary>
	public void Hide()
	{
		dialog.SetActive(false);
		Frame.SetActive(false);
	}
}
