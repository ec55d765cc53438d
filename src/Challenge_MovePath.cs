/*
 * Runs a single iTween MoveTo along an iTweenPath, using the configured move time, loop type and
 * ease type. The move starts once the game has begun (when START_WAIT is set) and START_DERAY
 * seconds have passed. With END_STOP, a stage failure or clear stops the tween once and blocks
 * further updates. Pause, Resume and Stop let other scripts control the tween;
 * Challenge_HitAction, for example, calls Stop on player contact.
 */
using UnityEngine;

public class Challenge_MovePath : MonoBehaviour
{
    bool								isMoveStart;
    [SerializeField]
    private float						START_DERAY;
    float								delayTime;
    
    [Header( "ループの種類" )]
    [SerializeField]
    private iTween.LoopType				loopType;
    
    [Header( "Easeの種類" )]
    [SerializeField]
    private iTween.EaseType				easeType;
    
    [Header( "移動する時間" )]
    [SerializeField]
    private float						MOVE_TIME							= 2.0f;
    
    [Header( "移動パス" )]
    [SerializeField]
    private iTweenPath					movePath;
    
    bool								isItweenStop;
    
    [Header( "ゲーム開始を待つ" )]
    [SerializeField]
    private bool						START_WAIT							= true;
    [Header( "終了時停止" )]
    [SerializeField]
    private bool						END_STOP							= true;

	
	#region MONOBEHAVIOUR FUNCTIONS
	// 初期化
	void Awake( )
	{
		delayTime		= START_DERAY;
	}
	
	// 更新
	void Update( )
	{
		if( START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg( ) )
		{
			return;
		}

		if( END_STOP )
		{
			if( SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed( ) || 
			    SingletonCustom<Challenge_StageManager>.Instance.IsGameClear( ) ||
			    SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile( ) )
			{
				if( !isItweenStop )
				{
					// The flag makes iTween.Stop run only on the first frame after the game ends.
					isItweenStop	= true;
					iTween.Stop( gameObject );
				}
				
				return;
			}
		}
		
		// The delay counts down only on frames where the game has started and has not ended.
		if( delayTime > 0 )
		{
			delayTime		-= Time.deltaTime;
			
			return;
		}
		
		// スタート
		if( !isMoveStart )
		{
		
			iTween.MoveTo( gameObject, iTween.Hash
			  (
					iTween.PARAM_LIST.TIME, 		MOVE_TIME,
					iTween.PARAM_LIST.PATH, 		iTweenPath.GetPath( movePath.pathName, movePath.transform.position ),
					iTween.PARAM_LIST.LOOP_TYPE, 	loopType,
					iTween.PARAM_LIST.EASE_TYPE, 	easeType
			  )
			);
	
			// isMoveStart ensures MoveTo is issued only once, even with looping tweens.
			isMoveStart	= true;
		}
	}
	
	public void Pause()
	{
		iTween.Pause( gameObject );
	}
	
	public void Resume()
	{
		iTween.Resume( gameObject );
	}
	
	/// <summary>
	/// Passing true also marks the move as started, so Update will not launch the path later.
	/// Without it, a Stop made before the delay runs out is followed by a fresh MoveTo.
	/// </summary>
	public void Stop( bool _isMoveStart = false )
	{
		iTween.Stop( gameObject );
        
		if( _isMoveStart ) 
		{
            isMoveStart = true;
        }
    }
	#endregion
}
