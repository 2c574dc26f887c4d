/*
 * Runs the tournament bracket screen for an eight-school bracket over three rounds. OnEnable picks
 * a path from the previous scene: coming back from a match or from choosing the player's school
 * goes straight to Resume, and any other entry first asks the server for rivals and checks
 * calendar dates in FindRivalCompetition. Resume draws a new bracket if this tournament type has
 * none, replays or settles stored match results, and sets the start button. Saved data in
 * GameSaveData, SchoolData and PlayerPrefs holds the state between scenes. Fields such as
 * startBtnType and isAlreadyFinishNextTournament carry decisions from the date checks to the
 * bracket update and the dialogs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Most fields are per-visit scratch state: OnEnable resets only some of them, so a value set by
/// one visit's date checks is read later by Resume, UpdateTouenamentData, CheckShowStartBtn and the
/// message methods.
/// </summary>
public class Scene_Tournament : MonoBehaviour {
//--------------------------------------------------------

	[System.Serializable]
	public struct TournamentLineList {
		public TournamentLine[] line;
	}
	/// <summary>
	/// Selects what ClickStartBtn does. MAX means "not decided yet": OnEnable sets it,
	/// FindRivalCompetition, UpdateTouenamentData or Battlefield may fill it, and CheckShowStartBtn
	/// keeps NEW_TOURNAMENT and NEXT_TOURNAMENT but otherwise overwrites it.
	/// </summary>
	public enum StartBtnType {
		START_GAME,			// はじめる
		LOSE,				// お知らせ
		VICTORY,			// お知らせ
		RESUME_GAME,		// 再試合
		NEXT_TOURNAMENT,	// 次の大会へ
		NEW_TOURNAMENT,		// 次の大会へ

		MAX
	}

//--------------------------------------------------------

	// 共通
	[SerializeField, Header("背景")] private SpriteRenderer backGround = null;
	[SerializeField, Header("背景色")] private Color[] backGroundColor = null;
	[SerializeField, Header("日本地図")] private GameObject japanMap = null;
	[SerializeField, Header("トーナメント名背景")] private tk2dSlicedController headLineBack = null;
	/// <summary>
	/// Base width read once in Init, so ShowTouenamentName always widens from the original width
	/// and repeated visits do not add up.
	/// </summary>
	private float headLineBackWidth;
	[SerializeField, Header("トーナメント名ボール")] private Transform headLineBall = null;
	[SerializeField, Header("トーナメント名")] private TMPro.TextMeshPro headLineText = null;
	/// <summary>
	/// Original local position of the ball, kept for the same reason as headLineBackWidth.
	/// </summary>
	private Vector3 headLineBallDefPos;
	/// <summary>
	/// Guards Init so the base layout values are captured only on the first enable.
	/// </summary>
	private bool init;

	/// <summary>
	/// True once the opening production has played or been started; _ShowDescOpenTournament skips
	/// the production when it is already true.
	/// </summary>
	private bool isPlayOpenProduction;
	/// <summary>
	/// Bracket slot (0 to 7) where the player's school landed in the last draw, or 8 after a loss,
	/// which matches no slot.
	/// </summary>
	private int mySchoolPtNo;
	/// <summary>
	/// Scratch for the winning side (0 or 1) of the match being processed in UpdateTouenamentData.
	/// </summary>
	private int winSchoolNo;

	/// <summary>
	/// Set by the date checks in FindRivalCompetition and consumed, then cleared, at the end of
	/// Resume, so the dialog opens only after the bracket is built.
	/// </summary>
	private bool isShowMessageNewTournament;
	private bool isShowMessageNextTournament;
	/// <summary>
	/// True when the calendar shows the player missed a tournament; it turns the next bracket into
	/// a forfeit and switches the wording of both message dialogs, which clear it after showing.
	/// </summary>
	private bool isAlreadyFinishNextTournament;

	/// <summary>
	/// Tournament type whose bracket is on screen, copied from the save data before each build.
	/// </summary>
	private GameSaveData.TournamentType showTounamentType;

	// 参加校
	[SerializeField, Header("学校名情報")] private TournamentSchoolData[] schoolData = null;
	/// <summary>
	/// Initialised true and read only by _ShowDescOpenTournament to decide whether the navigator
	/// intro runs.
	/// </summary>
	private bool isShowStartNavigater = true;
	/// <summary>
	/// When false, the intro sends the player to school selection instead of starting the name
	/// roulette.
	/// </summary>
	private bool isStartRoulette = true;
	/// <summary>
	/// Entry 0 lists slots 0 to 7; entry r+1 holds, for each match of round r, the slot of its
	/// winner or -1 while undecided.
	/// </summary>
	private List<int[]> tournamentSchoolList = new List<int[]>();
	/// <summary>
	/// Upper bound for generated scores; each side's bound is this times its winning percentage.
	/// </summary>
	private int MAX_SETTING_POINTS = 15;
	private float[] settingPointSeed = new float[2];
	private int[] settingPoints = new int[2];

	// トーナメント
	[SerializeField, Header("トーナメント線リスト")] private List<TournamentLineList> tournamentLineList = null;
	/// <summary>
	/// Seconds of delay given to the next newly settled match animation; it grows after each round
	/// so rounds play one after another.
	/// </summary>
	private float tournamentLineAnimaDelay;

	// 学校ダイアログ
	[SerializeField, Header("学校詳細ダイアログ")] private SchoolDetailsDialog schoolDetailsDialog = null;

	// 勝ち進む確率
	private float winningPercentage;

	[SerializeField, Header("報酬ダイアログ")] private TournamentRewardDialog tournamentRewardDialog = null;

	/// <summary>
	/// See StartBtnType for who writes it and when.
	/// </summary>
	private StartBtnType startBtnType;
	[SerializeField, Header("はじめるボタン")] private GameObject startBtn = null;
	[SerializeField, Header("はじめるボタンテキスト")] private TMPro.TextMeshPro startBtnText = null;

	// 開催文字演出
	[SerializeField, Header("開催文字エフェクト")] private OpenProduction openProduction = null;

	// 優勝文字演出
	[SerializeField, Header("優勝文字エフェクト")] private ParticleSystem victoryTextEffect = null;

	// 優勝演出
	[SerializeField, Header("優勝演出")] private VictoryProduction victoryProduction = null;

	// 対戦開始演出
	[SerializeField, Header("対戦開始演出")] private BattleStartProduction battleStartProduction = null;

	// 敗退演出
	[SerializeField, Header("敗退演出")] private LoseProduction loseProduction = null;

	// ナビゲート
	[SerializeField, Header("ナビゲーターアンカー")] private Transform navigatorAnchor = null;
	[SerializeField, Header("ナビゲーター背景")] private tk2dSpriteController navigatorBack = null;
	private bool showDescOpenTournament;

	[SerializeField, Header("ヘルプ")] private SimpleDialogBase helpDialog = null;

	private Color colorTemp;
	public GameObject[] debugBtnList;

	// 学校名ルーレット
	private static Action ie;
	/// <summary>
	/// Names still circling in the roulette, kept parallel to schoolNoList;
	/// OnStopRouletteSchoolName removes one pair per stopped slot.
	/// </summary>
	private List<string> schoolNameList = new List<string>();
	/// <summary>
	/// Slot numbers still in the roulette, index-aligned with schoolNameList.
	/// </summary>
	private List<int> schoolNoList = new List<int>();

	// トーナメント参加学校
	private TournamentPtSchoolData[] tournamentPtSchoolDataList = new TournamentPtSchoolData[8];

	/// <summary>
	/// PlayerPrefs key prefix; the slot number is appended, giving keys such as PREF_SCHOOL_RANK3.
	/// </summary>
	private string PREF_SCHOOL_RANK = "PREF_SCHOOL_RANK";

	/// <summary>
	/// Working copy of one participant while a bracket is drawn; rank 1 marks a school whose
	/// prefecture matches an earlier school in the list.
	/// </summary>
	public struct TournamentPtSchoolData {
		public SchoolData.SchoolTeamData schoolTeamData;
		public int rank;
	}

//--------------------------------------------------------

	private void OnEnable() {

		// Cleared before anything else because the date checks below may set it again, and the
		// bracket code reads it on this visit only.
		isAlreadyFinishNextTournament = false;

		// Registers LayerEnd as the current layer callback; IsActive compares against it, so
		// buttons stay dead until this runs.
		OpenLayer();

		Init();

		// Lines hold animation state from the previous visit, so every round's lines are reset
		// before new results are applied.
		for (int i = 0; i < tournamentLineList.Count; i++) {
			for (int k = 0; k < tournamentLineList[i].line.Length; k++) {
				tournamentLineList[i].line[k].Reset();
			}
		}

		// 初期化

		for (int i = 0; i < schoolData.Length; i++) {
			// Blank placeholders with no name or prefecture until Resume fills the real data.
			schoolData[i].SetData(i, string.Empty, 0, 0, ClickSchoolBtn, OnStopRouletteSchoolName, false, true, GameSaveData.GetNowTournamentType());
		}

		// Unset until a later step decides; CheckShowStartBtn treats anything other than
		// NEW_TOURNAMENT or NEXT_TOURNAMENT as open for its own choice.
		startBtnType = StartBtnType.MAX;

		// Returning from a match skips the server call: the result is already in the save data,
		// and Resume settles it.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME)) {

			// バトル後

			Resume();

			// Stopping everything and restarting the tournament BGM gives a fresh start after the
			// match music.
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0f, 0.85f, 1f, 0f);

		} else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT)) {

			// マイ校登録後

			for (int i = 0; i < 4; i++) {

				// Clears the tournament-use flag on own schools 0 to 3 so that only the one just
				// chosen stays marked.
				SchoolData.SetIsUseTournament(i, false, SchoolData.DataType.OWN, true);
			}

			// Copies the chosen school into slot 0 of TOURNAMENT_OWN, the source
			// InitTournamentData later copies into bracket slot 0.
			SchoolData.SetIsUseTournament(SchoolData.GetSelectSchoolNo(2), true, SchoolData.DataType.OWN, true);
			SchoolData.SetSchoolData(SchoolData.GetSchoolData(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN), 0, SchoolData.DataType.TOURNAMENT_OWN, false);

			// The player's prefecture comes from the network profile, not from the edited school,
			// and drives the tournament name.
			SchoolData.SetPrefectures(0, SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE), SchoolData.DataType.TOURNAMENT_OWN, true);
			Debug.Log("県 = " + SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE));

			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0f, 0.425f, 1f, 0f);

			Resume();

		} else {

			// Music is left alone when the tournament BGM is already running, so a reload does not
			// restart it.
			if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TOURNAMENT)) {
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			}

			// All other entries need rivals and a date check from the server before anything is
			// drawn.
			FindRivalCompetition();
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}
	/// <summary>
	/// Asks the server for rival data, stores any rivals it gets in SchoolData, then compares the
	/// server clock with the saved tournament dates to decide whether the player forfeits,
	/// advances, starts fresh, or just continues. Ends by playing the opening production or calling
	/// Resume.
	/// </summary>
	public void FindRivalCompetition() {

		// 試合開始

		SingletonCustom<NiftyNetwork>.Instance.CallFindRivalCompetition(NiftyNetwork.COMPETITION.PREFECTURAL, (NiftyNetwork.ReturnData _data) => {

			// On failure the dialog offers Title or Retry; Retry calls this method again, so the
			// scene can loop until a request succeeds.
			if (_data.result == NiftyNetwork.RESULT.FALSE) {

				Debug.Log("通信失敗");

				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました" + Environment.NewLine + "通信環境のよい場所" + Environment.NewLine + "でお試しください",
														DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "タイトル", "リトライ" }),
														DM.PARAM_LIST.CALL_BACK, DM.List(new Action[] { () => {

															SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
														}, () => {

															FindRivalCompetition();
														} }));

			} else {

				// 通信成功

				Debug.Log("通信成功");

				// Rival data is written only when the save data reports that opponents are needed
				// for the server clock; otherwise the stored schools are kept.
				if (GameSaveData.CheckNeedTournamentOpponent(SingletonCustom<NiftyNetwork>.Instance.GetClock()) != GameSaveData.TournamentType.MAX) {
				
					// 対戦相手データを引っ張ってきた
					Debug.Log("対戦相手データを引っ張ってきた");

					// Fills bracket source slots 1 to 7; slot 0 belongs to the player. A missing
					// or nameless rival entry gets a generated dummy school, so all seven slots
					// are always filled.
					for (int j = 0; j < 7; j++) {

						if (j < SingletonCustom<NiftyNetwork>.Instance.rivalDataList.Length && SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].schoolName != null) {

							SchoolData.RestoreServerDatas(j + 1, SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].schoolName, SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].uniformNo,
														  SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].teamData, SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].foundationDay,
														  SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].address, SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].tactics,
														  SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].totalWin,
														  SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].totalLose,
														  SingletonCustom<NiftyNetwork>.Instance.rivalDataList[j].totalDraw, SchoolData.DataType.TOURNAMENT);

						} else {
						
							// ダミーデータ作成
							SchoolData.CreateTournamentDamySchoolData(-1);

							SchoolData.SetSchoolData(SchoolData.GetTournamentDamySchoolData(), j + 1, SchoolData.DataType.TOURNAMENT, false);
						}
					}

					// Re-applies the profile prefecture to the player's own entry after the rivals
					// are stored.
					SchoolData.SetPrefectures(0, SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE), SchoolData.DataType.TOURNAMENT_OWN, true);
				}

				// Reached when a next-tournament open day has arrived on the server clock; each
				// branch below handles one state the player can be in at that point.
				if (GameSaveData.CheckNextTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {

					// Still entered, not lost, and no final result in the 0..1 range: the day
					// changed before the bracket finished, so the pending match becomes a forfeit
					// loss.
					if (GameSaveData.IsTournamentPt() && !GameSaveData.IsTournamentLose() && !CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true)) {
						Debug.Log("大会の途中で日をまたいだので敗退");

						Battlefield();

					} else if (GameSaveData.IsTournamentPt() && CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true) && !GameSaveData.IsTournamentBattled(2, 0, GameSaveData.TournamentType.MAX)) {

						// The final has a result but is not yet marked battled, meaning it was won
						// or lost on the previous day and its animation has not run.
						if (GameSaveData.CheckNextTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {

							startBtnType = StartBtnType.NEXT_TOURNAMENT;
						}

						//（デバッグ用）経過時間チェック
						Debug.Log("参加日数 = " + (int)GameSaveData.GetNowTournamentType() + "日" + Environment.NewLine + "経過日数 = " + GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
						// Elapsed days minus the current type value: for example 3 elapsed days
						// with type value 1 gives 2, which counts as the next tournament already
						// being over, so the button becomes a notice.
						if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)GameSaveData.GetNowTournamentType() >= 2) {

							Debug.Log("既に次の大会が終わっている");
							isAlreadyFinishNextTournament = true;
							startBtnType = StartBtnType.LOSE;
						}

					} else if (GameSaveData.CheckStartTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {
						
						// On a new start day a player still entered has skipped past a tournament:
						// the type moves up by one and the bracket will be a forfeit.
						if (GameSaveData.IsTournamentPt() && !GameSaveData.IsTournamentLose()) {

							// 2日後にトーナメント開始で1日後の場合

							Debug.Log("既に次の大会が終わっている");

							// Saved with the flag true, so the step survives a restart.
							GameSaveData.SetNowTournamentType(GameSaveData.GetNowTournamentType() + 1, true);

							isAlreadyFinishNextTournament = true;
							startBtnType = StartBtnType.NEW_TOURNAMENT;

						} else {
						
							// 初回

							Debug.Log("新しい大会へ進める");

							// 大会データリセット
							GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);

							// 大会データ初期化
							GameSaveData.SetTournamentPt(true, true);
							// Records today as the open day, the reference for all later
							// elapsed-day checks.
							GameSaveData.SetTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock(), true);

							// Cleared so the intro plays the opening production once the new
							// bracket is drawn.
							isPlayOpenProduction = false;
						}

					} else if (GameSaveData.IsTournamentLose()) {

						Debug.Log("敗退している");

						// 敗退メッセージ
						isShowMessageNewTournament = true;

					} else {

						// Remaining case: the player won and the next tier opens today, so the
						// type advances by one.
						Debug.Log("次の大会へ進める");

						isPlayOpenProduction = false;

						GameSaveData.SetNowTournamentType(GameSaveData.GetNowTournamentType() + 1, true);

						//（デバッグ用）経過時間チェック
						Debug.Log("参加日数 = " + (int)GameSaveData.GetNowTournamentType() + "日" + Environment.NewLine + "経過日数 = " + GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
						// Same elapsed-day test as the final-day branch, but a gap of 1 is already
						// too late here; for example 2 days elapsed at type value 1 gives 1.
						if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)GameSaveData.GetNowTournamentType() >= 1) {

							Debug.Log("既に次の大会が終わっている");
							isAlreadyFinishNextTournament = true;
							startBtnType = StartBtnType.LOSE;
						}
					}

				} else if (GameSaveData.IsTournamentLose()) {

					Debug.Log("敗退している");

					// 敗退メッセージ
					isShowMessageNewTournament = true;

				} else if (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true) && GameSaveData.IsTournamentBattled(2, 0, GameSaveData.TournamentType.MAX)) {

					Debug.Log("優勝している");

					// 次の大会へメッセージ
					isShowMessageNextTournament = true;

				} else {

					Debug.Log("大会中");
				}

				// イベント開始時の場合

				Debug.Log("イベント開始時の場合");

				// Read after the branches above, because they may have advanced the type.
				showTounamentType = GameSaveData.GetNowTournamentType();

				// A prefectural tournament whose opponents are not drawn yet plays the opening
				// production with its third argument true and skips Resume here; every other state
				// calls Resume at once.
				if (showTounamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE && !GameSaveData.IsLoadTournamentOpponent(showTounamentType)) {

					ShowTouenamentName();

					isPlayOpenProduction = true;
					openProduction.Play(0f, headLineText.text, true);

				} else {

					// Resume builds the bracket; music only needs its volume restored or starting.
					Resume();

					if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TOURNAMENT)) {
						SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.85f);
					} else {
						SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0f, 0.85f, 1f, 0f);
					}
				}
			}
		});
	}
	/// <summary>
	/// Layer-close handler: leaves for the event select scene unless native ad 0 is showing.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		if (!AdManager.Instance.IsShowNativeAd(0)) {

			ReturnScene();
		}
	}
	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}
	/// <summary>
	/// Delegate equality holds only when the current callback is this instance's LayerEnd, so
	/// buttons react only while no other layer has pushed a callback on top.
	/// </summary>
	private bool IsActive() {
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}
	private bool IsButtonActive() {
		return IsActive();
	}
	/// <summary>
	/// Captures layout values once, before ShowTouenamentName first changes them.
	/// </summary>
	private void Init() {
		if (init) return;
		init = true;

		// 大会名

		headLineBackWidth = headLineBack.DimensionsX;
		headLineBallDefPos = headLineBall.transform.localPosition;
	}
	/// <summary>
	/// Draws a new bracket for showTounamentType if none is saved: copies participants, sorts them
	/// by prefecture, places them in eight slots, saves names and ranks, and prepares the roulette.
	/// Returns true only when it drew a bracket, which Resume uses to choose the school display
	/// mode.
	/// </summary>
	private bool InitTournamentData() {

		if (!GameSaveData.IsLoadTournamentOpponent(showTounamentType)) {

			// 対戦学校データ

			// 自分の学校データをコピーする
			SchoolData.SetSchoolData(0, SchoolData.DataType.TOURNAMENT_OWN, 0, SchoolData.DataType.TOURNAMENT, true);

			// Slot i of this array holds the index into tournamentPtSchoolDataList of the school
			// placed in bracket slot i.
			int[] tournamentSchoolNo = { 0, 1, 2, 3, 4, 5, 6, 7 };

			// 対戦リスト

			var schoolNoList0 = new List<int>();		// 同県
			var schoolNoList1 = new List<int>();		// 別県
			var schoolNoList2 = new List<int>();		// 参加学校No

			// 参加校データ取得

			int sameSchoolNoNum = 0;
			// Copies all eight TOURNAMENT schools, with the player at index 0, and clears ranks
			// before classification.
			for (int i = 0; i < tournamentPtSchoolDataList.Length; i++) {

				// Lazily allocates the team data so later visits reuse the same objects.
				if (tournamentPtSchoolDataList[i].schoolTeamData == null) tournamentPtSchoolDataList[i].schoolTeamData = new SchoolData.SchoolTeamData();
				tournamentPtSchoolDataList[i].schoolTeamData.Copy(SchoolData.GetSchoolData(i, SchoolData.DataType.TOURNAMENT), true);
				tournamentPtSchoolDataList[i].rank = 0;
			}

			// 大会参加校リストを作成
			for (int i = 0; i < tournamentPtSchoolDataList.Length; i++) {

				// A school already flagged as a prefecture duplicate goes to schoolNoList2 instead
				// of the main list.
				if (tournamentPtSchoolDataList[i].rank == 1) {

					// 3位除外対象リスト
					schoolNoList2.Add(i);

				} else {

					tournamentPtSchoolDataList[i].rank = 0;
					schoolNoList0.Add(i);

					// Flags only the first later school sharing this prefecture. Example with
					// prefectures A,A,B,A: index 0 flags 1; 1 is flagged; 2 finds none; 3 is
					// unflagged, joins the main list and scans onward.
					for (int k = i; k < tournamentPtSchoolDataList.Length; k++) {

						if (i == k)continue;

						// Each flag raises sameSchoolNoNum, which switches on the pairing below.
						if (tournamentPtSchoolDataList[i].schoolTeamData.prefectures == tournamentPtSchoolDataList[k].schoolTeamData.prefectures) {

							tournamentPtSchoolDataList[k].rank = 1;
							sameSchoolNoNum++;
							break;
						}
					}
				}
			}

			// 地方大会
			if (sameSchoolNoNum > 0 && GameSaveData.CheckNowTournamentType(GameSaveData.TournamentType.REGIONAL_COMPE)) {

				// The pairing runs only in regional tournaments with at least one shared
				// prefecture. Both lists are shuffled first, so picking from the end is random.
				var tempArray = schoolNoList0.ToArray();
				tempArray = Shuffle(tempArray);
				schoolNoList0.Clear();
				schoolNoList0.AddRange(tempArray);

				tempArray = schoolNoList2.ToArray();
				tempArray = Shuffle(tempArray);
				schoolNoList2.Clear();
				schoolNoList2.AddRange(tempArray);

				// -1 marks an empty slot; CheckCanSelectedSchool stops scanning at the first -1.
				for (int i = 0; i < tournamentSchoolNo.Length; i++) {
					tournamentSchoolNo[i] = -1;
				}

				// Builds four pairs in slots (0,1), (2,3), (4,5), (6,7). The first member comes
				// from the main list; its opponent is taken from the duplicate list when possible,
				// else from main-list entries below the picked one.
				for (int i = 0; i < 4; i++) {
					for (int k = schoolNoList0.Count - 1; k >= 0; k--) {

						// 既に選んだ場合
						if (!CheckCanSelectedSchool(schoolNoList0[k], tournamentSchoolNo, i)) continue;

						// 同県を選出
						tournamentSchoolNo[i * 2] = schoolNoList0[k];
						Debug.Log(tournamentSchoolNo[i * 2] + "が");
						schoolNoList0.RemoveAt(k);

						// 参加校から選出
						if (schoolNoList2.Count > 0) {
							for (int j = schoolNoList2.Count - 1; j >= 0; j--) {

								// 既に選んだ場合
								if (!CheckCanSelectedSchool(schoolNoList2[j], tournamentSchoolNo, i)) continue;

								// 別県を被らないように選出
								tournamentSchoolNo[i * 2 + 1] = schoolNoList2[j];
								Debug.Log(schoolNoList2[j] + "と戦う");
								schoolNoList2.RemoveAt(j);
								break;
							}
						}

						// 同県から対戦相手を選出
						if (tournamentSchoolNo[i * 2 + 1] == -1) {
							// Searches only indices below k, so the school just placed at k
							// (already removed) cannot be picked again.
							for (int j = k - 1; j >= 0; j--) {

								// 既に選んだ場合
								if (!CheckCanSelectedSchool(schoolNoList0[j], tournamentSchoolNo, i)) continue;

								// 別県を被らないように選出
								tournamentSchoolNo[i * 2 + 1] = schoolNoList0[j];
								Debug.Log(schoolNoList0[j] + "と戦う");
								schoolNoList0.RemoveAt(j);
								break;
							}
						}
						// One first member per pair: the break leaves the k loop after the first
						// school that passes the check.
						break;
					}
				}

				//　入れ替え
				for (int i = 0; i < tournamentSchoolNo.Length / 2; i++) {
					// Random.Range with int bounds excludes the top, so 0..99 gives 51 chances in
					// 100 of swapping the pair's order.
					if (UnityEngine.Random.Range(0, 100) <= 50) {
						CalcManager.mCalcInt = tournamentSchoolNo[i * 2];
						tournamentSchoolNo[i * 2] = tournamentSchoolNo[i * 2 + 1];
						tournamentSchoolNo[i * 2 + 1] = CalcManager.mCalcInt;
					}
				}
				// With the same odds, swaps the top half (slots 0-3) with the bottom half (4-7).
				if (UnityEngine.Random.Range(0, 100) <= 50) {
					int[] tempIndex = new int[4];
					tempIndex[0] = tournamentSchoolNo[0];
					tempIndex[1] = tournamentSchoolNo[1];
					tempIndex[2] = tournamentSchoolNo[2];
					tempIndex[3] = tournamentSchoolNo[3];
					tournamentSchoolNo[0] = tournamentSchoolNo[4];
					tournamentSchoolNo[1] = tournamentSchoolNo[5];
					tournamentSchoolNo[2] = tournamentSchoolNo[6];
					tournamentSchoolNo[3] = tournamentSchoolNo[7];
					tournamentSchoolNo[4] = tempIndex[0];
					tournamentSchoolNo[5] = tempIndex[1];
					tournamentSchoolNo[6] = tempIndex[2];
					tournamentSchoolNo[7] = tempIndex[3];
				}
				// Then, within each half, may swap its two pairs, so each pair's position is
				// randomised as well.
				for (int i = 0; i < 2; i++) {
					if (UnityEngine.Random.Range(0, 100) <= 50) {
						int[] tempIndex = new int[2];
						tempIndex[0] = tournamentSchoolNo[i * 4];
						tempIndex[1] = tournamentSchoolNo[i * 4 + 1];
						tournamentSchoolNo[i * 4] = tournamentSchoolNo[i * 4 + 2];
						tournamentSchoolNo[i * 4 + 1] = tournamentSchoolNo[i * 4 + 3];
						tournamentSchoolNo[i * 4 + 2] = tempIndex[0];
						tournamentSchoolNo[i * 4 + 3] = tempIndex[1];
					}
				}

			} else {

				// シャッフル
				for (int i = 0; i < tournamentSchoolNo.Length; i++) {
					// Without shared prefectures the slots are a plain random permutation of 0 to
					// 7.
					tournamentSchoolNo[i] = i;
				}
				tournamentSchoolNo = Shuffle(tournamentSchoolNo);
			}

			// 校名保存
			schoolNameList.Clear();
			// Writes each drawn school into its bracket slot and saves its rank under the slot's
			// PlayerPrefs key, which Resume reads back.
			for (int i = 0; i < 8; i++) {

				SchoolData.SetSchoolData(tournamentPtSchoolDataList[tournamentSchoolNo[i]].schoolTeamData, i, SchoolData.DataType.TOURNAMENT, true);
				PlayerPrefs.SetInt(PREF_SCHOOL_RANK + i, tournamentPtSchoolDataList[tournamentSchoolNo[i]].rank);
				schoolNameList.Add(SchoolData.GetSchoolData(i, SchoolData.DataType.TOURNAMENT).schoolName);

				// Index 0 is the player's school, so the slot it lands in becomes the player's
				// bracket number.
				if (tournamentSchoolNo[i] == 0) {
					mySchoolPtNo = i;
				}
			}

			// ルーレット用データ
			schoolNoList.Clear();
			// Roulette pool of slot numbers 0 to 7, parallel to schoolNameList.
			for (int i = 0; i < 8; i++) {
				schoolNoList.Add(i);
			}

			// A player who has already lost gets 8, a number matching no slot, so no school is
			// highlighted as the player's.
			if (GameSaveData.IsTournamentLose()) {
				mySchoolPtNo = 8;
			}
			GameSaveData.SetTournamentPtNo(mySchoolPtNo, showTounamentType, true);
			GameSaveData.SetLoadTournamentOpponent(true, showTounamentType, true);

			for (int i = 0; i < schoolData.Length; i++) {
				// The third argument grows by 2 per slot (5, 7, 9...), the only per-slot
				// difference in the roulette settings.
				schoolData[i].SetRouletteData(i, schoolNameList[i], 5 + i * 2, schoolNameList.ToArray(), schoolNoList.ToArray());
			}

			// A missed tournament produces a bracket but no intro: the player's first match is
			// recorded as a forfeit instead.
			if (isAlreadyFinishNextTournament) {
				// 不戦敗
				Battlefield();

				// Sets a notice button only if the date checks left it unset.
				if (startBtnType == StartBtnType.MAX) {
					startBtnType = StartBtnType.LOSE;
				}
			} else {
				StartCoroutine(_ShowDescOpenTournament());
			}

			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns false when school _no shares a prefecture with any filled slot in pairs 0 to
	/// _nowIndex. From pair 2 on (_nowIndex*2 &gt;= 4) it always returns true, so only the top half
	/// is kept free of same-prefecture schools.
	/// </summary>
	private bool CheckCanSelectedSchool(int _no, int[] _list, int _nowIndex) {
		if (_nowIndex * 2 >= 4) return true;

		for (int i = 0; i < (_nowIndex + 1) * 2; i++) {

			// Slots fill left to right, so the first -1 ends the filled part.
			if (_list[i] == -1) {
				return true;
			}

			if (tournamentPtSchoolDataList[_no].schoolTeamData.prefectures == tournamentPtSchoolDataList[_list[i]].schoolTeamData.prefectures) {
				Debug.Log("都道府県が同じ : [" + _no + "] " + OnlineUserData.AddressList[tournamentPtSchoolDataList[_no].schoolTeamData.prefectures] + " : _list[" + i + "] = " + OnlineUserData.AddressList[tournamentPtSchoolDataList[_list[i]].schoolTeamData.prefectures]);

				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// Builds the visible bracket: sets the header, draws a new bracket if needed, fills every
	/// school panel, settles stored results, picks the start button mode and opens any pending
	/// message.
	/// </summary>
	private void Resume() {

		navigatorBack.gameObject.SetActive(false);

		showTounamentType = GameSaveData.GetNowTournamentType();
		ShowTouenamentName();

		// Both branches pass the same data; only the seventh argument differs, true when a bracket
		// was just drawn with no forfeit pending, false otherwise.
		if (InitTournamentData()) {

			for (int i = 0; i < schoolData.Length; i++) {
				schoolData[i].SetData(i, SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
									  SchoolData.GetPrefectures(i, SchoolData.DataType.TOURNAMENT),
									  PlayerPrefs.GetInt(PREF_SCHOOL_RANK + i, 0),
									  ClickSchoolBtn, OnStopRouletteSchoolName,
									  i == GameSaveData.GetTournamentPtNo(showTounamentType),
									  true && !isAlreadyFinishNextTournament, GameSaveData.GetNowTournamentType());
			}

		} else {
		
			for (int i = 0; i < schoolData.Length; i++) {
				schoolData[i].SetData(i, SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
									  SchoolData.GetPrefectures(i, SchoolData.DataType.TOURNAMENT),
									  PlayerPrefs.GetInt(PREF_SCHOOL_RANK + i, 0),
									  ClickSchoolBtn, OnStopRouletteSchoolName,
									  i == GameSaveData.GetTournamentPtNo(showTounamentType),
									  false, GameSaveData.GetNowTournamentType());
			}
		}

		// Must run before CheckShowStartBtn: settling results may mark the tournament lost, which
		// decides the button.
		UpdateTouenamentData();
		// Line and lose animations start one second later, after each panel has received its data
		// and delays.
		Invoke(nameof(StartBattleResultAnimation), 1f);

		CheckShowStartBtn();

		// Messages flagged during the date checks open only now, on top of the built bracket.
		if (isShowMessageNewTournament) {
			isShowMessageNewTournament = false;
			ShowMessageNewTournament();
		}
		if (isShowMessageNextTournament) {
			isShowMessageNextTournament = false;
			ShowMessageNextTournament();
		}
	}
	/// <summary>
	/// Plays the opening production unless it already ran, shows the navigator until a touch, then
	/// starts the name roulette or leaves for school selection. The _showNavigator argument is not
	/// read.
	/// </summary>
	private IEnumerator _ShowDescOpenTournament(bool _showNavigator = false) {

		// Set before playing, so a second run of this coroutine skips the production.
		if (!isPlayOpenProduction) {
			isPlayOpenProduction = true;
			openProduction.Play(0f, headLineText.text, false);

			while (openProduction.IsPlay()) {
				yield return null;
			}
		}

		// Darkens the screen, shows the character with a random tournament-start line, waits 1.5
		// seconds, then waits for a touch.
		if (isShowStartNavigater) {

			// 開始ナビゲーター

			navigatorBack.ColorA = 0f;
			navigatorBack.gameObject.SetActive(true);

			SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.425f);

			// 画面暗く
			yield return new WaitForSeconds(Fade(navigatorBack, 0.5f));

			// キャラクター表示
			SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_1, 1f, true, 0.5f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));

			// セリフ
			TournamentManagerWordList.GetRandomTournamentStart();
			SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word, 0.75f);
			SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice, false, 0f, 1f, 1f, 0.75f, false);

			// 文字演出待
			yield return new WaitForSeconds(1.5f);

			// タッチするまで待つ
			while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)) {
				yield return null;
			}
		}

		// With isStartRoulette false the scene changes and the roulette never starts.
		if (!isStartRoulette) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);

		} else {

			// キャラクター非表示
			SingletonCustom<CharacterManager>.Instance.Hide(0f, true, 0.5f);
			SingletonCustom<CharacterManager>.Instance.HideWord();

			SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.85f);

			// 画面明るく
			yield return new WaitForSeconds(Fade(navigatorBack, 0f));

			StartCoroutine(_CheckStopSchoolNameRoulette());
		}
	}
	/// <summary>
	/// Shows the navigator with a random win line after _delay seconds, waits for any review dialog
	/// to close and for a touch, then fades back and hides the overlay.
	/// </summary>
	private IEnumerator _ShowNavigatorQuoteWin(float _delay) {

		navigatorBack.ColorA = 0f;
		navigatorBack.gameObject.SetActive(true);

		// The delay lets the bracket animation of the won match finish first.
		yield return new WaitForSeconds(_delay);

		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.425f);

		// 画面暗く
		yield return new WaitForSeconds(Fade(navigatorBack, 0.5f));

		// キャラクター表示
		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_1, 1f, true, 0.5f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));

		// セリフ
		TournamentManagerWordList.GetRandomWin();
		SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word, 0.75f);
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice, false, 0f, 1f, 1f, 0.75f, false);

		// 文字演出待
		yield return new WaitForSeconds(1.5f);

		// The touch wait starts only after the review dialog closes, so a touch meant for the
		// dialog does not also dismiss the navigator.
		if (ReviewDialog.IsOpen()) {
			while (ReviewDialog.IsOpen()) {
				yield return null;
			}
		}

		// タッチするまで待つ
		while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)) {
			yield return null;
		}

		// キャラクター非表示
		SingletonCustom<CharacterManager>.Instance.Hide(0f, true, 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();

		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.85f);

		// 画面明るく
		yield return new WaitForSeconds(Fade(navigatorBack, 0f));

		navigatorBack.gameObject.SetActive(false);
	}
	/// <summary>
	/// Starts every slot's name roulette after half a second, then waits until none is still
	/// animating before hiding the dark overlay.
	/// </summary>
	private IEnumerator _CheckStopSchoolNameRoulette() {

		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < schoolData.Length; i++) {
			schoolData[i].StartRoulette();
		}

		bool stopRoulette;

		do {
			// On finding one slot still running, it yields a frame and rescans from slot 0; the
			// loop ends after a full pass finds none running.
			stopRoulette = true;
			for (int i = 0; i < schoolData.Length; i++) {
				if (schoolData[i].IsRouletteAnimation()) {
					stopRoulette = false;
					yield return null;
					break;
				}
			}
		} while (!stopRoulette);

		navigatorBack.gameObject.SetActive(false);
	}

	// 優勝文字演出
	public IEnumerator _PlayVictoryTextEffect(float _delay) {

		// Fired with a delay so the effect and its two sound effects line up with the bracket
		// animation.
		yield return new WaitForSeconds(_delay);

		victoryTextEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SLIDE_IN);
	}

	// トーナメント名
	private void ShowTouenamentName() {

		// Sets the header text before the production that reads headLineText.text.
		headLineText.text = CheckTournamentName(showTounamentType);
		// Widens the header for names longer than four characters: extra = (length - 4) * fontSize
		// * 0.1. For 7 characters at font size 10, extra is 3, the back grows by 3 and the ball
		// moves left by 1.5 to stay centred.
		if (headLineText.text.Length >= 4) {
			CalcManager.mCalcFloat = (headLineText.text.Length - 4) *(headLineText.fontSize * 0.1f);
			headLineBack.DimensionsX = headLineBackWidth + CalcManager.mCalcFloat;
			headLineBall.transform.SetLocalPositionX(headLineBallDefPos.x - CalcManager.mCalcFloat * 0.5f);
		}

		// The background colour is indexed by the type's int value, so backGroundColor needs one
		// entry per tournament type.
		backGround.color = backGroundColor[(int)showTounamentType];

		// The map is shown only during the national tournament.
		japanMap.gameObject.SetActive(showTounamentType == GameSaveData.TournamentType.NATIONAL_COMPE);
	}

	/// <summary>
	/// Rebuilds who advanced in each round from saved results and gives each line its scores.
	/// Matches saved as battled appear at once; matches that have a result but no battled flag are
	/// animated, and may record a loss, a win or the championship. Matches not yet played are
	/// filled with generated scores once the player's match in that round has a result or the
	/// player has lost.
	/// </summary>
	private void UpdateTouenamentData() {

		tournamentSchoolList.Clear();
		tournamentSchoolList.Add(new int[8]);
		tournamentLineAnimaDelay = 0f;

		// Round 0 starts with every slot in its own position.
		for (int j = 0; j < tournamentSchoolList[0].Length; j++) {
			tournamentSchoolList[0][j] = j;
		}

		for (int i = 0; i < tournamentLineList.Count; i++) {

			// The next round's array is 8 / ((i+1)*2) long with integer division: 4, 2, then 8/6 =
			// 1 for the final.
			tournamentSchoolList.Add(new int[(8 / ((i + 1) * 2))]);

			for (int k = 0; k < tournamentSchoolList[tournamentSchoolList.Count - 1].Length; k++) {
				tournamentSchoolList[tournamentSchoolList.Count - 1][k] = -1;
			}

			for (int j = 0; j < tournamentLineList[i].line.Length; j++) {

				// Results already shown on an earlier visit are redrawn without animation.
				if (GameSaveData.IsTournamentBattled(i, j, showTounamentType)) {

					winSchoolNo = GameSaveData.GetTournamentBattleResult(i, j);
					// The winner of match j is entry j*2 + winSchoolNo of the round; (winSchoolNo
					// + 1) % 2 picks the other entry as the loser.
					tournamentSchoolList[i + 1][j] = tournamentSchoolList[i][j * 2 + winSchoolNo];
					schoolData[tournamentSchoolList[i][j * 2 + ((winSchoolNo + 1) % 2)]].Lose(false);
					tournamentLineList[i].line[j].SetData(GameSaveData.GetTournamentResultPoint(0, i, j, showTounamentType),
														  GameSaveData.GetTournamentResultPoint(1, i, j, showTounamentType),
														  false, tournamentSchoolList[i + 1][j] == GameSaveData.GetTournamentPtNo(), 0f);

					// Resetting the delay here keeps later new animations from waiting behind
					// matches already shown.
					tournamentLineAnimaDelay = 0f;

				} else {

					// A result of 0 or 1 that is not yet marked battled has just been decided, so
					// its consequences are applied once here before the battled flag is set below.
					if (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(i, j, showTounamentType), 0, 1, true)) {
						winSchoolNo = GameSaveData.GetTournamentBattleResult(i, j);

						// A winner other than the player's slot in this match is handled as the
						// player's defeat.
						if (tournamentSchoolList[i][j * 2 + winSchoolNo] != GameSaveData.GetTournamentPtNo()) {

							// 負けた場合
							Debug.Log("敗退");
							loseProduction.SetData(i + 1, j + 1, SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(), SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT));

							// Loss saves: marked lost, entry withdrawn, streaks reset, and the
							// four own schools released for the next entry.
							GameSaveData.SetTournamentLose(true, true);
							GameSaveData.SetTournamentPt(false, true);

							// 連勝数リセット
							for(int resetIndex = 2; resetIndex >= 0; --resetIndex){
								// Resets streaks for indices 2 down to the current type's value;
								// with a current value of 1, indices 2 and 1 are reset.
								if (resetIndex < (int)showTounamentType) break;

								Debug.Log(resetIndex + " : 連勝データ初期化");
								GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)resetIndex);
							}

							// 編集校リセット
							for (int j2 = 0; j2 < 4; j2++) {
								SchoolData.SetIsUseTournament(j2, false, SchoolData.DataType.OWN, true);
							}

						} else if (GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX) == 2) {

							// 勝って最終回の場合
							Debug.Log("優勝");

							// 優勝文字
							StartCoroutine(_PlayVictoryTextEffect(3f));

							// 優勝回数加算
							GameSaveData.AddTournamentVictoryNum(1, showTounamentType, false);

							// 連勝数加算
							GameSaveData.AddTournamentContinuityVictoryNum(1, showTounamentType, true);

							// The victory production starts at 4.5 seconds, after the text effect
							// at 3, and opens the next-tournament message when it ends.
							victoryProduction.Play(4.5f, headLineText.text, () => {

								ShowMessageNextTournament();
							});

							// 報酬
							if (showTounamentType == GameSaveData.TournamentType.NATIONAL_COMPE) {

								// The reward is the first key in BAT_REWORD_UNLOCK_DESC's key
								// collection, copied into an array to read it by index.
								int[] keys = new int[GameDataParams.BAT_REWORD_UNLOCK_DESC.Count];
								GameDataParams.BAT_REWORD_UNLOCK_DESC.Keys.CopyTo(keys, 0);
								GameSaveData.AddBatHaveNum(keys[0], 1, true, GameSaveData.BAT_COLOR_TYPE.COLOR_0);

								// 参加解除
								GameSaveData.SetTournamentPt(false, true);
							}
							// Point reward is indexed by the type's int value, for every type
							// including national.
							GameSaveData.AddHavePoint(TournamentRewardDialog.REWARD_POINT[(int)showTounamentType], true);

							// 決勝戦の相手を保存
							if (showTounamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE) {
								// The index 1 - benchNo picks the other side of the final, which
								// is copied into TOURNAMENT slot 8, outside the eight bracket
								// slots.
								SchoolData.SetSchoolData(tournamentSchoolList[i][j * 2 + (1 - GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX))], SchoolData.DataType.TOURNAMENT, 
								                         8, SchoolData.DataType.TOURNAMENT, true);
								
								Debug.Log("決勝戦の相手を保存 : " + SchoolData.GetPrefectures(8, SchoolData.DataType.TOURNAMENT) + "県の" + SchoolData.GetSchoolName(8, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT));
							}

							// The championship counts, but a missed next tournament still ends
							// participation.
							if (isAlreadyFinishNextTournament) {

								// 既に次の大会が終わっている

								Debug.Log("既に次の大会が終わっている");

								GameSaveData.SetTournamentLose(true, true);
								GameSaveData.SetTournamentPt(false, true);
								// 連勝数リセット
								for (int resetIndex = 2; resetIndex >= 0; --resetIndex) {
									// Uses <= instead of <, so the won type's own streak is kept:
									// with a current value of 1, only index 2 is reset.
									if (resetIndex <= (int)showTounamentType) break;

									GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)resetIndex);
								}

								// 編集校リセット
								for (int j2 = 0; j2 < 4; j2++) {
									SchoolData.SetIsUseTournament(j2, false, SchoolData.DataType.OWN, true);
								}

								// A next open day already reached gives NEW_TOURNAMENT; otherwise
								// the button only shows a notice.
								if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {
									startBtnType = StartBtnType.NEW_TOURNAMENT;
								} else {
									startBtnType = StartBtnType.LOSE;
								}
							}

						} else if (!GameSaveData.IsTournamentLose()) {

							// 勝って途中の場合
							StartCoroutine(_ShowNavigatorQuoteWin(i == 0 ? 4.2f : 3.2f));

							// 試合数加算
							GameSaveData.AddTournamentBattleNum(GameSaveData.TournamentType.MAX, 1, true);
						}
						// Logs both scores of the settled match.
						Debug.Log(GameSaveData.GetTournamentResultPoint(0, i, j, showTounamentType) + " - " + GameSaveData.GetTournamentResultPoint(1, i, j, showTounamentType));

						// Animated with the current delay; the fourth argument is true when the
						// winner is the player's slot.
						tournamentLineList[i].line[j].SetData(GameSaveData.GetTournamentResultPoint(0, i, j, showTounamentType),
															  GameSaveData.GetTournamentResultPoint(1, i, j, showTounamentType),
															  true, tournamentSchoolList[i][j * 2 + winSchoolNo] == GameSaveData.GetTournamentPtNo(), tournamentLineAnimaDelay);

					} else if (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(i, -1, showTounamentType), 0, 1, true) || GameSaveData.IsTournamentLose()) {

						// 不戦勝か敗退の場合はランダムに結果を割り出す
						settingPointSeed[0] = MAX_SETTING_POINTS * (SchoolData.GetWinningPercentage(tournamentSchoolList[i][j * 2], SchoolData.DataType.TOURNAMENT) < 0f ? UnityEngine.Random.Range(0f, 0.8f) : SchoolData.GetWinningPercentage(tournamentSchoolList[i][j * 2], SchoolData.DataType.TOURNAMENT));
						// Each side's score bound is 15 times its winning percentage, or 15 times
						// a random 0 to 0.8 when the percentage is negative; a team at 0.6 gets a
						// bound of 9.
						settingPointSeed[1] = MAX_SETTING_POINTS * (SchoolData.GetWinningPercentage(tournamentSchoolList[i][j * 2 + 1], SchoolData.DataType.TOURNAMENT) < 0f ? UnityEngine.Random.Range(0f, 0.8f) : SchoolData.GetWinningPercentage(tournamentSchoolList[i][j * 2 + 1], SchoolData.DataType.TOURNAMENT));
						int tryIndex = 0;
						do {
							// Cubing and then taking the cube root gives back the drawn value
							// apart from rounding, so the score is about the ceiling of a uniform
							// draw: 4.3 becomes 5.
							settingPoints[0] = (int)Mathf.Ceil(Mathf.Pow(Mathf.Pow(UnityEngine.Random.Range(0f, settingPointSeed[0]), 3), (float)1 / 3));
							settingPoints[1] = (int)Mathf.Ceil(Mathf.Pow(Mathf.Pow(UnityEngine.Random.Range(0f, settingPointSeed[1]), 3), (float)1 / 3));
							tryIndex++;
							// After ten tries a tie is broken by adding one point to a random
							// side, so the loop ends at the first tie from then on.
							if (tryIndex >= 10 && settingPoints[0] == settingPoints[1]) {
								if (UnityEngine.Random.Range(0, 100) <= 50) {
									settingPoints[0]++;
								} else {
									settingPoints[1]++;
								}
							}
						} while (settingPoints[0] == settingPoints[1]);

						// Stores the generated scores; GetTournamentBattleResult reads the winner
						// back from them below.
						GameSaveData.SetTournamentBattleResult(settingPoints[0], settingPoints[1], i, j, showTounamentType, false, true);

						tournamentLineList[i].line[j].SetData(GameSaveData.GetTournamentResultPoint(0, i, j, showTounamentType),
															  GameSaveData.GetTournamentResultPoint(1, i, j, showTounamentType),
															  true, false, tournamentLineAnimaDelay);
					} else {
						continue;
					}

					// Marks the match battled so the next visit redraws it without animation or
					// side effects.
					GameSaveData.SetTournamentBattled(true, i, j, showTounamentType, true);
					winSchoolNo = GameSaveData.GetTournamentBattleResult(i, j);

					tournamentSchoolList[i + 1][j] = tournamentSchoolList[i][j * 2 + winSchoolNo];
					// The loser's panel fades out with the same delay as its line.
					schoolData[tournamentSchoolList[i][j * 2 + ((winSchoolNo + 1) % 2)]].Lose(true, tournamentLineAnimaDelay);

					// After a round's last match the delay grows, 3.2 seconds after round 0 and
					// 2.2 after later rounds, so the next round waits.
					if (j == tournamentLineList[i].line.Length - 1) {

						if (i == 0) {
							tournamentLineAnimaDelay += 3.2f;
						} else {
							tournamentLineAnimaDelay += 2.2f;
						}
					}
				}
			}
		}


		// Starts one second after the last queued animation and opens the new-tournament message
		// when it ends.
		loseProduction.Play(tournamentLineAnimaDelay + 1f, () => {

			ShowMessageNewTournament();
		});
	}

	/// <summary>
	/// Called as each slot's roulette stops: removes the stopped name and its slot number from both
	/// pools and sends the smaller pools to every slot so they no longer show that name.
	/// </summary>
	private void OnStopRouletteSchoolName(string _stopSchoolName) {

		// The index is looked up before the name is removed, keeping the two lists aligned; with a
		// duplicate name, the first occurrence goes.
		schoolNoList.RemoveAt(schoolNameList.IndexOf(_stopSchoolName));
		schoolNameList.Remove(_stopSchoolName);

		for (int i = 0; i < schoolData.Length; i++) {

			schoolData[i].SetRouletteNameList(schoolNoList.ToArray(), schoolNameList.ToArray());
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH, false, 0f, 1f, 0.75f, 0f);
	}
	/// <summary>
	/// Chooses the start button's text and mode. Order matters: a pending next or new tournament
	/// wins over a loss, a loss over a played final, and a final result over a rematch.
	/// </summary>
	private void CheckShowStartBtn() {

		// Resets the font size on each call, because the next-tournament text uses a smaller size.
		startBtnText.fontSize = 380;

		if (startBtnType == StartBtnType.NEW_TOURNAMENT || startBtnType == StartBtnType.NEXT_TOURNAMENT) {

			startBtnText.fontSize = 360;
			startBtnText.text = "次の大会へ";

		} else if (GameSaveData.IsTournamentLose()) {

			startBtnText.text = "お知らせ";
			startBtnType = StartBtnType.LOSE;
			Debug.Log("敗退");

		} else if (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, -1, showTounamentType), 0, 1, true)) {

			startBtnText.text = "お知らせ";
			startBtnType = StartBtnType.VICTORY;
			Debug.Log("決勝戦を戦った場合");

		} else if (GameSaveData.GetTournamentBattleResult(-1, -1, showTounamentType) == 2) {

			startBtnText.text = "再試合";
			startBtnType = StartBtnType.RESUME_GAME;

		} else {

			startBtnText.text = "はじめる";
			startBtnType = StartBtnType.START_GAME;
		}
	}
	/// <summary>
	/// Runs through Invoke one second after Resume; the line and panel animations use the delays
	/// given earlier.
	/// </summary>
	private void StartBattleResultAnimation() {
		for (int i = 0; i < tournamentLineList.Count; i++) {
			for (int k = 0; k < tournamentLineList[i].line.Length; k++) {
				tournamentLineList[i].line[k].StartLineAnimation();
			}
		}

		for (int i = 0; i < schoolData.Length; i++) {
			schoolData[i].StartLoseAnimation();
		}
	}
	public void ClickSchoolBtn(int _no) {

		// Every button handler returns early unless this scene's layer is the current one.
		if (!IsButtonActive()) return;

		schoolDetailsDialog.OpenDialog(_no, SchoolData.DataType.TOURNAMENT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Both the back button and LayerEnd leave through here to the event select scene.
	/// </summary>
	private void ReturnScene() {

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
	}

	/// <summary>
	/// Dispatches on startBtnType. For a match it finds the opponent, copies it into
	/// BATTLE_OPPONENT, sets stage and CPU strength from tournament type and winning percentage,
	/// and plays the battle-start production, which then chains to the ad and the scene change.
	/// </summary>
	public void ClickStartBtn() {

		if (!IsButtonActive()) return;

		switch (startBtnType) {

			// Both next-tournament modes reload this scene, so OnEnable runs the date checks
			// again.
			case StartBtnType.NEXT_TOURNAMENT:
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
				break;
			case StartBtnType.NEW_TOURNAMENT:
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
				break;

			case StartBtnType.LOSE:
				ShowMessageNewTournament();
				break;

			case StartBtnType.VICTORY:
				ShowMessageNextTournament();
				break;

			case StartBtnType.START_GAME:
			case StartBtnType.RESUME_GAME:

				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
				GameSaveData.SetSelectInningIndex(0);

				// The bench number decides which side the player takes and which name shows first
				// in the production below.
				GameSaveData.SetTournamentBenchNo(GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX));

				// デバッグ用に確認
				Debug.Log("第" + (int)(GameSaveData.GetTournamentPtNo(GameSaveData.GetNowTournamentType()) / System.Math.Pow(2, (GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX) + 1))) + "試合");
				Debug.Log("バトル回数 = " + GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX));
				Debug.Log("参加番号 = " + GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX));
				Debug.Log("学校番号 = " + ((int)(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) / System.Math.Pow(2, GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX))) + 1 - GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) * 2));
				// Opponent index in the current round = ptNo / 2^battleNum + 1 - benchNo*2. With
				// ptNo 5 in round 0 and bench 1 it is 5 + 1 - 2 = 4; with ptNo 4 and bench 0 it is
				// 5.
				CalcManager.mCalcInt = tournamentSchoolList[GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX)][(int)(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) / System.Math.Pow(2, GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX))) + 1 - GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) * 2];

				SchoolData.SetSchoolData(CalcManager.mCalcInt, SchoolData.DataType.TOURNAMENT, 0, SchoolData.DataType.BATTLE_OPPONENT, false);

				// 当面の相手の勝ち進む確率を検索
				winningPercentage = SchoolData.GetWinningPercentage(0, SchoolData.DataType.BATTLE_OPPONENT);
				// Only values below -1 are replaced by a random 0 to 0.8.
				if (winningPercentage < -1f) winningPercentage = UnityEngine.Random.Range(0f, 0.8f);

				// CPU強さ
				switch (showTounamentType) {

					case GameSaveData.TournamentType.PREFECTURAL_COMPE:
						// ステージ
						if (UnityEngine.Random.Range(0, 100) <= 50) {
							// 51 chances in 100 of area 1, otherwise area 5.
							GameSaveData.SetSelectArea(1, true);
						} else {
							GameSaveData.SetSelectArea(5, true);
						}

						// Prefectural thresholds are 0.8 and 0.5; regional and national use 0.7
						// and 0.3, and national is one step stronger at each level.
						if (winningPercentage >= 0.8f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
						} else if (winningPercentage >= 0.5f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK);
						}
						break;
					case GameSaveData.TournamentType.REGIONAL_COMPE:
						// ステージ
						GameSaveData.SetSelectArea(0, true);

						if (winningPercentage >= 0.7f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
						} else if (winningPercentage >= 0.3f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK);
						}
						break;
					case GameSaveData.TournamentType.NATIONAL_COMPE:
						GameSaveData.SetSelectArea(2, true);

						if (winningPercentage >= 0.7f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_STRONG);
						} else if (winningPercentage >= 0.3f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
						}
						break;
					default:
						break;
				}

				// The CPU copies the opponent school's tactics, stored as an int and cast to the
				// AI enum.
				GameSaveData.SetCpuTacticsType((GameDataParams.AiTacticsType)SchoolData.GetTacticsType(0, SchoolData.DataType.BATTLE_OPPONENT));

				// Round and match numbers are shown 1-based; with bench 0 the player's school is
				// named first, otherwise the opponent is.
				battleStartProduction.Play(GameSaveData.GetTournamentBattleNum(showTounamentType) + 1, GameSaveData.ConvertPtNoToBattleNo(-1, -1, showTounamentType) + 1,
				                               GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) == 0 ?
				                               SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX), SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT) :
				                               SchoolData.GetSchoolName(CalcManager.mCalcInt, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
				                               GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) == 0 ?
				                               SchoolData.GetSchoolName(CalcManager.mCalcInt, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT) :
				                               SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX), SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
				                               GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX), 0f, FinishBattleStartProduction);
			break;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Tells a player who lost how long until the next tournament: 0 or less means it is running,
	/// above 1 gives a day count, exactly 1 means tomorrow. A missed tournament adds its name and
	/// an "ended" line.
	/// </summary>
	private void ShowMessageNewTournament() {

		Debug.Log("次の大会まで" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");

		if (isAlreadyFinishNextTournament) {

			if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {

				// 既に次の大会が終わっている
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType) + "は" + Environment.NewLine + "終了しました" + Environment.NewLine + "次の大会が開催中です");

			} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {

				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType) + "は" + Environment.NewLine + "終了しました" + Environment.NewLine + "次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine + "開催されます" + Environment.NewLine + "今しばらくお待ち下さい");

			} else {

				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType) + "は" + Environment.NewLine + "終了しました" + Environment.NewLine + "次の大会は明日開催されます" + Environment.NewLine + "今しばらくお待ち下さい");
			}

			// Cleared so the "ended" wording appears only once.
			isAlreadyFinishNextTournament = false;

		} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {

			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "次の大会が開催中です");

		} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {

			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine + "開催されます" + Environment.NewLine + "今しばらくお待ち下さい");

		} else {

			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "次の大会は明日開催されます" + Environment.NewLine + "今しばらくお待ち下さい");
		}
	}
	/// <summary>
	/// Message after a win. A missed next tournament names the next tier as already finished;
	/// otherwise the elapsed-day test, national type, or a default "next tier opens tomorrow"
	/// chooses the wording.
	/// </summary>
	private void ShowMessageNextTournament() {

		Debug.Log("大会まで" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");

		if (isAlreadyFinishNextTournament) {

			if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {

				// 既に次の大会が終わっている
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine + "既に終了しています" + Environment.NewLine + "新しい大会が開催中です");

			} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {

				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine + "既に終了しています" + Environment.NewLine + "次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine + "開催されます" + Environment.NewLine + "今しばらくお待ち下さい");

			} else {

				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine + "既に終了しています" + Environment.NewLine + "次の大会は明日開催されます" + Environment.NewLine + "今しばらくお待ち下さい");
			}

			isAlreadyFinishNextTournament = false;

		} else if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)showTounamentType >= 1) {

			// Elapsed days minus the type value of at least 1 means the next tier has already
			// started.
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "次の大会が開催中です");

		} else if (showTounamentType == GameSaveData.TournamentType.NATIONAL_COMPE) {

			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "次の大会は明日開催されます" + Environment.NewLine + "今しばらくお待ち下さい");

		} else {

			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine + "明日開催されます" + Environment.NewLine + "今しばらくお待ち下さい");
		}
	}

	private void FinishBattleStartProduction() {

		// Shows the native ad and leaves for the match only when loading reports back through
		// StartCallBack.
		AdManager.Instance.ShowNativeAd(0, true);
		AdManager.Instance.NativeLoadStart(StartCallBack);
	}
	/// <summary>
	/// Tweens the sprite's alpha to _alpha and returns the duration, so coroutines can yield a
	/// WaitForSeconds of the same length; a negative _time means the 0.5-second default.
	/// </summary>
	private float Fade(tk2dSpriteController _sprite, float _alpha, float _time = -1f) {
		if (_time < 0f) _time = 0.5f;

		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;

		// Stops any running tween on the object first, so a fade in and a fade out cannot overlap.
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));

		return _time;
	}

	// トーナメント名
	private string CheckTournamentName(GameSaveData.TournamentType _typ) {

		// Builds the header name from the player's own prefecture in TOURNAMENT_OWN.
		switch (_typ) {

			case GameSaveData.TournamentType.PREFECTURAL_COMPE:
				return GameDataParams.GetPrefecturalFullName(SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN)) + "大会";

			case GameSaveData.TournamentType.REGIONAL_COMPE:
				// Prefecture value 0 gets its fixed combined regional name instead of the
				// GetRegionalName lookup.
				if (SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN) == 0) {
					return "北海道東北大会";
				} else {
					return GameDataParams.GetRegionalName(SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN)) + "大会";
				}

			case GameSaveData.TournamentType.NATIONAL_COMPE:
				return "全国大会";
		}

		// Any type outside the three cases gets the national name.
		return "全国大会";
	}

	// 不戦敗
	private void Battlefield() {

		// Records a forfeit loss in the player's first match that has no 0..1 result, then applies
		// the same loss bookkeeping as a played defeat.
		int nowBattleNum = GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX);

		// 未反映の試合結果がある場合
		while (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(nowBattleNum, GameSaveData.ConvertPtNoToBattleNo(-1, nowBattleNum, GameSaveData.TournamentType.MAX)), 0, 1, true)) {

			Debug.Log("未反映の試合結果があったので、試合回数を加算");
			// Walks forward over rounds whose player match already has a result not yet counted.
			nowBattleNum++;
		}

		Debug.Log((nowBattleNum + 1) + "回戦不戦敗");
		// -2 marks the forfeit, outside the 0..1 winner range, so the match is never treated as
		// won.
		GameSaveData.SetTournamentBattleResult(-2, -1, nowBattleNum, GameSaveData.ConvertPtNoToBattleNo(-1, nowBattleNum, GameSaveData.TournamentType.MAX), GameSaveData.TournamentType.MAX, true, true);

		// 敗退したときの処理
		// 編集校リセット
		for (int j2 = 0; j2 < 4; j2++) {
			SchoolData.SetIsUseTournament(j2, false, SchoolData.DataType.OWN, true);
		}

		GameSaveData.SetTournamentLose(true, true);
		GameSaveData.SetTournamentPt(false, true);

		// 連勝数リセット
		for (int resetIndex = 2; resetIndex >= 0; --resetIndex) {
			// Same range as a played loss: indices 2 down to the current type's value.
			if (resetIndex < (int)GameSaveData.GetNowTournamentType()) break;

			GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)resetIndex);
		}

		// On a start day a new tournament can be entered at once.
		if (GameSaveData.CheckStartTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {

			startBtnType = StartBtnType.NEW_TOURNAMENT;
		}
	}

	// 戻るボタン

	public void ClickReturnBtn() {

		if (!IsButtonActive()) return;

		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Loading callback from FinishBattleStartProduction: hides the loading text and goes to the
	/// match.
	/// </summary>
	private void StartCallBack() {

		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
	}

	// 報酬・ヘルプ

	public void ClickRewardBtn() {

		if (!IsButtonActive()) return;

		tournamentRewardDialog.Open(showTounamentType, true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickHelpBtn() {

		if (!IsButtonActive()) return;

		helpDialog.Open();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// デバッグ

	public void ClickDebugBtn() {

		if (!IsButtonActive()) return;

		// Toggles every debug button's visibility together.
		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(!debugBtnList[i].activeSelf);
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugNowDataClearBtn() {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		// Clears only the shown tournament type, then reloads so OnEnable starts from the cleared
		// data.
		GameSaveData.ResetTournamentData(showTounamentType);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugAllDataClearBtn() {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Moves the saved open day back by num days, so the next date checks act as if num days had
	/// passed.
	/// </summary>
	public void ClickDebugNextDayBtn(int num) {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		DateTime nowDate = GameSaveData.GetTournamentOpenDay();

		Debug.Log(nowDate.Year + "/" + nowDate.Month + "/" + nowDate.Day + "から");

		nowDate = nowDate.AddDays(-num);

		Debug.Log(nowDate.Year + "/" + nowDate.Month + "/" + nowDate.Day + "に変更");

		GameSaveData.SetTournamentOpenDay(nowDate, true);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugWinBtn() {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		// Stores a 1-0 result for the current match with default indices, then reloads to run the
		// win path.
		GameSaveData.SetTournamentBattleResult(1, 0, -1, -1, GameSaveData.TournamentType.MAX, true, true);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugVictoryBtn() {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		// Writes a 1-0 result for every round from the current battle count to the final, so the
		// reload reaches the championship.
		for (int i = 0; i < 3; i++) {

			if (i >= GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX)) {
				GameSaveData.SetTournamentBattleResult(1, 0, i , -1, GameSaveData.TournamentType.MAX, true, true);
			}
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	public void ClickDebugLoseBtn() {

		if (!IsButtonActive()) return;

		for (int i = 0; i < debugBtnList.Length; i++) {
			debugBtnList[i].SetActive(false);
		}

		// Stores 0-1 for the current match so the reload runs the loss path.
		GameSaveData.SetTournamentBattleResult(0, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	// 以下汎用関数

	public static T[] Shuffle<T>(T[] array) {
		// Fisher-Yates shuffle on a copy; the input array is left unchanged, and arrays of length
		// 0 or 1 come back as unchanged copies.
		var length = array.Length;
		var rand = new T[length];
		Array.Copy(array, rand, length);

		var last = length;
		while (1 < last) {
			last--;
			// The int Range excludes its top, so last + 1 allows any index from 0 to last,
			// including leaving the element in place.
			var n = UnityEngine.Random.Range(0, last + 1);
			var value = rand[n];
			rand[n] = rand[last];
			rand[last] = value;
		}
		return rand;
	}
}
