/*
 * Handles the shop panel's buttons, and every one of them first plays the BUTTON_OK01 sound
 * effect. The close button then hides the panel's own game object, and the user-policy button
 * shows mUserPolicyAnchor. The reward and price buttons play the sound and do nothing more here.
 */
using UnityEngine;


public class ShopManager : MonoBehaviour {

    public GameObject mUserPolicyAnchor;

    // Use this for initialization
	void Start () {

	}

    // Update is called once per frame
    void Update () {
	
	}
	
    // 閉じるボタン
    public void ClickCloseButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        // Deactivating this object also stops its Update calls until it is shown again.
        gameObject.SetActive( false );
    }

    // 広報ボタン
    public void ClickRewardButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 使用許諾条正ボタン
    public void ClickUserPolicyButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
        // Nothing here deactivates the shop, so it stays active while the policy view is shown.
        mUserPolicyAnchor.SetActive( true );
    }

    // 1000円ボタン
    public void ClickBuyButton1000()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 4000円ボタン
    public void ClickBuyButton4000()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 7000円ボタン
    public void ClickBuyButton7000()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 11000円ボタン
    public void ClickBuyButton11000()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }

    // 15000円ボタン
    public void ClickBuyButton15000()
    {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false );
    }
}
