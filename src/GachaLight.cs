/*
 * Chooses one of four lights from the hour when Start runs. The hour comes from the local clock,
 * or from debugHour when debugFlg is set. Start switches exactly one light on and the other three
 * off, and sets the matching flag, which the Check methods report. The gacha scene reads
 * CheckNight to decide on a spotlight. No flag is ever cleared, so every Check method returns
 * false until Start has run.
 */
using UnityEngine;
using System;

public class GachaLight : MonoBehaviour
{
	//----------------------------------------------------
	//●変数
	//----------------------------------------------------
	public bool debugFlg = false;
	public int debugHour = 0;

	//オブジェクト情報
	public GameObject morningLight = null;
	public GameObject noonLight = null;
	public GameObject eveningLight = null;
	public GameObject nightLight = null;
	
	//状態情報
	private bool morningFlg = false;
	private bool noonFlg = false;
	private bool eveningFlg = false;
	private bool nightFlg = false;
	
	
	//----------------------------------------------------
	//●メソッド
	//----------------------------------------------------
	//初期化
	void Start ()
	{
		//時刻取得
		float time = DateTime.Now.Hour;
		// With debugFlg set, debugHour replaces the clock, and any value outside 5 to 18 falls
		// through to night.
		if( debugFlg == true ){
			time = debugHour;
		}
		
		//モーニング
		if( 5f <= time && time < 11f ){
			morningLight.SetActive( true );
			noonLight.SetActive( false );
			eveningLight.SetActive( false );
			nightLight.SetActive( false );
			morningFlg = true;
		}
		//ノーン
		else if( 11f <= time && time < 16f ){
			morningLight.SetActive( false );
			noonLight.SetActive( true );
			eveningLight.SetActive( false );
			noonFlg = true;
			nightLight.SetActive( false );
		}
		//イブニング
		else if( 16f <= time &&  time < 19f ){
			morningLight.SetActive( false );
			noonLight.SetActive( false );
			eveningLight.SetActive( true );
			nightLight.SetActive( false );
			eveningFlg =  true;
		}
		//ナイト
		else{
			morningLight.SetActive( false );
			noonLight.SetActive( false );
			eveningLight.SetActive( false );
			nightLight.SetActive( true );
			nightFlg =  true;
		}
	
	}
		
	//モーニング確認
	public bool CheckMorning()
	{
		return morningFlg;
	}
	
	//ノーン確認
	public bool CheckNoon()
	{
		return noonFlg;
	}

	//イブニング確認
	public bool CheckEvening()
	{
		return eveningFlg;
	}

	//ナイト確認
	public bool CheckNight()
	{
		return nightFlg;
	}

}
