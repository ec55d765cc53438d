using UnityEngine;

/// <summary>
/// The help screen over any scene (title, pause menus): the pages of its HelpManager, one at a
/// time, with next, back and close buttons.
/// </summary>
public class Scene_Help : SingletonCustom<Scene_Help>
{
	public GameObject	mHelpObj;			// ヘルプ画面(このオブジェクトの子)
	public HelpManager	mHelpManager;		// ヘルプのページ

	private int			mPageNo;

	public void ShowHelp()
	{
		mHelpObj.SetActive( true );
		ShowPage( 0 );
	}

	public void ClickNextButton()
	{
		if( mPageNo < mHelpManager.GetHelpList().Length - 1 ){
			ShowPage( mPageNo + 1 );
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}

	public void ClickBackButton()
	{
		if( mPageNo > 0 ){
			ShowPage( mPageNo - 1 );
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}

	public void ClickCloseButton()
	{
		mHelpObj.SetActive( false );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}

	private void ShowPage( int _no )
	{
		mPageNo = _no;
		GameObject[] pages = mHelpManager.GetHelpList();
		for( int i = 0; i < pages.Length; i++ ){
			pages[i].SetActive( i == _no );
		}
	}
}
