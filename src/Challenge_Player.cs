/*
 * Runs one eraser piece through a per-frame state machine inherited from StateBaseClass: appear,
 * standby, stop check, stop, drop and clear. Init must run first, because it caches the default
 * pose and the trail lengths and creates the after-image effect that later states use. The stage
 * manager supplies the rules: freeze constraints, stop thresholds and time limits, reset
 * behaviour, and failure on drops or contacts. The player manager supplies the current turn number
 * and the parent for shared effects. Trails are hidden by setting their time to 0 and shown again
 * by restoring the times saved in mTrailEffectTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Challenge_Player : StateBaseClass {
	private Vector3 mDefPos;
	private Quaternion mDefRot;
	private GameObject[] mCreateAnchor;
	private int mCreateNum;

	[SerializeField]
	private GameObject[] mEraserObject;
	private GameObject mCreateObject;
	private Vector3 mEraserCreatePos;
	private Quaternion mEraserCreateRot;
	//エフェクト用

	//衝突時の波用
	private ParticleSystem mCrashWaveEffectPref;
	private ParticleSystem mCrashWaveEffect;

	//消滅時に使うエフェクト
	private ParticleSystem mDeathEffectPref;
	[SerializeField][Header("消滅エフェクト色")]
	private Color mDeathEffectColor;
	private ParticleSystem mDeathEffect;

	/// <summary>
	/// Base stop threshold; GetStopSpeed scales it by the stage's multiplier.
	/// </summary>
	private float STOP_SPEED = 0.05f;
	//重心アンカー
	[Header("重心アンカー")]
	[SerializeField]
	private Transform centerOfMassAnchor;

	private bool mIsPlayDeathEffect;

	public ParticleSystem mApperEffect;

	private ParticleSystem mAfterEffect;

	public ParticleSystem mTurnEffect;

	public TrailRenderer[] mTrailEffect;
	private Color mTrailEffectColor;
	/// <summary>
	/// Original trail lengths saved in Init; copying them back shows the trails again after they
	/// were zeroed.
	/// </summary>
	private float[] mTrailEffectTime;


	//プレイヤーごとの管理番号
	private int mPlayerNo;
	/// <summary>
	/// Indexed by mPlayerNo outside single mode, so with four entries the player number must be 0
	/// to 3.
	/// </summary>
	private Color[] mPlayerColor = new Color[]{new Color(0,255,0),new Color(255,0,0),new Color(0,33,255),new Color(255,227,0)};

	//消しゴムごとの管理番号
	private int mEraserNo;

	//消しゴムをどこに持っていくかのフラグ
	private bool mEraserResetFlg;
	//消しゴムを持っていく座標
	private Vector3 mEraserResetPos;
	//消しゴムを持っていく角度
	private Quaternion mEraserResetRot;

	//止まって顔を出すまでの時間
	private float STOP_TIME_LIMIT = 6f;
	//stop中から時間を数える用の変数
	private float mStopTime;
	//落下処理時間
	private float mDropTime;
	//stop判定をしない場合に使用するフラグ
	private bool mDirectStopFlg;
	/// <summary>
	/// Seconds spent in stop check; once it passes the time limit, mDirectStopFlg forces a stop.
	/// </summary>
	private float mDirectStopTime;

	private float STANDBY_DERAY = 1f;

	private float DROP_INTERVAL = 2f;

	/// <summary>
	/// Chooses whether appearing ends in standby (true) or in ResetState (false).
	/// </summary>
	private bool mMigrationStandby = true;

	//出現時間
	private float APPER_TIME = 0.3f;

	/// <summary>
	/// Set by OnCollisionStay on any contact, Field included, and cleared by any OnCollisionExit.
	/// </summary>
	private bool mStandFlg;

	//色違いマテリアルデータ
	[Header("色違用データ")]
	[SerializeField]
	public ChangeColorData[] changeColorData;

	[System.Serializable]
	public struct ChangeColorData{
		public GameObject changeObject;
		public Material[] changeMat;
	};

	/// <summary>
	/// Set by any non-Field collision and cleared when a stop check starts; ResetPuck repositions
	/// the piece only when this or isEraserShot is set.
	/// </summary>
	private bool isContact;
	/// <summary>
	/// Set only when a stop check starts on this player's turn; ResetPuck clears it, so a
	/// left-behind copy is built at most once per shot.
	/// </summary>
	private bool isEraserShot;

	//初期設定
	public override void Init(){
		// The default pose is captured here, before any state runs.
		mDefPos = transform.position;
		mDefRot = transform.rotation;
		mEraserResetFlg = false;
		//エフェクトの設定
		if (mDeathEffect != null) {
			mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
		}
		//出現エフェクト
		mApperEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
		// CalcManager.mCalcVector3 is a shared scratch vector, so it is zeroed before only x is
		// set, giving Euler (270,0,0).
		CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
		CalcManager.mCalcVector3.x = 270;
		mApperEffect.transform.rotation = Quaternion.Euler(CalcManager.mCalcVector3);
		//残像
		mAfterEffect = GameObject.Instantiate((Resources.Load ("Challenge/Effect/AfterEffect") as GameObject).GetComponent<ParticleSystem>(),transform.position,Quaternion.identity) as ParticleSystem;
		mAfterEffect.transform.parent = transform;
		mAfterEffect.startColor = mDeathEffectColor;
		mDirectStopTime = 0;
		rigidbody.velocity = Vector3.zero;
		if (centerOfMassAnchor != null) {
			rigidbody.centerOfMass = centerOfMassAnchor.localPosition;
		}
		// The trail array must match mTrailEffect, since every later loop indexes both arrays with
		// the same i.
		mTrailEffectTime = new float[mTrailEffect.Length];
		mDirectStopFlg = false;
		for(int i = 0;i < mTrailEffect.Length;i++){
			mTrailEffectTime[i] = mTrailEffect[i].time;
		}
	}

	/// <summary>
	/// _waitTime goes into the base class's mIntervalTime. Outside single mode, the turn, death and
	/// after-image effects take the player colour, and materials are swapped per player only when
	/// the manager reports that the same eraser is shared.
	/// </summary>
	public void STATE_APPER(bool _standby = true,float _waitTime = 0){
		mMigrationStandby = _standby;
		SetState(StateApperInit,StateApper,false);
		mIntervalTime = _waitTime;

		if(!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)){
			mTurnEffect.startColor = mPlayerColor[mPlayerNo];
			mDeathEffectColor = mPlayerColor[mPlayerNo];
			mAfterEffect.startColor = mDeathEffectColor;
			if(SingletonCustom<Challenge_PlayerManager>.Instance.CheckUseSameEraser(mPlayerNo)){
				for(int i = 0;i < changeColorData.Length;i++){
					changeColorData[i].changeObject.renderer.material = changeColorData[i].changeMat[mPlayerNo];
				}
			}
		}
		//トレイルの設定
		for (int i = 0; i < mTrailEffect.Length; i++) {
			mTrailEffect [i].time = 0;
		}
	}

	//出現開始
	private void StateApperInit(){
		// Each term is either a freeze flag or the current constraints, so OR-ing them keeps the
		// existing constraints and adds the enabled flags. For example, with only IsFreezePY true
		// the result is the old constraints plus FreezePositionY; constraints are never cleared
		// here.
		rigidbody.constraints = 
			(SingletonCustom<Challenge_StageManager>.Instance.IsFreezePX()?RigidbodyConstraints.FreezePositionX : rigidbody.constraints)| 
				(SingletonCustom<Challenge_StageManager>.Instance.IsFreezePY()?RigidbodyConstraints.FreezePositionY : rigidbody.constraints)| 
				(SingletonCustom<Challenge_StageManager>.Instance.IsFreezePZ()?RigidbodyConstraints.FreezePositionZ : rigidbody.constraints)| 
				(SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRX()?RigidbodyConstraints.FreezeRotationX : rigidbody.constraints)| 
				(SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRY()?RigidbodyConstraints.FreezeRotationY : rigidbody.constraints)| 
				(SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRZ()?RigidbodyConstraints.FreezeRotationZ : rigidbody.constraints);
		//SEの再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_APPER, false, 0f, 1f, 1f);
	}
	//出現中
	private void StateApper(){
		// After more than 0.3 s of appearing, the piece is placed by ResetPuck and then moves to
		// standby or resets.
		if(mStateTime > APPER_TIME){
			//パックを初期位置に移動
			ResetPuck();
			if(mMigrationStandby){
				SetState(StateStandbyInit,StateStandby,false);
			}else{
				ResetState();
			}
		}
	}
	//出現しているかどうか
	public bool IsApper(){
		return IsState (StateApper);
	}

	public void STATE_STANDBY(float _waitTime = 0){
		SetState (StateStandbyInit, StateStandby,false);
		mIntervalTime = _waitTime;
	}

	//攻撃待機開始
	private void StateStandbyInit(){
		// Standby records the pose that ResetPuck can return to.
		mEraserResetPos = transform.position;
		mEraserResetRot = transform.rotation;
	}
	//攻撃待機中
	private void StateStandby(){
		// Restarts the turn effect each frame it has stopped, the same way PlayTurnEffect does.
		if (!mTurnEffect.isPlaying) {
			mTurnEffect.gameObject.SetActive(true);
			mTurnEffect.Play ();
		}
	}

	//攻撃待機中かどうか
	public bool IsStandby(){
		return IsState (StateStandby);
	}

	public void STATE_STOP_CHECK(){
		// Starts a shot: the forced-stop timer and the contact flag are cleared. Only the turn
		// player marks the shot and restores its trails. The pose before the shot is saved for
		// IsResetPosBeforeDrop, and the death-effect latch is cleared.
		mDirectStopTime = 0;
		mDirectStopFlg = false;
		SetState (StateStopCheck,true);
		isContact = false;
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == mPlayerNo){
			isEraserShot = true;
			for (int i = 0; i < mTrailEffect.Length; i++) {
				mTrailEffect [i].time = mTrailEffectTime [i];
			}
		}
		mEraserResetPos = transform.position;
		mEraserResetRot = transform.rotation;
		mIsPlayDeathEffect = false;
	}
	//停止確認開始
	private void StateStopCheck(){
		// The time limit is the stage's value when it is positive, otherwise STOP_TIME_LIMIT; with
		// a stage limit of 0 the stop is forced after 6 s.
		mDirectStopTime += Time.deltaTime;
		if(SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit() > 0){
			if(mDirectStopTime >= SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit()){
				mDirectStopFlg = true;
			}
		}else{
			if(mDirectStopTime >= STOP_TIME_LIMIT){
				mDirectStopFlg = true;
			}
		}
		//プレイヤーの速度が一定以下になったら停止状態にする
		if((CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.velocity) <= GetStopSpeed () && CalcManager.Length(CalcManager.mVector3Zero,gameObject.rigidbody.angularVelocity) <= GetStopSpeed()) || mDirectStopFlg){
			mAfterEffect.Stop();
			if(!IsDrop()){
				mStopTime = 0;
				SetState (StateStopInit, StateStop,false);
			}
		}else{
			if (!mAfterEffect.isPlaying) {
				mAfterEffect.Play ();
				mAfterEffect.loop = true;
			}
			// Emission follows speed, for example speed 3 gives 6 particles per second.
			mAfterEffect.emissionRate = CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.velocity) * 2;

		}
	}

	public float GetStopSpeed(){
		// For example, a multiplier of 2 gives 0.05 × 2 = 0.1.
		return STOP_SPEED * SingletonCustom<Challenge_StageManager>.Instance.GetPlayerStopSpeedMag ();
	}

	//停止確認中かどうか
	public bool IsStopCheck(){
		return IsState (StateStopCheck);
	}

	//停止処理開始
	private void StateStopInit(){
		// On entering stop, trails are hidden and the stop pose becomes the reset pose.
		mStopTime = 0;
		//トレイルの非表示
		for (int i = 0; i < mTrailEffect.Length; i++) {
			mTrailEffect [i].time = 0;
		}
		mEraserResetPos = transform.position;
		mEraserResetRot = transform.rotation;
	}
	//停止処理中
	private void StateStop(){
		mStopTime += Time.deltaTime;

		// Unless the stage forbids it, the piece goes back to stop check when either speed rises
		// above the threshold again, but not while a stop is forced; only the turn player gets its
		// trails back.
		if(!SingletonCustom<Challenge_StageManager>.Instance.IsNotAgainStopCheck()){
			//プレイヤーの速度が一定以上になったら停止確認に戻す
			if((CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.velocity) > GetStopSpeed () || CalcManager.Length(CalcManager.mVector3Zero,gameObject.rigidbody.angularVelocity) > GetStopSpeed()) && !mDirectStopFlg){
				mStopTime = 0;
				//トレイルの表示
				if(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == mPlayerNo){
					for(int i = 0;i < mTrailEffect.Length;i++){
						mTrailEffect[i].time = mTrailEffectTime[i];
					}
				}
				SetState (StateStopCheck,true);
			}
		}
	}

	//停止しているかどうか
	public bool IsStop(){
		return IsState (StateStop);
	}

	//停止処理後一定時間経過した
	public bool IsStopAfter(){
		// 0.05 s in stop; IsStopDecision below needs 0.5 s.
		return IsState (StateStop) && mStopTime >= 0.05f;
	}

	//停止してから一定時間経過しているかどうか
	public bool IsStopDecision(){
		return IsState (StateStop) && mStopTime >= 0.5f;
	}

	//停止時間を返す関数
	public float GetStopTime(){
		return mStopTime;
	}

	//消滅処理開始
	private void StateDeathInit(){
	}
	//消滅処理中
	private void StateDeath(){
	}
	//落下処理開始
	private void StateDropInit(){
		// Entering drop counts as a failure only when the stage treats drops as failures.
		if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG()){
			Debug.Log("プレイヤーが落ちた");
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
		}
	}
	//落下処理中
	private void StateDrop(){
		// IsDropDecision becomes true once this reaches 0.5 s.
		mDropTime += Time.deltaTime;
	}

	//落下処理が終了しているかどうか
	public bool IsDropDecision(){
		return IsState (StateDrop) && mDropTime >= 0.5f;
	}

	public bool IsDrop(){
		return IsState (StateDrop);
	}

	public void STATE_DROP(){
		// Unlike Death, this path also sets the base-class interval to DROP_INTERVAL.
		mIntervalTime = DROP_INTERVAL;
		mDropTime = 0;
		SetState (StateDropInit,StateDrop,false);
	}

	//クリア処理開始
	private void StateClearInit(){
	}
	//クリア処理中
	private void StateClear(){
	}

	public bool IsClear(){
		return IsState (StateClear);
	}

	public void STATE_CLEAR(){
		SetState (StateClearInit,StateClear,false);
	}


	//パックの位置を初期位置に戻す処理
	private void ResetPuck(){
		// The first call only sets mEraserResetFlg and plays the appear effect after 0.02 s,
		// leaving the pose as it is. Later calls clear the forced stop and move the piece only if
		// it was shot or touched something.
		for (int i = 0; i < mTrailEffect.Length; i++) {
			mTrailEffect [i].time = 0;
		}
		if(mEraserResetFlg){
			mDirectStopFlg = false;
			mDirectStopTime = 0;
			if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayFlg()){
				// The pre-reset pose is where a left-behind copy is built; it is recorded only in
				// stay mode, the same condition the copy is built under.
				mEraserCreatePos = transform.position;
				mEraserCreateRot = transform.rotation;
			}
			if(isEraserShot || isContact){
				if(SingletonCustom<Challenge_StageManager>.Instance.IsResetPosBeforeDrop()){
					// Returns to the pre-shot pose lifted 0.5 units up.
					transform.position = mEraserResetPos + (Vector3.up * 0.5f);
					transform.rotation = mEraserResetRot;
				}else{
					if(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE)){
						// Cycles through the anchors; with 3 anchors and mCreateNum 2 the next is
						// (2+1)%3 = 0.
						mCreateNum = (mCreateNum + 1)% mCreateAnchor.Length;
						transform.position = mCreateAnchor[mCreateNum].transform.position;
						transform.rotation = mCreateAnchor[mCreateNum].transform.rotation;
					}else{
						transform.position = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerAnchor(mPlayerNo).transform.position;
						transform.rotation = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerAnchor(mPlayerNo).transform.rotation;
					}
				}
				// PlayApperEffect reads the position after its wait, so the effect appears at the
				// new pose.
				StartCoroutine(PlayApperEffect(0.35f));
			}
			//移動後すぐに止まるように消しゴムの速度を0に設定
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			if(isEraserShot && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayFlg()){
				// Builds a copy at the recorded pose: an empty parent with this piece's name, tag
				// and parent, holding clones of each mEraserObject. In this branch it also gets a
				// Rigidbody with matching mass and angular drag. Each clone's local scale is taken
				// from its source's world scale, and mesh colliders are made convex because Unity
				// needs convex mesh colliders under a non-kinematic Rigidbody.
				if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayAddRigidbody()){
					GameObject emptyObj = new GameObject();
					emptyObj.transform.position = mEraserCreatePos;
					emptyObj.transform.rotation = mEraserCreateRot;
					emptyObj.transform.parent = this.transform.parent;
					emptyObj.name = gameObject.name;
					emptyObj.tag = gameObject.tag;
					emptyObj.AddComponent<Rigidbody>();
					emptyObj.rigidbody.mass = rigidbody.mass;
					emptyObj.rigidbody.angularDrag = rigidbody.angularDrag;
					for(int i = 0;i < mEraserObject.Length;i++){
						mCreateObject = (GameObject)GameObject.Instantiate(mEraserObject[i],mEraserCreatePos,mEraserCreateRot);
						mCreateObject.transform.parent = emptyObj.transform;
						mCreateObject.transform.localPosition = mEraserObject[i].transform.localPosition;
						mCreateObject.transform.localRotation = mEraserObject[i].transform.localRotation;
						mCreateObject.transform.localScale = mEraserObject[i].transform.lossyScale;
						if(mCreateObject.GetComponent<MeshCollider>()){
							mCreateObject.GetComponent<MeshCollider>().convex = true;
						}
					}
				}else{
					// The same copy, without a Rigidbody.
					GameObject emptyObj = new GameObject();
					emptyObj.transform.position = mEraserCreatePos;
					emptyObj.transform.rotation = mEraserCreateRot;
					emptyObj.transform.parent = this.transform.parent;
					emptyObj.name = gameObject.name;
					emptyObj.tag = gameObject.tag;
					for(int i = 0;i < mEraserObject.Length;i++){
						mCreateObject = (GameObject)GameObject.Instantiate(mEraserObject[i],mEraserCreatePos,mEraserCreateRot);
						mCreateObject.transform.parent = emptyObj.transform;
						mCreateObject.transform.localPosition = mEraserObject[i].transform.localPosition;
						mCreateObject.transform.localRotation = mEraserObject[i].transform.localRotation;
						mCreateObject.transform.localScale = mEraserObject[i].transform.lossyScale;
						if(mCreateObject.GetComponent<MeshCollider>()){
							mCreateObject.GetComponent<MeshCollider>().convex = true;
						}
					}
				}
			}
			isEraserShot = false;
		}else{
			mEraserResetFlg = true;
			StartCoroutine(PlayApperEffect(0.02f));
		}
	}

	public IEnumerator PlayApperEffect(float _waitTime = 0){
		yield return new WaitForSeconds(_waitTime);
		mApperEffect.transform.position = transform.position;
		mApperEffect.Play ();
	}


	private void OnTriggerEnter(Collider col){
		// Field contacts are ignored. Crossing GoalCheck in stop check, stop or standby kills the
		// piece; while dropping it only plays the death effect, which its latch limits to once.
		if(col.gameObject.tag == "Field"){
			return;
		}
		//パックがゴール判定をまたいでいたら消滅
		if (col.gameObject.tag == "GoalCheck") {
			if (IsStopCheck() || IsStop() || IsStandby()) {
				Death ();
			}else if(IsDrop()){
				PlayDeathEffect();
			}
		}

	}
	private void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Field"){
			return;
		}
		// A non-Field contact can fail the stage and marks isContact. The wave effect is created
		// once from a cached prefab and plays at the first contact point with the hit sound, but
		// only if it is not already playing.
		if(SingletonCustom<Challenge_StageManager>.Instance.IsPlayerContacnNG()){
			Debug.Log("オブジェクト接触");
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
		}
		isContact = true;
		if(mCrashWaveEffect == null){
			if(mCrashWaveEffectPref == null){
				mCrashWaveEffectPref = (Resources.Load("Challenge/Effect/CrashWaveEffect") as GameObject).GetComponent<ParticleSystem>();
			}
			mCrashWaveEffect = GameObject.Instantiate(mCrashWaveEffectPref) as ParticleSystem;
			mCrashWaveEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
		}
		if(!mCrashWaveEffect.isPlaying){
			mCrashWaveEffect.transform.position = col.contacts[0].point;
			mCrashWaveEffect.Play();
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_HIT, false, 0f, 1f, 1f);
		}

	}

	void OnCollisionStay(Collision col){
		// Fires for any contact, Field included.
		mStandFlg = true;
	}

	void OnCollisionExit(Collision col){
		// Any exit clears the flag, even when other contacts remain, until the next stay callback
		// sets it again.
		mStandFlg = false;
		if(col.gameObject.tag == "Field"){
			return;
		}
	}

	//消滅処理
	public void Death(){
		// Enters drop unless the stage resets positions and the piece is already clear. This path
		// leaves mIntervalTime unchanged.
		mAfterEffect.Stop ();
		mDropTime = 0;
		PlayDeathEffect();
		if(!SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() || !IsClear()){
			SetState (StateDropInit,StateDrop,false);
		}
	}

	//消滅時のエフェクト発生処理
	private void PlayDeathEffect(){
		// Created once, and it takes mDeathEffectColor only at creation. mIsPlayDeathEffect limits
		// it to one play until the next STATE_STOP_CHECK clears the latch.
		if(mDeathEffect == null){
			if(mDeathEffectPref == null){
				mDeathEffectPref = (Resources.Load("Challenge/Effect/DeathEffect") as GameObject).GetComponent<ParticleSystem>();
			}
			mDeathEffect = GameObject.Instantiate(mDeathEffectPref) as ParticleSystem;
			mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
			mDeathEffect.startColor = mDeathEffectColor;
		}
		if (!mIsPlayDeathEffect && !mDeathEffect.isPlaying) {
			mIsPlayDeathEffect = true;
			mDeathEffect.transform.position = transform.position;
			mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
			mDeathEffect.Play();
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH, false, 0f, 1f, 1f);

		}
	}

	public StateMethod GetStateMethod(){
		return GetState();
	}

	//プレイヤー番号を登録
	public void SetPlayerNo(int _no){
		mPlayerNo = _no;
	}

	//プレイヤー番号を取得
	public int GetPlayerNo(){
		return mPlayerNo;
	}
	
	//参照エフェクト削除関数
	public void DestroyEffect(){
		// These effects are parented to the player manager rather than to this piece, so they are
		// destroyed here; mAfterEffect is a child of the piece.
		if(mCrashWaveEffect != null){
			DestroyObject(mCrashWaveEffect.gameObject);
		}
		if(mDeathEffect != null){
			DestroyObject (mDeathEffect.gameObject);
		}
		DestroyObject (mApperEffect.gameObject);
	}

	//プレイヤー作成アンカーのリスト渡し
	public void SetCreateAnchor(GameObject[] _createAnchor){
		mCreateAnchor = _createAnchor;
	}

	//オブジェクトが自身に関するのかどうか
	public bool CheckObjParts(GameObject _obj){
		// Matches this object or one of the mEraserObject entries, not the clones ResetPuck
		// creates.
		if(gameObject == _obj){
			return true;
		}
		for(int i = 0;i < mEraserObject.Length;i++){
			if(mEraserObject[i] == _obj){
				return true;
			}
		}
		return false;
	}

	//一瞬で止まるかどうかのセット
	public void SetDirectStopFlg(bool _flg){
		// True forces a stop in stop check and blocks the return to stop check from stop;
		// STATE_STOP_CHECK and ResetPuck clear it.
		mDirectStopFlg = _flg;
	}

	//状態維持時間を返す関数
	public float GetStateTime(){
		return mStateTime;
	}

	//接地判定を返す
	public bool IsStand(){
		return mStandFlg;
	}

	public void PlayTurnEffect(){
		if (!mTurnEffect.isPlaying) {
			mTurnEffect.gameObject.SetActive(true);
			mTurnEffect.Play ();
		}
	}

	//自身の消しゴム番号
	public int GetEraserNo(){
		return mEraserNo;
	}
	//自身の消しゴム番号セット
	public void SetEraserNo(int _no){
		mEraserNo = _no;
	}
}
