/*
 * Converts a list of placed blocks to a delimited string and back, with seven fields per block
 * (grid h, grid v, object, rotation, local X, Y, Z), and keeps one current string plus numbered
 * backups in PlayerPrefs. The parse side splits on '|' and reads only the part before it, while
 * the write side emits no '|' trailer. Both conversions run through static buffers that each call
 * overwrites.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomEraserDataManager : MonoBehaviour {
	
	private static char OBJ_DATA_PUNCTUATION 	= '_';			//オブジェクトデータの句読点
	private static char OBJ_ITEM_PUNCTUATION	= ',';			//オブジェクトアイテムの句読点
	private static char COLOR_PUNCTUATION 		= '|';			//色ナンバーの句読点
	
	private static string CUSTOM_ERASER_DATA	= "CUSTOM_ERASER_DATA";		
	
	//	カスタム消しゴムのデータ
	public struct CustomEraserData{
		public CustomEraserObjData[] objData;
	}
	
	//	カスタム消しゴムを組み立てているオブジェクトのデータ
	public struct CustomEraserObjData{
		public int h;
		public int v;
		public int objNo;
		public int rot;
		public Vector3 localPos;
	}
	
	//	メモリ節約のためにstatic化（内部で使い切るので上書きしても問題なし）
	private static CustomEraserData customEraserData;//	一時的な消しゴムデータ
	private static string[] customEraserDataTemp;//		カスタム消しゴムのデータ＆色のnoを繋げたもの
	private static string[] customEraserListTemp;//		カスタム消しゴムのデータを各オブジェクトのデータに分離したもの
	private static string[] customEraserObjDataTemp;//	各オブジェクトのデータ
	
	private static string customEraserDataStr;//		カスタム消しゴムのデータをstringに変換
	
	//	カスタム消しゴムのデータをstructに変換
	public static CustomEraserData ConvertCustomEraserData(string _data){
		// An empty string gives one empty field and so objData null; every field is also written
		// to the log.
		customEraserDataTemp = _data.Split(COLOR_PUNCTUATION);
		
		for(int i=0; i<customEraserDataTemp.Length; i++){
			Debug.Log(i + " : " + customEraserDataTemp[i]);
		}
		
		if(customEraserDataTemp[0] != string.Empty){
			customEraserListTemp = customEraserDataTemp[0].Split(OBJ_ITEM_PUNCTUATION);
			customEraserData.objData = new CustomEraserObjData[customEraserListTemp.Length];
			for(int i=0; i<customEraserData.objData.Length; i++){
				// Fields 0 to 6 are read by position, so a block with fewer fields throws an index
				// exception, and a malformed number throws from Parse.
				customEraserObjDataTemp = customEraserListTemp[i].Split(OBJ_DATA_PUNCTUATION);
				customEraserData.objData[i].h 		= int.Parse(customEraserObjDataTemp[0]);
				customEraserData.objData[i].v 		= int.Parse(customEraserObjDataTemp[1]);
				customEraserData.objData[i].objNo 	= int.Parse(customEraserObjDataTemp[2]);
				customEraserData.objData[i].rot 	= int.Parse(customEraserObjDataTemp[3]);
				customEraserData.objData[i].localPos.Set(float.Parse(customEraserObjDataTemp[4]),float.Parse(customEraserObjDataTemp[5]),float.Parse(customEraserObjDataTemp[6]));
			}
		}
		else{
			customEraserData.objData = null;
		}
				
		return customEraserData;
	}
	
	//	カスタム消しゴムのデータをstringに変換し、それぞれ句読点挟んで繋げる
	public static string ConvertCustomEraserData(string _name, List<CustomObject> _data){
		customEraserDataStr = string.Empty;
		
		for(int i=0; i<_data.Count; i++){
			customEraserDataStr += _data[i].GetObjectGridNo().x;		//	グリッドのH
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetObjectGridNo().y;		//	グリッドのV
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetObjectNo();				//	オブジェクトのナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].GetRotNo();					//	回転のナンバー
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].transform.localPosition.x;	//	オブジェクトのローカルポジションのX
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].transform.localPosition.y;	//	オブジェクトのローカルポジションのY
			customEraserDataStr += OBJ_DATA_PUNCTUATION;
			customEraserDataStr += _data[i].transform.localPosition.z;	//	オブジェクトのローカルポジションのZ
			if(i < _data.Count-1){
				customEraserDataStr += OBJ_ITEM_PUNCTUATION;
			}
		}
		
		return customEraserDataStr;
	}
	
	//	カスタム消しゴムのデータを保存
	public static void SetCustomEraserData(string _data){
		// A single key with no number, using the same literal that CustomDataManager extends with
		// numbers; Save writes it at once.
		PlayerPrefs.SetString(CUSTOM_ERASER_DATA, _data);
		PlayerPrefs.Save();
	}
	
	//	カスタム消しゴムのデータを読み込み
	public static string GetCustomEraserData(){
		return PlayerPrefs.GetString(CUSTOM_ERASER_DATA, string.Empty);
	}
	
	//	カスタム消しゴムのデータをバックアップ用に保存
	public static void SetCustomEraserDataBackUp(int _no, string _data){
		PlayerPrefs.SetString(CUSTOM_ERASER_DATA + "BACKUP" + _no, _data);
		PlayerPrefs.Save();
	}
	
	//	カスタム消しゴムのデータをバックアップ用から読み込み
	public static string GetCustomEraserDataBackUp(int _no){
		return PlayerPrefs.GetString(CUSTOM_ERASER_DATA + "BACKUP" + _no, string.Empty);
	}
}
