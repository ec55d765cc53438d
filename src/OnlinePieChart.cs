/*
 * Builds a ranking pie chart under roulette. Init clears the old slices, rescales the counts to
 * percentages of allData and clones plate once per entry, giving each clone a start angle, a fill
 * share and a ranking colour. Show then animates roulette's own fill from empty to full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OnlinePieChart : MonoBehaviour {

	[SerializeField]
	private OnlineRanking onlineRanking;

	public Image roulette;
	/// <summary>お皿</summary>
	public GameObject plate;
	void Show()
	{
		StartCoroutine(ShowAnim());
	}


	/// <summary>
	/// Adds 0.01 to the fill about every 0.01 s, so a full reveal takes about 100 steps. It starts
	/// from 0 even though Init has just set the fill to 1.
	/// </summary>
	IEnumerator ShowAnim()
	{
		bool flg = true;
		roulette.fillAmount = 0.0f;
		float speed = 0.01f;
		while (flg)
		{
			roulette.fillAmount += speed;
			if (roulette.fillAmount >= 1.0f)
			{
				flg = false;
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
	/// <summary>削除</summary>
	public void Delete()
	{
		foreach (Transform child in roulette.transform)
		{
			if (child.name != "Plate")
			{
				Destroy(child.gameObject);
			}
		}
		roulette.fillAmount = 0.0f;
	}

	/// <summary>引数のリストの割合から円グラフを作る</summary>
	/// <param name="sizeList"></param>
	/// <param name="allData"></param>
	public void Init(float[] sizeList, int allData)
	{
		foreach (Transform child in roulette.transform)
		{
			if (child.name != "Plate")
			{
				Destroy(child.gameObject);
			}
		}

		int size = sizeList.Length;
		const float ALL = 100.0f;
		float setRange = ALL;

		// Converts counts to percentages in place, which changes the caller's array; e.g. {30, 10}
		// with allData 40 gives rate 0.4 and {75, 25}.
		float rate = allData / ALL;
		for (int i = 0; i < sizeList.Length; i++)
		{
			sizeList[i] /= rate;
		}

		if (allData == 0)
		{
			roulette.fillAmount = 1.0f;
			Show();
			return;
		}
		
		for (int i = 0; i < size; i++)
		{
			if (setRange <= 0.0f)
			{
				break;
			}
			GameObject instance;
			instance = Instantiate(plate) as GameObject;
			instance.transform.SetParent(roulette.transform);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
			//最後の要素は残りの範囲をすべて割り当てる
			if (i == size-1)
			{
				sizeList[i] = setRange;
			}

			// Each slice starts where the earlier ones end: in that example the second slice has
			// setRange 25, so it is rotated by (100 - 25) / 100 * -360 = -270 degrees.
			instance.transform.localEulerAngles = new Vector3(0.0f, 0.0f, (ALL- setRange)/ ALL * -360.0f);
			instance.GetComponent<Image>().fillAmount = (float)sizeList[i] / ALL;
			instance.GetComponent<Image>().color = onlineRanking.RankingColor[i];
			instance.SetActive(true);

			setRange -= sizeList[i];
		}
		roulette.fillAmount = 1.0f;
		Show();
	}
}
