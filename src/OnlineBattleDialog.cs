/*
 * Shows a win/loss popup with the difference between the record in sceneOnline.myData and the
 * counts stored under the PlayerPrefs before-keys, plus the running total. The left-while-away
 * dialog is skipped when nothing changed, and the win and lose dialogs play their own sound.
 * Closing with the OK button passes control to the reward manager.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///対戦成績ダイアログ：留守中の成績 (BATTLE_LEFT) と対戦の勝ち負け。前回見た成績 (DEFINE_BEFORE_WIN/LOSE) との差を出す
///</summary>
public class OnlineBattleDialog : MonoBehaviour
{
	///<summary>値はダイアログ配列の番号を兼ねる</summary>
	public enum DIALOG_TYPE
	{
		BATTLE_LEFT,
		BATTLE_WIN,
		BATTLE_LOSE,
	}

	public DIALOG_TYPE dialogType;

	[SerializeField] private Scene_Online sceneOnline;
	///<summary>閉じた時に勝利数の報酬を渡す</summary>
	[SerializeField] private OnlineRewardManager rewardManager;
	[SerializeField] private GameObject[] dialog;
	///<summary>増えた勝ち負け</summary>
	[SerializeField] private Text addText;
	///<summary>通算成績</summary>
	[SerializeField] private Text totalText;
	[SerializeField] private GameObject Frame;

	///<summary>結果を待つ間、入力を止めるフレームだけ出す</summary>
	public void ShowFrame()
	{
		Frame.SetActive(true);
	}

	///<summary>表示。留守中に勝ち負けが増えていなければ出さない</summary>
	public void Show(DIALOG_TYPE type)
	{
		// Example: 10 wins stored and 13 now gives win 3, shown as "+3勝 +0敗"; this file only reads
		// the stored keys and never writes them.
		int win = sceneOnline.myData.win - PlayerPrefs.GetInt(OnlineMain.DEFINE_BEFORE_WIN, 0);
		int lose = sceneOnline.myData.lose - PlayerPrefs.GetInt(OnlineMain.DEFINE_BEFORE_LOSE, 0);
		// Only BATTLE_LEFT is skipped when nothing changed; the win and lose dialogs still show
		// when both differences are zero.
		if(type == DIALOG_TYPE.BATTLE_LEFT && win == 0 && lose == 0)
		{
			return;
		}

		dialogType = type;
		addText.text = "+" + win + "勝 +" + lose + "敗";
		totalText.text = sceneOnline.myData.win + "勝" + sceneOnline.myData.lose + "敗";
		if(type == DIALOG_TYPE.BATTLE_WIN)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN);
		}
		if(type == DIALOG_TYPE.BATTLE_LOSE)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_LOSE);
		}

		Frame.SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog[(int)dialogType].SetActive(true);
	}

	///<summary>OKボタン：閉じて、届いた勝利数の報酬があれば出す</summary>
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
		rewardManager.ShowRewardDialog();
	}

	///<summary>非表示</summary>
	public void Hide()
	{
		// Only the current dialog shrinks, but HideInvoke deactivates every entry 0.3 s later,
		// after the 0.2 s tween has ended.
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	private void HideInvoke()
	{
		for(int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
	}
}
