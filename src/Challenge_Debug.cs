/*
 * Debug panel for challenge mode that exists only when Challenge_Data.DEBUG is set. Its button
 * handlers toggle a debug anchor while freezing time, mark stages cleared or uncleared, grant
 * points, take screenshots with chosen objects hidden, and open an ad offer wall. Each clear or
 * reset handler works on the current challenge type from Challenge_Data.GetChallengeTye. It covers
 * CHALLENGE_SET_NUM * CHALLENGE_ONESET_NUM flat stage indices, then loads the challenge select
 * scene for SINGLE or the party mode select scene for any other type, so the menu is rebuilt from
 * the new data.
 */
using UnityEngine;
using System.Collections; 

public class Challenge_Debug : MonoBehaviour
{
	public GameObject mDebugAnchor;
	Texture2D mScreenShotTex;
	public GameObject[] mScreenShotDisableObject;

	[SerializeField]
	private TextMesh mTimeText;
	[SerializeField]
	private TextMesh mTestText;
	System.DateTime mDateTime;
	System.TimeSpan mAddTime;

	void Awake( ) 
	{
		// Deactivates the whole object when debug is off, so none of its buttons can be reached in
		// a normal build.
		gameObject.SetActive( Challenge_Data.DEBUG );
		
		mScreenShotTex = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false );
	}

	void Update( ) 
	{
	}

	#region PUBULIC FUNCTIONS
	public void	ClickDebugButton( )
	{
		// The anchor is toggled first and its new state is then read, so opening the panel sets
		// timeScale to 0, which freezes time-scaled movement and physics until it is closed again.
		mDebugAnchor.SetActive( !mDebugAnchor.activeSelf );
		
		if( mDebugAnchor.activeSelf )
		{
			Time.timeScale	= 0.0f;
		}
		else
		{
			Time.timeScale	= 1.0f;
		}
	}
	
	public void	ClickAllClear( )
	{
		Debug.Log( "ClickAllClear" );
		
		// Flat index i = area * CHALLENGE_ONESET_NUM + stage, the same layout ClickOneAreaClear
		// writes through.
		for( int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM * Challenge_Data.CHALLENGE_ONESET_NUM; i++ )
		{
			Challenge_Data.SetChallengeClearData( Challenge_Data.GetChallengeTye( ), i, true );
		}
		
		if(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		} else {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}
	
	
	public void	ClickAllReset( )
	{
		Debug.Log( "ClickAllReset" );
		
		for( int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM * Challenge_Data.CHALLENGE_ONESET_NUM; i++ )
		{
			Challenge_Data.SetChallengeClearData( Challenge_Data.GetChallengeTye( ), i, false );
		}

        if(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        } else {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        }

	}

    public void	ClickOneClear( )
	{
		Debug.Log( "ClickAllClear" );
		
		for( int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM * Challenge_Data.CHALLENGE_ONESET_NUM; i++ )
		{
			// Only the first uncleared index in order is set; if every stage is already cleared
			// nothing changes, but the select scene still reloads.
			if( !Challenge_Data.GetChallengeClearData( Challenge_Data.GetChallengeTye( ), i ) )
			{
				Challenge_Data.SetChallengeClearData( Challenge_Data.GetChallengeTye( ), i, true );
				break;
			}
		}
		
		if(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		} else {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}
	
	public void	ClickOneAreaClear( )
	{
		Debug.Log( "ClickAllReset" );
		
		for( int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM; i++ )
		{
			// Finds the first area not fully cleared and clears all its stages; if
			// CHALLENGE_ONESET_NUM were 5, area 2 would set indices 10 to 14.
			if( !Challenge_Data.IsAllClear( i ) )
			{
				for( int j = 0; j < Challenge_Data.CHALLENGE_ONESET_NUM; j++ )
				{
					Challenge_Data.SetChallengeClearData( Challenge_Data.GetChallengeTye( ), i * Challenge_Data.CHALLENGE_ONESET_NUM + j, true );
				}
				break;
			}
		}
		
		if(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		} else {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}
	
	public void	Click5000PGet( )
	{
		GameSaveData.AddEraserPoint( 5000 );
	}
	
	public void	ClickScreenShot( )
	{
		// Objects are hidden here, before the coroutine starts, so they are already off when the
		// frame is rendered.
		for( int i = 0; i < mScreenShotDisableObject.Length; i++ )
		{
			mScreenShotDisableObject[i].SetActive( false );
		}
		
		StartCoroutine( ScreenShot( ) );
	}

	IEnumerator ScreenShot( )
	{
		// Waiting for end of frame lets the frame finish rendering without the hidden objects
		// before the capture is taken.
		yield return new WaitForEndOfFrame( );

		string path = SingletonCustom<ScreenShotManager>.Instance.Shot("JPG");

		// One more end of frame passes before the objects are restored, so they do not reappear in
		// the captured frame.
		yield return new WaitForEndOfFrame( );

		for( int i = 0; i < mScreenShotDisableObject.Length; i++ )
		{
			mScreenShotDisableObject[i].SetActive( true );
		}
	}
	
	public void	ClickTest( )
	{
		AdManager.Instance.ShowTapjoyOfferWall();
	}
	#endregion
}
