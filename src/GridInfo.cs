using UnityEngine;

/// <summary>
/// State of the customize board's cells, indexed [x, y] (CustomGridManager sizes and fills it).
/// </summary>
public struct GridInfo
{
	public int[,]		objNo;				// 配置されているパーツ番号(-1:なし)
	public int[,]		createObjNo;		// 配置されているパーツの生成番号(-1:なし)
	public Vector2[,]	pos;				// マスの中心(x:ワールドx、y:ワールドz)
	public bool[]		checkCreateObjFlg;	// 生成番号が使用中か
	public int[,]		rulerOverlapNo;		// マスに重なっている定規の数
}
