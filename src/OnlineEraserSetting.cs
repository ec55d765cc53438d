
/// <summary>
/// Online data of every eraser number: the thumbnail sprite names, one per player colour (callers
/// fall back to the first). Each eraser has one thumbnail, named as its prefab
/// (GachaEraserSetting).
/// </summary>
public class OnlineEraserSetting
{
	public class EraserData
	{
		public string[]	image_name;		// サムネイルのスプライト名
	}

	public static EraserData[] EraserTable = CreateEraserTable();

	private static EraserData[] CreateEraserTable()
	{
		EraserData[] table = new EraserData[GachaEraserSetting.EraserTable.Length];
		for( int i = 0; i < table.Length; i++ ){
			table[i] = new EraserData();
			table[i].image_name = new string[]{ GachaEraserSetting.EraserTable[i].name };
		}
		return table;
	}
}
