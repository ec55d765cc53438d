/*
 * Rotates rotObj while the user drags over hitCheckObj and can reset it to the local rotation
 * captured in Awake. A touch arms dragging only when it hits hitCheckObj. Dragging then continues,
 * even off the object, until the touch ends. A separate check flag is only stored and read back
 * for other code.
 */
using UnityEngine;

public class CustomCheckEraserManager : SingletonCustom<CustomCheckEraserManager> {
	
	//画面全体をドラッグして回転ができるターゲット
	[SerializeField]
	GameObject hitCheckObj;
	//回転する親オブジェクト
	[SerializeField]
	GameObject rotObj;

	bool touchFlg;
	Quaternion defRot;
	
	bool checkFlg;
	
	void Awake(){
		defRot = rotObj.transform.localRotation;
	}
	
	void Update () {
		//タッチフラグの更新処理
		if(SingletonCustom<TouchManager>.Instance.TouchFlg()){
			if(SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckObj)){
				touchFlg = true;
			}
		}else{
			touchFlg = false;
		}
		
		if(touchFlg){
			// Vertical drag turns the object around world X, and horizontal drag turns it around
			// world Y with the sign flipped. A delta of (10, 0) rotates -10 degrees about Y. The
			// shared CalcManager vector is overwritten every frame.
			CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			CalcManager.mCalcVector3.z = 0f;
			
			rotObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
		}
	}
	
	public void InitRotation(){
		rotObj.transform.localRotation = defRot;
	}
	
	public void SetCheckFlg(bool _value){
		checkFlg = _value;
	}
	public bool IsCheckFlg(){
		return checkFlg;
	}
}
