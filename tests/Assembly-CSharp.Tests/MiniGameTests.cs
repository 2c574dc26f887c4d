using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using State = MiniGameManager.GameState;

/// <summary>The mini game, from the title's button; ball, bat, pocket and desk contacts come from the script.</summary>
public class MiniGameTests : GameTest
{
	private static MiniGameManager Game { get { return MiniGameManager.Instance; } }
	private static MiniGameBallManager Balls { get { return MiniGameBallManager.Instance; } }
	private static string Text(string name) { return GameObject.Find(name).GetComponent<TMPro.TextMeshPro>().text; }

	/// <summary>Boots, takes the login bonus and the first help, and enters the mini game from the title.</summary>
	private void ToMiniGame()
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn",
			"call Scene_Title.ClickPleasureBtn", "seconds 1.5");
	}

	/// <summary>Start: the ball lies on the desk; the camera moves for 2 s, then the pitch comes 1 s later.</summary>
	private void StartAndPitch()
	{
		Run("call MiniGameManager.ClickStartButton", "collide Ball Desk", "seconds 3.2");
	}

	/// <summary>A tap swings the bat, the ball meets it, the bat stops; the ball rolls into the pocket (or nowhere) and slows to rest.</summary>
	private void HitInto(string pocket)
	{
		Run("tap Camera", "collide Ball Bat", "trigger StopBat Bat");
		if (pocket != null) Run("trigger Ball " + pocket);
		// Bounded at 30 * 60 frames so that a ball never leaving HIT_CHECK cannot hang the test.
		// The loop stops on the first frame the state changes.
		for (int i = 0; i < 30 * 60 && Balls.GetBallState() == MiniGameBallManager.BallState.HIT_CHECK; i++) Run("frames 1");
	}

	[Fact]
	public void PitchSwingAndPocketHitAddPointsAndStampTheTimeTheTitleReads()
	{
		ToMiniGame();
		Assert.Equal(SceneManager.SceneType.MINI_GAME, SceneManager.Instance.GetNowScene());
		Assert.Equal(State.START_DIALOG, Game.GetGameState());
		int before = GameSaveData.GetHavePoint();

		StartAndPitch();
		Assert.Equal(MiniGameBallManager.BallState.THROWING, Balls.GetBallState());
		Assert.True(Balls.GetBall().GetRigidbody().velocity.z < 0f);     // towards the batter
		// The start time is stored as DateTime.ToBinary text. Being under a minute old means it
		// was stamped by this start.
		Assert.InRange((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME)))).TotalSeconds, 0, 60);

		// a swing that misses: the ball reaches the floor behind the batter and is pitched again
		Run("tap Camera");
		Assert.Equal(MiniGameBatManager.BatState.SWING, MiniGameBatManager.Instance.GetBatState());
		Run("trigger Ball NoHit", "trigger StopBat Bat");
		Assert.Equal(MiniGameBallManager.BallState.HIT_END, Balls.GetBallState());
		Run("seconds 2.2");
		Assert.Equal(MiniGameBallManager.BallState.THROWING, Balls.GetBallState());

		HitInto("MiniGamePocket_0");
		Assert.Equal(State.CAMERA_DIRECTION, Game.GetGameState());
		Run("seconds 2.1");
		Assert.Equal(State.RESULT, Game.GetGameState());
		// Pocket 0 is worth 20 points.
		Assert.Equal(before + 20, GameSaveData.GetHavePoint());
		Assert.Equal("20P", Text("scoreText"));
		Assert.Equal((before + 20) + "P", Text("pointText"));
		Assert.True(GameObject.Find("resultObj").activeInHierarchy);

		Run("call MiniGameResultManager.ClickTitleButton", "seconds 1.5");
		Assert.Equal(SceneManager.SceneType.TITLE, SceneManager.Instance.GetNowScene());
		Assert.Null(GameObject.Find("miniGameIcon"));             // not ready for 5 hours
		Run("call Scene_Title.ClickPleasureBtn", "seconds 1.5");
		Assert.NotNull(GameObject.Find("timeCheckDialog"));
		// Only the prefix is compared. Five hours less the few seconds played reads 04:59:ss, and
		// the seconds vary.
		Assert.StartsWith("遊べるまであと04:59:", Text("timeText"));
	}

	/// <summary>
	/// The roulette slows for 2.25 s, then rolls 0..99 where to stop: weights 37/27/17/10 for 0 (one more pitch), 20P, 50P
	/// and 100P; the 9 left over fall to 0. The test makes that roll come out as given.
	/// </summary>
	[Theory]
	[InlineData(37, 1, 20)]
	[InlineData(91, 0, 0)]
	public void BallRestingOutsideThePocketsSpinsTheRoulette(int roll, int stop, int points)
	{
		ToMiniGame();
		int before = GameSaveData.GetHavePoint();
		StartAndPitch();
		HitInto(null);
		Assert.Equal(State.ROULETTE, Game.GetGameState());
		Assert.True(GameObject.Find("rouletteObj").activeInHierarchy);
		MiniGameRouletteManager roulette = MiniGameRouletteManager.Instance;
		while (!(bool)SceneData.Get(roulette, "isRouletteStop")) Run("frames 1");
		Assert.True((bool)SceneData.Get(roulette, "isRoulette"));          // still turning
		// Searches for the first seed whose first Range(0, 100) gives the wanted roll. It then
		// seeds again, because the probe used up that draw, so the roulette's own draw repeats it.
		// With the weights, 0..36 → 0, 37..63 → 20P, 64..80 → 50P, 81..90 → 100P and 91..99 → 0.
		// So roll 37 stops on slot 1 (20P) and roll 91 stops on slot 0.
		for (int s = 0; ; s++)
		{
			UnityEngine.Random.InitState(s);
			if (UnityEngine.Random.Range(0, 100) != roll) continue;
			UnityEngine.Random.InitState(s);
			break;
		}
		roulette.StartRouletteStop();
		Run("seconds 4");
		Assert.Equal(stop, roulette.GetStopRouletteNo());
		Assert.Equal(before + points, GameSaveData.GetHavePoint());
		if (points == 0)
		{
			Assert.Equal(State.BALL_PITCH, Game.GetGameState());        // pitched again
			Assert.Equal(MiniGameBallManager.BallState.THROWING, Balls.GetBallState());
		}
		else
		{
			Assert.Equal(State.RESULT, Game.GetGameState());
			Assert.Equal(points + "P", Text("scoreText"));
			Assert.True(GameObject.Find("resultObj").activeInHierarchy);
		}
	}
}
