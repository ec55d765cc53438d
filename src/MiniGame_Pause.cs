/*
 * Pause menu panel. Enabling it sets mSoundButton's texture from the current SE flag, plays a
 * button sound and shows a bottom banner ad. Each button handler returns early while a scene fade
 * runs, plays the OK sound, and then does one of four things: changes scene, resumes by hiding the
 * panel and clearing the pause level, opens help, or toggles sound. The texture name comes from
 * the same four-way choice of on or off and English or Japanese in both OnEnable and
 * ClickSoundButton.
 */
using UnityEngine;

public class MiniGame_Pause : MonoBehaviour //  ポーズクラス.
{
	//--------------------------------------------------------------------------------------//
	//-- 変数宣言 --//
	// ボタン表示用の変数群.
    public tk2dButtonController mSoundButton;

	//-------------------------------------------------------------------------------------//
	//--   関数宣言    --//
    public void OnEnable()
    {
        // Only the SE flag decides the texture and whether BGM is stopped. This works because
        // ClickSoundButton always reverses the BGM and SE flags together.
        if( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
        {
            // 言語によって切り替え.
            if( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName   = "btn_sound_off_english";
            }
            else
            {
                mSoundButton.TextureName   = "btn_sound_off";
            }
            
            SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM );
        }
        else
        {
            // 言語によって切り替え.
            if( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName   = "btn_sound_on_english";
            }
            else
            {
                mSoundButton.TextureName   = "btn_sound_on";
            }
        }

        // ボタンSE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

        //バナー広告表示
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
    }

    public void ClickSteseleButton()      //　ステージ選択ボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;

        // 戻る遷移共通SE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        
        // Does the same transition as ClickChallengeButton.
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false );		
    }

    public void ClickResumeButton()       //　再開ボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;

        // 戻る遷移共通SE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
		
        // The panel hides itself before the pause level drops to NONE. The top banner is hidden
        // and the bottom one shown, and OnEnable runs again only when the panel is reopened.
        gameObject.SetActive( false );
		
        // ポーズフラグをオフにする.
        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );

        // バナー広告非表示
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);

        // バナー広告表示
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }
	
    public void ClickRetryButton()        //  リトライボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;
            
        // 戻る遷移共通SE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        
        // Reloads the mini game scene and sets the static gsMiniGameRetry flag for that scene to
        // read.
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false );
        
        Scene_MiniGame.gsMiniGameRetry  = true;
    }
    
    public void ClickHelpButton()        //　ヘルプボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;
		
        // ボタンOK音.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );

        SingletonCustom<Scene_Help>.Instance.ShowHelp();
    }
    

    // サウンドのオンオフ制御.
    public void ClickSoundButton()
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;

        // SEとBGMの フラグ 逆転.
        SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
        // Both flags flip together, and the new SE flag then picks the texture and either stops
        // BGM or restarts MAIN_00. For example, going from on to off shows the off texture and
        // stops BGM.
        SingletonCustom<AudioManager>.Instance.ReverseSeFlg();
        
        if( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
        {
            // 言語によって切り替え.
            if( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName   = "btn_sound_off_english";
            }
            else
            {
                mSoundButton.TextureName   = "btn_sound_off";
            }
            
            SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM );
        }
        else
        {
            // 言語によって切り替え.
            if( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName   = "btn_sound_on_english";
            }
            else
            {
                mSoundButton.TextureName   = "btn_sound_on";
            }
            
            SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_00, true, 0f, 0.5f, 1f );
        }

        // SE 再生.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }
    
    /// <summary>
    /// Returns to the title scene after the OK sound, guarded against fades like the other buttons.
    /// </summary>
    public void ClickTitleButton()        //　タイトルボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;
          
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false );
    }
    public void ClickChallengeButton()      //ステージ選択に戻るボタンコールバック関数.
    {
        if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) 
            return;
        // 戻る遷移共通SE.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
		
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false );	
    }
}
