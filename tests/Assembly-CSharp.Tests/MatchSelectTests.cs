/*
 * Walks from the title through the inning, school and area selects with the player's script lines,
 * and checks which scene each step or back key reaches. It also checks which stage prefab gets
 * loaded and how many innings a match lasts. Each test starts from ToInningSelect, which boots,
 * clears the login bonus and the title help, and then presses the one-player or two-player button.
 */
using Xunit;

/// <summary>The inning select and the area select, the way from the title to a match.</summary>
public class MatchSelectTests : GameTest
{
	static SceneManager.SceneType Now() { return SceneManager.Instance.GetNowScene(); }

	/// <summary>Boots, takes the login bonus, closes the title's first help and presses one or two players.</summary>
	void ToInningSelect(string mode)
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn",
			"call Scene_Title.Click" + mode + "Btn", "seconds 1.2");
	}

	[Fact]
	public void SingleFiveInningsOnTheChosenStageEndAfterTheFifth()
	{
		ToInningSelect("Single");
		// Five innings on area 3 with school 0. AddScore 0 runs once the match is under way.
		string log = Run("tap inningBtn1", "seconds 1.2", "tap selectBtn0", "seconds 1.2", "tap areaBtn3", "seconds 1.2",
			"call SimpleDialogBase@batSelectHelpDialog.ClickCloseBtn", "seconds 0.5", "call Scene_BatSelect.ClickDecisionBtn", "seconds 7",
			"call NativeAdManager@NativeAd0.ClickStart", "seconds 3", "call Scene_Help.ClickCloseBtn", "seconds 4.1", "call ScoreManager.AddScore 0");
		// The \r is stripped so the scene sequence matches whatever line endings the log uses.
		Assert.Contains("[Scene] SCHOOL_EDIT_SELECT\n[Scene] AREA_SELECT\n[Scene] BAT_SELECT\n[Scene] MAIN_GAME\n", log.Replace("\r", ""));
		Assert.NotNull(StageManager.Instance.transform.Find("stage_03(Clone)"));
		// Each change ends a half inning, so nine of them lead from the top of the 1st to the
		// bottom of the 5th, and the tenth ends the match.
		for (int i = 0; i < 9; i++) Run("call MainGameManager.DebugChangeTurn", "seconds 7.3");
		Assert.Equal(5, MainGameManager.Instance.GetInningNum());
		Assert.Equal(MainGameManager.InningType.BOTTOM, MainGameManager.Instance.GetNowInningType());
		Run("call MainGameManager.DebugChangeTurn", "seconds 2.2");
		Assert.Equal(MainGameManager.GameState.RESULT, MainGameManager.Instance.GetGameState());
	}

	[Fact]
	public void BackKeyLeavesTheInningSelectForTheTitleAndTheAreaSelectForTheSchoolSelect()
	{
		ToInningSelect("Single");
		Run("key Escape", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.TITLE, Now());
		// From the area select, the back key goes back one step, to the school select.
		Run("call Scene_Title.ClickSingleBtn", "seconds 1.2", "tap inningBtn0", "seconds 1.2", "tap selectBtn0", "seconds 1.2", "key Escape", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT_SELECT, Now());
	}

	[Fact]
	public void TwoPlayersChooseTheStageAgainFromTheBatSelectAndPlayOnIt()
	{
		ToInningSelect("Multi");
		// Two players each pick a school and confirm it: school 0, then school 1.
		Run("tap inningBtn2", "seconds 1.2", "tap selectBtn0", "call Scene_SchoolEditSelect.ClickDecisionBtn", "tap selectBtn1",
			"call Scene_SchoolEditSelect.ClickDecisionBtn", "call Scene_SchoolEditSelect.ClickAreaSelectBtn", "seconds 1.2", "tap areaBtn2", "seconds 1.2",
			"call SimpleDialogBase@batSelectHelpDialog.ClickCloseBtn", "seconds 0.5");
		// Each pass picks bat 0 for the next player and confirms it.
		for (int p = 0; p < 2; p++) Run("call tk2dButtonController@frame#0.ButtonClick", "call Scene_BatSelect.ClickDecisionBtn");
		// The area select opened from the bat select returns to the bat select on the back key.
		Run("call Scene_BatSelect.ClickAreaSelectBtn", "seconds 1.2", "key Escape", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.BAT_SELECT, Now());
		Run("call Scene_BatSelect.ClickAreaSelectBtn", "seconds 1.2", "tap areaBtn5", "seconds 3");
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, Now());
		Assert.NotNull(StageManager.Instance.transform.Find("stage_05(Clone)"));
		// The third inning button sets a nine-inning match.
		Assert.Equal(9, GameSaveData.GetSelectInningNum());
	}
}
