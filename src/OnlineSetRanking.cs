/*
 * Fills an infinite-scroll ranking list from an array of daily users. Once the scroll is set up,
 * OnPostSetupItems hooks OnUpdateItem to the scroll's item updates and sizes the content to hold
 * max rows. Each recycled row is then given the entry at its index and marked when the entry is
 * the local player's. SetData must supply an array of at least max entries before rows are drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent (typeof(InfiniteScroll))]

///<summary>
///オンラインのランキング管理クラス
///</summary>
public class OnlineSetRanking : UIBehaviour, IInfiniteScrollSetup
{
	[Range(1, 999)]
	[SerializeField] public int max = 30;

	private NiftyNetwork.DailyUser[] dailyUser;

	[SerializeField] private ScrollRect scrollRect;

	public void OnPostSetupItems()
	{ 
		InfiniteScroll infiniteScroll = GetComponent<InfiniteScroll>();
		infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		scrollRect.movementType = ScrollRect.MovementType.Elastic;

		RectTransform rectTransform = GetComponent<RectTransform>();
		Vector2 size = rectTransform.sizeDelta;
		// Content height equals row height times row count, e.g. ItemScale 100 with max 30 gives
		// 3000.
		size.y = infiniteScroll.ItemScale * max;
		rectTransform.sizeDelta = size;
	}

	///<summary>
	///スクロールのアップデートで呼び出される
	///_rankCount:連番
	///_content:コンテンツオブジェクト
	///</summary>
	public void OnUpdateItem(int _rankCount, GameObject _content)
	{
		// Indices outside 0..max-1 are hidden rather than filled, so elastic overscroll past
		// either end shows empty space.
		if(_rankCount < 0 || _rankCount >= max)
		{
			_content.SetActive(false);
			return;
		}
		_content.SetActive(true);

		OnlineRankBase rankObj = _content.GetComponentInChildren<OnlineRankBase>();
		bool myFlg = false;
		string myUserName = SingletonCustom<NiftyNetwork>.Instance.GetPassWard();
		// The local player's own row is found by comparing the entry's objectId with the value
		// GetPassWard returns.
		if(dailyUser[_rankCount].objectId == myUserName)
		{
			myFlg = true;
		}
		rankObj.SetData(dailyUser[_rankCount].index, dailyUser[_rankCount].num, dailyUser[_rankCount].userName, myFlg);
	}

	///<summary>
	///ランキングデータ
	///</summary>
	public void SetData(NiftyNetwork.DailyUser[] _value)
	{
		dailyUser = _value;
		string myUserName = SingletonCustom<NiftyNetwork>.Instance.GetPassWard();
	}
}
