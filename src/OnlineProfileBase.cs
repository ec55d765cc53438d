/*
 * One row of a profile choice list. SetData stores the row's index, shows its text (or なし when the
 * text is empty) and colors the frame with ProfileColor[0] when selected or [1] otherwise. Click
 * plays the button sound and passes the stored index to OnlineProfileList.ClickList.
 */
using UnityEngine;
using UnityEngine.UI;

//2014/08/12 プロフィールリストのベースクラス
public class OnlineProfileBase : MonoBehaviour {
	[SerializeField]
	private OnlineProfileList onlineProfileList;
	[SerializeField]
	private Image imageFrame;//色変更用フレーム
	[SerializeField]
	private Text nameText;//プロフィール内容

	private int index;//プロフィール番号

	//2014/08/12 リスト内容設定(呼ばれるたびに更新)
	public void SetData( int ind, string name, bool selectFlg ) {

		//2014/08/20 文章が何もない時は「なし」で表記する
		if( name == string.Empty ) {
			name = "なし";
		}

		//2014/08/12 プロフィール番号セット
		index = ind;

		//2014/08/12 プロフィール内容セット
		nameText.text = name;

		//2014/08/12 選択チェック判定
		if( selectFlg ) {
			imageFrame.color = onlineProfileList.ProfileColor[0];
		}
		else {
			imageFrame.color = onlineProfileList.ProfileColor[1];
		}
	}

	//2014/08/12 クリック処理
	public void Click() {
		//クリックSE
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );

		onlineProfileList.ClickList( index );
	}
}
