/*
 * Drives NiftyNetwork's asynchronous calls against NiftyBackend and checks each reply along with
 * the PlayerPrefs keys and server records it leaves behind. Every call goes through Wait, which
 * steps EngineLoop frames until the callback fires, because replies arrive on a later frame rather
 * than inside the call. SignUp, Become and Battle are built on Wait. Signing up switches the
 * device to the new user, so a test with several users calls Become to return to an earlier one.
 * NiftyBackend.ClockOffset moves server time, which lets a test date wins on the previous day or
 * run the event and stamina clocks forward.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's backend client over the backend stand-in: each test is a fresh device and an empty server.
public class NiftyNetworkTests
{
	/// <summary>
	/// The component under test; the constructor puts a new one on a new GameObject for every test.
	/// </summary>
	NiftyNetwork nn;

	public NiftyNetworkTests()
	{
		// All three resets happen before the component is created, so it starts with no stored
		// sign-up id and no server records; the tests that expect CallLogIn or CallFindRival to
		// fail rely on that empty start.
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		NiftyBackend.Reset();
		nn = new GameObject("NiftyNetwork").AddComponent<NiftyNetwork>();
	}

	// Runs frames until the reply is in.
	T Wait<T>(Action<Action<T>> call)
	{
		T got = default(T);
		bool done = false;
		call(v => { got = v; done = true; });
		// At most ten frames are run: a reply that never comes, or comes later, fails the assert
		// below instead of hanging the test, and a reply given during the call itself skips the
		// loop.
		for (int i = 0; i < 10 && !done; i++) EngineLoop.Step();
		Assert.True(done);
		return got;
	}

	// Signs up on this device as a new user and returns its record id.
	string SignUp(string name, int address = 0, int club = 0, int subject = 0)
	{
		// The fixed arguments give every such user kindEraser 1, differentColor 1, gender 0, age
		// 14, tactics 2 and no achievements, in the order the full sign-up test checks; only
		// address, club and subject vary.
		var v = Wait<NiftyNetwork.ReturnValue>(cb => nn.CallSignUp(name, 1, 1, 0, 14, subject, club, address, 2, 0, 0, 0, "", cb));
		return v.objectId;
	}

	// This device becomes the given signed-up user and logs in.
	void Become(string id)
	{
		// These are the two keys a successful sign-up leaves, so writing another user's id here
		// makes the next CallLogIn log in as that user without signing up again.
		PlayerPrefs.SetInt("DEFINE_SIGNUP", 1);
		PlayerPrefs.SetString("DEFINE_OBJECTID", id);
		Assert.True(Wait<NiftyNetwork.ReturnValue>(nn.CallLogIn).success);
	}

	/// <summary>
	/// Records one battle, then sends the ranking entry; CallSetRanking acts for the logged-in
	/// device user, so the caller must Become the user whose daily row should change.
	/// </summary>
	void Battle(string winner, string loser)
	{
		// Only the first record of the reply is passed on, and it is the device user's own
		// whichever side won.
		Wait<NiftyNetwork.ReturnValue>(cb => nn.CallBattleWinLose(winner, loser, (my, rival) => cb(my)));
		Assert.True(Wait<NiftyNetwork.ReturnValue>(nn.CallSetRanking).success);
	}

	/// <summary>
	/// Writes an instance field by reflection, private ones included, for fields the test has no
	/// other way to reach; a wrong name makes GetField return null and the call throw.
	/// </summary>
	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	/// <summary>
	/// With no ServerSetting record the check still succeeds, with every field zero or empty;
	/// GetReturnServer keeps the last reply, so openDailyRanking can be read later without a new
	/// call.
	/// </summary>
	[Fact]
	public void ServerCheckReadsTheSettingsRecord()
	{
		var plain = Wait<NiftyNetwork.ReturnServer>(nn.CallServer);
		Assert.True(plain.success);
		Assert.Equal((0, "", 0, 0), (plain.state, plain.message, plain.ios, plain.android));

		var rec = new NiftyRecord();
		rec["state"] = 1; rec["message"] = "メンテナンス"; rec["android"] = 18; rec["ios"] = 17; rec["openDailyRanking"] = 5;
		NiftyBackend.Save("ServerSetting", rec);
		var v = Wait<NiftyNetwork.ReturnServer>(nn.CallServer);
		Assert.Equal((1, "メンテナンス", 17, 18, 5), (v.state, v.message, v.ios, v.android, v.openDailyRanking));
		Assert.Equal(5, nn.GetReturnServer().openDailyRanking);
	}

	[Fact]
	public void SignUpLogInUpdateAndDelete()
	{
		Assert.False(nn.IsSignUp());
		// With no stored sign-up id, logging in fails.
		Assert.False(Wait<NiftyNetwork.ReturnValue>(nn.CallLogIn).success);

		var v = Wait<NiftyNetwork.ReturnValue>(cb => nn.CallSignUp("けし太", 3, 1, 1, 13, 2, 4, 12, 5, 1, 2, 3, "", cb));
		Assert.True(v.success);
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_SIGNUP", 0));
		Assert.Equal(v.objectId, PlayerPrefs.GetString("DEFINE_OBJECTID", ""));
		Assert.True(nn.IsSignUp() && nn.IsLogin());

		Wait<NiftyNetwork.ReturnValue>(nn.CallLogOut);
		Assert.False(nn.IsLogin());
		// After logging out, even one's own record cannot be read, so lookups need a login.
		Assert.False(Wait<NiftyNetwork.ReturnValue>(cb => nn.CallGetUserData(v.objectId, cb)).success);
		var login = Wait<NiftyNetwork.ReturnValue>(nn.CallLogIn);
		Assert.Equal(("けし太", 3, 1, 1, 13, 2, 4, 12, 5), (login.userName, login.kindEraser, login.differentColor, login.gender, login.age, login.subject, login.club, login.address, login.tactics));
		Assert.Equal((1, 2, 3, 0, 0), (login.achieve1, login.achieve2, login.achieveLink, login.battleWin, login.battleLose));

		Assert.True(nn.GetEditTime() <= nn.GetNowTime(0));
		// The update passes true, which sets DEFINE_CHANGED_NAME and moves the edit time to the
		// date seven server days ahead; before it, the edit time was no later than now.
		var up = Wait<NiftyNetwork.ReturnValue>(cb => nn.CallUpdateData("けし子", 3, 1, 1, 13, 2, 4, 12, 5, 1, 2, 3, true, "", cb));
		Assert.Equal("けし子", Wait<NiftyNetwork.ReturnValue>(cb => nn.CallGetUserData(v.objectId, cb)).userName);
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_CHANGED_NAME", 0));
		Assert.Equal(nn.GetNowTime(7).Date, nn.GetEditTime());

		// Deleting removes the record, so the stored id no longer logs in.
		Assert.True(Wait<NiftyNetwork.ReturnValue>(nn.CallDeleteData).success);
		Assert.False(Wait<NiftyNetwork.ReturnValue>(nn.CallLogIn).success);
	}

	[Fact]
	public void FindRivalGivesAnotherUserAndNeverOneself()
	{
		string a = SignUp("A");
		// A lone user has no rival, so the search fails.
		Assert.False(Wait<NiftyNetwork.ReturnValue>(nn.CallFindRival).success);

		string b = SignUp("B");
		Become(a);
		// Five searches rule out a lucky random pick: with two users the one found is always the
		// other, never the caller.
		for (int i = 0; i < 5; i++)
		{
			var rival = Wait<NiftyNetwork.ReturnValue>(nn.CallFindRival);
			Assert.Equal((b, "B"), (rival.objectId, rival.userName));
		}
		Assert.Equal(b, PlayerPrefs.GetString("DEFINE_OBJECTID_RIVAL", ""));
	}

	[Fact]
	public void BattleResultCountsBothSidesAndHandsOwnRecordFirst()
	{
		string rival = SignUp("R");
		string me = SignUp("M");
		NiftyNetwork.ReturnValue my = null, other = null;
		// The call takes winner, then loser, and its callback gets the device user's record first;
		// M signed up last, so the device is M, and M won here.
		nn.CallBattleWinLose(me, rival, (m, r) => { my = m; other = r; });
		EngineLoop.Step();
		Assert.Equal(("M", 1, 0, "R", 0, 1), (my.userName, my.battleWin, my.battleLose, other.userName, other.battleWin, other.battleLose));

		// With the sides swapped R wins, yet the callback still hands M's record first, now at one
		// win and one loss.
		nn.CallBattleWinLose(rival, me, (m, r) => { my = m; other = r; });
		EngineLoop.Step();
		Assert.Equal(("M", 1, 1, "R", 1, 1), (my.userName, my.battleWin, my.battleLose, other.userName, other.battleWin, other.battleLose));
		Assert.True(Wait<NiftyNetwork.ReturnValue>(nn.CallSetRanking).success);
	}

	[Fact]
	public void OverallRankingSumsWinsPerItemMostFirstNowAndBeforeToday()
	{
		// Two users in different prefectures but the same club, so every win counts under club 3
		// and subject 0.
		string tokyo = SignUp("T", address: 12, club: 3);
		string osaka = SignUp("O", address: 26, club: 3);
		// Osaka's win is dated one server day back.
		NiftyBackend.ClockOffset = TimeSpan.FromDays(-1);
		Become(osaka);
		Battle(osaka, tokyo);
		NiftyBackend.ClockOffset = TimeSpan.Zero;
		Become(tokyo);
		Battle(tokyo, osaka);
		Battle(tokyo, osaka);

		var r = Wait<NiftyNetwork.ReturnRanking>(cb => nn.CallGetOverallRanking(NiftyNetwork.RANKING_KIND.CLUb, cb));
		Assert.Equal(OnlineRankingField.AddressList.Length, r.address.returnData.Length);
		// Worked numbers: Tokyo (12) has two wins today and Osaka (26) one from yesterday, so the
		// current list sums all days, puts most wins first, and still holds an entry for every
		// address, even those with none.
		Assert.Equal((12, 2, 26, 1), (r.address.returnData[0].item, r.address.returnData[0].num, r.address.returnData[1].item, r.address.returnData[1].num));
		// beforeData counts only records dated before today: Osaka's single win leads it, and the
		// next entry has zero.
		Assert.Equal((26, 1, 0), (r.address.beforeData[0].item, r.address.beforeData[0].num, r.address.beforeData[1].num));
		Assert.Equal((3, 3), (r.club.returnData[0].item, r.club.returnData[0].num));
		Assert.Equal((0, 3), (r.subject.returnData[0].item, r.subject.returnData[0].num));
	}

	[Fact]
	public void DailyRankingListsTheServerDayMostWinsFirst()
	{
		string a = SignUp("A");
		string b = SignUp("B");
		string c = SignUp("C");
		NiftyBackend.ClockOffset = TimeSpan.FromDays(-1);
		Become(c);
		// Yesterday's only entry: C beat A, sent from C's device.
		Battle(c, a);
		NiftyBackend.ClockOffset = TimeSpan.Zero;
		Become(a);
		Battle(a, c);
		Become(b);
		Battle(b, c);
		Become(c);
		// This battle is sent from C's device, so it sets C's daily row and not A's; A stays at
		// one win for today.
		Battle(a, c);

		var today = Wait<NiftyNetwork.ReturnDailyRanking>(cb => nn.CallGetDailyRanking(0, cb));
		Assert.Equal(3, today.count);
		// A and B tie on one win and share rank 1; C has fewer and gets rank 3, not 2, because
		// ranks skip past ties, while index is the plain position.
		Assert.Equal(new[] { ("A", 1, 0), ("B", 1, 1), ("C", 3, 2) }, Array.ConvertAll(today.userList, u => (u.userName, u.num, u.index)));
		Assert.Equal(c, today.userList[2].objectId);
		// GetPassWard gives the logged-in user's id, here C's.
		Assert.Equal(nn.GetPassWard(), today.userList[2].objectId);
		// Rows also carry the overall record: C won once yesterday and lost three times.
		Assert.Equal((1, 3), (today.userList[2].battleWin, today.userList[2].battleLose));

		// An offset of -1 asks for the previous server day, where only C has a row.
		var yesterday = Wait<NiftyNetwork.ReturnDailyRanking>(cb => nn.CallGetDailyRanking(-1, cb));
		Assert.Single(yesterday.userList);
		Assert.Equal(("C", 1), (yesterday.userList[0].userName, yesterday.userList[0].num));
	}

	[Fact]
	public void TimeAttackRankingKeepsEachUsersBestAndListsFastestFirst()
	{
		string slow = SignUp("遅い");
		Assert.True(Wait<NiftyNetwork.ReturnSendGoEraserRank>(cb => nn.CallSendGoEraserRank("遅い", "01:15.50", true, cb)).success);
		string fast = SignUp("速い");
		Wait<NiftyNetwork.ReturnSendGoEraserRank>(cb => nn.CallSendGoEraserRank("速い", "00:59.00", true, cb));
		// A slower time from the same user does not replace the best, so 速い keeps 00:59.00 and the
		// list has one row per user.
		Wait<NiftyNetwork.ReturnSendGoEraserRank>(cb => nn.CallSendGoEraserRank("速い", "01:20.00", true, cb));

		var r = Wait<NiftyNetwork.ReturnGetGoEraserRank>(cb => nn.CallGetGoEraserRank(true, cb));
		Assert.Equal(2, r.count);
		Assert.Equal(("速い", "00:59.00", "遅い", "01:15.50"), (r.rankList[0].userName, r.rankList[0].record, r.rankList[1].userName, r.rankList[1].record));
		// myRank is the device user's place: 速い signed up last and is first; as 遅い, the place is
		// second.
		Assert.Equal(1, r.myRank.num);
		Become(slow);
		Assert.Equal(2, Wait<NiftyNetwork.ReturnGetGoEraserRank>(cb => nn.CallGetGoEraserRank(true, cb)).myRank.num);
	}

	[Fact]
	public void ServerTimeAndEventState()
	{
		// Server time runs 30 hours ahead of the device clock.
		NiftyBackend.ClockOffset = TimeSpan.FromHours(30);
		var t = Wait<NiftyNetwork.ReturnTime>(cb => nn.CallNowTime(cb, true));
		Assert.InRange((t.dateTime.Value - DateTime.Now.AddHours(30)).TotalSeconds, -5, 5);
		// With no ServerSetting record, appNum comes back as -1.
		Assert.Equal(-1, t.appNum);
		// After the reply, GetNowTime follows the server clock, not the device's.
		Assert.InRange((nn.GetNowTime(0) - t.dateTime.Value).TotalSeconds, -5, 5);
		// The string form takes a day offset and formats the server date as yyyy-MM-dd.
		Assert.Equal(DateTime.Now.AddHours(30).AddDays(-1).ToString("yyyy-MM-dd"), nn.GetNowTimeString(-1));

		// With no event dates saved, the event counts as over.
		Assert.Equal(NiftyNetwork.EVENT_STATE.AFTER, Wait<NiftyNetwork.ReturnServer>(nn.CallEventCheck).eventState);
		var rec = new NiftyRecord();
		rec["eventStart"] = NiftyBackend.Now.AddDays(1); rec["eventEnd"] = NiftyBackend.Now.AddDays(2);
		NiftyBackend.Save("ServerSetting", rec);
		Assert.Equal(NiftyNetwork.EVENT_STATE.BEFORE, Wait<NiftyNetwork.ReturnServer>(nn.CallEventCheck).eventState);
		// Moving the clock one day reaches the saved start but not the end, so the event is on.
		NiftyBackend.ClockOffset += TimeSpan.FromDays(1);
		Assert.Equal(NiftyNetwork.EVENT_STATE.NOW, Wait<NiftyNetwork.ReturnServer>(nn.CallEventCheck).eventState);
	}

	[Fact]
	public void StaminaHeartsComeBackOverTime()
	{
		var go = new GameObject("Stamina");
		// The object stays inactive while its field is set, so StaminaListManager starts up only
		// once the heart sprites are in place.
		go.SetActive(false);
		var hearts = new tk2dSprite[GameSaveData.ONLINE_STAMINA_MAX];
		for (int i = 0; i < hearts.Length; i++) hearts[i] = new GameObject("heart" + i).AddComponent<tk2dSprite>();
		var list = go.AddComponent<StaminaListManager>();
		Set(list, "staminaSprite", hearts);
		go.SetActive(true);

		list.ReduceHeart(2);
		Assert.Equal(3, GameSaveData.GetStaminaNum());
		// A second of frames with no new server time brings nothing back.
		EngineLoop.RunSeconds(1.1f);
		Assert.Equal(3, GameSaveData.GetStaminaNum());

		// 31 minutes later: one heart, and the next is a minute under way
		NiftyBackend.ClockOffset = TimeSpan.FromMinutes(31);
		// Recovery goes by the time CallNowTime fetches, so the moved clock counts only after this
		// call.
		Wait<NiftyNetwork.ReturnTime>(cb => nn.CallNowTime(cb));
		EngineLoop.RunSeconds(1.1f);
		Assert.Equal(4, GameSaveData.GetStaminaNum());
		Assert.NotEqual(Color.white, hearts[4].color);

		NiftyBackend.ClockOffset = TimeSpan.FromMinutes(60);
		Wait<NiftyNetwork.ReturnTime>(cb => nn.CallNowTime(cb));
		EngineLoop.RunSeconds(1.1f);
		Assert.Equal(5, GameSaveData.GetStaminaNum());
		// Once the count reaches five, the fifth heart is white again.
		Assert.Equal(Color.white, hearts[4].color);
	}

	[Fact]
	public void TestScreenButtonsReachTheirCallsAndShowReplies()
	{
		string rival = SignUp("ライバル");
		string me = SignUp("じぶん");
		// Logging out keeps the stored id, so the screen's login brings back じぶん, the last user
		// signed up.
		Wait<NiftyNetwork.ReturnValue>(nn.CallLogOut);

		var screen = new GameObject("TestNetwork");
		// Inactive while its fields are wired, so TestNetwork starts with all of them set.
		screen.SetActive(false);
		var t = screen.AddComponent<TestNetwork>();
		Func<TextMesh> text = () => new GameObject("text").AddComponent<TextMesh>();
		Func<TestData> data = () =>
		{
			var d = new GameObject("data").AddComponent<TestData>();
			d.nameText = text(); d.winText = text(); d.loseText = text(); d.eraserText = text(); d.idText = text(); d.passText = text();
			return d;
		};
		var state = text();
		TestData my = data(), rivalData = data();
		Set(t, "stateText", state);
		Set(t, "myData", my);
		Set(t, "rivalData", rivalData);
		// Each button gets a tk2dSprite and a tk2dButton under its TestBt.
		foreach (var bt in new[] { "signUpBt", "logInBt", "logOutBt", "updateEraserBt", "findBt", "battleWinBt", "battleLoseBt" })
		{
			var b = new GameObject(bt);
			b.AddComponent<tk2dSprite>();
			var testBt = b.AddComponent<TestBt>();
			Set(testBt, "button", b.AddComponent<tk2dButton>());
			Set(t, bt, testBt);
		}
		var dialog = new GameObject("dialog").AddComponent<TestDialog>();
		Set(dialog, "circle", new GameObject("circle"));
		Set(t, "testDialog", dialog);
		screen.SetActive(true);
		EngineLoop.Step();
		Assert.Equal("ログインしてください。", state.text);

		t.ClickLogIn();
		// The waiting text shows at once; the reply lands one frame later.
		Assert.Equal("ログイン中...", state.text);
		EngineLoop.Step();
		Assert.Equal(("ログインしました。", "名前：じぶん", "ID　：" + me, "消しゴム：ちび消し★"), (state.text, my.nameText.text, my.idText.text, my.eraserText.text));

		t.ClickFindRival();
		EngineLoop.Step();
		Assert.Equal(("対戦相手が見つかりました", "名前：ライバル"), (state.text, rivalData.nameText.text));

		t.ClickBattleWin();
		EngineLoop.Step();
		t.ClickBattleLose();
		EngineLoop.Step();
		// A win and then a loss leave each side at one of each.
		Assert.Equal(("勝敗数を更新しました", "勝数：1", "負数：1", "勝数：1", "負数：1"), (state.text, my.winText.text, my.loseText.text, rivalData.winText.text, rivalData.loseText.text));

		t.ClickNowTime();
		EngineLoop.Step();
		t.ClickEventCheck();
		EngineLoop.Step();
		// The time and event buttons write their results to the log; with no settings record these
		// are -1 and AFTER.
		Assert.Contains("APP_NUM:-1", EngineLoop.Log);
		Assert.Contains("EVENT_CHECK:AFTER", EngineLoop.Log);

		t.ClickLogOut();
		EngineLoop.Step();
		Assert.False(nn.IsLogin());
		// Logging out clears the labels down to their captions.
		Assert.Equal(("ログインしてください。", "名前："), (state.text, my.nameText.text));
	}

	[Fact]
	public void AccessFlagIsOffInsideTheCallbackSoItCanChain()
	{
		SignUp("A");
		Wait<NiftyNetwork.ReturnValue>(nn.CallLogOut);
		var seen = new List<string>();
		// The callback starts a second call, which works because the access flag is already off
		// when the callback runs.
		nn.CallLogIn(v =>
		{
			seen.Add("login " + nn.GetAccessFlg());
			nn.CallGetUserData(PlayerPrefs.GetString("DEFINE_OBJECTID", ""), u => seen.Add("user " + u.userName + " " + nn.GetAccessFlg()));
		});
		Assert.True(nn.GetAccessFlg());
		EngineLoop.Step();
		// After one frame the login reply has run and the chained lookup is pending, so the flag
		// is on again.
		Assert.True(nn.GetAccessFlg());
		EngineLoop.Step();
		Assert.False(nn.GetAccessFlg());
		Assert.Equal(new[] { "login False", "user A False" }, seen);

		// A null callback is accepted; logging out still clears both the login and the flag.
		nn.CallLogOut(null);
		EngineLoop.Step();
		Assert.False(nn.IsLogin() || nn.GetAccessFlg());
	}
}
