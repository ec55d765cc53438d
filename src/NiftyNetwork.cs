using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's client of its cloud backend. Each Call* sends one request; its reply comes back on a
/// later frame. GetAccessFlg() is true while a request is out and already false inside the callback,
/// so a callback may send the next request. The record id written to DEFINE_OBJECTID is the key the
/// client logs in with.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
	// The overall ranking always returns the address, club and subject groups together.
	public enum RANKING_KIND
	{
		CLUb,
	}

	public enum EVENT_STATE
	{
		BEFORE,
		NOW,
		AFTER,
	}

	/// <summary>A user's profile record; field names are those of the record.</summary>
	public class ReturnValue
	{
		public bool success;
		public string objectId;
		public string userName;
		public int gender;
		public int age;
		public int subject;
		public int club;
		public int address;
		public int kindEraser;
		public int differentColor;
		public int battleWin;
		public int battleLose;
		public int tactics;
		public int achieve1;
		public int achieve2;
		public int achieveLink;
		public string editEraser;
	}

	public class ReturnServer
	{
		public bool success;
		public int state;					// 0 normal, 1 message, 2 error
		public string message = "";
		public int ios;						// app version required
		public int android;
		public int openDailyRanking;		// hour the daily ranking opens
		public EVENT_STATE eventState;
	}

	public class ReturnTime
	{
		public bool success;
		public System.DateTime? dateTime;
		public int appNum = -1;				// recommended app, -1 lets the title pick one
		public int appTextNum = -1;
		public bool newInviteFlg;
	}

	/// <summary>One item (address, club or subject number) and its win total.</summary>
	public class RankingData
	{
		public int item;
		public int num;
		public int rank;
	}

	/// <summary>Totals of every item, most wins first: now and as they stood before today.</summary>
	public class RankingGroup
	{
		public RankingData[] returnData;
		public RankingData[] beforeData;
	}

	public class ReturnRanking
	{
		public bool success;
		public RankingGroup address;
		public RankingGroup club;
		public RankingGroup subject;
	}

	public class DailyUser
	{
		public string objectId;
		public int index;					// row in the list
		public int num;						// place, 1 first; equal wins share it
		public string userName;
		public int achieve1;
		public int achieve2;
		public int achieveLink;
		public int gender;
		public int age;
		public int subject;
		public int club;
		public int address;
		public int battleWin;
		public int battleLose;
		public int differentColor;
		public int kindEraser;
		public string editEraser;
	}

	public class ReturnDailyRanking
	{
		public bool success;
		public DailyUser[] userList = new DailyUser[0];
		public int count;
	}

	public class ReturnSendGoEraserRank
	{
		public bool success;
	}

	public class GoEraserRank
	{
		public string userName;
		public string record;				// "mm:ss.ff"
		public int num = -1;				// place, 1 fastest; -1 without a record
	}

	public class ReturnGetGoEraserRank
	{
		public bool success;
		public int count;
		public GoEraserRank[] rankList = new GoEraserRank[0];
		public GoEraserRank myRank = new GoEraserRank();
	}

	// Record classes on the backend
	private const string CLASS_USER = "UserData";
	private const string CLASS_DAILY = "DailyRanking";
	private const string CLASS_GO_ERASER = "GoEraserRanking";
	private const string CLASS_SERVER = "ServerSetting";

	private const int RANKING_LIMIT = 100;				// rows in a ranking list
	private const int EDIT_INTERVAL_DAY = 7;			// days before name, gender, age, subject, club and address change again
	private const double STAMINA_HEAL_MINUTES = 30.0;	// one heart comes back in this time
	private const string DEFINE_STAMINA_TIME = "DEFINE_STAMINA_TIME";

	private int mAccessNum;
	private bool mLoginFlg;
	private System.TimeSpan mServerOffset;				// server clock minus device clock at the last reply
	private ReturnServer mReturnServer = new ReturnServer();

	public bool GetAccessFlg()
	{
		return mAccessNum > 0;
	}

	private void Send(System.Action _reply)
	{
		++mAccessNum;
		StartCoroutine(Reply(_reply));
	}

	private IEnumerator Reply(System.Action _reply)
	{
		yield return null;
		mServerOffset = NiftyBackend.Now - System.DateTime.Now;
		--mAccessNum;
		_reply();
	}

	// サーバー情報 ////////////////////////////////////////////////////
	public void CallServer(System.Action<ReturnServer> _callback)
	{
		Send(() => {
			mReturnServer = ReadServer();
			if (_callback != null) _callback(mReturnServer);
		});
	}

	public ReturnServer GetReturnServer()
	{
		return mReturnServer;
	}

	public void CallEventCheck(System.Action<ReturnServer> _callback)
	{
		CallServer(_callback);
	}

	/// <summary>The settings record; without one: no message, no required version, no event.</summary>
	private NiftyRecord ServerRecord()
	{
		return NiftyBackend.Query(CLASS_SERVER).Limit(1).Find().FirstOrDefault() ?? new NiftyRecord();
	}

	private ReturnServer ReadServer()
	{
		NiftyRecord rec = ServerRecord();
		ReturnServer value = new ReturnServer();
		CopyFields(rec, value);
		value.success = true;
		System.DateTime now = NiftyBackend.Now;
		if (now < rec.Get<System.DateTime>("eventStart"))
		{
			value.eventState = EVENT_STATE.BEFORE;
		}
		else if (now < rec.Get<System.DateTime>("eventEnd"))
		{
			value.eventState = EVENT_STATE.NOW;
		}
		else
		{
			value.eventState = EVENT_STATE.AFTER;
		}
		return value;
	}

	// 時間 ////////////////////////////////////////////////////
	/// <summary>Server time; with _appFlg also the recommended app and invite notice.</summary>
	public void CallNowTime(System.Action<ReturnTime> _callback, bool _appFlg = false)
	{
		Send(() => {
			ReturnTime value = new ReturnTime();
			if (_appFlg)
			{
				CopyFields(ServerRecord(), value);
			}
			value.success = true;
			value.dateTime = NiftyBackend.Now;
			if (_callback != null) _callback(value);
		});
	}

	/// <summary>Server time _day days from now, from the clock of the last reply.</summary>
	public System.DateTime GetNowTime(int _day)
	{
		return System.DateTime.Now.Add(mServerOffset).AddDays(_day);
	}

	public string GetNowTimeString(int _day)
	{
		return GetNowTime(_day).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Day from which the locked profile fields may change again.</summary>
	public System.DateTime GetEditTime()
	{
		return new System.DateTime(PlayerPrefs.GetInt(OnlineProfile.DEFINE_PROFILE_EDIT_YEAR, 1),
									PlayerPrefs.GetInt(OnlineProfile.DEFINE_PROFILE_EDIT_MONTH, 1),
									PlayerPrefs.GetInt(OnlineProfile.DEFINE_PROFILE_EDIT_DAY, 1));
	}

	// ユーザー ////////////////////////////////////////////////////
	public bool IsSignUp()
	{
		return PlayerPrefs.GetInt("DEFINE_SIGNUP", 0) == 1;
	}

	public bool IsLogin()
	{
		return mLoginFlg;
	}

	public string GetPassWard()
	{
		return PlayerPrefs.GetString("DEFINE_OBJECTID", "");
	}

	private NiftyRecord MyRecord()
	{
		return mLoginFlg ? NiftyBackend.Fetch(CLASS_USER, GetPassWard()) : null;
	}

	public void CallLogIn(System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = IsSignUp() ? NiftyBackend.Fetch(CLASS_USER, GetPassWard()) : null;
			mLoginFlg = rec != null;
			if (_callback != null) _callback(ToValue(rec));
		});
	}

	public void CallLogOut(System.Action<ReturnValue> _callback)
	{
		Send(() => {
			mLoginFlg = false;
			ReturnValue value = new ReturnValue();
			value.success = true;
			if (_callback != null) _callback(value);
		});
	}

	public void CallGetUserData(string _objectId, System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = mLoginFlg ? NiftyBackend.Fetch(CLASS_USER, _objectId) : null;
			if (_callback != null) _callback(ToValue(rec));
		});
	}

	/// <summary>Makes the user's record (no wins, no losses), logs in and keeps its id.</summary>
	public void CallSignUp(string _name, int _kindEraser, int _differentColor, int _gender, int _age, int _subject, int _club, int _address,
							int _tactics, int _achieve1, int _achieve2, int _achieveLink, string _editEraser, System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = new NiftyRecord();
			SetProfile(rec, _name, _kindEraser, _differentColor, _gender, _age, _subject, _club, _address, _tactics, _achieve1, _achieve2, _achieveLink, _editEraser);
			rec["battleWin"] = 0;
			rec["battleLose"] = 0;
			rec = NiftyBackend.Save(CLASS_USER, rec);
			PlayerPrefs.SetInt("DEFINE_SIGNUP", 1);
			PlayerPrefs.SetString("DEFINE_OBJECTID", rec.objectId);
			PlayerPrefs.Save();
			mLoginFlg = true;
			if (_callback != null) _callback(ToValue(rec));
		});
	}

	/// <summary>_editNoFlg: a locked field changed, so they stay locked for EDIT_INTERVAL_DAY days.</summary>
	public void CallUpdateData(string _name, int _kindEraser, int _differentColor, int _gender, int _age, int _subject, int _club, int _address,
								int _tactics, int _achieve1, int _achieve2, int _achieveLink, bool _editNoFlg, string _editEraser, System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = MyRecord();
			if (rec != null)
			{
				if (rec.Get<string>("userName") != _name)
				{
					// the time-attack ranking sends the new name
					PlayerPrefs.SetInt("DEFINE_CHANGED_NAME", 1);
				}
				SetProfile(rec, _name, _kindEraser, _differentColor, _gender, _age, _subject, _club, _address, _tactics, _achieve1, _achieve2, _achieveLink, _editEraser);
				rec = NiftyBackend.Save(CLASS_USER, rec);
				if (_editNoFlg)
				{
					System.DateTime edit = GetNowTime(EDIT_INTERVAL_DAY);
					PlayerPrefs.SetInt(OnlineProfile.DEFINE_PROFILE_EDIT_YEAR, edit.Year);
					PlayerPrefs.SetInt(OnlineProfile.DEFINE_PROFILE_EDIT_MONTH, edit.Month);
					PlayerPrefs.SetInt(OnlineProfile.DEFINE_PROFILE_EDIT_DAY, edit.Day);
				}
				PlayerPrefs.Save();
			}
			if (_callback != null) _callback(ToValue(rec));
		});
	}

	/// <summary>Deletes the user's record and its ranking entries, and logs out.</summary>
	public void CallDeleteData(System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = MyRecord();
			ReturnValue value = new ReturnValue();
			if (rec != null)
			{
				NiftyBackend.Delete(CLASS_USER, rec.objectId);
				foreach (string className in new string[] { CLASS_DAILY, CLASS_GO_ERASER })
				{
					foreach (NiftyRecord entry in NiftyBackend.Query(className).WhereEqual("userId", rec.objectId).Find())
					{
						NiftyBackend.Delete(className, entry.objectId);
					}
				}
				mLoginFlg = false;
				value.success = true;
			}
			if (_callback != null) _callback(value);
		});
	}

	// 対戦 ////////////////////////////////////////////////////
	/// <summary>Any other user, picked at random; fails when there is nobody else.</summary>
	public void CallFindRival(System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rival = null;
			if (mLoginFlg)
			{
				List<NiftyRecord> list = NiftyBackend.Query(CLASS_USER).WhereNotEqual("objectId", GetPassWard()).Find();
				if (list.Count > 0)
				{
					rival = list[Random.Range(0, list.Count)];
					PlayerPrefs.SetString("DEFINE_OBJECTID_RIVAL", rival.objectId);
					PlayerPrefs.Save();
				}
			}
			if (_callback != null) _callback(ToValue(rival));
		});
	}

	/// <summary>
	/// One win for _winner and one loss for _loser (also today's wins, for the daily ranking). The
	/// callback gets the local user's record first, whichever side it was on.
	/// </summary>
	public void CallBattleWinLose(string _winner, string _loser, System.Action<ReturnValue, ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord win = mLoginFlg ? NiftyBackend.Fetch(CLASS_USER, _winner) : null;
			NiftyRecord lose = mLoginFlg ? NiftyBackend.Fetch(CLASS_USER, _loser) : null;
			if (win != null && lose != null)
			{
				string today = ServerDate(0);
				win["battleWin"] = win.Get<int>("battleWin") + 1;
				win["dayWin"] = DayWin(win, today) + 1;
				win["dayDate"] = today;
				lose["battleLose"] = lose.Get<int>("battleLose") + 1;
				lose["dayWin"] = DayWin(lose, today);
				lose["dayDate"] = today;
				win = NiftyBackend.Save(CLASS_USER, win);
				lose = NiftyBackend.Save(CLASS_USER, lose);
			}
			else
			{
				win = lose = null;
			}
			bool myLose = _loser == GetPassWard();
			if (_callback != null) _callback(ToValue(myLose ? lose : win), ToValue(myLose ? win : lose));
		});
	}

	// ランキング ////////////////////////////////////////////////////
	/// <summary>Puts the user (profile and today's wins) into today's daily ranking.</summary>
	public void CallSetRanking(System.Action<ReturnValue> _callback)
	{
		Send(() => {
			NiftyRecord rec = MyRecord();
			if (rec != null)
			{
				string today = ServerDate(0);
				NiftyRecord entry = NiftyBackend.Query(CLASS_DAILY).WhereEqual("date", today).WhereEqual("userId", rec.objectId).Find().FirstOrDefault() ?? new NiftyRecord();
				foreach (KeyValuePair<string, object> field in rec.fields)
				{
					entry[field.Key] = field.Value;
				}
				entry["userId"] = rec.objectId;
				entry["date"] = today;
				entry["win"] = DayWin(rec, today);
				NiftyBackend.Save(CLASS_DAILY, entry);
			}
			if (_callback != null) _callback(ToValue(rec));
		});
	}

	/// <summary>Wins of every address, club and subject over all daily rankings, now and before today.</summary>
	public void CallGetOverallRanking(RANKING_KIND _kind, System.Action<ReturnRanking> _callback)
	{
		Send(() => {
			string today = ServerDate(0);
			List<NiftyRecord> now = NiftyBackend.Query(CLASS_DAILY).Find();
			List<NiftyRecord> before = now.Where(r => string.CompareOrdinal(r.Get<string>("date"), today) < 0).ToList();
			ReturnRanking value = new ReturnRanking();
			value.success = true;
			value.address = Totals("address", OnlineRankingField.AddressList.Length, now, before);
			value.club = Totals("club", OnlineRankingField.ClubList.Length, now, before);
			value.subject = Totals("subject", OnlineRankingField.SubjectList.Length, now, before);
			if (_callback != null) _callback(value);
		});
	}

	private RankingGroup Totals(string _field, int _itemNum, List<NiftyRecord> _now, List<NiftyRecord> _before)
	{
		RankingGroup group = new RankingGroup();
		group.returnData = Totals(_field, _itemNum, _now);
		group.beforeData = Totals(_field, _itemNum, _before);
		return group;
	}

	private RankingData[] Totals(string _field, int _itemNum, List<NiftyRecord> _list)
	{
		RankingData[] data = new RankingData[_itemNum];
		for (int i = 0; i < _itemNum; i++)
		{
			data[i] = new RankingData();
			data[i].item = i;
		}
		foreach (NiftyRecord rec in _list)
		{
			int item = rec.Get<int>(_field);
			if (item >= 0 && item < _itemNum)
			{
				data[item].num += rec.Get<int>("win");
			}
		}
		return data.OrderByDescending(d => d.num).ToArray();
	}

	/// <summary>The daily ranking of the server day _day days from today (0 today, -1 yesterday), most wins first.</summary>
	public void CallGetDailyRanking(int _day, System.Action<ReturnDailyRanking> _callback)
	{
		Send(() => {
			List<NiftyRecord> list = NiftyBackend.Query(CLASS_DAILY).WhereEqual("date", ServerDate(_day)).OrderBy("win", true).Limit(RANKING_LIMIT).Find();
			ReturnDailyRanking value = new ReturnDailyRanking();
			value.success = true;
			value.count = list.Count;
			value.userList = new DailyUser[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				DailyUser user = new DailyUser();
				CopyFields(list[i], user);
				user.objectId = list[i].Get<string>("userId");
				user.index = i;
				user.num = (i > 0 && list[i].Get<int>("win") == list[i - 1].Get<int>("win")) ? value.userList[i - 1].num : i + 1;
				value.userList[i] = user;
			}
			if (_callback != null) _callback(value);
		});
	}

	/// <summary>Keeps the user's time-attack record under _userName; with _bestOnly a slower time leaves the old one.</summary>
	public void CallSendGoEraserRank(string _userName, string _record, bool _bestOnly, System.Action<ReturnSendGoEraserRank> _callback)
	{
		Send(() => {
			ReturnSendGoEraserRank value = new ReturnSendGoEraserRank();
			NiftyRecord user = MyRecord();
			if (user != null)
			{
				NiftyRecord rec = NiftyBackend.Query(CLASS_GO_ERASER).WhereEqual("userId", user.objectId).Find().FirstOrDefault() ?? new NiftyRecord();
				string old = rec.Get<string>("record");
				if (!_bestOnly || old == null || string.CompareOrdinal(_record, old) < 0)
				{
					rec["record"] = _record;
				}
				rec["userId"] = user.objectId;
				rec["userName"] = _userName;
				NiftyBackend.Save(CLASS_GO_ERASER, rec);
				value.success = true;
			}
			if (_callback != null) _callback(value);
		});
	}

	/// <summary>Time-attack records, fastest first; with _myRankFlg also the user's own place.</summary>
	public void CallGetGoEraserRank(bool _myRankFlg, System.Action<ReturnGetGoEraserRank> _callback)
	{
		Send(() => {
			List<NiftyRecord> list = NiftyBackend.Query(CLASS_GO_ERASER).OrderBy("record").Find();
			ReturnGetGoEraserRank value = new ReturnGetGoEraserRank();
			value.success = true;
			value.rankList = list.Take(RANKING_LIMIT).Select(r => ToRank(r, list)).ToArray();
			value.count = value.rankList.Length;
			NiftyRecord mine = list.Find(r => r.Get<string>("userId") == GetPassWard());
			if (_myRankFlg && mine != null)
			{
				value.myRank = ToRank(mine, list);
			}
			if (_callback != null) _callback(value);
		});
	}

	private GoEraserRank ToRank(NiftyRecord _rec, List<NiftyRecord> _list)
	{
		GoEraserRank rank = new GoEraserRank();
		rank.userName = _rec.Get<string>("userName");
		rank.record = _rec.Get<string>("record");
		rank.num = _list.Count(r => string.CompareOrdinal(r.Get<string>("record"), rank.record) < 0) + 1;
		return rank;
	}

	// スタミナ ////////////////////////////////////////////////////
	/// <summary>Hearts come back one per STAMINA_HEAL_MINUTES from the time kept under DEFINE_STAMINA_TIME.</summary>
	public int StaminaHeal()
	{
		int lack = GameSaveData.ONLINE_STAMINA_MAX - GameSaveData.GetStaminaNum();
		if (lack <= 0)
		{
			PlayerPrefs.SetString(DEFINE_STAMINA_TIME, "");
			return 0;
		}
		if (PlayerPrefs.GetString(DEFINE_STAMINA_TIME, "") == "")
		{
			return 0;
		}
		int heal = (int)((GetNowTime(0) - GetStaminaTime()).TotalMinutes / STAMINA_HEAL_MINUTES);
		return Mathf.Min(heal, lack);
	}

	public void StaminaHealed(int _heal, bool _full)
	{
		SetStaminaTime(_full ? "" : GetStaminaTime().AddMinutes(_heal * STAMINA_HEAL_MINUTES).Ticks.ToString());
	}

	/// <summary>A heart used: the clock starts unless one is already coming back.</summary>
	public void StaminaDamage()
	{
		if (PlayerPrefs.GetString(DEFINE_STAMINA_TIME, "") == "")
		{
			SetStaminaTime(GetNowTime(0).Ticks.ToString());
		}
	}

	private System.DateTime GetStaminaTime()
	{
		return new System.DateTime(long.Parse(PlayerPrefs.GetString(DEFINE_STAMINA_TIME, "0")));
	}

	private void SetStaminaTime(string _ticks)
	{
		PlayerPrefs.SetString(DEFINE_STAMINA_TIME, _ticks);
		PlayerPrefs.Save();
	}

	// 共通 ////////////////////////////////////////////////////
	private string ServerDate(int _day)
	{
		return NiftyBackend.Now.AddDays(_day).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
	}

	private int DayWin(NiftyRecord _rec, string _today)
	{
		return _rec.Get<string>("dayDate") == _today ? _rec.Get<int>("dayWin") : 0;
	}

	private void SetProfile(NiftyRecord _rec, string _name, int _kindEraser, int _differentColor, int _gender, int _age, int _subject, int _club,
							int _address, int _tactics, int _achieve1, int _achieve2, int _achieveLink, string _editEraser)
	{
		_rec["userName"] = _name;
		_rec["kindEraser"] = _kindEraser;
		_rec["differentColor"] = _differentColor;
		_rec["gender"] = _gender;
		_rec["age"] = _age;
		_rec["subject"] = _subject;
		_rec["club"] = _club;
		_rec["address"] = _address;
		_rec["tactics"] = _tactics;
		_rec["achieve1"] = _achieve1;
		_rec["achieve2"] = _achieve2;
		_rec["achieveLink"] = _achieveLink;
		_rec["editEraser"] = _editEraser;
	}

	/// <summary>A user's record as a reply; success is false when there is none.</summary>
	private ReturnValue ToValue(NiftyRecord _rec)
	{
		ReturnValue value = new ReturnValue();
		if (_rec != null)
		{
			CopyFields(_rec, value);
			value.success = true;
		}
		return value;
	}

	/// <summary>Sets each public field of _target from the record field of the same name.</summary>
	private void CopyFields(NiftyRecord _rec, object _target)
	{
		foreach (System.Reflection.FieldInfo field in _target.GetType().GetFields())
		{
			object v = _rec[field.Name];
			if (v != null && field.FieldType.IsInstanceOfType(v))
			{
				field.SetValue(_target, v);
			}
		}
	}
}
