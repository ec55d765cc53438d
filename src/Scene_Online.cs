/*
 * Controls the online lobby scene. Start sets single mode, asks the server for its state with
 * CallbackServer as the reply handler and shows the access dialog. The reply either brings up a
 * failure, update, message or error dialog, or calls ToStart. ToStart opens the profile screen
 * before sign-up and the main screen after it. Each To* method shows one sub-screen and hides the
 * other four. ToTitle and ToBattle leave the scene and are refused while a server access or a fade
 * is in progress.
 */
using UnityEngine;

public class Scene_Online : StateBaseClass {
	/// <summary>
	/// ClickHelp picks the help page from StateType. In the code shown, only ToStart assigns it,
	/// and the To* methods leave it unchanged.
	/// </summary>
	public STATE_TYPE StateType;
	public STATE_TYPE StateTypeBefore;

	public enum STATE_TYPE {//シーン内状態遷移タイプ初期化
		NONE = 0,
		PROFILE,
		MAIN,
		SELECT,
		RANKING,
		EDIT
	}

	public const string DEFINE_FIRST_HELP_PROFILE = "DEFINE_FIRST_HELP_PROFILE";
	public const string DEFINE_FIRST_HELP_MAIN = "DEFINE_FIRST_HELP_MAIN";
	public const string DEFINE_FIRST_HELP_RANKING = "DEFINE_FIRST_HELP_RANKING";

	//2014/08/08 OnlineProfile:プロフィールオブジェクト
	[SerializeField]
	private OnlineProfile onlineProfile;
	//2014/08/08 OnlineMain:サーバーからの確認を待つオブジェクト
	[SerializeField]
	private OnlineMain onlineMain;
	//2014/08/08 OnlineSelect:自分の順位をだして、ルーレットスタート②のオブジェクト
	[SerializeField]
	private OnlineSelect onlineSelect;
	//2014/08/08 OnlineRanking:ランキングから相手を選ぶオブジェクト
	[SerializeField]
	private OnlineRanking onlineRanking;
	//2014/08/08 OnlineEdit:ユーザー情報を変えるオブジェクト
	[SerializeField]
	private OnlineEdit onlineEdit;

	/// <summary>
	/// ToBattle reads both eraser kinds and the rival's custom data from these, so both must be set
	/// before a battle starts.
	/// </summary>
	public OnlineUserData myData;//2014/08/08 kind:パックの種類,profile
	public OnlineUserData rivalData;//2014/08/08 kind:パックの種類,profile

	//2014/08/08 OnlineAccessDialog:指定した時間、同じ奴でサーバーランダマイズをしますダイアログ
	public OnlineAccessDialog accessDialog = null;
	//2014/08/08 OnlineAccessFailedDialog:アクセス失敗時に再アクセスするかのダイアログ
	public OnlineAccessFailedDialog accessFailedDialog = null;
	//2014/08/08 OnlineBattleDialog:対戦開始処理シーン
	public OnlineBattleDialog battleDialog = null;
	//2014/08/08 OnlinePointDialog:リザルト画面、ポイント獲得
	public OnlinePointDialog pointDialog = null;
	//2014/08/08 OnlineEditableDialog:編集ダイアログ
	public OnlineEditableDialog editableDialog = null;
	//2014/08/08 OnlineHelpDialog:ヘルプダイアログ
	public OnlineHelpDialog helpDialog = null;
	//2014/08/08 OnlineServerDialog:サーバーからメッセージを受け取る場合のダイアログ
	public OnlineServerDialog serverDialog = null;
	//2014/08/08 OnlineRankingDialog:レスポンス時にオンラインランキングダイアログ表示
	public OnlineRankingDialog rankingDialog = null;

	//2014/08/08 OnlineDebugAccessFailed:デバッグ用の接続失敗ツール
	public OnlineDebugAccessFailed debugFailed = null;

	//2014/08/08 初期化処理
	void Start () {
		//2014/08/08 シングルモード初期化
		PlayerPrefs.SetInt( "SINGLE_MODE_FLG", 1 );

		//2014/08/08 サーバーアクセス
		SingletonCustom<NiftyNetwork>.Instance.CallServer( CallbackServer );
		//2014/08/08 ダイアログ表示
		accessDialog.Show( false, true );

		//初期実績オープン
		OnlineUserData.DefaultOpenAchieve();
	}

	//2014/08/08 オンライン通信に成功した場合の開始処理
	public void ToStart() {
		//2014/08/08 エラー解決(11/10)
		if( UnityEngine.PlayerPrefs.GetInt( "DEFINE_SIGNUP",0 ) == 0 ) {
			// GetInt returns 0 when DEFINE_SIGNUP was never saved, so a first visit lands on the
			// profile screen. Both state fields get the same value, so no earlier state lingers.
			StateType = STATE_TYPE.PROFILE;
			StateTypeBefore = STATE_TYPE.PROFILE;
			// A delay of 0 is passed to every Hide here, instead of the 0.5 default used by later
			// screen changes.
			ToProfile( 0.0f );
		}
		else {
			StateType = STATE_TYPE.MAIN;
			StateTypeBefore = STATE_TYPE.MAIN;
			ToMain( 0.0f );
		}
	}

	//2014/08/08 プロフィール画面に遷移する
	public void ToProfile( float time = 0.5f ) {
		// Each screen change shows its target at once and passes the delay to the other four Hide
		// calls; ToEdit does the same with its Show call last.
		onlineProfile.Show();
		onlineMain.Hide( time );
		onlineSelect.Hide( time );
		onlineRanking.Hide( time );
		onlineEdit.Hide( time );
	}

	//2014/08/08 メインセレクト画面
	public void ToMain( float time = 0.5f ) {
		onlineMain.Show();
		onlineProfile.Hide( time );
		onlineSelect.Hide( time );
		onlineRanking.Hide( time );
		onlineEdit.Hide( time );
	}

	//2014/08/08 ルーレットスタート画面(自分の順位)
	public void ToSelect( float time = 0.5f ) {
		onlineSelect.Show();
		onlineProfile.Hide( time );
		onlineMain.Hide( time );
		onlineRanking.Hide( time );
		onlineEdit.Hide( time );
	}

	//2014/08/08 ランキング画面(DLしたやつの順位+1~1位を表示)
	public void ToRanking( float time = 0.5f ) {
		onlineRanking.Show();
		onlineSelect.Hide( time );
		onlineProfile.Hide( time );
		onlineMain.Hide( time );
		onlineEdit.Hide( time );
	}

	//2014/08/08 編集画面
	public void ToEdit( float time = 0.5f ) {
		onlineRanking.Hide( time );
		onlineSelect.Hide( time );
		onlineProfile.Hide( time );
		onlineMain.Hide( time );
		onlineEdit.Show();
	}
	
	//2014/08/08 トップ画面に戻る処理
	public void ToTitle() {
		//アクセス中、フェード中は戻れない
		if( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() ) {
			return;
		}
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}

		//プロフィール制御
		onlineSelect.Hide( 0.5f );
		onlineProfile.Hide( 0.5f );
		onlineMain.Hide( 0.5f );
		// Invoke looks up InvkeToTitle by name, so renaming that method breaks the return to the
		// title. The 0.4 s wait lets the three screens start hiding before the scene changes.
		Invoke( "InvkeToTitle", 0.4f );
		//2014/11/21 シーン移行時に広告フレームを上にずらす
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM );
	}

	//2014/08/08 トップ画面に戻る(遅延変数)
	private void InvkeToTitle(){
		//シーン移動
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT );
	}

	//2014/08/08 バトルへ移行
	public void ToBattle() {
		//アクセス中、フェード中は戻れない
		if( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() ) {
			return;
		}
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}

		//ステージ番号と使用する消しゴムを設定
		Scene_MultiStageSelect.SetSelectStageNo( 0 );
		// Slot 0 takes the local player's eraser and slot 1 the rival's.
		PuckStatusManager.SetMultiUseEraserNo( 0, myData.kindEraser );
		PuckStatusManager.SetMultiUseEraserNo( 1, rivalData.kindEraser );

		//2014/10/01 相手の消しゴムカスタムデータ取得
		PuckStatusManager.SetOnlineRivalCustomData( rivalData.editEraser );

		//エンドレスパックオンライン設定
		PlayerPrefs.SetInt( "ENDLESS_STAGE_FLG", 1 );
		// SINGLE_MODE_FLG, set to 1 in Start, goes back to 0 here, and Save writes both flags
		// before the scene change.
		PlayerPrefs.SetInt( "SINGLE_MODE_FLG", 0 );
		PlayerPrefs.Save();

		//2014/09/30 ガチャのセレクトボタン表示しない
		Scene_Main.SetEndlessStartFlg( false );
		//プレイヤー
		Scene_PuckSelect.SetSceneType( Scene_PuckSelect.SCENE_TYPE.ENDLESS );
		//人数設定
		Scene_PuckSelect.SetPlayerNum( 2 );

		//シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT );
	}

	//2014/08/08 ヘルプボタンを押した時の処理
	public void ClickHelp() {
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		//遷移状態ごとに分ける
		if( StateType == STATE_TYPE.PROFILE ) {
			// PROFILE also turns off profile interaction, SELECT reuses the profile help, and NONE
			// and EDIT show nothing.
			helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE );
			onlineProfile.Interactable( false );
		}
		if( StateType == STATE_TYPE.MAIN ) {
			helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN );
		}
		if( StateType == STATE_TYPE.RANKING ) {
			helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING );
		}
		if( StateType == STATE_TYPE.SELECT ) {
			helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE );
		}
	}

	//2014/09/30 プライバシーボタンを押した時の処理
	public void ClickPrivacyPolicyButton(){

		//アクセス中は戻れない
		if( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() ) {
			return;
		}
		//フェード中は戻れない
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}

		// Uses the same guards as ToTitle, so the sound plays only when the page will actually
		// open in the external browser.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		Application.OpenURL( "https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html" );
	}

	//2014/08/08 コールバックサーバー
	public void CallbackServer( NiftyNetwork.ReturnServer value ) {
		// On failure, only the retry dialog appears and nothing else in the reply is read.
		if( value.success ) {
		}
		else {//2014/08/08 失敗時はエラー表示
			accessDialog.Hide();
			accessFailedDialog.Show( OnlineAccessFailedDialog.FAILED_TYPE.TITLE );
			return;
		}

		//アプリケーションの種類選択
		int version = 1;//2014/09/30 エラー解決
		int comp_version = 1;
		// The limit compared against is 17 on both platforms; only the server field read differs.
		// Example: a reply with android 18 on Android gives 18 > 17 and shows the update dialog,
		// while 17 goes on to the state check.
		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			version = value.ios;
			comp_version = 17;
		}
		else {
			version = value.android;
			comp_version = 17;
		}

		//2014/11/25 アップデートが必要な場合はアップデートさせる
		if( version > comp_version ) {
			//未アップデートダイアログ
			accessDialog.Hide();
			Debug.Log( "アップデートが必要" );
			serverDialog.Show( OnlineServerDialog.DIALOG_TYPE.SERVER_VERSION, string.Empty );
			return;
		}

		//状態で切り替え
		int state = value.state;
		//2014/08/08 状態=0なら通常処理
		if( state == 0 ) {
			// State 0 is the only path into ToStart. A state other than 0, 1 or 2 does nothing
			// further, and the access dialog stays up.
			ToStart();
		}
		//2014/08/08 状態=1ならメッセージを表示
		else if( state == 1 ) {
			accessDialog.Hide();
			Debug.Log( "メッセージを表示:" + value.message );
			//2014/08/08 メッセージ処理
			serverDialog.Show( OnlineServerDialog.DIALOG_TYPE.SERVER_MESSAGE, value.message );
		}
		//2014/08/08 状態=2ならエラーを表示
		else if( state == 2 ) {
			accessDialog.Hide();
			Debug.Log( "エラーメッセージを表示" + value.message );
			//2014/08/08 エラー処理
			serverDialog.Show( OnlineServerDialog.DIALOG_TYPE.SERVER_ERROR, value.message );

		}
	}
}
