using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "Quit the app?" dialog opened by the Back, Home and Menu keys. It shows one of the house ads; yes quits,
/// no closes, touching the ad opens its store page.
/// </summary>
public class AppQuitDialog : MonoBehaviour
{
	public GameObject	mDialogObject;
	public RawImage		mHouseAdImage;

	private Texture2D[]	mHouseAdTextures;
	private string[]	mHouseAdUrls;
	private int			mHouseAdNo;

	public void SetHouseAdData(Texture2D[] _textures, string[] _urls)
	{
		mHouseAdTextures	= _textures;
		mHouseAdUrls		= _urls;
	}

	public void Show(bool _flg)
	{
		if(_flg)
		{
			mHouseAdNo				= Random.Range(0, mHouseAdTextures.Length);
			mHouseAdImage.texture	= mHouseAdTextures[mHouseAdNo];
		}
		mDialogObject.SetActive(_flg);
	}

	public void ClickYesButton()
	{
		Application.Quit();
	}

	public void ClickNoButton()
	{
		Show(false);
	}

	public void ClickHouseAd()
	{
		Application.OpenURL(mHouseAdUrls[mHouseAdNo]);
	}
}
