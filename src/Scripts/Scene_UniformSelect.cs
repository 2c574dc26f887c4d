/*
 * Runs the uniform selection screen. Start lays the uniform buttons out in a two-row grid inside a
 * scroll area, and OnEnable/ResetData sync the selection frame, lock states and navigator
 * character with the saved selection. Taps go through ClickUniformSelectBtn, which moves the
 * selection or, for an already-selected locked uniform, opens a dialog pointing to the gacha or
 * online battle scene. The uniform held on entry is kept in uniformNoBuf: ReturnScene writes it
 * back to cancel, while ClickDecisionBtn keeps the new choice and moves on. Where the selection is
 * saved depends on whether school data is being edited, single mode is active, or a specific
 * player is choosing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene_UniformSelect : MonoBehaviour
{
	#region Serialize Variables

	[SerializeField]
	[Header("ユニフォームボタン生成アンカー")]
	private Transform uniformBtnCreateAnchor;

	[SerializeField]
	[Header("ユニフォームボタン横隙間")]
	private float BUTTON_HORIZONTAL_GAP = 48.0f;

	[SerializeField]
	[Header("ユニフォームボタン縦隙間")]
	private float BUTTON_VERTICAL_GAP = 48.0f;

	[SerializeField]
	[Header("ナビゲーターサイズ")]
	private float NAVIGATOR_SCALE = 0.8f;

	[SerializeField]
	[Header("選択ボタンプレハブ")]
	private UniformSelectBtn selectUniformBtnPref = null;

	[SerializeField]
	[Header("カミングスーンプレハブ")]
	private GameObject comingSoonPref = null;

	[SerializeField]
	[Header("選択ユニフォームマネージャー")]
	private UniformSelectManager uniformSelectManager = null;

	[SerializeField]
	[Header("ユニフォーム選択フレーム")]
	private Transform selectUniformFrame = null;

	[SerializeField]
	[Header("決定ボタン")]
	private tk2dButtonController decisionBtn = null;

	[SerializeField]
	[Header("エリアセレクトボタン")]
	private tk2dButtonController areaSelectBtn = null;

	[SerializeField]
	[Header("スクロール")]
	private ScrollManager scrollManager = null;

	[SerializeField]
	[Header("スクロールバー")]
	private GameObject scrollBar = null;

	[SerializeField]
	[Header("ナビゲーターアンカー")]
	private Transform navigatorAnchor = null;

	#endregion

	/// <summary>
	/// Scratch value reused across loops to hold the uniform number at the current button index.
	/// </summary>
	private int uniformNoTemp;

	/// <summary>
	/// Uniform selected when the screen was entered, captured in ResetData; ReturnScene restores it
	/// so backing out discards any change made here.
	/// </summary>
	private int uniformNoBuf;

	/// <summary>
	/// Buttons in display order: element i shows uniform GetSelectuniformOrder()[i], so a button
	/// index and a uniform number are different values.
	/// </summary>
	private UniformSelectBtn[] selectUniformBtn;

	private void OnDisable()
	{
		CancelInvoke();
	}

	/// <summary>
	/// Registered as the close callback for this layer, so closing the layer from outside behaves
	/// like the return button.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// This screen counts as active only while its LayerEnd is the current layer's close callback;
	/// once another layer such as a dialog is opened on top, input and scrolling are ignored.
	/// </summary>
	private bool IsActive()
	{
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd)
		{
			return true;
		}

		return false;
	}

    /// <summary>
    /// Unity calls this before Start on the first activation, so ResetData then sees no buttons yet
    /// and Start places the frame itself; on later activations ResetData does that work.
    /// </summary>
    private void OnEnable()
    {
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop();
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
        }

        OpenLayer();

		ResetData();

		AdManager.Instance.ShowFullScreen();
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

		// Delayed by 0.1 seconds; CancelInvoke in OnDisable drops the call if the screen is
		// disabled first.
		Invoke(nameof(PlayTutorial), 0.1f);
	}

	private void Start()
	{
		// ユニフォーム選択ボタンの生成
		selectUniformBtn = new UniformSelectBtn[SingletonCustom<UniformListManager>.Instance.GetUniformNum()];

		bool isComingSoon = false;

		// Two buttons share each column, so an odd count leaves the bottom slot of the last column
		// empty, and a coming-soon placeholder fills it.
		if (selectUniformBtn.Length % 2 != 0)
		{
			isComingSoon = true;
		}

		CalcManager.mCalcVector3.z = 0.0f;

		for (int i = 0; i < selectUniformBtn.Length; i++)
		{
			// Column is i / 2 and row is i % 2, with rows going down. With gaps of 48, index 5 is
			// at column 2 and row 1, giving an offset of (96, -48).
			CalcManager.mCalcVector3.x = (i / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;

			selectUniformBtn[i] = Instantiate<UniformSelectBtn>(selectUniformBtnPref
											, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3
											, Quaternion.identity);
			selectUniformBtn[i].transform.parent = uniformBtnCreateAnchor;

			uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];

			selectUniformBtn[i].SetData(i
				, uniformNoTemp
				, ClickUniformSelectBtn
				, GameSaveData.IsUnlockUniform(uniformNoTemp));
		}

		if (isComingSoon)
		{
			// Uses the index just past the last button. With 5 buttons this is column 2, row 1,
			// the empty bottom slot.
			CalcManager.mCalcVector3.x = (selectUniformBtn.Length / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (selectUniformBtn.Length % 2) * -BUTTON_VERTICAL_GAP;

			GameObject comingSoonBtn = Instantiate<GameObject>(comingSoonPref
										, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3
										, Quaternion.identity);
			comingSoonBtn.transform.parent = uniformBtnCreateAnchor;
		}

		// Parents the selection frame to the button holding the saved uniform; if none matches,
		// the frame keeps its previous parent and is only reset in place.
		for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i++)
		{
			if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo())
			{
				selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
				break;
			}
		}

		selectUniformFrame.SetLocalPosition(0f, 0f, 0f);
		selectUniformFrame.SetLocalScale(1f, 1f, 1f);

		// Column count is (Length + 1) / 2, and the first three columns need no scrolling. With 9
		// buttons there are 5 columns, so the end anchor is -(5 - 3) * 48 = -96; with 6 or fewer
		// it is 0.
		scrollManager.SetEndAnchorPos(-Mathf.Max(0,(((selectUniformBtn.Length + 1) / 2) - 3)) * BUTTON_HORIZONTAL_GAP, 0f, 0f);
	}

	private void ResetData()
	{
		// Both arguments are the current selection here, so the manager starts with the new and
		// original uniform equal.
		uniformNoBuf = SelectUniformNo();
		uniformSelectManager.SetUniformNo(SelectUniformNo(), uniformNoBuf);

		// Skipped on the first enable because Start has not yet built the buttons; later entries
		// refresh the frame and lock states, which may have changed elsewhere.
		if (selectUniformBtn != null)
		{
			for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i++)
			{
				if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo())
				{
					selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
					break;
				}
			}

			selectUniformFrame.SetLocalPosition(0f, 0f, 0f);
			selectUniformFrame.SetLocalScale(1f, 1f, 1f);

			for (int i = 0; i < selectUniformBtn.Length; i++)
			{
                uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
				
				selectUniformBtn[i].SetUnlockData(GameSaveData.IsUnlockUniform(uniformNoTemp));
			}
		}

        // The scroll bar is shown only in single mode or when editing school data.
        scrollBar.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData());

        // キャラクタ
        SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.NORMAL, NAVIGATOR_SCALE, false, 0, SelectUniformNo());
    }

    private void PlayTutorial()
	{

    }

	private void Update()
	{
		// Freezes scrolling whenever another layer covers this screen, checked every frame.
		scrollManager.SetDisableFlg(IsActive() == false);
	}

	public void ClickUniformSelectBtn(int _no, int _uniformNo)
	{
		// Taps during scroll motion or while a scroll is flagged are ignored, so a drag that ends
		// over a button does not select it.
		if (IsActive() == false 
			|| scrollManager.IsScrollMove())
		{
			return;
		}

		if (scrollManager.IsScrollFlg())
		{
			return;
		}

		// A locked uniform can still be selected for preview; only a second tap on the
		// already-selected locked uniform opens the dialog. Uniforms with an entry in
		// UNIFORM_UNLOCK_DESC get that text and a link to online battle, the others a gacha
		// prompt.
		if (selectUniformBtn[_no].IsUnlock() == false)
		{
            if (_uniformNo == uniformSelectManager.GetSelectUniformNo())
            {
                if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(_uniformNo))
                {
                    // ダイアログ
                    SingletonCustom<DM>.Instance.OpenDialog
                    (
                        DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_UNLOCK_DESC[_uniformNo],
                        DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
                        DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "全国遠征へ"),
                        DM.PARAM_LIST.CALL_BACK, DM.List<System.Action>(null, MoveSceneOnlineBattleCheck)
                    );
                }
                else
                {
                    // ダイアログ
                    SingletonCustom<DM>.Instance.OpenDialog
                    (
                        DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます",
                        DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "ガチャへ"),
                        DM.PARAM_LIST.CALL_BACK, DM.List<System.Action>(null, MoveSceneGachaCheck)
                    );
                }
            }
            else
            {
				SelectUniform(_no, _uniformNo, selectUniformBtn[_no].IsUnlock());
			}
		}
		else
		{
			SelectUniform(_no, _uniformNo, selectUniformBtn[_no].IsUnlock());
		}

		// ナビゲーター
		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.NORMAL, NAVIGATOR_SCALE, false, 0, SelectUniformNo());

		// se
		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

    /// <summary>
    /// When school data is being edited, asks for confirmation first: the first button continues to
    /// the gacha, and the second has no callback and just closes the dialog.
    /// </summary>
    void MoveSceneGachaCheck()
    {
        if(GameSaveData.IsEditSchoolData())
        {
            // ダイアログ
            SingletonCustom<DM>.Instance.OpenDialog
            (
                DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                DM.PARAM_LIST.CALL_BACK, DM.List<System.Action>(MoveSceneGacha, null)
            );

        }
        else
        {
            MoveSceneGacha();
        }
    }
    void MoveSceneGacha()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);
        // The edit flag is cleared after the scene change is requested, so the unsaved school edit
        // is dropped.
        GameSaveData.SetEditSchoolData(false);
    }
    void MoveSceneOnlineBattleCheck()
    {
        if (GameSaveData.IsEditSchoolData())
        {
            // ダイアログ
            SingletonCustom<DM>.Instance.OpenDialog
            (
                DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                DM.PARAM_LIST.CALL_BACK, DM.List<System.Action>(MoveSceneOnlineBattle, null)
            );

        }
        else
        {
            MoveSceneOnlineBattle();
        }
    }
    public void MoveSceneOnlineBattle()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        GameSaveData.SetEditSchoolData(false);
    }

    /// <summary>
    /// Moves the frame to the tapped button and saves the choice through SetSelectUniformNo;
    /// uniformNoBuf is passed unchanged so the manager still knows the original uniform.
    /// </summary>
    private void SelectUniform(int _no, int _uniformNo, bool _unlock = false)
	{
		uniformSelectManager.SetUniformNo(_uniformNo, uniformNoBuf);
		SetSelectUniformNo(_uniformNo);

		selectUniformFrame.parent = selectUniformBtn[_no].Button().transform;
		selectUniformFrame.SetLocalPosition(0f, 0f, 0f);
		selectUniformFrame.SetLocalScale(1f, 1f, 1f);

		selectUniformFrame.gameObject.SetActive(true);
	}

	/// <summary>
	/// Looks up the button showing the given uniform number and returns its lock state; a uniform
	/// with no button counts as locked.
	/// </summary>
	private bool CheckUnlockRacket(int _racketNo)
	{
		for (int i = 0; i < selectUniformBtn.Length; i++)
		{
            if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i]  == _racketNo)
			{
				return selectUniformBtn[i].IsUnlock();
			}
		}

		return false;
	}

	private void OpenDialogSeleCanNotUseRacket()
	{
		// ダイアログ
		SingletonCustom<DM>.Instance.OpenDialog
		(
			DM.PARAM_LIST.DIALOG_TEXT, "解放されていないユニフォームが" + System.Environment.NewLine + "選択されています"
		);
	}

	private void OpenDialogSeleNotRestOfNumUniform()
	{
		// ダイアログ
		SingletonCustom<DM>.Instance.OpenDialog
		(
			DM.PARAM_LIST.DIALOG_TEXT, "他のチームがすべて使用してい" + System.Environment.NewLine + "るため使用できません"
		);
	}

	/// <summary>
	/// Picks one of three save slots: the school-edit slot, the single-mode slot, or the slot of
	/// the player returned by PlayerNo. SelectUniformNo must check the same conditions in the same
	/// order.
	/// </summary>
	private void SetSelectUniformNo(int _no)
	{
		if(GameSaveData.IsEditSchoolData())
        {
            GameSaveData.SetSchoolEditSelectUniformNo(_no);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
            GameSaveData.SetSelectUniformNo(_no);
		}
		else
		{
			GameSaveData.SetSelectUniformNo(_no, PlayerNo());
		}
	}

	/// <summary>
	/// Reads from the same slot SetSelectUniformNo writes to, so the two stay paired.
	/// </summary>
	private int SelectUniformNo()
	{
        if(GameSaveData.IsEditSchoolData())
        {
            return GameSaveData.GetSchoolEditSelectUniformNo();
        }
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			return GameSaveData.GetSelectUniformNo();
		}
		else
		{
			return GameSaveData.GetSelectUniformNo(PlayerNo());
		}
	}

	private int PlayerNo()
	{
		return GameSaveData.GetUniformSelectPlayrNo();
	}

	public void ClickReturnBtn()
	{
		if (IsActive() == false)
		{
			return;
		}

		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Writes back the uniform held on entry before leaving, so a return never keeps a selection
	/// made on this screen.
	/// </summary>
	private void ReturnScene()
	{
		SetSelectUniformNo(uniformNoBuf);
        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BAT_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
    }

	/// <summary>
	/// Checks run in order: the chosen uniform must be unlocked, then, only when editing school
	/// data, the manager must not report NotRestOfNum. Any failure shows a dialog and stays on this
	/// screen.
	/// </summary>
	public void ClickDecisionBtn()
	{
		if (IsActive() == false)
		{
			return;
		}

		if (CheckUnlockRacket(SelectUniformNo()) == false)
		{
			OpenDialogSeleCanNotUseRacket();

			return;
		}

		if (uniformSelectManager.NotRestOfNum() && GameSaveData.IsEditSchoolData())
		{
			OpenDialogSeleNotRestOfNumUniform();

			return;
		}

		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}
		else
		{
			// Single mode shows a native ad and goes to the main game only once its load callback
			// StartCallBack runs; other modes go straight to bat selection.
			if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
			{
				AdManager.Instance.ShowNativeAd();
				AdManager.Instance.NativeLoadStart(StartCallBack);
			}
			else
			{
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BAT_SELECT, LoadingManager.FADE_TYPE.OUT);
			}
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// Adds one of each uniform number from 0 to GetUniformNum() - 1, saves PlayerPrefs once, then
	/// reloads the current scene so Start rebuilds the buttons with the new lock states.
	/// </summary>
	public void ClickAllUnlockUniformBtn()
	{
		// UIユニフォーム数分
		for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetUniformNum(); i++)
		{
			GameSaveData.AddUniformHaveNum(i, 1, false);
		}
		PlayerPrefs.Save();

		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// Toggles the navigator, showing it at scale 0.5 in the selected uniform when it is hidden.
	/// </summary>
	public void ClickShowChara()
	{
		if (SingletonCustom<CharacterManager>.Instance.IsActiveChara())
		{
			SingletonCustom<CharacterManager>.Instance.Hide();
		}
		else
		{
			SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.NORMAL, 0.5f, true, 0.5f, SelectUniformNo());
		}
	}
}
