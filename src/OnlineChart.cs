/*
 * Fills a pie chart from every item count in a ranking group and fills the rank rows with the top
 * items, marking each row up, down or equal against the previous ranking.
 */
using UnityEngine;

///<summary>
///全体ランキングの円グラフ1つ分 (都道府県・部活・教科) と上位の順位表
///</summary>
public class OnlineChart : MonoBehaviour
{
	public enum CHART_TYPE
	{
		ADDRESS,
		CLUB,
		SUBJECT,
	}

	[SerializeField] private OnlineRanking onlineRanking = null;
	[SerializeField] private OnlinePieChart pieChart = null;
	///<summary>上位の順位表 (上から1位、2位…)</summary>
	[SerializeField] private OnlineRankingData[] rankingData = null;

	///<summary>グラフを消す</summary>
	public void Delete()
	{
		pieChart.Delete();
	}

	///<summary>
	///表示。returnDataは今回の集計で多い順、rankは同数なら同じ順位が入っている。前回 (beforeData) の順位と比べて上下を出す
	///</summary>
	public void Show(NiftyNetwork.RankingGroup group)
	{
		float[] size = new float[group.returnData.Length];
		int all = 0;
		for(int i = 0; i < group.returnData.Length; i++)
		{
			size[i] = group.returnData[i].num;
			all += group.returnData[i].num;
		}
		pieChart.Init(size, all);

		// Rows beyond the number of returned items are left untouched; colours are taken from
		// onlineRanking.RankingColor by row index, so that array needs an entry for every row
		// used.
		for(int i = 0; i < rankingData.Length && i < group.returnData.Length; i++)
		{
			OnlineRankingData.RANK_TYPE type = OnlineRankingData.RANK_TYPE.EQUAL;
			// An item missing from beforeData stays EQUAL; a smaller rank number means the item
			// rose, e.g. rank 3 before and 1 now gives UP.
			for(int j = 0; j < group.beforeData.Length; j++)
			{
				if(group.beforeData[j].item != group.returnData[i].item) continue;
				if(group.returnData[i].rank < group.beforeData[j].rank) type = OnlineRankingData.RANK_TYPE.UP;
				if(group.returnData[i].rank > group.beforeData[j].rank) type = OnlineRankingData.RANK_TYPE.DOWN;
			}
			rankingData[i].SetData(group.returnData[i].rank, group.returnData[i].item, onlineRanking.RankingColor[i], type);
		}
	}
}
