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

/// <summary>Issue 11: online mode II (rival battles, results, weekly rewards, titles, the server dialog), from the player's start.</summary>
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

	/// <summary>Home → find a rival → the Japan map and the VS → the match, past its first-time help.</summary>
	void ToMatch()
	{
		Run("call OnlineMain.ClickFind", "seconds 14", "call Scene_Help.ClickCloseBtn", "seconds 4.1");
	}

	/// <summary>The match won 1-0: a run, then the sides change until the game is over and its result is sent.</summary>
	void WinMatch()
	{
		Run("call ScoreManager.AddScore 0");
		for (int i = 0; i < 5; i++) Run("call MainGameManager.DebugChangeTurn", "seconds 7.3");
		Run("call MainGameManager.DebugChangeTurn", "seconds 6");
	}

	static NiftyNetwork Net { get { return SingletonCustom<NiftyNetwork>.Instance; } }
	static T Field<T>(object o, string name) { return (T)SceneData.Get(o, name); }
	static Scene_Online Online { get { return UnityEngine.Object.FindObjectOfType<Scene_Online>(); } }
	static string MyId { get { return PlayerPrefs.GetString(NiftyNetwork.DEFINE_SCHOOL_ID); } }
	static string Text(string obj, string child) { return GameObject.Find(obj).transform.Find(child).GetComponent<TextMesh>().text; }
	static string Text<T>(Component o, string field) where T : Component { return (string)typeof(T).GetProperty("text").GetValue(Field<T>(o, field)); }

	/// <summary>The store's rows of a class (this week's, unless all), as the server holds them.</summary>
	List<NCMBObject> Rows(string cls, bool all = false)
	{
		List<NCMBObject> found = null;
		var q = new NCMBQuery<NCMBObject>(cls);
		if (!all) q.WhereEqualTo("oldData", 0);
		q.FindAsync((l, e) => found = l);
		Run("frames 1");
		return found;
	}

	NCMBObject Mine(string cls) { return Rows(cls).Single(r => (string)r["schoolId"] == MyId); }

	/// <summary>Changes rows of the store as other players or the server would.</summary>
	void Edit(IEnumerable<NCMBObject> rows, Action<NCMBObject> edit)
	{
		foreach (NCMBObject r in rows) { edit(r); r.SaveAsync(null); }
		Run("frames 1");
	}

	static int Long(NCMBObject r, string key) { return Convert.ToInt32(r[key]); }

	[Fact]
	public void RivalIsFoundFromTheSeededRowsAndTheMatchStartsInNetworkMode()
	{
		SignUp();
		string[] seeded = Rows("WeeklyData").Where(r => (string)r["schoolId"] != MyId).Select(r => (string)r["schoolName"]).ToArray();
		Run("call OnlineMain.ClickFind", "seconds 2");
		string rival = Text("rivalUser", "textName");
		Assert.Contains(rival, seeded);
		Assert.Equal(OnlineMain.STATE_TYPE.APPEAR_RIVAL, UnityEngine.Object.FindObjectOfType<OnlineMain>().StateType);
		Assert.Equal(rival, SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.BATTLE_OPPONENT));
		Run("seconds 12");
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, SceneManager.Instance.GetNowScene());
		Assert.True(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK));
		Assert.Equal(rival, SchoolData.GetCommonSchoolName(1, true));
		Assert.Equal(rival, PlayerPrefs.GetString(OnlineMain.PREF_RIVAL_NAME));
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + Net.GetClock().ToString("yyyy/MM/dd")));
	}

	[Fact]
	public void AWonBattleIsStoredAndItsPointsAreShownBackHome()
	{
		SignUp();
		ToMatch();
		string rival = SchoolData.GetCommonSchoolName(1, true);
		int rivalLose = Long(Rows("WeeklyData").Single(r => (string)r["schoolName"] == rival), "weeklyLose");
		WinMatch();
		string[] counts = { "totalWin", "totalLose", "weeklyWin", "weeklyLose" };
		Assert.Equal(new[] { 1, 0, 1, 0 }, counts.Select(k => Long(Mine("WeeklyData"), k)));
		Assert.Equal(rivalLose + 1, Long(Rows("WeeklyData").Single(r => (string)r["schoolName"] == rival), "weeklyLose"));
		int points = GameSaveData.GetHavePoint();
		Run("call ResultManager.ClickBackButton", "seconds 8");
		Assert.Equal(SceneManager.SceneType.ONLINE_BATTLE, SceneManager.Instance.GetNowScene());
		OnlineBattleDialog dialog = Online.battleDialog;
		Assert.True(Field<GameObject[]>(dialog, "dialog")[(int)OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN].activeSelf);
		Assert.Equal("<size=45>週の戦績</size> 1勝0敗", Text<Text>(dialog, "battleWinResult"));
		Assert.Equal(points + 150, GameSaveData.GetHavePoint());
		Assert.Equal(new[] { 1, 0, 1, 0 }, counts.Select(k => Long(Mine("UserData"), k)));   // mirrored at the login back home
		Run("call OnlineBattleDialog.ClickHide", "seconds 1");
		Assert.False(dialog.IsShowDialog());
		Assert.Equal(OnlineMain.STATE_TYPE.NONE, UnityEngine.Object.FindObjectOfType<OnlineMain>().StateType);
		Assert.Equal("1勝0敗", GameObject.Find("myUser").transform.Find("textWeekBattle").GetComponent<TextMeshPro>().text);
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
		Assert.Equal(points + 2 * 50 + 10, GameSaveData.GetHavePoint());
		Run("call OnlineBattleDialog.ClickHide", "seconds 1");
		Restart();
		ToOnline();
		Assert.False(Online.battleDialog.IsShowDialog());
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);
	}

	const int WEEK = 7 * 24;

	/// <summary>The week's change: the return dialog, then the rewards of last week's ranks, one dialog each.</summary>
	OnlineRankingRewardManager ToWeeklyRewards()
	{
		Restart();
		ToTitle();
		ToOnline(false, WEEK);
		Assert.Equal("全国遠征していたチームが" + Environment.NewLine + "帰ってきました！", Field<TextMesh>(DM.Instance, "mDialogText").text);
		Run("call DMButton.ClickButton", "seconds 0.5");
		return UnityEngine.Object.FindObjectOfType<OnlineRankingRewardManager>();
	}

	[Fact]
	public void AtTheWeeksChangeTheTopWinnerIsRewardedOnce()
	{
		SignUp();
		Edit(new[] { Mine("WeeklyData") }, r => r["weeklyWin"] = 7);   // the seeded schools won 6 at most
		int points = GameSaveData.GetHavePoint(), bats = GameSaveData.GetBatHaveNum(28, GameSaveData.BAT_COLOR_TYPE.COLOR_0);
		OnlineRankingRewardManager reward = ToWeeklyRewards();
		Assert.True(Field<GameObject>(reward, "mRewardDialog").activeSelf);
		Assert.Equal(new[] { "★勝利数", "1位", "3000P", "勝利王" }, new[] { "rankingTypeText", "rankText", "pointText", "achieveNameText" }.Select(f => Text<TextMeshPro>(reward, f)));
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(bats + 1, GameSaveData.GetBatHaveNum(28, GameSaveData.BAT_COLOR_TYPE.COLOR_0));
		Assert.True(OnlineUserData.IsOpenAchieve(140));
		// the game quits before the dialog is closed: the next start shows the return again, but pays nothing twice
		ToWeeklyRewards();
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, Online.StateType);   // on to the new week's registration
	}
}
