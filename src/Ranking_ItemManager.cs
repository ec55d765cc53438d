/*
 * Loads the online ranking and feeds it to an infinite scroll list. RequestGetRank asks the
 * network service, and CallbackGetRank either offers a retry dialog or copies names and times into
 * parallel lists. It then sets the player's own rank text and sizes the scroll content.
 * OnUpdateItem maps each scroll index to a row: index 0 is rank 1 and gets the first crown sprite.
 * mInitFlg keeps both setup methods idle until data has arrived.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

//必ず付ける
[RequireComponent(typeof(InfiniteScroll))]
public class Ranking_ItemManager : UIBehaviour, IInfiniteScrollSetup {
	[SerializeField]
	private ScrollRect scrollRect;
	/// <summary>
	/// False until a successful response fills the lists.
	/// </summary>
	private bool mInitFlg;
	bool mToday;
	[SerializeField,Header("スクロールリスト")]
	private InfiniteScroll mInfiniteScroll;
	/// <summary>
	/// Always the same length as mTimeList; entry i is rank i + 1.
	/// </summary>
	private List<string> mNameList = new List<string>();
	private List<string> mTimeList = new List<string>();
	[SerializeField,Header("自分の順位用帯画像")]
	private Sprite[] mMyRankBandTex;
	[Header("自分の順位テキスト")]
	[SerializeField]
	private Text myRankText;
	/// <summary>
	/// Holds -1 when the player has no rank; otherwise holds the 1-based rank from the server.
	/// </summary>
	private int mMyRankNum;
	[Header("王冠画像")]
	[SerializeField]
	private Sprite[] crownSprite;
	[Header("ランキングオブジェクト")]
	[SerializeField]
	private GameObject rankObj;
	[SerializeField]
    OnlineAccessDialog accessDialog;

	protected override void Awake() {
		base.Awake();
		mInitFlg = false;
	}
	public void RequestGetRank() {
		SingletonCustom<NiftyNetwork>.Instance.CallGetGoEraserRank( true ,CallbackGetRank );
	}
	public void CallbackGetRank( NiftyNetwork.ReturnGetGoEraserRank value ) {

		//失敗
		if( !value.success ) {
			// Offers a retry dialog: "はい" calls RestartConnect on this object and "いいえ" calls
			// CancelConnect.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "通信に失敗しました" + System.Environment.NewLine + "再送信しますか?",
			                                       new GameObject[] { gameObject, gameObject },
			                                       new string[] { "RestartConnect", "CancelConnect" },
			                                       new string[] { "はい", "いいえ" }, -1f, false, 0.3f );
			accessDialog.Hide ();
			AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM, true);
			return;
		}
		rankObj.SetActive (true);
		accessDialog.Hide ();
		mNameList.Clear();
		mTimeList.Clear();
		Debug.Log( "value.count" + value.count );
		// Reads value.count entries, so rankList must hold at least that many.
		for( int i = 0; i < value.count; ++i ) {

			mNameList.Add( value.rankList[ i ].userName);
			mTimeList.Add( value.rankList[ i ].record );
		}
		mInitFlg = true;
		// A server rank is used only when the stored best time is at most 3599 and the player has
		// signed up; otherwise the player counts as out of rank.
		if( GameSaveData.GetGoEraserBestTime () <= 3599 && SingletonCustom<NiftyNetwork>.Instance.IsSignUp() ) {
			mMyRankNum = value.myRank.num;

		} else {
			mMyRankNum = -1;
		}
		//ランク外の処理
		if (mMyRankNum == -1) {
			//現在の順位をセットする
			myRankText.text = "あなたの順位：ランク外";
		} else {
			//現在の順位をセットする
			myRankText.text = "あなたの順位：" + mMyRankNum + "位";
		}	mInfiniteScroll.enabled = true;
		OnPostSetupItems();
		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM, true);
	}
	private void RestartConnect() {
		RequestGetRank ();
	}
	private void CancelConnect() {
		Debug.Log ("再送信しない");
	}
	public void OnPostSetupItems()
	{
		if( !mInitFlg ) {
			return;
		}
		// ここでスクロール範囲を計算する.
		var infinite = GetComponent<InfiniteScroll>();
		// The listener is added on every call that gets past the flag.
		infinite.onUpdateItem.AddListener(OnUpdateItem);
		
		scrollRect.movementType = ScrollRect.MovementType.Elastic;
		
		var rectTransform = GetComponent<RectTransform>();
		var size = rectTransform.sizeDelta;
		// The content height is one item height per entry; for example, an item height of 100 and
		// 50 entries gives 5000.
		size.y = infinite.ItemScale * mNameList.Count;
		rectTransform.sizeDelta = size;

	}
	public void OnUpdateItem(int rankCount, GameObject obj)
	{
		if( !mInitFlg ) {
			return;
		}
		// データの個数を超えないように
		if (rankCount < 0 || rankCount >= mNameList.Count) {
			obj.SetActive(false);
		} else {
			Sprite myRankBand;
			Sprite crownTex;
			if (rankCount + 1 == 1) {
				crownTex = crownSprite [ 0 ];
			} else if (rankCount + 1 == 2) {
				crownTex = crownSprite [ 1 ];
			} else if (rankCount + 1 == 3) {
				crownTex = crownSprite [ 2 ];
			} else {
				crownTex = null;
			}
			//自分の順位だったら帯を付ける
			myRankBand =  mMyRankNum -1 != rankCount? null : mMyRankBandTex[0];
			obj.GetComponent<Ranking_Item> ().SetData (rankCount + 1, mNameList [rankCount], mTimeList [rankCount],myRankBand,crownTex);
			obj.SetActive(true);
		}
	}
}
