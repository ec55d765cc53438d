/*
 * Pops up a notice panel by scaling it from zero, chosen from an array indexed by the DIALOG_TYPE
 * value. The ranking-open message includes the hour taken from the server data NiftyNetwork
 * returns. Hiding shrinks the panel and, after a delay, deactivates every panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingDialog : MonoBehaviour
{
	public enum DIALOG_TYPE {
		RANKING_OPEN,
	}

	public DIALOG_TYPE dialogType = DIALOG_TYPE.RANKING_OPEN;

	[SerializeField]
	private GameObject[] dialog = null;

	[SerializeField]
	private Text message = null;

	[SerializeField]
	private GameObject Frame = null;

	// Use this for initialization
	private void Start ()
	{
	}

	//表示
	public void Show(DIALOG_TYPE type)
	{
		dialogType = type;
		if(dialogType == DIALOG_TYPE.RANKING_OPEN){
			message.text = "ランキングの集計中です。\nランキングは"+NiftyNetwork.Instance.GetReturnServer().openDailyRanking+"時から公開\nされます。";
		}

		Frame.SetActive(true);
		ShowInvoke();
	}

	//登場
	public void ShowInvoke()
	{
		// The scale is set to zero before the panel is activated, so it grows from nothing over
		// 0.2 s and never flashes at full size.
		dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog[(int)dialogType].SetActive(true);
	}

	//ＯＫをクリック
	public void ClickHide()
	{
		//音楽再生
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		Hide();
	}

	//退場
	public void Hide()
	{
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// The 0.3 s delay lets the 0.2 s shrink tween finish before HideInvoke deactivates all
		// panels.
		Invoke("HideInvoke", 0.3f);
	}

	//退場
	public void HideInvoke()
	{
		for(int i = 0; i < dialog.Length; i++){
			dialog[i].SetActive(false);
		}
	}
}
