/*
 * Rebuilds a saved custom eraser as child objects of this singleton. The string is parsed through
 * CustomDataManager, and each block is cloned from GlobalEraserManager's prefab, posed, entered in
 * CustomGridManager's grid, and added to CustomSelectObjectManager's placed list and counts. The
 * pose is applied in a fixed order (rotation steps, stand, reverse, then scaling), and the grid
 * cells are computed to match. ShowEraser switches the built children on or off together.
 */
using UnityEngine;

public class CustomEraserManager : SingletonCustom<CustomEraserManager> {
	
	//	カスタム消しゴムのデータ
	private CustomDataManager.CustomEraserData customEraserData;
	
	//	カスタム消しゴム作成
	public void CreateCustomEraser(string _eraserData){
		if(_eraserData != null){
			customEraserData = CustomDataManager.ConvertCustomEraserData(_eraserData);
			if(customEraserData.objData != null){
				for(int i=0; i<customEraserData.objData.Length; i++){
					CreateObject(	customEraserData.objData[i].h, 
									customEraserData.objData[i].v, 
									customEraserData.objData[i].objNo, 
									customEraserData.objData[i].rotNo, 
									customEraserData.objData[i].localPos,
									customEraserData.objData[i].scaleNo,
									customEraserData.objData[i].standNo,
									customEraserData.objData[i].reverseNo,
									customEraserData.colorNo);
				}
				SingletonCustom<CustomSelectObjectManager>.Instance.SetColorNo(customEraserData.colorNo);
			}
			else{
				Debug.Log("消しゴムのエディットデータがありません！");
			}
		}
	}
	
	//	カスタムオブジェクトを複製して作成
	private void CreateObject(int _h, int _v, int _objNo, int _rotNo, Vector3 _localPos, int _scaleNo, int _standNo, int _reverseNo, int _colorNo){
		// Block numbers at or beyond the length of PLACED_OBJECT_MAX are skipped without a
		// message.
		if(_objNo < CustomDataManager.PLACED_OBJECT_MAX.Length){
			CustomObject obj = (CustomObject)Instantiate(SingletonCustom<GlobalEraserManager>.Instance.GetCustomEraserObject(_objNo));
			// The local transform is reset after parenting, so the saved localPos is measured from
			// this eraser and rotation and scale start from identity.
			obj.transform.parent = this.transform;
			obj.transform.localPosition = _localPos;	//	消しゴムを基準に配置
			obj.transform.localEulerAngles = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			foreach(Transform child in obj.transform){
				if(child.GetComponent<MeshCollider>() != null){
					child.GetComponent<MeshCollider>().enabled = false;
				}
			}
//			配置するブロックを一時的に結合し、重なっているかのチェックで自分自身のオブジェクトとの当たり判定を除外するために
//			自分自身のIDとして作成したIDを付け、マネージャーで重なっているかのチェックを行うメソッドにおいて自分自身のIDを認識するメソッドを作りました
			obj.SetCreateObjNo(SingletonCustom<CustomGridManager>.Instance.GetUnusedCreateObjNo());					//	自身のIDを作成
			SingletonCustom<CustomGridManager>.Instance.SetCheckCreateObjFlg(obj.GetCreateObjNo(), true);
			
			//	指定の回転位置まで回転
			for(int i=0; i<_rotNo; i++){
				obj.RotObject();
			}
			
			// Stand 1 tips the block +90° about Z and stand 2 tips it -90° about X. Blocks that
			// report IsStandOffset then have their children lowered by half a grid cell, e.g. 0.5
			// for a grid width of 1.
			if(_standNo != 0){
				if(_standNo == 1){
					obj.transform.AddLocalEulerAnglesZ(90.0f);
				}
				else if(_standNo == 2){
					obj.transform.AddLocalEulerAnglesX(-90.0f);
				}
				if(obj.IsStandOffset()){
					float standOffset = CustomGridManager.GetGridSize().x / 2.0f;
					foreach(Transform child in obj.transform){
						child.AddLocalPositionY(-standOffset);
					}
				}
			}
			
			//	設置反転の場合
			if(_reverseNo == 1){
				// Block 3 is flipped per collider child instead of as a whole: each child turns
				// 180° about the world X axis through a point (scaleNo + 2.5) / 2 grid widths
				// above it, e.g. 1.25 cells at scale 0. All other blocks turn 180° about Z.
				if(_objNo != 3){
					obj.transform.AddLocalEulerAnglesZ(180.0f);
				}
				else{
					foreach(Transform child in obj.transform){
						if((child.GetComponent<MeshCollider>())){
							Vector3 center = child.transform.position;
							Vector3 around = new Vector3(center.x,child.transform.position.y + (_scaleNo+2.5f)/2.0f * (CustomGridManager.GetGridSize().x),child.transform.position.z);
							child.RotateAround(around,new Vector3(1,0,0),180.0f);
						}
					}
				}
			}
			
			int[] h;
			int[] v;
			if(_standNo == 0){
				obj.GetElement(out h,out v);
			}
			else{
				obj.GetElement(out h,out v, (CustomObject.STAND_TYPE)_standNo);
			}
			
			//	グリッドの配置情報は基点、90、180、-90回転に対応
			if(_reverseNo == 1){
				switch(_rotNo){
					case 0:
					case 2:
							for(int i=1; i<h.Length; i++){
								h[i] *= -1;
							}
						break;
					case 1:
					case 3:
							for(int i=1; i<v.Length; i++){
								v[i] *= -1;
							}
						break;
				}
			}
			
			GridNo tempGridNo = new GridNo(_h, _v);	//	基点の配置情報を作成
			// Registers the cells against the base cell and this block's ID, using the unscaled
			// shape.
			SingletonCustom<CustomGridManager>.Instance.SetGridInfo(h,v,_objNo,tempGridNo,obj.GetCreateObjNo());
			obj.SetObjectNo(_objNo);		//	オブジェクトのナンバーを保存
			obj.SetRotNo(_rotNo);			//	オブジェクトの回転のナンバーを保存
			obj.SetStandNo(_standNo);		//	オブジェクトの立体置のナンバーを保存
			obj.SetReverseNo(_reverseNo);	//	オブジェクトの反転置のナンバーを保存
			obj.SetObjectGridNo(tempGridNo);//	オブジェクトのグリッドの配置情報を保存
			
			//	スケーリング
			if(_scaleNo > 0){
				for(int i=0; i<_scaleNo; i++){
					obj.ScalingObject(true);
				}
				obj.SetScaleNo(_scaleNo);		//	オブジェクトのスケールのナンバーを保存
				if(_standNo == 0){
					obj.GetElement(out h,out v);	//	拡縮変更後のをもう一回取得
				}
				else{
					obj.GetElement(out h,out v, (CustomObject.STAND_TYPE)_standNo);
				}
				if(_reverseNo == 1){
					switch(_rotNo){
						case 0:
						case 2:
								for(int i=1; i<h.Length; i++){
									h[i] *= -1;
								}
							break;
						case 1:
						case 3:
								for(int i=1; i<v.Length; i++){
									v[i] *= -1;
								}
							break;
					}
				}
				SingletonCustom<CustomGridManager>.Instance.SetGridInfo(h,v,_objNo,tempGridNo,obj.GetCreateObjNo());
			}
			
			//	色の指定
			if(_colorNo != 0){
				obj.ChangeColor(_colorNo);
			}
			
			// Every rebuilt block gets a red frame, then joins the placed list and its block
			// number's count.
			obj.ShowFrame(Color.red);
			SingletonCustom<CustomSelectObjectManager>.Instance.GetPlacedObjectList().Add(obj);
			SingletonCustom<CustomSelectObjectManager>.Instance.AddPlacedObjectNum(_objNo);
		}
	}
	
	//	消しゴムの表示切替
	public void ShowEraser(bool _value){
		// Covers each direct child of this object, which includes every block parented by
		// CreateObject.
		foreach(Transform child in this.transform){
			child.gameObject.SetActive(_value);
		}
	}
}
