/*
 * Shows a daily ranking list and keeps the user array so that a tapped row can open that user's
 * details. Switching day sets onlineRanking.toDayFlg and calls onlineRanking.GetDairyRanking, and
 * closing destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///日次ランキング (今日・昨日) の一覧。OnlineRankingが取得のたびに作り、閉じると消える
///</summary>
public class OnlineDailyRanking : MonoBehaviour
{
	///<summary>行の色 0:自分 1:他の人</summary>
	public Color[] RankingColor;
	///<summary>行をタップした時のユーザー詳細</summary>
	public OnlineRankingUser user;
	public OnlineRanking onlineRanking;

	[SerializeField] private OnlineSetRanking setRanking = null;
	[SerializeField] private Text titleText = null;

	private NiftyNetwork.DailyUser[] userList;

	///<summary>表示</summary>
	public void Show(bool _toDayFlg, NiftyNetwork.DailyUser[] _userList, int _count)
	{
		userList = _userList;
		titleText.text = _toDayFlg ? "今日のランキング" : "昨日のランキング";
		// _count is passed to setRanking as its max, separately from the array length.
		setRanking.max = _count;
		setRanking.SetData(_userList);
	}

	///<summary>行をタップ：_indexの人を_number位として出す</summary>
	public void ShowUser(int _index, int _number)
	{
		// _index must be a position in the array last passed to Show; _number is only the rank
		// that is displayed.
		user.Show(userList[_index], _number);
	}

	///<summary>今日のランキングに切り替え</summary>
	public void ClickToday()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		onlineRanking.toDayFlg = true;
		onlineRanking.GetDairyRanking();
	}

	///<summary>昨日のランキングに切り替え</summary>
	public void ClickYesterday()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		onlineRanking.toDayFlg = false;
		onlineRanking.GetDairyRanking();
	}

	///<summary>閉じる</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
	}

	///<summary>消す</summary>
	public void Hide()
	{
		// The object is destroyed rather than deactivated, so the next display needs a new
		// instance.
		Destroy(gameObject);
	}
}
