using UnityEngine;

/// <summary>
/// 友達招待の報酬
/// </summary>
public class InviteRewardDialog : MonoBehaviour
{
	/// <summary>10人招待の報酬を受け取ったか (0:まだ。受け取ったら招待ボタンの「！」は出さない)</summary>
	public const string SAVE_INVITE_REWARD_10 = "SAVE_INVITE_REWARD_10";
}
