/*
 * Lets the player type a code into a dialog that pops up and shrinks away with a scale animation.
 * If the code matches one of the fixed codes, it grants the paired point reward once per device.
 * OpenDialog pops the dialog up from a tiny scale and raises a touch guard behind it. The return
 * button shrinks the dialog, and a coroutine hides the dialog and the guard after the same half
 * second. The get button first checks the stored flag, then empty input, then the code; a match
 * grants the points and sets the PlayerPrefs flag so later presses are refused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;//これで　text型とか使えるようになる。
using System;
using System.Text.RegularExpressions;//string型に使えるreplace=置き換え機能とか詰まってる。
using System.Collections.Generic;

public class AdvanceReservationsCodeManager : SingletonCustom<AdvanceReservationsCodeManager>
{

    [LabelAttribute("入力コード")]
    [SerializeField]
    //テキストは入力待ち
    Text mInvitationCode;

    [SerializeField]
    [LabelAttribute("ダイアログ")]
    //ダイアログ
    GameObject mDialogObj;
    [SerializeField]
    [LabelAttribute("タッチガード")]
    //タッチできない様にするもの
    GameObject mTouchBack;

    /// <summary>
    /// Kept in step with GET_REWARD_POINT: a match at index i grants GET_REWARD_POINT[i], so both
    /// arrays must keep the same length and order.
    /// </summary>
    string[] INVITATION_CODE = { "pixel_sat_201509", "pixel_box_201509" };
    
    /// <summary>
    /// PlayerPrefs key whose value 1 marks the reward as received; an absent key reads as 0 in
    /// IsGetReward.
    /// </summary>
    string GET_REWARD = "GET_REWARD";

    int[] GET_REWARD_POINT = { 2000, 3000 };

    //ダイアログを開きます
    public void OpenDialog()
    {
        //最初は小さくしておく
        CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
        CalcManager.mCalcVector3.x = 0.01f;
        CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        // Setting the scale directly makes the dialog tiny at once, before any tween runs; x and y
        // become 0.01 while z stays 1.
        mDialogObj.transform.localScale = CalcManager.mCalcVector3;
        //iTween//0秒で0.01倍の大きさにする
        iTween.ScaleTo(
            mDialogObj,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.01f,
                iTween.PARAM_LIST.Y, 0.01f,
                iTween.PARAM_LIST.TIME, 0f
            )
        );
        //ダイアログをアクティブにする
        mDialogObj.SetActive(true);
        //iTween//0.5秒で等倍になる
        iTween.ScaleTo(
            mDialogObj,
            iTween.Hash(
                iTween.PARAM_LIST.X, 1f,
                iTween.PARAM_LIST.Y, 1f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            )
        );
        //後ろはタッチできない様にする。
        mTouchBack.SetActive(true);
    }

	// Update is called once per frame
	void Update () {
		
	}

    //戻るボタンが押されています。
    void ClickReturnButton()
    {
        Debug.Log("ClickReturnButton");
        //小さくする相すりゃ使っていない時に大きくないだろう。
        iTween.ScaleTo(
            mDialogObj.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.01f,
                iTween.PARAM_LIST.Y, 0.01f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
            )
        );
        // The coroutine waits 0.5 seconds, the same time as the shrink tween, so the dialog and
        // guard are hidden only after the shrink has played.
        StartCoroutine(_DialogClose());
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    IEnumerator _DialogClose()
    {
        yield return new WaitForSeconds(0.5f);
        mDialogObj.SetActive(false);//ダイヤログを使っていない時はアクティブに表示しないようにする
        mTouchBack.SetActive(false);
    }

    void ClickGetButton()
    {
        Debug.Log("ClickGetButton");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
        // The order matters: an already claimed reward is reported even when the field holds a
        // valid code, so the points cannot be added twice.
        if (IsGetReward())
        {
            //受け取り済み
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("報酬は既に受け"+Environment.NewLine + "取り済みです");
        }
        else if (mInvitationCode.text == string.Empty)
        {
            //空白
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("コードを入力して下さい",null, "", 9f);
        }
        else
        {
            //空白でない場合は招待コードをチェックする。
            if (!CheckInvitationCode(mInvitationCode.text))
            {
                //コード間違い
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("コードが間違っています", null, "", 9f);
                return;
            }
        }

    }

    //正の場合はtrue 間違いの場合はfalse
    bool CheckInvitationCode(string _invitationCode)
    {
        // Returns on the first exact, case-sensitive match, and the message, the points and the
        // saved flag are all given inside this check, so calling it grants the reward.
        for(int i = 0; i <  INVITATION_CODE.Length; i++)
        {
            if(_invitationCode == INVITATION_CODE[i])
            {
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("事前予約報酬として"+Environment.NewLine+GET_REWARD_POINT[i]+"Pを"+Environment.NewLine+"受け取りました!");
                GameSaveData.AddEraserPoint(GET_REWARD_POINT[i]);
                GetReward();
                return true;
            }
        }
        return false;
    }

    bool IsGetReward()
    {
        // Any stored value other than 1 counts as not received.
        return  PlayerPrefs.GetInt(GET_REWARD, 0) == 1;
    }

    void GetReward()
    {
        PlayerPrefs.SetInt(GET_REWARD, 1);
    }

}
