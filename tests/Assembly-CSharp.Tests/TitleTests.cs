using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.StandIn;
using Xunit;
using Scene = SceneManager.SceneType;
using Mode = GameSaveData.MainGameMode;
using UI = UnityEngine.UI;

/// <summary>The boot scene, scene switching and the title, from the player's start.</summary>
public class TitleTests : GameTest
{
	/// <summary>Boots, takes the login bonus (its points dialog, then the calendar) and closes the first-time help.</summary>
	protected void ToTitle()
	{
		Player.Boot();
		// The points dialog's button must come before CloseListDialog; while that dialog is on
		// top, the calendar stays open.
		Run("seconds 5", "call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5", "call Scene_Help.ClickCloseBtn");
	}

	static SceneManager SM { get { return SceneManager.Instance; } }
	static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }
	static int[] Prefs(params string[] keys) { return keys.Select(Pref).ToArray(); }
	static T Get<T>(string path) where T : Component { return GameObject.Find(path)?.GetComponent<T>(); }
	/// <summary>
	/// True only when the topmost layer's close callback belongs to Scene_Title; a null callback
	/// gives false.
	/// </summary>
	static bool TitleOnTop() { return SM.GetNowLayerCloseCallBack()?.Target is Scene_Title; }
	static string[] Sprites(params string[] paths) { return paths.Select(p => Get<tk2dSprite>(p).CurrentSpriteName).ToArray(); }

	[Fact]
	public void TitleButtonFadesToItsSceneAndASecondIsIgnoredWhileFading()
	{
		ToTitle();
		// Both clicks land in one frame. The first starts the fade and the game pause, and the
		// second is ignored during the fade, so GACHA comes up.
		Run("call Scene_Title.ClickGachaBtn", "call Scene_Title.ClickSchoolSeriesBtn", "frames 1");
		Assert.True(SM.GetFadeFlg());
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Run("seconds 1.5");
		Assert.Equal(Scene.GACHA, SM.GetNowScene());
		Assert.Equal(Scene.TITLE, SM.GetPrevScene());
		Assert.False(SM.GetFadeFlg());
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		// mSceneObject holds one entry per scene type, indexed by the enum value.
		var scenes = (GameObject[])SceneData.Get(SM, "mSceneObject");
		Assert.False(scenes[(int)Scene.TITLE].activeSelf);  // the title is kept, hidden
		Run("call SceneManager.NextScene TITLE", "seconds 1.5");
		Assert.True(scenes[(int)Scene.TITLE].activeSelf);
		Assert.Null(scenes[(int)Scene.GACHA]);  // the gacha is destroyed on leaving
		Assert.True(TitleOnTop());
	}

	[Fact]
	public void BackKeyClosesTheTopLayerAndOnTheTitleOpensTheQuitDialog()
	{
		ToTitle();
		// The gacha click comes while the help is open and starts no fade. The first Escape closes
		// the help; the second opens the quit dialog over the title.
		Run("call Scene_Title.ClickHelpBtn", "call Scene_Title.ClickGachaBtn", "frames 1");
		Assert.True(Scene_Help.Instance.IsOpen());
		Assert.False(SM.GetFadeFlg());  // the help is on top: the title button did nothing
		Run("key Escape");
		Assert.False(Scene_Help.Instance.IsOpen());
		Assert.True(TitleOnTop());
		Run("key Escape");
		Assert.NotNull(GameObject.Find("AppQuitDialog/dialogAnchor"));
		Run("seconds 0.2", "call AppQuitDialog.ClickCancelBtn");
		Assert.Null(GameObject.Find("AppQuitDialog/dialogAnchor"));
		// After cancel, the third Escape opens the dialog again, and its quit button ends the game
		// as the log shows.
		Run("seconds 0.2", "key Escape", "seconds 0.2");
		Assert.Contains("[Player] the game quit", Run("call AppQuitDialog.ClickAppQuitBtn", "frames 1"));
	}

	[Fact]
	public void TitleGivesTheGiftOnceAndEachButtonSavesItsChoiceAndMoves()
	{
		ToTitle();
		Assert.Equal(1000 + 500, GameSaveData.GetHavePoint());  // the one-time gift and day 1 of the login bonus
		Assert.NotNull(GameObject.Find("miniGameIcon"));  // never played: the mini game is ready
		Assert.NotNull(GameObject.Find("schoolSeriesCheck"));  // first of every 5 visits
		// A save time 4 hours back counts as played recently, so the icon stays hidden on every
		// return to the title in the loop.
		PlayerPrefs.SetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, DateTime.Now.AddHours(-4).ToBinary().ToString());
		var cases = new (string click, Scene scene, Mode? mode)[] {
			("ClickSingleBtn", Scene.INNING_SELECT, Mode.SINGLE),
			("ClickMultiBtn", Scene.INNING_SELECT, Mode.MULTI),
			("ClickSchoolEditBtn", Scene.SCHOOL_EDIT_SELECT, Mode.SCHOOL_EDIT),
			("ClickPleasureBtn", Scene.MINI_GAME, Mode.MINI_GAME),
			("ClickSchoolSeriesBtn", Scene.SCHOOL_SERIES, null),
			("ClickEventBtn", Scene.EVENT_SELECT, null),
			("ClickGachaBtn", Scene.GACHA, null),
			("ClickDebugTutorial", Scene.TUTORIAL, null),
			("ClickRankingBtn", Scene.ONLINE_BATTLE, null) };
		foreach (var c in cases)
		{
			// These values are reset before each click so each check sees what that button wrote;
			// single play, for one, puts back COMMON and BALANCE over STRONG and TECHNIC.
			GameSaveData.SetSelectMainGameMode(Mode.NONE);
			GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
			GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.TECHNIC);
			Run("call Scene_Title." + c.click, "seconds 3");  // the ranking loads before the test leaves
			Assert.Equal(c.scene, SM.GetNowScene());
			if (c.mode != null) Assert.Equal(c.mode, GameSaveData.GetSelectMainGameMode());
			if (c.click == "ClickSingleBtn")
				Assert.Equal((1, GameDataParams.AiStrength.COMMON, GameDataParams.AiTacticsType.BALANCE),
					(GameSaveData.GetPlayerNum(), GameSaveData.GetCpuStrength(), GameSaveData.GetCpuTacticsType()));
			if (c.click == "ClickMultiBtn") Assert.Equal(2, GameSaveData.GetPlayerNum());
			if (c.click == "ClickRankingBtn") Assert.Equal(1, Pref("DEFINE_OPEN_RANKING"));
			Run("call SceneManager.NextScene TITLE", "seconds 1.2");
			Assert.Equal(Scene.TITLE, SM.GetNowScene());
			Assert.Equal(0, Pref("DEFINE_OPEN_RANKING"));
			Assert.Null(GameObject.Find("miniGameIcon"));  // played 4 hours ago: not yet
		}
		Assert.Equal(1500, GameSaveData.GetHavePoint());  // the gift was given once
		// The title showed once at boot and once per case, 1 + 9 = 10 visits. The counter wraps at
		// 5, so 10 % 5 = 0.
		Assert.Equal((1 + cases.Length) % 5, Pref("SCHOOL_SERIES_CHECK_CNT"));
	}

	[Fact]
	public void SoundPanelTurnsMusicAndVoiceOffAndOn()
	{
		ToTitle();
		Get<tk2dButtonController>("soundBtn").AddClickEvent(UnityEngine.Object.FindObjectOfType<Scene_Title>().ClickSoundBtn);  // the scene's wiring
		Run("tap soundBtn", "call SoundManager.ClickMusicBtn");
		Assert.True(AudioManager.Instance.IsSound());  // still opening: ignored
		// Once the panel is open, one music click sets the BGM, SE and voice prefs all to 0 and
		// stops the menu BGM.
		Run("seconds 0.5", "call SoundManager.ClickMusicBtn", "seconds 0.6");
		Assert.Equal(new[] { 0, 0, 0 }, Prefs("PREF_BGM_FLG", "PREF_SE_FLG", "PREF_VOICE_FLG"));
		Assert.Equal(new[] { "btn_sound_off", "btn_music_off", "btn_voice_off" }, Sprites("soundBtn", "musicBtn", "voiceBtn"));
		Assert.False(AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
		Run("call SoundManager.ClickVoiceBtn", "frames 2");  // both off: everything comes back with the menu BGM
		Assert.Equal(new[] { 1, 1, 1 }, Prefs("PREF_BGM_FLG", "PREF_SE_FLG", "PREF_VOICE_FLG"));
		Assert.True(AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
		Run("call SoundManager.ClickVoiceBtn");  // then the voice alone goes off
		Assert.Equal(new[] { 1, 0 }, Prefs("PREF_BGM_FLG", "PREF_VOICE_FLG"));
		Assert.Equal(new[] { "btn_music_on", "btn_voice_off" }, Sprites("musicBtn", "voiceBtn"));
		Run("tap voiceBtn", "seconds 0.5");  // a tap on the panel keeps it open, one elsewhere closes it
		Assert.Equal(1f, Get<tk2dSprite>("musicBtn").color.a);
		Run("tap miniGameIcon", "seconds 0.5");
		Assert.Equal(0f, Get<tk2dSprite>("musicBtn").color.a);
	}

	[Fact]
	public void LoginBonusGivesTodaysPointsOnceAndTheTitleGoesOn()
	{
		Player.Boot();
		Run("seconds 5");
		// The bonus follows UTC plus 9 hours, so the expected month sprite and day come from that
		// clock, not local time.
		DateTime server = DateTime.UtcNow.AddHours(9);
		Assert.Equal("500Pを" + Environment.NewLine + "獲得しました！", Get<TextMesh>("DM/mDialogText").text);
		Assert.Equal("rogin_" + server.Month, Sprites("monthSprite")[0]);
		Assert.Equal(24, UnityEngine.Object.FindObjectsOfType<TextMesh>().Count(t => t.name == "RoginBonusPointText(Clone)"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Where(t => t.name == "RoginBonusCheckMark(Clone)"));
		Run("call RoginBonus.CloseListDialog", "seconds 0.5");  // the points dialog is on top: the calendar stays
		Assert.False(Scene_Help.Instance.IsOpen());
		Run("call DMButton.ClickButton", "call RoginBonus.CloseListDialog", "seconds 0.5");
		Assert.True(Scene_Help.Instance.IsOpen());  // the first-time help follows
		Run("call Scene_Help.ClickCloseBtn", "seconds 0.3");
		Assert.True(TitleOnTop());
		Assert.True(CharacterManager.Instance.IsActiveChara());
		Assert.EndsWith("_body_title", Sprites("charaSprite")[0]);
		var audio = AudioManager.Instance;
		Assert.True(audio.IsVoicePlaying(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL) || audio.IsVoicePlaying(AudioManager.VOICE_BOY_INDEX.TITLE_CALL));
		// The stored count 1 and today's server day are what make the second boot below give
		// nothing.
		Assert.Equal(new[] { 1, server.Day }, Prefs("DEFINE_ROGIN_COUNT", "DEFINE_ROGIN_BONUS_DAY"));

		Player.Quit();  // the same day again: nothing more, no help
		Player = new StandInPlayer.Player(Data, 1, false, s => Log.AppendLine(s));
		Player.Boot();
		Run("seconds 3");
		Assert.Equal(1500, GameSaveData.GetHavePoint());
		Assert.False(Scene_Help.Instance.IsOpen());
		Assert.True(TitleOnTop());
	}

	[Theory]
	[InlineData(false, 9, 10, 1000)]  // another day of this month: day 10
	[InlineData(true, 9, 1, 500)]  // last login in another month: the count starts again
	[InlineData(false, 25, 25, 0)]  // all 25 days taken this month
	public void LoginBonusCountsDaysAndStartsAgainEachMonth(bool otherMonth, int count, int newCount, int points)
	{
		DateTime server = DateTime.UtcNow.AddHours(9);
		// With this pref at 1 the one-time 1000 is not added, so the balance equals the day's
		// bonus alone.
		PlayerPrefs.SetInt("PREF_YOYAKU_POINT_PRESENT", 1);
		PlayerPrefs.SetInt("DEFINE_ROGIN_COUNT", count);
		// The last day stored always differs from today: 2 when today is the 1st, 1 otherwise. The
		// other month is the next one, wrapping after December: 12 % 12 + 1 = 1, 3 % 12 + 1 = 4.
		PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_DAY", server.Day == 1 ? 2 : 1);
		PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_MONTH", otherMonth ? server.Month % 12 + 1 : server.Month);
		PlayerPrefs.SetInt("DEFINE_ROGIN_BONUS_YEAR", server.Year);
		Player.Boot();
		Run("seconds 5");
		Assert.Equal(newCount, Pref("DEFINE_ROGIN_COUNT"));
		Assert.Equal(points, GameSaveData.GetHavePoint());
		// The points dialog is open exactly when points were given, so the 25th-day row shows
		// none.
		Assert.Equal(points > 0, DM.Instance.IsOpen());
	}

	[Fact]
	public void ReviewAsksOnTheThirdAndTenthCallsUntilRatedAndToastsQueue()
	{
		ToTitle();
		// The toasts queue: the second shows only after the first's time runs out, between the 1 s
		// and 3.2 s checks.
		Run("call ToastManager.ShowToast first", "call ToastManager.ShowToast second", "seconds 1");
		Assert.Equal("first", Get<TextMesh>("mToastText").text);
		Assert.Equal(1f, Get<SpriteRenderer>("mBackFade").color.a);
		Run("seconds 2.2");
		Assert.Equal("second", Get<TextMesh>("mToastText").text);
		// The first two calls only count; the third opens the dialog.
		Run("call ReviewDialog.Show", "call ReviewDialog.Show");
		Assert.False(DM.Instance.IsOpen());
		Run("call ReviewDialog.Show", "call ReviewDialog.Show");  // the 4th comes while the dialog is open: not counted
		Assert.True(DM.Instance.IsOpen());
		Assert.Equal(3, Pref("SAVE_REVIEW_COUNT0"));
		Assert.Equal("あとで", Get<TextMesh>("DM/DMButton_1/mText").text);
		Run("call DMButton@DMButton_1.ClickButton");
		Assert.False(DM.Instance.IsOpen());
		Assert.True(TitleOnTop());
		// Calls 4 to 10 bring the count to 10, where the dialog opens again. Its rate button logs
		// the store URL and sets SAVE_REVIEW_FLG0.
		for (int i = 4; i <= 10; i++) Run("call ReviewDialog.Show");
		Assert.True(DM.Instance.IsOpen());
		Assert.Contains("[OpenURL] " + Define.URL_ANDROID_STORE, Run("call DMButton@DMButton_0.ClickButton"));
		Assert.Equal(1, Pref("SAVE_REVIEW_FLG0"));
		// Once rated, further calls leave the count at 10.
		for (int i = 0; i < 10; i++) Run("call ReviewDialog.Show");
		Assert.Equal(10, Pref("SAVE_REVIEW_COUNT0"));
	}

	[Fact]
	public void DialogButtonsAndTheBackKeyRunTheirCallbacks()
	{
		ToTitle();
		var calls = new List<string>();
		// DM.List pairs callbacks with buttons in order, so DMButton_1 runs the second callback,
		// "no".
		DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "?", DM.PARAM_LIST.CALL_BACK, DM.List(() => calls.Add("yes"), () => calls.Add("no")));
		Assert.Equal("いいえ", Get<TextMesh>("DM/DMButton_1/mText").text);
		Run("call DMButton@DMButton_1.ClickButton");
		DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "?", DM.PARAM_LIST.CALL_BACK, DM.List(() => calls.Add("yes"), () => calls.Add("no")));
		Run("key Escape");  // two buttons: back closes without a choice
		// A bare Action gives a single OK button.
		DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "!", DM.PARAM_LIST.CALL_BACK, (Action)(() => calls.Add("ok")));
		Assert.Equal("OK", Get<TextMesh>("DM/DMButton_0/mText").text);
		Run("key Escape");  // one button: back presses it
		Assert.Equal(new[] { "no", "ok" }, calls);
		Assert.True(TitleOnTop());
	}

	[Fact]
	public void PointsDialogWithNoVideoReadyAndTheBalanceCountingUp()
	{
		ToTitle();
		// With no video ready, neither button adds points: the balance stays 1500 and the video
		// button is dimmed to alpha 0.6.
		Run("call PointGetManager.OpenDialog", "seconds 1.1", "call PointGetManager.ClickMovieAdButton", "call PointGetManager.ClickRewardButton", "frames 1");
		Assert.Equal(1500, GameSaveData.GetHavePoint());
		Assert.Equal(0.6f, Get<tk2dSprite>("videoAdButton").color.a);
		Assert.Equal("1500", Get<TMPro.TextMeshPro>("havePointText").text);
		// UpdatePoint counts the shown balance up over time: 18 of the 100 appear after two
		// frames, and the full 1600 by half a second.
		Run("call PointGetManager.UpdatePoint 100", "frames 2");
		Assert.Equal("1518", Get<TMPro.TextMeshPro>("havePointText").text);
		Run("seconds 0.5");
		Assert.Equal("1600", Get<TMPro.TextMeshPro>("havePointText").text);
		// Start adds its amount to the saved balance, 1600 + 300 = 1900, and shows it as 300P.
		Run("call PointGetProduction.Start 300 True", "seconds 1");
		Assert.Equal(1900, GameSaveData.GetHavePoint());
		Assert.Equal("300P", Get<TextMesh>("getPoint").text);
		Run("key Escape", "seconds 0.6");
		Assert.False(PointGetManager.Instance.IsOpenDialog());
		Assert.True(TitleOnTop());
	}

	[Fact]
	public void NativeAdFallsBackToHouseAdsAndAVideoPaysOnceThenCoolsDown()
	{
		ToTitle();
		AdManager ad = AdManager.Instance;
		ad.ShowNativeAd(0);
		// Each ShowNativeAd call moves to the next house ad: house_ad_0, then house_ad_1.
		Assert.Equal("house_ad_0", Get<UI.RawImage>("NativeAd0/adTex").texture.name);
		ad.ShowNativeAd(0);  // the next house ad, its title wider than the box
		Assert.Equal("house_ad_1", Get<UI.RawImage>("NativeAd0/adTex").texture.name);
		var title = Get<UI.Text>("NativeAd0/adTitle");
		Assert.Equal("消しゴムパーティ", title.text);
		bool started = false;
		// ClickStart runs the NativeLoadStart callback only once loading is done, which takes
		// longer than the first try but less than 7 seconds. The gauge is then full.
		ad.NativeLoadStart(() => started = true);
		Run("call NativeAdManager@NativeAd0.ClickStart");
		Assert.False(started);  // still loading
		Run("seconds 7", "call NativeAdManager@NativeAd0.ClickStart");
		Assert.True(started);
		Assert.NotEqual(0f, title.rectTransform.localPosition.x);  // the title scrolls
		Assert.Equal(1f, Get<UI.Image>("NativeAd0/gaugeTex").fillAmount);
		Assert.False(ad.IsCanPlayVideoAds());
		// TestReadyPlacement is static, so the finally resets it to null to keep a ready video
		// from reaching other tests.
		Advertisement.TestReadyPlacement = "rewardedVideo";
		try
		{
			Run("call PointGetManager.OpenDialog", "seconds 0.6", "call PointGetManager.ClickMovieAdButton", "frames 2");
			// The video pays 100 once: 1500 + 100 = 1600.
			Assert.Equal(1600, GameSaveData.GetHavePoint());
			Assert.False(ad.IsCanPlayVideoAds());  // a minute before the next
		}
		finally { Advertisement.TestReadyPlacement = null; }
	}

	[Fact]
	public void FullScreenAdComesOnEveryFifthCall()
	{
		ToTitle();  // the title's call was the first: the text pop-up
		// Select is lazy, so ShowFullScreen runs while Assert.Equal enumerates counts, once per
		// element. Enumerating it again would make six more calls.
		var counts = Enumerable.Range(0, 6).Select(i => { AdManager.Instance.ShowFullScreen(); return Pref("DEFINE_SKIP_AD"); });
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 5 }, counts);  // the 6th waits for an interstitial that never loads
	}
}

public class TitleOfflineTests : GameTest
{
	public TitleOfflineTests() : base(true) { }

	[Fact]
	public void LoginBonusClosesAtOnceAndTheOfferWallShowsNothing()
	{
		Player.Boot();
		Run("seconds 2");
		Assert.True(Scene_Help.Instance.IsOpen());
		// Only the one-time 1000 is given and no login day is counted. The reward button then
		// leaves the dialog open.
		Assert.Equal(1000, GameSaveData.GetHavePoint());
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT", 0));
		Run("call Scene_Help.ClickCloseBtn", "call PointGetManager.OpenDialog", "seconds 1.1", "call PointGetManager.ClickRewardButton", "frames 1");
		Assert.True(PointGetManager.Instance.IsOpenDialog());
	}
}
