using System.IO;
using UnityEngine;

/// <summary>
/// Takes the screen into a picture file and shows it in a preview dialog. The scenes pause the
/// game (PAUSE_LEVEL.GAME) before they take a shot; closing the preview lifts that pause.
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	public GameObject	dialogObject;				// プレビューダイアログ(このオブジェクトの子)
	public Renderer		mScreenShotRenderer;		// 撮った画像を貼る板

	private string		mTexturePath;
	private Texture2D	mTexture;

	/// <summary>
	/// Reads the whole screen into _tex (sized to the screen by the caller), writes it as a JPG
	/// or PNG file (_ext) under the app's data folder and returns the file's path.
	/// </summary>
	public string Shot( ref Texture2D _tex, string _ext )
	{
		_tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
		_tex.Apply();
		string path = Path.Combine( Application.persistentDataPath, "ScreenShot." + _ext.ToLower() );
		File.WriteAllBytes( path, _ext.ToUpper() == "PNG" ? _tex.EncodeToPNG() : _tex.EncodeToJPG() );
		return path;
	}

	public string Shot( string _ext )
	{
		Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false );
		return Shot( ref tex, _ext );
	}

	//プレビューする画像
	public void SetTexturePath( string _path )
	{
		mTexturePath = _path;
		if( mTexture == null ){
			mTexture = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false );
		}
		mTexture.LoadImage( File.ReadAllBytes( mTexturePath ) );
		mScreenShotRenderer.material.mainTexture = mTexture;
	}

	public void ShowScreenShot( bool _flg )
	{
		dialogObject.SetActive( _flg );
		if( !_flg ){
			StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
		}
	}

	public bool IsDialogFlg()
	{
		return dialogObject.activeSelf;
	}

	//閉じるボタン
	public void ClickCloseButton()
	{
		ShowScreenShot( false );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}
}
