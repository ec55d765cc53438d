/*
 * Runs the online ranking screen: Show slides six UI frames in, then fetches the overall ranking
 * by club, whose callback works out tied ranks and fills three pie charts. The daily ranking is a
 * two-step request: the server time is fetched first, and its callback then asks for the daily
 * list and spawns a separate OnlineDailyRanking view. Every request is refused while NiftyNetwork
 * reports an access in progress. After the overall ranking is shown, a short countdown in
 * updateInterval also blocks new requests. Each callback hides the access dialog that was shown
 * when the request went out, and shows the failure dialog on error.
 */
using UnityEngine;

public class OnlineRanking : MonoBehaviour
{
	public Color[] RankingColor;

	[SerializeField]
	private Scene_Online sceneOnline = null;
	[SerializeField]
	private GameObject Frame = null;
	[SerializeField]
	private OnlineChart addressChart = null;
	[SerializeField]
	private OnlineChart clubChart = null;
	[SerializeField]
	private OnlineChart subjectChart = null;

	[SerializeField]
	private GameObject textFrame = null;
	[SerializeField]
	private GameObject addressFrame = null;
	[SerializeField]
	private GameObject clubFrame = null;
	[SerializeField]
	private GameObject subjectFrame = null;
	[SerializeField]
	private GameObject buttonFrame = null;
	[SerializeField]
	private GameObject privacyPolicyFrame = null;

	[SerializeField]
	private OnlineDailyRanking DailyRanking = null;
	private OnlineDailyRanking onlineDailyRanking = null;
	/// <summary>
	/// Set to true once daily data arrives, and never read in this class.
	/// </summary>
	private bool dailyAccess = false;
	[SerializeField]
	private GameObject dailyParent = null;

	/// <summary>
	/// Countdown in seconds, lowered by Update. ClickGetRanking and GetDairyRanking do nothing
	/// while it is above zero. It starts at 1.0 and is reset to 1.5 after each overall ranking is
	/// drawn.
	/// </summary>
	private float updateInterval = 1.0f;  //表示までの更新時間（ボタンを押してから）

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(updateInterval > 0.0f){
			updateInterval -= Time.deltaTime;
		}
		else {
			// Clamps the timer so that a frame's deltaTime never leaves it negative.
			updateInterval = 0.0f;
		}
	}

	///////ランキング設定///////
	public bool toDayFlg = true;			//日次ランキング_今日かどうか

	//共有設定をクリック
	private void ClickSetRanking()
	{
		//送信。結果をコールバック

		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		if(NiftyNetwork.Instance.GetAccessFlg()){
			//アクセス中だけど使わない
			return;
		}

		//ランキング送信と公開、日次タイムを渡す
		NiftyNetwork.Instance.CallSetRanking(CallbackTest);
		// This dialog is hidden again by CallbackTest, on success and on failure alike.
		sceneOnline.accessDialog.Show(false, true);
	}
	////////////////////////

	///////ランキング取得///////

	//ランキング表示もうひとつのクリック
	private void ClickGetRanking()
	{
		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		if(NiftyNetwork.Instance.GetAccessFlg()){
			return;
		}

		if(updateInterval > 0.0f){
			return;
		}

		GetRanking();
	}

	//ランキング表示をクリック
	public void ClickGetDairyRanking()
	{
		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		toDayFlg = true;
		GetDairyRanking();
	}

	//日次ランキング
	public void GetDairyRanking()
	{
		if(NiftyNetwork.Instance.GetAccessFlg()){
			return;
		}

		if(updateInterval > 0.0f){
			return;
		}

		// Hides the previous daily ranking view before a new one is spawned in
		// CallbackDailyRanking.
		if(onlineDailyRanking != null){
			onlineDailyRanking.Hide();
		}

		//TimeStampを取得後、ランキングを取りに行く
		NiftyNetwork.Instance.CallNowTime(CallbackTime);
		sceneOnline.accessDialog.Show(false, true);
	}

	//ランキングの取得
	private void GetRanking()
	{
		if(NiftyNetwork.Instance.GetAccessFlg()){
			return;
		}

		NiftyNetwork.Instance.CallGetOverallRanking(NiftyNetwork.RANKING_KIND.CLUb, CallbackGetOverallRanking);
		sceneOnline.accessDialog.Show(false, true);
	}

	//メインへ戻る
	private void ClickReturn()
	{
		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

		if(NiftyNetwork.Instance.GetAccessFlg()){
			return;
		}
		sceneOnline.ToMain(0.5f);
	}
	//////////////////////

	//登場アニメ
	public void Show()
	{
		// Frames are parked off screen before the frame is made visible, and old chart slices are
		// cleared. ShowInvoke then slides everything in after 0.5 s and starts the fetch.
		Frame.SetActive(true);
		ShowInit();
		DeletePieChart();

		Invoke("ShowInvoke", 0.5f);

		// Saves the previous state before switching, so the scene can tell which screen it came
		// from.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.RANKING;
	}

	//UI初期化
	private void ShowInit()
	{
		// Start positions for the slide-in: top frames sit at y 600, chart frames at y -1000 and
		// buttons at y -300. Hide tweens back to these same values.
		textFrame.transform.localPosition = new Vector3(0, 600, textFrame.transform.localPosition.z);
		addressFrame.transform.localPosition = new Vector3(0, 600, addressFrame.transform.localPosition.z);
		clubFrame.transform.localPosition = new Vector3(0, -1000, clubFrame.transform.localPosition.z);
		subjectFrame.transform.localPosition = new Vector3(0, -1000, subjectFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
		privacyPolicyFrame.transform.localPosition = new Vector3(0, 600, privacyPolicyFrame.transform.localPosition.z);
	}

	//登場_移動
	private void ShowInvoke()
	{
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(addressFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(clubFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(subjectFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(privacyPolicyFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		// The overall ranking is only requested once the slide-in has begun, not in Show itself.
		GetRanking();
	}

	//退場
	public void Hide(float time)
	{
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 600f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(addressFrame, iTween.Hash("x", 0, "y", 600f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(clubFrame, iTween.Hash("x", 0, "y", -1000f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(subjectFrame, iTween.Hash("x", 0, "y", -1000f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(privacyPolicyFrame, iTween.Hash("x", 0, "y", 600f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		// Deactivates the frame after the caller's delay. A delay shorter than the 0.4 s tween
		// cuts the slide-out short.
		Invoke("HideInvoke", time);
	}

	//退場_消す
	private void HideInvoke()
	{
		Frame.SetActive(false);
	}

	//円グラフ消す
	private void DeletePieChart()
	{
		addressChart.Delete();
		clubChart.Delete();
		subjectChart.Delete();
	}

	//仮ランキング設定状況送信の帰り
	public void CallbackTest(NiftyNetwork.ReturnValue value)
	{
		//デバッグ用で失敗
	    if(sceneOnline.debugFailed.DebugFailedFlg){
	        // Debug switch: forces the failure path for this response, then calls ClickSwitch on
	        // the debug control.
	        value.success = false;
	        sceneOnline.debugFailed.ClickSwitch();
	    }

		sceneOnline.accessDialog.Hide();
		if(value.success){
		}
		else {
			//アクセスに失敗ダイアログ表示
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}
	}

	//全体ランキングの帰り
	public void CallbackGetOverallRanking(NiftyNetwork.ReturnRanking ranking)
	{
		//デバッグ用で失敗
	    if(sceneOnline.debugFailed.DebugFailedFlg){
	        ranking.success = false;
	        sceneOnline.debugFailed.ClickSwitch();
	    }

		sceneOnline.accessDialog.Hide();
		if(ranking.success){
		}
		else {
			//アクセス失敗ダイアログ
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}

		//順位付け_今を
		for(int i = 0 ; i < ranking.address.returnData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.address.returnData[i].num == ranking.address.returnData[j].num){
					rank = j;
				}
			}
			ranking.address.returnData[i].rank = rank;
		}
		for(int i = 0 ; i < ranking.address.beforeData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.address.beforeData[i].num == ranking.address.beforeData[j].num){
					rank = j;
				}
			}
			ranking.address.beforeData[i].rank = rank;
		}
		for(int i = 0 ; i < ranking.club.returnData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.club.returnData[i].num == ranking.club.returnData[j].num){
					rank = j;
				}
			}
			ranking.club.returnData[i].rank = rank;
		}
		for(int i = 0 ; i < ranking.club.beforeData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.club.beforeData[i].num == ranking.club.beforeData[j].num){
					rank = j;
				}
			}
			ranking.club.beforeData[i].rank = rank;
		}
		for(int i = 0 ; i < ranking.subject.returnData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.subject.returnData[i].num == ranking.subject.returnData[j].num){
					rank = j;
				}
			}
			ranking.subject.returnData[i].rank = rank;
		}
		for(int i = 0 ; i < ranking.subject.beforeData.Length ; i ++){
			int rank = i;
			for(int j = i ; j >= 0 ; j --){
				if(ranking.subject.beforeData[i].num == ranking.subject.beforeData[j].num){
					rank = j;
				}
			}
			ranking.subject.beforeData[i].rank = rank;
		}

		addressChart.Show(ranking.address);
		clubChart.Show(ranking.club);
		subjectChart.Show(ranking.subject);
		// Longer than the starting value of 1.0, so a fresh result stays on screen for at least
		// 1.5 s before another fetch is accepted.
		updateInterval = 1.5f;

		//ヘルプダイアログの表示（ランキング）
		if(PlayerPrefs.GetInt("DEFINE_FIRST_HELP_RANKING", 0) == 0){
			sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_RANKING", 1);
		}
	}

	//TimeStampの帰り
	public void CallbackTime(NiftyNetwork.ReturnTime time)
	{
		if(time.success){		//成功
			// The offset given to CallGetDailyRanking is chosen by toDayFlg: 0 when it is set, -1
			// otherwise.
			if(toDayFlg){
				NiftyNetwork.Instance.CallGetDailyRanking(0, CallbackDailyRanking);
			}
			else {
				NiftyNetwork.Instance.CallGetDailyRanking(-1, CallbackDailyRanking);
			}
		}
		else{					//失敗
			//アクセス失敗ダイアログ
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}
	}

	//日次ランキング取得の帰り
	public void CallbackDailyRanking(NiftyNetwork.ReturnDailyRanking value)
	{
		//デバッグ用で失敗
	    if(sceneOnline.debugFailed.DebugFailedFlg){
	        value.success = false;
	        sceneOnline.debugFailed.ClickSwitch();
	    }

		sceneOnline.accessDialog.Hide();
		if(value.success){
		}
		else {
			//アクセス失敗ダイアログ
			sceneOnline.accessDialog.Hide();
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
			return;
		}

		// Only reached on success, so a failed request leaves the previous view hidden and creates
		// no new one.
		dailyAccess = true;

		//日次ランキング表示
		onlineDailyRanking = (OnlineDailyRanking)Instantiate(DailyRanking, new Vector3(), new Quaternion());
		onlineDailyRanking.transform.parent = dailyParent.transform;
		onlineDailyRanking.transform.localPosition = Vector3.zero;
		// Gives the spawned view a reference back to this component.
		onlineDailyRanking.onlineRanking = GetComponent<OnlineRanking>();
		onlineDailyRanking.Show(toDayFlg, value.userList, value.count);

		// Assigned after Show. OnlineRankingUser only reads mSelectPuckManager in
		// CreateSelectEraser, which runs on a delayed Invoke.
		onlineDailyRanking.user.mSelectPuckManager = sceneOnline.GetComponent<SelectPuckManager>();
	}
}
