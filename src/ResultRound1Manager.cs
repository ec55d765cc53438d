/*
 * Drives the round-one result screen. Init raises the stored best score when the current one beats
 * it, shows both scores, starts banner and interstitial ads, and 1.5 seconds later sends the
 * current score through RMCManager. The return code sets two flags, and these choose either a
 * success dialog or a failure dialog with a retry or a close button. The ranking, title and retry
 * buttons open yes/no dialogs that call private methods named in a string array. A new-record
 * state spins a label using the timed states of StateBaseClass.
 */
using UnityEngine;

//リザルト画面のマネージャ
public class ResultRound1Manager : StateBaseClass
{
	//newレコードスプライトコントローラ
	public tk2dSpriteController mTextNewRecord;
	//newレコードスプライト初期角度
	public Vector3 mTextNewRecordDefRot;
	//newレコードアニメーション遅延
	public float NEW_RECORD_ROT_DELAY = 0.5f;
	//newレコードアニメーション時間
	public float NEW_RECORD_ROT_TIME = 1.0f;
	//newレコードアニメーションの角度
	public float NEW_RECORD_ROT = 360;
	//newレコードフラグ
	private bool mNewRecordFlg;
	//ナウ花まるスプライトコントローラ
	public tk2dSpriteController mHanamaru;
	//花まるエフェクトオブジェクト
	public GameObject[] mConfettiEffect;
	//今回スコアのナンバー表示
	public NumberSpriteManager mNowStageNum;
	//最高スコアのナンバー表示
	public NumberSpriteManager mMaxStageNum;

	[SerializeField] GameObject successSendScoreDialog;
	[SerializeField] GameObject failedSendScoreDialog;
	[SerializeField] GameObject failedCloseButton;
	[SerializeField] GameObject failedRetrySendScoreButton;
	[SerializeField] GameObject dialogBackObj;
	[SerializeField] GameObject backCollider;
	//ダイアログフラグ
	//===================================================
	//初期化

	bool isSuccessSendScore=false;
	bool isRetrySendScore=false;

	public override void Init ()
	{
		// This must run before ShowEndlessStageNum reads mNewRecordFlg, so the best-score display
		// already holds the new value. An equal score does not count as a record.
		if(GameSaveData.GetRound1NowScore() > GameSaveData.GetRound1MaxScore() ) {
			GameSaveData.SetRound1MaxScore( GameSaveData.GetRound1NowScore() );
			mNewRecordFlg = true;
		} else {
			mNewRecordFlg = false;
		}

		ShowEndlessStageNum();

		// new record を出さない
		mNewRecordFlg = false;

		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true);
		AdManager.Instance.iMobileSetPercentage( 30 );

		AdManager.Instance.ShowInterstitial(1);

		// The back collider stays on until SendRound1Score finishes. Invoke calls that method by
		// name 1.5 seconds from now.
		backCollider.SetActive(true);
		Invoke("SendRound1Score", 1.5f);
	}

	void OnDisable(){
		// Cancels the pending SendRound1Score invoke, so no score is sent once this screen is
		// disabled.
		CancelInvoke ();
	}

	public void ShowEndlessStageNum()
	{
		mNowStageNum.SetNumber( GameSaveData.GetRound1NowScore().ToString(), 0.3f, NumberSpriteManager.FONT_TYPE.MAX );
		mMaxStageNum.SetNumber( GameSaveData.GetRound1MaxScore().ToString(), 0.2f, NumberSpriteManager.FONT_TYPE.MAX );
		// A zero-time ScaleTo snaps the current-score display straight to scale 1.
		iTween.ScaleTo( mNowStageNum.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, 0.0f
			) );
		// The timed new-record states start only if mNewRecordFlg is true at this moment.
		if( mNewRecordFlg == true )
		{
			SetState( StateNewRecordInit, StateNewRecord, false );
		}
	}

	//==================================================
	//state new recordの初期化
	private void StateNewRecordInit()
	{
		// Turns on the label, the hanamaru and every confetti object. It then scales the label to
		// 0.8 and the hanamaru to 0.4 over NEW_RECORD_ROT_TIME, the same length as the spin.
		mTextNewRecord.gameObject.SetActive( true );
		mHanamaru.gameObject.SetActive( true );
		for( int i = 0; i < mConfettiEffect.Length; i++ )
		{
			mConfettiEffect[i].SetActive( true );
		}
		iTween.ScaleTo( mTextNewRecord.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 0.8f,
			iTween.PARAM_LIST.Y, 0.8f,
			iTween.PARAM_LIST.TIME, NEW_RECORD_ROT_TIME
			) );
		iTween.ScaleTo( mHanamaru.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 0.4f,
			iTween.PARAM_LIST.Y, 0.4f,
			iTween.PARAM_LIST.TIME, NEW_RECORD_ROT_TIME
			) );
		// The rotation stored here is where the spin in StateNewRecord ends.
		mTextNewRecordDefRot = mTextNewRecord.transform.rotation.eulerAngles;
	}

	//==================================================
	//state new record
	private void StateNewRecord()
	{
		CalcManager.mCalcVector3 = mTextNewRecord.transform.rotation.eulerAngles;
		// Worked example with the defaults (360, 1.0): at mStateTime 0 the label is turned 360
		// degrees back from its stored z, at 0.5 it is 180 back, and at 1.0 it is at the stored z.
		CalcManager.mCalcVector3.z = mTextNewRecordDefRot.z - NEW_RECORD_ROT * ( 1.0f - mStateTime / NEW_RECORD_ROT_TIME );
		if( mStateTime >= NEW_RECORD_ROT_TIME )
		{
			// When the time is up, the state moves to the empty StatePause and the rotation is set
			// exactly to the stored default, so a late frame leaves no overshoot.
			SetState( StatePause, true );
			CalcManager.mCalcVector3 = mTextNewRecordDefRot;
		}
		mTextNewRecord.transform.rotation = Quaternion.Euler( CalcManager.mCalcVector3 );
	}

	//==================================================
	//停止
	private void StatePause()
	{
	}
	
	//====================================================
	//newrecordフラグをセット
	public void SetNewRecordFlg( bool _flg )
	{
		mNewRecordFlg = _flg;
	}

	public void ClickRound1Button() {
		// Clicks during a scene fade are ignored. "はい" calls OpenRound1Appli on this object by the
		// name in the array. "いいえ" has a null target and an empty method name.
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true )
		{
			return;
		}
		Tk2dDialogManager.Instance.OpenDialog( "ランキングアプリを"+System.Environment.NewLine+"起動しますか？",
		                                      new GameObject[]{ base.gameObject, null },
		                                      new string[]{ "OpenRound1Appli", string.Empty },
		                                      new string[]{ "はい", "いいえ" }
		                                      );
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
    }

    private void OpenRound1Appli() {
		Application.OpenURL( "examplebrowser://ranking_rmc" ) ;
    }

    private void SendRound1Score() {
		// Both flags are cleared first, so each send, including a retry, starts from a clean
		// result.
		isSuccessSendScore=false;
		isRetrySendScore=false;
		int ret = RMCManager.getInstance().rmc_app_score( "http://rmc.example/proto", "YOUR_RMC_APP_ID", GameSaveData.GetRound1NowScore().ToString());
		string msg = RMCManager.getInstance().rmc_get_message();

		// Only code 10 chooses the success dialog. Codes 11 and 90 and any negative value choose
		// the failure dialog with a retry button. Codes 99 and 0 and any other value leave both
		// flags false, which gives the failure dialog with only a close button.
		if( ret == 10 ) {   // 正常にアップロードされた。
			isSuccessSendScore=true;
		}else  if( ret == 11 ) {// 再送信が必要
			isRetrySendScore=true;
		} else if( ret == 90 ) {// ブラック端末
			isRetrySendScore=true;
		} else if( ret == 99 ) {// ネットが繋がらない
		}else if( ret == 0) {   // スコアの送信サーバが無い。
		} else if( ret < 0) {// エラーコード
			isRetrySendScore=true;
		}
		Debug.Log( "jalnerel_send_score : msg" );
		ShowSendScoreCompleteDialog();
		backCollider.SetActive(false);
	}

	void ShowSendScoreCompleteDialog() {
		dialogBackObj.SetActive(true);

		if(isSuccessSendScore){
			successSendScoreDialog.SetActive (true);
			// Each dialog starts at scale 0 and grows to 1 over 0.5 seconds with easeOutBack.
			successSendScoreDialog.transform.SetLocalScale (0, 0, 1);
			iTween.ScaleTo (successSendScoreDialog, iTween.Hash ("x", 1f, "y", 1f,  "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}else{
			// Exactly one of the two failure buttons is active: retry when isRetrySendScore is
			// true, close otherwise.
			failedCloseButton.SetActive (!isRetrySendScore);
			failedRetrySendScoreButton.SetActive (isRetrySendScore);
			failedSendScoreDialog.SetActive (true);
			failedSendScoreDialog.transform.SetLocalScale (0, 0, 1);
			iTween.ScaleTo (failedSendScoreDialog, iTween.Hash ("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
	}

	void ClickCloseSuccessSendScoreButton() {
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		// Once the 0.5 second shrink ends, iTween calls CompleteCloseSuccessSendScoreDialog on
		// this object by name, and that hides the dialog and the backdrop.
		iTween.ScaleTo(successSendScoreDialog , iTween.Hash(
			"x", 0f, "y", 0f, "time",0.5f,  "easetype", iTween.EaseType.easeInBack,
			"oncomplete", "CompleteCloseSuccessSendScoreDialog" ,"oncompletetarget", gameObject ));
	}
	void CompleteCloseSuccessSendScoreDialog() {
		successSendScoreDialog.SetActive(false);
		dialogBackObj.SetActive(false);
	}
	void ClickRankingCheckButton() {
		// Unlike the close button, this hides the dialog and the backdrop at once, with no shrink
		// tween.
		OpenRound1Appli();
		successSendScoreDialog.SetActive(false);
		dialogBackObj.SetActive(false);
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}
	void ClickCloseFailedSendScoreButton() {
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		iTween.ScaleTo(failedSendScoreDialog , iTween.Hash(
			"x", 0f, "y", 0f, "time",0.5f,  "easetype", iTween.EaseType.easeInBack,
			"oncomplete", "CompleteCloseFailedSendScoreDialog" ,"oncompletetarget", gameObject ));
	}

	void ClickRetrySendScoreButton() {
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		iTween.ScaleTo(failedSendScoreDialog , iTween.Hash(
			"x", 0f, "y", 0f, "time",0.5f,  "easetype", iTween.EaseType.easeInBack,
			"oncomplete", "CompleteCloseFailedSendScoreDialog" ,"oncompletetarget", gameObject ));
		// The resend starts right after the shrink begins. SendRound1Score clears both flags and
		// opens the matching dialog again for the new result.
		SendRound1Score ();
	}

	void CompleteCloseFailedSendScoreDialog() {
		failedSendScoreDialog.SetActive(false);
		dialogBackObj.SetActive(false);
	}
	void ClickFailedScoreRound1Button() {
		OpenRound1Appli();
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}

	//==================================================
	//タイトへボタン
	public void ClickTitleButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true )
		{
			return;
		}
		Tk2dDialogManager.Instance.OpenDialog( "タイトルへ戻りますか？",
		                                      new GameObject[]{ base.gameObject, null },
		                                      new string[]{ "ToTitle", string.Empty },
		                                      new string[]{ "はい", "いいえ" }
		                                      );
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}
	
	//==================================================
	//タイトルへ
	private void ToTitle()
	{
		// AREA_CLEAR_NUM is reset and PlayerPrefs.Save writes it out right after the title
		// transition starts.
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT );
		PlayerPrefs.SetInt( "AREA_CLEAR_NUM", 0 );
		PlayerPrefs.Save();
	}

	//==================================================
	//リトライボタン
	public void ClickRetryButton()
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true )
		{
			return;
		}
		Tk2dDialogManager.Instance.OpenDialog( "リトライしますか？",
		                                      new GameObject[]{ base.gameObject, null },
		                                      new string[]{ "RetryPlay", string.Empty },
		                                      new string[]{ "はい", "いいえ" }
		                                      );
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}

	//==================================================
	//リトライ
	private void RetryPlay()
	{
		// Sets up an endless run in Jalnerel mode with the current score reset to 0 before the main
		// scene loads.
		Scene_Main.SetEndlessStartFlg( false );
		// The mode is stored in PlayerPrefs as the integer value of the ENDLESS enum member.
		PlayerPrefs.SetInt( "ENDLESS_STAGE_FLG", 1 );
		PlayerPrefs.SetInt( "SINGLE_MODE_FLG", ((int)Scene_PuckSelect.SCENE_TYPE.ENDLESS) );

		// Round1のゲームとモードだけGameSaveData()の変数を使う
		// 一旦この変数を1にしたらリトライでもゲームを進めない限り
		// Round1になる。
		GameSaveData.SetRound1Mode(true);

		Scene_PuckSelect.SetSceneType( Scene_PuckSelect.SCENE_TYPE.ENDLESS );
		// With the current score at zero, the next result screen compares only the new run against
		// the stored best.
		GameSaveData.SetRound1NowScore(0);
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT );
		PlayerPrefs.SetInt( "AREA_CLEAR_NUM", 0 );
		PlayerPrefs.Save();
	}
}
