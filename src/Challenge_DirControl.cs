using UnityEngine;



/// <summary>
/// 動きに対しての向きを扱うクラス
/// </summary>
public class Challenge_DirControl : MonoBehaviour {

	[SerializeField][HeaderAttribute("進行方向へ向く")]
	/// <summary>
	/// 進行方向へ向く
	/// </summary>
	private bool FACING_DIR_TRAVEL;

	[SerializeField][HeaderAttribute("向き固定")]
	/// <summary>
	/// 現在の位置・向きを固定する
	/// </summary>
	private bool ROT_FIXING;



	/// <summary>
	/// 1フレーム前の位置
	/// </summary>
	private Vector3 posPrev;

	/// <summary>
	/// 現在の位置
	/// </summary>
	private Vector3 posNow;



	// Use this for initialization
	void Start () {
		
		// Both positions start equal so the first frame does not turn the object.
		posPrev = posNow = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		if( FACING_DIR_TRAVEL ){
			
			//フレーム毎の場所情報
			posPrev = posNow;
			posNow = transform.position;	
			
			//1フレーム前と現在地が異なっている
			if( ( posPrev - posNow ).magnitude >= 0.001f ){

				CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.z = 0.0f;

				//進行方向と角度を取得
				CalcManager.mCalcVector3.y	= Mathf.Atan2( posNow.z - posPrev.z , posNow.x - posPrev.x );


				//向きを設定 (ラジアン -> オイラー角)
				//左向きなので補正
				transform.SetEulerAnglesY( -CalcManager.mCalcVector3.y * Mathf.Rad2Deg + 90.0f );
			}
		}
	}
}
