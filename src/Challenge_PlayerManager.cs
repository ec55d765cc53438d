/*
 * Runs the player pieces of a challenge stage: turn order, stocks (shots left), drag-and-release
 * shooting, and deciding when the challenge ends. SettingsData must run before APPEAR_ERASER or
 * Update, because it fills mEraser, mStockNum and mDropFlg. SetCamera must run before aiming,
 * because the arrow and spin math project through m3DCamera. On a release past the cancel
 * threshold, Update unlocks every rigidbody and launches the current piece. Once every piece and
 * enemy has settled, it either calls ChangeTurn or ChallengeFinish. ChallengeFinish only sets a
 * flag, and Update reports failure to Challenge_StageManager one second later.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤー情報管理クラス
/// </summary>
public class Challenge_PlayerManager : SingletonCustom<Challenge_PlayerManager> {
	// ストック表示
	[SerializeField]
	 GameObject[] mStockObj;
	
	/// <summary>
	/// Snapshot of each piece's drop state, taken at every turn change.
	/// </summary>
	bool[] mDropFlg;
	[SerializeField]
	[Header("ストック無限表示")]
	GameObject mStockInfinityObj;

	/// <summary>
	/// Multiplier on mPuckSpeed that caps how far the aim arrow can stretch.
	/// </summary>
	const float ARROW_SCALE = 1.8f;
	Camera m3DCamera;

	/// <summary>
	/// All player pieces, indexed by player number; SetEraser assigns each piece its index.
	/// </summary>
	Challenge_Player[] mEraser;
	
	/// <summary>
	/// Index into mEraser of the player whose turn it is.
	/// </summary>
	int mTurnNo;
	/// <summary>
	/// Position in the stage's turn-order array; mTurnNo is the entry stored at this position.
	/// </summary>
	int mTurnOrderCnt;

	// タッチ制御
	float PACK_SPEED = 0.00045f;
	// 矢印キャンセルができる長さ
	float CANCEL_POWER = 0.3f;
	/// <summary>
	/// True from a valid touch-down on the current piece until the finger is lifted.
	/// </summary>
	private bool mTouchFlg;
	private Vector3 mFirstTouchPos;
	private Vector3 mNowTouchPos;
	// 矢印の最大の長さ
	float ARROW_LENGTH = 6f;
	/// <summary>
	/// Per-user value from Challenge_Data; it is the maximum drag length that adds power, and the
	/// base for the cancel and arrow thresholds.
	/// </summary>
	private float mPuckSpeed;
	/// <summary>
	/// Largest spin speed, either direction, a shot may give the piece.
	/// </summary>
	private float mEraserRot;

	// プッシュ矢印
	public tk2dSpriteController mPuckArrow;
	/// <summary>
	/// Arrow scale for the current camera zoom, recomputed every frame from mPuckArrowDefScaleBuf.
	/// </summary>
	private Vector2 mPuckArrowDefScale;
	/// <summary>
	/// Arrow scale captured once in Awake, before any per-frame scaling.
	/// </summary>
	private Vector2 mPuckArrowDefScaleBuf;

	/// <summary>
	/// Current piece's position projected into the main camera's world, where the arrow is drawn.
	/// </summary>
	private Vector3 mEraserScreenPos;
	
	/// <summary>
	/// World position that mEraserScreenPos was computed from, used to skip reprojection while the
	/// piece stays still.
	/// </summary>
	private Vector3 mEraserNowPos;

	// ゲーム開始フラグ
	bool mGameStartFlg;

	// ストック
	int[] mStockNum;
	/// <summary>
	/// Accumulator reused by GetTotalStockNum.
	/// </summary>
	int mStockNumTemp;
	/// <summary>
	/// Set when the stage's stock is negative; it hides stock icons and disables the out-of-stock
	/// finish checks in Update.
	/// </summary>
	bool mStockInfinityFlg;

	// ゲームモード
	enum GAME_MODE {
		TIME,
		NUM,
	}

	GAME_MODE[] GAME_MODE_TABLE = {
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
		GAME_MODE.NUM,
	};	
	GAME_MODE mGameMode;

	// ゲーム終了判定
	bool mFinishFlg;
	/// <summary>
	/// Seconds since ChallengeFinish; failure is reported once it reaches 1.
	/// </summary>
	float mFinishTime;

	// 待機
	bool mRestartWaitFlg;

	/// <summary>
	/// Indices of pieces in the order they first dropped, each listed once; battle-royal ranks are
	/// read from it.
	/// </summary>
	List<int> mDropOrder = new List<int>();

	private TurnCutInProduction mTurnCutIn;
	private bool mIsCreateTurnCutIn;

	[SerializeField]
	[Header("UIアンカー")]
	private Transform mUIAnchor;

	private Vector3 mArrowCenterPos;

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake() {
		// タッチフラグ設定
		mTouchFlg = false;

		// ゲーム開始フラグ
		mGameStartFlg = false;

		// ゲームモード設定
		mGameMode = GAME_MODE.NUM;

		// Captured in Awake so the unscaled size is known before PuckArrowSetting starts rescaling
		// the arrow.
		mPuckArrowDefScaleBuf = mPuckArrow.Scale;

		// 待機
		mRestartWaitFlg = false;

		mDropOrder.Clear();
	}

	/// <summary>
	/// プレイヤー情報の設定
	/// </summary>
	public void SettingsData(int _playerNum, Challenge_Player[] _eraser, int _startTurnOder) {
		// Must come first: the stock arrays below are sized from mEraser.Length.
		SetEraser(_playerNum, _eraser);

		// パック情報設定
		mPuckSpeed = Challenge_Data.GetPuckStatusChallenge(SingletonCustom<Challenge_StageManager>.Instance.GetPlayerUserNo()).mSpeed;
		mEraserRot = Challenge_Data.GetPuckStatusChallenge(SingletonCustom<Challenge_StageManager>.Instance.GetPlayerUserNo()).mRot;

		// ストック設定
		mStockNum = new int[mEraser.Length];
		// Sized like mEraser; ChangeTurn indexes both arrays by player number.
		mDropFlg = new bool[mEraser.Length];
		for(int i = 0; i < mStockNum.Length; ++i) {
			mStockNum[i] = SingletonCustom<Challenge_StageManager>.Instance.GetStockNum();
			// A single negative stage stock turns on infinite mode, and nothing in this class
			// turns it back off.
			if(mStockNum[i] < 0) {
				mStockInfinityFlg = true;
			}
		}

		UpdateStockObj();

		// ゲームオーバーまでの時間
		mFinishTime = 0f;

		mTurnNo = _startTurnOder;
	}

	/// <summary>
	/// プレイヤー出現
	/// </summary>
	public void APPEAR_ERASER() {
		// 出現
		for(int i = 0; i < mEraser.Length; ++i) {
			// Only the starting player appears as active; every piece's stock drops by one for
			// being placed. With a stage stock of 3, the count falls to 2 here, then to 1, 0 and
			// -1 over three shots, which is when IsNoneStock treats that player as empty.
			mEraser[i].STATE_APPER((i == mTurnNo), 0f);

			// ストック減らす
			--mStockNum[i];
		}

		UpdateStockObj();
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update() {
		// Once finished, the timer keeps running; from the 1-second mark on, failure is set again
		// on every frame.
		if(mFinishFlg) {
			mFinishTime += Time.deltaTime;
			if(mFinishTime >= 1f) {
				// チャレンジ失敗
				SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
			}
		}

		// Input and turn logic run only while the game has started, no end state is set, and
		// gameplay is not paused.
		if(mGameStartFlg && !mFinishFlg && !SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() && !SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() && !SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile() && !StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {

			// たまを狙う
			if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0)) {
				// プレイヤーが待機している場合
				if(mEraser[mTurnNo].IsStandby()) {
					// Aiming starts only when the current piece is waiting for its shot.
					mTouchFlg = true;
					mFirstTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0);
				}

				// 他のプレイヤーに割り込んだ場合
				if(SingletonCustom<Challenge_StageManager>.Instance.IsNotShotInterval() && GetMyEraser(mTurnNo).IsStand()) {
					// A touch can also start aiming when the stage reports no shot interval and
					// the current piece is standing, which plays the interrupt effect.
					GetMyEraser(mTurnNo).PlayTurnEffect();//他プレイヤーの割り込みエフェクト
					mTouchFlg = true;
					mFirstTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0);
				}
			}

			// PlayerArrow
			mPuckArrow.gameObject.SetActive(mTouchFlg && SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed * CANCEL_POWER);
			// Uses the same threshold as the release check below, so releasing while the arrow is
			// hidden cancels the shot.
			if(mTouchFlg) {
				mNowTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0);

				// 指を離した時
				if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0)) {
					mTouchFlg = false;
					if(SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed * CANCEL_POWER) {
						// 物理演算始動
						for(int i = 0; i < mEraser.Length; ++i) {
							// Every piece, not just the shooter, is freed so collisions can move
							// the others.
							mEraser[i].rigidbody.constraints = RigidbodyConstraints.None;
						}
						for(int i = 0; i < mEraser.Length; ++i) {
							mEraser[i].rigidbody.isKinematic = false;
						}

						// プレイヤー情報設定
						CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir();
						// Power grows with the square of the drag, capped at mPuckSpeed. For a
						// drag of 100 with mPuckSpeed 80, the length is clamped to 80; 80² = 6400,
						// and 6400 × 0.00045 = 2.88.
						CalcManager.mCalcVector3 *= Mathf.Pow((SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed ? mPuckSpeed : SingletonCustom<TouchManager>.Instance.MoveLength()), 2f);
						// The negative sign launches the piece opposite to the drag, like pulling
						// back a slingshot.
						CalcManager.mCalcVector3 *= -PACK_SPEED;
						// Moves the screen's vertical drag onto the world's z axis so the piece
						// slides along the ground plane.
						CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
						CalcManager.mCalcVector3.y = 0f;
						mEraser[mTurnNo].rigidbody.velocity = CalcManager.mCalcVector3;

						// 回る
						CalcManager.mCalcVector3.y = GetEraserRot() * -1f * mEraserRot;
						// Spin is the drag/piece cross product scaled by -mEraserRot. With a cross
						// of 0.5 and mEraserRot 10, it is -5; any result outside ±mEraserRot is
						// clamped.
						if(CalcManager.mCalcVector3.y > mEraserRot) {
							CalcManager.mCalcVector3.y = mEraserRot;
						}
						else if(CalcManager.mCalcVector3.y < -mEraserRot) {
							CalcManager.mCalcVector3.y = -mEraserRot;
						}
						// Only yaw is kept, so the piece spins flat on the table.
						CalcManager.mCalcVector3.x = 0f;
						CalcManager.mCalcVector3.z = 0f;
						mEraser[mTurnNo].rigidbody.angularVelocity = CalcManager.mCalcVector3;

						// 停まっているかチェック
						for(int i = 0; i < mEraser.Length; ++i) {
							// Every piece still in play enters its stop-check state so the settle
							// test below can see when it comes to rest.
							if(!IsPlayerClearOrDrop(i)) {
								mEraser[i].STATE_STOP_CHECK();

							}
						}

						// 押した音
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);

						// バトルロワイヤルの場合はストックを減らさない
						if(!SingletonCustom<Challenge_StageManager>.Instance.CheckClearType(Challenge_Data.ClearType.BATTLE_ROYAL)) {
							// ストック減らす
							--mStockNum[mTurnNo];
						}

						// もし敵がいるなら、停止を解除する
						if(SingletonCustom<Challenge_StageManager>.Instance.IsEnemy()){
							// Enemies are held until the player has shot, then released here.
							SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(false);
						}
					}
				}

				// Arrow座標
				PuckArrowSetting();
			}


			// ドロップ順位
			for(int i = 0; i < mEraser.Length; i++) {
				// ドロップ入ってて順位記録してなかったら
				if (mEraser[i].IsDrop() && !mDropOrder.Contains(i)) {
					// 記録
					mDropOrder.Add(i);
				}
			}

			// バトルロワイヤルの場合
			if (IsPlayerStandby())
			{
				// 1人のみ残ったら
				ProcessingBattleRoyal();

			}

			// 全員停まったら
			if (SingletonCustom<Challenge_StageManager>.Instance.IsAllStop()
				&& !mRestartWaitFlg && IsPlayerMoveStop(-1, true))
			{
				// Both the stage and every player piece must have settled; SetRestartWaitFlg(true)
				// holds this step back.
				Debug.Log("全プレイヤー停止");

				// 他の敵が停止したら
				if (SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop())
				{
					Debug.Log("敵が全て停止した場合");

					// 決着がついているなら、
					if (IsPlayerStop(mTurnNo, true) || IsPlayerClear(mTurnNo))
					{
						Debug.Log("敵が全て停止した場合");

						// ストックが無かったらゲーム終了
						if (IsNoneStock() && !mStockInfinityFlg)
						{
							// チャレンジ終了
							if (!SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
								&& SingletonCustom<Challenge_StageManager>.Instance.IsDefenseChallengeFinish()
								&& !SingletonCustom<Challenge_StageManager>.Instance.IsNotFailedWithStockEmpty()) {
								// Out of stock ends the challenge only if not yet cleared, the
								// defense condition is met, and the stage allows failing on an
								// empty stock.
								ChallengeFinish();
							}
						}
						else
						{// ストックが残っている時
							// ターン切り替え
							ChangeTurn();
						}
					}
					//ドロップした時
					else if (IsPlayerDrop(mTurnNo, true))
					{
						// ストックが無かったらゲーム終了
						if (IsNoneStock() && !mStockInfinityFlg && !SingletonCustom<Challenge_StageManager>.Instance.IsNotFailedWithStockEmpty())
						{
							// チャレンジ終了
							Debug.Log("チャレンジ終了");
							// This call and the one after IsPlayerDropNG can both happen in one
							// frame; each only sets the finish flag and resets its timer.
							ChallengeFinish();
						}
						
						// ドロップ後復活してはいけないモードなら、ここでゲーム終了
						if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG())
						{
							// チャレンジ終了
							Debug.Log("チャレンジ終了");
							ChallengeFinish();
						}
						// ターン切り替え（再出現する場合）
						else if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() ||
							SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
						{
							// On stages where pieces respawn, a drop simply passes the turn.
							ChangeTurn();
						}
						// 全員落ちたらゲームオーバー
						else if (IsPlayerDrop(-1, true))
						{
							// チャレンジ終了
							ChallengeFinish();
							Debug.Log("チャレンジ終了");
						}
						//他の味方が生きているなら、ターン切り替え
						else if (!IsPlayerClearOrDrop())
						{
							// Another player is still in play, so the turn passes to them.
							ChangeTurn();
						}
						else
						{
							// チャレンジ終了
							ChallengeFinish();
						}
						// Clearing the wait flag here lets the next settle check run.
						mRestartWaitFlg = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// バトルロワイヤルの場合、1人のみのこったら、ランクを記録し終了
	/// </summary>
	void ProcessingBattleRoyal()
	{
		// バトルロワイヤル
		if (SingletonCustom<Challenge_StageManager>.Instance.CheckClearType(Challenge_Data.ClearType.BATTLE_ROYAL))
		{
			// 生き残っているプレイヤーが1人なら
			if (GetPlayerSurvivorNum() == 1)
			{
				// 落ちた順から記録
				for (int iDrop = 0; iDrop < mDropOrder.Count; iDrop++)
				{
					// Earlier drops get worse ranks: with 4 players, the first to drop is rank 3,
					// the second rank 2, the third rank 1.
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(mEraser.Length - 1 - iDrop, mDropOrder[iDrop]);
				}

				// 落ちていないプレイヤーを記録
				for (int iPlayer = 0; iPlayer < mEraser.Length; iPlayer++)
				{
					if (!mEraser[iPlayer].IsDrop())
					{
						// The one remaining piece takes rank 0; break stops after the first piece
						// found.
						SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0, iPlayer);
						break;
					}
				}

				// クリアに
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}

		}
	}

	/// <summary>
	/// ターン切り替え
	/// </summary>
	void ChangeTurn() {

		// バトルロワイヤル判定
		ProcessingBattleRoyal();

		// 全員クリアしていたら切り替えない
		if (IsPlayerClear())
		{
			// With everyone cleared there is no one to pass to, and the skip loop below would
			// never end.
			return;
		}

		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {

		}
		else {
			// プレイヤーを消す
			if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenStop()) {
				// On stages that reset pieces when they stop, the outgoing piece is made to appear
				// inactive.
				mEraser[mTurnNo].STATE_APPER(false, 0f);
			}
			
			// Wraps around the turn order: with 3 entries, position 2 becomes (2+1)%3 = 0.
			mTurnOrderCnt = (mTurnOrderCnt + 1) % SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length;
			mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];
			// Skips players that have already cleared, so it needs an uncleared player in the turn
			// order.
			while(IsPlayerClear(mTurnNo)) {
				mTurnOrderCnt = (mTurnOrderCnt + 1) % SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length;
				mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];
			}
			
			// プレイヤーを出現
			if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos()) {
				mEraser[mTurnNo].STATE_APPER(true, 0f);
			}
			// A dropped player who may respawn is brought back instead of being skipped.
			if(mEraser[mTurnNo].IsDrop() && (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())) {
				mEraser[mTurnNo].STATE_APPER(true, 0f);
			}
			else {
				// 落ちてる判定で次のプレイヤー
				int iLoopCount = 0;
				// Skips dropped players. After more advances than there are players, everyone is
				// counted as unable to act, a one-time failure is flagged, and the loop stops.
				while(IsPlayerDrop(mTurnNo, false)) {
					mTurnOrderCnt = (mTurnOrderCnt + 1) % SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length;
					mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];

					// 全員行動不能
					if(iLoopCount >= GetPlayerNum()) {
						Debug.Log("全員行動不可");
						SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
						break;
					}
					iLoopCount++;
				}

				// A piece still in its appear state is reset to appear as active; otherwise it is
				// put into standby for its shot.
				if(mEraser[mTurnNo].IsApper()) {
					mEraser[mTurnNo].STATE_APPER(true, 0f);
				}
				else {
					mEraser[mTurnNo].STATE_STANDBY();
				}
			}
			
			for(int i = 0; i < mEraser.Length; ++i) {
				// Snapshot taken after the new turn is chosen.
				mDropFlg[i] = mEraser[i].IsDrop();
			}
			
			Debug.Log("ターン切り替え : " + mTurnNo);

			// ターンカットイン
			ShowTurnCutIn();

			UpdateStockObj();
		}
	}

	/// <summary>
	/// _no of -1 shows the current turn; the cut-in is skipped for single-player challenges.
	/// </summary>
	public void ShowTurnCutIn(int _no = -1, float _delay = 0)
	{
		// ターンカットイン
		if (!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
		{
			if (_no == -1)
			{
				_no = mTurnNo;
			}

			if (mTurnCutIn == null)
			{
				// Built lazily on first use from Resources and parented to the UI anchor, offset
				// by the prefab's own position; later calls reuse it.
				mTurnCutIn = (Resources.Load("Production/TurnCutInProduction") as GameObject).GetComponent<TurnCutInProduction>();
				mTurnCutIn = (TurnCutInProduction)Instantiate(mTurnCutIn, mUIAnchor.transform.position + mTurnCutIn.transform.position, Quaternion.identity);
				mTurnCutIn.transform.parent = mUIAnchor.transform;
			}

			mTurnCutIn.ShowTurnCutIn(_no, _delay);
		}
	}

	/// <summary>
	/// チャレンジ終了
	/// </summary>
	void ChallengeFinish() {
		// Resetting the timer restarts Update's one-second delay before failure is reported.
		mFinishFlg = true;
		mFinishTime = 0f;
		Debug.Log("チャレンジ終了");
	}

	/// <summary>
	/// 回転調整取得
	/// </summary>
	private float GetEraserRot() {
		// 下方向ベクトル
		Vector3 a;
		// コマベクトル
		Vector3 b;
        // The drag vector, from the release point back to the touch-down point.
        Vector3 c = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN) - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.UP);
		a = c.normalized;

		// コマとの向きなので、コマがいる場所調査
        b = (SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mTurnNo].gameObject.transform.position)) - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.UP)).normalized;
		
		// 外積
		CalcManager.mCalcFloat = CalcManager.Vec2Cross(a, b);

		// The sign of the cross product between the drag direction and the release-to-piece
		// direction shows which side of the piece the drag passed; Update turns it into spin.
		return CalcManager.mCalcFloat;
	}

	/// <summary>
	/// 矢印の座標・角度・スケール設定
	/// </summary>
	public void PuckArrowSetting() {
		// 活動してなかったらなにもしない
		if(!mPuckArrow.gameObject.activeSelf) {
			// Skipped while the arrow is hidden, i.e. before the drag passes the cancel threshold.
			return;
		}

		// Reprojecting from the 3D camera into the main camera only happens when the piece has
		// moved since the last frame.
		if(mEraserNowPos != mEraser[mTurnNo].transform.position) {
			mEraserScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mTurnNo].transform.position));
			mEraserNowPos = mEraser[mTurnNo].transform.position;
			mPuckArrow.transform.position = mEraserScreenPos;
		}

		// 矢印の角度・スケール
		mPuckArrowDefScale = mPuckArrowDefScaleBuf / (m3DCamera.fieldOfView / Define.CAMERA_DEF_SIZE);
		// Stretch grows with the drag up to mPuckSpeed × 1.8 and then stops. At that cap it adds
		// 1.8 × 1.8 / 1.5 = 2.16; at half the cap it adds 1.08. The base scale shrinks as the 3D
		// camera's field of view grows past Define.CAMERA_DEF_SIZE.
		mPuckArrow.ScaleY = mPuckArrowDefScale.y + ((SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed * ARROW_SCALE) ? mPuckSpeed * ARROW_SCALE : SingletonCustom<TouchManager>.Instance.MoveLength()) / mPuckSpeed * ARROW_SCALE / 1.5f;
		// Points the arrow along the drag direction, turned by 90 degrees to match the sprite's
		// orientation.
		TransformExtension.SetLocalEulerAnglesZ(mPuckArrow.transform, Mathf.Rad2Deg * Mathf.Atan2(mNowTouchPos.y - mFirstTouchPos.y, mNowTouchPos.x - mFirstTouchPos.x) + 90f);
	}

	/// <summary>
	/// カメラ1設定
	/// </summary>
	public void SetCamera(Camera _camera) {
		m3DCamera = _camera;
	}

	// _Eraser 設定するプレイヤー情報
	/// <summary>
	/// プレイヤー設定
	/// </summary>
	public void SetEraser(int _playerNum, Challenge_Player[] _eraser) {
		mEraser = new Challenge_Player[_playerNum];

		mEraser = _eraser;
		for(int i = 0; i < mEraser.Length; ++i) {
			// Each piece's player number is its array index, and the piece is parented under this
			// manager.
			mEraser[i].SetPlayerNo(i);
			mEraser[i].transform.parent = transform;
		}
	}

	/// <summary>
	/// ゲームスタートフラグ設定
	/// </summary>
	public void SetGameStartFlg(bool _flg) {
		mGameStartFlg = _flg;
	}

	/// <summary>
	/// ゲーム終了フラグ設定
	/// </summary>
	public void SetFinishFlg(bool _flg) {
		mFinishFlg = _flg;
	}

	/// <summary>
	/// ゲーム終了フラグ取得
	/// </summary>
	public bool GetFinishFlg() {
		return mFinishFlg;
	}

	/// <summary>
	/// ストック表示更新
	/// </summary>
	public void UpdateStockObj() {
		// ストック無限
		if(mStockInfinityFlg) {
			// In infinite mode the per-shot icons are hidden and the infinity icon is shown
			// instead.
			for(int i = 0; i < mStockObj.Length; ++i) {
				mStockObj[i].SetActive(false);
			}
			mStockInfinityObj.SetActive(true);
		}
		else {
			for(int i = 0; i < mStockObj.Length; ++i) {
				// Shows as many icons as the current player's stock; a stock of 0 or below shows
				// none.
				mStockObj[i].SetActive(mStockNum[mTurnNo] > i);
			}
		}
	}

	/// <summary>
	/// ゲームスタートフラグ取得
	/// </summary>
	public bool GetGameStartFlg() {
		return mGameStartFlg;
	}

	/// <summary>
	/// ストック数設定
	/// </summary>
	public void SetStockNum(int _no = 0, int _num = 0) {
		mStockNum[_no] = _num;
	}

	/// <summary>
	/// ストック数取得
	/// </summary>
	public int GetStockNum(int _no = 0) {
		return mStockNum[_no];
	}

	/// <summary>
	/// ストック無限か取得
	/// </summary>
	public bool IsStockInfinity() {
		return mStockInfinityFlg;
	}

	// ターン設定
	public void SetTurnNo(int _no) {
		mTurnNo = _no;
	}
	/// <summary>
	/// 今のターンナンバー取得
	/// </summary>
	public int GetTurnNo() {
		return mTurnNo;
	}
	
	/// <summary>
	/// プレイヤー停止
	/// </summary>
	public bool IsPlayerMoveStop(int _turnNo = -1, bool _decision = false) {
		// -1 checks all players. _decision selects the decided stop/drop state over the immediate
		// one.
		if(_turnNo == -1) {
			for(int i = 0; i < mEraser.Length; ++i) {
				// A cleared or dropped piece counts as settled.
				if(!IsPlayerStop(i, _decision) && !IsPlayerDrop(i, _decision) && !IsPlayerClear(i)) {
					return false;
				}
			}
			return true;
		}
		else {
			return (IsPlayerStop(_turnNo, _decision) || IsPlayerDrop(_turnNo, _decision) || IsPlayerClear(_turnNo));
		}
	}
	
	/// <summary>
	/// プレイヤー待機確認
	/// </summary>
	public bool IsPlayerStandby() {
		return mEraser[mTurnNo].IsStandby();
	}

	// プレイヤーが停止か確認
	// _turnNo プレイヤーナンバー
	public bool IsPlayerStop(int _turnNo = -1, bool _decision = false) {
		if(_turnNo == -1) {
			for(int i = 0; i < mEraser.Length; ++i) {
				// && binds tighter than ||, so _decision picks IsStopDecision and its absence
				// picks IsStop.
				if(!mEraser[i].IsStop() && !_decision || !mEraser[i].IsStopDecision() && _decision) {
					return false;
				}
			}
			return true;
		}
		else {
			return (mEraser[_turnNo].IsStop() && !_decision || (mEraser[_turnNo].IsStopDecision() && _decision));
		}
	}

	// プレイヤーが落ちた確認
	// _turnNo プレイヤーナンバー
	public bool IsPlayerDrop(int _turnNo = -1, bool _decision = false) {
		if(_turnNo == -1) {
			for(int i = 0; i < mEraser.Length; ++i) {
				if(!mEraser[i].IsDrop() && !_decision || !mEraser[i].IsDropDecision() && _decision) {
					return false;
				}
			}
			return true;
		}
		else {
			return (mEraser[_turnNo].IsDrop() && !_decision || (mEraser[_turnNo].IsDropDecision() && _decision));
		}
	}

	// プレイヤーがクリアかドロップか確認
	// _turnNo プレイヤーナンバー
	public bool IsPlayerClearOrDrop(int _turnNo = -1, bool _decision = false) {
		if (_turnNo == -1) {
			for (int i = 0; i < mEraser.Length; ++i) {
				// Cleared pieces count even when they have not dropped.
				if (!mEraser[i].IsClear() && !IsPlayerDrop(i, _decision)) {
					return false;
				}
			}
			return true;
		}
		else {
			return (mEraser[_turnNo].IsClear() || IsPlayerDrop(_turnNo, _decision));
		}
	}
	/// <summary>
	/// ステージクリア
	/// </summary>
	public bool IsPlayerClear(int _turnNo = -1) {
		if(_turnNo == -1) {
			for(int i = 0; i < mEraser.Length; ++i) {
				if(!mEraser[i].IsClear()) {
					return false;
				}
			}
			return true;
		}
		else {
			return mEraser[_turnNo].IsClear();
		}
	}

	/// <summary>
	/// ストック確認
	/// </summary>
	public bool IsNoneStock(int _no = -1) {
		if(_no == -1) {
			for(int i = 0; i < mStockNum.Length; ++i) {
				// A stock of -1 or below is empty. A player with stock counts only while not
				// dropped or while the stage respawns dropped pieces.
				if(mStockNum[i] >= 0 ) {
					//ドロップしていないか、ドロップ時の再出現するなら
					if (!mEraser[i].IsDrop()
						|| SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop()
						|| SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos())
					{ 
						return false;
					}
				}
			}
			return true;
		}
		else {
			// Mirrors the all-player test for one player: empty stock, or dropped with no respawn.
			return mStockNum[_no] < 0 || (mEraser[_no].IsDrop()
				&& !SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() 
				&& !SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop());
		}
	}

	/// <summary>
	/// 全員が撃てる回数
	/// </summary>
	public int GetTotalStockNum() {
		mStockNumTemp = 0;
		for(int i = 0; i < mStockNum.Length; ++i) {
			//生きている or ドロップ時復活ならストックを取得
			if(!mEraser[i].IsDrop() || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
			{
				// Adds 1 because stock -1 means empty. Stocks {2, -1} with no drops give 3 + 0 =
				// 3. Dropped players count only when the stage respawns on drop.
				mStockNumTemp += mStockNum[i] + 1;
			}
		}
		return mStockNumTemp;
	}

	/// <summary>
	/// TurnNo指定でEraser取得
	/// </summary>
	public Challenge_Player GetMyEraser(int _playerNo = -1) {
		// Any negative number means the current turn's piece.
		if(_playerNo < 0) {
			_playerNo = mTurnNo;
		}
		return mEraser[_playerNo];
	}

	/// <summary>
	/// ランダムにEraser取得
	/// </summary>
	public Challenge_Player GetRandomEraser() {
		int rand = Random.Range(0, mEraser.Length);
		// Draws again until it finds a piece that is active and neither cleared nor dropped, so at
		// least one such piece must exist.
		while(IsPlayerClearOrDrop(rand) || !mEraser[rand].gameObject.activeSelf) {
			rand = Random.Range(0, mEraser.Length);
		}
		return mEraser[rand];
	}

	/// <summary>
	/// オブジェクトを指定してEraser取得
	/// </summary>
	public Challenge_Player GetMyEraser(GameObject _object) {
		for(int i = 0; i < mEraser.Length; ++i) {
			// Returns the first piece that owns the given object, or null when none does.
			if(mEraser[i].CheckObjParts(_object)) {
				return mEraser[i];
			}
		}
		return null;
	}

	/// <summary>
	/// プレイヤー数取得
	/// </summary>
	public int GetPlayerNum() {
		return mEraser.Length;
	}

	/// <summary>
	/// 待機フラグ設定
	/// </summary>
	public void SetRestartWaitFlg(bool _flg) {
		mRestartWaitFlg = _flg;
	}

	/// <summary>
	/// 生き残っているプレイヤーの数
	/// </summary>
	/// <returns></returns>
	public int GetPlayerSurvivorNum()
	{
		int iSurvivorPlayer = 0;
		// 落ちていないプレイヤーの数をカウント
		for (int iPlayer = 0; iPlayer < mEraser.Length; iPlayer++)
		{
			// Cleared pieces that have not dropped still count as survivors.
			if (!mEraser[iPlayer].IsDrop())
			{
				iSurvivorPlayer++;
			}
		}

		return iSurvivorPlayer;
	}

	public bool CheckUseSameEraser(int _no)
	{
		for (int i = 0; i < mEraser.Length; i++)
		{
			// True when any other player uses the same eraser number as player _no.
			if (_no != i
				&& mEraser[i].GetEraserNo() == mEraser[_no].GetEraserNo())
			{
				return true;
			}
		}
		return false;
	}
}
