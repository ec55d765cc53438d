/*
 * Builds the result screen once, in Start, from the player manager's goal state. A clear shows the
 * run time, the point award and cracker effects, plus a clear reward dialog the first time ever. A
 * failure shows the failure mark and animates the failure sprite in, and Update completes that
 * sprite's fade. The native ad is shown on entry and hidden when another panel covers the screen.
 * It is shown again when the point dialog or the reward dialog closes, and hidden on disable.
 * Scene, ranking, point and share buttons are ignored during a scene fade; the reward close button
 * is not.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リザルト管理
/// </summary>
public class GoEraserResultManager : MonoBehaviour
{
    // クリア報酬受け取ったかのフラグ
    const string PREF_OPEN_CLEAR_REWARD = "PREF_OPEN_CLEAR_REWARD";

    /// <summary>
    /// タイトル名画像
    /// </summary>
    [Header("クリア画像")]
    [SerializeField]
    tk2dSprite clearSprite;

    /// <summary>
    /// 失敗マークのエフェクト
    /// </summary>
    [SerializeField]
    [Header("失敗画像エフェクト")]
    ParticleSystem failedMarkEffect;

    /// <summary>
    /// タイトル名画像の配置位置
    /// </summary>
    [Header("クリア画像表示アンカー")]
    [SerializeField]
    Transform[] clearSpriteAnchor;

    /// <summary>
    /// 現在のタイム用オブジェクト
    /// </summary>
    [Header("現在のタイムオブジェクト")]
    [SerializeField]
    GameObject nowTimeObject;

	/// <summary>
	/// 現在のタイムテキスト
	/// </summary>
    [SerializeField]
    [Header("現在のタイムテキスト")]
    TextMesh nowTimeText;

    /// <summary>
    /// 最高タイム用オブジェクト
    /// </summary>
    [SerializeField]
    [Header("最高タイムオブジェクト")]
    GameObject bestTimeObject;

	/// <summary>
	/// 最高タイムテキスト
	/// </summary>
	[Header("最高タイムテキスト")]
    [SerializeField]
    TextMesh bestTimeText;

    /// <summary>
    /// 獲得ポイントテキスト
    /// </summary>
    [Header("獲得ポイントテキスト")]
    [SerializeField]
    TextMesh getPointText;

    /// <summary>
    /// 獲得ポイント用オブジェクト
    /// </summary>
    [SerializeField]
    [Header("獲得ポイントオブジェクト")]
    GameObject getPointObj;

    /// <summary>
    /// ポイントゲットボタン
    /// </summary>
    [SerializeField]
    [Header("ポイントゲットボタン")]
    GameObject[] pointGetButton;

    /// <summary>
    /// クラッカーのエフェクト
    /// </summary>
    [SerializeField]
    [Header("クラッカーエフェクト")]
    ParticleSystem crackerEffect;

    /// <summary>
    /// 紙吹雪のエフェクト
    /// </summary>
    [SerializeField]
    [Header("紙吹雪エフェクト")]
    ParticleSystem confettiEffect;

    /// <summary>
    /// 新記録報酬獲得文章
    /// </summary>
    [SerializeField]
    [Header("新記録テキスト")]
    TextMesh newRecordText;

    /// <summary>
    /// クリア報酬獲得ダイアログ
    /// </summary>
    [SerializeField]
    [Header("クリア報酬ダイアログ")]
    GameObject clearRewardDialog;

    /// <summary>
    /// ゲーム終了してからのタイム
    /// </summary>
    float failedTime;

    /// <summary>
    /// ベストタイム初期化処理
    /// </summary>
    void Start()
    {
        double bestTime = GameSaveData.GetGoEraserBestTime();
        if (bestTime > 3599)       //  2周目以降は遊べるが99分よりは遅いので表示させない
        {
            bestTimeText.text = "00:00.00";
        }
        else
        {
            // A best time of 3599 seconds or less is formatted as mm:ss.ff from the zero DateTime;
            // for example, 62.25 seconds shows 01:02.25.
            bestTimeText.text = (new System.DateTime()).AddSeconds(GameSaveData.GetGoEraserBestTime()).ToString("mm:ss.ff");
        }
        
        // 最高タイムの表示
        bestTimeObject.SetActive(true);

        // The reward dialog starts hidden; only ShowClearRewardDialog opens it.
        clearRewardDialog.SetActive(false);

        // 消しゴム君がゴールしていたら
        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal())
        {
            nowTimeText.text = SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTime();
            nowTimeObject.SetActive(true);

            // A clear uses anchor 0 and scale 0.45, and a failure uses anchor 1 and scale 1.2, so
            // clearSpriteAnchor needs at least two entries.
            clearSprite.SetSprite("result_clear");
            clearSprite.scale = new Vector3(0.45f, 0.45f, 1);
            clearSprite.transform.localPosition = clearSpriteAnchor[0].localPosition;

			// 新記録だったら
			if (Scene_GoEraser.isNewRecord) {
                // 300 points are added every time a new record reaches this screen. A clear
                // without a record shows 0P and adds nothing.
                getPointText.text = "300P";
                GameSaveData.AddEraserPoint(300);
            } else {
                getPointText.text = "0P";
            }
            getPointObj.SetActive(true);

            // The best time sits at y 260 when the run time and points are shown, and at y 142
            // when they are hidden.
            bestTimeObject.transform.SetLocalPositionY(260f);

            // クラッカーエフェクト再生
            StartCoroutine(_PlayCrackerEffect(0.5f));

            newRecordText.gameObject.SetActive(Scene_GoEraser.isNewRecord);

			// クリア報酬未取得なら
			if (PlayerPrefs.GetInt(PREF_OPEN_CLEAR_REWARD, 0) == 0)
            {
                // The flag is saved before the 0.5 s delay. OnDisable cancels pending invokes, so
                // leaving the screen inside that delay records the reward as opened without the
                // dialog appearing.
                PlayerPrefs.SetInt(PREF_OPEN_CLEAR_REWARD, 1);
                Invoke("ShowClearRewardDialog", 0.5f);
            }
        }
        else
        {
            nowTimeObject.SetActive(false);
            getPointObj.SetActive(false);

            clearSprite.SetSprite("result_failed");
            clearSprite.scale = new Vector3(1.2f, 1.2f, 1);
            clearSprite.transform.localPosition = clearSpriteAnchor[1].localPosition;

            // The failure sprite is made transparent and then scaled down from 3x to its set size
            // by iTween, starting after 0.6 s and lasting 0.5 s. Update raises its alpha.
            bestTimeObject.transform.SetLocalPositionY(142f);

            // アルファを0    
            clearSprite.color = new Color(1, 1, 1, 0);

            // 等倍で素材が出てくる
            iTween.ScaleFrom(clearSprite.gameObject,
                iTween.Hash(
                iTween.PARAM_LIST.X, 3f,
                iTween.PARAM_LIST.Y, 3f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart,
                iTween.PARAM_LIST.DELAY, 0.6f));

            // フェイルのエフェクトを再生
            failedMarkEffect.gameObject.SetActive(true);

            newRecordText.gameObject.SetActive(false);

        }

        // ネイティブ広告を表示
        AdManager.Instance.ShowNativeAd(true);
        // pointGetButton needs at least two entries; on every result the first is shown and the
        // second hidden.
        pointGetButton[0].SetActive(true);
        pointGetButton[1].SetActive(false);
    }

    void Update()
    {
        // Runs only for a failed game, and the goal state is queried again on every frame.
        if (!SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal())
        {
            // failedTime counts from the first failed frame. During the first 0.6 s, which matches
            // the tween delay, the sprite stays transparent.
            failedTime += Time.deltaTime;
            // 等倍に戻ったら
            if (failedTime < 0.6f)
            {

            }
            else if (clearSprite.color.a < 1)      // アニメーションが終了していないなら
            {
                // アルファ上げる
                clearSprite.color = new Color(1, 1, 1, (failedTime - 0.6f) / 0.25f);

                // アルファはここでアニメーションさせる
                if (clearSprite.color.a > 1)
                {
                    // Alpha is (failedTime - 0.6) / 0.25, for example 0.5 at 0.725 s. From 0.85 s
                    // it exceeds 1 and is pinned here, after which the a < 1 check stops the fade.
                    clearSprite.color = new Color(1, 1, 1, 1);
                }
            }
        }
    }

    void OnDisable()
    {
        // ネイティブ広告を非表示
        AdManager.Instance.HideNativeAd(true);

        // Stops a pending ShowClearRewardDialog from firing after this object is disabled.
        this.CancelInvoke();
    }

    /// <summary>
	/// クリア報酬ダイアログを表示
	/// </summary>
    void ShowClearRewardDialog()
    {
        clearRewardDialog.SetActive(true);
        // The dialog needs a child named Object. That child is set to zero scale and tweened back
        // to 1 with easeOutBack over 0.5 s, so it pops in.
        clearRewardDialog.transform.FindChild("Object").SetLocalScale(0f, 0f, 1f);

        iTween.ScaleTo(clearRewardDialog.transform.FindChild("Object").gameObject,
            iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

        // ネイティブ広告を非表示
        AdManager.Instance.HideNativeAd(true);
    }

    /// <summary>
	/// クラッカーエフェクトの制御
	/// </summary>
	IEnumerator _PlayCrackerEffect(float _waitTime)
    {
        // After the wait, both particle systems start together.
        yield return new WaitForSeconds(_waitTime);

        // エフェクト再生
        crackerEffect.Play();
        confettiEffect.Play();

        // 0.25秒毎に クラッカーSE再生
        for (int i = 0; i < 2; i++)
        {
            // Starts sound coroutines with delays of 0 and 0.25 s, so the cracker sound plays
            // twice.
            StartCoroutine(_PlayCrackerSE(i * 0.25f));
        }
    }

    /// <summary>
	/// クラッカーSEの制御
	/// </summary>
	IEnumerator _PlayCrackerSE(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);
    }


    /// <summary>
	/// ボタン押下 : タイトル
	/// </summary>
	public void ClickTitleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        // シーン移動
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
	/// ボタン押下 : リトライ
	/// </summary>
	public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        // シーン移動
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
    /// ボタン押下 : ランキング
    /// </summary>
    public void ClickGoEraserRankingButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        // Instantiating the component clones the whole prefab object, placed at 375, 667. The
        // ranking's CloseRanking shows the native ad again when it closes in the play scene.
        GoEraserRanking ranking = Instantiate((Resources.Load("GoEraserRanking") as GameObject).
            GetComponent<GoEraserRanking>(), Vector3.zero, Quaternion.identity) as GoEraserRanking;
        ranking.transform.SetLocalPositionX(375f);
        ranking.transform.SetLocalPositionY(667f);

        // ネイティブ広告を非表示
        AdManager.Instance.HideNativeAd(true);
    }

    /// <summary>
    /// ボタン押下 : ポイント獲得
    /// </summary>
    public void ClickPointGetButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        SingletonCustom<PointGetManager>.Instance.OpenDialog();
        // The close callback shows the native ad again, pairing with the hide below.
        SingletonCustom<PointGetManager>.Instance.SetCallBackEndProcess(new System.Action(CallBackClosePointGetDialog));

        // ネイティブ広告を非表示
        AdManager.Instance.HideNativeAd(true);
    }

    /// <summary>
    /// ポイントゲットダイアログが閉じた時のコールバック
    /// </summary>
    private void CallBackClosePointGetDialog()
    {
        // ネイティブ広告を表示
        AdManager.Instance.ShowNativeAd(true);
    }

    /// <summary>
    /// ボタン押下 : Twitter
    /// </summary>
    public void ClickTwitterButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // 文章の組み立て
        string shareText = "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine 
            + "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine
            + "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine
            + System.Environment.NewLine
            + "アプリURL : https://store.example/apps/eraser-drop";

        // The two share buttons build identical text and differ only in which AdManager share call
        // receives it.
        AdManager.Instance.ShowShareTwitter(shareText);
        
        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    /// <summary>
    /// ボタン押下 : Line
    /// </summary>
    public void ClickLineButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // 文章の組み立て
        string shareText = "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine 
            + "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine
            + "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine
            + System.Environment.NewLine
            + "アプリURL : https://store.example/apps/eraser-drop";

        AdManager.Instance.ShowShareLine(shareText);

        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }
    
    /// <summary>
    /// ボタン押下 : 報酬閉じる
    /// </summary>
    public void ClickRewardCloseButton()
    {
        // ボタンSE 
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        // Unlike the other buttons, this close path has no fade check.
        clearRewardDialog.SetActive(false);

        // ネイティブ広告を表示
        AdManager.Instance.ShowNativeAd(true);
    }
}
