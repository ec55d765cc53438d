/*
 * Decides whether a once-a-day shuffle draw is allowed and records each draw, keeping two values
 * in PlayerPrefs: the device uptime in milliseconds and a standard wall-clock time. IsDayPasses
 * loads both into fields and must run before DataUpdate, which reads mStandardTime, mOperationTime
 * and mOperationTimeOld as that call left them. While uptime keeps growing, only uptime elapsed
 * decides, so changing the device clock alone does not move the result. When uptime goes
 * backwards, the device is taken as restarted and the code falls back to the wall clock.
 */
using UnityEngine;
using System;

public class DailyConfirmkManager : SingletonCustom<DailyConfirmkManager>
{
	[SerializeField]
	private	bool				DEBUG;
	[SerializeField]
	private	int					DEBUG_OPERATION_TIME = -1;

	private	int					TIME_ON_THE_DAY		 = 1000 * 60 * 60 * 24;
	private int					HOUR_CONVERT_MILLISECONDS = 1000 * 60 * 60 * 1;

	private String				PREF_STANDARD_TIME			 = "PREF_STANDARD_TIME";
	private String				PREF_OPERATION_TIME			 = "PREF_OPERATION_TIME";

	private	System.TimeSpan		mOperationTime;
	private	System.TimeSpan		mOperationTimeOld;
	
	private DateTime			mStandardTime = new DateTime();
	
	private String				PREF_FIRST_START = "PREF_FIRST_START";
	private DateTime 			mCheckTime;
	private TimeSpan 			mCheckTimeSpan;
	private TimeSpan 			mChangeTime;
	
	private int					RESTART_LIMIT = 1000 * 60 * 5;
	
	//読み込み
	void LoadStandardTime()
	{
		// Stored as DateTime.ToBinary text; when the key is absent the default is the current
		// time, so a missing value reads as now.
		mStandardTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_STANDARD_TIME, DateTime.Now.ToBinary().ToString())));
		if (DEBUG){
			Debug.Log("保存された基準時間 = " + mStandardTime);
		}
	}
	
	//読み込み（直接）
	public DateTime GetStandardTime()
	{
		return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_STANDARD_TIME, DateTime.Now.ToBinary().ToString())));
	}

	
	//保存
	void SaveStandardTime(DateTime _nowTime)
	{
		PlayerPrefs.SetString(PREF_STANDARD_TIME, _nowTime.ToBinary().ToString());
		PlayerPrefs.Save();
	}
	
	//現在の端末時間を保存
	void SaveOperationTime(int _nowOperationTime)
	{
		PlayerPrefs.SetString(PREF_OPERATION_TIME, _nowOperationTime.ToString());
		PlayerPrefs.Save();
	}
	
	//端末稼働時間の取得
	private int GetOperationTime()
	{
		// TickCount is milliseconds since system start and turns negative after about 24.9 days;
		// masking off the sign bit keeps the value non-negative.
		return System.Environment.TickCount & Int32.MaxValue;
	}
	
	// シャッフルでアイテムを引けるか？
	public bool IsDayPasses()
	{
		//保存されてる稼働時間取得
		mOperationTimeOld = new System.TimeSpan(0, 0, 0, 0, int.Parse(PlayerPrefs.GetString(PREF_OPERATION_TIME, "0")));
		if (DEBUG){
			Debug.Log("保存された端末稼働時間 = " + (mOperationTimeOld.Ticks / 10000));
		}
		//保存されている基準時刻取得取得
		LoadStandardTime();

		//初回起動なら無条件で引ける
		if (PlayerPrefs.GetInt(PREF_FIRST_START, 0) == 0)
		{
			if (DEBUG){
				Debug.Log("初回起動なので無条件で引ける");
			}
			// Returns before mOperationTime is set; DataUpdate's first-start path also returns
			// before reading it.
			return true;
		}
	
		//稼働時間、基準時刻を比較して日付が変わったかどうかを判定する
		if (DEBUG && DEBUG_OPERATION_TIME != -1){
			mOperationTime = new System.TimeSpan(0, 0, 0, 0, DEBUG_OPERATION_TIME);
		} else {
			mOperationTime = new System.TimeSpan(0, 0, 0, 0, GetOperationTime());
		}
		
		// 保存されている稼働時刻と現在の稼働時刻を比較して日付が変わったかどうかを判定する
		if ( ( mOperationTime.Ticks - mOperationTimeOld.Ticks ) < 0 ) {
			// 端末がリセットされていた場合
			// 稼働時間が１日を超えていたら無条件で引ける
			if (mOperationTime.Days >= 1 )
			{
				if (DEBUG){
					Debug.Log ("端末がリセットされてから２４時間が経過した");
				}
				// A full day of uptime since the restart means any earlier draw, made before the
				// restart, is over a day old.
				return true;
			// 稼働時間が図と図っていなかったら保存された基準時間からの計算で引かなくていいかどうかを判定する
			} else {		
				// 保存された基準時刻からの差時間を計算する
				TimeSpan lTimeSpan = System.DateTime.Now - mStandardTime;
				// After a restart the wall clock is the only reference, so now minus the saved
				// standard time must reach one whole day.
				if (lTimeSpan.Days >= 1 )
				{
					if (DEBUG){
						Debug.Log("前回引いた日から１日が経過した");
					}
					return true;
				}	
				return false;
			}
		} else {
			// チェック時間（保存されている稼働時間と現在の稼働時間の差分）を計算する
			mCheckTimeSpan = mOperationTime;
			mCheckTimeSpan = mCheckTimeSpan -  mOperationTimeOld;
			
			if (DEBUG){
				Debug.Log("前回引いた時刻 = " + mStandardTime.Hour);
				Debug.Log("経過時間 = " + ( mCheckTimeSpan.Ticks / 10000.0f / 1000.0f / 60.0f / 60.0f ) );
				Debug.Log("今回引いた時刻 = " + (( mStandardTime.Hour * HOUR_CONVERT_MILLISECONDS + mCheckTimeSpan.Ticks / 10000 ) / 1000.0f / 60.0f / 60.0f));
			}
			// Treats the draw as made at the end of its hour: standard hour 22 plus 1 gives 23 h,
			// and with 1 h of uptime elapsed the sum is 24 h, reaching TIME_ON_THE_DAY, so the
			// draw is allowed; hour 10 with 5 h elapsed gives 16 h and is refused.
			if ((mStandardTime.Hour + 1 ) * HOUR_CONVERT_MILLISECONDS + mCheckTimeSpan.Ticks / 10000  >= TIME_ON_THE_DAY){
				if (DEBUG){
					Debug.Log("日付が変わったので引く");
				}
				return true;
			}
		}
			
		return false;
	}
	
	// シャッフルでアイテムを引把したら更新する
	public void DataUpdate()
	{
		// Uptime is saved first on every path, so the next IsDayPasses measures from this draw.
		if (DEBUG && DEBUG_OPERATION_TIME != -1){
			//現在の稼働時刻を保存する
			SaveOperationTime(DEBUG_OPERATION_TIME);
			Debug.Log("経過時間保存 : " + DEBUG_OPERATION_TIME);
		} else {
			//現在の稼働時刻を保存する
			SaveOperationTime(GetOperationTime());
			if (DEBUG){
				Debug.Log("経過時間保存 : " + GetOperationTime());
			}
		}

		//初回起動なら保存して終了する
		if (PlayerPrefs.GetInt(PREF_FIRST_START, 0) == 0) {
			PlayerPrefs.SetInt(PREF_FIRST_START, 1);
			PlayerPrefs.Save();
			//引いたときの現在時刻を保存する
			SaveStandardTime(System.DateTime.Now);
			return;
		}

		// 保存された基準時刻の変更
		mCheckTime = mStandardTime;
		// 稼働時間が小さくなっていたら端末がリセットされた判定で現在時刻
		if ((mOperationTime.Ticks - mOperationTimeOld.Ticks) < 0){
			//引いたときの現在時刻を保存する
			SaveStandardTime(System.DateTime.Now);
		} else {
			mCheckTime = mStandardTime;
			// Advances the standard time by the uptime elapsed instead of using DateTime.Now, so a
			// changed device clock does not shift it; for example a standard time of 09:00 plus 3
			// h of uptime saves 12:00.
			mCheckTime += mOperationTime - mOperationTimeOld;
			
			if (DEBUG){
				Debug.Log("引いた時刻 = " + mCheckTime);
			}
			//引いたときの現在時刻を保存する
			SaveStandardTime(mCheckTime);
		}		
	}
}
