/*
 * Sample screen for RMCManager: Start initialises it, registers the URL scheme read from the
 * Android plugin, runs rmc_app_init, and shows the scheme, return code and message in a TextMesh.
 * An on-screen button sends a fixed score of "123" and shows that call's code and message. Escape
 * loads Scene_Main.
 */
using UnityEngine;


public class RMC_Smaple : MonoBehaviour {

	public TextMesh textMesh;
	private string sampleString = string.Empty;

	// Use this for initialization
	void Start () {
				//RMCKit初期化
		RMCManager.getInstance().init();
		//URLスキーム取得
		string URLScheme = URLScehmeManager.getURLScheme();
		//RMCKitにパッケージ、URLスキームを登録する
		int ret = RMCManager.getInstance().rmc_app_regist(URLScheme);
		// The message is read straight after registration so it can be shown next to its return
		// code.
		string msg = RMCManager.getInstance().rmc_get_message();
		//アプリ初動設定。debugは1, APP_IDはサーバアプリケーション登録時に送られる APP_ID
		RMCManager.getInstance().rmc_app_init("http://rmc-appdev.example/proto", "YOUR_RMC_APP_ID","1","com.example.droperaser://droperaser");
		//URLスキームを描画
		textMesh.text = URLScheme + "\n";

		//rmc_app_registの戻り値とメッセージ取得
		sampleString = "scheme:"+URLScheme+"\nret:"+ret+" \nmsg:"+msg;
		textMesh.text += sampleString;

	}
	
	// Update is called once per frame
	void Update () {
		// 戻るキーでScene_Mainへ遷移
		if( Input.GetKeyUp( KeyCode.Escape ) == true)
		{
			Application.LoadLevel( "Scene_Main" );
		}
	}

	void OnGUI()
	{
	
		//ボタンを配置する
		if (GUI.Button (new Rect (0, 60, 400, 60), "rmc_app_score"))
		{
			int ret = RMCManager.getInstance().rmc_app_score("http://rmc-appdev.example/proto", "YOUR_RMC_APP_ID","123");
			string msg = RMCManager.getInstance().rmc_get_message();
			sampleString = "ret:" + ret + " \nmsg:" + msg;
		}
		// OnGUI runs on every GUI event, so this keeps the TextMesh equal to sampleString alone,
		// replacing the scheme line that Start wrote.
		textMesh.text = sampleString;

	}

}
