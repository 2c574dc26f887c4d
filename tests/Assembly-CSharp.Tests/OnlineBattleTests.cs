using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StandInPlayer;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Online mode II (rival battles, results, weekly rewards, titles, the server dialog), from the player's start.</summary>
public class OnlineBattleTests : GameTest
{
	/// <summary>Boots to the title and closes the login bonus and the first-time help.</summary>
	void ToTitle()
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
	}

	/// <summary>Title → event select → national expedition (the server check runs on entering); weekHours moves the server's clock on.</summary>
	void ToOnline(bool boot = true, int weekHours = 0)
	{
		if (boot) ToTitle();
		// Set before entering, because the server check reads the clock offset as the scene opens.
		SceneData.Set(Net, "debugAddHour", weekHours);
		Run("call Scene_Title.ClickEventBtn", "seconds 2", "call Scene_EventSelect.ClickEventBtn 0", "seconds 5");
	}

	/// <summary>First entry: the help closed, the form entered and confirmed, the home screen's help closed.</summary>
	void SignUp()
	{
		ToOnline();
		Run("call OnlineHelpDialog.ClickHide", "seconds 0.5", "call OnlineProfile.ClickEntry", "seconds 0.5", "call OnlineEditableDialog.ClickOk",
			"seconds 3", "call OnlineHelpDialog.ClickHide", "seconds 1");
	}

	/// <summary>A later start of the game on the same data folder.</summary>
	void Restart()
	{
		Player.Quit();
		Player = new Player(Data, 1, false, s => Log.AppendLine(s));
	}

	static NiftyNetwork Net { get { return SingletonCustom<NiftyNetwork>.Instance; } }
	static T Field<T>(object o, string name) { return (T)SceneData.Get(o, name); }
	static Scene_Online Online { get { return UnityEngine.Object.FindObjectOfType<Scene_Online>(); } }
	static OnlineMain Main { get { return UnityEngine.Object.FindObjectOfType<OnlineMain>(); } }
	static string MyId { get { return PlayerPrefs.GetString(NiftyNetwork.DEFINE_SCHOOL_ID); } }
	static string Text(string obj, string child) { return GameObject.Find(obj).transform.Find(child).GetComponent<TextMesh>().text; }
	static string Text<T>(Component o, string field) where T : Component { return (string)typeof(T).GetProperty("text").GetValue(Field<T>(o, field)); }

	/// <summary>The store's rows of a class (this week's, unless all).</summary>
	List<NCMBObject> Rows(string cls, bool all = false)
	{
		List<NCMBObject> found = null;
		var q = new NCMBQuery<NCMBObject>(cls);
		// oldData 0 marks this week's rows. A past week's row stays in the store with oldData 1.
		if (!all) q.WhereEqualTo("oldData", 0);
		// The callback runs within a frame. One frame is run so that found is set; it would still
		// be null if the callback had not fired.
		q.FindAsync((l, e) => found = l);
		Run("frames 1");
		return found;
	}

	/// <summary>
	/// Single throws unless the player has exactly one row this week.
	/// </summary>
	NCMBObject Mine(string cls) { return Rows(cls).Single(r => (string)r["schoolId"] == MyId); }

	NCMBObject Row(string school) { return Rows("WeeklyData").Single(r => (string)r["schoolName"] == school); }

	/// <summary>Changes rows as other players or the server would.</summary>
	void Edit(IEnumerable<NCMBObject> rows, Action<NCMBObject> edit)
	{
		// Saved without a callback. The frame after lets every save land before the game reads the
		// rows.
		foreach (NCMBObject r in rows) { edit(r); r.SaveAsync(null); }
		Run("frames 1");
	}

	/// <summary>
	/// Values read back from the store need not be int. Convert accepts any numeric type.
	/// </summary>
	static int Long(NCMBObject r, string key) { return Convert.ToInt32(r[key]); }

	static int Bats(int no) { return GameSaveData.GetBatHaveNum(no, GameSaveData.BAT_COLOR_TYPE.COLOR_0); }

	[Fact]
	public void RivalIsFoundFromTheSeededRowsAndTheMatchStartsInNetworkMode()
	{
		SignUp();
		Run("call OnlineMain.ClickFind", "seconds 2");
		string rival = Text("rivalUser", "textName");
		Assert.NotEqual(MyId, Row(rival)["schoolId"]);   // a seeded school
		Assert.Equal(rival, SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.BATTLE_OPPONENT));
		Run("seconds 12");
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, SceneManager.Instance.GetNowScene());
		Assert.True(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK));
		Assert.Equal(rival, SchoolData.GetCommonSchoolName(1, true));   // the match's opponent
		// The day's battle count is keyed by the server clock's date. The same key is built for
		// the sixth-battle test.
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + Net.GetClock().ToString("yyyy/MM/dd")));
	}

	[Fact]
	public void AWonBattleIsStoredAndItsPointsAreShownBackHome()
	{
		SignUp();
		Run("call OnlineMain.ClickFind", "seconds 14", "call Scene_Help.ClickCloseBtn", "seconds 4.1", "call ScoreManager.AddScore 0");
		string rival = SchoolData.GetCommonSchoolName(1, true);
		int rivalLose = Long(Row(rival), "weeklyLose");
		// 1-0: the sides change until the game is over and its result is sent
		for (int i = 0; i < 6; i++) Run("call MainGameManager.DebugChangeTurn", "seconds 7.3");
		string[] counts = { "totalWin", "totalLose", "weeklyWin", "weeklyLose" };
		Assert.Equal(new[] { 1, 0, 1, 0 }, counts.Select(k => Long(Mine("WeeklyData"), k)));
		Assert.Equal(rivalLose + 1, Long(Row(rival), "weeklyLose"));
		int points = GameSaveData.GetHavePoint();
		Run("call ResultManager.ClickBackButton", "seconds 8");
		Assert.Equal(SceneManager.SceneType.ONLINE_BATTLE, SceneManager.Instance.GetNowScene());
		OnlineBattleDialog dialog = Online.battleDialog;
		Assert.True(Field<GameObject[]>(dialog, "dialog")[(int)OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN].activeSelf);
		Assert.Equal("<size=45>週の戦績</size> 1勝0敗", Text<Text>(dialog, "battleWinResult"));
		// A won battle pays 150 points. The video below doubles it to 300.
		Assert.Equal(points + 150, GameSaveData.GetHavePoint());
		Assert.Equal(new[] { 1, 0, 1, 0 }, counts.Select(k => Long(Mine("UserData"), k)));   // mirrored at the login back home
		UnityEngine.Advertisements.Advertisement.TestReadyPlacement = "rewardedVideo";
		try { Run("call OnlineBattleDialog.ClickDoublePoint", "seconds 1.5"); }   // a video doubles the points, counting up to 300
		finally { UnityEngine.Advertisements.Advertisement.TestReadyPlacement = null; }
		Assert.Equal(points + 300, GameSaveData.GetHavePoint());
		Assert.StartsWith("<color=#FF8282FF>300Point", Text<Text>(dialog, "battleWinReward"));
		Run("call OnlineBattleDialog.ClickHide", "seconds 1");
		Assert.False(dialog.IsShowDialog());
		Assert.Equal(OnlineMain.STATE_TYPE.NONE, Main.StateType);
		Assert.Equal("1勝0敗", GameObject.Find("myUser").transform.Find("textWeekBattle").GetComponent<TextMeshPro>().text);
		// within the hour the beaten rival is not met again, even if no one else is open to battle
		Edit(Rows("WeeklyData").Where(r => (string)r["schoolName"] != rival), r => r["noBattle"] = 1);
		Run("call OnlineMain.ClickFind", "seconds 2");
		Assert.True(Field<GameObject>(Online.accessFailedDialog, "Frame").activeSelf);
	}

	[Fact]
	public void TheNextVisitPaysOnceForTheBattlesRivalsFoughtAgainstTheTeamMeanwhile()
	{
		SignUp();
		Edit(new[] { Mine("WeeklyData") }, r => { r.Increment("totalWin", 2); r.Increment("totalLose", 1); });   // two rivals lost to it, one won
		Restart();
		ToTitle();
		int points = GameSaveData.GetHavePoint();
		ToOnline(false);
		OnlineBattleDialog dialog = Online.battleDialog;
		Assert.True(Field<GameObject[]>(dialog, "dialog")[(int)OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT].activeSelf);
		Assert.Equal("<color=#FF8282FF>3人</color>と対戦して\n", Text<Text>(dialog, "battleLeftNum"));
		// Two wins by the team pay 50 each and the one loss pays 10: 2 × 50 + 10 = 110.
		Assert.Equal(points + 2 * 50 + 10, GameSaveData.GetHavePoint());
		Run("call OnlineBattleDialog.ClickHide", "seconds 1");
		Restart();
		ToOnline();
		// No dialog on the second visit: the battles fought while away are paid only once.
		Assert.False(Online.battleDialog.IsShowDialog());
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);
	}

	static readonly string[] Fields = { "rankingTypeText", "rankText", "pointText", "achieveNameText" };

	/// <summary>The week's change: the return dialog, then the rewards of last week's ranks, one dialog each.</summary>
	OnlineRankingRewardManager ToWeeklyRewards()
	{
		Restart();
		ToTitle();
		// 7 × 24 = 168 hours moves the server one week on.
		ToOnline(false, 7 * 24);
		Assert.Equal("全国遠征していたチームが" + Environment.NewLine + "帰ってきました！", Field<TextMesh>(DM.Instance, "mDialogText").text);
		Run("call DMButton.ClickButton", "seconds 0.5");
		return UnityEngine.Object.FindObjectOfType<OnlineRankingRewardManager>();
	}

	[Fact]
	public void AtTheWeeksChangeTheTopWinnerIsRewardedOnce()
	{
		SignUp();
		Edit(new[] { Mine("WeeklyData") }, r => r["weeklyWin"] = 7);   // the seeded schools won 6 at most
		int points = GameSaveData.GetHavePoint(), bats = Bats(28);
		OnlineRankingRewardManager reward = ToWeeklyRewards();
		Assert.True(Field<GameObject>(reward, "mRewardDialog").activeSelf);
		Assert.Equal(new[] { "★勝利数", "1位", "3000P", "勝利王" }, Fields.Select(f => Text<TextMeshPro>(reward, f)));
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(bats + 1, Bats(28));
		Assert.True(OnlineUserData.IsOpenAchieve(140));
		// the game quits before the dialog is closed: the next start shows the return again, but pays nothing twice
		Assert.False(Field<GameObject>(ToWeeklyRewards(), "mRewardDialog").activeSelf);
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, Online.StateType);   // on to the new week's registration
	}

	[Fact]
	public void RewardsFollowTheRankWithTiesToTheEarlierRecord()
	{
		SignUp();
		Func<string, string, DateTime> time = (school, key) => (DateTime)Row(school)[key];
		Edit(new[] { Mine("WeeklyData") }, r =>
		{
			// 60 hits ties 高知南's 2nd place, and the earlier time wins the tie, so the player is
			// 2nd. 58 strikeouts ties 越後's 4th, and the later time loses, so the player is 5th.
			// The rewards are 2000 + 1000 = 3000.
			r["weeklyHit"] = 60;        // as many as 高知南 (2nd behind 越後's 66), a minute earlier
			r["weeklyHitTime"] = time("高知南高校", "weeklyHitTime").AddMinutes(-1);
			r["weeklyStruckOut"] = 58;  // as many as 越後 (4th behind 89, 87, 62), a minute later
			r["weeklyStruckOutTime"] = time("越後中央高校", "weeklyStruckOutTime").AddMinutes(1);
		});
		int points = GameSaveData.GetHavePoint(), bat27 = Bats(27), bat28 = Bats(28);
		OnlineRankingRewardManager reward = ToWeeklyRewards();   // no win, no home run: those kinds are passed over
		Assert.Equal(new[] { "★ヒット数", "2位", "2000P", "安打の達人" }, Fields.Select(f => Text<TextMeshPro>(reward, f)));
		Assert.Equal(bat28 + 1, Bats(28));
		Run("call OnlineRankingRewardManager.CloseDialog", "seconds 0.5");
		Assert.Equal(new[] { "★奪三振数", "5位", "1000P", "奪三振の達人" }, Fields.Select(f => Text<TextMeshPro>(reward, f)));
		Assert.Equal(bat27 + 1, Bats(27));
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Run("call OnlineRankingRewardManager.CloseDialog", "seconds 0.5");
		Assert.False(Field<GameObject>(reward, "mRewardDialog").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
	}

	[Fact]
	public void TenWinsUnlockTheirTitleMarkedNewUntilItIsPicked()
	{
		SignUp();
		Edit(new[] { Mine("WeeklyData") }, r => r["totalWin"] = 10);
		Restart();
		ToOnline();
		Assert.True(OnlineUserData.IsOpenAchieve(47));     // 勝者: 10 wins
		Assert.False(OnlineUserData.IsOpenAchieve(48));    // 常勝: 30 wins
		Assert.True(GameObject.Find("newAchieveIcon").activeSelf);
		// closing the "while away" dialog hands out the uniform of 10 wins
		Run("call OnlineBattleDialog.ClickHide", "seconds 1");
		Assert.Equal(1, GameSaveData.GetUniformHaveNum(20));
		Run("call OnlineRewardManager.CloseDialog", "seconds 0.5", "call OnlineMain.ClickProfile", "seconds 1", "call OnlineProfileUser.ShowAchieveList 0", "seconds 0.5");
		OnlineAchieveList list = UnityEngine.Object.FindObjectOfType<OnlineAchieveList>();
		Assert.Equal(new[] { "", "New", "", "", "" }, Field<Text[]>(list, "tagNewList").Select(t => t.text));
		Run("call OnlineAchieveList.ChangeTag 1", "seconds 0.5");
		Func<int, OnlineAchieveBase> row = i => UnityEngine.Object.FindObjectsOfType<OnlineAchieveBase>().Single(r => r.name == i.ToString());
		Assert.Equal(new[] { "勝者", "New" }, new[] { "nameText", "newText" }.Select(f => Text<Text>(row(0), f)));
		Assert.Equal("？？？", Text<Text>(row(1), "nameText"));
		// The locked row is clicked first. Only the unlocked 勝者 row is picked, which empties the
		// new list.
		Run("call OnlineAchieveBase@1.Click", "call OnlineAchieveBase@0.Click", "seconds 0.5");   // a locked title can't be picked
		Assert.Empty(OnlineUserData.newAchieveList);
		Run("call OnlineProfile.ClickEntry", "seconds 3");
		Assert.Equal(47, Long(Mine("WeeklyData"), "achieve1"));
		Restart();
		ToOnline();
		Assert.Equal(new[] { 78 }, OnlineUserData.newAchieveList);   // 勝者 is no longer new; the 5th uniform (the reward) opened おしゃれ
	}

	[Fact]
	public void TheServersMessageLetsThePlayerGoOnAndANewerVersionLinksToTheStore()
	{
		ToTitle();
		Edit(Rows("ServerData", true), r => { r["android_status"] = 1; r["android_message"] = "メンテナンスのお知らせ"; });
		ToOnline(false);
		Assert.Equal("メンテナンスのお知らせ", Text<Text>(Online.serverDialog, "message"));
		Run("call OnlineServerDialog.ToStart", "seconds 1");
		Assert.False(Field<GameObject>(Online.serverDialog, "Frame").activeSelf);
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, Online.StateType);   // on to the sign-up
		Restart();
		ToTitle();
		Edit(Rows("ServerData", true), r => { r["android_status"] = 0; r["android_version"] = 3; });
		ToOnline(false);
		Assert.Contains("[OpenURL] " + Define.URL_ANDROID_STORE, Run("call OnlineServerDialog.ToMarket"));
	}

	[Fact]
	public void RivalsComeOnlyFromRowsOpenToBattleAndASixthBattleTodayCosts100Points()
	{
		SignUp();
		// closed to battle: an absent team, a banned one, one challenged 20 times this week
		string[] closed = { "noBattle", "ban", "battleChallenged" };
		List<NCMBObject> others = Rows("WeeklyData").Where(r => (string)r["schoolId"] != MyId).ToList();
		// i % 3 cycles through the three closing fields. battleChallenged gets 20; the other two
		// get 1.
		for (int i = 0; i < others.Count; i++) others[i][closed[i % 3]] = i % 3 == 2 ? 20 : 1;
		// The fields are already set on the objects, so the edit only saves them.
		Edit(others, r => { });
		Run("call OnlineMain.ClickFind", "seconds 2");
		Assert.True(Field<GameObject>(Online.accessFailedDialog, "Frame").activeSelf);   // no rival
		Assert.Equal(OnlineMain.STATE_TYPE.NONE, Main.StateType);
		Run("call OnlineAccessFailedDialog.ClickOk", "seconds 1");
		// Clearing every closing field reopens exactly one school, so the rival found next must be
		// this one.
		Edit(new[] { Row("東京第一高校") }, r => { foreach (string c in closed) r[c] = 0; });
		string today = "DEFINE_BATTLE_NUM_" + Net.GetClock().ToString("yyyy/MM/dd");
		PlayerPrefs.SetInt(today, 5);   // five battles played today
		int points = GameSaveData.GetHavePoint();
		Run("call OnlineMain.ClickFind", "seconds 0.5");
		Assert.True(Field<GameObject>(Online.pointDialog, "Frame").activeSelf);
		Assert.Equal(OnlineMain.STATE_TYPE.POINT_DIALOG, Main.StateType);
		Run("call OnlinePointDialog.ClickPoint", "seconds 2");
		Assert.Equal(points - 100, GameSaveData.GetHavePoint());
		Assert.Equal("東京第一高校", Text("rivalUser", "textName"));
		Assert.Equal(4, PlayerPrefs.GetInt(today));
	}
}
