using UnityEngine;

/// <summary>
/// Gacha data: which eraser numbers each rarity draws from (the same lists as
/// GlobalEraserManager's), and one row per eraser number with its prefab name (a "_2" suffix is
/// the colour variant's prefab) and how it is placed on the desk and in the result dialog.
/// Placements are neutral and the description lines empty; names are "Eraser" + the folder the
/// prefab loads from (GlobalEraserManager picks it from the name) + the number in three digits.
/// </summary>
public class GachaEraserSetting
{
	public class EraserData
	{
		public string	name;
		public Vector3	desk_pos		= Vector3.zero;		// 机の上の位置
		public Vector3	desk_rot		= Vector3.zero;		// 机の上の回転
		public Vector3	desk_scale		= Vector3.one;		// 机の上の大きさ
		public Vector3	dialog_pos		= Vector3.zero;		// ダイアログでの位置
		public Vector3	dialog_rot		= Vector3.zero;		// ダイアログでの回転
		public Vector3	dialog_scale	= Vector3.one;		// ダイアログでの大きさ
		public string	text_0			= string.Empty;		// 説明文(3行)
		public string	text_1			= string.Empty;
		public string	text_2			= string.Empty;
	}

	public static int[] NORMAL_ERASER_NUM = new int[]{
		0, 1, 2, 3, 4, 5, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 20, 25, 26, 27,
		28, 29, 30, 31, 32, 33, 128, 129, 130,
	};
	public static int[] SPECIAL_ERASER_NUM = new int[]{
		6, 7, 18, 19, 21, 22, 23, 24, 34, 35, 36, 37, 38, 39, 40, 41, 58, 59, 60, 61,
		62, 63, 64, 65, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89,
		90, 91, 92, 93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103, 104, 105, 106, 117, 118, 119,
		120, 123, 124, 125, 126, 127, 131, 132, 133, 134, 137, 138, 142, 143, 144, 145, 146, 147, 148, 149,
		150, 151, 155, 156, 160, 161, 166, 170,
	};
	public static int[] DELUXE_ERASER_NUM = new int[]{
		48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 66, 67, 68, 69, 70, 71, 72, 73, 107, 108,
		109, 110, 111, 112, 113, 114, 115, 116, 121, 122, 135, 136, 139, 140, 141, 152, 153, 154, 157, 158,
		159, 162, 163, 164, 165, 167, 168, 169,
	};

	public static EraserData[] EraserTable = CreateEraserTable();

	/// <summary>
	/// Rows 0 up to the highest number in the lists. A number in no list (the side-story erasers
	/// 42 to 47, never drawn) is filed under Special.
	/// </summary>
	private static EraserData[] CreateEraserTable()
	{
		int max = 0;
		foreach( int[] list in new int[][]{ NORMAL_ERASER_NUM, SPECIAL_ERASER_NUM, DELUXE_ERASER_NUM } ){
			foreach( int no in list ){
				max = Mathf.Max( max, no );
			}
		}
		EraserData[] table = new EraserData[max + 1];
		for( int i = 0; i < table.Length; i++ ){
			string folder = "Special";
			if( System.Array.IndexOf( NORMAL_ERASER_NUM, i ) >= 0 ){
				folder = "Normal";
			}else if( System.Array.IndexOf( DELUXE_ERASER_NUM, i ) >= 0 ){
				folder = "Deluxe";
			}
			table[i] = new EraserData();
			table[i].name = "Eraser" + folder + i.ToString( "000" );
		}
		return table;
	}
}
