/*
 * Plays the endless-mode clear screen as a timed sequence each time it is enabled. The clear text
 * grows in, its effect fires near the end of the growth, and then the current stage number shows,
 * shrinks and shakes the backdrop. Coroutine waits are built from the same public timing values as
 * the tween delays, so the steps stay in line when those values are tuned.
 */
using UnityEngine;
using System.Collections;

public class ResultEndlessClearManager : MonoBehaviour
{
    public GameObject mClearText;

    public ParticleSystem mClearTextApperEffect;
    public ParticleSystem mClearTextEffect;

    public GameObject mClearBack;

    /// <summary>
    /// One number display per area, indexed by the endless area number; that number must be a valid
    /// index.
    /// </summary>
    public NumberSpriteManager[] mStageNum;

    private int mAreaNo;

    public float SCALE_TIME = 0.5f;
    public float STAR_SCALE = 0.3f;
    public float SCALE_DELAY = 0.3f;
    public float DIRECTION_DELAY = 0.5f;
    public float CLEAR_TEXT_EXPAND_TIME = 1.0f;

    public float SHAKE_POWER = 5f;

    public void OnEnable() {
        // The zero-time tween snaps the text to zero scale so the grow tween below always starts
        // from nothing, even on re-enable.
        iTween.ScaleTo(mClearText.gameObject, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 0
        ));
        iTween.ScaleTo(mClearText.gameObject, iTween.Hash(
            "x", 1,
            "y", 1,
            "time", CLEAR_TEXT_EXPAND_TIME
        ));

        mClearTextApperEffect.Play();

        // With the default 1.0 s growth, the sparkle starts at 0.8 s, shortly before the text
        // reaches full size.
        StartCoroutine(_ShowClearTextEffect(CLEAR_TEXT_EXPAND_TIME * 0.8f));

        mAreaNo = Scene_Main.GetEndlessAreaNum();
        ShowEndlessStageNum();
    }

    public void ShowEndlessStageNum()
    {
        int NowStage = Scene_Main.GetEndlessStageNum();

        // The number is written while hidden (alpha 0) and shown later by _ShowStageNum.
        mStageNum[mAreaNo].SetNumber(NowStage.ToString(),
            3.0f, NumberSpriteManager.FONT_TYPE.MAX);
        mStageNum[mAreaNo].SetAlpha(0);

        iTween.ScaleTo(mStageNum[mAreaNo].gameObject, iTween.Hash(
            "x", 1.0f,
            "y", 1.0f,
            "time", 0
        ));

        // With the defaults, the delay is 0.3 + 1.0 + 0.5 = 1.8 s: the number appears at 1.8 s,
        // shrinks to 0.3 scale by 2.3 s, and the backdrop shakes at 2.3 s.
        iTween.ScaleTo(mStageNum[mAreaNo].gameObject, iTween.Hash(
            "x", STAR_SCALE,
            "y", STAR_SCALE,
            "time", SCALE_TIME,
            "delay", SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY,
            "easetype", iTween.EaseType.linear
        ));

        StartCoroutine(_ShowStageNum(SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
        
        StartCoroutine(_ShowStarEffect(SCALE_TIME + SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
    }

    public IEnumerator _ShowClearTextEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        mClearTextEffect.Play();
    }

    public IEnumerator _ShowStageNum(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        mStageNum[mAreaNo].SetAlpha(1f);
    }

    public IEnumerator _ShowStarEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        
        iTween.ShakePosition(mClearBack, iTween.Hash(
                "amount", new Vector3(1f, 1f, 0) * SHAKE_POWER
        ));
        
    }

    /// <summary>
    /// Clicks during a fade are ignored, so a scene change is not started twice.
    /// </summary>
    public void ClickTitleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.TITLE,
            LoadingManager.FADE_TYPE.OUT);
    }
    public void ClickNextButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.MAIN,
            LoadingManager.FADE_TYPE.OUT);
    }
}
