/*
 * Base result panel whose StartMiniGameResult does nothing here; it is virtual so a subclass can
 * present the result. Each time the object is enabled, it starts a coroutine that waits
 * SHOW_AD_DELAY seconds and then shows an interstitial ad, but only if the panel is still active.
 * Every button handler except the LINE share returns early during a scene fade. The buttons lead
 * to the title, the challenge select scene, or a share message chosen by language.
 */
using System.Collections;
using UnityEngine;

public class MiniGame_Result : MonoBehaviour //  ミニゲーム結果表示.
{
    //  ---------------------- 広告表示遅延  ------------------------
    [SerializeField]
    protected float SHOW_AD_DELAY;     //広告インタースティシャル表示遅延


	//リザルト表示
	public void OpenMiniGameResult()
	{
        Debug.Log( "OpenMiniGameResult" );

        // This is the public entry that MiniGame_MiniGame calls after activating the panel, and it
        // hands off to the virtual StartMiniGameResult.
        StartMiniGameResult();
	}

    public virtual void StartMiniGameResult()
    {
    }
	
    void OnEnable()
    {
        // Runs on every enable, so reopening the panel schedules another ad. Deactivating the
        // object stops the running coroutine.
        StartCoroutine( _ShowAd() );
    }

    private IEnumerator _ShowAd()
    {
        // WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds( SHOW_AD_DELAY );

        // Rechecks after the wait so that a panel hidden during the delay shows no ad.
        if ( gameObject && gameObject.activeSelf )
        {
            Debug.Log( "_ShowAd" );
            AdManager.Instance.iMobileSetPercentage( 40 );
            AdManager.Instance.ShowInterstitial(1);
        }
    }

	public void ClickTitleButton()        //　タイトルボタンコールバック関数.
	{
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;

        // リザルトからタイトルに戻る処理.
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
        // The scene change is requested first, then the OK sound plays and the SCHOOL_CHIME effect
        // is stopped so it does not continue into the title.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        SingletonCustom<AudioManager>.Instance.SeStop( AudioManager.SE_INDEX.SCHOOL_CHIME );
	}

    /// <summary>
    /// Share buttons send the same language-dependent message as MiniGame_MiniGame's share
    /// handlers.
    /// </summary>
    public void ClickTwitterButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
            return;

        // 言語による処理分岐
        if( Define.IsEnglishLanguage() )
        {
            AdManager.Instance.ShowShareTwitter( "[DropEraser]" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "Flick! Hit! Push!" + System.Environment.NewLine +
                                                 "Let's play application in good old DropEraser!" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "AppURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }
        else
        {
            AdManager.Instance.ShowShareTwitter( "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine +
                                                 "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine + System.Environment.NewLine +
                                                 "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    public void ClickLineButton()
    {
        // 言語による処理分岐
        if( Define.IsEnglishLanguage() )
        {
            AdManager.Instance.ShowShareLine( "[DropEraser]" + System.Environment.NewLine + System.Environment.NewLine +
                                              "Flick! Hit! Push!" + System.Environment.NewLine +
                                              "Let's play application in good old DropEraser!" + System.Environment.NewLine + System.Environment.NewLine +
                                              "AppURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }
        else
        {
            AdManager.Instance.ShowShareLine( "[消しゴム落とし]" + System.Environment.NewLine + System.Environment.NewLine +
                                              "弾いて！ぶつけて！突き落とせ！" + System.Environment.NewLine +
                                              "懐かしの消しゴム落としをアプリで遊ぼう！" + System.Environment.NewLine + System.Environment.NewLine +
                                              "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.droperaser" );
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 今回挑戦し終わったミニゲーム以外のボタンの処理
    public void ClickChallengeButton()      //ステージ選択に戻るボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;

        // 戻る遷移共通SE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
		
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false );	
    }
}
