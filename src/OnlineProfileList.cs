/*
 * Runs a pop-up selection list for one profile field. Show takes an index in LIST_TYPE order and
 * blocks ADDRESS, CLUB and SUBJECT when editing isn't allowed. Otherwise it sets the title, fills
 * profileList, tweens the dialog open and sets profileList's y position from the current choice.
 * ClickList passes the chosen row to the matching setter on onlineProfileUser and calls Hide,
 * which shrinks the dialog and, 0.3 s later, re-enables the profile screen and destroys this
 * object. sceneOnline, onlineProfile and onlineProfileUser must be assigned before Show, as
 * OnlineProfileUser.ShowList does, and each instance lives for one open-close cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileList : MonoBehaviour {

    public enum LIST_TYPE{
        ADDRESS,
        CLUB,
        SUBJECT,
        TACTICS,
        ACHIEVELINK
    }
    public LIST_TYPE StateType;

    public Color[] ProfileColor;

    [SerializeField]
    public Scene_Online sceneOnline;

    public OnlineProfile onlineProfile;

    public OnlineProfileUser onlineProfileUser;

    [SerializeField]
    public ScrollRect scrollRect;

    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject Frame;

    [SerializeField]
    private OnlineSetProfileList profileList;

    [SerializeField]
    private Text titleText;
    /// <summary>
    /// One title per LIST_TYPE value in enum order; Show indexes it with the same int it casts to
    /// LIST_TYPE, so both must keep the same length and order.
    /// </summary>
    private string[] titleList = {"出身地を選んでください","部活を選んでください","好きな教科を選んでください","作戦を選んでください","助詞を選んでください"};


    // Use this for initialization
    void Start () {
    }

    public void Show(int index){
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f);
        onlineProfile.Interactable(false);

        StateType = (LIST_TYPE)index;

        // ADDRESS, CLUB and SUBJECT need onlineProfile.GetEditOkFlg(); without it the not-editable
        // dialog opens and nothing below runs, so Frame and the list stay hidden. TACTICS and
        // ACHIEVELINK open either way.
        if(StateType != LIST_TYPE.TACTICS && StateType != LIST_TYPE.ACHIEVELINK && !onlineProfile.GetEditOkFlg()){
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
            return;
        }

        Frame.SetActive(true);

        titleText.text = titleList[index];

        profileList.SetListType((LIST_TYPE)index, onlineProfileUser);

        // The dialog starts at zero width and tweens its local x scale to 0.5 over 0.2 s, keeping
        // y and z.
        dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash("x", 0.5f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        dialog.SetActive (true);

        int num = 0;
        int count = 0;

        if(StateType == LIST_TYPE.ADDRESS){
            num = onlineProfileUser.address;
            count = OnlineUserData.AddressList.Length;
        }

        if(StateType == LIST_TYPE.CLUB){
            // IndexOf on the club's own string returns club itself unless an earlier entry holds
            // the same string, in which case the first match wins; unlike the setters, nothing
            // here resets an out-of-range club.
            num = System.Array.IndexOf(OnlineUserData.ClubList, OnlineUserData.ClubList[onlineProfileUser.club]);
            count = OnlineUserData.ClubList.Length;
        }


        if(StateType == LIST_TYPE.SUBJECT){
            num = onlineProfileUser.subject;
            count = OnlineUserData.SubjectList.Length;
        }

        if(StateType == LIST_TYPE.TACTICS){
            num = onlineProfileUser.tactics;
            count = OnlineUserData.TacticsList.Length;
        }

        if(StateType == LIST_TYPE.ACHIEVELINK){
            num = onlineProfileUser.achievelink;
            count = OnlineUserData.AchiveLinkList.Length;
        }

        // Rows are 80 units tall: the target y is one row past the current item, capped at
        // 80*count-710 and raised by 355 once above 710. E.g. num 3, count 20 gives 320, under the
        // cap of 890, so y = 320; num 15 gives 1280, capped to 890, which is above 710, so y =
        // 1245.
        float num2 = num * 80f + 80f;
        float num3 = 80f * (float)count - 710f;
        if (num2 > num3) {
            num2 = num3;
        }
        if (num2 > 710f) {
            num2 += 355f;
        }
        profileList.transform.localPosition = new Vector3 (profileList.transform.localPosition.x, num2, profileList.transform.localPosition.z);
        Debug.Log ("profileList.transform.localPosition" + profileList.transform.localPosition);
    }

    void ShowInvoke(){
        dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash("x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        dialog.SetActive (true);
    }

    public void Hide(){
        // The button sound plays only once seInterval has run down, then restarts the 0.2 s
        // throttle that OnlineProfileUser.Update counts down, so quick repeated closes don't stack
        // sounds.
        if (onlineProfileUser.seInterval <= 0) {
            SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f);
            onlineProfileUser.seInterval = 0.2f;
        }
        iTween.ScaleTo(dialog, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        Frame.SetActive(false);

        // 0.3 s gives the 0.2 s shrink tween time to finish before the dialog is deactivated.
        Invoke ("HideInvoke", 0.3f);
    }

    /// <summary>
    /// Hands control back to the profile screen made non-interactable in Show, then destroys this
    /// whole list; ShowList creates a new instance each time.
    /// </summary>
    public void HideInvoke(){
        dialog.SetActive (false);
        onlineProfile.Interactable(true);
        Destroy (this.gameObject);
    }



    /// <summary>
    /// Routes the clicked row index through the setter for the current StateType; those setters
    /// reset an index at or past the end of their list to 0 and refresh the label before the list
    /// closes.
    /// </summary>
    public void ClickList(int index){
        if(StateType == LIST_TYPE.ADDRESS){
            onlineProfileUser.SetAddrress(index);
        }

        if(StateType == LIST_TYPE.CLUB){
            onlineProfileUser.SetClub(index);
        }

        if(StateType == LIST_TYPE.SUBJECT){
            onlineProfileUser.SetSubject(index);
        }

        if(StateType == LIST_TYPE.TACTICS){
            onlineProfileUser.SetTactics(index);
        }

        if(StateType == LIST_TYPE.ACHIEVELINK){
            onlineProfileUser.SetAchieveLink(index);
        }

        Hide();
    }

}
