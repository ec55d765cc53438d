/*
 * One tile of the challenge grid. SetButtonData stores the tile's local index, thumbnail and
 * clear-mark visibility, and ClickButton passes that index to the callback from SetBtnCallBack;
 * while no callback is set, a click does nothing.
 */
using UnityEngine;
using System;

public class ChallengeSelect_Button : MonoBehaviour 
{
	Scene_ChallengeSelect mTarget;

	//花丸マーク
	[Header("花丸")]
	[SerializeField]
	private GameObject clearMark;
	
	//サムネイル
	[Header("サムネ")]
	[SerializeField]
	private SpriteRenderer thumbnail;

	//ボタン格納もと
	Action<int> btnCallBack;

	int btnNo;

	//! ボタン構成
	public void SetButtonData( int _no , Sprite _tex , bool _clear )
    {
        btnNo = _no;
        thumbnail.sprite = _tex;
        clearMark.SetActive( _clear );
    }

	//! クリックコールバック設定
	public void SetBtnCallBack(Action<int> _btnCallBack)
	{
		btnCallBack = _btnCallBack;
	}

	//! クリック時
	public void ClickButton()
	{
		if (btnCallBack != null) btnCallBack(btnNo);
	}
}
