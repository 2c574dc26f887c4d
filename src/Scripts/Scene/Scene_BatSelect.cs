/*
 * Runs the bat-selection screen. Start lays out bat buttons in two rows, in the order
 * BatListManager gives, and taps go through ClickBatSelectBtn to SelectBat, which previews the bat
 * through BatSelectManager and writes the choice into GameSaveData. Which save slot is used
 * depends on the mode: school editing and single play have their own slots, while multiplayer
 * keeps one slot per player index 0 and 1, tracked in isSelectBat and isDecisionPlayer. In
 * multiplayer, ClickDecisionBtn confirms the players in turn, and ChangePlayer moves the frame,
 * the player marks and the prompt to the next player. Once the next undecided index reaches the
 * human player count, the remaining slots get random CPU bats. Most input handlers first check
 * IsActive, so taps are ignored while another layer is on top.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_BatSelect : MonoBehaviour {
	private int batNoTemp;
	[SerializeField] [Header("バットボタン生成アンカー")]
	private Transform batBtnCreateAnchor;
	[SerializeField] [Header("選択ボタンプレハブ")]
	private BatSelectBtn selectBatBtnPref;
	/// <summary>
	/// One button per bat, indexed by grid position. Element i shows the bat number at position i
	/// of BatListManager's selection order, so button index and bat number differ in general.
	/// </summary>
	private BatSelectBtn[] selectBatBtn;
	[SerializeField] [Header("バットボタン横隙間")]
	private float BUTTON_HORIZONTAL_GAP = 48.0f;
	[SerializeField] [Header("バットボタン縦隙間")]
	private float BUTTON_VERTICAL_GAP = 48.0f;
	[SerializeField] [Header("カミングスーンプレハブ")]
	private GameObject comingSoonPref;

	[SerializeField] [Header("選択バットマネージャー")]
	private BatSelectManager batSelectManager;

	private int nowPlayerNo;
	/// <summary>
	/// Index 0 and 1 are the two player slots. A player counts as decided only after the decision
	/// button accepts its bat; ClickPlayerBtn can clear that again.
	/// </summary>
	private bool[] isDecisionPlayer = new bool[2];
	/// <summary>
	/// True once a player has a bat picked on screen. ChangePlayer uses it to decide whether the
	/// frame and mark are shown, and ClickDecisionBtn refuses to confirm a player without one.
	/// </summary>
	private bool[] isSelectBat = new bool[2];
	private int playerNoTemp;
	[SerializeField] [Header("プレイヤーマーク")]
	private Transform[] playerMark;
	[SerializeField] [Header("プレイヤーボタンアンカー")]
	private GameObject playerBtnAnchor;
	/// <summary>
	/// Colour variant each player has cycled to by repeated taps on the same bat. SelectBat writes
	/// it into the save data along with the bat number.
	/// </summary>
	private GameSaveData.BAT_COLOR_TYPE[] arrayBatColorType = new GameSaveData.BAT_COLOR_TYPE[2];

	[SerializeField] [Header("バット選択フレーム")]
	private Transform selectBatFrame;
	[SerializeField] [Header("選択してください文字")]
	private tk2dSpriteController pleaseChoiceBat;
	/// <summary>
	/// Bat and colour that were saved when ResetData ran in single or school-edit mode. ReturnScene
	/// writes them back when the player leaves without confirming, and every CreateBat call is
	/// passed them alongside the bat on show.
	/// </summary>
	private int batNoBuf;
	private GameSaveData.BAT_COLOR_TYPE batColorBuf;
	[SerializeField] [Header("ユニフォームイメージ")]
	private MeshRenderer uniformImage;
	[SerializeField] [Header("決定ボタン")]
	private tk2dButtonController decisionBtn;
	[SerializeField] [Header("エリアセレクトボタン")]
	private tk2dButtonController areaSelectBtn;
	[SerializeField] [Header("ユニフォームボタン")]
	private tk2dButtonController uniformBtn;

	[SerializeField] [Header("ゲージアンカー")]
	private Transform batParamsGauge;

	/// <summary>
	/// Bat number of the last tap, or -1 for none. A second tap on the same bat cycles its colour
	/// instead of resetting it. ClickDecisionBtn sets it back to -1, so the first tap after a
	/// decision never cycles.
	/// </summary>
	private int currentChooseNo = -1;

	[SerializeField][Header("ヘルプ")]
	private SimpleDialogBase batSelectHelpDialog;
	/// <summary>
	/// PlayerPrefs key that records whether the help dialog has been shown automatically once.
	/// </summary>
	private string PREF_START_OPEN_HELP = "PREF_START_OPEN_HELP";

	[SerializeField] [Header("スクロール")]
	private ScrollManager scrollManager;
	[SerializeField] [Header("スクロールバー")]
	private GameObject scrollBar;

	[SerializeField][Header("開放エフェクト")]
	private ParticleSystem unlockEffect;

	/////////////////////////////////////////////////////////////////
	///	終了時にインボークを全部抹消する
	/////////////////////////////////////////////////////////////////
	void OnDisable() 
	{
		// 全てのインボークを解除
		this.CancelInvoke ();
	}

	/////////////////////////////////////////////////////////////////
	///	レイヤー終了イベント
	/////////////////////////////////////////////////////////////////
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		// Closing the layer by other means takes the same exit as the return button, including
		// restoring the buffered bat.
		ReturnScene ();
	}

	/////////////////////////////////////////////////////////////////
	///	このレイヤーを開く
	/////////////////////////////////////////////////////////////////
	private void OpenLayer() {
		// Registers LayerEnd as the current layer's close callback. IsActive compares against this
		// same delegate, so it must be registered before any input is handled.
		SceneManager.Instance.AddNowLayerCloseCallBack (LayerEnd);
	}

	/////////////////////////////////////////////////////////////////
	///	このレイヤーがアクティブか
	/////////////////////////////////////////////////////////////////
	private bool IsActive() {
		// Delegate equality compares target and method, so this is true only while this instance's
		// LayerEnd is the current close callback.
		return (SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd);
	}

	/////////////////////////////////////////////////////////////////
	///	アクティブ時
	/////////////////////////////////////////////////////////////////
	void OnEnable () {
		// このレイヤーを開くと登録
		OpenLayer ();

		// Selection state is reset unless this is multiplayer returning from a scene other than
		// inning select. That lets multiplayer choices survive a trip to the uniform screen and
		// back.
		if (!GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.MULTI) || SceneManager.Instance.CheckPrevScene (SceneManager.SceneType.INNING_SELECT)) {
			ResetData ();
		}

		// Shows the uniform of the current player, which is player 0 right after a reset.
		uniformImage.material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(nowPlayerNo));

		AdManager.Instance.ShowFullScreen ((int)AdManager.INTERSTITIAL_ID.START);
		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM);

		// Schedules PlayTutorial 0.1 s later. OnDisable cancels pending invokes, so it does not
		// fire if the screen closes first.
		Invoke (new System.Action (PlayTutorial).ToString(), 0.1f);

		// The help dialog opens on its own only while the preference is still 0, and the flag is
		// set at once so this happens a single time.
		if (PlayerPrefs.GetInt (PREF_START_OPEN_HELP, 0) == 0) {
			batSelectHelpDialog.Open ();
			PlayerPrefs.SetInt (PREF_START_OPEN_HELP, 1);
		}
	}
	
	/////////////////////////////////////////////////////////////////
	///	初めのフレーム更新の前に呼ばれる
	/////////////////////////////////////////////////////////////////
	void Start () {

		// Start runs after the first OnEnable, so ResetData skips its button work on that first
		// pass because this array is still null; the frame placement below covers that case.
		selectBatBtn = new BatSelectBtn[BatListManager.Instance.GetBatNum ()];

		bool comingSoonFlg = false;
		// With an odd bat count the last column has an empty lower cell, and a coming-soon tile
		// fills it.
		if (selectBatBtn.Length % 2 != 0) {
			comingSoonFlg = true;
		}

		CalcManager.mCalcVector3.z = 0;
		for (int i = 0; i < selectBatBtn.Length; i++) {
			// Buttons fill columns top to bottom. Index i goes to column i/2 and row i%2, so with
			// the default gaps i=5 sits at x=96, y=-48 from the anchor.
			CalcManager.mCalcVector3.x = (i / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;
			selectBatBtn[i] = (BatSelectBtn)Instantiate (selectBatBtnPref, batBtnCreateAnchor.position+CalcManager.mCalcVector3, Quaternion.identity);
			selectBatBtn [i].transform.parent = batBtnCreateAnchor;

			// The bat on this button comes from the selection order, not from i itself.
			batNoTemp = BatListManager.Instance.GetSelectBatOrder () [i];

			// Passes ClickBatSelectBtn as the tap callback along with the bat's mesh, material and
			// unlock state for colour 0, plus how many other colours are unlocked.
			selectBatBtn[i].SetData(i, batNoTemp, BatListManager.Instance.GetMeshFilter(batNoTemp).sharedMesh, BatListManager.Instance.GetMeshRenderer (batNoTemp).sharedMaterial, ClickBatSelectBtn, GameSaveData.IsUnlockBat (batNoTemp, GameSaveData.BAT_COLOR_TYPE.COLOR_0), GameSaveData.GetUnlockBatOtherColorNum (batNoTemp));
		}

		if (comingSoonFlg) {
			// Uses index Length, the next free cell. With 7 bats that is column 3, row 1, the
			// bottom of the last column.
			CalcManager.mCalcVector3.x = (selectBatBtn.Length / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (selectBatBtn.Length % 2) * -BUTTON_VERTICAL_GAP;
			GameObject temp = Instantiate (comingSoonPref, batBtnCreateAnchor.position+CalcManager.mCalcVector3, Quaternion.identity)as GameObject;
			temp.transform.parent = batBtnCreateAnchor;
		}

		// Finds the button whose bat equals player 0's saved bat and parents the highlight frame
		// to it. If none matches, the frame keeps its current parent.
		for (int j = 0; j < BatListManager.Instance.GetSelectBatOrder ().Length; j++) {
			if (BatListManager.Instance.GetSelectBatOrder ()[j] == GetSelectBatNo(0)) {
				selectBatFrame.parent = selectBatBtn [j].Button().transform;
				break;
			}
		}
		// Zeroing local position and setting unit scale centres the frame on its new parent
		// button.
		selectBatFrame.SetLocalPosition (0, 0, 0);
		selectBatFrame.SetLocalScale (1, 1, 1);

		// Three columns fit on screen, so the scroll end moves left one gap per extra column. For
		// example, 9 bats give (9+1)/2 = 5 columns, so the end anchor is -(5-3)*48 = -96; with 6
		// or fewer bats it is 0.
		scrollManager.SetEndAnchorPos (-(Mathf.Max(0, ((selectBatBtn.Length+1) / 2) - 3) * BUTTON_HORIZONTAL_GAP), 0, 0);
	}

	/////////////////////////////////////////////////////////////////
	///	データ再設定
	/////////////////////////////////////////////////////////////////
	private void ResetData() {
		// Every reset starts with player 0 as the one choosing.
		nowPlayerNo = 0;

		// Single play and school editing have one chooser, so both slots are marked decided and
		// selected and the decision button is drawn at full alpha at once.
		if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData ()) {
			for (int i = 0; i < 2; i++) {
				isDecisionPlayer [i] = true;
				isSelectBat [i] = true;
			}
			decisionBtn.ColorA = 1.0f;

			// Remembers the currently saved bat and colour so ReturnScene can put them back.
			batNoBuf = GetSelectBatNo (0);
			batColorBuf = GetSelectBatColor (0);
		} else {
			// Multiplayer clears both players' saved bats to bat 0 in colour 0. The frame is
			// hidden and the decision button drawn at half alpha until someone picks.
			for (int j = 0; j < 2; j++) {
				GameSaveData.SetSelectBatNo (0, GameSaveData.BAT_COLOR_TYPE.COLOR_0, j);
			}
			for (int i = 0; i < 2; i++) {
				isDecisionPlayer [i] = false;
				isSelectBat [i] = false;
			}
			selectBatFrame.gameObject.SetActive (false);
			decisionBtn.ColorA = 0.5f;
			uniformImage.material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(nowPlayerNo));
		}

		// All player marks are hidden; SelectBat and ClickDecisionBtn show them again as bats are
		// picked.
		for (int i = 0; i < playerMark.Length; i++) {
			playerMark [i].gameObject.SetActive (false);
		}

		batSelectManager.CreateBat (GetSelectBatNo(nowPlayerNo), GetSelectBatColor(nowPlayerNo), batNoBuf, batColorBuf, true);

		// The choose-a-bat prompt is only used in multiplayer.
		pleaseChoiceBat.gameObject.SetActive (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.MULTI));
		if (pleaseChoiceBat.gameObject.activeSelf) {
			// Replaces the last character of the prompt's texture name with the current player's
			// digit, so the name must end with a one-digit player number.
			pleaseChoiceBat.TextureName = pleaseChoiceBat.TextureName.Remove (pleaseChoiceBat.TextureName.Length - 1, 1) + nowPlayerNo.ToString ();
		}

		playerBtnAnchor.SetActive (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.MULTI));

		// Skipped on the first enable, when Start has not built the buttons yet.
		if (selectBatBtn != null) {
			for (int i = 0; i < BatListManager.Instance.GetSelectBatOrder ().Length; i++) {
				if (BatListManager.Instance.GetSelectBatOrder () [i] == GetSelectBatNo(nowPlayerNo)) {
					selectBatFrame.parent = selectBatBtn [i].Button().transform;
					break;
				}
			}
			selectBatFrame.SetLocalPosition (0, 0, 0);
			selectBatFrame.SetLocalScale (1, 1, 1);
		}

		// Refreshes lock state on existing buttons, since unlocks may have changed while another
		// scene was open.
		if (selectBatBtn != null) {
			for (int i = 0; i < selectBatBtn.Length; i++) {
				batNoTemp = BatListManager.Instance.GetSelectBatOrder () [i];
				selectBatBtn [i].SetUnlockData (GameSaveData.IsUnlockBat (batNoTemp, GameSaveData.BAT_COLOR_TYPE.COLOR_0), GameSaveData.GetUnlockBatOtherColorNum (batNoTemp));
			}
		}

		// The scroll bar is shown only in single play or school editing, the same modes that skip
		// the multiplayer flow.
		scrollBar.gameObject.SetActive ((GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData ()));

		areaSelectBtn.gameObject.SetActive (false);
		uniformBtn.gameObject.SetActive (!GameSaveData.IsEditSchoolData ());
		// Moves the gauges up by 125 in school-edit mode, where the uniform button is hidden.
		batParamsGauge.SetLocalPositionY (GameSaveData.IsEditSchoolData () ? 125 : 0);
	}

	private void PlayTutorial() {
	}

	void Update() {
		// Scrolling is switched off whenever another layer is on top.
		scrollManager.SetDisableFlg (!IsActive ());
	}

	/////////////////////////////////////////////////////////////////
	///	ボタンを選択
	/////////////////////////////////////////////////////////////////
	public void ClickBatSelectBtn(int _no, int _batNo) {
		if (!IsActive ()) {
			return;
		}
		// Taps that end a scroll drag are ignored, so scrolling does not select a bat.
		if (scrollManager.IsScrollMove ()) {
			return;
		}
		if (scrollManager.IsScrollFlg ()) {
			return;
		}
		// In multiplayer, picking is allowed only while some player is still undecided; the other
		// two modes always allow it. The button sound below still plays when this gate rejects the
		// tap.
		if (!IsAllPlayerDecision () || GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData ()) {
			// カラーバット選択ボタン
			if (!selectBatBtn [_no].IsUnlock () && _batNo == batSelectManager.GetSelectBatNo ()) {
				// Bats with an entry in BAT_UNLOCK_DESC offer a jump to online battle.
				if (GameDataParams.BAT_UNLOCK_DESC.ContainsKey (_batNo)) {
					DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BAT_UNLOCK_DESC [_batNo],
						DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
						DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "全国遠征へ"),
						DM.PARAM_LIST.CALL_BACK, DM.List (null, new System.Action (MoveSceneOnlineBattleCheck)));
				} else if (GameDataParams.BAT_REWORD_UNLOCK_DESC.ContainsKey (_batNo)) {
					// Reward descriptions that contain the tournament keyword offer the tournament
					// scene; other reward descriptions offer online battle.
					if (GameDataParams.BAT_REWORD_UNLOCK_DESC [_batNo].IndexOf ("トーナメント") >= 0) {
					DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BAT_REWORD_UNLOCK_DESC [_batNo],
							DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
							DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "大会へ"),
							DM.PARAM_LIST.CALL_BACK, DM.List (null, new System.Action (MoveSceneTournamentCheck)));
					} else {
						DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BAT_REWORD_UNLOCK_DESC [_batNo],
							DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
							DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "全国遠征へ"),
							DM.PARAM_LIST.CALL_BACK, DM.List (null, new System.Action (MoveSceneOnlineBattleCheck)));
					}
				} else {
					// Bats with no description entry fall back to the gacha message and button.
					DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます",
						DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "ガチャへ"),
						DM.PARAM_LIST.CALL_BACK, DM.List (null, new System.Action (MoveSceneGachaCheck)));
				}
			} else {
				// Passes the button's lock state so SelectBat can preview a locked bat without
				// cycling colours.
				SelectBat (_no, _batNo, selectBatBtn [_no].IsUnlock ());
			}
		}

		if (AudioManager.Instance != null) {
			AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	private void MoveSceneGachaCheck () {
		// In school-edit mode the player must first confirm that unsaved edits will be lost.
		// Answering yes runs MoveSceneGacha; answering no does nothing.
		if (GameSaveData.IsEditSchoolData ()) {
			DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List ("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List (new System.Action(MoveSceneGacha), null));
		} else {
			MoveSceneGacha ();
		}
	}

	private void MoveSceneGacha () {
		SceneManager.Instance.NextScene (SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);
		// The edit flag is cleared so the next scene does not open in edit mode.
		GameSaveData.SetEditSchoolData (false);
	}

	private void MoveSceneOnlineBattleCheck () {
		// Same confirmation as MoveSceneGachaCheck, leading to online battle.
		if (GameSaveData.IsEditSchoolData ()) {
			DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List ("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List (new System.Action(MoveSceneOnlineBattle), null));
		} else {
			MoveSceneOnlineBattle ();
		}
	}

	public void MoveSceneOnlineBattle () {
		SceneManager.Instance.NextScene (SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
		GameSaveData.SetEditSchoolData (false);
	}

	private void MoveSceneTournamentCheck () {
		// Same confirmation as MoveSceneGachaCheck, leading to the tournament scene.
		if (GameSaveData.IsEditSchoolData ()) {
			DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List ("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List (new System.Action(MoveSceneTournament), null));
		} else {
			MoveSceneTournament ();
		}
	}

	public void MoveSceneTournament () {
		SceneManager.Instance.NextScene (SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
		GameSaveData.SetEditSchoolData (false);
	}

	/////////////////////////////////////////////////////////////////
	///	カラーバットを選択
	/////////////////////////////////////////////////////////////////
	private void SelectBat(int _no, int _batNo, bool _unlock = false) {
		// A locked bat is shown in colour 0 without touching arrayBatColorType. The save step
		// below still records this bat with the player's current colour type, and ClickDecisionBtn
		// later refuses it through CheckUnlockBat.
		if (!_unlock) {
			batSelectManager.CreateBat (_batNo, GameSaveData.BAT_COLOR_TYPE.COLOR_0, batNoBuf, batColorBuf, false);
		} else {
			// Colours cycle only when this player already has a bat, other colours are unlocked,
			// and the tap repeats the previous bat; any other tap starts again at colour 0.
			if (isSelectBat [nowPlayerNo] && selectBatBtn [_no].IsUnlockOtherColor() && (currentChooseNo == _batNo)) {
				switch (arrayBatColorType [nowPlayerNo]) {
				// From colour 0 the cycle goes to colour 1 if unlocked, else colour 2; if neither
				// is unlocked the colour stays at 0.
				case GameSaveData.BAT_COLOR_TYPE.COLOR_0:
					if (GameSaveData.IsUnlockBat (_batNo, global::GameSaveData.BAT_COLOR_TYPE.COLOR_1)) {
						arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_1;
					} else if (GameSaveData.IsUnlockBat (_batNo, global::GameSaveData.BAT_COLOR_TYPE.COLOR_2)) {
						arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_2;	
					}
					break;
				// From colour 1 it goes to colour 2 if unlocked, otherwise back to 0, so with only
				// colour 1 unlocked taps alternate 0, 1, 0.
				case GameSaveData.BAT_COLOR_TYPE.COLOR_1:
					if (GameSaveData.IsUnlockBat (_batNo, global::GameSaveData.BAT_COLOR_TYPE.COLOR_2)) {
						arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_2;
					} else {
						arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_0;
					}
					break;
				case GameSaveData.BAT_COLOR_TYPE.COLOR_2:
					arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_0;
					break;
				}
			} else {
				arrayBatColorType [nowPlayerNo] = global::GameSaveData.BAT_COLOR_TYPE.COLOR_0;
			}
			batSelectManager.CreateBat (_batNo, arrayBatColorType [nowPlayerNo], batNoBuf, batColorBuf, false);
		}

		if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.MULTI)) {
			// The mark keeps its local offset while being reparented to the tapped button, so it
			// sits at the same spot relative to each button.
			CalcManager.mCalcVector3 = playerMark [nowPlayerNo].transform.localPosition;
			playerMark [nowPlayerNo].transform.parent = selectBatBtn [_no].Button ().transform;
			playerMark [nowPlayerNo].transform.localPosition = CalcManager.mCalcVector3;
			playerMark [nowPlayerNo].transform.SetLocalScale (1, 1, 1);
			playerMark [nowPlayerNo].gameObject.SetActive (true);
			// Full alpha marks the decision button as usable once the current player has a bat.
			decisionBtn.ColorA = 1.0f;
		}

		// Written through SetSelectBatData, so the mode decides which save slot receives it.
		SetSelectBatData(nowPlayerNo, _batNo, arrayBatColorType [nowPlayerNo]);
		isSelectBat [nowPlayerNo] = true;
		selectBatFrame.parent = selectBatBtn [_no].Button ().transform;
		selectBatFrame.SetLocalPosition (0, 0, 0);
		selectBatFrame.SetLocalScale (1, 1, 1);
		selectBatFrame.gameObject.SetActive (true);

		// Remembered so the next tap on this same bat cycles its colour.
		currentChooseNo = _batNo;
	}

	/////////////////////////////////////////////////////////////////
	///	プレイヤー変更
	/////////////////////////////////////////////////////////////////
	private void ChangePlayer(int _no) {
		// Shows the bat saved for the new player before nowPlayerNo changes.
		batSelectManager.CreateBat (GetSelectBatNo(_no), GetSelectBatColor(_no), batNoBuf, batColorBuf, false);
		if (isSelectBat [_no]) {
			// Looks up the button for the new player's saved bat by its position in the selection
			// order.
			for (int i = 0; i < BatListManager.Instance.GetSelectBatOrder ().Length; i++) {
				if (BatListManager.Instance.GetSelectBatOrder () [i] == GetSelectBatNo(_no)) {
					selectBatFrame.parent = selectBatBtn [i].Button ().transform;
					break;
				}
			}
			selectBatFrame.SetLocalPosition (0, 0, 0);
			selectBatFrame.SetLocalScale (1, 1, 1);
			selectBatFrame.gameObject.SetActive (true);
		} else {
			selectBatFrame.gameObject.SetActive (false);
		}
		// The decision button follows the new player's selection state: full alpha if it has a
		// bat, half if not.
		if (isSelectBat [_no]) {
			decisionBtn.ColorA = 1.0f;
		} else {
			decisionBtn.ColorA = 0.5f;
		}

		playerMark [_no].gameObject.SetActive (isSelectBat [_no]);

		// Must run while nowPlayerNo still holds the old player: every occurrence of the old
		// player's digit in the texture name is swapped for the new one.
		pleaseChoiceBat.gameObject.SetActive (true);
		if (pleaseChoiceBat.gameObject.activeSelf) {
			pleaseChoiceBat.TextureName = pleaseChoiceBat.TextureName.Replace (nowPlayerNo.ToString (), _no.ToString());
		}

		areaSelectBtn.gameObject.SetActive (false);

		uniformImage.material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(_no));

		// Updated last because the steps above rely on the previous value.
		nowPlayerNo = _no;
	}

	/////////////////////////////////////////////////////////////////
	///	使用バットの開放チェック
	/////////////////////////////////////////////////////////////////
	private bool CheckUnlockBat(int _racketNo) {
		// Returns the lock state of the button showing the given bat, or false when no button
		// shows it.
		for (int i = 0; i < selectBatBtn.Length; i++) {
			if (BatListManager.Instance.GetSelectBatOrder () [i] == _racketNo) {
				return selectBatBtn [i].IsUnlock ();
			}
		}
		return false;
	}

	/////////////////////////////////////////////////////////////////
	///	まだ設定していないプレイヤー番号を取得
	/////////////////////////////////////////////////////////////////
	private int GetNoDecisionPlayerNo() {
		// Returns the first undecided slot. When every slot is decided it returns 0, so callers
		// check IsAllPlayerDecision first.
		for (int i = 0; i < 2; i++) {
			if (!isDecisionPlayer [i]) {
				return i;
			}
		}
		return (0);
	}

	/////////////////////////////////////////////////////////////////
	///	全プレイヤーが選択しているか
	/////////////////////////////////////////////////////////////////
	private bool IsAllPlayerDecision() {
		for (int i = 0; i < 2; i++) {
			if (!isDecisionPlayer[i]) {
				return false;
			}
		}
		return true;
	}

	/////////////////////////////////////////////////////////////////
	///	ダイアログ表示
	/////////////////////////////////////////////////////////////////
	private void OpenDialogSeleLocuBat() {
		DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "解放されていないバットのため" + System.Environment.NewLine + "選択できません");
	}

	/////////////////////////////////////////////////////////////////
	///	残りのプレイヤーがすべて使っているとダイアログ表示
	/////////////////////////////////////////////////////////////////
	private void OpenDialogSeleNotRestOfNumBat() {
		DM.Instance.OpenDialog (DM.PARAM_LIST.DIALOG_TEXT, "他の選手がすべて使用してい" + System.Environment.NewLine + "るため使用できません");
	}

	/////////////////////////////////////////////////////////////////
	///	選択したバットデータ保存
	/////////////////////////////////////////////////////////////////
	private void SetSelectBatData (int _playerNo, int _batNo, GameSaveData.BAT_COLOR_TYPE _colorType) {
		// School editing and single play each use their own slot, ignoring _playerNo; single play
		// passes -1 to GameSaveData. Multiplayer uses the player index.
		if (GameSaveData.IsEditSchoolData()) {
			GameSaveData.SetSchoolEditSelectBatData (_batNo, _colorType);
		} else if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE)) {
			GameSaveData.SetSelectBatNo (_batNo, _colorType, -1);
		} else {
			GameSaveData.SetSelectBatNo (_batNo, _colorType, _playerNo);
		}
	}

	/////////////////////////////////////////////////////////////////
	///	選択したバットの番号を取得
	/////////////////////////////////////////////////////////////////
	private int GetSelectBatNo(int _playerNo) {
		// Reads from the same slot SetSelectBatData writes for the current mode.
		if (GameSaveData.IsEditSchoolData ()) {
			return GameSaveData.GetSchoolEditSelectBatNo ();
		} else if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE)) {
			return GameSaveData.GetSelectBatNo (-1);
		} else {
			return GameSaveData.GetSelectBatNo (_playerNo);
		}
	}

	/////////////////////////////////////////////////////////////////
	///	選択したバットのカラーを取得
	/////////////////////////////////////////////////////////////////
	private GameSaveData.BAT_COLOR_TYPE GetSelectBatColor (int _playerNo) {
		// Colour counterpart of GetSelectBatNo, using the same slot choice.
		if (GameSaveData.IsEditSchoolData ()) {
			return GameSaveData.GetSchoolEditSelectBatColor ();
		} else if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE)) {
			return GameSaveData.GetSelectBatColor (-1);
		} else {
			return GameSaveData.GetSelectBatColor (_playerNo);
		}
	}

	/////////////////////////////////////////////////////////////////
	///	ユニフォームボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickUniformSelectBtn() {
		if (!IsActive ()) {
			return;
		}

		// Tells the uniform screen which player it is dressing.
		GameSaveData.SetUniformSelectPlayrNo(nowPlayerNo);

		SceneManager.Instance.NextScene (SceneManager.SceneType.UNIFORM_SELECT, global::LoadingManager.FADE_TYPE.OUT);
		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	プレイヤーボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickPlayerBtn(int _no) {
		if (!IsActive ()) {
			return;
		}

		// Players can be re-picked only after all have decided. That player is marked undecided
		// again, which reopens bat selection in ClickBatSelectBtn.
		if (!IsAllPlayerDecision()) {
			return;
		}
		isDecisionPlayer [_no] = false;
		decisionBtn.ColorA = 0.5f;
		ChangePlayer (_no);

		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	戻るボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickReturnBtn() {
		if (!IsActive ()) {
			return;
		}

		ReturnScene ();

		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	前のシーンへ
	/////////////////////////////////////////////////////////////////
	private void ReturnScene () {
		// Restores the bat and colour buffered by ResetData before leaving, so only a confirmed
		// choice stays saved.
		SetSelectBatData (0, batNoBuf, batColorBuf);
		if (GameSaveData.IsEditSchoolData ()) {
			SceneManager.Instance.NextScene (SceneManager.SceneType.SCHOOL_EDIT, global::LoadingManager.FADE_TYPE.OUT);
		} else {
			SceneManager.Instance.NextScene (SceneManager.SceneType.INNING_SELECT, global::LoadingManager.FADE_TYPE.OUT);
		}
	}

	/////////////////////////////////////////////////////////////////
	///	決定ボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickDecisionBtn() {
		if (!IsActive ()) {
			return;
		}

		// Checks run in order: the current player needs a bat, the bat must be unlocked, and in
		// school editing BatSelectManager must report stock left.
		if (!isSelectBat [nowPlayerNo]) {
			return;
		}
		if (!CheckUnlockBat (GetSelectBatNo(nowPlayerNo))) {
			OpenDialogSeleLocuBat ();
			return;
		}
		if (batSelectManager.NotRestOfNum () && GameSaveData.IsEditSchoolData ()) {
			OpenDialogSeleNotRestOfNumBat ();
			return;
		}

		// The current player is marked decided first, so the next undecided slot found below is a
		// different one.
		isDecisionPlayer [nowPlayerNo] = true;
		if (!IsAllPlayerDecision ()) {
			playerNoTemp = GetNoDecisionPlayerNo ();
			// When the next undecided index equals the human player count, every human has chosen.
			// For example, with 1 human and 1 CPU, player 0 confirms, slot 1 is found and 1 == 1,
			// so the CPU slots are filled.
			if (playerNoTemp == GameSaveData.GetPlayerNum()) {
				int[,] cpuNo = GameDataParams.GetRandomCpuBat (GameSaveData.GetCpuNum(), GameSaveData.GetCpuStrength());
				for (int i = 0; i < 2; i++) {
					if (i >= 2 - GameSaveData.GetCpuNum()) {
						// CPU rows in cpuNo start at 0 for the first CPU slot. With 1 CPU, slot 1
						// reads row 1-(2-1) = 0: column 0 is the bat number and column 1 the
						// colour.
						GameSaveData.SetSelectBatNo (cpuNo [i - (2-GameSaveData.GetCpuNum()), 0], (GameSaveData.BAT_COLOR_TYPE)cpuNo [i - (2-GameSaveData.GetCpuNum()), 1], i);
					}
				}
				for (int j = GameSaveData.GetPlayerNum(); j < 2; j++) {
					isDecisionPlayer [j] = true;
					isSelectBat [j] = true;
					CalcManager.mCalcVector3 = playerMark [j].transform.localPosition;
					// Places the CPU player's mark on the button for its assigned bat, found by
					// its index in the selection order.
					playerMark [j].transform.parent = selectBatBtn [System.Array.IndexOf (BatListManager.Instance.GetSelectBatOrder (), GetSelectBatNo(j))].Button ().transform;
					playerMark [j].transform.localPosition = CalcManager.mCalcVector3;
					playerMark [j].transform.SetLocalScale (1, 1, 1);
					playerMark [j].gameObject.SetActive (true);
				}
				pleaseChoiceBat.gameObject.SetActive (false);
			} else {
				// Otherwise the next human player takes over the selection.
				ChangePlayer (playerNoTemp);
			}
		} else {
			if (GameSaveData.IsEditSchoolData ()) {
				SceneManager.Instance.NextScene (SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
			} else {
				if (GameSaveData.CheckSelectMainGameMode (GameSaveData.MainGameMode.SINGLE)) {
					// Single play starts the game once the native ad has loaded; StartCallBack
					// does the scene change.
					AdManager.Instance.ShowNativeAd ((int)AdManager.NATIVE_ID.GAMESTART);
					AdManager.Instance.NativeLoadStart (StartCallBack);
				} else {
					// In multiplayer the area-select button appears, and the player buttons stay
					// available for re-picking.
					areaSelectBtn.gameObject.SetActive (true);
					pleaseChoiceBat.gameObject.SetActive (false);
					playerBtnAnchor.SetActive (true);
				}
			}
		}
		// Cleared so the next tap on any bat starts again at colour 0 instead of cycling.
		currentChooseNo = -1;

		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	エリアセレクトボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickAreaSelectBtn() {
		if (!IsActive ()) {
			return;
		}

		SceneManager.Instance.NextScene (SceneManager.SceneType.AREA_SELECT, global::LoadingManager.FADE_TYPE.OUT);
		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	ヘルプボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickHelpBtn() {
		if (!IsActive ()) {
			return;
		}

		batSelectHelpDialog.Open ();
		AudioManager.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/////////////////////////////////////////////////////////////////
	///	ゲームスタートコールバック
	/////////////////////////////////////////////////////////////////
	private void StartCallBack () {
		SceneManager.Instance.HideLoadingText ();
		SceneManager.Instance.NextScene (SceneManager.SceneType.MAIN_GAME, global::LoadingManager.FADE_TYPE.OUT);
	}

	/////////////////////////////////////////////////////////////////
	///	バット全開放ボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickAllBatUnlock() {
		// Adds one of every bat. Bats that CheckSingleColorBatNo flags get only colour 0, the rest
		// get all three colour types. Prefs are saved and the scene reloaded so the buttons
		// rebuild with the new unlock state.
		for (int i = 0; i < BatListManager.Instance.GetBatNum (); i++) {
			for (int j = 0; j < 3; j++) {
				if (j == 0 || !BatListManager.Instance.CheckSingleColorBatNo (i)) {
					GameSaveData.AddBatHaveNum (i, 1, false, (GameSaveData.BAT_COLOR_TYPE)j);
				}
			}
		}
		PlayerPrefs.Save ();
		SceneManager.Instance.NextScene (SceneManager.SceneType.BAT_SELECT, global::LoadingManager.FADE_TYPE.OUT);
	}

	/////////////////////////////////////////////////////////////////
	///	DL消しゴム合戦ボタン押下
	/////////////////////////////////////////////////////////////////
	public void ClickDLEraserParty () {
		if (!IsActive ()) {
			return;
		}

		// Opens the same store page with an English or Japanese language parameter, picked by the
		// game's language setting.
		if (Define.IsEnglishLanguage ()) {
			Application.OpenURL ("market://details?id=com.example.eraserparty&hl=en");
		} else {
			Application.OpenURL ("market://details?id=com.example.eraserparty&hl=jp");
		}
	}
}
