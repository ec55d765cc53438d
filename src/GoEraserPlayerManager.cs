/*
 * Drives a single flicked eraser through one run: it turns a touch drag into an aiming arrow, and
 * on release into a launch velocity and yaw spin on the eraser's rigidbody. A later tap can add
 * one mid-flight jump per flick, and the turn returns to standby when the eraser stops or a timer
 * runs out. Update is the hub: it does nothing while paused or until SetGameStartFlg(true), keeps
 * the clear animation running after the goal, and otherwise moves the camera and floor, updates
 * the distance, and handles aim, launch, jump, turn change and goal in that order.
 * STATE_ERASER_APPER runs the opening sequence through timed Invoke and iTween callbacks that end
 * by freezing the eraser in place. The positions and rotations saved at each launch are what
 * STATE_CONTINUE_ERASER_APPEAR restores, and CalcManager.mCalcVector3 is shared scratch that each
 * step overwrites before use.
 */
using UnityEngine;
using System.Collections;

public class GoEraserPlayerManager : SingletonCustom<GoEraserPlayerManager> {

	/// <summary>
	/// Caps how far a drag can stretch the arrow: ERASER_SPEED × 1.8 = 270 drag units, beyond which
	/// the arrow stops growing.
	/// </summary>
	private const float ARROW_SCALE = 1.8f;

	private EraserKunScript eraserObj;

    public tk2dSpriteController eraserArrow;
    /// <summary>
    /// Rebuilt every standby frame in PuckArrowSetting from arrowDefScaleBuf and the camera field
    /// of view; only its y is used as the arrow's base length.
    /// </summary>
    private Vector2 arrowDefScale;
    private Vector2 arrowDefScaleBuf;

    private RaycastHit mGuideLineHitObj;
    private Vector3 mGuideLineStartPos;
    private Vector3 mHitObjNormalVector;

    private Color mGuideLineColor;
    private float mGuideLineColorTime;

    private Vector3 mEraserScreenPos;
    private Vector3 mGuideHitScreenPos;

    private int mEndEraserNum;

    private bool isTouch;

    /// <summary>
    /// Counts down from TURN_TIME_LIMIT after each launch; at zero or below it can force the turn
    /// back to standby, subject to the midst-drop check in Update.
    /// </summary>
    private float mTurnTime;
    private const float TURN_TIME_LIMIT = 2.5f;
    private bool isMove;
    //動いている途中かどうかを判定する

    private bool isDrop;
    //落下中かどうか

    private Vector3 mFirstTouchPos;
    /// <summary>
    /// mFirstTouchPos is taken only on the touch-down frame and mNowTouchPos every standby frame;
    /// GetEraserRot compares them to decide the launch spin.
    /// </summary>
    private Vector3 mNowTouchPos;

    private bool mAllEraserStopFlg;
    private bool mAllEraserDropFlg;

    private bool mGameStartFlg;
    private bool mGameClearFlg;
    private bool mGameOverFlg;
    /// <summary>
    /// Once true, Update skips all play logic but still runs the clear animation when the goal was
    /// reached.
    /// </summary>
    private bool mGameEndFlg;

    //【EraserNo】
    private int mLoopI;

    [Header("ステージカメラ")]
    [SerializeField]
    private Camera stageCamera;

    [SerializeField]
    [Header("ステージマネージャー")]
    private GoEraserStageManager stageManager;

    //クリア時のカメラ移動位置
    private Vector3 clearCameraPos;

    //リスタートフラグ
    private bool mRestartBattleFlg;
    //中段で落ちてからターン終了するまでの時間
    private float mMidstDropTime;

    [Header("現在距離テキスト")]
    [SerializeField]
    private TextMesh nowDistanceText;

    /// <summary>
    /// Set when the goal is detected or through SetGoalFlg; Update copies it into mGameClearFlg
    /// every frame after the start.
    /// </summary>
    private bool mGoalFlg;

    //【定数まとめ】
    /// <summary>
    /// 何かに激突した時に消しゴムが速度を増やす速度の基準
    /// </summary>
    private float ERASER_OFFSET_SPEED = 0.00045f;
    /// <summary>
    /// 単体でスライドが発動する速度
    /// </summary>
    private float ERASER_SPEED = 150f;
    /// <summary>
    /// 最大で何度以内しかスライドが発動しないか
    /// </summary>
    private float ERASER_ROT = 20f;
    /// <summary>
    /// 大ジャンプした時の基準となる力
    /// </summary>
    private float ERASER_JUMP_POWER = 0.135f;
    /// <summary>
    /// ステージ1個で許可するジャンプ回数
    /// </summary>
    private int ERASER_JUMP_NUM_MAX = 1;
    /// <summary>
    /// ジャンプした時の回転度合
    /// </summary>
    private float ERASER_JUMP_ROT = 0.72f;
    /// <summary>
    /// ジャンプした時の消しゴムの力の最低値
    /// </summary>
    private float ERASER_MIN_JUMP_POWER = 0.7f;
    /// <summary>
    /// この速度以下ならジャンプしない
    /// </summary>
    private float ERASER_NO_JUMP_SPEED = 1f;
    /// <summary>
    /// 最高速度（仮）
    /// </summary>
    private float TARGET_SPEED_MAX = 9.5f;
    /// <summary>
    /// 最低速度（仮）
    /// </summary>
    private float TARGET_SPEED_MIN = 6.5f;
    /// <summary>
    /// ターゲット角度の倒れ具合（MAXは半分くらい）
    /// </summary>
    private float TARGET_DIR_TILT = Mathf.PI * 0.1f;
    /// <summary>
    /// この値以下で指を離したらキャンセル
    /// </summary>
    private float CANCEL_POWER = 0.3f;

    /// <summary>
    /// ガイドラインの跳ね返り後の線の長さ
    /// </summary>
    private float GUIDE_LINE_REFRACTION_LENGTH = 1.5f;
    /// <summary>
    /// ガイドラインのチェック基準長さ
    /// </summary>
    private float GUIDE_LINE_CHECK_LENGTH = 6f;
    /// <summary>
    /// 中段で落ちてからターンが終了するまでの時間
    /// </summary>
    private float MIDST_DROP_TIME_LIMIT = 10f;

    //持っている情報=================
    //前のターンの消しゴム君の情報
    private Vector3 lastEraserPos = Vector3.zero;
    //前の前のターンの消しゴム君の情報
    private Vector3 secondLastEraserPos = Vector3.zero;

    //前のターンの消しゴム君の角度
    private Quaternion lastEraserRot = Quaternion.identity;
    //前の前のターンの消しゴム君の角度
    private Quaternion secondLastEraserRot = Quaternion.identity;

    /// <summary>
    /// Reset to zero every standby frame; with ERASER_JUMP_NUM_MAX at 1 this allows one jump per
    /// flick.
    /// </summary>
    private int jumpCount;

    [SerializeField]
    private Scene_GoEraser sceneGoEraser;

    /// <summary>
    /// Captured when the opening sequence starts; all distance figures measure from its z.
    /// </summary>
    private Vector3 eraserDefPos;

    /// <summary>
    /// Forward travel in tenths of a world unit, truncated toward zero: moving 3.47 along z stores
    /// 34.
    /// </summary>
    private int movementDistance;

    /// <summary>
    /// Camera height taken in Start; the chase camera and the intro pull-back both return to it.
    /// </summary>
    private float defCameraPosY;

    private float clearAnimTimeCount;
    /// <summary>
    /// Seconds between clear-animation hops; rerolled to 0.9–1.2 after each hop.
    /// </summary>
    private float clearAnimTimeInterval = 0.9f;

    [Header("クリア紙吹雪エフェクト")]
    [SerializeField]
    private ParticleSystem clearConfettiEffect;

    [SerializeField]
    [Header("クリア花火エフェクト")]
    private FireWorksManager clearFireWorksEffect;
    /// <summary>
    /// Created at the goal and hidden by Update once the result screen shows.
    /// </summary>
    private FireWorksManager clearFireWorksObj;

    //リザルトへの遷移フラグ
    private bool isTransitionResult;
    //========================

    //ジャンプしたかどうか
    private bool isJump;

    #region Unity Callbacks
    /// <summary>
    /// Also called from STATE_CONTINUE_ERASER_APPEAR, so it doubles as a reset; because it clears
    /// mGameStartFlg, Update does nothing until SetGameStartFlg(true) is called again.
    /// </summary>
    private void Start ()
	{

        mGameStartFlg = false;
        isDrop = false;
        isMove = false;
        isTouch = false;

        mEndEraserNum = 0;

        mGameOverFlg = false;
        mGameClearFlg = false;
        arrowDefScaleBuf = new Vector2(0.8f, 0.001f);

        defCameraPosY = stageCamera.transform.position.y;

        // Starts the start bubble flat so PlayStartWordBobble can grow it in y.
        startWordBobble.transform.SetLocalScaleY(0f);
    }
    //==================================================================================================================
    private void Update ()
	{
        //ポーズ中なら実行しない
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
            return;
        }

        if (!mGameStartFlg)
        {
            //登場演出中はここで終了
            return;
        }


        // Runs before the mGameEndFlg check, so the clear state and clear animation keep updating
        // after the run has ended.
        mGameClearFlg = mGoalFlg;

	    if(mGoalFlg)
        {
            PlayClearAnimation();

            // IsShowResult is checked every frame; clearFireWorksObj exists here because mGoalFlg
            // is normally set together with its creation at the goal.
            if(sceneGoEraser.IsShowResult())
            {
                clearFireWorksObj.gameObject.SetActive(false);
            }
        }

        if (mGameEndFlg)
        {
            return;
        }
		
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
        // Threshold is ERASER_SPEED × CANCEL_POWER = 45 drag units, the same test the release
        // uses, so a visible arrow means letting go will launch.
        eraserArrow.gameObject.SetActive(isTouch && SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * CANCEL_POWER);

        // Camera and floor follow the eraser each frame, and the stage manager is asked to build
        // ahead of its position.
        ChaseStageCamera(eraserObj.transform.position);
        stageManager.CreateNextStage(eraserObj.transform.position);
        //=============================================================

        //整数版距離
        CalcManager.mCalcInt = (int)((eraserObj.transform.position.z - eraserDefPos.z) * 10f);
        movementDistance = CalcManager.mCalcInt;
        // Shows the distance left; SetNowDistance uses the absolute value, so with 100 to go and
        // 120 moved it shows 20cm.
        SetNowDistance(stageManager.STAGE_DISTANCE_NUM - CalcManager.mCalcInt);

        SingletonCustom<GoEraserFloorManager>.Instance.MoveFloor(eraserObj.transform.position);

        // Cleared every frame and set only on the launch frame, so IsSaveObj reports true from a
        // launch until the next Update.
        SaveObj(false);

        // Aiming only happens while the eraser waits in standby; leaving standby is what starts
        // the turn timers below.
        if (eraserObj.IsStandby())
        {
            TouchEraser();

            jumpCount = 0;
        }
        
        //=======================================================================================================

        //--------------------------スライド周りの処理と判定---------------------------
        if (isTouch)
        {
            // Release frame: drags of 45 or less just end the touch and keep the same turn.
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
            {

                isTouch = false;

                //小さすぎるスライドだったらそのままのターンで進める
                if (SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * CANCEL_POWER)
                {

                    isMove = true;

                    //カウントを開始する
                    sceneGoEraser.StartStopWatch();

                    // Lifts the position freeze set when the intro camera finished, so the
                    // velocity below can move the eraser.
                    eraserObj.rigidbody.constraints = RigidbodyConstraints.None;

                    CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir();

                    // Speed factor grows with the square of the drag length, capped at
                    // ERASER_SPEED: a drag of 100 gives 10000 × 0.00045 = 4.5, and any drag of 150
                    // or more gives 10.125.
                    CalcManager.mCalcVector3 *= Mathf.Pow(SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED ? ERASER_SPEED : SingletonCustom<TouchManager>.Instance.MoveLength(), 2);

                    // The negative sign sends the eraser opposite the drag direction, slingshot
                    // style.
                    CalcManager.mCalcVector3 *= -ERASER_OFFSET_SPEED;

                    // The drag's screen x/y is mapped onto the ground plane as x/z, with no
                    // vertical launch component.
                    CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
                    CalcManager.mCalcVector3.y = 0f;

                    eraserObj.rigidbody.velocity = CalcManager.mCalcVector3;


                    // Spin is the GetEraserRot value × −ERASER_ROT, then clamped so the yaw rate
                    // stays within ±20 whatever that value is.
                    CalcManager.mCalcVector3.y = GetEraserRot() * -1f * ERASER_ROT;

                    if (CalcManager.mCalcVector3.y > ERASER_ROT)
                    {
                        CalcManager.mCalcVector3.y = ERASER_ROT;

                    }
                    else if (CalcManager.mCalcVector3.y < -ERASER_ROT)
                    {

                        CalcManager.mCalcVector3.y = -ERASER_ROT;
                    }
                    // Only yaw spin is applied; x and z angular velocity are zeroed.
                    CalcManager.mCalcVector3.x = 0;
                    CalcManager.mCalcVector3.z = 0;

                    eraserObj.rigidbody.angularVelocity = CalcManager.mCalcVector3;

                    eraserObj.STATE_STOP_CHECK();

                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);

                    //--------------------------------------------------------

                    mTurnTime = TURN_TIME_LIMIT;

                    //ターンの情報を保存する---------------------------------------------------
                    //まだ一回しか動いてないんだったら、同じ物を2回設定する
                    if (secondLastEraserPos == Vector3.zero)
                    {
                        secondLastEraserPos = eraserObj.transform.position;
                        lastEraserPos = eraserObj.transform.position;
                    }
                    else
                    {
                        secondLastEraserPos = lastEraserPos;
                        lastEraserPos = eraserObj.transform.position;
                    }
                    // Same shift for rotation, with identity standing for no earlier launch.
                    if (secondLastEraserRot == Quaternion.identity)
                    {
                        secondLastEraserRot = eraserObj.transform.rotation;
                        lastEraserRot = eraserObj.transform.rotation;
                    }
                    else
                    {
                        secondLastEraserRot = lastEraserRot;
                        lastEraserRot = eraserObj.transform.rotation;
                    }


                    //-------------------------------------------------------------

                    SaveObj(true);
                }
            }

            // Arrow length = base + min(drag, 270) / 150 × 1.8 / 1.5; a full 270 drag adds 1.8 ×
            // 1.8 / 1.5 = 2.16.
            eraserArrow.ScaleY = arrowDefScale.y + (SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * ARROW_SCALE ? ERASER_SPEED * ARROW_SCALE : SingletonCustom<TouchManager>.Instance.MoveLength()) / ERASER_SPEED * ARROW_SCALE / 1.5f;
            // Runs every frame a touch is held, including the release frame.
            ShowGuideLine();
        }

        if (SingletonCustom<TouchManager>.Instance.CheckTouchDown())
        {
            Vector3 trTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN);
            // A jump needs the tap below screen y 1200, the eraser in its stop-check state after
            // launch, speed above ERASER_NO_JUMP_SPEED and a jump left for this flick.
            if (trTouchPos.y < 1200f && eraserObj.IsStopCheck() && (CalcManager.Length(Vector3.zero, eraserObj.rigidbody.velocity) > ERASER_NO_JUMP_SPEED && jumpCount < ERASER_JUMP_NUM_MAX))
            {

                Vector3 vel = eraserObj.rigidbody.velocity;

                // Impulse scales with current speed and has a floor: speed 4 gives 0.54, raised to
                // 0.7; speed 8 gives 1.08.
                float jumpPower = vel.magnitude * ERASER_JUMP_POWER;

                if (jumpPower < ERASER_MIN_JUMP_POWER)
                {

                    jumpPower = ERASER_MIN_JUMP_POWER;
                }

                eraserObj.rigidbody.AddForce(0, jumpPower, 0, ForceMode.Impulse);

                Vector3 angleVel = eraserObj.rigidbody.angularVelocity;

                // A forward tumble is added only when yaw spin is under 1 rad/s. The heading angle
                // Atan2(x, z) is passed to CalcManager.PosRotation2D with an x-axis torque of
                // speed × ERASER_JUMP_ROT.
                if (Mathf.Abs(angleVel.y) < 1f)
                {
                    CalcManager.mCalcVector3.y = Mathf.Atan2(eraserObj.rigidbody.velocity.x, eraserObj.rigidbody.velocity.z);

                    eraserObj.rigidbody.AddTorque(CalcManager.PosRotation2D(new Vector3(eraserObj.rigidbody.velocity.magnitude * ERASER_JUMP_ROT, 0, 0), Vector3.zero, CalcManager.mCalcVector3.y * Mathf.Rad2Deg, CalcManager.AXIS.Y));
                }
                jumpCount++;

                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);

                eraserObj.PlayJumpEffect(true);

                // Stays true until someone calls SetJumpFlg(false); this class never clears it.
                isJump = true;
            }
        }

        // A stopped eraser goes straight back to standby; a full drop ends the run instead.
        if (eraserObj.IsStop())
        {

            ChangeNextTurn();

        } 

        else if (eraserObj.IsDrop())
        {
            //失格
            mGameEndFlg = true;
        }

        if(!eraserObj.IsStandby())
        {
            // Both timers run for the whole flick, not only while the eraser is dropping, and
            // mMidstDropTime is reset only when this timeout path fires or ChangeTurn runs.
            mMidstDropTime += Time.deltaTime;
            mTurnTime -= Time.deltaTime;

            // Normally the turn times out after TURN_TIME_LIMIT. While the eraser is in a midst
            // drop but not fully dropped, it also has to wait until mMidstDropTime reaches 10
            // seconds.
            if (CheckAllNotMidst() || mMidstDropTime >= MIDST_DROP_TIME_LIMIT)
            {
                if (mTurnTime <= 0)
                {
                    mMidstDropTime = 0f;
                    ChangeNextTurn();
                }
            }
        }

        // Goal: ends the run, freezes the eraser in standby, moves the camera and spawns the
        // celebration effects.
        if (eraserObj.IsStageGoal())
        {

            mGameEndFlg = true;
            mGoalFlg = true;

            eraserObj.STATE_STANDBY();

            eraserObj.SetActiveAfterEffect(false);

            MoveClearCamera();

            ParticleSystem confettiEffObj = (ParticleSystem)Instantiate(clearConfettiEffect, stageManager.GetGoalStage().transform.position, Quaternion.identity);
            // Effects are parented to the goal stage so they stay with it.
            confettiEffObj.transform.parent = stageManager.GetGoalStage().transform;
            confettiEffObj.Play();

            clearFireWorksObj = (FireWorksManager)Instantiate(clearFireWorksEffect, stageManager.GetGoalStage().transform.position + clearFireWorksEffect.transform.position, Quaternion.identity);
            clearFireWorksObj.transform.parent = stageManager.GetGoalStage().transform;

            eraserObj.ChangeAnimation(eraserObj.ANIM_PARAM_SIT,1f);

            screenManager.gameObject.SetActive(false);
        }
    }
    #endregion

    //全員がMidstDropだったらtrue
    private bool CheckAllNotMidst()
    {
            // Returns false only when the eraser is in a midst drop and has not fully dropped;
            // every other state returns true.
            if (eraserObj.IsMidstDrop() && !eraserObj.IsDrop())
            {
                return false;
            }
        
        return true;
    }
    //ターンを切り替える関数---------------------------------------------
    private void ChangeNextTurn()
    {
        // Unlike ChangeTurn, this neither checks for a stop nor resets the timers.
        eraserObj.STATE_STANDBY();
    }
    /// <summary>
    /// Puts the eraser in standby only if it has stopped, and always restarts both turn timers.
    /// </summary>
    private void ChangeTurn()
    {
        if (eraserObj.IsStop())
        {
            eraserObj.STATE_STANDBY();
        }

        //ターンを変える
        mTurnTime = TURN_TIME_LIMIT;
        mMidstDropTime = 0f;
    }
    //---------------------------------------------------------------------------------

    //出現演出開始
    public void STATE_ERASER_APPER()
    {
        // Opening timeline, counted from this call: bubble grows at 0.9 s, hearts from 1.5 s,
        // bubble shrinks at 2.5 s, eraser hops at 2.7 s, camera pulls back from 3.5 s to 5.5 s,
        // tilt and field of view ease from 3.6 s.
        eraserObj.STATE_START_ANIM();

        eraserDefPos = eraserObj.transform.position;

        //消しゴム君を奥向きに
        eraserObj.transform.SetLocalEulerAnglesY(180f);

        PlayStartWordBobble();

        // Invoke and the iTween callbacks below find their methods by string name, so renaming
        // those methods would silently stop the sequence.
        Invoke(("DelayStartAnim"), 2.7f);        

        //カメラを寄せる
        stageCamera.transform.position = new Vector3(eraserObj.transform.position.x, eraserObj.transform.position.y + 2.3f, eraserObj.transform.position.z - 3.26f);
        stageCamera.transform.SetLocalEulerAnglesX(36f);

        stageCamera.fieldOfView = 50f;

        // Pulls back to the normal height and 5 units behind; its completion callback freezes the
        // eraser's position.
        iTween.MoveTo(stageCamera.gameObject, iTween.Hash("y", defCameraPosY, "z", eraserObj.transform.position.z - 5f, "delay", 3.5f, "time", 2f, "oncomplete", "OnCompleteStartCameraMove", "oncompletetarget", this.gameObject));

        Invoke(("ChangeStartCameraInfo"), 3.6f);

        SingletonCustom<GoEraserFloorManager>.Instance.MoveFloor(eraserObj.transform.position);
        SetNowDistance(stageManager.STAGE_DISTANCE_NUM);
    }

    private void ChangeStartCameraInfo()
    {
        // Eases the camera tilt from 36° to 50° and the field of view from 50 to 70 over one
        // second, through the onupdate methods below.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 36f, "to", 50f, "time", 1f, "easetype", iTween.EaseType.easeOutQuart, "onupdate", "UpdateCameraRot", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 50f, "to", 70f, "time", 1f, "easetype", iTween.EaseType.easeOutQuart, "onupdate", "UpdateCameraFieldOfView", "onupdatetarget", this.gameObject));
    }

    private void UpdateCameraRot(float _value)
    {
        stageCamera.transform.SetLocalEulerAnglesX(_value);

    }

    private void UpdateCameraFieldOfView(float _value)
    {
        stageCamera.fieldOfView = _value;
    }

    [Header("スタート吹き出し")]
    [SerializeField]
    private GameObject startWordBobble;

    [Header("スタート吹き出しいちごちゃん")]
    [SerializeField]
    private GameObject startBobbleIchigochan;
    [Header("スタート吹き出しハート")]
    [SerializeField]
    private GameObject[] startBobbleHeart;
    private void PlayStartWordBobble()
    {
        startWordBobble.transform.SetLocalScaleY(0f);

        //スケールの演出をする
        iTween.ScaleTo(startWordBobble, iTween.Hash("y", 1f, "delay", 0.9f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

        // Shrink delay reuses TURN_TIME_LIMIT, so changing the turn length also changes this
        // timing.
        iTween.ScaleTo(startWordBobble, iTween.Hash("y", 0f, "delay", TURN_TIME_LIMIT, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInBack));

        for (int i = 0; i < startBobbleHeart.Length; i++)
        {
            startBobbleHeart[i].transform.SetLocalScale(0f, 0f, 1f);
            // Hearts pop in one after another: heart 0 at 1.5 s, heart 1 at 1.8 s, and so on.
            iTween.ScaleTo(startBobbleHeart[i], iTween.Hash("x", 1f, "y", 1f, "delay", 1.5f + 0.3f * i, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    private void DelayStartAnim()
    {
        //飛んでいく演出再生
        eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX;


        //飛んでく演出
        eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;

        // Small upward impulse and yaw kick for the intro hop.
        eraserObj.rigidbody.AddForce(0, 0.4f, 0, ForceMode.Impulse);
        eraserObj.rigidbody.AddTorque(0f, -0.036f, 0f, ForceMode.Impulse);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
    }

    private void OnCompleteStartCameraMove()
    {
        // Holds the eraser still until the first launch clears constraints.
        eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
    }

    //カメラを追いかけさせる
    private void ChaseStageCamera(Vector3 _pos)
    {
        // Keeps the camera at the eraser's x, the fixed start height, and 5 units behind in z.
        stageCamera.transform.position = new Vector3(_pos.x, defCameraPosY, _pos.z - 5f);
    }

    //クリアアニメーションする
    private void PlayClearAnimation()
    {
        // Static flag: once the result screen is up, the hops and tap check stop.
        if (Scene_GoEraser.isShowResult)
        {
            return;
        }

        eraserObj.transform.SetLocalEulerAngles(0f, 180f, 0f);

        clearAnimTimeCount += Time.deltaTime;

        // Every interval the eraser hops straight up with a jump sound, then waits a new random
        // interval.
        if (clearAnimTimeCount >= clearAnimTimeInterval)
        {

            eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezePositionX;

            eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
            eraserObj.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

            eraserObj.rigidbody.AddForce(0, 0.4f, 0, ForceMode.Impulse);

            clearAnimTimeCount = 0f;
            clearAnimTimeInterval = Random.Range(0.9f, 1.2f);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
        }

        // A tap during the celebration requests the result screen through IsTransitionResult;
        // nothing here clears the request.
        if(SingletonCustom<TouchManager>.Instance.CheckTouchDown())
        {
            //結果発表をする
            isTransitionResult = true;
        }
    }

    private void MoveClearCamera()
    {
        iTween.MoveTo(stageCamera.gameObject, iTween.Hash("position", clearCameraPos, "time", 0.8f));
    }

   //【消しゴム君の復活】
    public void STATE_CONTINUE_ERASER_APPEAR()
    {
        // Resets the run flags, then puts the eraser at the spot the flick before last was
        // launched from, or the first launch spot if only one flick was made, with all motion
        // zeroed.
        Start();
        eraserObj.STATE_STANDBY(0);

        eraserObj.transform.position = secondLastEraserPos;
        eraserObj.rigidbody.velocity = Vector3.zero;
        eraserObj.rigidbody.angularVelocity = Vector3.zero;
        eraserObj.transform.rotation = secondLastEraserRot;
    }

    public void SetEraser(EraserKunScript _eraser)
    {
        eraserObj = _eraser;
    }

    /// <summary>
    /// A single eraser is managed, so the number argument here and in the setters and queries below
    /// is not used.
    /// </summary>
    public EraserKunScript GetEraser(int _no)
    {
        return eraserObj;
    }

    public bool GetGameOverFlg()
    {
        return mGameOverFlg;
    }

    public bool GetGameClearFlg()
    {
        return mGameClearFlg;
    }

    public void SetGameStartFlg(bool _flg)
    {
        mGameStartFlg = _flg;
    }

    public bool GetGameStartFlg()
    {
        return mGameStartFlg;
    }

    /// <summary>
    /// Scales the guide probe length cumulatively: two calls with 2 turn 6 into 24.
    /// </summary>
    public void GuideLineLengthen(float _mag)
    {
        GUIDE_LINE_CHECK_LENGTH *= _mag;
    }

    public void SetGameEndFlg(bool _value)
    {
        mGameEndFlg = _value;
    }

    public bool GetGameEndFlg()
    {
        return mGameEndFlg;
    }

    public void SetEraserMoveFlg(int _eraserNo, bool _flg)
    {
        isMove = _flg;
    }

    public bool GetEraserMoveFlg(int _eraserNo)
    {
        return isMove;
    }

    public void SetEraserStandBy(int _eraserNo)
    {
        eraserObj.STATE_STANDBY();
    }

    public bool IsEraserStandBy(int _eraserNo)
    {
        return eraserObj.IsStandby();
    }

    public void SetGoalFlg(bool _value)
    {
        mGoalFlg = _value;
    }

    public bool IsGoal()
    {
        return mGoalFlg;
    }

    public void SetClearCameraPos(Vector3 _pos)
    {
        clearCameraPos = _pos;
    }

    public bool IsTransitionResult()
    {
        return isTransitionResult;
    }

    public void SetJumpFlg(bool _flg)
    {
        isJump = _flg;
    }

    public bool IsJumpFlg()
    {
        return isJump;
    }

    public void SetNowDistance(int _value)
    {
        nowDistanceText.text = Mathf.Abs(_value) + "cm";
    }

    public void ResumePause()
    {
        sceneGoEraser.ResumePause();
    }

    public string GetNowTime()
    {
        return sceneGoEraser.GetNowTime();
    }

    public int GetMovementDistance()
    {
        return movementDistance;
    }

    public int GetStageDistance()
    {
        return stageManager.STAGE_DISTANCE_NUM;
    }

    #region ガイドラインの表示処理
    /// <summary>
    /// Finds the screen angle of the drag from touch-down to current touch and turns it into a unit
    /// direction on the ground plane. It flips that direction, then probes a point
    /// GUIDE_LINE_CHECK_LENGTH ahead of the eraser and aims the arrow from the eraser toward it.
    /// </summary>
    public void ShowGuideLine()
    {
        //ガイドラインの点滅
        mGuideLineColorTime += Time.deltaTime;
        mGuideLineColor.a = 0.2f + Mathf.Abs(Mathf.Cos(mGuideLineColorTime * 2f)) * 0.6f;
        mGuideLineColor.a = 0;
        //==================================

        mGuideLineStartPos = eraserObj.transform.position;
        // Start point is lifted slightly above the eraser's position.
        mGuideLineStartPos.y += 0.05f;

        CalcManager.mCalcVector3.y = Mathf.Atan2(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).y - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).y,
                                                 SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).x - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).x);

        // Example: a drag with dx = 0 and dy < 0 gives an angle of −90°, which becomes (0, 0, −1)
        // and after negation points along +z.
        CalcManager.mCalcVector3.x = Mathf.Cos(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.z = Mathf.Sin(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.y = 0f;

        CalcManager.mCalcVector3 *= -1f;

        // Both points go from the stage camera's screen space into the main camera's world space,
        // so the arrow overlays the eraser on screen.
        mEraserScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(eraserObj.transform.position));
        mGuideHitScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(mGuideLineStartPos + CalcManager.mCalcVector3 * GUIDE_LINE_CHECK_LENGTH));
        // The +90° offset lines up the arrow sprite's axis with the computed direction.
        eraserArrow.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(mEraserScreenPos.y - mGuideHitScreenPos.y, mEraserScreenPos.x - mGuideHitScreenPos.x) * Mathf.Rad2Deg + 90f);
        //=========================
    }

    #endregion

    //------------------------------消しゴムを動かす------------------------------
    private void TouchEraser()
    {
        // Called only in standby, so the arrow follows the eraser while aiming.
        PuckArrowSetting(eraserObj.transform.position);

        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN))
        {
            isTouch = true;

            //タッチを終了するまで見ておくと良い奴を覚えておく
            mFirstTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX);

        }

        mNowTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX);

        // While the arrow is visible, the eraser turns to face the direction the release would
        // launch it, computed the same way as the launch velocity.
        if (eraserArrow.gameObject.activeSelf)
        {
            CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir();

            CalcManager.mCalcVector3 *= Mathf.Pow(SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED ? ERASER_SPEED : SingletonCustom<TouchManager>.Instance.MoveLength(), 2);

            CalcManager.mCalcVector3 *= -ERASER_OFFSET_SPEED;

            CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
            CalcManager.mCalcVector3.y = 0f;
            Vector3 eraserPos;
            eraserPos.x = eraserObj.transform.localPosition.x;
            eraserPos.y = 0;
            eraserPos.z = eraserObj.transform.localPosition.z;

            // Rotates from a tiny +z vector to the launch vector, so the eraser's forward axis
            // points along the launch.
            eraserObj.transform.localRotation = Quaternion.FromToRotation(new Vector3(0f, 0f, 0.00001f), CalcManager.mCalcVector3);
        }
    }
    //--------------------------------------------------------------------------------

    //消しゴムのエフェクトを出現させない
    public IEnumerator DestroyEraserEffect(float _waitTime = 0)
    {
        // A coroutine: start it with StartCoroutine, or nothing after this wait runs.
        yield return (new WaitForSeconds(_waitTime));

        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            for (int i = 0; i < 2; i++)
            {
                eraserObj.DestroyEffect();
            }
        }
    }

    //---------------スライドの回転のための処理-----------------
    private float GetEraserRot()
    {

        // The vector from the current touch back to the first touch, normalized.
        Vector3 firstTouchPos = mFirstTouchPos - mNowTouchPos;

        Vector3 firstNorm = firstTouchPos.normalized;


        //スクリーン座標をワールド座標に変換
        Vector3 worldPlayerCharaPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(eraserObj.gameObject.transform.position));

        Vector3 worldNowTouchPos = mNowTouchPos;

        // マウスのベクトル取得
        Vector3 nowNorm = (Vector3)(worldPlayerCharaPos - worldNowTouchPos).normalized;

        //外積をとる
        CalcManager.mCalcFloat = CalcManager.Vec2Cross(firstNorm, nowNorm);

        //外積を返す
        return CalcManager.mCalcFloat;
    }
    //---------------------------------------------------------

    /// <summary>
    /// 消しゴムの矢印表示を行う
    /// </summary>
    public void PuckArrowSetting(Vector3 _pos)
    {
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(_pos));
        eraserArrow.transform.position = CalcManager.mCalcVector3;

        // Base arrow size shrinks as the field of view grows: when it equals
        // Define.CAMERA_DEF_SIZE the base is (0.8, 0.001), and at double that it is halved.
        arrowDefScale = arrowDefScaleBuf / (stageCamera.fieldOfView / Define.CAMERA_DEF_SIZE);
    }

    private bool isSaveObj;

    public MainScreenManager screenManager;

    /// <summary>
    /// Set true on a launch frame and false at the start of every other Update.
    /// </summary>
    private void SaveObj(bool _flg)
    {
        isSaveObj = _flg;
    }

    public bool IsSaveObj()
    {
        return isSaveObj;
    }
}
