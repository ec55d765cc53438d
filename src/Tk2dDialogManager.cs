using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The shared message dialog: a text and a row of buttons. Button i is made from mButtonPref under mButtonAnchor
/// and named BUTTON_BASE_NAME + i; its Tk2dDialogButton sends "ClickButton"(i) three parents up, to this object.
/// A click closes the dialog, then sends the button's message to its target (none when the target is null or the
/// message empty).
/// </summary>
public class Tk2dDialogManager : SingletonCustom<Tk2dDialogManager>
{
	public const string BUTTON_BASE_NAME	= "DialogButton";
	private const float BUTTON_SPACE		= 2.5f;

	public GameObject			mDialogObject;		//ウィンドウ（このオブジェクトの子）
	public TextMesh				mText;
	public Transform			mButtonAnchor;		//ウィンドウの子、ボタンの親
	public GameObject			mButtonPref;		//Tk2dDialogButton付き

	private List<GameObject>	mButtons		= new List<GameObject>();
	private GameObject[]		mTargets;
	private string[]			mMessages;
	private bool				mOpenFlg;
	private bool				mDelayFlg;
	private float				mDefTextSize	= -1f;

	//ボタン配列のダイアログ
	public void OpenDialog(string _text, GameObject[] _targets, string[] _messages, string[] _labels, float _textSize = -1f, bool _flg = false, float _buttonScale = 0.3f)
	{
		DirectDialogClose();
		mTargets	= _targets;
		mMessages	= _messages;
		if(mDefTextSize < 0f)	mDefTextSize = mText.characterSize;
		mText.characterSize	= _textSize > 0f ? _textSize : mDefTextSize;
		mText.text			= _text;
		for(int i = 0; i < _messages.Length; ++i)
		{
			GameObject button = (GameObject)Instantiate(mButtonPref);
			button.name = BUTTON_BASE_NAME + i;
			button.transform.parent = mButtonAnchor;
			button.transform.localPosition = new Vector3((i - (_messages.Length - 1) * 0.5f) * BUTTON_SPACE, 0f, 0f);
			button.transform.localScale = Vector3.one * _buttonScale;
			if(_labels != null)	button.GetComponent<Tk2dDialogButton>().SetButtonText(_labels[i]);
			mButtons.Add(button);
		}
		mDialogObject.SetActive(true);
		mOpenFlg = true;
	}

	//ボタン１つのダイアログ
	public void OpenDialog(string _text, GameObject _target = null, string _message = "", float _textSize = -1f, bool _flg = false, float _scale = 1f)
	{
		OpenDialog(_text, new GameObject[]{ _target }, new string[]{ _message }, null, _textSize, _flg);
		mDialogObject.transform.localScale = Vector3.one * _scale;
	}

	//遅れて開くダイアログ
	public void OpenDialogDelay(string _text, GameObject _target, string _message, float _textSize, float _delay)
	{
		mDelayFlg = true;
		StartCoroutine(DelayOpen(_text, _target, _message, _textSize, _delay));
	}

	private IEnumerator DelayOpen(string _text, GameObject _target, string _message, float _textSize, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		mDelayFlg = false;
		OpenDialog(_text, _target, _message, _textSize);
	}

	public bool IsOpenDialog()
	{
		return mOpenFlg || mDelayFlg;
	}

	//ボタンが押された（Tk2dDialogButtonから）
	public void ClickButton(int _no)
	{
		if(!mOpenFlg)	return;
		GameObject target	= mTargets[_no];
		string message		= mMessages[_no];
		DirectDialogClose();
		if(target != null && !string.IsNullOrEmpty(message))	target.SendMessage(message);
	}

	//即閉じる
	public void DirectDialogClose()
	{
		StopAllCoroutines();
		mDelayFlg = false;
		mOpenFlg = false;
		foreach(GameObject button in mButtons)	Destroy(button);
		mButtons.Clear();
		mDialogObject.transform.localScale = Vector3.one;
		mDialogObject.SetActive(false);
	}
}
