using UnityEngine;

public class FireWorksDestroyScript : MonoBehaviour {

	// 花火エフェクトのプレハブ
	public GameObject FireWork;

	// 基準となる再生までの時間
	public float DestroyTime;

	// 現在の再生時間を格納しとく変数
	public float nowTime;


    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// nowTime is public and keeps counting, so a non-zero start shortens the wait.
		if(nowTime > DestroyTime) {
			Destroy(FireWork);
		}

		nowTime += Time.deltaTime;
	}
}
