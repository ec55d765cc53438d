
/// <summary>
/// Mini-game constants.
/// </summary>
public class MiniGame_Define
{
	/// <summary>
	/// Clear check of a mini-game. The values are the ordinals MiniGame_Data stores in
	/// MiniGameData.mClearType (its CLEAR_TYPE_TABLE), so they must stay equal to them.
	/// </summary>
	public enum CLEAR_TYPE
	{
		HOME_RUN_ERASER	= 1,
		DESTROY			= 3,
		FALL			= 4,
		FALL_OUT		= 5,
		GET_POINT		= 6,
		ROT				= 7,
		ALL_DELETE		= 8,
	}
}
