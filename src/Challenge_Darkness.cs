/*
 * Darkens the stage while this object exists: Awake saves the ambient light and sets it to black,
 * Start hides the stage lights, and OnDestroy restores the saved ambient.
 */
using UnityEngine;


/// <summary>
/// ダークネスモード
/// </summary>
public class Challenge_Darkness : MonoBehaviour {

	/// <summary>
	/// アンビエントライト初期値
	/// </summary>
	private Color mAmbientLight;


	void Awake() {
		// ライトをすべて消すと壁も見えなくなるためアンビエントライトを利用
		// アンビエントライトは周辺の明るさの設定
		mAmbientLight = RenderSettings.ambientLight;
		RenderSettings.ambientLight = Color.black;
	}

	void Start() {
		SingletonCustom<Challenge_StageManager>.Instance.SetVisibleLight( false );
	}

	void OnDestroy() {
		RenderSettings.ambientLight = mAmbientLight;

	}
}
