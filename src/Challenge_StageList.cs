/*
 * Singleton that holds inspector-set stage name lists per area for single, party battle and party
 * coop modes, and loads the stage prefabs from Resources on demand. Each path is built from the
 * mode folder, the area number padded to two digits and the stage name. Loaded components are
 * cached in 2D arrays sized in Awake as area count × CHALLENGE_ONESET_NUM, so each prefab loads
 * once. Stage numbers must stay below CHALLENGE_ONESET_NUM, and area numbers below the list
 * counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_StageList : SingletonCustom<Challenge_StageList>
{
	[System.Serializable]
	public struct AreaStageList
	{
		public string[] stageNameList;
		
		/// <summary>
		/// Fills every slot with an empty string so new entries are never null.
		/// </summary>
		public AreaStageList( int _stageNum )
		{
			stageNameList 	= new string[_stageNum];
			
			for( int i = 0; i < stageNameList.Length; i++ )
			{
				stageNameList[i]	= string.Empty;
			}
		}
	}
		
	[SerializeField]
	public List<AreaStageList>			singleStageList;
	
	[SerializeField]
	public List<AreaStageList>			partyModeBattleStageList;
	
	[SerializeField]
	public List<AreaStageList>			partyModeCoopStageList;

	string								assetPath;
	GameObject							stagePref;
	Challenge_Stage[,]					singleStagePrefList;
	
	PartyMode_Stage[,]					multiBattleStagePrefList;
	PartyMode_Stage[,]					multiCoopStagePrefList;
	
	void Awake( )
	{
		// Sized from the list counts at Awake; areas added to the lists later have no cache slot.
		singleStagePrefList			= new Challenge_Stage[singleStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
		
		multiBattleStagePrefList	= new PartyMode_Stage[partyModeBattleStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
		multiCoopStagePrefList		= new PartyMode_Stage[partyModeCoopStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
	}

	#region PUBULIC FUNCTIONS
	public GameObject GetStagePref( Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo )
	{
		// Any type other than SINGLE is handled by GetMultiStagePref.
		switch( _type )
		{
			case Challenge_Data.ChallengeType.SINGLE :
			{
				return GetSingleStagePref( _areaNo, _stageNo ).gameObject;
			}
		}

		return	GetMultiStagePref( _type, _areaNo, _stageNo ).gameObject;
	}
	
	public Challenge_Stage	GetSingleStagePref( int _areaNo, int _stageNo )
	{
		// The path is built before the cache check and kept in the shared assetPath field, even
		// when a cached prefab is returned.
		assetPath	= GetAssetPath( Challenge_Data.ChallengeType.SINGLE, _areaNo, _stageNo );
		
		if(singleStagePrefList[_areaNo, _stageNo] != null )
		{
			return	singleStagePrefList[_areaNo, _stageNo];
		}
		
		Debug.Log( "assetPath : " + assetPath );
		
		// The path must name a GameObject prefab under Resources that carries a Challenge_Stage
		// component; the result is cached for later calls.
		singleStagePrefList[_areaNo, _stageNo]	= ( Resources.Load(assetPath) as GameObject ).GetComponent<Challenge_Stage>( );

		return	singleStagePrefList[_areaNo, _stageNo];
	}
	
	public PartyMode_Stage	GetMultiStagePref( Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo )
	{
		assetPath	= GetAssetPath( _type, _areaNo, _stageNo );

		switch( _type )
		{
			case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE :
			{
				if( multiBattleStagePrefList[_areaNo, _stageNo] != null )
				{
					return	multiBattleStagePrefList[_areaNo, _stageNo];
				}
				
				multiBattleStagePrefList[_areaNo, _stageNo]	= ( Resources.Load(assetPath) as GameObject ).GetComponent<PartyMode_Stage>( );
				
				return	multiBattleStagePrefList[_areaNo, _stageNo];
			}
			
			case Challenge_Data.ChallengeType.PARTY_MODE_COOP :
			{
				if( multiCoopStagePrefList[_areaNo, _stageNo] != null )
				{
					return	multiCoopStagePrefList[_areaNo, _stageNo];
				}
				
				multiCoopStagePrefList[_areaNo, _stageNo]	= ( Resources.Load(assetPath) as GameObject ).GetComponent<PartyMode_Stage>( );

				return	multiCoopStagePrefList[_areaNo, _stageNo];
			}
		}
		
		// Types other than battle and coop get no prefab.
		return	null;
	}
	
	
	// エリア総数を取得
	public int	AreaNum( Challenge_Data.ChallengeType _type )
	{
		switch( _type )
		{
			case Challenge_Data.ChallengeType.SINGLE :
			{
				return singleStageList.Count;
			}
			
			case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE :
			{
				return	partyModeBattleStageList.Count;
			}
			
			case Challenge_Data.ChallengeType.PARTY_MODE_COOP :
			{
				return	partyModeCoopStageList.Count;
			}
		}	
		
		return	0;
	}
	#endregion
	
	
	#region PRIVATE FUNCTIONS
	string  GetAssetPath( Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo )
	{
		switch( _type )
		{
			case Challenge_Data.ChallengeType.SINGLE :
			{
				// "D2" pads the area number to two digits: area 3 with stage name "Stage05" gives
				// "ChallengeStage/Area03/Stage05", while area 12 stays "12".
				return "ChallengeStage/Area" + _areaNo.ToString( "D2" ) +"/"+ singleStageList[_areaNo].stageNameList[_stageNo];
			}
			
			case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE :
			{
				return "PartyModeStage/Battle/Area" + _areaNo.ToString( "D2" )  +"/"+ partyModeBattleStageList[_areaNo].stageNameList[_stageNo];
			}
			
			case Challenge_Data.ChallengeType.PARTY_MODE_COOP :
			{
				return "PartyModeStage/Coop/Area" + _areaNo.ToString( "D2" )  +"/"+ partyModeCoopStageList[_areaNo].stageNameList[_stageNo];
			}
		}	
		
		// An unknown type gives an empty path.
		return	string.Empty;
	}
	#endregion
}
