/*
 * Runs the endless-mode game-over screen: it shows the reached stage, the best stage and points,
 * and plays a new-record animation through the base class's state machine. Init picks the display
 * set and fills the numbers, then sets up ads. Update hides the two icon ads while any dialog or
 * fade is open and shows them again afterwards. The buttons leave the screen, start a new run,
 * show rankings or open share dialogs.
 */
using UnityEngine;
using System.Collections;

public class ResultEndlessFailedManager : StateBaseClass
{
    /// <summary>
    /// Per-display arrays below are indexed by platformNo, so each needs an element at that index.
    /// </summary>
    public tk2dSpriteController[] mTextNewRecord;
    public Vector3 mTextNewRecordDefRot;

    /// <summary>
    /// Decides in ShowEndlessStageNum whether the new-record state is entered.
    /// </summary>
    private bool mNewRecordFlg;

    public tk2dSpriteController[] mHanamaru;

    public GameObject[] mConfettiEffect;

    public NumberSpriteManager[] mNowStageNum;
    public NumberSpriteManager[] mMaxStageNum;

    public NumberExpandEffect mNumberEffectPref;
    private NumberExpandEffect mNumberEffect;

    public NumberSpriteManager[] mGetPointNum;

    /// <summary>
    /// Tracks whether the icon ads are showing, so Update calls the ad layer only when this changes
    /// and not every frame.
    /// </summary>
    private bool mIconAdFlg;

    [SerializeField]
    private GameObject[] resultObjectAnchor;

    private int platformNo;

    public float NEW_RECORD_ROT_DELAY = 0.5f;
    public float NEW_RECORD_ROT_TIME = 1.0f;
    public float NEW_RECORD_ROT = 360;

    /// <summary>
    /// On resume the icon ads are shown again directly; Update closes them at once if a dialog or
    /// fade is still open.
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        ShowImobileIconAd();
    }

    public void ClickMovieAdButton ()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<PointGetManager>.Instance.OpenDialog();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    public override void Init()
    {
        // Display set 0 is used: its anchor is turned on and set 1 is turned off.
        platformNo = 0;
        resultObjectAnchor[0].SetActive(true);
        resultObjectAnchor[1].SetActive(false);
        Debug.Log("Android");

        // A new record means the run just ended went further than the saved best; a tie does not
        // count.
        if (GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData())
        {
            mNewRecordFlg = true;
        }
        else
        {
            mNewRecordFlg = false;
        }

        // The flag must be set before this call, which reads it; it is cleared right after.
        ShowEndlessStageNum();

        mNewRecordFlg = false;

        Debug.Log("Init = " + mNewRecordFlg);

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
        AdManager.Instance.iMobileSetPercentage(30);
        AdManager.Instance.ShowInterstitial(1);

        // Icon ads start closed; Update reopens them on the first frame with no dialog or fade
        // open.
        CloseImobileIconAd();

        AdManager.Instance.ShowReviewDialog();
    }
    
    void Update()
    {
        base.Update();
        // Any one open dialog, screenshot dialog or fade hides the icon ads.
        if (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog()
            || SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg()
            || SingletonCustom<SceneManager>.Instance.GetFadeFlg()
            || SingletonCustom<PointGetManager>.Instance.IsOpenDialog())
        {
            if (mIconAdFlg)
            {
                CloseImobileIconAd();
            }
        }
        else if (!mIconAdFlg)
        {
            ShowImobileIconAd();
        }
    }
    
    public void ShowEndlessStageNum()
    {
        mNowStageNum[platformNo].SetNumber(Scene_Main.GetEndlessStageNum().ToString(),
            0.3f, NumberSpriteManager.FONT_TYPE.MAX);

        mMaxStageNum[platformNo].SetNumber(GameSaveData.LoadEndlessClearData().ToString(),
            0.3f, NumberSpriteManager.FONT_TYPE.MAX);

        // Points are the cleared-area count times 10; for example 4 cleared areas show 40. With no
        // saved count the value is 0.
        mGetPointNum[platformNo].SetNumber((PlayerPrefs.GetInt("AREA_CLEAR_NUM", 0) * 10).ToString(),
        0.3f, NumberSpriteManager.FONT_TYPE.MAX);


        // The zero-time tween snaps the current-stage number to full scale.
        iTween.ScaleTo(mNowStageNum[platformNo].gameObject, iTween.Hash(
                "x", 1f,
                "y", 1f,
                "time", 0f
            ));

        if (mNewRecordFlg)
        {
            SetState(
                StateNewRecordInit,
                StateNewRecord
            );
        }
    }

    /// <summary>
    /// Entry step of the new-record state: it shows the text, the mark and every confetti effect,
    /// starts their scale tweens, and stores the text's resting angle so the spin can end exactly
    /// there.
    /// </summary>
    void StateNewRecordInit()
    {
        mTextNewRecord[platformNo].gameObject.SetActive(true);
        mHanamaru[platformNo].gameObject.SetActive(true);

        for (int i = 0; i < mConfettiEffect.Length; i++)
        {
            mConfettiEffect[i].SetActive(true);
        }

        iTween.ScaleTo(mTextNewRecord[platformNo]
            .gameObject, iTween.Hash(
            "x", 0.8f,
            "y", 0.8f,
            "time", NEW_RECORD_ROT_TIME
        ));
        iTween.ScaleTo(mHanamaru[platformNo]
            .gameObject, iTween.Hash(
            "x", 0.4f,
            "y", 0.4f,
            "time", NEW_RECORD_ROT_TIME
        ));
        mTextNewRecordDefRot = mTextNewRecord[platformNo]
            .transform.rotation.eulerAngles;

        StartCoroutine(_StartShake(NEW_RECORD_ROT_TIME));
    }
    void StateNewRecord()
    {
        CalcManager.mCalcVector3 = mTextNewRecord[platformNo].transform.rotation.eulerAngles;
        // The z angle starts one full turn (360) behind the rest angle and closes in linearly over
        // the spin time; with the 1.0 s default, at 0.5 s it is 180 degrees short.
        CalcManager.mCalcVector3.z = mTextNewRecordDefRot.z - NEW_RECORD_ROT * (1f - mStateTime / NEW_RECORD_ROT_TIME);

        // Once the time is up the state moves to the empty pause state, and the rest angle is used
        // so the text ends unrotated, not off by one frame's step.
        if (mStateTime >= NEW_RECORD_ROT_TIME)
        {
            SetState(
                StatePause, true
            );

            CalcManager.mCalcVector3 = mTextNewRecordDefRot;
        }
        mTextNewRecord[platformNo].transform.rotation =
                    Quaternion.Euler(CalcManager.mCalcVector3);

    }

    void StatePause()
    {
    }

    public void SetNewRecordFlg(bool _flg)
    {
        mNewRecordFlg = _flg;
    }

    public IEnumerator _ShowClearTextEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public IEnumerator _ShowStageNum(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public IEnumerator _StartShake(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public IEnumerator _ShowStarEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public void ClickTitleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.TITLE,
            LoadingManager.FADE_TYPE.OUT);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);

        // The cleared-area count is cleared so the next run's points start from zero.
        PlayerPrefs.SetInt("AREA_CLEAR_NUM", 0);
        PlayerPrefs.Save();

        CloseImobileIconAd();
    }

    public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        // A retry starts a new run from the first area: continue flag off, saved current stage at
        // 0, first-area flag on, and area count cleared.
        PlayerPrefs.SetInt("CONTINUE_FLG", 0);
        PlayerPrefs.Save();

        GameSaveData.SaveEndlessNowData(0);

        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.MAIN,
            LoadingManager.FADE_TYPE.OUT);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);

        Scene_SingleAreaSelect.SetStartFirstAreaFlg(true);

        PlayerPrefs.SetInt("AREA_CLEAR_NUM", 0);
        PlayerPrefs.Save();

        CloseImobileIconAd();
    }

    public void ClickRankingButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        // The score is sent only for runs started from the first area.
        if (Scene_SingleAreaSelect.GetStartFirstAreaFlg())
        {
            GameCenterManagerCustom.instance.SubmitLeaderBoard(
                        GameSaveData.ENDLESS_DATA_LEADER_BOARD_NO,
                        GameSaveData.LoadEndlessNowData());
        }

        // If not connected, the click only starts a connection; the leaderboard opens on a later
        // click.
        if(GameCenterManagerCustom.instance.IsConnect())
        {
            if (Scene_SingleAreaSelect.GetStartFirstAreaFlg())
            {
                GameCenterManagerCustom.instance.SubmitLeaderBoard(
                        GameSaveData.ENDLESS_DATA_LEADER_BOARD_NO,
                        GameSaveData.LoadEndlessNowData());
            }

            GameCenterManagerCustom.instance.ShowLeaderBoard();
        }
        else
        {
            GameCenterManagerCustom.instance.Connect();
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    public void ClickTwitterButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        
        // The message text is chosen by the language setting.
        if (Define.IsEnglishLanguage())
        {
            AdManager.Instance.ShowShareTwitter(
            "[DropEraser]"
            + System.Environment.NewLine + System.Environment.NewLine
            + "Flick! Hit! Push!"
            + System.Environment.NewLine
            + "Let's play application in good old DropEraser!"
            + System.Environment.NewLine + System.Environment.NewLine
            + "AppURL : https://apps.example/droperaser");
        }
        else
        {
            AdManager.Instance.ShowShareTwitter(
            "[消しゴム落とし]"
            + System.Environment.NewLine + System.Environment.NewLine
            + "弾いて！ぶつけて！突き落とせ！"
            + System.Environment.NewLine
            + "懐かしの消しゴム落としをアプリで遊ぼう！"
            + System.Environment.NewLine + System.Environment.NewLine
            + "アプリURL : https://apps.example/droperaser");
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    public void ClickLineButton()
    {
        
        if (Define.IsEnglishLanguage())
        {
            AdManager.Instance.ShowShareLine(
            "[DropEraser]"
            + System.Environment.NewLine + System.Environment.NewLine
            + "Flick! Hit! Push!"
            + System.Environment.NewLine
            + "Let's play application in good old DropEraser!"
            + System.Environment.NewLine + System.Environment.NewLine
            + "AppURL : https://apps.example/droperaser");
        }
        else
        {
            AdManager.Instance.ShowShareLine
            ("[消しゴム落とし]"
            + System.Environment.NewLine + System.Environment.NewLine
            + "弾いて！ぶつけて！突き落とせ！"
            + System.Environment.NewLine
            + "懐かしの消しゴム落としをアプリで遊ぼう！"
            + System.Environment.NewLine + System.Environment.NewLine
            + "アプリURL : https://apps.example/droperaser");
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    /// <summary>
    /// Opens icon ad slots 0 and 1 at two horizontal positions with the same remaining settings.
    /// </summary>
    private void ShowImobileIconAd()
    {
        AdManager.Instance.ShowIMobileIcon(0, 0.28f, 0.2f, 1, 55);

        AdManager.Instance.ShowIMobileIcon(1, 0.8f, 0.2f, 1, 55);

        mIconAdFlg = true;
    }

    private void CloseImobileIconAd()
    {
        // Closes both slots, 0 and 1, opened by ShowImobileIconAd.
        for (int i = 0; i < 2; i++)
        {
            AdManager.Instance.ShowIMobileIcon(i, false);
        }

        mIconAdFlg = false;
    }
}
