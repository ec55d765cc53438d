/*
 * Runs one physics-driven eraser as a state machine on StateBaseClass, where each SetState pairs
 * an init method with a per-frame method: standby, stop check, stop, drop and change turn.
 * Controllers launch it and then call STATE_STOP_CHECK, and they poll IsStop, IsDrop or
 * IsStopDecision to learn when the shot is over. StateStopCheck moves to stop once linear and
 * angular speed both fall to STOP_SPEED, or once a forced-stop timer runs out. Touching a
 * GoalCheck trigger while checking, stopped or in standby switches to drop. The crash and death
 * effects are reparented in Init, so DestroyEffect has to remove them separately.
 */
using UnityEngine;

public class Challenge_Enemy : StateBaseClass {

	// 初期座標
	private Vector3 mDefPos;
	// 初期回転
	private Quaternion mDefRot;

	// 生成位置
	private GameObject[] mCreateAnchor;
	/// <summary>
	/// Index into mCreateAnchor used by ResetPuck, which advances it before use: starting from 0
	/// with three anchors, the first reset uses anchor 1, then 2, then 0. SetCreateAnchor must
	/// supply a non-empty array first, because the modulo by a zero length throws.
	/// </summary>
	private int mCreateNum;

	// エフェクト
	public ParticleSystem mCrashWaveEffect;
	public ParticleSystem mDeathEffect;

	// 死亡フラグ
	private bool mDeathFlg;
	// 停止フラグ
	private bool mStopFlg;
	// 切り替えフラグ
	private bool mChangeTurnFlg;

	// 残上げ消しゴムの移動エフェクト
	public ParticleSystem mAfterEffect;
	// 自分のターンエフェクト
	public ParticleSystem mTurnEffect;
	// ボスエフェクト
	public ParticleSystem mBossEffect;

	// 最初のスケール
	private Vector3 mDefScale;

	// プレイヤー番号
	private int mPlayerNo;

	// プレイヤーカラー
	private Color[] mPlayerColor = new Color[4];

	// 停止とみなす速度
	private float STOP_SPEED = 0.05f;

	// ドロップポイント
	private float STOP_POS_Y = 3.0f;

	// ドロップインターバル
	private float DROP_INTERVAL = 2.0f;

	// 待機フェーズ
	private float STANDBY_DERAY = 1.0f;

	// 出現演出時間
	private float APPER_TIME = 0.3f;

	// 消しゴムリセットフラグ
	private bool mEraserResetFlg;

	// 消しゴム移動エフェクトSEフラグ
	private bool SE_FLG;

	// ここから敵専用

	// 発射威力
	[SerializeField]
	private float SHOOT_POWER = 150.0f;

	// 回転威力
	[SerializeField]
	private float ROT_POWER = 50.0f;

	// 止まる時間
	private float mStopTime;

	// 停止演出時間
	private float STOP_TIME_LIMIT = 6.0f;

	// ドロップ時間
	private float mDropTime;

	// 強制停止フラグ
	private bool mDirectStopFlg;

	// 強制停止フラグ時間
	private float mDirectStopTime;


	// 初期化
	public override void Init()
	{
		mDefPos = this.transform.position;
		mDefRot = this.transform.rotation;

		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
		mEraserResetFlg = false;

		// Moving both effects under the player manager keeps them where they were played instead
		// of following this eraser, and it is why DestroyEffect has to delete them on its own.
		mCrashWaveEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
		mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;

		// 最初のスケール
		mDefScale = this.gameObject.transform.localScale;

		// 勢いをリセット
		this.gameObject.rigidbody.velocity = Vector3.zero;
		
		// プレイヤーカラー
		mPlayerColor[0] = new Color (0.0f, 255.0f, 0.0f);
		mPlayerColor[1] = new Color (255.0f, 0.0f, 0.0f);
		mPlayerColor[2] = new Color (0.0f, 33.0f, 255.0f);
		mPlayerColor[3] = new Color (255.0f, 227.0f, 0.0f);

		mDirectStopFlg = false;
	}

	// 待機に状態遷移
	public void STATE_STANDBY(float _waitTime = 0)
	{
		// The wait time goes into mIntervalTime from the base class; the three flags are cleared
		// so IsDeath and IsChangeTurn read false again for the new turn.
		SetState (this.StateStandbyInit, this.StateStandby);
		mIntervalTime = _waitTime;
		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
	}
	// 待機初期化
	private void StateStandbyInit() {
		Debug.Log ("Standby : " + mPlayerNo);
	}
	// 待機
	private void StateStandby() {

		// In single mode only player 0 shows the turn effect; otherwise every waiting eraser
		// restarts it whenever it has finished, so it keeps looping through the whole standby.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1){
			if(mPlayerNo == 0 && mTurnEffect.isPlaying == false){
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}
		}else{
			if(mTurnEffect.isPlaying == false){
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}
		}
	}

	// 待機中かどうか
	public bool IsStandby() {
		return IsState (this.StateStandby);
	}

	// 停止かどうかチェックに状態遷移
	public void STATE_STOP_CHECK()
	{
		// Each shot gets a fresh forced-stop timer, while StateStop going back to checking calls
		// SetState directly and keeps the time already counted.
		mDirectStopTime = 0.0f;
		mDirectStopFlg = false;
		SetState (this.StateStopCheck, true);
	}
	// 停止かどうかチェック
	private void StateStopCheck() {

		mDirectStopTime += Time.deltaTime;
		if (mDirectStopTime >= STOP_TIME_LIMIT) {
			mDirectStopFlg = true;
		}

		// ステージマネージャーで規定されている
		if (SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit() > 0.0f 
		    && mDirectStopTime >= SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit()) {
			// The stage limit only applies when positive, so the shorter of the two limits wins:
			// with a stage limit of 3 the stop is forced after 3 seconds, and 0 leaves only the
			// 6-second cap.
			mDirectStopFlg = true;
		}

		// Speeds are vector lengths from zero: a velocity of (0.03, 0, 0.04) has length 0.05 and
		// counts as stopped if the angular speed is also at most 0.05.
		if((CalcManager.Length(CalcManager.mVector3Zero, this.gameObject.rigidbody.velocity) <= STOP_SPEED 
		    && CalcManager.Length(CalcManager.mVector3Zero, this.gameObject.rigidbody.angularVelocity) <= STOP_SPEED)
			|| mDirectStopFlg){
			mAfterEffect.Stop();

			// ドロップしていない場合のみ
			if(IsDrop() == false){
				// Restarting mStopTime makes IsStopDecision count its 0.25 seconds from the moment
				// stop begins.
				mStopTime = 0.0f;
				SetState (this.StateStopInit, this.StateStop);
			}
		}else{
			if(mAfterEffect.isPlaying == false){
				mAfterEffect.Play();
				mAfterEffect.loop = true;
			}

			// Trail density follows speed: at speed 4 the effect emits 8 particles per second.
			mAfterEffect.emissionRate = CalcManager.Length(CalcManager.mVector3Zero, this.gameObject.rigidbody.velocity) * 2.0f;
		}
	}

	// ストップチェック中かどうか
	public bool IsStopCheck() {
		return IsState (this.StateStopCheck);
	}

	// 停止に状態遷移中初期化
	private void StateStopInit() {
		mStopFlg = true;
	}

	// 停止
	private void StateStop() {

		mStopTime += Time.deltaTime;

		// 移動中は状態をチェック中に変更
		if(CalcManager.Length(CalcManager.mVector3Zero, this.gameObject.rigidbody.velocity) > STOP_SPEED
		   || CalcManager.Length(CalcManager.mVector3Zero, this.gameObject.rigidbody.angularVelocity) > STOP_SPEED){

			// 強制停止演出中でない場合
			if (mDirectStopFlg == false) {
				SetState (this.StateStopCheck, true);
			}
		}
	}

	// 停止中かどうか
	public bool IsStop() {
		return IsState (this.StateStop);
	}

	// 停止判定中かどうか
	public bool IsStopDecision() {
		// 0.25秒以上停止を一時停止に変更
		return IsState (this.StateStop) && mStopTime >= 0.25f;
	}

	// 死亡初期化
	private void StateDeathInit() {
		mDeathFlg = true;

		Debug.Log ("My Death");
	}

	// 死亡
	private void StateDeath() {

	}

	// 死亡フラグを返す
	public bool IsDeath() {
		return mDeathFlg;
	}

	// 切り替え初期化
	private void StateChangeTurnInit() {
		mChangeTurnFlg = true;

		Debug.Log ("My ChangeTurn");
	}
	
	// 切り替え
	private void StateChangeTurn() {

	}

	// 切り替えフラグを返す
	public bool IsChangeTurn() {
		return mChangeTurnFlg;
	}
	// 切り替えに状態遷移
	public void STATE_CHANGE_TURN()
	{
		SetState (this.StateChangeTurnInit, this.StateChangeTurn);
	}

	// 落下初期化
	private void StateDropInit() {

		Debug.Log ("Drop : " + gameObject.name);
	}
	
	// 落下
	private void StateDrop() {
		mDropTime += Time.deltaTime;
	}

	// 落下判定中かどうかを返す
	public bool IsDropDecision() {
		// 0.25秒以上停止を一時停止に変更
		return IsState (this.StateDrop) && mDropTime >= 0.25f;
	}

	// 落下中かどうかを返す
	public bool IsDrop() {
		return IsState (this.StateDrop);
	}

	// 落下に状態遷移
	public void STATE_DROP()
	{
		mIntervalTime = DROP_INTERVAL;
		mDropTime = 0.0f;
		SetState (this.StateDropInit, this.StateDrop);
	}

	// リセット
	private void ResetPuck() {

		mDirectStopFlg = false;

		// 生成位置
		mCreateNum = (mCreateNum+1)%mCreateAnchor.Length;

		// 座標リセット
		this.transform.position = mCreateAnchor[mCreateNum].transform.position;
		this.transform.rotation = mCreateAnchor[mCreateNum].transform.rotation;

		// 勢いをリセット
		this.gameObject.rigidbody.velocity = Vector3.zero;
		this.gameObject.rigidbody.angularVelocity = Vector3.zero;
	}

	/// オブジェクト同士が当たったとき呼ばれる
	void OnTriggerEnter(Collider col){

		// フィールドとの衝突
		if (col.gameObject.tag == "Field") {
			return;
		}

		//ゴールとあたり平都中か止まっている場合
		if(col.gameObject.tag == "GoalCheck"){
			// Only an eraser that is checking, stopped or waiting can fall; once it is in drop
			// this test fails, so the effect and sound play one time per fall.
			if(IsStopCheck() == true || IsStop() == true || IsStandby() == true){
				mAfterEffect.Stop();
				mDropTime = 0.0f;
				SetState (this.StateDropInit, this.StateDrop);
				mDeathEffect.transform.position = this.transform.position;
				mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
				mDeathEffect.Play();

				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH, false, 0.0f, 1.0f, 1.0f);
			}
		}
		
	}
	
	/// <summary>
	/// Repeats the goal check every physics step, so an eraser already inside the goal trigger
	/// still falls when it later enters stop check, stop or standby without a new enter event.
	/// </summary>
	void OnTriggerStay(Collider col){
		// フィールドとの衝突
		if (col.gameObject.tag == "Field") {
			return;
		}

		if(col.gameObject.tag == "GoalCheck"){
			if(IsStopCheck() == true || IsStop() == true || IsStandby()){
				mAfterEffect.Stop();
				Debug.Log ("OnTriggerStay : " + mPlayerNo);
				mDropTime = 0.0f;
				SetState (this.StateDropInit, this.StateDrop);
				mDeathEffect.transform.position = this.transform.position;
				mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
				mDeathEffect.Play();

				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH, false, 0.0f, 1.0f, 1.0f);
			}
		}
		
	}

	void OnCollisionEnter(Collision col) {

		// フィールドとの衝突
		if (col.gameObject.tag == "Field") {
			return;
		}
		
		// The wave and hit sound start only after the previous wave has finished, so several
		// contacts at once give one wave, placed at the first contact point.
		if(mCrashWaveEffect.isPlaying == false){
			mCrashWaveEffect.transform.position = col.contacts [0].point;
			mCrashWaveEffect.Play();

			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_HIT, false, 0.0f, 1.0f, 1.0f);
		}
	}

	/// オブジェクト同士が離れたときに呼ばれる
	void OnCollisionExit(Collision col){

		// フィールドとの衝突
		if (col.gameObject.tag == "Field") {
			return;
		}
		
	}

	// 一発処刑
	public void Death() {
		mDeathEffect.transform.position = this.transform.position;
		mDeathEffect.Play();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH, false, 0.0f, 1.0f, 1.0f);
		mAfterEffect.Stop();
		mIntervalTime = DROP_INTERVAL;
	}

	public StateMethod GetStateMethod() {
		return GetState ();
	}

	// プレイヤー番号設定
	public void SetPlayerNo(int _no) {
		mPlayerNo = _no;
	}

	// シーン終了時にエフェクト削除
	public void DestroyEffect() {
		// マネージャーで設定した親が残るため
		DestroyObject (mCrashWaveEffect.gameObject);
		DestroyObject (mDeathEffect.gameObject);
	}

	// 出現位置設定
	public void SetCreateAnchor(GameObject[] _createAnchor) {
		mCreateAnchor = _createAnchor;
	}

	// 強制停止フラグ設定
	public void SetDirectStopFlg(bool _flg) {
		// While true, StateStopCheck treats the eraser as stopped and StateStop will not return to
		// checking even if it is pushed; the next STATE_STOP_CHECK clears it.
		mDirectStopFlg = _flg;
	}

	/// <summary>
	/// Controllers divide this by 17 to get launch speed: the default 150 gives about 8.82 units
	/// per second.
	/// </summary>
	public float GetShootPower() {
		return SHOOT_POWER;
	}
	public float GetRotPower() {
		return ROT_POWER;
	}
}
