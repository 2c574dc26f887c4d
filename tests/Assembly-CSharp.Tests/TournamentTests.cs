/*
 * Drives the game end to end through its tournament mode, running scripted taps, calls, key
 * presses and waits, then checking saved state and on-screen text. ToTournament signs the player
 * up in prefecture 12, boots the game and walks to the drawn bracket; every online test starts
 * from there. VisitAfter moves the stored cycle opening day back and re-enters the scene, so
 * day-based rules (forfeits, the next tournament level, a new cycle) run without real waiting. One
 * rule holds throughout: bracket slot pt plays in match pt >> 1 on side pt & 1. The offline class
 * boots without the server and checks the retry and title choices.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Type = GameSaveData.TournamentType;

/// <summary>The tournament, entered from the title through the event select, with the online profile set.</summary>
public class TournamentTests : GameTest
{
	/// <summary>
	/// Every Text lookup and tap path is relative to this scene root, so renaming the scene object
	/// breaks all of them.
	/// </summary>
	private const string SCENE = "SceneManager/Scene_Tournament(Clone)/";

	/// <summary>
	/// GameObject.Find returns null for a missing object, so Text throws when the path is absent;
	/// Dialog uses ?. and returns null instead, which makes the StartsWith checks fail rather than
	/// throw.
	/// </summary>
	private static string Text(string path) { return GameObject.Find(SCENE + path).GetComponent<TextMeshPro>().text; }
	private static string Dialog() { return GameObject.Find("DM/mDialogText")?.GetComponent<TextMesh>().text; }
	/// <summary>
	/// Reads the name in draw slot no, so Enumerable.Range(0, 8).Select(School) lists the eight
	/// bracket names in slot order.
	/// </summary>
	private static string School(int no) { return SchoolData.GetSchoolName(no, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT); }
	private static SceneManager.SceneType Now { get { return SceneManager.Instance.GetNowScene(); } }

	/// <summary>Signed up online from Tokyo (prefecture 12), then title → event select → tournament: the opening,
	/// the team choice, and back to the bracket draw with its roulette.</summary>
	private void ToTournament()
	{
		// The sign-up flag, the prefecture preference and the network profile's prefecture are all
		// set before Boot, so the game starts already signed up with prefecture 12.
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		PlayerPrefs.SetInt("DEFINE_SCHOOL_ADDRESS", 12);
		SchoolData.SetPrefectures(0, 12, SchoolData.DataType.NETWORK_PROFILE, true);
		Player.Boot();
		// The seconds steps give each screen time to open before the next call; the last wait
		// covers the tournament's opening production.
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn",
			"call Scene_Title.ClickEventBtn", "seconds 1.5", "call Scene_EventSelect.ClickEventBtn 1", "seconds 6");
		Assert.Equal("東京都大会", Text("openProduction/tournamentNameText"));
		Run("tap " + SCENE + "openProduction/fade", "seconds 2");
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT_SELECT, Now);
		// Selecting entry 0 picks the first team; the final 7 seconds let the roulette settle, so
		// callers can read the drawn names straight away.
		Run("call Scene_SchoolEditSelect.ClickSelectBtn 0", "seconds 6", "tap " + SCENE + "openProduction/fade", "seconds 3", "tap navigatorBack", "seconds 7");
	}

	/// <summary>A later visit: the cycle opened that many days earlier; back to the event select and in again.</summary>
	private void VisitAfter(int days, float wait = 3f)
	{
		// Subtracting days from the open day has the same effect as that many days passing, e.g.
		// VisitAfter(1) makes today the cycle's second day.
		GameSaveData.SetTournamentOpenDay(GameSaveData.GetTournamentOpenDay().AddDays(-days), true);
		// The default 3 second wait suits a plain re-entry; callers pass 6 when an opening
		// production plays and must then be tapped through.
		Run("call Scene_Tournament.ClickReturnBtn", "seconds 1.5", "call Scene_EventSelect.ClickEventBtn 1", "seconds " + wait);
	}

	[Fact]
	public void EntryDrawsTheTeamAgainstTheStoresTokyoSchoolAndSixMore()
	{
		ToTournament();
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, Now);
		int pt = GameSaveData.GetTournamentPtNo();
		// The player's own school (school 0) must sit in the slot stored as the player's position.
		Assert.Equal(SchoolData.GetSchoolName(0), School(pt));
		Assert.True(SchoolData.IsUseTournament(0, SchoolData.DataType.OWN));
		Assert.Contains("東京第一高校", Enumerable.Range(0, 8).Select(School));                   // the store's school in Tokyo
		// Duplicate names would drop this count below eight.
		Assert.Equal(8, Enumerable.Range(0, 8).Select(School).Distinct().Count());
		Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(12, SchoolData.GetPrefectures(i, SchoolData.DataType.TOURNAMENT)));
		Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(School(i), Text("schoolData" + i + "/schoolNameText0")));   // the roulette stopped on each
		// The player's plate is the one drawn with this sprite.
		Assert.Equal("underlay16", GameObject.Find(SCENE + "schoolData" + pt + "/button").GetComponent<tk2dSlicedSprite>().CurrentSpriteName);
		Assert.True(GameSaveData.IsLoadTournamentOpponent(Type.PREFECTURAL_COMPE));
		Assert.Equal("はじめる", Text("startBtnText"));
	}

	[Fact]
	public void TheDrawHoldsEightNamesOnASeedThatRepeatedOne()
	{
		// A fixed seed makes the draw repeatable; the check below requires eight distinct names
		// even on this seed.
		UnityEngine.Random.InitState(8);                                                                // drew 豊山高校 twice
		ToTournament();
		Assert.Equal(8, Enumerable.Range(0, 8).Select(School).Distinct().Count());
	}

	[Fact]
	public void TheBackKeyLeavesTheReviewPromptOpenAndItsLaterButtonLetsTheVictoryGoOn()
	{
		ToTournament();
		// Set before the debug victory so that the victory's reward flow ends at the review
		// prompt.
		PlayerPrefs.SetInt("SAVE_REVIEW_COUNT0", 2);                                                   // the third count asks for a review
		// Escape is pressed while the review prompt is up; the next assertion requires the prompt
		// to stay open.
		Run("call Scene_Tournament.ClickDebugVictoryBtn", "seconds 6", "tap navigatorBack", "seconds 12", "tap " + SCENE + "victoryProduction/fireWorksManagerFade",
			"seconds 2", "call TournamentRewardDialog.ClickCloseBtn", "seconds 3", "key Escape", "seconds 1");
		Assert.True(ReviewDialog.IsOpen());
		Assert.Equal("あとで", GameObject.Find("DM/DMButton_1/mText").GetComponent<TextMesh>().text);
		// Pressing the later button closes the prompt, and one more fade tap brings up the
		// next-tournament notice, proving the victory flow continues.
		Run("call DMButton@DMButton_1.ClickButton", "seconds 0.5", "tap " + SCENE + "victoryProduction/fireWorksManagerFade", "seconds 1");
		Assert.StartsWith("関東大会は\n明日開催されます", Dialog());
	}

	[Fact]
	public void AWonMatchAdvancesTheTeamAndTheCpuMatchesAreSimulated()
	{
		ToTournament();
		// Example: pt = 5 gives match 2 and side 1, and the opponent is in slot pt ^ 1 = 4.
		int pt = GameSaveData.GetTournamentPtNo(), match = pt >> 1, side = pt & 1;
		Run("call Scene_Tournament.ClickStartBtn", "seconds 3");
		Assert.StartsWith("１回戦 第", Text("battleStartProduction/battleDataText"));
		Assert.Equal(SchoolData.GetSchoolName(0), Text("battleStartProduction/schoolNameText" + side));
		// A native ad is shown between the bracket and the match and must be started to reach the
		// main game.
		Run("tap " + SCENE + "battleStartProduction/back", "seconds 15", "call NativeAdManager@NativeAd0.ClickStart", "seconds 3");
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, Now);
		Assert.Equal(School(pt ^ 1), SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.BATTLE_OPPONENT));
		// the user's home run in the first top, then the innings go by to the result (3-inning match)
		Run("call Scene_Help.ClickCloseBtn", "seconds 7.3", "tap StageCamera", "collide Batter Ball", "trigger Ball HomeRun", "collide Ball PocketFloor", "seconds 5");
		// Each DebugChangeTurn advances the turn; this loop and its waits carry the match to the
		// result screen.
		for (int i = 0; i < 6; i++) Run("call MainGameManager.DebugChangeTurn", "seconds 7.3");
		Run("call ResultManager.ClickBackButton", "seconds 6");
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, Now);
		// A result holds the winning side: 0 or 1.
		Assert.Equal(side, GameSaveData.GetTournamentBattleResult(0, match, Type.MAX));          // bracket order: the player's side won
		// The single home run gives the player's side 1 and the opponent 0.
		Assert.Equal("1", Text("line0_" + match + "/pointText" + side));
		Assert.Equal("0", Text("line0_" + match + "/pointText" + (1 - side)));
		Assert.Equal(1, GameSaveData.GetTournamentBattleNum(Type.MAX));
		// All four first-round matches count as played once the player returns, including the
		// three without the player.
		Assert.All(Enumerable.Range(0, 4), j => Assert.True(GameSaveData.IsTournamentBattled(0, j, Type.MAX)));   // the other three played out
		Assert.Equal("はじめる", Text("startBtnText"));
	}

	[Fact]
	public void ALossEliminatesAndReleasesTheTeam()
	{
		ToTournament();
		Run("call Scene_Tournament.ClickDebugLoseBtn", "seconds 15");
		// A loss sets the lose flag, clears the player's participation and frees school 0 for
		// other use.
		Assert.True(GameSaveData.IsTournamentLose());
		Assert.False(GameSaveData.IsTournamentPt());
		Assert.False(SchoolData.IsUseTournament(0, SchoolData.DataType.OWN));
		Assert.Equal(SchoolData.GetSchoolName(0), Text("loseProduction/schoolNameText"));
		Assert.StartsWith("１回戦 第", Text("loseProduction/battleDataText"));
		// Each tap steps the loss production forward until the notice dialog appears.
		Run("tap " + SCENE + "loseProduction/back", "seconds 2", "tap " + SCENE + "loseProduction/back", "seconds 2", "tap " + SCENE + "loseProduction/back", "seconds 1");
		// Lost on the cycle's opening day, so the notice says 3 days; the forfeit test, one day
		// later, expects 2.
		Assert.StartsWith("次の大会は3日後に", Dialog());
		Assert.Equal("お知らせ", Text("startBtnText"));
	}

	[Fact]
	public void AChampionshipPaysItsPointsAndTheRegionalOpensNextDay()
	{
		ToTournament();
		int points = GameSaveData.GetHavePoint();
		Run("call Scene_Tournament.ClickDebugVictoryBtn", "seconds 6", "tap navigatorBack", "seconds 12",
			"tap " + SCENE + "victoryProduction/fireWorksManagerFade", "seconds 2");
		// The reward dialog shows the prefectural prize before it is closed.
		Assert.Equal("500P", Text("tournamentRewardDialog/pointText"));
		Run("call TournamentRewardDialog.ClickCloseBtn", "seconds 3", "tap " + SCENE + "victoryProduction/fireWorksManagerFade", "seconds 1");
		// The 500 points are added exactly once by the time the dialog closes.
		Assert.Equal(points + 500, GameSaveData.GetHavePoint());
		Assert.Equal(1, GameSaveData.GetTournamentVictoryNum(Type.PREFECTURAL_COMPE));
		Assert.Equal(1, GameSaveData.GetTournamentContinuityVictoryBestNum(Type.PREFECTURAL_COMPE));
		Assert.StartsWith("関東大会は\n明日開催されます", Dialog());

		Run("call DMButton.ClickButton", "seconds 0.5");
		// One day after the prefectural win, the regional tournament opens with its own opening
		// production.
		VisitAfter(1, 6);
		Run("tap " + SCENE + "openProduction/fade", "seconds 3", "tap navigatorBack", "seconds 8");
		Assert.Equal(Type.REGIONAL_COMPE, GameSaveData.GetNowTournamentType());
		Assert.Equal("関東大会", Text("headLineText"));
		// In the regional, the player's plate is labelled as Tokyo's representative.
		Assert.Equal("東京都代表", Text("schoolData" + GameSaveData.GetTournamentPtNo() + "/dataText"));
		// Every regional slot's prefecture must come from this fixed set.
		Assert.All(Enumerable.Range(0, 8), i => Assert.Contains(SchoolData.GetPrefectures(i, SchoolData.DataType.TOURNAMENT), new[] { 7, 8, 9, 10, 11, 12, 13, 18 }));

		// the regional opponent's CPU is as strong as its winning percentage (0 to 1)
		Run("call Scene_Tournament.ClickStartBtn", "seconds 3");
		float rate = SchoolData.GetWinningPercentage(0, SchoolData.DataType.BATTLE_OPPONENT);
		// Example: a rate of 0.5 maps to COMMON, 0.7 or more to STRONG, and under 0.3 to WEAK.
		Assert.Equal(rate >= 0.7f ? GameDataParams.AiStrength.STRONG : rate >= 0.3f ? GameDataParams.AiStrength.COMMON : GameDataParams.AiStrength.WEAK,
			GameSaveData.GetCpuStrength());
	}

	[Fact]
	public void TheNationalDrawsOneStoreSchoolPerRegionAndItsTitlePaysABat()
	{
		ToTournament();
		// The type is set directly, so the test can reach the national without playing the
		// regional.
		GameSaveData.SetNowTournamentType(Type.NATIONAL_COMPE, true);
		VisitAfter(2, 6);                                                                               // the national's day
		Run("tap " + SCENE + "openProduction/fade", "seconds 3", "tap navigatorBack", "seconds 8");
		Assert.Equal("全国大会", Text("headLineText"));
		int pt = GameSaveData.GetTournamentPtNo();
		// The seven opponents' prefectures, sorted, must equal this fixed list exactly.
		Assert.Equal(new[] { 0, 14, 22, 26, 33, 38, 39 }, Enumerable.Range(0, 8).Where(i => i != pt).Select(i => SchoolData.GetPrefectures(i, SchoolData.DataType.TOURNAMENT)).OrderBy(p => p));
		// The bat reward is the first key in the unlock table's key order.
		int points = GameSaveData.GetHavePoint(), bat = GameDataParams.BAT_REWORD_UNLOCK_DESC.Keys.First();
		Run("call Scene_Tournament.ClickDebugVictoryBtn", "seconds 3");
		// The national title pays 1500 points and one bat in colour 0, and ends the player's
		// participation.
		Assert.Equal(points + 1500, GameSaveData.GetHavePoint());
		Assert.Equal(1, GameSaveData.GetBatHaveNum(bat, GameSaveData.BAT_COLOR_TYPE.COLOR_0));
		Assert.False(GameSaveData.IsTournamentPt());
	}

	[Fact]
	public void AMissedDayIsAForfeitAndANewCycleOpensThreeDaysOn()
	{
		ToTournament();
		int pt = GameSaveData.GetTournamentPtNo(), match = pt >> 1;
		// The player entered but did not play on day one; visiting a day later counts as a
		// forfeit.
		VisitAfter(1);
		Assert.True(GameSaveData.IsTournamentLose());
		// Example: an even pt is side 0, so the recorded winner is side 1.
		Assert.Equal(pt % 2 == 0 ? 1 : 0, GameSaveData.GetTournamentBattleResult(0, match, Type.PREFECTURAL_COMPE));   // the other side won
		// A forfeited side shows "-" in place of a score.
		Assert.Equal("-", Text("line0_" + match + "/pointText" + (pt % 2)));

		Run("seconds 14", "tap " + SCENE + "loseProduction/back", "seconds 2", "tap " + SCENE + "loseProduction/back", "seconds 2", "tap " + SCENE + "loseProduction/back", "seconds 1");
		// One day into the cycle, the wait until the next one is 2 days.
		Assert.StartsWith("次の大会は2日後に", Dialog());
		Run("call DMButton.ClickButton", "seconds 0.5");
		// Three days after the first opening a new cycle starts: participation resets, opponents
		// are not yet loaded and the match result reads -1 (not played).
		VisitAfter(2, 6);
		Assert.True(GameSaveData.IsTournamentPt());
		Assert.False(GameSaveData.IsTournamentLose());
		Assert.False(GameSaveData.IsLoadTournamentOpponent(Type.PREFECTURAL_COMPE));
		Assert.Equal(-1, GameSaveData.GetTournamentBattleResult(0, match, Type.PREFECTURAL_COMPE));
		Run("tap " + SCENE + "openProduction/fade", "seconds 2");
		// A new cycle makes the player choose a team again.
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT_SELECT, Now);                                // the team is chosen again
	}

	[Fact]
	public void SkippingTheRegionalDayForfeitsIt()
	{
		ToTournament();
		// Winning the prefectural leads to the regional next day; visiting two days later misses
		// that day.
		Run("call Scene_Tournament.ClickDebugVictoryBtn", "seconds 2");
		VisitAfter(2);
		Assert.Equal(Type.REGIONAL_COMPE, GameSaveData.GetNowTournamentType());
		Assert.True(GameSaveData.IsTournamentLose());
		Assert.Equal("お知らせ", Text("startBtnText"));
	}

	[Fact]
	public void ResultsAreKeptInBracketOrderAndADrawIsReplayed()
	{
		ToTournament();
		int pt = GameSaveData.GetTournamentPtNo(), match = pt >> 1, side = pt & 1;
		string[] drawn = Enumerable.Range(0, 8).Select(School).ToArray();
		// Stores a 3-3 tie for the player's current match, written through Type.MAX and read back
		// below under the current type.
		GameSaveData.SetTournamentBattleResult(3, 3, -1, -1, Type.MAX, true, true);
		Run("call Scene_Tournament.ClickReturnBtn", "seconds 1.5", "call Scene_EventSelect.ClickEventBtn 1", "seconds 3");
		Assert.Equal(drawn, Enumerable.Range(0, 8).Select(School));                                   // the same day: no new draw
		Assert.Equal(pt, GameSaveData.GetTournamentPtNo());
		// A result of 2 marks a draw, and the start button then offers a replay.
		Assert.Equal(2, GameSaveData.GetTournamentBattleResult(0, match, Type.PREFECTURAL_COMPE));
		Assert.Equal("再試合", Text("startBtnText"));

		// The first score is the player's, whichever bracket side the player is on.
		GameSaveData.SetTournamentBattleResult(5, 2, -1, -1, Type.MAX, true, true);                   // the player's 5 on the player's side
		// The score is stored by bracket side: the player's 5 under side and the 2 under 1 - side.
		Assert.Equal(5, GameSaveData.GetTournamentResultPoint(side, 0, match, Type.MAX));
		Assert.Equal(2, GameSaveData.GetTournamentResultPoint(1 - side, 0, match, Type.MAX));
		Assert.Equal(side, GameSaveData.GetTournamentBattleResult(0, match, Type.MAX));
		// The bracket has three rounds, so round index 3 gives -1.
		Assert.Equal(-1, GameSaveData.GetTournamentBattleResult(3, 0, Type.MAX));                       // no fourth round
		GameSaveData.SetTournamentPtNo(8, Type.MAX, true);                                              // out before the draw
		// Slot 8 is outside the eight slots and its match index is -1; reading that match gives
		// -1.
		Assert.Equal(-1, GameSaveData.GetTournamentBattleResult(0, -1, Type.MAX));
	}

	[Fact]
	public void PlatesRewardHelpAndBackKey()
	{
		ToTournament();
		// Tapping a plate opens the details of the school in that slot.
		Run("tap " + SCENE + "schoolData3/button", "seconds 0.5");
		Assert.Equal(School(3), Text("schoolDetailsDialog/schoolName"));
		Run("call SchoolDetailsDialog.ClickCloseBtn", "seconds 0.5", "call Scene_Tournament.ClickRewardBtn", "seconds 0.5");
		Assert.Equal("500P", Text("tournamentRewardDialog/pointText"));
		Assert.True(GameObject.Find(SCENE + "tournamentRewardDialog/light") != null);
		Run("key Escape", "seconds 0.5");
		// Escape closes the reward dialog, so its light object no longer exists.
		Assert.Null(GameObject.Find(SCENE + "tournamentRewardDialog/light"));
		// The first Escape closes the help and the second leaves the tournament for the event
		// select.
		Run("call Scene_Tournament.ClickHelpBtn", "seconds 0.5", "key Escape", "seconds 0.5", "key Escape", "seconds 1.5");
		Assert.Equal(SceneManager.SceneType.EVENT_SELECT, Now);
	}
}

/// <summary>The tournament offline: the server can't be reached.</summary>
public class TournamentOfflineTests : GameTest
{
	public TournamentOfflineTests() : base(true) { }

	[Fact]
	public void WithoutTheServerTheTournamentOffersRetryOrTitle()
	{
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		Player.Boot();
		// Unlike the online path there are no login dialogs to close before reaching the title's
		// event button.
		Run("seconds 5", "call Scene_Help.ClickCloseBtn", "call Scene_Title.ClickEventBtn", "seconds 1.5", "call Scene_EventSelect.ClickEventBtn 1", "seconds 3");
		Assert.StartsWith("通信に失敗しました", GameObject.Find("DM/mDialogText").GetComponent<TextMesh>().text);
		// Button 1 retries; the connection fails again and the dialog then offers the title on
		// button 0.
		Run("call DMButton@DMButton_1.ClickButton", "seconds 1");                      // retry: fails again
		Assert.Equal("タイトル", GameObject.Find("DM/DMButton_0/mText").GetComponent<TextMesh>().text);
		// A failed connection records no participation.
		Assert.False(GameSaveData.IsTournamentPt());
		Run("call DMButton@DMButton_0.ClickButton", "seconds 2");
		Assert.Equal(SceneManager.SceneType.TITLE, SceneManager.Instance.GetNowScene());
	}
}
