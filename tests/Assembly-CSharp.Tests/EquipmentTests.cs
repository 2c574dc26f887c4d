using UnityEngine;
using Xunit;

/// <summary>Bat select and uniform select: the jobs from the player's start, then the unlock and in-use rules.</summary>
public class EquipmentTests : GameTest
{
	/// <summary>
	/// These dialog texts are compared verbatim, and their line breaks are part of the text.
	/// </summary>
	const string LOCKED_BAT = "解放されていないバットのため\n選択できません";
	const string BAT_IN_USE = "他の選手がすべて使用してい\nるため使用できません";
	const string UNIFORM_IN_USE = "他のチームがすべて使用してい\nるため使用できません";

	/// <summary>Boots, takes the login bonus and closes the title's first help (as TitleTests does).</summary>
	void ToTitle()
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
	}

	/// <summary>Title's one-player or two-player button, then straight on to the bat select (a call past the inning, school and
	/// area selects) with its first help closed; setup runs at the inning select. GameSaveData's in-memory state outlives a Player in this
	/// process: the edit flag starts off.</summary>
	void ToBatSelect(bool multi, params string[] setup)
	{
		ToTitle();
		Run("call GameSaveData.SetEditSchoolData false", multi ? "call Scene_Title.ClickMultiBtn" : "call Scene_Title.ClickSingleBtn", "seconds 1.2");
		Run(setup);
		// The bat select's first help is its own dialog, batSelectHelpDialog, not Scene_Help.
		Run("call SceneManager.NextScene BAT_SELECT", "seconds 1.2", "call SimpleDialogBase@batSelectHelpDialog.ClickCloseBtn", "seconds 0.5");
	}

	/// <summary>Title's school edit button, school 0, its first help closed.</summary>
	void ToSchoolEdit(params string[] setup)
	{
		ToTitle();
		Run(setup);
		// selectBtn0 picks school 0 in the school edit select.
		Run("call Scene_Title.ClickSchoolEditBtn", "seconds 1.2", "tap selectBtn0", "seconds 1.2", "call Scene_Help.ClickCloseBtn", "seconds 0.5");
	}

	/// <summary>The no-th bat or uniform button on the screen: its frame's click, wired by BatSelectBtn/UniformSelectBtn.SetData.</summary>
	static string Tap(int no) { return "call tk2dButtonController@frame#" + no + ".ButtonClick"; }

	static SceneManager.SceneType Now() { return SceneManager.Instance.GetNowScene(); }

	/// <summary>
	/// Gives null when no dialog is open, so comparing with a text also fails when the dialog is
	/// missing.
	/// </summary>
	static string Dialog() { return DM.Instance.IsOpen() ? GameObject.Find("mDialogText").GetComponent<TextMesh>().text : null; }

	[Fact]
	public void SingleBatChosenColourCycledAndTakenToTheMatch()
	{
		ToBatSelect(false, "call GameSaveData.AddBatHaveNum 5 1 true COLOR_0", "call GameSaveData.AddBatHaveNum 5 1 true COLOR_2");
		// The first tap selects bat 5 in colour 0, and the second steps to the next owned colour.
		Run(Tap(5), Tap(5));
		// Names count from 1, so bat no. 5 is shown as バット6.
		Assert.Equal("バット6", GameObject.Find("batNameText").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal(5, GameSaveData.GetSelectBatNo(-1));
		Assert.Equal(GameSaveData.BAT_COLOR_TYPE.COLOR_2, GameSaveData.GetSelectBatColor(-1));   // colour 1 is not owned

		// Seven seconds cover the transition to the ad screen, and the native ad's start button
		// leads into the match.
		Run("call Scene_BatSelect.ClickDecisionBtn", "seconds 7", "call NativeAdManager@NativeAd0.ClickStart", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, Now());
		Assert.Equal(5, GameSaveData.GetSelectBatNo(-1));
	}

	[Fact]
	public void LockedBatIsRefusedAndReturnRestoresTheOldBat()
	{
		ToBatSelect(false);
		int before = GameSaveData.GetSelectBatNo(-1);
		// Bat 7 is not unlocked in a fresh save.
		Run(Tap(7), "call Scene_BatSelect.ClickDecisionBtn");
		Assert.Equal(7, GameSaveData.GetSelectBatNo(-1));   // a locked bat is kept as chosen (the code saves every tap) but not taken
		Assert.Equal(LOCKED_BAT, Dialog());
		Assert.Equal(SceneManager.SceneType.BAT_SELECT, Now());

		// Escape closes the refusal dialog first, then the return button leaves the screen.
		Run("key Escape", "call Scene_BatSelect.ClickReturnBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.INNING_SELECT, Now());
		Assert.Equal(before, GameSaveData.GetSelectBatNo(-1));
	}

	[Fact]
	public void SchoolEditUniformChosenAndSaved()
	{
		ToSchoolEdit("call GameSaveData.AddUniformHaveNum 5 1 true");
		// Uniform 5 is made owned before the title and then chosen here.
		Run("call Scene_SchoolEdit.ClickUniformBtn", "seconds 1.2", Tap(5));
		// The school edit's choice is held apart from SchoolData until the school edit itself is
		// confirmed.
		Assert.Equal(5, GameSaveData.GetSchoolEditSelectUniformNo());
		Run("call Scene_UniformSelect.ClickDecisionBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT, Now());

		// Only the school edit's decision writes the uniform into school 0's data.
		Run("call Scene_SchoolEdit.ClickDecisionBtn", "seconds 1.2");
		Assert.Equal(5, SchoolData.GetUniformNo(0, SchoolData.DataType.OWN));
	}

	[Fact]
	public void MultiPlayersChooseBatsAndUniformThenAreaSelect()
	{
		ToBatSelect(true, "call GameSaveData.AddBatHaveNum 3 1 true");
		Run(Tap(3), "call Scene_BatSelect.ClickDecisionBtn");
		// Once player 1 has decided, the sprite asks the second player to choose.
		Assert.Equal("please_choice_bat_1", GameObject.Find("pleaseChoiceBat").GetComponent<tk2dSprite>().CurrentSpriteName);

		// A uniform chosen now goes to player index 1, and player 0 keeps uniform 0.
		Run("call Scene_BatSelect.ClickUniformSelectBtn", "seconds 1.2", Tap(2), "call Scene_UniformSelect.ClickDecisionBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.BAT_SELECT, Now());
		Assert.Equal(2, GameSaveData.GetSelectUniformNo(1));
		Assert.Equal(0, GameSaveData.GetSelectUniformNo(0));

		// Player 2 takes bat 0, and both decisions are kept through the area select.
		Run(Tap(0), "call Scene_BatSelect.ClickDecisionBtn", "call Scene_BatSelect.ClickAreaSelectBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.AREA_SELECT, Now());
		Assert.Equal(3, GameSaveData.GetSelectBatNo(0));
		Assert.Equal(0, GameSaveData.GetSelectBatNo(1));
	}

	[Fact]
	public void MultiAgainstCpuDrawsTheCpuBat()
	{
		ToBatSelect(true, "call GameSaveData.SetIsVsCpu true");   // the title sets two players: the call makes player 2 the CPU
		Run(Tap(0), "call Scene_BatSelect.ClickDecisionBtn");
		int cpuBat = GameSaveData.GetSelectBatNo(1);
		Assert.InRange(cpuBat, 0, GameDataParams.BAT_NUM * 3 / 5 - 1);   // COMMON draws from the first 3/5 of the bats
		Assert.True(GameObject.Find("playerMark1") != null);

		Run("call Scene_BatSelect.ClickDecisionBtn", "call Scene_BatSelect.ClickAreaSelectBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.AREA_SELECT, Now());
		// The CPU's bat is drawn once and kept through the decision and the area select.
		Assert.Equal(cpuBat, GameSaveData.GetSelectBatNo(1));
	}

	[Fact]
	public void InUseRuleRefusesWhatOtherPlayersOrTeamsUseUp()
	{
		ToSchoolEdit("call GameSaveData.AddBatHaveNum 3 1 true");
		// CharacterDataPlate#0 is the school's first player, and his bat select shows its own
		// first help.
		Run("call CharacterDataPlate#0.ClickBatBtn", "seconds 1.2", "call SimpleDialogBase@batSelectHelpDialog.ClickCloseBtn", "seconds 0.5",
			Tap(3), "call Scene_BatSelect.ClickDecisionBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT, Now());

		// the one copy of bat 3 is the first player's now; bat 0 (36 copies, 35 other users) is still free for the second
		Run("call CharacterDataPlate#1.ClickBatBtn", "seconds 1.2", Tap(3), "call Scene_BatSelect.ClickDecisionBtn");
		Assert.Equal(BAT_IN_USE, Dialog());
		// Escape closes the refusal and leaves the same screen open for another tap.
		Run("key Escape", Tap(0), "call Scene_BatSelect.ClickDecisionBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT, Now());

		// uniform 2 is school 2's only copy; school 0's own uniform 0 is free for it
		Run("call Scene_SchoolEdit.ClickUniformBtn", "seconds 1.2", Tap(2), "call Scene_UniformSelect.ClickDecisionBtn");
		Assert.Equal(UNIFORM_IN_USE, Dialog());
		Run("key Escape", Tap(0), "call Scene_UniformSelect.ClickDecisionBtn", "seconds 1.2", "call Scene_SchoolEdit.ClickDecisionBtn", "seconds 1.2");
		// The refused picks leave no trace: the first player has bat 3, the second bat 0, and the
		// school uniform 0.
		Assert.Equal(3, SchoolData.GetCharacterBatNo(0, 0, SchoolData.DataType.OWN));
		Assert.Equal(0, SchoolData.GetCharacterBatNo(0, 1, SchoolData.DataType.OWN));
		Assert.Equal(0, SchoolData.GetUniformNo(0, SchoolData.DataType.OWN));
	}

	[Fact]
	public void LockedBatsTellHowToUnlockThemAndAllUnlockOpensEveryColour()
	{
		ToBatSelect(false, "call GameSaveData.AddBatHaveNum 4 1 true COLOR_1");
		// The button array is read from the scene's private field, and its index equals the bat
		// number.
		BatSelectBtn[] buttons = (BatSelectBtn[])UnityEngine.StandIn.SceneData.Get(Object.FindObjectOfType<Scene_BatSelect>(), "selectBatBtn");
		Assert.True(buttons[0].IsUnlock());
		Assert.False(buttons[4].IsUnlock());   // only another colour of bat 4 is owned
		Assert.True(buttons[4].IsUnlockOtherColor());

		// Two taps on a locked bat: the first selects it, and the second shows how to unlock it.
		Run(Tap(27), Tap(27));
		Assert.Equal(GameDataParams.BAT_UNLOCK_DESC[27], Dialog());
		// DMButton_0 closes the dialog.
		Run("call DMButton@DMButton_0.ClickButton", Tap(29), Tap(29));
		Assert.Equal(GameDataParams.BAT_REWORD_UNLOCK_DESC[29], Dialog());
		// For a bat unlocked by a reward, the dialog's second button leads to the tournament.
		Assert.Equal("大会へ", GameObject.Find("DMButton_1").GetComponent<DMButton>().mText.text);
		// ClickAllBatUnlock unlocks every bat in every colour it has.
		Run("call DMButton@DMButton_0.ClickButton", "call Scene_BatSelect.ClickAllBatUnlock", "seconds 1.2");
		Assert.All(buttons, b => Assert.True(b.IsUnlock()));
		Assert.False(buttons[20].IsUnlockOtherColor());   // bats 20..26 have one colour

		// With the edit flag off, return goes back to the inning select.
		Run(Tap(10), "call Scene_BatSelect.ClickReturnBtn", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.INNING_SELECT, Now());
	}

	[Fact]
	public void LockedUniformTellsHowToUnlockItAndLeavingSchoolEditAsksFirst()
	{
		ToSchoolEdit();
		// Uniform 20 has a condition listed in UNIFORM_UNLOCK_DESC, while uniform 10 comes only
		// from the gacha.
		Run("call Scene_SchoolEdit.ClickUniformBtn", "seconds 1.2", Tap(20), Tap(20));
		Assert.Equal(GameDataParams.UNIFORM_UNLOCK_DESC[20], Dialog());
		Run("call DMButton@DMButton_0.ClickButton", Tap(10), Tap(10));
		Assert.Equal("ガチャで獲得することで\n解放されます", Dialog());
		// DMButton_1 heads for the gacha, but first asks whether to drop the unsaved edit.
		Run("call DMButton@DMButton_1.ClickButton");
		Assert.Equal("編集した内容が\n反映されませんが\nよろしいですか？", Dialog());
		// Confirming leaves the school edit without saving and clears the edit flag.
		Run("call DMButton@DMButton_0.ClickButton", "seconds 1.2");
		Assert.Equal(SceneManager.SceneType.GACHA, Now());
		Assert.False(GameSaveData.IsEditSchoolData());
	}
}
