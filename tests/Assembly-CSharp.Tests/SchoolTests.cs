using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

/// <summary>School select (Scene_SchoolEditSelect) and school edit (Scene_SchoolEdit), and SchoolData's rules.</summary>
public class SchoolTests : GameTest
{
	/// <summary>From the start through the title (login bonus and first help closed) to the school select screen in a mode.</summary>
	string ToSchoolSelect(string mode = "SCHOOL_EDIT")
	{
		Player.Boot();
		// The points dialog's button is pressed before CloseListDialog, because the calendar does
		// not close while that dialog is on top (see TitleTests).
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
		// Each mode reaches the select screen by its own route and returns that route's log, so
		// callers can look for scene changes in it. Any mode other than MULTI or NETWORK takes the
		// school edit button.
		switch (mode)
		{
			// two players: the title's button, then the inning select
			case "MULTI": return Run("call Scene_Title.ClickMultiBtn", "seconds 2", "tap inningBtn0", "seconds 2");
			// national expedition: event select, then the online screen's school button
			case "NETWORK": return Run("call Scene_Title.ClickEventBtn", "seconds 2", "call Scene_EventSelect.ClickEventBtn 0", "seconds 3", "call OnlineProfile.ClickSelectSchoolButton", "seconds 2");
			default: return Run("call Scene_Title.ClickSchoolEditBtn", "seconds 2");
		}
	}

	/// <summary>School select, then school <paramref name="no"/>'s edit screen (its first-time help closed).</summary>
	CharacterDataPlate[] ToSchoolEdit(int no)
	{
		ToSchoolSelect();
		Run("tap selectBtn" + no, "seconds 2", "call Scene_Help.ClickCloseBtn", "seconds 1");
		// The search covers the whole scene, so any other CharacterDataPlate alive at that moment
		// would be in the array too.
		return Object.FindObjectsOfType<CharacterDataPlate>();
	}

	static GameObject Find(string name, string child = null)
	{
		GameObject g = Player.FindObject(name);
		// With no child the found object is returned as is. Otherwise the child is looked up by
		// path under its transform, and a missing child throws instead of giving null.
		return child == null ? g : g.transform.Find(child).gameObject;
	}

	static string Text(string name, string child = null) { return Find(name, child).GetComponent<TMPro.TextMeshPro>().text; }

	static InputFieldCustom SchoolNameField() { return Object.FindObjectOfType<Scene_SchoolEdit>().transform.Find("schoolName").GetComponent<InputFieldCustom>(); }

	/// <summary>
	/// Gives null when no dialog is open, so Assert.Null can check that a dialog has closed.
	/// </summary>
	static string DialogText() { return DM.Instance.IsOpen() ? Player.FindObject("mDialogText").GetComponent<TextMesh>().text : null; }

	[Fact]
	public void PickSchoolSavesTheSlotAndOpensItsEditor()
	{
		ToSchoolSelect();
		// The select buttons show each full name with its suffix, while the edit field below shows
		// only the name part: 若葉 for 若葉学院.
		Assert.Equal(new[] { "桜丘高校", "青葉学園", "若葉学院", "白浜高等学校" },
			Enumerable.Range(0, 4).Select(i => Text("SchoolSelectBtn" + i, "schoolName")));
		string log = Run("tap selectBtn2", "seconds 2");
		Assert.Contains("[Scene] SCHOOL_EDIT\n", log.Replace("\r", ""));
		// Slot 2 holds the single pick; the two-player test fills slots 0 and 1.
		Assert.Equal(2, SchoolData.GetSelectSchoolNo(2));
		Assert.Equal("若葉", SchoolNameField().Text);
		Assert.Equal("斎藤", Object.FindObjectsOfType<CharacterDataPlate>()[0].GetCharacterData().name);
	}

	[Fact]
	public void SchoolInTheOtherEventIsRefusedAndBackKeyReturnsByMode()
	{
		// Marking school 1 as in a tournament before boot makes the network screen show its badge
		// and refuse the pick, so slot 2 stays 0.
		SchoolData.SetIsUseTournament(1, true, SchoolData.DataType.OWN, true);
		ToSchoolSelect("NETWORK");
		Assert.True(Find("SchoolSelectBtn1", "joinTournament").activeSelf);
		Run("tap selectBtn1");
		Assert.Equal("イベントに参加中のため\n選択できません", DialogText());
		Assert.Equal(0, SchoolData.GetSelectSchoolNo(2));
		// The refusal dialog is closed first, or the Escape would act on the dialog; in NETWORK
		// mode the back key then leads to the online screen.
		string log = Run("call DMButton@DMButton_0.ClickButton", "key Escape", "seconds 2");
		Assert.Contains("[Scene] ONLINE_BATTLE", log);
	}

	[Fact]
	public void TwoPlayersPickASchoolAndLeaveItToMe()
	{
		ToSchoolSelect("MULTI");
		// The sprite's last digit tells whose turn it is: 0 for the first player, 1 after the
		// first decision.
		Assert.Equal("pleaseChoiceSchool0", Find("pleaseChoiceSchool").GetComponent<tk2dSprite>().CurrentSpriteName);
		Run("tap selectBtn3", "call Scene_SchoolEditSelect.ClickDecisionBtn");
		Assert.Equal("pleaseChoiceSchool1", Find("pleaseChoiceSchool").GetComponent<tk2dSprite>().CurrentSpriteName);
		// ClickSchoolBtnOther records 4 in player slot 1, and that side takes its name from the
		// LEAVE data.
		Run("call Scene_SchoolEditSelect.ClickSchoolBtnOther", "call Scene_SchoolEditSelect.ClickDecisionBtn");
		Assert.True(Find("areaSelectBtn").activeInHierarchy);
		string log = Run("call Scene_SchoolEditSelect.ClickAreaSelectBtn", "seconds 2");
		Assert.Contains("[Scene] AREA_SELECT", log);
		Assert.Equal(3, SchoolData.GetSelectSchoolNo(0));
		Assert.Equal(4, SchoolData.GetSelectSchoolNo(1));
		Assert.Equal(SchoolData.GetSchoolData(1, SchoolData.DataType.LEAVE).schoolName, SchoolData.GetCommonSchoolName(1, true));
		Assert.Equal("白浜高等学校", SchoolData.GetCommonSchoolName(0, true));
	}

	[Fact]
	public void DetailsDialogShowsTheTeamAndCloses()
	{
		ToSchoolSelect();
		// Tapping a frame opens the details rather than selecting, and the select tap made while
		// the dialog is up leaves slot 2 at 0.
		Run("tap frame2", "seconds 1");
		GameObject dialog = Find("schoolDetailsDialog", "dialog");
		Assert.True(dialog.activeSelf);
		CharacterDataPlate[] plates = dialog.GetComponentsInChildren<CharacterDataPlate>();
		Assert.Equal(new[] { "斎藤", "１", "遊" }, new[] { plates[0].GetCharacterData().name, Text("characterDataPlate0", "battingOrder"), Text("characterDataPlate0", "positionType") });
		// pitch type 4 has 1 step of 5: its first step coloured, the second grey
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Find("pitchType4_1").GetComponent<tk2dSprite>().color);
		Assert.NotEqual(new Color(0.5f, 0.5f, 0.5f, 1f), Find("pitchType4_0").GetComponent<tk2dSprite>().color);
		Run("tap selectBtn1", "call SchoolDetailsDialog.ClickCloseBtn", "seconds 1");
		Assert.False(dialog.activeSelf);
		Assert.Equal(0, SchoolData.GetSelectSchoolNo(2));
	}

	[Fact]
	public void RenameThroughTheKeyboardSavedAndReadBack()
	{
		ToSchoolEdit(1);
		// a blank-only name is refused and the keyboard opens again: a name typed and cancelled leaves the old one
		Run("tap schoolName", "type \"　 \"");
		Assert.Equal("空白文字以外の文字を\n入力してください", DialogText());
		// After the refusal the keyboard is open again, so 黒田 goes to it and cancel drops it,
		// leaving 青葉.
		Run("call DMButton@DMButton_0.ClickButton", "frames 1", "type 黒田 cancel");
		Assert.Equal("青葉", SchoolNameField().Text);
		// a comma and a literal "%2C" (the save's escape) come back as typed
		Run("tap schoolName", "type \"若竹,%2C\"", "tap characterName", "type 大谷",
			"call Scene_SchoolEdit.ClickOpenPulldownBtn", "seconds 1", "call Scene_SchoolEdit.ClickPulldownBtn 3", "seconds 1",
			"call Scene_SchoolEdit.ClickDecisionBtn", "seconds 2");
		// A fresh Player over the same Data restarts the game, so everything below is read from
		// what the decision button saved.
		Player.Quit();
		Player = new Player(Data, 1, false, s => Log.AppendLine(s));
		ToSchoolSelect();
		// The select button joins the typed name to the type chosen at pulldown entry 3, which the
		// edit screen shows alone.
		Assert.Equal("若竹,%2C高等学校", Text("SchoolSelectBtn1", "schoolName"));
		CharacterDataPlate[] plates = ToSchoolEdit(1);
		Assert.Equal("大谷", plates[0].GetCharacterData().name);
		Assert.Equal("高等学校", Text("schoolTypeText"));
	}

	[Fact]
	public void RefusedRenamesKeepTheOldName()
	{
		CharacterDataPlate[] plates = ToSchoolEdit(1);
		// The whole entry is refused, so both the field and the stored name keep 加藤.
		Run("tap characterName", "type \"加藤😀\"");
		Assert.Equal("使用できない文字が\n入力されています\n(例:絵文字、特殊な記号等)", DialogText());
		Assert.Equal("加藤", plates[0].GetComponentInChildren<InputFieldCustom>().Text);
		Assert.Equal("加藤", plates[0].GetCharacterData().name);
	}

	[Fact]
	public void SchoolInAnEventCannotBeRenamed()
	{
		SchoolData.SetIsUseNationalExpedition(2, true, SchoolData.DataType.OWN, true);
		CharacterDataPlate[] plates = ToSchoolEdit(2);
		Run("tap schoolName");
		Assert.Equal("イベント参加中のため\n学校名を変更できません", DialogText());
		Run("call DMButton@DMButton_0.ClickButton", "frames 1", "tap characterName");
		Assert.Equal("イベント参加中のため\n選手名を変更できません", DialogText());
		Assert.Equal("若葉学院", SchoolData.GetSchoolName(2));
		Assert.Equal("斎藤", plates[0].GetCharacterData().name);
	}

	[Fact]
	public void TwoTapsSwapBattingOrderOrPosition()
	{
		CharacterDataPlate[] plates = ToSchoolEdit(1);
		// The two batting-order taps swap plates 0 and 2, while 吉田 stays second. The position tap
		// on plate 4 falls inside the swap's slide and is dropped.
		Run("call CharacterDataPlate#0.ClickBattingOrderBtn", "call CharacterDataPlate#2.ClickBattingOrderBtn",
			"call CharacterDataPlate#4.ClickPositionTypeBtn");
		Assert.Equal(new[] { "山田", "吉田", "加藤" }, plates.Take(3).Select(p => p.GetCharacterData().name));
		Assert.Equal(GameDataParams.PositionType.CENTER, plates[0].GetCharacterData().positionType);
		// the 0.75 s slide (after 0.2 s) blocks input: the position tap above did nothing
		Run("seconds 1.5", "call CharacterDataPlate#4.ClickPositionTypeBtn", "call CharacterDataPlate#8.ClickPositionTypeBtn", "call Scene_SchoolEdit.ClickDecisionBtn", "seconds 2");
		Assert.Equal("山田", SchoolData.GetCharacterName(1, 0, SchoolData.DataType.OWN));
		Assert.Equal(GameDataParams.PositionType.PITCHER, SchoolData.GetCharacterPositionType(1, 4, SchoolData.DataType.OWN));
		Assert.Equal(GameDataParams.PositionType.THIRD, SchoolData.GetCharacterPositionType(1, 8, SchoolData.DataType.OWN));
		Assert.Equal("山口", SchoolData.GetCharacterName(1, 4, SchoolData.DataType.OWN));
	}

	[Fact]
	public void PitchTypePointsStayWithinTheBudgetAndNotAllZero()
	{
		ToSchoolEdit(0);
		// The right arrow leaves 0 points. The later raises go through only because gauge 0's left
		// arrow and gauge 1's scale-0 tap free points first.
		Run("call Scene_SchoolEdit.ClickPitchTypeParamBtn", "seconds 1", "call PichTypeParamGauge#2.ClickRightArrow");
		Assert.Equal("0", Text("pitchTypePointText"));
		Run("call PichTypeParamGauge#0.ClickLeftArrow", "call PichTypeParamGauge#1.ClickGaugeScaleBtn 0", "call PichTypeParamGauge#4.ClickGaugeScaleBtn 5");
		Assert.Equal("3", Text("pitchTypePointText"));
		Run("call PichTypeParamGauge#2.ClickGaugeScaleBtn 5", "call PichTypeParamGauge#0.ClickGaugeScaleBtn 5");
		Assert.Equal("1", Text("pitchTypePointText"));
		Run("call PitchTypeParamsSetting.ClickDecisionBtn", "seconds 1", "call Scene_SchoolEdit.ClickDecisionBtn", "seconds 2");
		Assert.Equal(new[] { 1, 0, 5, 2, 1 }, SchoolData.GetPitchTypeParams(0, SchoolData.DataType.OWN));

		// all steps but one taken away: the last one can't go, and Return puts the old values back
		Run("tap selectBtn0", "seconds 2", "call Scene_SchoolEdit.ClickPitchTypeParamBtn", "seconds 1");
		// Gauges 1 to 4 are now at 0, so taking gauge 0 from 1 to 0 would zero every gauge, and
		// that move is refused.
		Run("call PichTypeParamGauge#2.ClickGaugeScaleBtn 0", "call PichTypeParamGauge#3.ClickGaugeScaleBtn 0", "call PichTypeParamGauge#4.ClickGaugeScaleBtn 0", "call PichTypeParamGauge#0.ClickLeftArrow");
		Assert.Equal("すべてのメモリを０に\nすることはできません", DialogText());
		// The panel's Return restores the old values, so leaving the edit screen opens no confirm
		// dialog.
		Run("call DMButton@DMButton_0.ClickButton", "call PitchTypeParamsSetting.ClickReturnButton", "seconds 1", "call Scene_SchoolEdit.ClickReturnBtn", "seconds 2");
		Assert.Null(DialogText());
		Assert.NotNull(Object.FindObjectOfType<Scene_SchoolEditSelect>());
	}

	[Fact]
	public void ReturnWithEditsAsksBeforeDroppingThem()
	{
		ToSchoolEdit(0);
		// Typing marks the screen as edited, so Return asks first. DMButton_1 stays on the edit
		// screen; DMButton_0 leaves, drops the name and clears the edit flag.
		Run("tap schoolName", "type 東", "call Scene_SchoolEdit.ClickReturnBtn");
		Assert.Equal("編集した内容が\n反映されませんが\nよろしいですか？", DialogText());
		Run("call DMButton@DMButton_1.ClickButton", "seconds 2");
		Assert.NotNull(Object.FindObjectOfType<Scene_SchoolEdit>());
		Run("call Scene_SchoolEdit.ClickReturnBtn", "call DMButton@DMButton_0.ClickButton", "seconds 2");
		Assert.NotNull(Object.FindObjectOfType<Scene_SchoolEditSelect>());
		Assert.Equal("桜丘高校", SchoolData.GetSchoolName(0));
		Assert.False(GameSaveData.IsEditSchoolData());
	}

	[Fact]
	public void BatAndUniformButtonsHandOverWithTheInUseLists()
	{
		CharacterDataPlate[] plates = ToSchoolEdit(0);
		// Leaving for bat select keeps the edit flag set and has the in-use counts ready: 4 * 9 =
		// 36 of COLOR_0 here.
		string log = Run("call CharacterDataPlate#3.ClickBatBtn", "seconds 2");
		Assert.Contains("[Scene] BAT_SELECT", log);
		Assert.Equal(4 * 9, GameSaveData.GetBatUseNum(0, GameSaveData.BAT_COLOR_TYPE.COLOR_0));
		Assert.True(GameSaveData.IsEditSchoolData());
		// what bat select hands back, then the uniform
		Run("call GameSaveData.SetSchoolEditSelectBatData 5 COLOR_1", "call SceneManager.NextScene SCHOOL_EDIT", "seconds 2");
		Assert.Equal(new[] { 5, 1 }, new[] { plates[3].GetCharacterData().batNo, plates[3].GetCharacterData().batColor });
		log = Run("call Scene_SchoolEdit.ClickUniformBtn", "seconds 2");
		Assert.Contains("[Scene] UNIFORM_SELECT", log);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { GameSaveData.GetUniformUseNum(0), GameSaveData.GetUniformUseNum(3), GameSaveData.GetUniformUseNum(7) });
		Run("call GameSaveData.SetSchoolEditSelectUniformNo 7", "call SceneManager.NextScene SCHOOL_EDIT", "seconds 2", "call Scene_SchoolEdit.ClickDecisionBtn", "seconds 2");
		// The final decision writes both the uniform and plate 3's bat to school 0.
		Assert.Equal(7, SchoolData.GetUniformNo(0));
		Assert.Equal(5, SchoolData.GetCharacterBatNo(0, 3, SchoolData.DataType.OWN));
	}
}
