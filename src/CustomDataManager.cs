/*
 * Turns a custom eraser's placed blocks plus its color, size, number and center into one delimited
 * string, parses such strings back into structs, and stores these strings and related flags in
 * PlayerPrefs. Serialization writes each block as ten '_'-separated fields, joins blocks with ',',
 * then appends five trailer fields after their own separators, and parsing reads them back by
 * position. Parsing fills one static struct and static string buffers that every call overwrites.
 * IsExistsObject reuses the parser to check block numbers against the count GlobalEraserManager
 * reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomDataManager : MonoBehaviour {
	
	/// <summary>
	/// Used as eraserNo when a parsed string has fewer than four top-level fields.
	/// </summary>
	public static int	ERASER_FIRST_NO = 10000;						//消しゴムの保存番号の初期値
	public static int	SELECT_PAGE_NUM = 3;							//選択画面のページ数
	public static int	SELECT_PAGE_ERASER_NUM = 4;						//選択画面の消しゴムのページ内の数
	public static int	EDIT_FRAME_LOCK_NO = 1;							//☆が必要なエディット欄のNO
	
	/// <summary>
	/// Evaluates to 3 * 4 = 12; C# runs static initializers in textual order, so the two page
	/// constants must stay declared above this line or they are read as 0.
	/// </summary>
	public static int	CUSTOM_ERASER_MAX = SELECT_PAGE_NUM * SELECT_PAGE_ERASER_NUM;
	public static int	DECIMAL_DIGIT = 3;			//小数第何位で丸めるか
	
	/// <summary>
	/// Eight per-block limits indexed by block number; CreateObject skips any objNo at or beyond
	/// this array's length. They sum to 24, above the overall cap of 15.
	/// </summary>
	public static int[]	PLACED_OBJECT_MAX	= {4,2,4,6,2,2,2,2};			//ブロックごとの設置可能な数
	public static int	TOTAL_PLACED_OBJECT_MAX	= 15;							//全ブロックの設置可能数の合計
	/// <summary>
	/// Eight entries, the same length as PLACED_OBJECT_MAX.
	/// </summary>
	public static float[] OBJECT_WEIGHT = {0.1f, 0.12f, 0.1f, 0.02f, 0.01f, 0.01f, 0.01f, 0.01f};
	
	/// <summary>
	/// Parsing splits on these characters, so the separators must all differ and must not appear
	/// inside a formatted number; '-' and '.' stay free for signs and decimals.
	/// </summary>
	private static char OBJ_DATA_PUNCTUATION 	= '_';			//オブジェクトデータの句読点
	private static char OBJ_ITEM_PUNCTUATION	= ',';			//オブジェクトアイテムの句読点
	private static char COLOR_PUNCTUATION 		= '|';			//色ナンバーの句読点
	private static char SIZE_PUNCTUATION 		= '/';			//消しゴムサイズの句読点
	private static char ERASER_NO_PUNCTUATION 	= '#';			//消しゴムのナンバーの句読点
	private static char CENTER_POS_PUNCTUATION_X= '@';			//中心位置の句読点
	private static char CENTER_POS_PUNCTUATION_Y= '?';			//中心位置の句読点
	
	/// <summary>
	/// PlayerPrefs key prefix; the numbered, EDIT and INTERRUPTION keys below append to it, and
	/// CustomEraserDataManager uses the same literal.
	/// </summary>
	private static string CUSTOM_ERASER_DATA	= "CUSTOM_ERASER_DATA";			//消しゴムのデータのキー
	private static string SELECT_ERASER_NO		= "SELECT_ERASER_NO";			//選択した消しゴムの番号のキー
	private static string SELECT_PAGE_NO		= "SELECT_PAGE_NO";				//選択した消しゴムのページ番号のキー
	
	public static int	EDIT_FRAME_POINT = 5000;							//エディット欄ロック解除にかかるポイント
	
	private static string UNLOCK_EDIT_FRAME		= "UNLOCK_EDIT_FRAME";			//エディット欄のロック解除のキー
	private static string REGISTER_CUSTOM_ERASER= "REGISTER_CUSTOM_ERASER";		//消しゴム登録のキー
	
	
	//	カスタム消しゴムのデータ
	public struct CustomEraserData{
		public CustomEraserObjData[] objData;
		public int colorNo;
		public float eraserSize;
		public int eraserNo;
		public Vector2 centerPos;
	}
	
	//	カスタム消しゴムを組み立てているオブジェクトのデータ
	public struct CustomEraserObjData{
		public int h;
		public int v;
		public int objNo;
		public int rotNo;
		public Vector3 localPos;
		public int scaleNo;
		public int standNo;
		public int reverseNo;
	}
	
	//	メモリ節約のためにstatic化（内部で使い切るので上書きしても問題なし）
	private static CustomEraserData customEraserData;//	一時的な消しゴムデータ
	
	/// <summary>
	/// Split buffers reused by every parse: the top-level fields, the block list, and one block's
	/// fields.
	/// </summary>
	private static string[] eraserDataTemp;
	private static string[] eraserObjListTemp;
	private static string[] eraserObjDataTemp;
	
	private static string customEraserDataStr;
	
	//	カスタム消しゴムのデータをstructに変換
	public static CustomEraserData ConvertCustomEraserData(string _data){
		if(_data != null && _data != string.Empty){
			eraserDataTemp = _data.Split(COLOR_PUNCTUATION,SIZE_PUNCTUATION,ERASER_NO_PUNCTUATION,CENTER_POS_PUNCTUATION_X,CENTER_POS_PUNCTUATION_Y);
			//	オブジェクトデータがnull && string.Emptyの時はnullを入れる
			if(eraserDataTemp[0] != string.Empty){
				eraserObjListTemp = eraserDataTemp[0].Split(OBJ_ITEM_PUNCTUATION);
				// A fresh array is allocated per call, so a struct returned earlier keeps its own
				// block array even though the static struct is reused.
				customEraserData.objData = new CustomEraserObjData[eraserObjListTemp.Length];
				for(int i=0; i<customEraserData.objData.Length; i++){
					eraserObjDataTemp = eraserObjListTemp[i].Split(OBJ_DATA_PUNCTUATION);
					customEraserData.objData[i].h 		= int.Parse(eraserObjDataTemp[0]);
					customEraserData.objData[i].v 		= int.Parse(eraserObjDataTemp[1]);
					customEraserData.objData[i].objNo 	= int.Parse(eraserObjDataTemp[2]);
					customEraserData.objData[i].rotNo 	= int.Parse(eraserObjDataTemp[3]);
					customEraserData.objData[i].localPos.Set(float.Parse(eraserObjDataTemp[4]),float.Parse(eraserObjDataTemp[5]),float.Parse(eraserObjDataTemp[6]));
					customEraserData.objData[i].scaleNo = int.Parse(eraserObjDataTemp[7]);
					customEraserData.objData[i].standNo = int.Parse(eraserObjDataTemp[8]);
					customEraserData.objData[i].reverseNo = int.Parse(eraserObjDataTemp[9]);
				}
			}
			else{
				customEraserData.objData = null;
			}
			
			//	色No（色セットの中のオブジェクトの順番に使用）
			if(eraserDataTemp.Length <= 1){
				customEraserData.colorNo = 0;
			}
			else{
				customEraserData.colorNo = int.Parse(eraserDataTemp[1]);			
			}
			
			//	消しゴムのサイズ
			if(eraserDataTemp.Length <= 2){
				customEraserData.eraserSize = 0.0f;
			}
			else{			
				customEraserData.eraserSize = float.Parse(eraserDataTemp[2]);
			}
			
			//	消しゴムのナンバー
			if(eraserDataTemp.Length <= 3){
				customEraserData.eraserNo = ERASER_FIRST_NO;
			}
			else{
				customEraserData.eraserNo = int.Parse(eraserDataTemp[3]);
			}
			
			//	消しゴム中心位置
			if(eraserDataTemp.Length <= 4){
				customEraserData.centerPos.x = 0.0f;
			}
			else{
				customEraserData.centerPos.x = float.Parse(eraserDataTemp[4]);
			}
			
			if(eraserDataTemp.Length <= 5){
				customEraserData.centerPos.y = 0.0f;
			}
			else{
				customEraserData.centerPos.y = float.Parse(eraserDataTemp[5]);
			}
		}
		else{
			// Null or empty input returns an all-default struct: objData is null and eraserNo is
			// 0, not ERASER_FIRST_NO.
			return new CustomEraserData();
		}
				
		return customEraserData;
	}
	
	//	カスタム消しゴムのデータをstringに変換し、それぞれ句読点挟んで繋げる
	public static string ConvertCustomEraserData(string _name, List<CustomObject> _data, int _color, float _eraserSize, int _eraserNo, float _centerPosX, float _centerPosY, int _decimalDigit  = 3){
		customEraserDataStr = string.Empty;
		
		for(int i=0; i<_data.Count; i++){
			customEraserDataStr += _data[i].GetObjectGridNo().x;		//	グリッドの水平
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetObjectGridNo().y;		//	グリッドの垂直
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetObjectNo();				//	オブジェクトナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetRotNo();					//	回転置ナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += ToRoundDown(_data[i].transform.localPosition.x,_decimalDigit);		//	オブジェクトのローカルポジションのX
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += ToRoundDown(_data[i].transform.localPosition.y,_decimalDigit);		//	オブジェクトのローカルポジションのY
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += ToRoundDown(_data[i].transform.localPosition.z,_decimalDigit);		//	オブジェクトのローカルポジションのZ
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetScaleNo();				//	スケールナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetStandNo();				//	立体置ナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetReverseNo();				//	反転置ナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			// Leaving out ',' after the last block makes splitting on ',' yield exactly
			// _data.Count items.
			if(i < _data.Count-1){
				customEraserDataStr += OBJ_ITEM_PUNCTUATION;
			}
		}
		
		customEraserDataStr += COLOR_PUNCTUATION;
		customEraserDataStr += _color;
		customEraserDataStr += SIZE_PUNCTUATION;
		customEraserDataStr += _eraserSize;
		customEraserDataStr += ERASER_NO_PUNCTUATION;
		customEraserDataStr += _eraserNo;
		customEraserDataStr += CENTER_POS_PUNCTUATION_X;
		customEraserDataStr += ToRoundDown(_centerPosX,_decimalDigit);
		customEraserDataStr += CENTER_POS_PUNCTUATION_Y;
		customEraserDataStr += ToRoundDown(_centerPosY,_decimalDigit);
		
		return customEraserDataStr;
	}
	
	//	指定の桁数に丸めて、保存する小数を小さくする
	private static float ToRoundDown(double _value, int _digits){
		double pow = System.Math.Pow(10, _digits);
		return (float)(_value > 0 ? System.Math.Floor(_value * pow) / pow : System.Math.Ceiling(_value * pow) / pow);
	}
	
	//	エディットごとのデータを保存
	public static void SetEditData(int _no, string _data){
		PlayerPrefs.SetString(CUSTOM_ERASER_DATA + "EDIT" + _no, _data);
		PlayerPrefs.Save();
	}
	
	//	エディットごとのデータを取得
	public static string GetEditData(int _no){
		return PlayerPrefs.GetString(CUSTOM_ERASER_DATA + "EDIT" + _no, string.Empty);
	}
	
	//	消しゴムのデータを保存
	public static void SetCustomEraserData(int _no, string _data){
		PlayerPrefs.SetString(CUSTOM_ERASER_DATA + _no, _data);
		PlayerPrefs.Save();
	}
	
	//	消しゴムのデータを取得
	public static string GetCustomEraserData(int _no){
		return PlayerPrefs.GetString(CUSTOM_ERASER_DATA + _no, string.Empty);
	}
	
	//	中断のフラグ
	public static void SetContinueCustomEraserData(string _data){
		PlayerPrefs.SetString(CUSTOM_ERASER_DATA + "INTERRUPTION", _data);
		PlayerPrefs.Save();
	}
	
	//	データを取得
	public static string GetContinueCustomEraserData(){
		return PlayerPrefs.GetString(CUSTOM_ERASER_DATA + "INTERRUPTION");
	}
	
	//	選択した消しゴムNoの保存
	public static void SetSelectEraserNo(int _no){
		PlayerPrefs.SetInt(SELECT_ERASER_NO, _no);
		PlayerPrefs.Save();
	}
	
	//	選択した消しゴムNoの呼び出し
	public static int GetSelectEraserNo(){
		return PlayerPrefs.GetInt(SELECT_ERASER_NO, 0);
	}
	
	//	選択した消しゴムPageの保存
	public static void SetSelectPageNo(int _no){
		PlayerPrefs.SetInt(SELECT_PAGE_NO, _no);
		PlayerPrefs.Save();
	}
	
	//	選択した消しゴムPageの呼び出し
	public static int GetSelectPageNo(){
		return PlayerPrefs.GetInt(SELECT_PAGE_NO, 0);
	}
	
	//★でロックされているエディット欄の解除の保存
	public static void UnlockEditFrame(int _no, bool _flg){
		PlayerPrefs.SetInt(UNLOCK_EDIT_FRAME + _no, (_flg == true) ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	//★でロックされているエディット欄の解除の呼び出し
	public static bool IsUnlockEditFrame(int _no){
		return(PlayerPrefs.GetInt(UNLOCK_EDIT_FRAME + _no, 0) == 1) ? true : false;
	}
	
	//消しゴムの編集終了時、選択できる状態にしたことの保存
	public static void SetRegisterEraser(int _no, bool _flg){
		PlayerPrefs.SetInt(REGISTER_CUSTOM_ERASER + _no, (_flg == true) ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	//消しゴムの編集終了時、選択できる状態にしたことの呼び出し
	public static bool IsRegisterEraser(int _no){
		return(PlayerPrefs.GetInt(REGISTER_CUSTOM_ERASER + _no, 0) == 1) ? true : false;
	}
	
	//	カスタム消しゴムで使用しているブロックが存在するかを判定（ぷよキュアを削除した場合など）
	public static bool IsExistsObject(string _data){
		if(_data != string.Empty && _data != null){
			CustomEraserData tempData = ConvertCustomEraserData(_data);
			int objNum = SingletonCustom<GlobalEraserManager>.Instance.GetCustomObjectNum() - 1;
			// The null check in the loop condition handles a trailer-only string whose block list
			// is empty.
			for(int i=0; tempData.objData != null && i<tempData.objData.Length; i++){
				if(tempData.objData[i].objNo > objNum){
					return false;
				}
			}
		}
		else{
			return false;
		}
		
		return true;
	}
}
