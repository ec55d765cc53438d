/*
 * Shows one row of a ranking chart: a one-based rank, a category name looked up by index in the
 * OnlineUserData list chosen by ChartType, a background color and an up, down or equal arrow. The
 * row stays blank and transparent from Start until SetData fills it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingData : MonoBehaviour
{
	public enum RANK_TYPE {
		UP,
		DOWN,
		EQUAL
	}

	[SerializeField]
	private OnlineChart.CHART_TYPE ChartType = OnlineChart.CHART_TYPE.ADDRESS;

	[SerializeField]
	private Text rankText = null;
	[SerializeField]
	private Text itemText = null;
	[SerializeField]
	private Image rankImage = null;
	[SerializeField]
	private Image backImage = null;
	[SerializeField]
	private Sprite upSprite = null;
	[SerializeField]
	private Sprite downSprite = null;
	[SerializeField]
	private Sprite equalSprite = null;

	// Use this for initialization
	private void Start ()
	{
		rankText.text = "";
		itemText.text = "";
		// Zero alpha hides the background and the arrow until SetData gives them a color.
		backImage.color = new Color(0, 0, 0, 0);
		rankImage.color = new Color(0, 0, 0, 0);
	}

	/// <summary>
	/// rank is zero-based and already tie-adjusted by OnlineRanking, so a rank of 1 is shown as 2.
	/// An item index past the end of the selected list falls back to entry 0.
	/// </summary>
	public void SetData (int rank, int item, Color color, RANK_TYPE type)
	{
		//予め上で順位がかぶってれば同じ順位にしてから渡ってくる
		int num = rank + 1;
		rankText.text = num + "位";
		if(ChartType == OnlineChart.CHART_TYPE.ADDRESS){
			if(OnlineUserData.AddressList.Length <= item){
				item = 0;
			}
			itemText.text = OnlineUserData.AddressList[item];
		}
		if(ChartType == OnlineChart.CHART_TYPE.CLUB){
			if(OnlineUserData.ClubList.Length <= item){
				item = 0;
			}
			itemText.text = OnlineUserData.ClubList[item];
		}
		if(ChartType == OnlineChart.CHART_TYPE.SUBJECT){
			if(OnlineUserData.SubjectList.Length <= item){
				item = 0;
			}
			itemText.text = OnlineUserData.SubjectList[item];
		}
		backImage.color = color;
		// Opaque white lets the arrow sprite show in its own colors. Any type other than UP or
		// DOWN shows the equal sprite.
		rankImage.color = new Color(1, 1, 1, 1);
		if(type == RANK_TYPE.UP){
			rankImage.sprite = upSprite;
		}
		else if(type == RANK_TYPE.DOWN){
			rankImage.sprite = downSprite;
		}
		else {
			rankImage.sprite = equalSprite;
		}
	}
}
