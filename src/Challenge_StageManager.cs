/*
 * Builds the challenge stage and answers the gameplay code's rule queries, routing each to a
 * single-challenge Challenge_Stage or a PartyMode_Stage. CreateStage must run first. It reads the
 * challenge type and selection from Challenge_Data, instantiates the matching stage prefab under
 * this object, spawns the player erasers on the stage's anchors and registers them with
 * Challenge_PlayerManager. It then sizes the rank table. Afterwards most getters branch on the
 * stored type, and they return a fixed default where one stage kind has no such rule. Rank, turn
 * order and the end-state flags are kept here and written by other code through the setters.
 */
using UnityEngine;

public class Challenge_StageManager : SingletonCustom<Challenge_StageManager> {

	[System.Serializable]
	public struct STAGE_LIST_NAME{
		public string[] mStageName;
	}

	[SerializeField]
	private STAGE_LIST_NAME[] mStageNameList;

	/// <summary>
	/// CreateStage sets only the field that matches challengeType; the other stays null, so access
	/// goes through the type checks below.
	/// </summary>
	private Challenge_Stage			mStage;
	private PartyMode_Stage			mPartyModeStage;

	/// <summary>
	/// Flat challenge index; single mode splits it into a set number and a slot within that set.
	/// </summary>
	private int mSelectNo;
	
	private bool mGameClearFlg  = false;
	private bool mGameFailedFlg = false;
	private bool mGameOnceFailedFlg = false;
	private bool mGameEndFlg = false;

	[SerializeField]
	private Light mMainLight;
	[SerializeField]
	private Camera m3DCamera;

	[SerializeField]
	private NumberSpriteManager	mCountDown;

	private Challenge_Data.ChallengeType	challengeType;

	/// <summary>
	/// playerRank[r] holds the player number at rank r, or -1 while that rank is still free.
	/// </summary>
	private int[] playerRank;
	/// <summary>
	/// playerTurnOrder[k] is the player acting k-th; with random anchors, k is also the index of
	/// the anchor that player stands on.
	/// </summary>
	private int[] playerTurnOrder;

	/// <summary>
	/// Starts true, so IsEnemyStop reports stopped until SetEnemyStopFlg(false) is called.
	/// </summary>
	private bool mEnemyStopFlg = true;


	/*===================================================================================*/
	//セット
	public bool IsGameClear() {return mGameClearFlg;}
	public void SetGameClear(bool _flg) {mGameClearFlg = _flg;}
	public bool IsGameFailed() {return mGameFailedFlg;}
	public void SetGameFailed(bool _flg) {mGameFailedFlg = _flg;}
	public bool IsGameOnceFaile() {return mGameOnceFailedFlg;}
	public void SetGameOnceFailed(bool _flg) {mGameOnceFailedFlg = _flg;}
	public bool IsGameEnd() {return mGameEndFlg;}
	public void SetGameEnd(bool _flg) {mGameEndFlg = _flg;}

	//ステージ作成
	public void CreateStage()
	{
		challengeType = Challenge_Data.GetChallengeTye();
		mSelectNo = Challenge_Data.GetSelectChallengeNo();

		// A type outside these cases creates no stage and leaves both stage fields null.
		switch(challengeType){
		case Challenge_Data.ChallengeType.SINGLE:
			CreateSingleStage();
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE: case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			CreatePartyStage();
			break;
		}

		// Must come after the switch, because the stage builders are what pass the player count to
		// Challenge_PlayerManager.
		playerRank = new int[SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()];
		for(int i = 0; i < playerRank.Length; i++)
			playerRank[i] = -1;
	}

	private void CreateSingleStage(){
		// The prefab lookup splits the flat selection into set and slot; if CHALLENGE_ONESET_NUM
		// were 10, selection 23 would give set 2, slot 3.
		mStage = (Instantiate(SingletonCustom<Challenge_StageList>.Instance.GetStagePref(challengeType,
		                                                                                 mSelectNo / Challenge_Data.CHALLENGE_ONESET_NUM,
		                                                                                 mSelectNo % Challenge_Data.CHALLENGE_ONESET_NUM),
		                      transform.position,
		                      Quaternion.identity) as GameObject).GetComponent<Challenge_Stage>();
		
		mStage.transform.parent = transform;

		mStage.STATE_CLEAR_CHECK();

		// Single mode registers exactly one player, spawned on anchor 0, with player 0 moving
		// first; GetPlayerUserNo ignores its argument in this mode.
		SingletonCustom<Challenge_PlayerManager>.Instance
			.SettingsData(1,
			              new Challenge_Player[]{(Instantiate(Resources.Load("Eraser/Eraser" + GetPlayerUserNo(-1)),
			                                                 mStage.mPlayerAnchor[0].transform.position,
			                                                 mStage.mPlayerAnchor[0].transform.rotation) as GameObject).GetComponent<Challenge_Player>()},
			              0);

		// The registered eraser receives the stage's whole anchor array as its creation anchors.
		SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).SetCreateAnchor(mStage.mPlayerAnchor);

		// One entry, left at its default value 0, so player 0 is the only turn.
		playerTurnOrder = new int[1];
	}

	private void CreatePartyStage(){

		// Party prefabs are looked up by area and challenge number directly, without the set/slot
		// split used in single mode.
		mPartyModeStage = (Instantiate(SingletonCustom<Challenge_StageList>.Instance.GetStagePref(challengeType,
		                                                                                          Challenge_Data.GetSelectChallengeAreaNo(),
		                                                                                          Challenge_Data.GetSelectChallengeNo()),
		                               transform.position,
		                               Quaternion.identity) as GameObject).GetComponent<PartyMode_Stage>();
		
		mPartyModeStage.transform.parent = transform;

		Challenge_Player[] players = new Challenge_Player[mPartyModeStage.playerNum];
		// Turn order starts as 0..playerNum-1 and is shuffled when either random anchors or random
		// order is on.
		playerTurnOrder = new int[mPartyModeStage.playerNum];
		for(int i = 0; i < playerTurnOrder.Length; i++){
			playerTurnOrder[i] = i;
		}
		if(mPartyModeStage.isRandomPlayerAnchor || mPartyModeStage.isRandomOrder)
			playerTurnOrder = CalcManager.ShuffleList<int>(playerTurnOrder);
		// Shuffling eraserType changes which model each player number gets, because
		// GetPlayerUserNo indexes it by player number.
		if(mPartyModeStage.isRandomEraserType)
			mPartyModeStage.eraserType = CalcManager.ShuffleList<Challenge_Data.EraserType>(mPartyModeStage.eraserType);

		// Anchor k receives player playerTurnOrder[k]; order {2,0,1} puts player 2 on anchor 0,
		// player 0 on anchor 1 and player 1 on anchor 2. players stays indexed by player number,
		// and anchor indexes are clamped to the last anchor, so extra players share it.
		if(mPartyModeStage.isRandomPlayerAnchor) {
			for(int i=0; i<mPartyModeStage.playerNum; i++) {
				players[playerTurnOrder[i]]
					= (
					Instantiate(Resources.Load("Eraser/Eraser" + GetPlayerUserNo(playerTurnOrder[i])),
					            mPartyModeStage.playerAnchor[Mathf.Min(i, mPartyModeStage.playerAnchor.Length - 1)].transform.position,
					            mPartyModeStage.playerAnchor[Mathf.Min(i, mPartyModeStage.playerAnchor.Length - 1)].transform.rotation) as GameObject).GetComponent<Challenge_Player>();

				players[playerTurnOrder[i]].SetPlayerNo(playerTurnOrder[i]);
				players[playerTurnOrder[i]].SetEraserNo(GetPlayerUserNo(playerTurnOrder[i]));
			}
		}else{
			// Without random anchors, player i stands on anchor i, clamped the same way.
			for(int i = 0; i < mPartyModeStage.playerNum; i++){
				players[i]
					= (Instantiate(Resources.Load("Eraser/Eraser" + GetPlayerUserNo(i)),
					               mPartyModeStage.playerAnchor[Mathf.Min(i, mPartyModeStage.playerAnchor.Length - 1)].transform.position,
					               mPartyModeStage.playerAnchor[Mathf.Min(i, mPartyModeStage.playerAnchor.Length - 1)].transform.rotation) as GameObject).GetComponent<Challenge_Player>();
				players[i].SetPlayerNo(i);
				players[i].SetEraserNo(GetPlayerUserNo(i));
			}
		}

		// The first entry of the possibly shuffled order takes the first turn.
		SingletonCustom<Challenge_PlayerManager>.Instance.SettingsData(mPartyModeStage.playerNum,
		                                                               players,
		                                                               playerTurnOrder[0]);

		// IndexOf inverts the turn order: player i was placed on the anchor k where
		// playerTurnOrder[k] == i.
		for(int i = 0; i < players.Length; i++){
			// Uses the same anchor the player was placed on, clamped like the placement above.
			int anchorNo = mPartyModeStage.isRandomPlayerAnchor ? System.Array.IndexOf(playerTurnOrder, i) : i;
			players[i].SetCreateAnchor(new GameObject[]{mPartyModeStage.playerAnchor[Mathf.Min(anchorNo, mPartyModeStage.playerAnchor.Length - 1)]});
		}
	}

	/// <summary>
	/// In party mode, -1 or a number past the eraserType array falls back to entry 0; with 4
	/// players and 3 types, player 3 gets the type at index 0.
	/// </summary>
	public int GetPlayerUserNo(int _no = -1){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE) 
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mUseEraserNo;

		if(_no == -1 || _no >= mPartyModeStage.eraserType.Length)
			return (int)mPartyModeStage.eraserType[0];
		
		return (int)mPartyModeStage.eraserType[_no];
	}

	public Transform GetStageTransform(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.transform;
		
		return mPartyModeStage.transform;
	}

	public void AddObject(Challenge_Object[] _objList){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			mStage.AddObject(_objList);
		else
			mPartyModeStage.AddObject(_objList);
	}

	//オブジェクトが停止しているか
	public bool IsAllStop(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsAllStop();

		// Party stages also count objects that have dropped as finished.
		return mPartyModeStage.IsAllObjStopOrDrop();
	}

	//プレイヤーのリセット処理
	public bool IsPlayerResetPos(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsPlayerResetPos();

		// Party stages use the flag for resetting position on a reshot.
		return mPartyModeStage.isResetPosWhenReShot;
	}

	public bool IsResetPosBeforeDrop(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return false;

		return mPartyModeStage.isResetPosBeforeDrop;
	}

	//プレイヤーの落ちた時のリセット処理
	public bool IsPlayerResetPosWhenDrop(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsPlayerResetPosWhenDrop();

		return mPartyModeStage.isEraserResetPos;
	}

	public bool IsPlayerResetPosWhenStop(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return false;

		return mPartyModeStage.isResetPosWhenStop;
	}
	
	//プレイヤーを留めておくか
	public bool IsPlayerStayFlg(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsPlayerStay();

		return mPartyModeStage.isPlayerStay;
	}

	//プレイヤー配置する時にブロックのようにするか
	public bool IsPlayerStayAddRigidbody(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsPlayerStayAddRigidbody();

		return mPartyModeStage.isPlayerStayAddRigi;
	}

	public bool IsActiveConvexWhenStop(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return false;
		
		return mPartyModeStage.isActiveConvexWhenStop;
	}

	public bool IsDefenseChallengeFinish(){
		// Party stages have no defense challenge, so they always report finished.
		if(challengeType != Challenge_Data.ChallengeType.SINGLE) return true;
		return mStage.IsDefenseChallengeFinish();
	}

	//敵が停止しているか
	public bool IsEnemyStop(){
		// Reports stopped when the stage has no enemy or the stop flag is set; with an enemy
		// present, it reports moving only after SetEnemyStopFlg(false).
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return (!mStage.IsEnemy() || mEnemyStopFlg);

		return (!mPartyModeStage.isEnemy || mEnemyStopFlg);
	}

	public bool IsEnemy(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsEnemy();

		return mPartyModeStage.isEnemy;
	}

	//すでに止まっていたらあたってもストップしないか
	public bool IsNotAgainStopCheck(){
		if(challengeType != Challenge_Data.ChallengeType.SINGLE) return false;
		return mStage.IsNotAgainStopCheck();
	}

	//プレイヤーが落ちたらだめか
	public bool IsPlayerDropNG(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsPlayerDropNG();

		return mPartyModeStage.isPlayerDropNG;
	}

	//ストックが亡くなった時にしにか
	public bool IsNotFailedWithStockEmpty(){
		if(challengeType != Challenge_Data.ChallengeType.SINGLE) return false;
		return mStage.IsNotFailedWithStockEmpty();
	}

	
	//プレイヤーが触れたら
	public bool IsPlayerContacnNG(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return false;

		return mPartyModeStage.isPlayerContactNG;
	}

	public float GetStopTimeLimit(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.GetStopTimeLimit();

		return mPartyModeStage.stopTimeLimit;
	}

	//インターバルがあるか
	public bool IsNotShotInterval()
	{
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsNotShotInterval();
		
		return mPartyModeStage.isNotShotInterval;
	}


	//ステージ開始時に指示が出てからの時間
	public float GetStartDelayTime(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.GetStartDelayTime();

		// Party stages start with no delay.
		return 0.0f;
	}

	//再進入時に削る向きを変えるか
	public bool IsRestartDirection(){
		if(challengeType != Challenge_Data.ChallengeType.SINGLE) return false;
		return mStage.IsRestartDirection();
	}

	//プレイヤーの重さの倍率
	public float GetPlayerStopSpeedMag(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.GetPlayerStopSpeedMag();
		
		// 1.0 leaves the player's stop speed unscaled in party mode.
		return 1.0f;
	}

	/// <summary>
	/// Each of the six freeze queries reads one position or rotation axis constraint from whichever
	/// stage is active.
	/// </summary>
	public bool IsFreezePX(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezePX();
		
		return mPartyModeStage.IsFreezePX();
	}

	public bool IsFreezePY(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezePY();
		
		return mPartyModeStage.IsFreezePY();
	}

	public bool IsFreezePZ(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezePZ();
		
		return mPartyModeStage.IsFreezePZ();
	}

	public bool IsFreezeRX(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezeRX();
		
		return mPartyModeStage.IsFreezeRX();
	}

	public bool IsFreezeRY(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezeRY();
		
		return mPartyModeStage.IsFreezeRY();
	}

	public bool IsFreezeRZ(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.IsFreezeRZ();
		
		return mPartyModeStage.IsFreezeRZ();
	}
	

	//説明文取得
	public string GetExplanation(){
		// Single mode takes the text from the selected challenge's table entry; party mode shows
		// the stage's clear conditions instead.
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mExplanationJPN;

		return mPartyModeStage.clearConditions;
	}

	//カメラの高さ取得
	public float GetCameraPosY(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mCameraPos;

		// Party stages store a height type, which is used as an index into CAMERA_Y_POS_TABLE.
		return Challenge_Data.CAMERA_Y_POS_TABLE[(int)mPartyModeStage.cameraPosYType];
	}

	//ストック数
	public int GetStockNum(){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mStockNum;
		
		return mPartyModeStage.stockNum;
	}

	//ステージクラス
	public Challenge_Stage GetStage(){
		return mStage;
	}

	//パーティモードステージ
	public PartyMode_Stage GetPartyModeStage(){
		return mPartyModeStage;
	}

	//ターゲットのオブジェクトのクラスを取得する
	public Challenge_Object GetObj(GameObject _obj){
		// Linear search for the component whose GameObject is _obj; if nothing matches, it returns
		// the first object in the list instead of null.
		if(challengeType == Challenge_Data.ChallengeType.SINGLE){
			for(int i = 0; i < mStage.GetObjectList().Length; i++){
				if(mStage.GetObjectList()[i].gameObject == _obj){
					return mStage.GetObjectList()[i];
				}
			}
			return mStage.GetObjectList()[0];
		}else{
			return mPartyModeStage.GetObj(_obj);
		}
	}

	/// <summary>
	/// Drops only the references; the stage objects themselves are not destroyed here.
	/// </summary>
	public void ReleaseData(){
		mStage = null;
		mPartyModeStage = null;
	}

	public void SetEnemyStopFlg(bool _flg){
		mEnemyStopFlg = _flg;
	}

	public void SetVisibleLight(bool _flg){
		mMainLight.gameObject.SetActive(_flg);
	}

	public Camera Get3DCamera(){
		return m3DCamera;
	}

	void OnDestroy(){
		ReleaseData();
		base.OnDestroy();
	}

	public void SetPlayerRank(int _rank, int _playerNo){
		// Writes directly into rank _rank, which must lie in 0..playerNum-1.
		playerRank[_rank] = _playerNo;
	}

	/// <summary>
	/// Fills the first free (-1) rank: ranks {1,-1,-1} with player 2 become {1,2,-1}. When every
	/// rank is taken, the call changes nothing.
	/// </summary>
	public void SetPlayerRank(int _playerNo){
		for(int i = 0; i < playerRank.Length; i++){
			if(playerRank[i] == -1){
				playerRank[i] = _playerNo;
				break;
			}
		}
	}

	/// <summary>
	/// Returns the live array, so callers see later rank changes.
	/// </summary>
	public int[] GetPlayerRank(){
		return playerRank;
	}

	public NumberSpriteManager GetCountDown(){
		return mCountDown;
	}

	public bool CheckClearType(Challenge_Data.ClearType _type){
		// Single challenges never match a clear type.
		if(challengeType == Challenge_Data.ChallengeType.SINGLE) return false;

		return mPartyModeStage.CheckClearType(_type);
	}

	public GameObject GetPlayerAnchor(int _no){
		if(challengeType == Challenge_Data.ChallengeType.SINGLE)
			return mStage.mPlayerAnchor[_no];

		// Anchor k belongs to player playerTurnOrder[k], so the search returns the slot that holds
		// _no, or falls through to null if _no is absent.
		if(mPartyModeStage.isRandomPlayerAnchor){
			for(int i = 0; i < playerTurnOrder.Length; i++){
				if(playerTurnOrder[i] == _no)
					return mPartyModeStage.playerAnchor[i];
			}
		}else{
			return mPartyModeStage.playerAnchor[_no];
		}
		return null;
	}

	public int[] GetPlayerTurnOrder(){
		return playerTurnOrder;
	}

}
