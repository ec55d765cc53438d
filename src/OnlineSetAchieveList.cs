/*
 * Feeds achievement rows to an InfiniteScroll that reuses row objects. SetListType picks one of
 * five tag tables, the slot's current achievement and the row count. OnUpdateItem then fills each
 * reused object from that table. It translates the row's text into its AchiveList index, so
 * OnlineAchieveBase can show the row and report clicks with that index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// InfiniteScrollで使用するコールバック受取用インターフェースを継承しておく
[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetAchieveList : UIBehaviour, IInfiniteScrollSetup
{
	private string[,] profName;
	
	[SerializeField] ScrollRect scrollRect;
	public OnlineAchieveList.ACHIEVE_TYPE StateType;
	private int selectIndex;//2014/10/01 選択中のインデックス
	// InfiniteScrollにて更新するアイテムの数
	[Range(1, 999)]
	[SerializeField] public int max = 30;
	
	// OnPostSetupItems
	public void OnPostSetupItems(){
		var infiniteScroll = GetComponent<InfiniteScroll>();
		
		// 表示アイテム更新処理追加
		infiniteScroll.onUpdateItem.AddListener( OnUpdateItem );
		
		// リストの長さを計算して決定する
		var rectTransform = GetComponent<RectTransform>();
		Vector2 sizeDelta = rectTransform.sizeDelta;
		// The height is ItemScale times max as it stands now, so it reflects a table chosen by
		// SetListType only if SetListType ran first.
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
			var listContent = obj.GetComponentInChildren<OnlineAchieveBase>();
			//2014/10/01 選択中の実績なら色変更
			bool selectFlg = false;
			// Selection compares text, not indices: the row is selected when its column 0 equals
			// the AchiveList entry stored in the slot.
			if( profName[rankCount,0] == OnlineUserData.AchiveList[selectIndex,0] ) {
				selectFlg = true;
			}

			int listIndex = 0;
			// Looks up the row's text in AchiveList. For example, a match at AchiveList[7,0] gives
			// listIndex 7, which SetData passes on and a click later stores. Text found nowhere
			// leaves listIndex at 0.
			for( int i = 0; i < OnlineUserData.AchiveList.Length / 2; i++ ) {
				if( profName[rankCount,0] == OnlineUserData.AchiveList[i,0] ) {
					listIndex = i;
					break;
				}
			}

			//2014/10/02 NewFlgを走査
			bool newFlg = false;
			if( OnlineUserData.CheckNewAchieve() ) {
				for( int i = 0; i < OnlineUserData.newAchieveList.Count; i++ ) {
					if( OnlineUserData.newAchieveList[i] == listIndex ) {
						newFlg = true;
						break;
					}
				}
			}

			listContent.SetData(  StateType, listIndex, profName[rankCount,0], profName[rankCount,1], selectFlg ,newFlg );
		}
	}

	//2014/08/21 タグタイプの変更
	public void SetListType( OnlineAchieveList.ACHIEVE_TYPE type, OnlineAchieveList.TAG_TYPE tag, OnlineProfileUser onlineProfileUser ) {
		//実績順番格納
		StateType = type;
		profName = null;
		// A tag outside TAG0 to TAG4 leaves profName null, so the Length read at the end throws.
		if( (int)tag == (int)OnlineAchieveList.TAG_TYPE.TAG0 ) {
			profName = OnlineUserData.AchiveTag0;
		}
		if( tag == OnlineAchieveList.TAG_TYPE.TAG1 ) {
			profName = OnlineUserData.AchiveTag1;
		}
		if( tag == OnlineAchieveList.TAG_TYPE.TAG2 ) {
			profName = OnlineUserData.AchiveTag2;
		}
		if( tag == OnlineAchieveList.TAG_TYPE.TAG3 ) {
			profName = OnlineUserData.AchiveTag3;
		}
		if( tag == OnlineAchieveList.TAG_TYPE.TAG4 ) {
			profName = OnlineUserData.AchiveTag4;
		}
		if( (int)type == (int)OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE1 ) {
			selectIndex = onlineProfileUser.achieve1;
		}
		if( type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2 ) {
			selectIndex = onlineProfileUser.achieve2;
		}

		//実績順番に合わせて行数を格納
		max = profName.Length / 2;

	}
}
