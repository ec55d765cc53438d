using UnityEngine;

/// <summary>
/// 友達招待メニュー
/// </summary>
public class InviteMenuDialog : MonoBehaviour
{
	/// <summary>招待のヘルプを見たか (0:まだ。まだなら招待ボタンに「！」)</summary>
	public const string SAVE_INVITE_HELP = "SAVE_INVITE_HELP";
}
