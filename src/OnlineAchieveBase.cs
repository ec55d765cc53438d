/*
 * Drives one row of the achievement picker. SetData fills the row's texts and New marker, colors
 * its frame and decides whether the row is open. Click plays the button sound and, for open rows
 * only, hands the stored achievement number back to the owning OnlineAchieveList, which saves it
 * to the slot being edited.
 */
using UnityEngine;
using UnityEngine.UI;

//2014/08/12 実績リストのベースクラス
public class OnlineAchieveBase : MonoBehaviour {
	[SerializeField]
	private OnlineAchieveList onlineAchieveList;
	[SerializeField]
	private Image imageFrame;//実績背景
	[SerializeField]
	private Text nameText;//実績内容
	[SerializeField]
	private Text requireText;//説明
	[SerializeField]
	private Text newText;//New

	private int index;//実績番号
	[SerializeField]
	private bool open = true;//オープンフラグ

	//2014/08/12 リスト内容設定(呼ばれるたびに更新)
	public void SetData( OnlineAchieveList.ACHIEVE_TYPE type , int ind, string name, string require, bool selectFlg, bool newFlg ) {

		//2014/08/20 文章が何もない時は「なし」で表記する
		if( name == string.Empty ) {
			name = "なし";
		}

		//2014/08/12 実績番号セット
		index = ind;

		//2014/08/12 実績内容セット
		nameText.text = name;
		requireText.text = require;

		//Newフラグ表示
		if( newFlg ) {
			newText.text = "New";
		}
		else{
			newText.text = string.Empty;
		}

		//2014/08/12 実績オープン判定
		if( ind == 0 && type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE1 && onlineAchieveList.onlineProfileUser.achieve2 == 0 ) {
			imageFrame.color = onlineAchieveList.ProfileColor[2];
			open = false;
		}
		else if( ind == 0 && type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2 && onlineAchieveList.onlineProfileUser.achieve1 == 0 ) {
			imageFrame.color = onlineAchieveList.ProfileColor[2];
			open = false;
		}
		else if( OnlineUserData.CheckOpenAchieve( ind ) ) {
			open = true;
			if( selectFlg ) {
				imageFrame.color = onlineAchieveList.ProfileColor[0];
			}
			else {
				imageFrame.color = onlineAchieveList.ProfileColor[1];
			}
		}
		else {
			imageFrame.color = onlineAchieveList.ProfileColor[2];
			open = false;
		}
	}

	//2014/08/12 クリック処理
	public void Click() {
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		// The sound plays before this check, so locked rows still click audibly but never reach
		// ClickList.
		if( !open ) {
			return;
		}
		onlineAchieveList.ClickList( index );
	}
}
