/*
 * Feeds profile choice rows to an InfiniteScroll. SetListType picks, for one profile field, a list
 * in stored order, a list in display order and the selected display position. OnUpdateItem shows
 * rows in display order but hands each row its stored-order index, so a click saves the index
 * OnlineProfileList works with.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// InfiniteScrollで使用するコールバック受取用インターフェースを継承しておく
[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetProfileList : UIBehaviour, IInfiniteScrollSetup
{
	private string[] profName;
	private string[] profNameSort;
	
	[SerializeField] ScrollRect scrollRect;
	public OnlineProfileList.LIST_TYPE StateType;
	private int selectIndex;
	// InfiniteScrollにて更新するアイテムの数
	[Range(1, 999)]
	[SerializeField] public int max = 30;
	
	// OnPostSetupItems
	public void OnPostSetupItems(){
		var infiniteScroll = GetComponent<InfiniteScroll>();
		
		// 表示アイテム更新処理追加
		infiniteScroll.onUpdateItem.AddListener( OnUpdateItem );

		// Elastic lets the list overshoot at its ends and spring back.
		scrollRect.movementType = ScrollRect.MovementType.Elastic;
		
		// リストの長さを計算して決定する

		var rectTransform = GetComponent<RectTransform>();
		Vector2 sizeDelta = rectTransform.sizeDelta;
		sizeDelta.y = infiniteScroll.ItemScale * max;
		rectTransform.sizeDelta = sizeDelta;
	}
	
	// OnUpdateItem
	public void OnUpdateItem( int rankCount, UnityEngine.GameObject obj ){
		// インデックスが範囲外なら非表示にして終了
		if( rankCount < 0 || rankCount >= max ) {
			obj.SetActive( false );
		}
		else{
			obj.SetActive( true );
			var listContent = obj.GetComponentInChildren<OnlineProfileBase>();
			//2014/10/02 選択中の項目なら色変更
			bool selectFlg = false;
			// selectIndex is already a display position, so it is compared with rankCount
			// directly.
			if( rankCount == selectIndex ) {
				selectFlg = true;
			}
			// Array.IndexOf maps the displayed text back to its stored position, giving -1 when
			// the text is absent.
			listContent.SetData(  System.Array.IndexOf( profName, profNameSort[rankCount] ), profNameSort[rankCount], selectFlg );
		}
	}

	//2014/08/21 タグタイプの変更
	public void SetListType( OnlineProfileList.LIST_TYPE type, OnlineProfileUser onlineProfileUser ) {
		if( type == OnlineProfileList.LIST_TYPE.ADDRESS ) {
			profName = OnlineUserData.AddressList;
			profNameSort = OnlineUserData.AddressList;
			selectIndex = onlineProfileUser.address;
		}
		if( type == OnlineProfileList.LIST_TYPE.CLUB ) {
			profName = OnlineUserData.ClubList;
			profNameSort = OnlineUserData.ClubListSort;
			// The two orders differ only for clubs, so the stored club index is read first and
			// then turned into a display position. Example: club 2, whose text sits at
			// ClubListSort[5], gives selectIndex 5, so row 5 is highlighted.
			selectIndex = onlineProfileUser.club;//2014/10/14 修正
			selectIndex = System.Array.IndexOf( OnlineUserData.ClubListSort, OnlineUserData.ClubList[selectIndex] );
		}
		if( type == OnlineProfileList.LIST_TYPE.SUBJECT ) {
			profName = OnlineUserData.SubjectList;
			profNameSort = OnlineUserData.SubjectList;
			selectIndex = onlineProfileUser.subject;
		}
		if( type == OnlineProfileList.LIST_TYPE.TACTICS ) {
			profName = OnlineUserData.TacticsList;
			profNameSort = OnlineUserData.TacticsList;
			selectIndex = onlineProfileUser.tactics;
		}
		if( type == OnlineProfileList.LIST_TYPE.ACHIEVELINK ) {
			profName = OnlineUserData.AchiveLinkList;
			profNameSort = OnlineUserData.AchiveLinkList;
			selectIndex = onlineProfileUser.achievelink;
		}
		// profNameSort is indexed up to max - 1, so it must be at least as long as profName.
		max = profName.Length;
	}
}
