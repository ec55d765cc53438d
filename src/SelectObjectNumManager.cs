/*
 * Records how many objects the player picks (2, 3 or 4) and whether a pick has been made. Each
 * button sets the count and raises the flag. The flag stays raised until SetButtonDownFlg(false)
 * is called, so a reader can poll IsButtonDown and then take GetObjectNum.
 */
using UnityEngine;

public class SelectObjectNumManager : MonoBehaviour {

	private int mObjectNum;

    private bool mButtonDownFlg;

    public void OnEnable () {
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

        // Each time the screen opens, the choice resets to 2 with no pick recorded.
        mObjectNum = 2;
        mButtonDownFlg = false;
    }

    public void ClickObjTwoButton()
    {
        mObjectNum = 2;
        mButtonDownFlg = true;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }
    public void ClickObjThreeButton()
    {
        mObjectNum = 3;
        mButtonDownFlg = true;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }
    public void ClickObjFourButton()
    {
        mObjectNum = 4;
        mButtonDownFlg = true;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

	public int GetObjectNum()
	{
		return mObjectNum;
	}

    public bool IsButtonDown()
    {
        return mButtonDownFlg;
    }

    public void SetButtonDownFlg(bool _flg)
    {
        mButtonDownFlg = _flg;
    }
}
