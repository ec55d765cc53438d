/*
 * Test screen for NiftyNetwork accounts. Its buttons send login, logout, rival-search, win/loss
 * and time requests, and the callbacks write the returned values into two TestData panels. A
 * request shows the spinning TestDialog and disables every TestBt button. The callback hides the
 * spinner and re-enables only the buttons that fit the new state, using myId and rivalId to tell
 * how far the user has got. Holding Escape quits the app.
 */
using UnityEngine;

public class TestNetwork : MonoBehaviour
{
	[SerializeField] TextMesh				stateText;
	[SerializeField] TestData				myData;
	[SerializeField] TestData				rivalData;
	[SerializeField] TestBt					signUpBt;
	[SerializeField] TestBt					logInBt;
	[SerializeField] TestBt					logOutBt;
	[SerializeField] TestBt					updateEraserBt;
	[SerializeField] TestBt					findBt;
	[SerializeField] TestBt					battleWinBt;
	[SerializeField] TestBt					battleLoseBt;
	[SerializeField] TestDialog				testDialog;


	/// <summary>
	/// Display names for kindEraser. The callbacks index this array directly, so a value outside 0
	/// to 6 throws IndexOutOfRangeException.
	/// </summary>
	string[] eraserName = new string[]
	{
		"ノーマル消し",
		"ちび消し",
		"デカ消し",
		"丸消し",
		"ボス消し",
		"動物消し",
		"食べ物消し"
	};

	/// <summary>
	/// Appended after the eraser name: index 0 adds nothing and index 1 adds a star. Any other
	/// differentColor throws.
	/// </summary>
	string[] differentName = new string[]
	{
		"",
		"★"
	};


	/// <summary>
	/// An empty string means no logged-in user (myId) or no rival found yet (rivalId). CallbackTime
	/// and the battle calls rely on this.
	/// </summary>
	string myId = "";
	string rivalId = "";

	// Use this for initialization
	void Start () 
	{
		Init ();
	}

	// Update is called once per frame
	void Update ()
	{
		// 戻るキーでアプリ終了
		if( Input.GetKey( KeyCode.Escape ) == true)
		{
			Application.Quit ();
		}
	}

	void Init ()
	{
		myId = "";
		rivalId = "";
		myData.nameText.text = "名前：";
		myData.winText.text = "勝数：";
		myData.loseText.text = "負数：";
		myData.eraserText.text = "消しゴム：";
		myData.idText.text = "ID　：";
		myData.passText.text = "パス：";

		rivalData.nameText.text = "名前：";
		rivalData.winText.text = "勝数：";
		rivalData.loseText.text = "負数：";
		rivalData.eraserText.text = "消しゴム：";
		rivalData.idText.text = "ID　：";
		rivalData.passText.text = "パス：";

		BtInvalid ();

		// A DEFINE_SIGNUP value of 0, or no stored key, offers sign-up. Any other value offers
		// login. Only that one button is enabled after BtInvalid.
		if( PlayerPrefs.GetInt( "DEFINE_SIGNUP", 0 ) == 0 )
		{
			signUpBt.Valid ();
			stateText.text = "初回登録してください。";
		}
		else
		{
			logInBt.Valid ();
			stateText.text = "ログインしてください。";
		}
	}

	public void ClickReset ()
	{
		// Each Click method returns early while NiftyNetwork reports an access in progress, so
		// this screen does not start a second request during one.
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		// DeleteAll removes every stored key, DEFINE_SIGNUP included, so Init then offers sign-up
		// again.
		PlayerPrefs.DeleteAll();
		Init ();
	}

	//サーバー情報取得
	public void ClickEventCheck()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		NiftyNetwork.Instance.CallEventCheck( CallbackEventCheck );
	}

	//初回登録＆ログイン
	public void ClickSignUp()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "初回登録中...";
		testDialog.Show ();
		BtInvalid ();

		string name = "テスト君" + Random.Range (0,1000)+ "号";
		int bgm = Random.Range (0,4);
		int ses = Random.Range (0,2);
		int vibration = Random.Range (0,2);
		int talk_speed = Random.Range (1,100);

		int kind_eraser = Random.Range (0,5);
		int differentColor = Random.Range (0,5);
		int planet_visited = Random.Range (0,40);
		int victory_strategy = Random.Range (0,5);
	}

	//ログイン
	public void ClickLogIn()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "ログイン中...";
		testDialog.Show ();
		BtInvalid ();
		// Each request sets the status text, shows the spinner and disables all buttons before the
		// call. The callback hides the spinner and enables the buttons for the new state.
		NiftyNetwork.Instance.CallLogIn (CallbackLogIn);
	}

	//ログアウト
	public void ClickLogOut()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "ログアウト中...";
		testDialog.Show ();
		BtInvalid ();
		NiftyNetwork.Instance.CallLogOut (CallbackLogOut);
	}

	//消しゴムデータ更新
	public void ClickUpdateEraser()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "消しゴムを更新しています...";
		testDialog.Show ();
		BtInvalid ();

		string name = "テスト君" + Random.Range (0,1000)+ "号";
		int bgm = Random.Range (0,4);
		int ses = Random.Range (0,2);
		int vibration = Random.Range (0,2);
		int talk_speed = Random.Range (1,100);

		int kind_eraser = Random.Range (0,5);
		int differentColor = Random.Range (0,5);
		int planet_visited = Random.Range (0,40);
		int victory_strategy = Random.Range (0,5);
	}

	//対戦相手検索
	public void ClickFindRival()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "対戦相手を探しています...";
		testDialog.Show ();
		BtInvalid ();
		NiftyNetwork.Instance.CallFindRival (CallbackFindRival);
	}

	//戦績データ更新
	public void ClickBattleWin()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "勝ちを記録しています...";
		testDialog.Show ();
		BtInvalid ();
		NiftyNetwork.Instance.CallBattleWinLose( myId, rivalId, CallbackBattleWinLose);
	}

	//戦績データ更新
	public void ClickBattleLose()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "負けを記録しています...";
		testDialog.Show ();
		BtInvalid ();
		// Win and loss share one call; the loss swaps the order of the two IDs.
		NiftyNetwork.Instance.CallBattleWinLose( rivalId, myId, CallbackBattleWinLose);
	}

	//現在時刻取得
	public void ClickNowTime()
	{
		if( NiftyNetwork.Instance.GetAccessFlg() )
		{
			return;
		}

		stateText.text = "時間を取得しています...";
		testDialog.Show ();
		BtInvalid ();
		NiftyNetwork.Instance.CallNowTime( CallbackTime, true );
	}

	//==================================================
	//コールバック関数
	public void CallbackLogIn( NiftyNetwork.ReturnValue value )
	{
		testDialog.Hide ();

		if( value.success == true )
		{
			stateText.text = "ログインしました。";
		}
		else
		{
			stateText.text = "通信に失敗しました";
			return;
		}

		// myId is stored only on success, and the battle calls send it later.
		myId = value.objectId;
		myData.idText.text = "ID　：" + value.objectId;
		myData.nameText.text = "名前：" + value.userName;
		myData.winText.text = "勝数：" + value.battleWin;
		myData.loseText.text = "負数：" + value.battleLose;
		myData.eraserText.text = "消しゴム：" + eraserName[value.kindEraser] + differentName[value.differentColor];

		// After login, the logout, eraser-update and rival-search buttons are enabled. The battle
		// buttons wait until a rival is found.
		logOutBt.Valid ();
		updateEraserBt.Valid ();
		findBt.Valid ();
	}

	public void CallbackLogOut( NiftyNetwork.ReturnValue value )
	{
		testDialog.Hide ();

		if( value.success == true )
		{
			stateText.text = "ログアウトしました。";
		}

		// Init runs whether or not logout succeeded, which clears both IDs and brings back the
		// sign-up or login choice.
		Init ();
	}

	public void CallbackUpdateEraser( NiftyNetwork.ReturnValue value )
	{
		testDialog.Hide ();

		if( value.success == true )
		{
			stateText.text = "消しゴムデータを更新しました";
		}
		else
		{
			stateText.text = "通信に失敗しました";
			return;
		}

		myData.eraserText.text = "消しゴム：" + eraserName[value.kindEraser] + differentName[value.differentColor];

		logOutBt.Valid ();
		updateEraserBt.Valid ();
		findBt.Valid ();
	}

	public void CallbackFindRival( NiftyNetwork.ReturnValue value )
	{
		testDialog.Hide ();

		if( value.success == true )
		{
			stateText.text = "対戦相手が見つかりました";
		}
		else
		{
			stateText.text = "通信に失敗しました";
			return;
		}

		rivalId = value.objectId;
		rivalData.idText.text = "ID　：" + value.objectId;
		rivalData.nameText.text = "名前：" + value.userName;
		rivalData.winText.text = "勝数：" + value.battleWin;
		rivalData.loseText.text = "負数：" + value.battleLose;
		rivalData.eraserText.text = "消しゴム：" + eraserName[value.kindEraser] + differentName[value.differentColor];

		logOutBt.Valid ();
		updateEraserBt.Valid ();
		findBt.Valid ();
		battleWinBt.Valid ();
		// The battle buttons open only once a rival ID is known.
		battleLoseBt.Valid ();
	}

	public void CallbackBattleWinLose( NiftyNetwork.ReturnValue my, NiftyNetwork.ReturnValue rival )
	{
		testDialog.Hide ();

		// Both records must succeed before any count is shown.
		if( my.success == true && rival.success == true )
		{
			stateText.text = "勝敗数を更新しました";
		}
		else
		{
			stateText.text = "通信に失敗しました";
			return;
		}
		myData.winText.text = "勝数：" + my.battleWin;
		myData.loseText.text = "負数：" + my.battleLose;
		rivalData.winText.text = "勝数：" + rival.battleWin;
		rivalData.loseText.text = "負数：" + rival.battleLose;

		logOutBt.Valid ();
		updateEraserBt.Valid ();
		findBt.Valid ();
		battleWinBt.Valid ();
		battleLoseBt.Valid ();
	}

	public void CallbackEventCheck( NiftyNetwork.ReturnServer value )
	{
		Debug.Log( "EVENT_CHECK:" + value.eventState );
	}

	public void CallbackTime( NiftyNetwork.ReturnTime value )
	{
		Debug.Log( "APP_NUM:" + value.appNum );

		testDialog.Hide ();

		// With no logged-in user this falls back to Init. Otherwise the buttons return to the
		// logged-in set, with the battle buttons only if a rival is known.
		if( myId == "" )
		{
			Init ();
			return;
		}

		logOutBt.Valid ();
		updateEraserBt.Valid ();
		findBt.Valid ();
		if( rivalId != "" )
		{
			battleWinBt.Valid ();
			battleLoseBt.Valid ();
		}
	}

	void BtInvalid ()
	{
		// Disables all seven buttons; callers then enable just the ones that fit the next state.
		signUpBt.Invalid ();
		logInBt.Invalid ();
		logOutBt.Invalid ();
		updateEraserBt.Invalid ();
		findBt.Invalid ();
		battleWinBt.Invalid ();
		battleLoseBt.Invalid ();
	}
}
