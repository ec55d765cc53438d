using UnityEngine;

/// <summary>
/// Numbers shared by the whole game and the language check.
/// </summary>
public static class Define
{
	/// <summary>
	/// The int value is a suffix of saved keys (the review prompt's flag and counter).
	/// </summary>
	public enum GameMode
	{
		MODE_CHALLENGE,
	}

	public const int	AREA_NUM				= 3;			// エリア数
	public const int	STAGE_NUM				= 30;			// 1エリアのステージ数(3エリア×30ステージ×星3つで、スター実績の上限270)
	public const float	CAMERA_DEF_SIZE			= 60.0f;		// 矢印の大きさの基準にするカメラの画角
	public const string	TEXTURE_ENGLISH_NAME	= "_english";	// 英語用スプライト名の接尾辞

	/// <summary>
	/// The game's own text is Japanese; any other device language gets the English text.
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		return Application.systemLanguage != SystemLanguage.Japanese;
	}
}
