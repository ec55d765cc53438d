using UnityEngine;

/// <summary>
/// Leaderboards over the engine's Social API (Game Center / Play Games): sign-in, showing the
/// boards and sending scores. Boards are numbered as GameSaveData numbers them; the store's id
/// of each is set in the inspector.
/// </summary>
public class GameCenterManagerCustom : MonoBehaviour
{
	public static GameCenterManagerCustom instance;

	public string[]		LEADER_BOARD_ID;		// リーダーボードID(ボード番号順)

	void Awake()
	{
		instance = this;
	}

	public bool IsConnect()
	{
		return Social.localUser.authenticated;
	}

	public void Connect()
	{
		Social.localUser.Authenticate( success => Debug.Log( "GameCenter Connect : " + success ) );
	}

	public void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// The Social API opens the boards' list, from which the player opens the board.
	/// </summary>
	public void ShowLeaderBoard( int _boardNo )
	{
		Social.ShowLeaderboardUI();
	}

	//サインインしていなければ送らない
	public void SubmitLeaderBoard( int _boardNo, int _score )
	{
		if( !IsConnect() ){
			return;
		}
		Social.ReportScore( _score, LEADER_BOARD_ID[_boardNo], success => Debug.Log( "GameCenter Submit " + _boardNo + " : " + _score + " " + success ) );
	}
}
