/*
 * Runs the eraser gacha scene as a small state machine. The coroutines Fase0 to Fase4 animate the
 * dialogs, camera and desks with iTween, and they move StateType through WAIT, ZOOM, SELECT, OPEN
 * and RETRY_WAIT. Button handlers check StateType, and some also check the points dialog flag,
 * before starting a coroutine, so each input works only in its state. The title button leads from
 * WAIT to SELECT. A desk button stores Path and starts the draw, which rolls an eraser, deducts
 * PLAY_POINT and plays the reveal on that desk; retry then returns to SELECT. Update refreshes the
 * point display every second and brings the menu back after a screenshot preview closes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class Scene_Gacha :StateBaseClass
{
	//状態の名前
	public enum STATE_TYPE	//分かりやすい様に宣言
	{
		/// <summary>
		/// START holds from Start until Fase0 switches to WAIT 0.8 s later. Until then the title,
		/// desk, retry and cancel handlers ignore input.
		/// </summary>
		START = 0,
		WAIT ,
		ZOOM ,
		SELECT ,
		OPEN ,
		RETRY_WAIT
	};
	
	//現在の状態
	private STATE_TYPE StateType;

	//デバッグプレイポイント
	public bool DebugPlayPoint;

	//イレイサーリストデバッグ
	public bool eraserDebugFlg;
	/// <summary>
	/// This list is used instead of the weighted roll when eraserDebugFlg is set. If an entry's
	/// name is found in GachaEraserSetting.EraserTable, either directly or with _2 appended, that
	/// table index is used for the rarity check.
	/// </summary>
	public GameObject[] ERASER_LIST_DEBUG;
	//地位カメラ（ゲーム本編と同じ処理のメインカメラ）
	public Camera camera3D;
	//ズームEフェクト
	public GameObject zoomCameraPos;
	//デフォルトカメラポジション
	public GameObject defaultCameraPos;
	//カメラのパス
	public Transform[] Path_0;
	/// <summary>
	/// Each array is a list of waypoints handed to iTween as a camera path, and ChangePath picks
	/// Path_0 to Path_3 by the Path index.
	/// </summary>
	public Transform[] Path_1;
	public Transform[] Path_2;
	public Transform[] Path_3;
	/// <summary>
	/// Path is the index of the desk chosen in SELECT and is set by Click to 0 to 3. Any other
	/// value matches none of the desk branches in Fase3, Fase4, SelectEraser or ChangePath.
	/// </summary>
	private int Path;
	//タイトルダイアログ
	public GameObject titleDialog;
	public GameObject selectDialog;
	//ガチャライト（時刻によるライティング管理）
	public GachaLight gachaLight;
	//机の上昇Eフェクト
	public GachaDesk gachaDesk_0;
	public GachaDesk gachaDesk_1;
	public GachaDesk gachaDesk_2;
	public GachaDesk gachaDesk_3;
	//ガチャ獲得ダイアログ
	public GachaDialog gachaDialog;
	//矢印EFフェクト
	public GameObject gachaArrow;
	/// <summary>
	/// GetEraser holds the eraser object picked by SelectGetEraser; it is handed to the chosen desk
	/// and then to gachaDialog for the reveal.
	/// </summary>
	private GameObject GetEraser;
	//タイトルの文字EFフェクト
	public GameObject titleText;
	//端数かしゴム表示
	public GameObject pointDialog;
	/// <summary>
	/// This flag is true while the not-enough-points dialog is shown. The title, retry and movie ad
	/// buttons return early until ClickPointDialog clears it.
	/// </summary>
	private bool pointDialogFlg = false;
	//ガチャ消費ポイント
	private int PLAY_POINT = 500;
	//ボタン表示枠
	public GameObject menuFrame;
	//端数かしゴムの数字表示
	public NumberSpriteManager havePoint;
	/// <summary>
	/// Start turns element 0 on and element 1 off, so the array needs at least two entries.
	/// </summary>
	public GameObject[] movieButton;
	//キャンセルボタン
	public GameObject cancelBt;


	public TextMesh pointText;
	
	//経過時間
	private float intervalTime = 0.0f;
	/// <summary>
	/// This is the number of seconds between point display refreshes in Update; at 60 fps that is
	/// about every 60 frames.
	/// </summary>
	const float DISPLAY_UPDATE_TIME = 1.0f;

	//仮枠
	public GameObject normalFrame;
	public GameObject specialFrame;
	public GameObject deluxeFrame;
	/// <summary>
	/// changeColorFlg is true when the normal colour of the drawn eraser was already unlocked, so
	/// the second colour was opened instead. It travels with GetEraser to the desk and to the
	/// dialog.
	/// </summary>
	private bool changeColorFlg;


	//スクショ
	private Texture2D mScreenShotTex = null;
	/// <summary>
	/// screenFlg is set once the screenshot preview is shown and cleared by Update when the preview
	/// dialog closes. While it is set, ClickScreenShot does nothing.
	/// </summary>
	private bool screenFlg = false;

	
	
	//----------------------------------------------------
	//■メソッド
	//----------------------------------------------------
	
	//初期化
	void Start ()
	{
		//スクリーンショット
		mScreenShotTex = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false );

		//カメラ設定
		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect( camera3D );
		
		//矢印を非表示
		gachaArrow.SetActive(false);

		//ダイアログ位置設定
		titleDialog.SetActive(true);
		// Everything except the title dialog starts hidden; Fase0 and Fase1 bring the rest in
		// later.
		selectDialog.SetActive(false);
		menuFrame.SetActive(false);
		titleText.SetActive(false);
		cancelBt.SetActive(false);
		pointDialog.SetActive(false);

		// The English label has no padding, while other languages get eight leading spaces before
		// the cost, for example "        500P".
		if( Define.IsEnglishLanguage())
		{
			pointText.text = "" + PLAY_POINT + "P";
		}else{
			pointText.text = "        " + PLAY_POINT + "P";
		}
		
		//フェーズ1開始
		StartCoroutine("Fase0");

		movieButton[0].SetActive( true );
		movieButton[1].SetActive( false );
		Debug.Log( "Android" );

	}
	
	//動作
	void Update ()
	{
		//状態更新
		base.Update();

		//デバッグ
		if( DebugPlayPoint == true ){
			// This check runs every frame, so turning DebugPlayPoint on at run time makes every
			// later draw free. Turning it off again does not restore 500.
			PLAY_POINT = 0;
		}

		//経過時間
		intervalTime += Time.deltaTime;
		// intervalTime is reset to zero rather than reduced by the interval, so any overshoot past
		// 1 s is dropped.
		if( intervalTime >= DISPLAY_UPDATE_TIME )
		{
			//所持ポイント更新
			UpdatePointNum();
			
			//経過時間初期化
			intervalTime = 0.0f;
		}

		//スクリーンフラグがtrueでwaitとスクリーンショットマネージャーのフラグがfalseならメニューフレーム表示
		if( screenFlg == true && ( StateType == STATE_TYPE.RETRY_WAIT || StateType == STATE_TYPE.WAIT ) && 
		   SingletonCustom<ScreenShotManager>.Instance.dialogObject.activeSelf == false )
		{
			// The menu comes back once the screenshot dialog has been closed, in the states that
			// show it (WAIT and RETRY_WAIT).
			screenFlg = false;
			menuFrame.SetActive(true);
		}

	}
	
	
	
	//ポイントチェック
	public void ClickTitleButton()
	{
		//マウスを左クリックした時
		if( StateType == STATE_TYPE.WAIT )
		{
			//ポイントが足りている時
			if( GameSaveData.GetEraserPoint() >= PLAY_POINT )
			{
				//フェーズ1開始
				StartCoroutine( "Fase1" );
				// StartCoroutine runs Fase1 up to its first yield, so StateType is already ZOOM at
				// this point and a second press is ignored. The balance is only checked here; the
				// points are deducted later, in SelectGetEraser, once a desk is picked.
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02 );
				// Stops the chime that Fase0 started when WAIT began.
				SingletonCustom<AudioManager>.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
			}
			//足りてない時
			else
			{
			// The dialog is grown from zero scale to full size over 0.2 s. pointDialogFlg then
			// blocks the title, retry and movie ad buttons until the dialog is closed.
			pointDialog.SetActive(true);
				pointDialog.transform.localScale = new Vector3( 0,0,1);
				iTween.ScaleTo( pointDialog, iTween.Hash(
				"x", 1,
				"y", 1 ,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad
				) );

				pointDialogFlg = true;
			}
		}
	}
	
	
	/// <summary>
	/// Plays the intro. It grows the title dialog and switches to WAIT after 0.8 s, while the 1.5 s
	/// bounce is still playing. After 0.3 s more it pops in the title text and slides the menu
	/// frame up from y -550 to 0.
	/// </summary>
	private IEnumerator Fase0()
	{
		//ダイアログ表示
		titleDialog.transform.localScale = new Vector3( 0,0,1);
		iTween.ScaleTo( titleDialog, iTween.Hash(
			"x", 1,
			"y", 1 ,
			"time", 1.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutBounce
			) );
		//待ち時間
		yield return new WaitForSeconds(0.8f);
		//入力状態へ
		StateType = STATE_TYPE.WAIT;
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SCHOOL_CHIME );
		yield return new WaitForSeconds(0.3f);
		//文字表示
		titleText.SetActive(true);
		//ダイアログ表示
		titleText.transform.localScale = new Vector3( 0,0,1);
		iTween.ScaleTo( titleText, iTween.Hash(
			"x", 1,
			"y", 1 ,
			"time", 0.8f,
			"islocal", true,
			"easetype", iTween.EaseType.easeInOutQuad
			) );

		//メニューフレーム表示
		menuFrame.SetActive(true);
		menuFrame.transform.localPosition = new Vector3( 0,-550,0);
		iTween.MoveTo( menuFrame, iTween.Hash(
			"y", 0 ,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
			) );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.NEXT_AREA );
	}


	/// <summary>
	/// Leaves the title screen. While ZOOM blocks input, it spins and shrinks the title dialog,
	/// hides the text and menu, and moves the camera to zoomCameraPos over 1.5 s. It then enters
	/// SELECT, tints all four desks, and shows the arrow, the selection dialog and the cancel
	/// button.
	/// </summary>
	private IEnumerator Fase1()
	{
		//状態切り替え
		StateType = STATE_TYPE.ZOOM;
		//ダイアログ非表示
		iTween.ScaleTo( titleDialog, iTween.Hash(
			"x", 0,
			"y", 0 ,
			"time", 1f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		//ダイアログ回転＆消失
		iTween.RotateAdd( titleDialog,iTween.Hash(
			"z", 1080 ,
			"time", 1f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );

		//文字非表示
		iTween.ScaleTo( titleText, iTween.Hash(
			"x", 0,
			"y", 0 ,
			"time", 0.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeInOutQuad
			) );

		//ボタンフレーム非表示
		iTween.MoveTo( menuFrame, iTween.Hash(
			"y", -550 ,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
			) );
		//シーンカメラ引き
		iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "x", zoomCameraPos.transform.localPosition.x,
              "y", zoomCameraPos.transform.localPosition.y,
              "z", zoomCameraPos.transform.localPosition.z,
              "time", 1.5f,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutSine
     ) );
		//待ち時間
		yield return new WaitForSeconds(1.5f);
		// These objects are switched off only after the 1.5 s wait, so their shrink, spin and
		// slide animations can finish first.
		titleDialog.SetActive(false);
		//タイトル文字非表示
		titleText.SetActive(false);
		//メニューフレーム非表示
		menuFrame.SetActive(false);
		//状態切り替え
		StateType = STATE_TYPE.SELECT;
		//仮枠色つけ
		gachaDesk_0.SetChangeColor( true );
		gachaDesk_1.SetChangeColor( true );
		gachaDesk_2.SetChangeColor( true );
		gachaDesk_3.SetChangeColor( true );

		//矢印表示
		gachaArrow.SetActive(true);
		//ダイアログ拡大
		selectDialog.SetActive( true );
		selectDialog.transform.localScale = new Vector3( 0,0,1);
		iTween.ScaleTo( selectDialog, iTween.Hash(
			"x", 1,
			"y", 1 ,
			"time", 0.4f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		//キャンセルボタン配置
		cancelBt.SetActive(true);
		// The cancel button starts 300 units to the right of its place and slides in to x 0.
		cancelBt.transform.localPosition = new Vector3(300,0,0);
		iTween.MoveTo( cancelBt, iTween.Hash(
			"x", 0,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		
	}
	/// <summary>
	/// Handles cancel, going from SELECT back to WAIT by reversing Fase1. It returns the camera to
	/// defaultCameraPos, shrinks the selection dialog, slides the cancel button out and clears the
	/// desk tints, then shows the title dialog, text and menu again.
	/// </summary>
	private IEnumerator Fase2()
	{
		//状態切り替え
		StateType = STATE_TYPE.ZOOM;

		//シーンカメラ引き
		iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "x", defaultCameraPos.transform.localPosition.x,
              "y", defaultCameraPos.transform.localPosition.y,
              "z", defaultCameraPos.transform.localPosition.z,
              "time", 1.5f,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutSine
     ) );

		//ダイアログ縮小
		iTween.ScaleTo( selectDialog, iTween.Hash(
			"x", 0,
			"y", 0 ,
			"time", 0.4f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		//キャンセルボタン取る
		iTween.MoveTo( cancelBt, iTween.Hash(
			"x", 300,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );

		
		//矢印非表示
		gachaArrow.SetActive(false);
		//仮枠色消し
		gachaDesk_0.SetChangeColor( false );
		gachaDesk_1.SetChangeColor( false );
		gachaDesk_2.SetChangeColor( false );
		gachaDesk_3.SetChangeColor( false );

		//待ち時間	
		yield return new WaitForSeconds(1.5f);
		// These are switched off only after the 1.5 s wait, once the shrink and slide animations
		// have finished.
		selectDialog.SetActive(false);
		cancelBt.SetActive(false);
		
		//ダイアログ表示
		titleDialog.SetActive(true);

		// The scale is not reset here because Fase1 already left the title dialog at zero scale,
		// so this grows it back. WAIT is set just after this, so the title button works again
		// before the text and menu appear.
		iTween.ScaleTo( titleDialog, iTween.Hash(
              "x", 1,
              "y", 1 ,
              "time", 1.5f,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutBounce
     ) );
		//入力状態へ
		StateType = STATE_TYPE.WAIT;
		
		//待ち時間
		yield return new WaitForSeconds( 0.8f );
		
		//文字表示
		titleText.SetActive(true);
		// titleText also still holds the zero scale from Fase1.
		iTween.ScaleTo( titleText, iTween.Hash(
              "x", 1,
              "y", 1 ,
              "time", 0.8f,
              "islocal", true,
              "easetype", iTween.EaseType.easeInOutQuad
     ) );
		
		//ボタンフレーム表示
		menuFrame.SetActive(true);
		

		// The menu frame is still at y -550 from Fase1, so it slides back up.
		iTween.MoveTo( menuFrame, iTween.Hash(
			"y", 0 ,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
			) );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.NEXT_AREA );
		
	}
	
	/// <summary>
	/// Draws and reveals an eraser at the desk in Path. It enters OPEN, clears the tints, picks and
	/// pays for the eraser, and moves the camera along that desk's path. It then opens the chair
	/// and drawer, shows the result dialog and ends in RETRY_WAIT, after 6.8 s of waits in total.
	/// </summary>
	private IEnumerator Fase3()
	{
		//状態切り替え
		StateType = STATE_TYPE.OPEN;
		
		//待ち時間
		yield return new WaitForSeconds( 0.3f );
	
		//仮枠色消し
		gachaDesk_0.SetChangeColor( false );
		gachaDesk_1.SetChangeColor( false );
		gachaDesk_2.SetChangeColor( false );
		gachaDesk_3.SetChangeColor( false );
		
		//矢印非表示
		gachaArrow.SetActive(false);
		
		//ダイアログ縮小
		iTween.ScaleTo( selectDialog, iTween.Hash(
			"x", 0,
			"y", 0 ,
			"time", 0.4f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		//キャンセルボタン取る
		iTween.MoveTo( cancelBt, iTween.Hash(
			"x", 300,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		
		//ランダムで消しゴム決定
		SelectEraser();
	
		//待ち時間
		yield return new WaitForSeconds( 0.5f );

		
		//カメラのパス通り移動
		ChangePath();

		//待ち時間
		yield return new WaitForSeconds( 1.0f );
		
		// These are switched off 1.5 s after their shrink and slide started, which covers both
		// animations.
		selectDialog.SetActive(false);
		cancelBt.SetActive(false);
		
		//イス開ける
		if( Path == 0 ){
			gachaDesk_0.OpenChair();
		}
		if( Path == 1 ){
			gachaDesk_1.OpenChair();
		}
		if( Path == 2 ){
			gachaDesk_2.OpenChair();
		}
		if( Path == 3 ){
			gachaDesk_3.OpenChair();
		}
		yield return new WaitForSeconds( 2.0f );
		
		//引き出し鍵開ける
		if( Path == 0 ){
			// Shakes the drawer by up to 0.05 units on each axis for 0.5 s; the drawer opens 0.2 s
			// later, while the shake is still running.
			iTween.ShakePosition(gachaDesk_0.Drawer, iTween.Hash(  "amount", Vector3.one * 0.05f,"time",0.5f));
		}
		if( Path == 1 ){
			iTween.ShakePosition(gachaDesk_1.Drawer, iTween.Hash(  "amount", Vector3.one * 0.05f,"time",0.5f));
		}
		if( Path == 2 ){
			iTween.ShakePosition(gachaDesk_2.Drawer, iTween.Hash(  "amount", Vector3.one * 0.05f,"time",0.5f));
		}
		if( Path == 3 ){
			iTween.ShakePosition(gachaDesk_3.Drawer, iTween.Hash(  "amount", Vector3.one * 0.05f,"time",0.5f));
		}
	
		//待ち時間	
		yield return new WaitForSeconds( 0.2f );
		
		//引き出し開ける
		if( Path == 0 ){
			gachaDesk_0.OpenDrawer();
		}
		if( Path == 1 ){
			gachaDesk_1.OpenDrawer();
		}
		if( Path == 2  ){
			gachaDesk_2.OpenDrawer();
		}
		if( Path == 3 ){
			gachaDesk_3.OpenDrawer();
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.OBJ_HIT05 );
		yield return new WaitForSeconds( 0.7f );

		//スポットライト
		if( gachaLight.CheckNight() == true ){
			// The spotlight is used only when GachaLight chose night, which means an hour from 19
			// to 4, or a debug hour outside the daytime ranges.
			if( Path == 0 )
			{
				gachaDesk_0.spotLight.SetActive( true );
			}
			if( Path == 1 )
			{
				gachaDesk_1.spotLight.SetActive( true );
			}
			if( Path == 2)
			{
				gachaDesk_2.spotLight.SetActive( true );
			}
			if( Path == 3 ){
				gachaDesk_3.spotLight.SetActive( true );
			}
		}


		//ガチャダイアログ枠表示
		gachaDialog.gameObject.SetActive(true);
		
		//待ち時間	
		yield return new WaitForSeconds( 0.8f );
		
		// The dialog frame was switched on 0.8 s earlier; the same eraser and colour flag that the
		// desk received are now shown in it.
		gachaDialog.PopEraser( GetEraser , changeColorFlg );
		gachaDialog.Open();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.GAME_CLEAR );
		
		//待ち時間
		yield return new WaitForSeconds( 1.0f );
		//消しゴム見えない処理
		if( Path == 0 ){
			// One second after the reveal, the eraser on the desk is removed, leaving the one in
			// the dialog in view.
			gachaDesk_0.DeleteEraser();
		}
		if( Path == 1 ){
			gachaDesk_1.DeleteEraser();
		}
		if( Path == 2 ){
			gachaDesk_2.DeleteEraser();
		}
		if( Path == 3 ){
			gachaDesk_3.DeleteEraser();
		}
		//ボタンフレーム表示
		menuFrame.SetActive(true);
		
	//ボタンフレーム表示
		iTween.MoveTo( menuFrame, iTween.Hash(
			"y", 0 ,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
			) );
		// RETRY_WAIT is set only 0.3 s after the menu starts sliding in, so retry cannot start in
		// the middle of that animation.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.NEXT_AREA );
		
		//待ち時間
		yield return new WaitForSeconds(0.3f);
		
		//状態切り替え
		StateType = STATE_TYPE.RETRY_WAIT;
	}
	
	/// <summary>
	/// Handles retry. It closes the result dialog and the last desk's drawer and chair, hides the
	/// menu, and over 2 s moves the camera back to zoomCameraPos, turned to look straight down (x
	/// 90). It then enters SELECT again with the tints, arrow, selection dialog and cancel button,
	/// as in Fase1.
	/// </summary>
	private IEnumerator Fase4()
	{
		//かたづける
		gachaDialog.Close();
		//引き出し閉じる
		if( Path == 0 ){
			gachaDesk_0.CloseDrawer();
			//イスたたむ
			gachaDesk_0.CloseChair();
		}
		if( Path == 1 ){
			gachaDesk_1.CloseDrawer();
			//イスたたむ
			gachaDesk_1.CloseChair();
		}
		if( Path == 2 ){
			gachaDesk_2.CloseDrawer();
			//イスたたむ
			gachaDesk_2.CloseChair();
		}
		if( Path == 3 ){
			gachaDesk_3.CloseDrawer();
			//イスたたむ
			gachaDesk_3.CloseChair();
		}

		//ボタンフレーム非表示
		iTween.MoveTo( menuFrame, iTween.Hash(
			"y", -550 ,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
			) );
		
		//シーンカメラ引き
		iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "x", zoomCameraPos.transform.localPosition.x,
              "y", zoomCameraPos.transform.localPosition.y,
              "z", zoomCameraPos.transform.localPosition.z,
              "time", 2,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutSine
     ) );
		//シーンカメラ上から
		iTween.RotateTo( camera3D.gameObject, iTween.Hash(
              "x", 90,
              "time", 2,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutSine
     ) );
		//待ち時間
		yield return new WaitForSeconds(2.0f);

		// The menu is switched off only after the 2 s wait, once its slide-out has finished.
		menuFrame.SetActive(false);

		// Entering SELECT again lets the desk buttons accept a new pick; Path keeps the previous
		// choice until Click overwrites it.
		StateType = STATE_TYPE.SELECT;
		gachaDesk_0.SetChangeColor( true );
		gachaDesk_1.SetChangeColor( true );
		gachaDesk_2.SetChangeColor( true );
		gachaDesk_3.SetChangeColor( true );
		//消しゴム消す
		gachaDialog.DeleteEraser();
		//ガチャダイアログ枠消す
		gachaDialog.gameObject.SetActive( false );
		//矢印下に
		gachaArrow.SetActive(true);

		//ダイアログ拡大
		selectDialog.SetActive(true);

		// selectDialog still holds the zero scale from Fase3 and cancelBt still sits at x 300, so
		// both animate back in.
		iTween.ScaleTo( selectDialog, iTween.Hash(
			"x", 1,
			"y", 1 ,
			"time", 0.4f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		//キャンセルボタン配置
		cancelBt.SetActive(true);
		iTween.MoveTo( cancelBt, iTween.Hash(
			"x", 0,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		
	}


	//消しゴムの確認
	public void SelectGetEraser()
	{
		// This value from 0 to 99 picks the rarity: below 10 is deluxe (10 %), 10 to 29 is special
		// (20 %), and 30 and up is normal (70 %). For example, 25 gives special.
		int random = UnityEngine.Random.Range(0,100);	//0-99の乱数
		bool playFlg = false;
		bool delFlg = false;
		// type starts at -1 so that each re-roll loop below runs at least once, provided -1 is not
		// in its table.
		int type = -1;
		
		//デバック
		if( eraserDebugFlg == true )
		{
			//デバック
			type = UnityEngine.Random.Range( 0, ERASER_LIST_DEBUG.Length );
			// The debug branch picks a random entry from the debug list. It unlocks nothing and
			// leaves changeColorFlg as it was.
			GetEraser = ERASER_LIST_DEBUG[ type ];

			//高額消しゴムか確認
			for( int i = 0; i < GachaEraserSetting.EraserTable.Length; i++ )
			{
				// Maps the debug object to its EraserTable index by name, also accepting the name
				// with _2 appended. If no name matches, type keeps the random index into the debug
				// list.
				if( GetEraser.name == GachaEraserSetting.EraserTable[ i ].name || GetEraser.name == GachaEraserSetting.EraserTable[ i ].name + "_2" )
				{	
					type = i;	
					break;
				}
			}
	
			//スペシャル
			if( Array.IndexOf( GachaEraserSetting.SPECIAL_ERASER_NUM, type ) != -1 ){
				// An index found in both tables counts as special, because the deluxe check is an
				// else-if.
				playFlg = true;
			}
			//高額
			else if( Array.IndexOf( GachaEraserSetting.DELUXE_ERASER_NUM, type ) != -1 ){
				delFlg = true;
			}
		}
		//抜き取り方法
		else
		{
			//確率高額
			if( random < 10 )
			{
				// Draws indices from 0 to GetEraserMaxNum() - 1 until one is in DELUXE_ERASER_NUM,
				// so the table must hold at least one index in that range for the loop to end.
				delFlg = true;
				//高額ゴムを取得するまでループする
				while( Array.IndexOf (GachaEraserSetting.DELUXE_ERASER_NUM, type) == -1 )
				{
					//消しゴム取得
					type = UnityEngine.Random.Range( 0, SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum() );
				}
			}
			//確率特殊
			else if( random < 30 )
			{
				//特殊ゴムを取得するまでループする
				while( Array.IndexOf( GachaEraserSetting.SPECIAL_ERASER_NUM, type ) == -1 )
				{
					//消しゴム取得
					type = UnityEngine.Random.Range( 0, SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum() );
				}
				// The special and normal loops work the same way against their own tables, and
				// only the special branch sets playFlg.
				playFlg = true;
				
			}
			
			//確率普通
			else
			{
				//普通ゴムを取得するまでループする
				while( Array.IndexOf( GachaEraserSetting.NORMAL_ERASER_NUM, type ) == -1 )
				{
					//消しゴム取得
					type = UnityEngine.Random.Range( 0, SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum() );
				}
			}
			
			//取得済色判定
			if( GameSaveData.IsEraserUnlock( type, GameSaveData.ERASER_COLOR_TYPE.NORMAL ) == true )
			{
				//2色目
				GameSaveData.OpenEraser( type, GameSaveData.ERASER_COLOR_TYPE.COLOR1 );
				// The normal colour is already owned, so the second colour (COLOR1) is unlocked
				// instead. The flag is passed on to GetEraser below and to the desks and dialog.
				changeColorFlg = true;
			}
			else
			{
				//未取得
				GameSaveData.OpenEraser( type, GameSaveData.ERASER_COLOR_TYPE.NORMAL );
				changeColorFlg = false;
			}

			// Fetches the scene object for this index and colour flag from GlobalEraserManager.
			GetEraser = SingletonCustom<GlobalEraserManager>.Instance.GetEraser( type, changeColorFlg ).gameObject;
			Debug.Log ("----GetEraser:" + GetEraser.name + "   changeColorFlg:" + changeColorFlg);

		}

		//消費ポイント
		GameSaveData.ReduceEraserPoint( PLAY_POINT );

	
	
		//仮枠色消し
		gachaDesk_0.ChangeNormalColor();
		// PLAY_POINT has just been deducted in both branches, after ClickTitleButton or ClickRetry
		// checked the balance. All four desks are reset first, so only the chosen desk can carry a
		// rarity colour.
		gachaDesk_1.ChangeNormalColor();
		gachaDesk_2.ChangeNormalColor();
		gachaDesk_3.ChangeNormalColor();
		
		
		//スペシャル
		if( playFlg == true )
		{
			if( Path == 0 ){
				gachaDesk_0.ChangeSpecialColor();
			}
			if( Path == 1 ){
				gachaDesk_1.ChangeSpecialColor();
			}
			if( Path == 2 ){
				gachaDesk_2.ChangeSpecialColor();
			}
			if( Path == 3 ){
				gachaDesk_3.ChangeSpecialColor();
			}

			// Exactly one of the three result frames is left active; the else branch below selects
			// the normal frame.
			normalFrame.SetActive( false );
			specialFrame.SetActive( true );
			deluxeFrame.SetActive( false );


						
		}
		else if( delFlg == true )
		{
			if( Path == 0 ){
				gachaDesk_0.ChangeDeluxeColor();
			}
			if( Path == 1 ){
				gachaDesk_1.ChangeDeluxeColor();
			}
			if( Path == 2 ){
				gachaDesk_2.ChangeDeluxeColor();
			}
			if( Path == 3 ){
				gachaDesk_3.ChangeDeluxeColor();
			}

			
			normalFrame.SetActive( false );
			specialFrame.SetActive( false );
			deluxeFrame.SetActive( true );

		}
		else
		{
			normalFrame.SetActive( true );
			specialFrame.SetActive( false );
			deluxeFrame.SetActive( false );

		}
	}

	
	//消しゴムの確認
	public void SelectEraser()
	{
		//獲得処理
		SelectGetEraser();
		
		// SelectGetEraser runs first, so GetEraser and changeColorFlg are set before the chosen
		// desk receives them.
		if( Path == 0 ){
			gachaDesk_0.PopEraser( GetEraser , changeColorFlg );
		}
		if( Path == 1 ){
			gachaDesk_1.PopEraser( GetEraser , changeColorFlg );
		}
		if( Path == 2 ){
			gachaDesk_2.PopEraser( GetEraser , changeColorFlg );
		}
		if( Path == 3 ){
			gachaDesk_3.PopEraser( GetEraser , changeColorFlg );
		}
		
		
	}
	
	//パス切り替え
	public void ChangePath()
	{
		//左から
		if( Path == 0 ){
			// Each branch moves the camera through its desk's waypoint array over 2.5 s. The
			// rotation to x 60 after the branches runs for every Path, alongside the move.
			iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "path", Path_0,
              "time", 2.5f,
              "easetype", iTween.EaseType.easeOutSine
     		) );
		}
		//左下から
		if( Path == 1 ){
			iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "path", Path_1,
              "time", 2.5f,
              "easetype", iTween.EaseType.easeOutSine
     		) );
		}
		//右下から
		if( Path == 2 ){
			iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "path", Path_2,
              "time", 2.5f,
              "easetype", iTween.EaseType.easeOutSine
     		) );
		}
		//右から
		if( Path == 3 ){
			iTween.MoveTo( camera3D.gameObject, iTween.Hash(
              "path", Path_3,
              "time", 2.5f ,
              "easetype", iTween.EaseType.easeOutSine
     		) );
		}
		//同じ上から
		iTween.RotateTo( camera3D.gameObject, iTween.Hash(
              "x", 60,
              "time", 2.5f,
              "islocal", true,
              "easetype", iTween.EaseType.easeOutSine
     ) );
	}
	
	//クリック左
	public void ClickButton_0()
	{
		// Desk buttons act only in SELECT. Fase3 switches to OPEN inside StartCoroutine, so a
		// second desk press is ignored.
		if( StateType == STATE_TYPE.SELECT )
		{
			Click( 0 );
		}
	}
	
	//クリック左した
	public void ClickButton_1()
	{
		if( StateType == STATE_TYPE.SELECT )
		{
			Click( 1 );
		}
	}
	
	//クリック右した
	public void ClickButton_2()
	{
		if( StateType == STATE_TYPE.SELECT )
		{
			Click( 2 );
		}
	}
	
	//クリック右
	public void ClickButton_3()
	{
		if( StateType == STATE_TYPE.SELECT )
		{
			Click( 3 );
		}
	}
	
	/// <summary>
	/// Click stores the desk index before starting Fase3, which reads Path through SelectEraser,
	/// ChangePath and its own desk branches.
	/// </summary>
	private void Click( int path )
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.OBJ_HIT01 );
		//パス
		Path = path;
		
		//フェーズ3開始
		StartCoroutine( "Fase3" );
	}
	
	
	//ポテンシャルダイアログタイトル押した時
	public void ClickPointDialog()
	{
		// Shrinks the dialog to zero scale but leaves it active; ClickTitleButton and ClickRetry
		// reactivate it and reset its scale when it is shown again.
		iTween.ScaleTo( pointDialog, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
			) );
		pointDialogFlg = false;
	}
	
	//タイトルボタンを押した時
	public void ClickTitle()
	{
		//鏡出していたらBack無効
		if( pointDialogFlg == true )
		{
			return;
		}
		
		//フェード中は無効
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true ){
			// The button is ignored while a scene fade is in progress.
			return;
		}
		
		//シーン遷移	
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE , LoadingManager.FADE_TYPE.OUT );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		// Stops the chime that Fase0 started before the scene is left.
		SingletonCustom<AudioManager>.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}
	
	//リトライボタンを押した時
	public void ClickRetry()
	{
		//鏡出していたらBack無効
		if( pointDialogFlg == true )
		{
			return;
		}
		
		//リトライ待ち以外無効
		if( StateType != STATE_TYPE.RETRY_WAIT )
		{
			// Retry works only once Fase3 has reached RETRY_WAIT.
			return;
		}
		
		//ポイントが足りている時
		if( GameSaveData.GetEraserPoint() >= PLAY_POINT )
		{
			//フェーズ4開始
			StartCoroutine( "Fase4" );
		}
		//足りていない時
		else
		{
			pointDialog.SetActive(true);
			pointDialog.transform.localScale = new Vector3( 0,0,1);
			iTween.ScaleTo( pointDialog, iTween.Hash(
						"x", 1,
			"y", 1 ,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad
				) );
			
			pointDialogFlg = true;
		}
		// The OK sound plays both when the draw restarts and when the points dialog opens.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02 );
	}
	
	//キャンセルボタンを押した時
	public void ClickCancel()
	{
		//クリック待ち以外無効
		if( StateType != STATE_TYPE.SELECT )
		{
			return;
		}
		//フェーズ2開始
		StartCoroutine( "Fase2" );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}
	
	
	//動画広告ダイアログ
	public void ClickMovieAdButton()
	{
		//鏡出していたらBack無効
		if( pointDialogFlg == true )
		{
			return;
		}

		//ダイアログ表示
		SingletonCustom<PointGetManager>.Instance.OpenDialog();

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02 );
	}
	

	//有効になった時に行う処理
	public void OnEnable()
	{
		//所持ポイント更新
		UpdatePointNum();
		// OnEnable runs before Start on first activation, so the point display is filled from save
		// data before Update's 1 s refresh begins. The banner calls pass false for the top
		// position and true for the bottom one.
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP, false );
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
	}

	//所持ポイント更新処理
	public void UpdatePointNum()
	{
		//所持ポイント
		havePoint.transform.Rotate( 0f, 0f, -6f );
		// SetNumber runs while havePoint is turned -6 degrees about z; the +6 on the next step
		// restores the rotation, so the net turn is zero.
		havePoint.SetNumber( GameSaveData.GetEraserPoint().ToString(),
						    -1f , NumberSpriteManager.FONT_TYPE.MAX );
		havePoint.transform.Rotate( 0f, 0f, 6f );
	}
	
	
	//スクリーンショット
	public void ClickScreenShot()
	{
		//スクリーンショット中は２重に押せないように
		if( screenFlg == true ){
			return;
		}

		// The menu is hidden before the capture, which waits for the end of the frame, so the menu
		// does not appear in the shot. Update shows it again once the preview closes in WAIT or
		// RETRY_WAIT.
		menuFrame.SetActive(false);

		StartCoroutine("ScreenShot");
	}

	//スクリーンショット
	private IEnumerator ScreenShot()
	{
		//写真を撮る前に今までのカメラの描画が必要
		yield return new WaitForEndOfFrame();

		//スクリーンショット取得
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot( ref mScreenShotTex, "JPG" );
		
		//写真を撮ったらFlashをONにして終了まで待つ
		yield return new WaitForEndOfFrame();
		
		// Shot filled mScreenShotTex, which Start sized to the screen, through ref and returned a
		// path; that path is handed back to the manager before the preview is shown.
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath( path );

		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot( true );

		// Set only after the preview is shown, which stops a second capture until Update clears it.
		screenFlg = true;
	}
}
