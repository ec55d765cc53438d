/*
 * Fills and handles one row of the daily ranking: SetData shows a 1-based rank and name, swaps the
 * rank text for medal sprites on the top three and tints the frame from
 * onlineDailyRanking.RankingColor, and Click asks onlineDailyRanking to show that row's user.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankBase : MonoBehaviour {

    [SerializeField]
    private Image imageFrame;

    [SerializeField]
    private Text numText;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Image numImage;

    [SerializeField]
    private Sprite gold;

    [SerializeField]
    private Sprite silver;

    [SerializeField]
    private Sprite bronze;

    [SerializeField]
    private OnlineDailyRanking onlineDailyRanking;

    private int number;

    private int index;

    public OnlineRankBase(){
    }

    public void SetData(int ind, int num, string name, bool myFlg){
        index = ind;
        numText.text = num + "位";
        nameText.text = name;

        // number is the zero-based rank: num 2 gives 1, which shows the silver sprite at 0.9
        // scale; ranks past 3 keep the text.
        number = num -1;

        if(number == 0 || number == 1 || number == 2){
            numText.gameObject.SetActive(false);
            numImage.gameObject.SetActive(true);
            if(number == 0){
                numImage.sprite = gold;
                numImage.rectTransform.localScale = Vector3.one;
            }
            if(number == 1){
                numImage.sprite = silver;
                numImage.rectTransform.localScale = Vector3.one * 0.9f;
            }
            if(number == 2){
                numImage.sprite = bronze;
                numImage.rectTransform.localScale = Vector3.one * 0.9f;
            }
        } else {
            numText.gameObject.SetActive(true);
            numImage.gameObject.SetActive(false);
        }

        // RankingColor index 0 marks the player's own row, index 1 every other row.
        if(myFlg){
            imageFrame.color = onlineDailyRanking.RankingColor[0];
        } else {
            imageFrame.color = onlineDailyRanking.RankingColor[1];
        }
    }

    public void Click(){
        // Ignored while a user is already shown; otherwise passes the row index and the zero-based
        // rank.
        if(onlineDailyRanking.user.showFlg){
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f);
        onlineDailyRanking.ShowUser(index, number);
    }

}
