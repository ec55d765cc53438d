using UnityEngine;

/// <summary>
/// The match: every player's eraser, the turn order, the flick, the stock of spare erasers, drops
/// and the winner. Player 2 is flicked by the computer in single play and in online battles.
/// </summary>
public class MainEraserManager : SingletonCustom<MainEraserManager>
{
	public enum PLAYER_TYPE
	{
		PLAYER_1,
		PLAYER_2,
		PLAYER_3,
		PLAYER_4,
	}

	/// <summary>
	/// Winners as GetWinPlayer returns them.
	/// </summary>
	public static class WIN_PUCK_NO
	{
		public const PLAYER_TYPE P1 = PLAYER_TYPE.PLAYER_1;
	}

	public const string SAVE_PLAYER_TURN = "SAVE_PLAYER_TURN";
	public const string SAVE_PLAYER_STOCK = "SAVE_PLAYER_STOCK";

	// 弾く力: 引いた長さ(消しゴムのmSpeedまで)の2乗にかける
	private const float PACK_SPEED = 0.00045f;
	// この割合より短い引きはキャンセル
	private const float CANCEL_POWER = 0.3f;
	// ストックの最大数
	private const int STOCK_MAX = 3;
	// コンピューターが弾くまでの時間
	private const float COMPUTER_WAIT_TIME = 1.0f;
	// コンピューターの狙いのぶれ(度)
	private const float COMPUTER_AIM_ERROR = 10.0f;
	// オンラインの相手の重さ補正(OnlineUserData.TacticsListの作戦順)
	private float[] MASS_CORRECTION = { 1.0f, 0.9f, 1.0f, 0.8f, 1.3f, 1.0f, 1.1f };

	public MainStageManager mStageManager;

	private Camera m3DCamera;
	private MainObjectEraser[] mEraser;
	private int mPlayerNum;
	private int mNowTurn;
	private int[] mStockNum;
	private bool[] mEraserMoveFlg;
	private bool mGameStartFlg;
	private bool mGameEndFlg;
	private bool mShotFlg;
	private bool mTouchFlg;
	private float mComputerTime;
	private PLAYER_TYPE mWinPlayer;

	void Update()
	{
		if (!mGameStartFlg || mGameEndFlg || StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {
			return;
		}
		// 弾いた後は全員止まるのを待つ
		if (mShotFlg) {
			if (IsAllStop()) {
				CheckShotResult();
			}
			return;
		}
		if (!mEraser[mNowTurn].IsStandby()) {
			return;
		}
		if (mNowTurn == (int)PLAYER_TYPE.PLAYER_2 && (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 || Scene_Main.IsOnlineBattle())) {
			ShotComputer();
		} else {
			ShotPlayer();
		}
	}

	/// <summary>
	/// A drag on a standing eraser flicks it away from the drag direction on release, as the
	/// challenge and mini game players do.
	/// </summary>
	void ShotPlayer()
	{
		if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0)) {
			mTouchFlg = true;
		}
		if (!mTouchFlg || !SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0)) {
			return;
		}
		mTouchFlg = false;
		PuckStatus status = GetPuckStatus(mNowTurn);
		if (SingletonCustom<TouchManager>.Instance.MoveLength() <= status.mSpeed * CANCEL_POWER) {
			return;
		}
		CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir();
		CalcManager.mCalcVector3 *= Mathf.Pow(Mathf.Min(SingletonCustom<TouchManager>.Instance.MoveLength(), status.mSpeed), 2f) * -PACK_SPEED;
		// 画面のYは机のZ
		CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
		CalcManager.mCalcVector3.y = 0f;
		Shot(CalcManager.mCalcVector3, Mathf.Clamp(GetEraserRot() * -status.mRot, -status.mRot, status.mRot));
	}

	/// <summary>
	/// The computer aims at the player's eraser with a little error, at its eraser's enemy speed,
	/// and spins it only if that eraser's status allows.
	/// </summary>
	void ShotComputer()
	{
		mComputerTime += Time.deltaTime;
		if (mComputerTime < COMPUTER_WAIT_TIME) {
			return;
		}
		mComputerTime = 0f;
		PuckStatus status = GetPuckStatus(mNowTurn);
		CalcManager.mCalcVector3 = mEraser[(int)PLAYER_TYPE.PLAYER_1].transform.position - mEraser[mNowTurn].transform.position;
		CalcManager.mCalcVector3.y = 0f;
		CalcManager.mCalcVector3 = Quaternion.Euler(0f, Random.Range(-COMPUTER_AIM_ERROR, COMPUTER_AIM_ERROR), 0f) * CalcManager.mCalcVector3.normalized;
		Shot(CalcManager.mCalcVector3 * Mathf.Pow(status.mEnemySpeed, 2f) * PACK_SPEED, status.mEnemyRotFlg ? Random.Range(-status.mRot, status.mRot) : 0f);
	}

	void Shot(Vector3 _velocity, float _rot)
	{
		for (int i = 0; i < mPlayerNum; ++i) {
			if (mEraser[i].gameObject.activeSelf) {
				mEraser[i].rigidbody.constraints = RigidbodyConstraints.None;
				mEraser[i].STATE_STOP_CHECK();
			}
		}
		mEraser[mNowTurn].rigidbody.velocity = _velocity;
		mEraser[mNowTurn].rigidbody.angularVelocity = new Vector3(0f, _rot, 0f);
		SetEraserMoveFlg(mNowTurn, true);
		mShotFlg = true;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);
	}

	/// <summary>
	/// Spin ratio: the cross product of the drag and the line from the release point to the eraser.
	/// </summary>
	float GetEraserRot()
	{
		Vector3 eraserPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mNowTurn].transform.position));
		Vector3 upPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.UP);
		return CalcManager.Vec2Cross((SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN) - upPos).normalized, (eraserPos - upPos).normalized);
	}

	bool IsAllStop()
	{
		for (int i = 0; i < mPlayerNum; ++i) {
			if (mEraser[i].gameObject.activeSelf && !mEraser[i].IsStop() && !mEraser[i].IsDrop()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// After a flick has settled: a dropped eraser comes back on a spare from its stock or is out.
	/// The match ends when one player is left (if none is, the one who flicked wins); otherwise the
	/// turn passes to the next player still in.
	/// </summary>
	void CheckShotResult()
	{
		mShotFlg = false;
		bool knockFlg = false;
		for (int i = 0; i < mPlayerNum; ++i) {
			if (!mEraser[i].gameObject.activeSelf || !mEraser[i].IsDrop()) {
				continue;
			}
			knockFlg |= i != mNowTurn;
			SingletonCustom<MainScreenManager>.Instance.ShowWord(i, MainScreenManager.WORD_TYPE.RANDOM_LOSE);
			if (mStockNum[i] > 0) {
				AddEraserStock((PLAYER_TYPE)i, -1);
				mEraser[i].STATE_APPER();
				if (Scene_Main.IsOnlineBattle()) {
					SingletonCustom<MainScreenManager>.Instance.ShowOnlineRoundCutIn(true);
				}
			} else {
				mEraser[i].Death();
				mEraser[i].gameObject.SetActive(false);
			}
		}
		if (knockFlg && mEraser[mNowTurn].gameObject.activeSelf) {
			SingletonCustom<MainScreenManager>.Instance.ShowWord(mNowTurn, MainScreenManager.WORD_TYPE.RANDOM_WIN);
		}

		int aliveNum = 0;
		for (int i = 0; i < mPlayerNum; ++i) {
			if (mEraser[i].gameObject.activeSelf) {
				aliveNum++;
				mWinPlayer = (PLAYER_TYPE)i;
			}
		}
		if (aliveNum <= 1) {
			if (aliveNum == 0) {
				mWinPlayer = (PLAYER_TYPE)mNowTurn;
			}
			mGameEndFlg = true;
			SingletonCustom<MainScreenManager>.Instance.HideTurnIcon(mPlayerNum);
			if (Scene_Main.IsOnlineBattle()) {
				SingletonCustom<MainScreenManager>.Instance.HideOnlineWord();
			}
			return;
		}

		do {
			mNowTurn = (mNowTurn + 1) % mPlayerNum;
		} while (!mEraser[mNowTurn].gameObject.activeSelf);
		// 止まっている消しゴムは手番なら待機へ、そうでなければ停止へ戻る
		for (int i = 0; i < mPlayerNum; ++i) {
			if (mEraser[i].gameObject.activeSelf && !mEraser[i].IsApper()) {
				mEraser[i].STATE_STOP_CHECK();
			}
		}
	}

	PuckStatus GetPuckStatus(int _playerNo)
	{
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1) {
			return PuckStatusManager.GetPuckStatus(_playerNo == 0 ? PuckStatusManager.GetUsePuckNo() : mStageManager.GetEnemyEraserNo());
		}
		return PuckStatusManager.GetPuckStatus(PuckStatusManager.GetMultiUseEraserNo(_playerNo));
	}

	public void STATE_ERASER_APPER()
	{
		for (int i = 0; i < mPlayerNum; ++i) {
			mEraser[i].STATE_APPER();
		}
		SingletonCustom<MainScreenManager>.Instance.ShowPlayerIcon(mPlayerNum);
		if (Scene_Main.IsOnlineBattle()) {
			for (int i = 0; i < mPlayerNum; ++i) {
				SingletonCustom<MainScreenManager>.Instance.ShowOnlineWord(i);
			}
		}
	}

	/// <summary>
	/// Every player starts with the stock of the eraser's status; the single-play enemy has none.
	/// A continued single run takes the saved stock back.
	/// </summary>
	public void InitStockEraser()
	{
		bool singleFlg = PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1;
		mStockNum = new int[mPlayerNum];
		for (int i = 0; i < mPlayerNum; ++i) {
			mStockNum[i] = (singleFlg && i == (int)PLAYER_TYPE.PLAYER_2) ? 0 : GetPuckStatus(i).mStock;
		}
		if (singleFlg && PlayerPrefs.GetInt("CONTINUE_FLG") == 1) {
			mStockNum[0] = PlayerPrefs.GetInt(SAVE_PLAYER_STOCK, mStockNum[0]);
		}
		AddEraserStock(PLAYER_TYPE.PLAYER_1, 0);
	}

	/// <summary>
	/// The stock stays within STOCK_MAX; the HUD marks a full stock and players left without one.
	/// </summary>
	public void AddEraserStock(PLAYER_TYPE _player, int _num)
	{
		mStockNum[(int)_player] = Mathf.Min(mStockNum[(int)_player] + _num, STOCK_MAX);
		SingletonCustom<MainScreenManager>.Instance.ShowMaxStockIcon(mStockNum[0] >= STOCK_MAX);
		for (int i = 0; i < mPlayerNum; ++i) {
			if (mStockNum[i] <= 0) {
				SingletonCustom<MainScreenManager>.Instance.ShowNoStock(i);
			}
		}
	}

	/// <summary>
	/// What a continue needs besides the stage objects: whose turn it is and the player's stock.
	/// </summary>
	public void SaveGameInfo()
	{
		PlayerPrefs.SetInt(SAVE_PLAYER_TURN, mNowTurn);
		PlayerPrefs.SetInt(SAVE_PLAYER_STOCK, mStockNum[0]);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Before the next stage is built; the stock is kept.
	/// </summary>
	public void ResetEraserManager()
	{
		mGameStartFlg = mGameEndFlg = mShotFlg = mTouchFlg = false;
		mNowTurn = 0;
		mComputerTime = 0f;
	}

	public void SetEraser(MainObjectEraser[] _eraser)
	{
		mEraser = _eraser;
		for (int i = 0; i < mEraser.Length; ++i) {
			mEraser[i].SetPlayerNo(i);
			mEraser[i].SetEraserCreateAnchor(mStageManager.GetEraserCreateAnchor(i));
		}
	}

	public void SetPlayerNum(int _num)
	{
		mPlayerNum = _num;
		mEraserMoveFlg = new bool[_num];
	}

	public float GetMassCorrection()
	{
		return MASS_CORRECTION[PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE_AI, 0)];
	}

	public void Set3DCamera(Camera _camera)				{ m3DCamera = _camera; }
	public void SetGameStartFlg(bool _flg)				{ mGameStartFlg = _flg; }
	public bool GetGameStartFlg()						{ return mGameStartFlg; }
	public bool GetGameEndFlg()							{ return mGameEndFlg; }
	public void SetNowTurn(PLAYER_TYPE _player)			{ mNowTurn = (int)_player; }
	public int GetNowTurn()								{ return mNowTurn; }
	public PLAYER_TYPE GetWinPlayer()					{ return mWinPlayer; }
	public MainObjectEraser GetEraser(int _no)			{ return mEraser[_no]; }
	public int GetPlayerNum()							{ return mPlayerNum; }
	public void SetEraserMoveFlg(int _no, bool _flg)	{ mEraserMoveFlg[_no] = _flg; }
	public bool GetEraserMoveFlg(int _no)				{ return mEraserMoveFlg[_no]; }
	public bool IsEraserStandBy(int _no)				{ return mEraser[_no].IsStandby(); }
	public MainStageManager GetStageManager()			{ return mStageManager; }
}
