/*
 * Fills one row of the ranking list with its rank, name, time and highlight. The rank number is
 * replaced by a crown for places 1 to 3, by a blank below zero, and by an out-of-rank label above
 * 9999.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ranking_Item : MonoBehaviour {

	[SerializeField,Header("順位")]private Text mRank;
	[SerializeField,Header("名前")]private Text mScore;
	[Header("クリア時間")][SerializeField]
	private Text mDate;
	[SerializeField,Header("自分の順位用帯")]
	private Image mMyRankBand;
	[SerializeField,Header("王冠")]
	private Image mCrown;

	/// <summary>
	/// 順位データをセット
	/// </summary>
	/// <param name="_rank">順位</param>
	/// <param name="_name">名前</param>
	/// <param name="_time">クリア時間</param>
	public void SetData( int _rank, string _name, string _time, Sprite _myRankBand ,Sprite _crown) {
		if (_rank <= -1) {
			//ランクが-1以下なら空白にする
			mRank.text = string.Empty;
		} else if (_rank > 9999) {
			//10000以上なら「ランク外」と表示する
			mRank.text = "ランク外";
			// The out-of-rank label uses a smaller font in English.
			if (Define.IsEnglishLanguage()) {
				mRank.fontSize = 22;
			}
		}
			else{
			mRank.text = _rank.ToString ();
		}
		// Moves the unregistered-name placeholder left in English.
		if (Define.IsEnglishLanguage() && _name == "未登録"){
			mScore.rectTransform.SetLocalPositionX (-180f);
		}
		mScore.text = _name;
		mDate.text = _time;
		mDate.gameObject.SetActive (true);
		mDate.text = _time;
		mDate.gameObject.SetActive (true);

		// The sprite itself is never assigned; a non-null value only tints the band pale yellow
		// instead of white.
		if (_myRankBand != null){
			mMyRankBand.color = new Color (1f, 1f, 0.62f);
		} else {
			mMyRankBand.color = new Color (1f, 1f, 1f);
		}
		// For example, rank 2 shows the crown sprite and hides the number.
		if (_rank == 1 || _rank == 2 || _rank == 3) {
			mCrown.sprite = _crown;
			this.mCrown.gameObject.SetActive (true);
			this.mRank.gameObject.SetActive (false);
		} else {
			this.mCrown.gameObject.SetActive (false);
			this.mRank.gameObject.SetActive (true);
		}
		// An item whose rank text object is named "MyRank" always shows its number, even for ranks
		// 1 to 3.
		if (this.mRank.gameObject.name == "MyRank") {
			this.mRank.gameObject.SetActive (true);
		}
	}
}
