using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The baseball match (Scene_MainGame): one player against the CPU; the user bats first (top), the CPU pitches.</summary>
public class MatchTests : GameTest
{
	// the CPU throws 2-3 s after the pitch state begins; the script raises the zones the ball flies through
	private const string WAIT_PITCH = "seconds 3.2";
	/// <summary>
	/// STRIKE sends the ball through the strike zone before it leaves unhit; BALL sends it out
	/// without passing the zone.
	/// </summary>
	private static readonly string[] STRIKE = { WAIT_PITCH, "trigger Ball Strike", "trigger Ball NoHit", "seconds 2.2" };
	private static readonly string[] BALL = { WAIT_PITCH, "trigger Ball NoHit", "seconds 2.2" };
	// a debug change (three outs) and the interim report until the next pitch state
	private static readonly string[] CHANGE = { "call MainGameManager.DebugChangeTurn", "seconds 7.3" };

	/// <summary>From the start through the title (login bonus, help, "single player") to the match (3 innings), past the
	/// first-time help, to the first pitch. Past the inning select, its choice and a way straight to the match are called.</summary>
	private void ToMatch(bool closeHelp = true, string mode = "Single")
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn",
			"call Scene_Title.Click" + mode + "Btn", "seconds 1.2", "call GameSaveData.SetSelectInningIndex 0",
			"call SceneManager.NextScene MAIN_GAME", "seconds 3");
		if (!closeHelp) return;
		Assert.True(Scene_Help.Instance.IsOpen());
		// 4.1 s covers the help closing, the play-ball text and the start of the CPU's pitch
		// state.
		Run("call Scene_Help.ClickCloseBtn", "seconds 4.1");
		Assert.Equal(MainGameManager.GameState.BALL_PITCH, MainGameManager.Instance.GetGameState());
	}

	/// <summary>The user swings at the CPU's pitch, hits it and the ball lands in that zone.</summary>
	private static string[] Hit(string zone)
	{
		// The swing, the bat meeting the ball, the zone that decides the result, then the landing.
		return new[] { WAIT_PITCH, "tap StageCamera", "collide Batter Ball", "trigger Ball " + zone, "collide Ball PocketFloor" };
	}

	private void RunAll(params string[][] parts) { foreach (string[] p in parts) Run(p); }

	/// <summary>The object at that path under a manager of the match (active or not).</summary>
	private static GameObject Obj(Component root, string path) { return root.transform.Find(path)?.gameObject; }

	private static string TextOf(Component root, string path) { return Obj(root, path).GetComponent<TMPro.TextMeshPro>().text; }

	/// <summary>The big centre text.</summary>
	private static string Text() { return TextOf(MainTextUI.Instance, "TextEffect/Text"); }

	[Fact]
	public void MatchStartsAfterTheHelpWithPlayBallTheOpponentTheStageAndTheFirstBat()
	{
		ToMatch(false);
		Assert.Equal(MainGameManager.GameState.FIRST_HELP, MainGameManager.Instance.GetGameState());
		Run("call Scene_Help.ClickCloseBtn", "seconds 2");
		Assert.Equal("プレイボール", Text());
		// The pref is set once the help is closed.
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_FIRST_HELP"));
		Assert.NotNull(Obj(StageManager.Instance, "stage_00(Clone)").GetComponent<StageData>());
		// The bat model is named by two digits, e.g. bat 5 gives bat_05(Clone).
		Assert.NotNull(Obj(BatManager.Instance, "Batter/bat_" + SchoolData.GetCommonCharacterBatNo(0, 0).ToString("00") + "(Clone)"));
		Assert.Equal(SchoolData.GetCommonSchoolName(1, true), TextOf(InterimReportManager.Instance.GetScoreObj(), "SchoolName1"));
		Assert.NotEqual(SchoolData.GetCommonUniformNo(0), GameSaveData.GetSelectUniformNo(1));
	}

	[Fact]
	public void CpuPitchIsCalledAStrikeThroughTheZoneAndABallOutsideIt()
	{
		ToMatch();
		Run(STRIKE);
		Assert.Equal(1, BallCountManager.Instance.GetStrikeCount());
		Assert.Equal("ストライク", Text());
		Run(BALL);
		Assert.Equal(1, BallCountManager.Instance.GetBallCount());
		Assert.Equal("ボール", Text());
		// The first ball lights BallIcon0.
		Assert.True(Obj(BallCountManager.Instance, "Board/BallIcon0").activeSelf);
	}

	[Fact]
	public void UserPitchFliesAtTheSpeedOfTheDragAndBreaksByItsType()
	{
		ToMatch();
		Run(CHANGE);
		Run("seconds 0.5", "drag Pitch_SLIDER 0 -100");
		// a 100 px drag: (0.5 * 20 + 75) * (straight 3 * 0.05 + 0.75) * slider 0.8 = 61.2 -> 61.2^2 * 0.0005 toward the batter
		Assert.Equal(BallManager.BallState.THROWING, BallManager.Instance.GetBallState());
		Assert.Equal("球速 : 1.87", TextOf(BallManager.Instance, "debugBallSpeedText"));
		Assert.True(BallManager.Instance.GetBall().GetRigidbody().velocity.z < -1.8f);
		// the slider's icon is left of the straight's: it breaks toward -x
		Run("frames 20");
		Assert.True(BallManager.Instance.GetBall().GetRigidbody().velocity.x < -0.001f);
		Run("trigger Ball NoHit", "seconds 0.5");
		Assert.Equal(1, BallCountManager.Instance.GetBallCount());
	}

	[Fact]
	public void ThreeStrikesMakeAnOutAndBringTheNextBatter()
	{
		ToMatch();
		Run(STRIKE);
		// a swing and a miss: the swung bat reaches the stop trigger and is reset
		Run(WAIT_PITCH, "tap StageCamera");
		Assert.Equal(BatManager.BatState.SWING, BatManager.Instance.GetBatState());
		Run("trigger StopBat Bat");
		Assert.Equal(BatManager.BatState.SWING_END, BatManager.Instance.GetBatState());
		Run("trigger Ball NoHit", "seconds 2.2");
		// The third strike is called without a swing.
		Run(WAIT_PITCH, "trigger Ball Strike", "trigger Ball NoHit");
		Assert.Equal(3, BallCountManager.Instance.GetStrikeCount());
		Run("seconds 2.2");
		Assert.Equal(1, BallCountManager.Instance.GetOutCount());
		Assert.Equal("バッターアウト", Text());
		// Two seconds later the count is reset and the second batter (order 2) is up.
		Run("seconds 2");
		Assert.Equal(0, BallCountManager.Instance.GetStrikeCount());
		Assert.Equal(2, MainGameManager.Instance.GetBattingOrder());
	}

	[Fact]
	public void SingleMovesTheBatterToFirst()
	{
		ToMatch();
		Run(Hit("1BaseHit"));
		Assert.Equal("ヒット", Text());
		Run("seconds 2.2");
		Assert.True(RunnerManager.Instance.IsOnBaseRunner(1));
		Assert.Equal(1, RunnerManager.Instance.GetRunnerNum());
		Assert.True(Obj(RunnerDisplay.Instance, "Base/RunnerIcon1").activeSelf);
		// Batting order counts from 1, so after one batter the second is up.
		Assert.Equal(2, MainGameManager.Instance.GetBattingOrder());
	}

	[Fact]
	public void HomeRunScoresTheBatter()
	{
		ToMatch();
		// After 0.5 s the text is shown but the run is not yet on the board.
		RunAll(Hit("HomeRun"), new[] { "seconds 0.5" });
		Assert.Equal("ホームラン", Text());
		Assert.Equal(0, ScoreManager.Instance.GetTotalScore(0));
		// The run counts once the home-run scene ends.
		Run("seconds 4.5");
		Assert.Equal(1, ScoreManager.Instance.GetTotalScore(0));
		Assert.Equal("1", TextOf(ScoreManager.Instance, "topScoreText"));
	}

	[Fact]
	public void ThreeOutsChangeSidesClearTheBasesAndSwapTheDefence()
	{
		ToMatch();
		// A single and then three outs; the runner on first must be cleared at the change.
		RunAll(Hit("1BaseHit"), new[] { "seconds 2.2" }, Hit("Out"), new[] { "seconds 2.2" }, Hit("Out"), new[] { "seconds 2.2" }, Hit("Out"));
		Assert.Equal(3, BallCountManager.Instance.GetOutCount());
		Run("seconds 2.2");
		Assert.Equal("チェンジ", Text());
		Assert.Equal(MainGameManager.InningType.BOTTOM, MainGameManager.Instance.GetNowInningType());
		// The user now defends and pitches.
		Assert.Equal(MainGameManager.TurnType.DEFENSE, MainGameManager.Instance.GetPlayerTurn(0));
		Run("seconds 5.2");
		Assert.Equal(MainGameManager.GameState.BALL_PITCH, MainGameManager.Instance.GetGameState());
		Assert.Equal(0, RunnerManager.Instance.GetRunnerNum());
		// The catcher wears the user's uniform while the user defends.
		Assert.Equal(UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0)), Obj(CatcherManager.Instance, "Catcher").GetComponent<Renderer>().sharedMaterial);
		Assert.True(Obj(PitcherUI.Instance, "PitcherArrow").activeSelf);
		// The batter holds the CPU school's first player's bat.
		Assert.NotNull(Obj(BatManager.Instance, "Batter/bat_" + SchoolData.GetCommonCharacterBatNo(1, 0).ToString("00") + "(Clone)"));
	}

	[Fact]
	public void LastInningEndsInTheResultWithTheWinPointsSavedAndRetryStartsAgain()
	{
		ToMatch();
		int points = GameSaveData.GetHavePoint();
		// One run gives the user the lead, so the match ends in a win.
		Run("call ScoreManager.AddScore 0");
		// Five changes end innings 1 and 2 and the top of the 3rd, leaving the last bottom.
		for (int i = 0; i < 5; i++) Run(CHANGE);
		Assert.Equal(MainGameManager.InningType.BOTTOM, MainGameManager.Instance.GetNowInningType());
		Run("call MainGameManager.DebugChangeTurn", "seconds 2.2");
		Assert.Equal(MainGameManager.GameState.RESULT, MainGameManager.Instance.GetGameState());
		Assert.Equal("ゲームセット", Text());
		Run("seconds 2.6");
		Assert.True(Obj(ResultManager.Instance, "Result").activeSelf);
		Assert.NotNull(Obj(ResultManager.Instance, "Result/ResultEffectAnchor/TextWinEffect(Clone)"));
		// A win adds 30 points, saved before the dialog tells of them.
		Assert.Equal(points + 30, GameSaveData.GetHavePoint());
		Run("seconds 2.1");
		Assert.Contains("30Pを", Obj(DM.Instance, "mDialogText").GetComponent<TextMesh>().text);
		// Retry restarts the match at START with the score cleared.
		Run("call DMButton.ClickButton", "call ResultManager.ClickRetryButton", "seconds 3");
		Assert.Equal(MainGameManager.GameState.START, MainGameManager.Instance.GetGameState());
		Assert.Equal(0, ScoreManager.Instance.GetTotalScore(0));
	}

	[Fact]
	public void PauseStopsTheMatchAndShowsTheScoreBoardUntilReturn()
	{
		ToMatch();
		Run("call Scene_MainGame.ClickPauseButton", "seconds 3.5");
		// timeScale 0 freezes the match, so the CPU's pitch never leaves standby.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(BallManager.BallState.STANDBY, BallManager.Instance.GetBallState());
		// The interim score board is moved under the pause screen.
		Assert.Same(PauseManager.Instance.transform.Find("scoreAnchor"), InterimReportManager.Instance.GetScoreObj().transform.parent);
		Run("call PauseManager.ClickReturnButton", WAIT_PITCH);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(BallManager.BallState.THROWING, BallManager.Instance.GetBallState());
	}

	[Fact]
	public void TenRunLeadAfterTheSecondInningIsACalledGame()
	{
		ToMatch();
		for (int i = 0; i < 10; i++) Run("call ScoreManager.AddScore 0");
		Run(CHANGE);
		Run(CHANGE);  // a 3-inning game is called after its 2nd inning, not its 1st
		Assert.False(MainGameManager.Instance.IsCalledGame());
		// Changes three and four end the 2nd inning, and the 10-run lead then calls the game.
		Run(CHANGE);
		Run("call MainGameManager.DebugChangeTurn", "seconds 4.8");
		Assert.Equal(MainGameManager.GameState.RESULT, MainGameManager.Instance.GetGameState());
		Assert.True(MainGameManager.Instance.IsCalledGame());
		Assert.True(Obj(ResultManager.Instance, "Result/Score/CalledGameIcon").activeSelf);
		// The unplayed top of the 3rd shows a slash on the board.
		Assert.Equal("／", TextOf(InterimReportManager.Instance.GetScoreObj(), "TopScore2"));
	}

	[Fact]
	public void CpuHomeRunInTheLastBottomIsAWalkOff()
	{
		ToMatch();
		int points = GameSaveData.GetHavePoint();
		// Five changes bring the last bottom, where the CPU bats.
		for (int i = 0; i < 5; i++) Run(CHANGE);
		// the user pitches; the ball enters the CPU batter's zone, it swings and hits a home run
		Run("seconds 0.5", "drag Pitch_STRAIGHT 0 -100", "trigger BatManager Ball", "collide Batter Ball", "trigger Ball HomeRun", "collide Ball PocketFloor", "seconds 0.5");
		// A CPU lead in the last bottom ends the game at once, with 0 outs.
		Assert.True(ScoreManager.Instance.IsWalkOffGame(1));
		Assert.Equal(5, HomerunTeammateChara.Instance.GetCharaNum());
		Run("seconds 12");
		Assert.Equal(MainGameManager.GameState.RESULT, MainGameManager.Instance.GetGameState());
		Assert.Equal(0, BallCountManager.Instance.GetOutCount());
		Assert.NotNull(Obj(ResultManager.Instance, "Result/ResultEffectAnchor/TextLoseEffect(Clone)"));
		// A loss adds no points.
		Assert.Equal(points, GameSaveData.GetHavePoint());
	}

	[Fact]
	public void RouletteWithARunnerAddsTheDoublePlayAndFavoursTheUserInTheFirstMatches()
	{
		ToMatch();
		// The counter already includes this match, so it is the first one.
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_MATCH_CNT"));
		RunAll(Hit("1BaseHit"), new[] { "seconds 2.2" });
		// a ball deflected by a fielder into foul ground goes to the roulette
		Run(WAIT_PITCH, "tap StageCamera", "collide Batter Ball", "collide Ball Fielder", "trigger Ball Foul");
		Assert.Equal(MainGameManager.GameState.ROULETTE, MainGameManager.Instance.GetGameState());
		Assert.True(Obj(HitCheckRouletteManager.Instance, "Roulette/RouletteDoublePlay").activeSelf);
		// {30,5,50,15} with +25 single / -25 out for the first three matches
		Assert.Equal(new[] { 55, 5, 25, 15 }, (int[])SceneData.Get(HitCheckRouletteManager.Instance, "stopRouletteStopPerTableTemp"));
		Run("seconds 5");
		int no = HitCheckRouletteManager.Instance.GetStopRouletteNo();
		// Roulette slots: 0 single, 1 double, 2 out, 3 double play.
		Assert.Equal(new[] { "ヒット", "ツーベース", "アウト", "ダブルプレー" }[no], Text());
		// An out adds one out, and a double play adds two.
		Assert.Equal(no == 2 ? 1 : no == 3 ? 2 : 0, BallCountManager.Instance.GetOutCount());
	}

	[Fact]
	public void TwoPlayersPitchAndSwingEachInTheirOwnHalfOfTheScreen()
	{
		ToMatch(false, "Multi");   // no help before a two-player match
		// player 2 (top half) pitches up the screen; player 1 (bottom half) swings and misses: a strike
		Run("seconds 4.1", "drag Pitch_STRAIGHT 0 100", "touch 320 200");
		Assert.Equal(BallManager.BallState.THROWING, BallManager.Instance.GetBallState());
		Assert.Equal(BatManager.BatState.SWING, BatManager.Instance.GetBatState());
		Run("trigger StopBat Bat", "trigger Ball Strike", "trigger Ball NoHit", "seconds 2.2");
		Assert.Equal(1, BallCountManager.Instance.GetStrikeCount());
		// the other way round: player 1 pitches, player 2 swings and hits a home run
		RunAll(CHANGE, new[] { "seconds 0.5", "drag Pitch_STRAIGHT 0 -100", "touch 320 900" });
		Assert.Equal(BallManager.BallState.THROWING, BallManager.Instance.GetBallState());
		Assert.Equal(BatManager.BatState.SWING, BatManager.Instance.GetBatState());
		Run("collide Batter Ball", "trigger Ball HomeRun", "collide Ball PocketFloor", "seconds 5");
		Assert.Equal(1, ScoreManager.Instance.GetTotalScore(1));
		Assert.Equal("1", TextOf(ScoreManager.Instance, "botScoreText"));
	}

	[Fact]
	public void CpuPitchesOnlyTheTypesItsPitcherHas()
	{
		ToMatch();
		CpuArtificialIntelligence cpu = CpuArtificialIntelligence.Instance;
		// The first pitch's setup must finish before the parameters are changed.
		while (!cpu.CpuPitchAction()) { }   // the pitch it is about to throw
		System.Func<int[], GameDataParams.PitchType[]> pitches = param =>
		{
			SchoolData.SetPitchTypeParams(0, param, SchoolData.DataType.ENEMY, false);
			// Clearing isPitchActionInit makes the next CpuPitchAction choose a pitch with the new
			// parameters.
			SceneData.Set(cpu, "isPitchActionInit", false);
			// 100 pitches per set are enough for a mixed set to show both types.
			return Enumerable.Range(0, 100).Select(i => { while (!cpu.CpuPitchAction()) { } return cpu.GetPitchingData().pitchType; }).ToArray();
		};
		// only a straight: never a breaking ball
		Assert.All(pitches(new[] { 0, 0, 3, 0, 0 }), t => Assert.Equal(GameDataParams.PitchType.STRAIGHT, t));
		// a curve besides: sometimes the curve (by the breaking-ball rate), never a type it lacks
		GameDataParams.PitchType[] mixed = pitches(new[] { 4, 0, 3, 0, 0 });
		Assert.Contains(GameDataParams.PitchType.CURVE, mixed);
		Assert.Contains(GameDataParams.PitchType.STRAIGHT, mixed);
		Assert.All(mixed, t => Assert.True(t == GameDataParams.PitchType.CURVE || t == GameDataParams.PitchType.STRAIGHT));
	}
}
