/*
 * One page of the challenge grid, covering one area. Awake routes every button on the page to
 * ClickButton. SetPageData fills each button from the area number and thumbnails and shows the
 * lock overlay and the area label. ClickButton turns a button's local index back into a global
 * challenge number for the select callback.
 */
using UnityEngine;
using System;

public class ChallengeSelect_Page : MonoBehaviour 
{
	//ボタン格納の為のリスト構成
	[Header("ボタン")]
	[SerializeField]
	private ChallengeSelect_Button[] buttonList;
	Action<int> clickSelectCallBack;
	Action clickLockCallBack;

	//エリア番号テキストオブジェクト
	[Header("エリア番号設定")]
	[SerializeField]
	private TextMesh areaNoText;
	
	//ロックオブジェクト
	[Header("ロックオブジェクト")]
	[SerializeField]
	private GameObject lockObj;

	int areaNo;

	public void Awake()
    {
		//ボタンクリック時のコールバックをセット
		for( int i = 0 ; i < buttonList.Length ; i++ )
		{
			// Each button reports only its slot index, set later by SetButtonData, so the page
			// must add the area offset itself.
			buttonList[i].SetBtnCallBack( ClickButton );
		}
    }

	//! ページ構成
	public void SetPageData ( int _areaNo , bool _lock , Sprite[] _thumbnail , Action<int> _callBack , Action _lockCallBack )
    {
		clickSelectCallBack = _callBack;
		clickLockCallBack = _lockCallBack;
        // The three-argument overload leaves the stored callbacks as they are, so a page can be
        // refilled without wiring it again.
        SetPageData ( _areaNo , _lock , _thumbnail );
    }

	//! ページ構成
	public void SetPageData ( int _areaNo , bool _lock , Sprite[] _thumbnail )
    {
        areaNo = _areaNo;

        for (int i = 0; i < buttonList.Length; i++)
        {
			// The global challenge number is area * CHALLENGE_ONESET_NUM + slot; with a set size
			// of 6, area 2 slot 3 is 15. _thumbnail needs at least buttonList.Length entries, and
			// the clear mark always reads SINGLE-type data.
			buttonList[i].SetButtonData(i, _thumbnail[i], Challenge_Data.GetChallengeClearData(Challenge_Data.ChallengeType.SINGLE, (_areaNo * Challenge_Data.CHALLENGE_ONESET_NUM) + i));
        }

		//ロック状態をオブジェクト表示で設定する。
		lockObj.SetActive( _lock );

        // The label is one-based: area 0 shows エリア１ in full-width digits.
        areaNoText.text = "エリア" + StringWidthConverter.ConvertToFullWidth((_areaNo + 1).ToString())  ;
    }

    //! ボタンクリック時
    public void ClickButton ( int _no )
    {
		//コールバックが設定されていれば呼ぶ
		if(clickSelectCallBack != null) clickSelectCallBack( areaNo * Challenge_Data.CHALLENGE_ONESET_NUM + _no );
    }

    //! ロックボタンが押されたら
    public void ClickLockButton()
    {
		if(clickLockCallBack != null) clickLockCallBack();
    }

}
