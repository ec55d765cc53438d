using UnityEngine;

/// <summary>
/// Shifts the stage camera for this stage and puts it back when this object is destroyed.
/// </summary>
public class CameraCom : MonoBehaviour {

	private GameObject gCamera;

	[SerializeField]
	[Header("カメラの位置加算")]
	public Vector3 vPos;		//カメラの位置加算
	[SerializeField]
	[Header("カメラの角度")]
	public Vector3 vRot;		//カメラの角度

	private Vector3 vSavePos;	//カメラの位置を保存
	private Vector3 vSaveRot;	//カメラの角度の保存

	// Use this for initialization
	void Start () 
	{
		gCamera = GameObject.Find ("StageCamera");	//カメラを探す
		// The original pose is saved before changing it so OnDestroy can restore it.
		Vector3 vCreatePos = vSavePos = gCamera.transform.position;	//カメラの座標を保存(地形作成座標に仮登録)
		vSaveRot = gCamera.transform.eulerAngles;	//カメラの角度を保存

		vCreatePos.x = vCreatePos.x + vPos.x;	//X軸を加算
		vCreatePos.y = vCreatePos.y + vPos.y;	//Y軸を加算
		vCreatePos.z = vCreatePos.z + vPos.z;	//Z軸を加算
		gCamera.transform.position = vCreatePos;	//座標設定
		// The angle is set outright, not added, unlike the position.
		gCamera.transform.eulerAngles = vRot;		//角度設定
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Throws if Start never found the camera.
	/// </summary>
	void OnDestroy()
	{
		gCamera.transform.position = vSavePos;			//座標を元に戻す
		gCamera.transform.eulerAngles = vSaveRot;
	}
}
