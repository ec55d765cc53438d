/*
 * Keeps the child objects attached and kinematic in the eraser select, gacha and online scenes,
 * and detaches them in other scenes. The children are recorded either way so they are destroyed
 * along with this object.
 */
using UnityEngine;

public class LemonController : MonoBehaviour {
	//===============================
	//		変数宣言
	//===============================
	public GameObject[] objs;

	// Use this for initialization
	void Start () {
		if( SingletonCustom<SceneManager>.Instance.CheckNowScene(  SceneManager.SCENE_TYPE.ERASER_SELECT ) == true||SingletonCustom<SceneManager>.Instance.CheckNowScene(  SceneManager.SCENE_TYPE.GACHA ) == true||SingletonCustom<SceneManager>.Instance.CheckNowScene(  SceneManager.SCENE_TYPE.ONLINE ) == true ){

			objs = new GameObject[ transform.childCount];
			for( int i = 0; i < objs.Length; i++ ){
				objs[i] = this.transform.GetChild( i ).gameObject;
			}
			
			for( int i = 0; i < objs.Length; i++ ){
				objs[i].rigidbody.isKinematic = true;
			}
		}else{ //それ以外のシーンでは子を切り離す
			objs = new GameObject[ transform.childCount];
			for( int i = 0; i < objs.Length; i++ ){
				objs[i] = this.transform.GetChild( i ).gameObject;
			}
			
			for( int i = 0; i < objs.Length; i++ ){
				objs[i].transform.parent = null;
			}
		}
	}

	void OnDestroy(){
		// Detached children no longer follow this object's lifetime, so they are destroyed here
		// explicitly.
		for(int i = 0; i < objs.Length; i++){
			if( objs[i] != null ){
				Destroy( objs[i] );
			}
		}
	}
}
