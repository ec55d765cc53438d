using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The native-ad panel of the menus and results. AdManager fills it with one of the house ads (title, text,
/// picture, store link) while no network ad has arrived; touching it opens the store page.
/// </summary>
public class NativeAd : MonoBehaviour
{
	public GameObject	mAdObject;
	public Text			mTitle;
	public Text			mDescription;
	public RawImage		mImage;

	private string		mUrl;
	private bool		mShowFlg;

	public void InitNativeAd()
	{
		mShowFlg = false;
		mAdObject.SetActive(false);
	}

	public void SetHouseAdData(string _title, string _description, Texture2D _texture, string _url)
	{
		mTitle.text			= _title;
		mDescription.text	= _description;
		mImage.texture		= _texture;
		mUrl				= _url;
	}

	public void ShowNativeAd()
	{
		mShowFlg = true;
		mAdObject.SetActive(true);
	}

	public void HideNativeAd()
	{
		mShowFlg = false;
		mAdObject.SetActive(false);
	}

	public bool IsShowNativeAd()
	{
		return mShowFlg;
	}

	//広告タッチ
	public void ClickNativeAd()
	{
		Application.OpenURL(mUrl);
	}
}
