/*
 * Shows and drives a dialog that displays the player's saved points and offers reward and video ad
 * buttons. OpenDialog turns on the touch blocker, resizes the dialog from zero to full over 0.5
 * seconds, and sets mDialogShowFlg once that time has passed. Update runs a check once a second.
 * While the flag is set, it asks AdManager for reward points, with UpdatePoint as the callback
 * that saves them, and refreshes the display and button layout. With the dialog hidden, it does
 * this only on the title scene or the single-player selection scene. DialogContract clears the
 * flag, shrinks the dialog, and then hides it and runs callBackEndProcess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointGetManager : SingletonCustom<PointGetManager>
{
	[SerializeField] GameObject mDialogAnchor;
	/// <summary>
	/// Index 0 is used when video ads are available and index 1 otherwise, so the array needs at
	/// least two entries.
	/// </summary>
	[SerializeField] GameObject[] mRewradAnchor;//動画広告の有無によって報酬ボタンの位置が変わる用アンカー
	[SerializeField] NumberSpriteManager mHavePoint;
	[SerializeField] GameObject mTouchBlock;//ダイアログが表示されている間は下のタッチブロックを有効にしておいて閉じるボタンが押されたらブロックを解除する事で誤動作防止
	[SerializeField] GameObject mRewardObj;
	[SerializeField] GameObject mVideoAdsObj;
	/// <summary>
	/// Set only after the opening resize finishes and cleared as soon as closing starts. It
	/// controls the display refresh, the polling while shown, and the button stress.
	/// </summary>
	bool mDialogShowFlg;
	[SerializeField] Object_Stress mRewardButtonStress;//報酬ボタンのストレス
	[SerializeField] GameObject mRewardButton;//報酬ボタン
	/// <summary>
	/// Starts at zero, so the first Update runs the check at once. After each check it waits one
	/// second.
	/// </summary>
	float mPointCheckInterval;//ポイントのチェックを行うタイミング
	
	System.Action callBackEndProcess;

	//*****************************************************
	// ポイントを消費した時に呼ばれる（主にオファーの受け渡し用）
	public void UpdatePoint( int _value )
	{
		//クールタイム中に追加分も含め合計するのでここでloadはしない
		
		//ダイアログが表示されていたら
		//SET HavePoint
		if(mDialogShowFlg == true){
			// Adds _value before the save has it. For example, with 100 saved and 20 added, the
			// display shows 120.
			mHavePoint.SetNumber((GameSaveData.GetEraserPoint() + _value).ToString(), -1f, NumberSpriteManager.FONT_TYPE.MAX);
		}

		GameSaveData.AddEraserPoint(_value);
	}

	void Update()
	{
		//報酬ボタンストレス発動
		mRewardButtonStress.enabled = mDialogShowFlg == true && SingletonCustom<TouchManager>.Instance.CheckHitObject(mRewardButton, 0) == false;
		
		//一秒ごとにポイントをチェック
		mPointCheckInterval -= Time.deltaTime;
		if( mPointCheckInterval <= 0 )
		{
			//ダイアログが表示されていたら
			if(mDialogShowFlg == true){
				AdManager.Instance.GetRewardPoint( UpdatePoint );
				mHavePoint.SetNumber(GameSaveData.GetEraserPoint().ToString(), -1f, NumberSpriteManager.FONT_TYPE.MAX);
				//動画広告アイコンの有無によって動画ボタンの位置を調整
				if( AdManager.Instance.IsVideoAdsEffectively() ){
					mVideoAdsObj.SetActive(true);
					mRewardObj.transform.position = mRewradAnchor[0].transform.position;
				}else{
					mVideoAdsObj.SetActive(false);
					mRewardObj.transform.position = mRewradAnchor[1].transform.position;
				}
			}
			
			// ダイアログが表示されていなければポイント取得キューにいれてすぐに処理する
			if (!mDialogAnchor.activeSelf) {
			    if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE)
						|| (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.ERASER_SELECT)
							&& PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)) {
					// タイトルシーン or 1人で遊ぶ時のお題選択シーン
					// ダイアログが表示されていないのでオファーワールを開けない場所
					AdManager.Instance.GetRewardPoint(UpdatePoint);
				}
			}
			//カウント初期化(インターバル)
			mPointCheckInterval = 1f;
		}
	}

	//ダイアログが表示されているかどうか調べる
	public bool IsOpenDialog()
	{
		// Also true during the open and close resizes, unlike mDialogShowFlg.
		return mDialogAnchor.activeSelf;
	}


	//ダイアログを開く関数
	public void OpenDialog()
	{
		//ブロック作動
		mTouchBlock.SetActive(true);


		//ダイアログを表示
		mDialogAnchor.SetActive(true);
		
		
		//ダイアログのおおきさ初期化
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = CalcManager.mCalcVector3.z = 1;
		mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
		
		//所持ポイント取得
		mHavePoint.SetNumber(GameSaveData.GetEraserPoint().ToString(), -1f, NumberSpriteManager.FONT_TYPE.MAX);
		
		//報酬ボタンストレスリセット
		mRewardButtonStress.Reset();
		
		//一瞬何が表示されてるか分からないので一度スケールを0にしておく
		CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
		// z stays 1 because the tweens below change only X and Y.
		CalcManager.mCalcVector3.z = 1f;
		
		//動画広告アイコンの有無によって動画ボタンの位置を調整
		if( AdManager.Instance.IsVideoAdsEffectively() ){
			mVideoAdsObj.SetActive(true);
			
			mRewardObj.transform.position = mRewradAnchor[0].transform.position;
		}else{
			mVideoAdsObj.SetActive(false);
			
			mRewardObj.transform.position = mRewradAnchor[1].transform.position;
		}
		
		//ダイアログを0から1の大きさまで拡大
		mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;	//一瞬何が表示されてるか分からないので一度スケールを0にしておく
		// The zero-time tween forces the start size to zero. The dialog then grows to full size,
		// overshooting slightly before settling.
		iTween.ScaleTo(mDialogAnchor, iTween.Hash(
															iTween.PARAM_LIST.X, 0f,
															iTween.PARAM_LIST.Y, 0f,
															iTween.PARAM_LIST.TIME, 0f));
		iTween.ScaleTo(mDialogAnchor, iTween.Hash(
															iTween.PARAM_LIST.X, 1f,
															iTween.PARAM_LIST.Y, 1f,
															iTween.PARAM_LIST.TIME, 0.5f,
															iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
		
		//拡大終了後ダイアログ表示フラグをtrue 少し余裕を持ちたいので0.5秒待つ
		StartCoroutine(_OpenDialogFinish());
	}
	
	//ダイアログ表示完了
	public IEnumerator _OpenDialogFinish()
	{	
		yield return new WaitForSeconds(0.5f);
		// The 0.5-second wait matches the open tween, so the flag turns on once the growth ends.
		mDialogShowFlg = true;
	}
	
	//ダイアログを閉じる関数
	public void DialogContract()
	{		
		
		//スケールを戻す（収縮）
		iTween.ScaleTo(mDialogAnchor, iTween.Hash(
															iTween.PARAM_LIST.X, 0f,
															iTween.PARAM_LIST.Y, 0f,
															iTween.PARAM_LIST.TIME, 0.5f,
															iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
		mDialogShowFlg = false;
		//終了後アクティブを戻しておく
		StartCoroutine( DialogClose() );
	}
	
	//ダイアログを閉じる関数
	public IEnumerator DialogClose()
	{
		yield return new WaitForSeconds(0.5f);
		Debug.Log("DialogClose");
		// Hidden only after a wait equal to the shrink time, so the closing tween can play out.
		mDialogAnchor.SetActive(false);
		
		//ブロック解除
		mTouchBlock.SetActive(false);

		//オファー処理完了後の処理(シングルのみ選択フリー)
		if(callBackEndProcess != null)
		{
			// The callback is not cleared here, so it runs again on every later close until reset
			// or replaced.
			callBackEndProcess();
		}
	}

	//承認広告ボタン
	public void ClickRewardButton()
	{
		AdManager.Instance.ShowTapjoyOfferWall();
		Debug.Log("ClickRewardButton");
	}
	
	//動画広告ボタン
	public void ClickMovieAdButton(){
		
		AdManager.Instance.PlayVideoAd(false, null);
		Debug.Log("ClickMovieAdButton");
	}


	// ポイント取得処理後の処理
	public void SetCallBackEndProcess(System.Action _callBack)
	{
	    // Replaces every handler added earlier, whereas AddCallBackEndProcess appends one to them.
	    callBackEndProcess = _callBack;
	}

	// ポイント取得処理後の処理
	public void AddCallBackEndProcess(System.Action _callBack)
	{
	    callBackEndProcess += _callBack;
	}

	// 処理したらリセットする事
	public void ResetCallBackEndProcess()
	{
		callBackEndProcess = null;
	}
}
