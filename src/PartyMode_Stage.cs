/*
 * Holds one party-mode stage's settings and decides each frame whether the stage is cleared or
 * failed. Awake binds clearCheckState to one check chosen by clearType, and for the two _PB types
 * also builds clearCheckObj, one list per player. Update runs that check only after the game has
 * started and not ended, when no drop blocks it, and, unless isStopNotWaitClear is set, once every
 * listed object and the players are at rest. Single-player checks count targets into
 * clearNeedNumTemp. The _PB checks credit fallen targets to the player whose turn it is, and clear
 * the game when all but one player have cleared.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ情報(4人対戦用)
/// </summary>
public class PartyMode_Stage : MonoBehaviour
{
	/// <summary>
	/// プレイヤーの固定
	/// </summary>
	[System.Serializable]
	public class PlayerConstraints
	{
		public bool px;
		public bool py;
		public bool pz;

		public bool rx;
		public bool ry;
		public bool rz;
		
		/// <summary>
		/// Defaults freeze position x and z and rotation y, leaving the player free on position y
		/// and rotation x and z.
		/// </summary>
		public PlayerConstraints()
		{
			px	= true;
			py	= false;
			pz	= true;

			rx	= false;
			ry	= true;
			rz	= false;
		}
	}

	/// <summary>
	/// ステージの固定を取る
	/// </summary>
	public PlayerConstraints playerConstraints	= new PlayerConstraints();

	/// <summary>
	/// ステージ番号
	/// </summary>
	public int 				stageNo;
	/// <summary>
	/// プレイヤー人数
	/// </summary>
	public int				playerNum			= 2;
	/// <summary>
	/// プレイヤーが使用する消しゴム
	/// </summary>
	public Challenge_Data.EraserType[]		eraserType	= new Challenge_Data.EraserType[1];
	/// <summary>
	/// プレイヤーの出現位置
	/// </summary>
	public GameObject[]		playerAnchor;
	/// <summary>
	/// プレイヤーの出現位置をランダムにするかどうか
	/// </summary>
	public bool				isRandomPlayerAnchor;
	/// <summary>
	/// プレイヤーをランダム出現させるかどうか
	/// </summary>
	public bool				isRandomOrder;
	/// <summary>
	/// 使用する消しゴムをランダムにするかどうか
	/// </summary>
	public bool				isRandomEraserType	= false;
	/// <summary>
	/// プレイヤーにストックとして何個与えるか
	/// </summary>
	public int				stockNum			= 1;
	/// <summary>
	/// 生成可能消しゴムはステージ開始時に生成を行うか
	/// </summary>
	public bool				isEraserCreateOnAwake	= false;
	/// <summary>
	/// 制限時間
	/// </summary>
	public int				limitTime;
	/// <summary>
	/// プレイタイプ
	/// </summary>
	public Challenge_Data.PlayType		playType;
	/// <summary>
	/// クリアタイプ
	/// </summary>
	public Challenge_Data.ClearType		clearType;
	/// <summary>
	/// プレイヤーをリセット位置に戻すか
	/// </summary>
	public bool				isEraserResetPos;
	/// <summary>
	/// プレイヤーの落下によるステージ失敗を行わないかどうか
	/// </summary>
	public bool 			isPlayerDropNG		= false;
	/// <summary>
	/// プレイヤー同士の接触判定を無視するかどうか
	/// </summary>
	public bool				isPlayerContactNG	= false;
	/// <summary>
	/// 投げ直しした直後にリセット位置へ戻すかどうか
	/// </summary>
	public bool				isResetPosWhenReShot	= false;
	/// <summary>
	/// 落下する前にリセット位置に戻るかどうか
	/// </summary>
	public bool				isResetPosBeforeDrop	= false;
	/// <summary>
	/// 落下せずに止まった時点でリセット位置に戻るかどうか
	/// </summary>
	public bool				isResetPosWhenStop		= false;
	/// <summary>
	/// プレイヤーにドライブをかける(プレイヤー情報が残る)
	/// </summary>
	public bool				isPlayerStay	= false;
    /// <summary>
    /// プレイヤーにドライブをかける場合、Rigidbodyを加えるか
    /// </summary>
    public bool             isPlayerStayAddRigi = false;
    /// <summary>
    /// プレイヤー以外が止まったとき、視点を変えず、凸を出し、動けない状態にする
    /// </summary>
    public bool             isActiveConvexWhenStop  = false;
	/// <summary>
	/// クリア条件のテキスト
	/// </summary>
	public string			clearConditions;
	/// <summary>
	/// クリア条件オブジェクトリスト
	/// </summary>
	public List<Challenge_Object>	objList;
	/// <summary>
	/// 床ギミックヒットチェックリスト
	/// </summary>
	public List<Challenge_HitCheck>	hitCheckList;
	/// <summary>
	/// サムネイル
	/// </summary>
	public Texture2D		thumbnail;

	/// <summary>
	/// クリア必要数
	/// </summary>
	public int				clearNeedNum;
	/// <summary>
	/// Result of the latest check, shared with GetClearNeedRestNum. It keeps its value between
	/// checks, and the _PB checks reuse it to count cleared players.
	/// </summary>
	private int				clearNeedNumTemp;

	/// <summary>
	/// すべてのオブジェクトが停止していなくてもクリアチェックを行うかどうか
	/// </summary>
	public bool				isStopNotWaitClear	= false;
	/// <summary>
	/// ストック不足による失敗を行うかどうか
	/// </summary>
	public bool				isFailureStockNotEnough	= false;
	/// <summary>
	/// ショット連打防止を行わないかどうか
	/// </summary>
	public bool				isNotShotInterval		= false;
	/// <summary>
	/// プレイヤー以外の攻撃者は存在するか
	/// </summary>
	public bool				isEnemy					= false;

	public Challenge_Data.CAMERA_Y_POS_TYPE	cameraPosYType;

	public float			stopTimeLimit			= 1f;

	public delegate void	ClearCheckState();
	private ClearCheckState	clearCheckState;

	/// <summary>
	/// One list per player of targets credited to them. It is created only for the _PB clear types,
	/// so GetClearObjCnt can be used only then.
	/// </summary>
	public List<GameObject>[]	clearCheckObj;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// A clearType without a case leaves clearCheckState null, and Update then checks nothing.
		switch(clearType) {
			case Challenge_Data.ClearType.TARGET_DROP:
				clearCheckState	= CheckTargetDrop;			
			break;
			case Challenge_Data.ClearType.TARGET_FALL:
				clearCheckState	= CheckTargetFall;			
			break;
			case Challenge_Data.ClearType.CONTACT_CHECK:
				clearCheckState	= CheckContactCheck;
			break;
			case Challenge_Data.ClearType.ENEMY_DROP:
				clearCheckState	= CheckEnemyDrop;
			break;
			case Challenge_Data.ClearType.TARGET_DROP_PB:
				InitClearCheckObj();
				clearCheckState	= CheckTargetDropPb;			
			break;
			case Challenge_Data.ClearType.TARGET_FALL_PB:
				InitClearCheckObj();
				clearCheckState	= CheckTargetFallPb;			
			break;
		}
	}

	/// <summary>
	/// Pbモードのスタート時に実行
	/// </summary>
	private void InitClearCheckObj()
	{
		// Sized by playerNum, so turn numbers from the player manager must stay below it.
		clearCheckObj		= new List<GameObject>[playerNum];	// クリア判定されたオブジェクトの格納リスト
		for(int i = 0; i < clearCheckObj.Length; i++) {
			clearCheckObj[i]	= new List<GameObject>();
		}
	}

	public int GetClearObjCnt(int _playerNo)
	{
		return clearCheckObj[_playerNo].Count;
	}

	/// <summary>
	/// 毎フレーム実行;
	/// </summary>
	void Update()
	{
		if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()) {
			return;
		}
		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd()) {
			return;
		}

		for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
			// Any dropped player skips the check for this frame when the stage treats drops as NG.
			if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(i) && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG()) {
				return;
			}
		}
		// A drop also skips the check unless the stage returns the player to a reset position in
		// one of the two ways.
		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(-1) && !SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() && !SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop()) {
			return;
		}

		if(!isStopNotWaitClear) {
			// Waits for every object to be stopped or dropped, and for the players to be stopped
			// or on standby.
			if((!IsAllObjStopOrDrop()) || (!SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1) && !SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby())) {
				return;
			}
		}

		if(clearCheckState != null) {
			clearCheckState();
		}
	}

	/// <summary>
	/// すべてのオブジェクトが停止またはドロップしているかどうか
	/// </summary>
	/// <returns><c>true</c>, if all object stop or drop was ised, <c>false</c> otherwise.</returns>
	public bool IsAllObjStopOrDrop()
	{
		// An empty objList counts as all at rest.
		for(int i = 0; i < objList.Count; i++) {
			if(!objList[i].IsStop() && !objList[i].IsDrop()) {
				return	false;
			}
		}
		return	true;
	}

	/// <summary>
	/// クリア条件ターゲットが落下したか
	/// </summary>
	private void CheckTargetDrop()
	{
		clearNeedNumTemp	= 0;
		// ターゲットがすべて落下したかどうか
		for(int i = 0; i < objList.Count; i++) {
			if(objList[i].tag == Challenge_Data.TAG_TARGET && objList[i].IsDrop()) {
				clearNeedNumTemp++;
			}
		}
		CheckFailureStockNotEnough(clearNeedNumTemp);
		// With clearNeedNum 3, two dropped targets do nothing; a third sets game clear on the next
		// check.
		if(clearNeedNumTemp >= clearNeedNum) {
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	/// <summary>
	/// クリア条件ターゲットが落下したか
	/// </summary>
	private void CheckTargetFall()
	{
		clearNeedNumTemp	= 0;
		// ターゲットがすべて落下したかどうか
		for(int i = 0; i < objList.Count; i++) {
			// Unlike CheckTargetDrop, this uses the CheckTagTarget helper and the IsFall state.
			if(Challenge_Data.CheckTagTarget(objList[i].gameObject) && objList[i].IsFall()) {
				clearNeedNumTemp++;
			}
		}
		CheckFailureStockNotEnough(clearNeedNumTemp);
		if(clearNeedNumTemp >= clearNeedNum) {
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
	
	/// <summary>
	/// クリア条件ターゲットが落下したか(対人戦用)
	/// </summary>
	private void CheckTargetDropPb()
	{

		for(int i = 0; i < objList.Count; i++) {
			// CheckSameClearCheckObl searches every player's list, so a target is credited once,
			// to whoever's turn it was when it was first seen dropped.
			if(objList[i].tag == Challenge_Data.TAG_TARGET && !CheckSameClearCheckObl(objList[i].gameObject) && objList[i].IsDrop()) {
				clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Add(objList[i].gameObject);
			}
		}
		// Crediting happens on every call, but ranking waits for rest unless isStopNotWaitClear is
		// set. The IsClear test keeps a player from being ranked twice.
		if(isStopNotWaitClear 
			|| (IsAllObjStopOrDrop() 
				&& SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1))) {
			if(clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Count >= clearNeedNum) {
				if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).IsClear()) {
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo());
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).STATE_CLEAR();
				}
			} 
		}

		clearNeedNumTemp	= 0;

		// Counts cleared players. With playerNum 4 the game clears once three have cleared; with
		// playerNum 1 the threshold is 0, so it clears on the first check.
		for(int i = 0; i < playerNum; i++) {
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear()) {
				clearNeedNumTemp++;
			}
		}

		// あと一人までクリアしていたら
		if(clearNeedNumTemp >= (playerNum - 1)) {
			// ゲームクリア
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
	
	/// <summary>
	/// クリア条件ターゲットが落下したか(対人戦用)
	/// </summary>
	private void CheckTargetFallPb()
	{
		// Mirrors CheckTargetDropPb with IsFall in place of IsDrop.
		for(int i = 0; i < objList.Count; i++) {
			if(objList[i].tag == Challenge_Data.TAG_TARGET && !CheckSameClearCheckObl(objList[i].gameObject) && objList[i].IsFall()) {
				clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Add(objList[i].gameObject);
			}
		}
		if(isStopNotWaitClear 
			|| (IsAllObjStopOrDrop() 
				&& SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1))) {
			if(clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Count >= clearNeedNum) {
				if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).IsClear()) {
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo());
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).STATE_CLEAR();
				}
			} 
		}

		clearNeedNumTemp	= 0;

		// Same tally as in CheckTargetDropPb, logging each cleared player.
		for(int i = 0; i < playerNum; i++) {
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear()) {
				Debug.Log("No." + i + ":クリア");
				clearNeedNumTemp++;
			}
		}

		// あと一人までクリアしていたら
		if(clearNeedNumTemp >= (playerNum - 1)) {
			// ゲームクリア
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	private bool CheckSameClearCheckObl(GameObject _obj)
	{
		// Returns true if _obj is already in any player's list.
		for(int i = 0; i < clearCheckObj.Length; i++) {
			for(int j = 0; j < clearCheckObj[i].Count; j++) {
				if(clearCheckObj[i][j] == _obj) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// クリア条件接触チェックか
	/// </summary>
	private void CheckContactCheck()
	{
		clearNeedNumTemp	= 0;
		for(int i = 0; i < hitCheckList.Count; i++) {
			if(Challenge_Data.CheckTagTarget(hitCheckList[i].gameObject)) {
				// Sums hit counts, so a single target floor hit twice adds 2.
				clearNeedNumTemp	+= hitCheckList[i].GetHitCnt();
			}
		}
		CheckFailureStockNotEnough(clearNeedNumTemp);
		if(clearNeedNumTemp >= clearNeedNum) {
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	/// <summary>
	/// 敵を全部撃破したか
	/// </summary>
	private void CheckEnemyDrop()
	{
		// Clears when every enemy has dropped. No stock-shortage check is made for this type.
		if(SingletonCustom<PartyMode_EnemyManager>.Instance.IsAllEnemyDestroy()) {
			Debug.Log("クリア");
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	/// <summary>
	/// クリアするのに必要な数を取得
	/// </summary>
	/// <returns></returns>
	public int GetClearNeedRestNum()
	{
		// For example, clearNeedNum 5 after a check that counted 3 gives 2. The result goes
		// negative once more than needed are counted.
		return clearNeedNum - clearNeedNumTemp;
	}

	/// <summary>
	/// ステージに使用しているオブジェクトの取得
	/// </summary>
	/// <returns>オブジェクトtransform</returns>
	/// <param name="_obj">オブジェクト種类</param>
	public Challenge_Object GetObj(GameObject _obj)
	{ 
		for(int i = 0; i < objList.Count; i++) {
			if(_obj == objList[i].gameObject)
			{
				return objList[i];
			}
		}
		// Falls back to the first entry when _obj is not in the list, and throws on an empty list.
		return objList[0];
	}

	/// <summary>
	/// オブジェクトの追加
	/// </summary>
	/// <param name="_obj"></param>
	public void AddObject(Challenge_Object[] _obj)
	{
		for(int i = 0; i < _obj.Length; i++) {
		    // Added objects join objList, so they count toward IsAllObjStopOrDrop and the clear
		    // checks.
		    objList.Add(_obj[i]);                        
		}
	}

	/// <summary>
	/// ストック不足による失敗判定
	/// </summary>
	/// <param name="_clearNum">_clear number.</param>
	private void CheckFailureStockNotEnough(int _clearNum)
	{
		// Runs only once the shot has dropped or come to rest. It fails the stage when stock is
		// finite and targets done plus stock left fall short, e.g. need 5, done 2, stock 2 gives 4
		// < 5.
		if(isFailureStockNotEnough) {
			// プレイヤーが撃ち出した後でドロップ・停止後に行います(※撃ち出した直後の空中にいる状態では行わない)
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop() || SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopAfter()) {
				// ストック無限ではなく、クリア条件以下になった場合
				if(!SingletonCustom<Challenge_PlayerManager>.Instance.IsStockInfinity() && (_clearNum + SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum()) < clearNeedNum) {
					// ゲーム失敗処理
					Debug.Log("ストック不足による失敗判定");
					Debug.Log("_clearNum = " + _clearNum);
					Debug.Log("合計ストック数 = " + SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum());
					Debug.Log("clearNeedNum = " + clearNeedNum);
					SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
				}
			}
		}
	}

	// 固定の有無を返す
	public bool IsFreezePX()
	{
		return	playerConstraints.px;
	}
	public bool IsFreezePY()
	{
		return	playerConstraints.py;
	}
	public bool IsFreezePZ()
	{
		return	playerConstraints.pz;
	}
	public bool IsFreezeRX()
	{
		return	playerConstraints.rx;
	}
	public bool IsFreezeRY()
	{
		return	playerConstraints.ry;
	}
	public bool IsFreezeRZ()
	{
		return	playerConstraints.rz;
	}
	
	/// <summary>
	/// サムネイル取得
	/// </summary>
	/// <returns></returns>
	public Texture2D GetThumbnail()
	{
		return	thumbnail;
	}

	/// <summary>
	/// クリアタイプの確認
	/// </summary>
	/// <returns>The clear type.</returns>
	/// <param name="_type">Type.</param>
	public bool CheckClearType(Challenge_Data.ClearType _type)
	{
		return clearType == _type;
	}
}
