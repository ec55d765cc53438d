/*
 * Drives the ranking popup. On Start it hides the ranking view and the bottom banner, then
 * contacts the server through NiftyNetwork. If a score or a name change is waiting, it sends the
 * best time first. The send path chains login, user-data lookup and rank submission through
 * callbacks. On failure, each callback hides the access dialog, restores the banner and offers a
 * retry dialog. Every successful path ends in CallServer, whose callback with state 0 asks the
 * item manager for the ranking. Buttons and the Escape key are ignored while a request, a scene
 * fade or a dialog is in progress.
 */
using UnityEngine;
using System;

/// <summary>
/// ゲーム中のランキング管理
/// </summary>
public class GoEraserRanking : MonoBehaviour {

    /// <summary>
    /// Receives the rank request once the server check returns state 0; ShowRanking is its only use
    /// in this class.
    /// </summary>
    [SerializeField]
	[Header("ランキングリスト")]
	Ranking_ItemManager mItemManager;

    [SerializeField]
	[Header("自分の順位用帯画像")]
	Sprite[] mMyRankBandTex;

    /// <summary>
    /// ランキングのオブジェクト
    /// </summary>
    [SerializeField]
    GameObject rankObject;

    /// <summary>
    /// 接続ダイアログのオブジェクト
    /// </summary>
    [SerializeField]
    OnlineAccessDialog accessDialog;

    #region 初期化

    void Start()
    {
        // The ranking view starts hidden, and ClickCloseButton and ClickPrivacyPolicyButton do
        // nothing until it is active again.
        rankObject.SetActive(false);

        // バナー広告を停止
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);

        StartNetWork();
    }

    /// <summary>
    /// 通信開始
    /// </summary>
    private void StartNetWork()
    {
        // ダイアログを表示
        accessDialog.Show(false, true);

        // 未送信のスコアも名前の変更もない
        if (PlayerPrefs.GetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 0) == 0 && PlayerPrefs.GetInt("DEFINE_CHANGED_NAME", 0) == 0)
        {
            // サーバと通信
            SingletonCustom<NiftyNetwork>.Instance.CallServer(CallbackServer);
            return;
        }
        // 登録済みかつタイムが登録条件を満たしている
        else if (GameSaveData.GetGoEraserBestTime() <= 3599d
            && SingletonCustom<NiftyNetwork>.Instance.IsSignUp())
        {
            // Sending needs a signed-up account and a best time of at most 3599 seconds. When
            // either check fails, the pending flags stay set and the code below only fetches the
            // ranking, so the send is tried again the next time the popup opens.
            SendScoreRanking();
            return;
        }

        // サーバと通信
        SingletonCustom<NiftyNetwork>.Instance.CallServer(CallbackServer);
    }

    /// <summary>
    /// サーバと通信完了時のコールバック
    /// </summary>
    /// <param name="value">返り値</param>
    private void CallbackServer(NiftyNetwork.ReturnServer value)
    {
        // 通信に失敗した場合
        if (value.success == false)
        {
            // Failure hides the access dialog and restores the banner before the retry prompt. The
            // object and method-name arrays line up with the two labels, so the yes answer reruns
            // StartNetWork from the flag check and the no answer closes the popup.
            accessDialog.Hide();
            // バナー広告を表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog
                ("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?",
                new GameObject[] { this.gameObject, this.gameObject },
                new string[] { "StartNetWork", "CloseRanking" },
                new string[] { "はい", "いいえ" }, -1f, false, 0.3f);
            return;
        }

        int status = value.state;
        // Any state other than 0 gets the same handling and retry prompt as a failed connection.
        switch (status)
        {
            case 0:
                ShowRanking();
                break;

            default:
                accessDialog.Hide();
                // バナー広告を表示
                AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog
                    ("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?",
                    new GameObject[] { this.gameObject, this.gameObject },
                    new string[] { "StartNetWork", "CloseRanking" },
                    new string[] { "はい", "いいえ" }, -1f, false, 0.3f);
                break;
        }
    }

    /// <summary>
    /// ランキング送信
    /// </summary>
    void SendScoreRanking()
    {
        // ログイン済み
        if (SingletonCustom<NiftyNetwork>.Instance.IsLogin())
        {
            // The stored object ID selects whose data is read; CallbackGetUserData then sends the
            // rank under the user name returned for it.
            string objectID = PlayerPrefs.GetString("DEFINE_OBJECTID", string.Empty);
            SingletonCustom<NiftyNetwork>.Instance.CallGetUserData(objectID,
                CallbackGetUserData);
        }
        else
        {
            // Without a login, CallLogIn runs first, and its callback continues to the same
            // user-data request.
            SingletonCustom<NiftyNetwork>.Instance.CallLogIn(CallbackLogIn);
        }
    }

    /// <summary>
    /// ログイン完了時のコールバック
    /// </summary>
    /// <param name="value">返り値</param>
    private void CallbackLogIn(NiftyNetwork.ReturnValue value)
    {
        // 通信に失敗した場合
        if (value.success == false)
        {
            // Failures anywhere in the send chain retry from SendScoreRanking rather than
            // StartNetWork, so the pending-flag and time checks are not repeated.
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog
                ("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?", 
                new GameObject[] { this.gameObject, this.gameObject }, 
                new string[] { "SendScoreRanking", "CloseRanking" },
                new string[] { "はい", "いいえ" }, -1f, false, 0.3f);

            accessDialog.Hide();
            // バナー広告を表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
            return;
        }

        string objectID = PlayerPrefs.GetString("DEFINE_OBJECTID", string.Empty);
        SingletonCustom<NiftyNetwork>.Instance.CallGetUserData(objectID, CallbackGetUserData);
    }

    /// <summary>
    /// ユーザデータ取得完了時のコールバック
    /// </summary>
    /// <param name="value">返り値</param>
    private void CallbackGetUserData(NiftyNetwork.ReturnValue value)
    {
        // 通信に失敗した場合
        if (value.success == false)
        {
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog
                ("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?",
                new GameObject[] { this.gameObject, this.gameObject },
                new string[] { "SendScoreRanking", "CloseRanking" },
                new string[] { "はい", "いいえ" }, -1f, false, 0.3f);

            accessDialog.Hide();
            // バナー広告を表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
            return;
        }

        // タイムを変換
        DateTime time = new DateTime();
        // The seconds are added to the zero DateTime so they can be formatted as a clock time; for
        // example, 75.5 seconds produces the text 01:15.50.
        time = time.AddSeconds(GameSaveData.GetGoEraserBestTime());

        SingletonCustom<NiftyNetwork>.Instance.CallSendGoEraserRank
            (value.userName, time.ToString("mm:ss.ff"), true, CallbackSendRank);
    }

    /// <summary>
    /// ランク送信完了時のコールバック
    /// </summary>
    /// <param name="value">返り値</param>
    private void CallbackSendRank(NiftyNetwork.ReturnSendGoEraserRank value)
    {
        // 通信に成功した場合
        if (value.success)
        {
            Debug.Log("ランクを送信しました");
        }
        else
        {
            Debug.Log("通信に失敗しました");

            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog
                ("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?",
                new GameObject[] { this.gameObject, this.gameObject },
                new string[] { "SendScoreRanking", "CloseRanking" },
                new string[] { "はい", "いいえ" }, -1f, false, 0.3f);

            accessDialog.Hide();
            // バナー広告を表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
            return;
        }

        // Both pending flags are cleared only after a successful send. A failed or abandoned send
        // is therefore attempted again on the next open.
        PlayerPrefs.SetInt("DEFINE_GO_ERASER_SCORE_UNSENT", 0);
        PlayerPrefs.SetInt("DEFINE_CHANGED_NAME", 0);

        // 完了したのでランキングを取得
        SingletonCustom<NiftyNetwork>.Instance.CallServer(CallbackServer);
    }

    #endregion // 初期化

    /// <summary>
    /// ランキングを閉じる
    /// </summary>
    void CloseRanking()
    {
        // Destroy takes effect at the end of the frame, so the ad calls below still run.
        Destroy(this.gameObject);
        // ゴーイレーサーシーンなら
        if (SingletonCustom<SceneManager>.Instance.
            CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE))
        {
            // ネイティブ広告を表示
            AdManager.Instance.ShowNativeAd(true);
        }
        AdManager.Instance.HideNativeAd(false);
    }

    void Update()
    {
        // Android戻るボタン
        if (Input.GetKeyDown(KeyCode.Escape) && IsButtonActive())
        {
            // Escape doubles as the Android back key. ClickCloseButton repeats the IsButtonActive
            // check and also requires the ranking view to be active.
            ClickCloseButton();
        }
    }

    #region ボタン処理

    /// <summary>
    /// ボタン押下 : 閉じる
    /// </summary>
    public void ClickCloseButton()
    {
        if (!IsButtonActive())
            return;

        // データがあるなら
        if (rankObject.activeSelf)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
            CloseRanking();
        }
    }

    /// <summary>
    /// ボタン押下 : 個人情報の取り扱いについて
    /// </summary>
    public void ClickPrivacyPolicyButton()
    {
        if (!IsButtonActive())
            return;

        // データがあるなら
        if (rankObject.activeSelf)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
            // Opens the agreement page externally, again only once the ranking view is active and
            // no request, fade or dialog is in progress.
            Application.OpenURL("https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html");
        }
    }

    #endregion // ボタン処理

    #region social

    /// <summary>
    /// ランキング表示
    /// </summary>
	public void ShowRanking()
    {
        mItemManager.RequestGetRank();
    }

    #endregion // social

    /// <summary>
    /// ボタンが押せるかどうかの取得
    /// </summary>
    /// <returns>ボタンが押せるかどうか</returns>
    bool IsButtonActive()
    {
        // 通信中ではなく、フェード中でもなく、ダイアログが表示されていない
        return !SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()
            && !SingletonCustom<SceneManager>.Instance.GetFadeFlg()
            && !SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog();
    }

}
