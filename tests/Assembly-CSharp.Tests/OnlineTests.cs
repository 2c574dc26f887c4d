/*
 * Drives a scripted player from boot into online mode, then checks the store file ncmb.json, the
 * player prefs and the online scene's state. ToTitle, ToOnline and SignUp build on one another, so
 * each test starts from the furthest point it needs. Restart replaces the Player on the same Data
 * folder, so prefs and store rows written before it are still there afterwards. Private UI fields
 * are read through SceneData.Get, and MyRows keeps only the rows whose schoolId matches the id
 * saved in prefs. The "seconds" and "frames" waits between calls give dialogs, coroutines and
 * store callbacks time to finish before the next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using NCMB;
using StandInPlayer;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Online mode I (the NCMB store, sign-up, profile, weekly re-registration, rankings), from the player's start.</summary>
public class OnlineTests : GameTest
{
	/// <summary>Boots to the title and closes the login bonus and the first-time help.</summary>
	void ToTitle()
	{
		Player.Boot();
		// The waits between clicks let each dialog's change run before the next call looks for its
		// target.
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
	}

	/// <summary>Title → event select → national expedition; the server check runs on entering.</summary>
	void ToOnline(bool boot = true)
	{
		// Passing false lets a test change state at the title (the debug clock, a bat, the server
		// row) before it enters online mode.
		if (boot) ToTitle();
		Run("call Scene_Title.ClickEventBtn", "seconds 2", "call Scene_EventSelect.ClickEventBtn 0", "seconds 5");
	}

	/// <summary>First entry: closes the help, fills the form with the lines given, enters and confirms.</summary>
	void SignUp(params string[] form)
	{
		ToOnline();
		Run("call OnlineHelpDialog.ClickHide", "seconds 0.5");
		// The given lines run between hiding the help and pressing entry, so with no lines SignUp
		// enters whatever the form holds by default.
		Run(form);
		Run("call OnlineProfile.ClickEntry", "seconds 0.5", "call OnlineEditableDialog.ClickOk", "seconds 3", "call OnlineHelpDialog.ClickHide");
	}

	/// <summary>A later start of the game on the same data folder.</summary>
	void Restart()
	{
		Player.Quit();
		// The offline tests pass true as the third argument, so false here starts the game online
		// again; reusing Data keeps the saved prefs and the store file.
		Player = new Player(Data, 1, false, s => Log.AppendLine(s));
	}

	/// <summary>
	/// A T that does not match the field's real type makes the cast throw InvalidCastException.
	/// </summary>
	static T Field<T>(object o, string name) { return (T)SceneData.Get(o, name); }
	/// <summary>
	/// FindObjectOfType returns null when no Scene_Online is loaded, so any use of Online outside
	/// online mode throws.
	/// </summary>
	static Scene_Online Online { get { return UnityEngine.Object.FindObjectOfType<Scene_Online>(); } }
	static string MyId { get { return PlayerPrefs.GetString(NiftyNetwork.DEFINE_SCHOOL_ID); } }

	/// <summary>
	/// List rows are named by their position, so Row("2") is the row named "2"; First throws if no
	/// row has that name.
	/// </summary>
	static OnlineProfileBase Row(string name) { return UnityEngine.Object.FindObjectsOfType<OnlineProfileBase>().First(r => r.name == name); }

	/// <summary>My rows of a class of the store, as saved in the data folder.</summary>
	List<JsonElement> MyRows(string cls)
	{
		// JsonElement.Clone gives each row a copy that outlives the document, which the using
		// block disposes on return.
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "ncmb.json"))))
			return doc.RootElement.GetProperty(cls).EnumerateArray()
				.Where(r => r.GetProperty("schoolId").GetString() == MyId).Select(r => r.Clone()).ToList();
	}

	/// <summary>The school names of the ranking's rows, top first.</summary>
	static string[] RankingNames()
	{
		// FindObjectsOfType gives no order, so rows are sorted by their numeric names; int.Parse
		// puts "10" after "9", where a string sort would not.
		return UnityEngine.Object.FindObjectsOfType<OnlineRankBase>().OrderBy(r => int.Parse(r.name))
			.Select(r => Field<Text>(r, "nameText").text).ToArray();
	}

	/// <summary>Runs a store query and the frames its callback needs.</summary>
	List<NCMBObject> Find(NCMBQuery<NCMBObject> q)
	{
		List<NCMBObject> found = null;
		// The error argument is ignored; if the callback has not run after the one frame, the
		// result is still null.
		q.FindAsync((l, e) => found = l);
		Run("frames 1");
		return found;
	}

	[Fact]
	public void SignUpWritesTheSchoolToTheStoreAndALaterStartLogsIn()
	{
		ToOnline();
		Run("call OnlineHelpDialog.ClickHide", "seconds 0.5", "call OnlineProfileUser.ShowList 0", "seconds 0.5");
		// The prefecture label is read before the click so it can later be compared with the
		// stored address index.
		string prefecture = Field<Text>(Row("2"), "nameText").text;
		Run("call OnlineProfileBase@2.Click", "seconds 0.5", "call OnlineProfile.ClickEntry", "seconds 0.5", "call OnlineEditableDialog.ClickOk", "seconds 3");

		int founding = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_FOUNDATION_DAY);
		string school = SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);
		Assert.InRange(founding, 1900, 2000);               // the year shown on the form ("1955年") is what is sent
		foreach (string cls in new[] { "UserData", "WeeklyData" })
		{
			JsonElement row = Assert.Single(MyRows(cls));
			Assert.Equal(school, row.GetProperty("schoolName").GetString());
			// The store keeps the prefecture as its index in AddressList, not as text.
			Assert.Equal(Array.IndexOf(OnlineUserData.AddressList, prefecture), row.GetProperty("address").GetInt32());
			Assert.Equal(founding, row.GetProperty("foundationDay").GetInt32());
			// The row must carry the week that the network singleton currently counts.
			Assert.Equal(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, row.GetProperty("weeklyNum").GetInt32());
		}
		Assert.Equal(1, PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);

		Restart();
		ToOnline();
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);   // straight to the home screen, logged in
		Assert.Equal(school, SingletonCustom<NiftyNetwork>.Instance.myData.schoolName);
		// After the restart, the prefecture is rebuilt from the stored index into the home
		// screen's label.
		Assert.Equal(prefecture, Field<TextMesh>(GameObject.Find("myUser").GetComponent<OnlineUser>(), "textAddress").text);
	}

	[Fact]
	public void ProfileEditInTheSameWeekSavesTheTacticsButNotThePrefecture()
	{
		SignUp();
		// The address is taken before editing, to show that the edit leaves it as it was.
		int address = MyRows("WeeklyData")[0].GetProperty("address").GetInt32();
		Run("call OnlineMain.ClickProfile", "seconds 1", "call OnlineProfileUser.ShowList 0", "seconds 0.5");
		// Opening the prefecture list in the week of sign-up shows the no-edit dialog instead of
		// the list.
		Assert.True(Field<GameObject[]>(Online.editableDialog, "dialog")[(int)OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO].activeSelf);
		Run("call OnlineEditableDialog.ClickHide", "seconds 0.5", "call OnlineProfileUser.ShowList 1", "seconds 0.5");
		string tactics = Field<Text>(Row("0"), "nameText").text;
		// Unlike sign-up, this entry needs no confirm click before the save.
		Run("call OnlineProfileBase@0.Click", "seconds 0.5", "call OnlineProfile.ClickEntry", "seconds 3");

		JsonElement row = Assert.Single(MyRows("WeeklyData"));
		Assert.Equal(Array.IndexOf(OnlineUserData.TacticsList, tactics), row.GetProperty("tactics").GetInt32());
		// The prefecture stays as signed up, while the tactics take the new choice.
		Assert.Equal(address, row.GetProperty("address").GetInt32());
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);
	}

	[Fact]
	public void AWeekLaterTheTeamComesBackAndReRegistersOnANewWeeklyRow()
	{
		SignUp();
		int week = SingletonCustom<NiftyNetwork>.Instance.weeklyNum;
		int founding = MyRows("WeeklyData")[0].GetProperty("foundationDay").GetInt32();
		Restart();
		ToTitle();
		SceneData.Set(SingletonCustom<NiftyNetwork>.Instance, "debugAddHour", 7 * 24);   // the server's clock a week on
		ToOnline(false);
		// A new week greets the returning team with this dialog and opens the profile rather than
		// the home screen.
		Assert.Equal("全国遠征していたチームが" + Environment.NewLine + "帰ってきました！", Field<TextMesh>(DM.Instance, "mDialogText").text);
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, Online.StateType);
		// Escape dismisses the greeting, so the form can be entered again without changing it.
		Run("key Escape", "seconds 0.5", "call OnlineProfile.ClickEntry", "seconds 0.5", "call OnlineEditableDialog.ClickOk", "seconds 3");

		var rows = MyRows("WeeklyData").OrderBy(r => r.GetProperty("weeklyNum").GetInt32()).ToList();
		Assert.Equal(new[] { week, week + 1 }, rows.Select(r => r.GetProperty("weeklyNum").GetInt32()));
		// The old week's row is flagged with oldData 1, and the new row is left at 0.
		Assert.Equal(new[] { 1, 0 }, rows.Select(r => r.GetProperty("oldData").GetInt32()));
		// The founding year is carried over to the new week's row.
		Assert.Equal(founding, rows[1].GetProperty("foundationDay").GetInt32());
		Assert.Equal(1, PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, Online.StateType);
	}

	[Fact]
	public void RankingFromTheTitleListsTheSeededSchoolsInTheCodesOrder()
	{
		ToTitle();
		// The ranking is reached from the title without signing up, which is why the player has no
		// rank.
		Run("call Scene_Title.ClickRankingBtn", "seconds 6", "call OnlineHelpDialog.ClickHide", "seconds 1");
		// most wins first, a tie to the earlier win, no one without a win
		Assert.Equal(new[] { "浪速商業高校", "広島学院高校", "高知南高校", "越後中央高校", "北海学園高校", "博多実業高校" }, RankingNames());
		Assert.Equal("あなたの順位：ランク外", Field<Text>(UnityEngine.Object.FindObjectOfType<OnlineDailyRanking>(), "numText").text);
		Run("call OnlineDailyRanking.ClickYesterdayDaily", "seconds 2");
		// Yesterday's daily ranking lists a different set of schools than today's.
		Assert.Equal(new[] { "高知南高校", "東京第一高校", "名古屋工業高校", "広島学院高校", "北海学園高校", "越後中央高校", "博多実業高校" }, RankingNames());
		Run("call OnlineDailyRanking.ClickTab 3", "seconds 2");
		// Tab 3 orders the schools differently from the daily lists.
		Assert.Equal(new[] { "高知南高校", "東京第一高校", "広島学院高校", "北海学園高校", "越後中央高校", "名古屋工業高校", "博多実業高校" }, RankingNames());
		Run("call OnlineDailyRanking.ClickReturn", "seconds 2");
		Assert.Equal(SceneManager.SceneType.TITLE, SceneManager.Instance.GetNowScene());
	}

	[Fact]
	public void BatListShowsTheBatsOwnRarity()
	{
		ToTitle();
		// The bat is added at the title, before the online scene reads the owned bats.
		GameSaveData.AddBatHaveNum(12, 1, true);   // a rare bat, as the gacha gives one
		ToOnline(false);
		Run("call OnlineHelpDialog.ClickHide", "seconds 0.5", "call OnlineProfile.ClickSelect", "seconds 1", "call OnlineSelect.ClickList1", "seconds 1");
		// The bat at index 12 is shown with the number 13 in its name.
		Assert.Equal("バット13", GameObject.Find("racketNameText").GetComponent<TextMesh>().text);
		// two stars of five lit
		Assert.Equal(new[] { 1f, 1f, 0f }, Enumerable.Range(0, 3).Select(i => GameObject.Find("rarity" + i).GetComponent<TextMesh>().color.a));
	}

	[Fact]
	public void OfflineTheServerCheckFailsAndTheDialogLeadsBackToTheTitle()
	{
		// True starts the player offline, so the server check fails on entering online mode.
		Player = new Player(Data, 1, true, s => Log.AppendLine(s));
		ToOnline();
		Assert.Equal("通信に失敗しました\nタイトルに戻ります", Field<Text>(Online.accessFailedDialog, "message").text);
		// A failed check leaves the scene in NONE, showing neither the profile nor the home
		// screen.
		Assert.Equal(Scene_Online.STATE_TYPE.NONE, Online.StateType);
		Run("call OnlineAccessFailedDialog.ClickOk", "seconds 2");
		Assert.Equal(SceneManager.SceneType.TITLE, SceneManager.Instance.GetNowScene());
	}

	[Fact]
	public void ARetryAfterAFailedServerCheckSendsItAgain()
	{
		Player = new Player(Data, 1, true, s => Log.AppendLine(s));
		ToOnline();
		// Making the network reachable again before Retry lets the resent check succeed.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("call NiftyNetwork.Retry", "seconds 3");
		// A first visit with no sign-up lands on the profile form.
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, Online.StateType);
	}

	[Theory]
	[InlineData("android_version", 3, "serverDialog", 0)]   // a newer version on the server: update
	[InlineData("android_status", 1, "serverDialog", 1)]    // a message
	[InlineData("android_status", 2, "accessFailedDialog", 0)]   // stopped: back to the title
	public void TheServerRowDecidesWhetherTheGameMayGoOnline(string field, int value, string dialog, int panel)
	{
		ToTitle();
		// The first ServerData row is changed and saved before entering online mode, so the server
		// check reads the new value.
		NCMBObject server = Find(new NCMBQuery<NCMBObject>("ServerData"))[0];
		server[field] = value;
		server.SaveAsync(null);
		ToOnline(false);
		// The dialog is looked up by the public field named in the test case.
		MonoBehaviour d = (MonoBehaviour)typeof(Scene_Online).GetField(dialog).GetValue(Online);
		Assert.True(Field<GameObject>(d, "Frame").activeSelf);
		object panels = SceneData.Get(d, "dialog");
		// A dialog's "dialog" field holds either an array of panels or one GameObject, so both
		// shapes are handled.
		Assert.True(panels is GameObject[] list ? list[panel].activeSelf : ((GameObject)panels).activeSelf);
		Assert.Equal(Scene_Online.STATE_TYPE.NONE, Online.StateType);   // neither the profile nor the home screen
	}

	[Fact]
	public void DebugPanelSignsUpAndTheSwitchTogglesItsLabel()
	{
		ToOnline();
		// The debug sign-up writes a UserData row, and the switch updates its label after one
		// frame.
		Run("call NetworkTest.ClickSignUp", "seconds 2", "call OnlineDebugAccessFailed.ClickSwitch", "frames 1");
		Assert.StartsWith("てすと", Assert.Single(MyRows("UserData")).GetProperty("schoolName").GetString());
		Assert.Equal("通信失敗：ON", Field<TextMesh>(Online.debugFailed, "text").text);
	}
}
