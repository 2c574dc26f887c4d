/*
 * Drives the gacha, event select and school series scenes from the title with the player's script
 * lines, and checks the points spent, the copies owned and the scene reached. FromTitle sets the
 * point balance before a title button is pressed. OwnedCopies counts every uniform copy and every
 * bat copy in all three colours, so a draw shows up as exactly one more copy. The odds test reuses
 * one Scene_Gacha for 600 draws, resetting its fields through SceneData before each, and compares
 * the shares it gets with the rates.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Gacha, event select and school series, reached from the title.</summary>
public class GachaTests : GameTest
{
	/// <summary>Boots, takes the login bonus, gives the player that many points, and presses a title button.</summary>
	void FromTitle(string button, int points = -1)
	{
		Player.Boot();
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
		// Reduces by the surplus so exactly points remain: with 1200 held and points 1000, 200 are
		// taken away; the default -1 leaves the balance alone.
		if (points >= 0) GameSaveData.ReduceHavePoint(GameSaveData.GetHavePoint() - points);
		Run("call Scene_Title." + button, "seconds 4");
	}

	Scene_Gacha ToGacha(int points)
	{
		FromTitle("ClickGachaBtn", points);
		return Object.FindObjectOfType<Scene_Gacha>();
	}

	/// <summary>
	/// Used before and after a draw: the difference is the number of items the draw added.
	/// </summary>
	static int OwnedCopies()
	{
		int n = Enumerable.Range(0, GameDataParams.UNIFORM_NUM).Sum(GameSaveData.GetUniformHaveNum);
		for (int b = 0; b < GameDataParams.BAT_NUM; b++)
			for (int c = 0; c < 3; c++) n += GameSaveData.GetBatHaveNum(b, (GameSaveData.BAT_COLOR_TYPE)c);
		return n;
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshPro>().text; }

	[Fact]
	public void DrawSpends500AddsOneItemShowsItAndRetries()
	{
		// 1000 points cover two draws of 500, so one draw leaves 500.
		Scene_Gacha g = ToGacha(1000);
		int owned = OwnedCopies();
		// the capsule falls once released; the player's script drops it into the pocket
		Run("call Scene_Gacha.ClickGachBtn 2", "seconds 7.5", "trigger capsuleObj GachaPocket", "seconds 6");
		Assert.Equal(500, GameSaveData.GetHavePoint());
		Assert.Equal(owned + 1, OwnedCopies());
		// The result screen differs by item type: a bat shows its name, a uniform shows a fixed
		// message.
		if (g.CheckGetItemType(Scene_Gacha.GetItemType.BAT))
			Assert.Equal(BatListManager.Instance.GetBatData(g.getBatDataNo).name, Text("batNameText"));
		else
			Assert.Equal("新しいユニフォームを\n手に入れたよ！", Text("batDescText"));

		// another draw: a fresh machine waiting for a push, nothing spent yet; then back to the title
		Run("call GachaResult.ClickRetryBtn", "seconds 2");
		Scene_Gacha again = Object.FindObjectOfType<Scene_Gacha>();
		// A retry builds a new scene object, so the old reference is stale after this point.
		Assert.NotSame(g, again);
		Assert.True(again.IsState(again.StatePushWait));
		Assert.Equal(500, GameSaveData.GetHavePoint());
		Run("call Scene_Gacha.ClickReturnBtn", "seconds 2");
		Assert.True(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE));
		// Checked to three decimals: leaving the gacha must leave the default gravity in place.
		Assert.Equal(-9.81f, Physics.gravity.y, 3);
	}

	[Fact]
	public void DrawWithTooFewPointsIsRefusedAndOffersThePointDialog()
	{
		// 400 is below the 500 a draw costs.
		Scene_Gacha g = ToGacha(400);
		int owned = OwnedCopies();
		Run("call Scene_Gacha.ClickGachBtn 0", "frames 2");
		Assert.StartsWith("ポイントが足りません", GameObject.Find("mDialogText").GetComponent<TextMesh>().text);
		Assert.Equal(400, GameSaveData.GetHavePoint());
		Assert.Equal(owned, OwnedCopies());
		Assert.True(g.IsState(g.StatePushWait));
		// The dialog's first button leads on to the point dialog.
		Run("call DMButton@DMButton_0.ClickButton", "frames 2");
		Assert.True(PointGetManager.Instance.IsOpenDialog());
	}

	[Fact]
	public void TournamentNeedsTheOnlineProfile()
	{
		FromTitle("ClickEventBtn");
		Run("call Scene_EventSelect.ClickEventBtn 1", "frames 2");
		Assert.StartsWith("全国遠征でプロフィールを", GameObject.Find("mDialogText").GetComponent<TextMesh>().text);
		// the back key closes the dialog, then leaves for the title
		Run("key Escape", "seconds 1");
		Assert.True(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.EVENT_SELECT));
		Run("key Escape", "seconds 2");
		Assert.True(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE));

		// With this sign-up flag set, the same event button now leads to the tournament instead of
		// the profile prompt.
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		Run("call Scene_Title.ClickEventBtn", "seconds 2", "call Scene_EventSelect.ClickEventBtn 1", "seconds 2");
		Assert.True(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TOURNAMENT));
		Assert.True(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT));
	}

	[Fact]
	public void SchoolSeriesOpensTheStoreLinkInTheDevicesLanguage()
	{
		FromTitle("ClickSchoolSeriesBtn");
		Run("call Scene_SchoolSeries.ClickRulerBattleBtn", "seconds 0.6");
		// Only the second click runs under English; the finally puts Japanese back, since the
		// language is shared by later tests.
		Application.systemLanguage = SystemLanguage.English;
		try { Run("call Scene_SchoolSeries.ClickGolfOnDeskBtn", "seconds 0.6"); }
		finally { Application.systemLanguage = SystemLanguage.Japanese; }
		Assert.Equal(new[] { "market://details?id=com.example.rulerbattle&hl=jp", "market://details?id=com.example.golfondesk&hl=en" },
			Application.OpenedURLs);
		Run("call Scene_SchoolSeries.ClickReturnBtn", "seconds 2");
		Assert.True(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE));
	}

	[Fact]
	public void DrawOddsRaritiesCandidatesAndUnownedColours()
	{
		// 500 points per draw times N leaves the balance at exactly zero after the last draw.
		const int N = 600;
		Scene_Gacha g = ToGacha(500 * N);
		int bats = 0, rareBox = 0;
		int[] rarity = new int[3];
		for (int i = 0; i < N; i++)
		{
			// each draw runs on a fresh scene: nothing drawn, normal box
			SceneData.Set(g, "rarity", GameDataParams.Rarity.NORMAL);
			SceneData.Set(g, "isRareBox", false);
			g.SetState(g.StatePushWait);
			// i % 4 cycles through the four draw buttons.
			g.ClickGachBtn(i % 4);
			if ((bool)SceneData.Get(g, "isRareBox")) rareBox++;
			if (!g.CheckGetItemType(Scene_Gacha.GetItemType.BAT))
			{
				Assert.InRange(g.getUniformNo, 4, 19);
				continue;
			}
			bats++;
			int no = g.getBatDataNo;
			rarity[(int)g.GetRarity()]++;
			Assert.Equal(g.GetRarity(), BatListManager.Instance.GetBatData(no).rarity);
			Assert.False(GameDataParams.BAT_UNLOCK_DESC.ContainsKey(no) || GameDataParams.BAT_REWORD_UNLOCK_DESC.ContainsKey(no));
			// what was owned before this draw decides the colour: the base colour first, then a missing one
			int got = (int)g.getBatDataColor;
			// The draw has already added its copy, so one is taken off the drawn colour. Example:
			// colour 0 owned before and colour 2 drawn gives had = {true, false, false}, so
			// colours 1 or 2 are allowed.
			bool[] had = Enumerable.Range(0, 3).Select(c => GameSaveData.GetBatHaveNum(no, (GameSaveData.BAT_COLOR_TYPE)c) - (c == got ? 1 : 0) > 0).ToArray();
			int[] allowed = BatListManager.Instance.CheckSingleColorBatNo(no) || !had[0] ? new[] { 0 }
				: !had[1] && had[2] ? new[] { 1 } : had[1] && !had[2] ? new[] { 2 } : !had[1] ? new[] { 1, 2 } : new[] { 0, 1, 2 };
			Assert.Contains(got, allowed);
		}
		Assert.Equal(0, GameSaveData.GetHavePoint());
		// bat 81 %; rare box 16 % of bats and 11 % of uniforms; bats: super rare 16·30 % + 84·10 %, rare 16·70 % + 84·20 %
		Assert.InRange(bats, N * 0.76, N * 0.86);
		Assert.InRange(rareBox, N * 0.105, N * 0.195);
		// Super rare is expected at 0.16 × 0.3 + 0.84 × 0.1 = 13.2 % of bats, and rare at 0.16 ×
		// 0.7 + 0.84 × 0.2 = 28 %.
		Assert.InRange(rarity[2], bats * 0.09, bats * 0.18);
		Assert.InRange(rarity[1], bats * 0.22, bats * 0.34);
	}
}
