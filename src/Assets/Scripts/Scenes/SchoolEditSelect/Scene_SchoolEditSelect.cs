/*
 * Runs the school selection screen. One player picks a school button, or in MULTI mode two players
 * each pick a school button or the button numbered 4. The screen then moves on to a scene chosen
 * by the saved main game mode. OnEnable registers LayerEnd as the current layer close callback and
 * rebuilds all state in ResetData, and each public click handler first checks IsActive against
 * that callback. Outside MULTI one click saves the pick to SchoolData slot 2 and changes scene at
 * once. In MULTI, clicks only mark a pick, ClickDecisionBtn confirms the current player and hands
 * over to the undecided one, and the per-player arrays isSelectSchool, isDecisionPlayer and
 * selectSchoolNo carry this state between handlers.
 */
using tk2dRuntime.TileMap;
using UnityEngine;
using TMPro;


/// <summary>
/// 学校の選択シーンを管理するクラス
/// MonoBehaviourを継承して、MonoBehaviour.Start()やMonoBehaviour.Update()メソッドを利用できるように
/// </summary>
public class Scene_SchoolEditSelect : MonoBehaviour
{
    /// <summary>
    /// ResetData moves this to local y 0 in MULTI mode and to y -25 otherwise.
    /// </summary>
    [SerializeField, Header("レイアウトアンカー")]
    private Transform             layoutAnchor       = null;
    /// <summary>
    /// 決定ボタンのオブジェクト
    /// </summary>
    [SerializeField, Header("決定ボタン")]
    private tk2dButtonController  decisionBtn        = null;
    /// <summary>
    /// Hidden on enable and by every ChangePlayer call; only the final branch of ClickDecisionBtn
    /// shows it, and its handler ClickAreaSelectBtn saves both players' picks.
    /// </summary>
    [SerializeField, Header("エリアセレクトボタン")]
    private tk2dButtonController  areaSelectBtn       = null;
    /// <summary>
    /// 選択ボタンリスト
    /// </summary>
    [SerializeField, Header("セレクトボタンリスト")]
    private SchoolSelectBtn[]         selectBtnList      = null;
    /// <summary>
    /// おまかせボタン
    /// </summary>
    [SerializeField, Header("おまかせボタン")]
    private Transform leaveBtn         = null;
    /// <summary>
    /// プレイヤー番号
    /// </summary>
    private int                   nowPlayerNo        = 0;
    /// <summary>
    /// 一時保存用プレイヤー番号
    /// </summary>
    private int                   playerNoTemp       = 0;
    /// <summary>
    /// プレイヤーマークリスト
    /// </summary>
    [SerializeField, Header("プレイヤーマーク")]
    private Transform[]           playerMark         = null;
    /// <summary>
    /// プレイヤーボタン
    /// </summary>
    [SerializeField, Header("プレイヤーボタンアンカー")]
    private GameObject            playerBtnAnchor   = null;
    /// <summary>
    /// 決定済みフラグ
    /// </summary>
    private bool[]                isDecisionPlayer   = new bool[2];
    /// <summary>
    /// 学校選択済みフラグ
    /// </summary>
    private bool[]                isSelectSchool     = new bool[2];
    /// <summary>
    /// 選択した学校No
    /// </summary>
    private int[]                 selectSchoolNo     = new int[2];
    /// <summary>
    /// 選択番号
    /// </summary>
    private int                   currentChooseNo    = -1;
    /// <summary>
    /// プレイヤー選択表示
    /// </summary>
    [SerializeField, Header("選択してください文字")]
    private tk2dSpriteController  pleaseChoiceSchool = null;
    /// <summary>
    /// Shown only outside MULTI, with its text set per mode in ResetData; pleaseChoiceSchool plays
    /// the same role in MULTI.
    /// </summary>
    [SerializeField, Header("学校選択催促表示")]
    private GameObject            pleaseChoiceEditSchool = null;
    [SerializeField, Header("学校選択催促文字")]
    private TextMeshPro       pleaseChoiceEditSchoolText = null;
    /// <summary>
    /// 選択フレーム
    /// </summary>
    [SerializeField, Header("選択フレーム")]
    private Transform             selectFrameAnchor  = null;
    /// <summary>
    /// 学校情報ダイアログ
    /// </summary>
    [SerializeField, Header("学校情報ダイアログ")]
    private SchoolDetailsDialog   schoolDetailsDialog= null;

    /// <summary>
    /// One flag per school button, set in ResetData only outside MULTI and only when SchoolData
    /// reports the school on national expedition and the mode is not NETWORK; in TOURNAMENT mode
    /// ClickSelectBtn refuses such a school. ResetData indexes these four-entry arrays by
    /// selectBtnList position, so that list can hold at most four buttons.
    /// </summary>
    private bool[]                isUseNationalExpedition = new bool[4];
    /// <summary>
    /// Set only outside MULTI when the school is in tournament use and the mode is not TOURNAMENT;
    /// in NETWORK mode ClickSelectBtn refuses such a school.
    /// </summary>
    private bool[]                isUseTournament = new bool[4];

    #region メソッド
    /// <summary>
    /// Runs on every enable, so each time the close callback is re-registered and all selection
    /// state is rebuilt from the saved mode.
    /// </summary>
    private void OnEnable()
    {

        // The menu track is restarted only when it is not already playing, so a running menu BGM
        // continues without a break.
        if( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU ) ){
           SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
          SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, true, 0f, 0.85f);
        }

        // Makes LayerEnd the current close callback; IsActive compares against exactly this
        // delegate.
        OpenLayer();
        ResetData();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);
    }

    /// <summary>
    /// Called when the layer closes; the return to the previous scene is skipped while native ad 0
    /// is being shown.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        if (AdManager.Instance.IsShowNativeAd(0) == false)
        {
            ReturnScene();    
        }
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// Delegate equality against this instance's LayerEnd; once any other close callback is
    /// current, this is false and every click handler returns at once.
    /// </summary>
    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /// <summary>
    /// データをリセットする
    /// </summary>
    private void ResetData()
    {
        // Player 0 always picks first after a reset.
        nowPlayerNo = 0;
        // Both flag arrays are cleared first because the loop below only ever sets them to true,
        // and only outside MULTI.
        for (int i = 0; i < isUseNationalExpedition.Length; i++)
        {
            isUseNationalExpedition[i] = false;
        }
        for (int i = 0; i < isUseTournament.Length; i++)
        {
            isUseTournament[i] = false;
        }
        // Outside MULTI both players start as selected and decided, so IsAllPlayerDecision is true
        // from the start and the decision button and frame stay hidden.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // マルチでなければ
            for (int i = 0; i < isDecisionPlayer.Length; i++)
            {
                isDecisionPlayer[i] = true;
                isSelectSchool[i] = true;
            }
            decisionBtn.gameObject.SetActive(false);
            selectFrameAnchor.gameObject.SetActive(false);
            // Single play keeps its pick in SchoolData slot 2, the same slot SaveSelectSchoolNo
            // writes, so the last saved choice is preloaded into selectSchoolNo[0].
            currentChooseNo = SchoolData.GetSelectSchoolNo(2);
            selectSchoolNo[0] = currentChooseNo;
            for (int i = 0; i < 4; i++)
            {
                if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
                {
                    isUseNationalExpedition[i] = true;
                }
                if (SchoolData.IsUseTournament(i, SchoolData.DataType.OWN) && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
                {
                    isUseTournament[i] = true;
                }
            }
        }
        else
        {
            // マルチなら
            for (int i = 0; i < isDecisionPlayer.Length; i++)
            {
                // In MULTI both players start undecided, with the decision button at half alpha
                // until SelectSchool raises it to 1.
                isDecisionPlayer[i] = false;
                isSelectSchool[i] = false;
            }
            selectFrameAnchor.gameObject.SetActive(false);
            decisionBtn.gameObject.SetActive(true);
            decisionBtn.ColorA = 0.5f;
            currentChooseNo = 0;
        }
        // 選択ボタンの初期化
        for (int i = 0; i < selectBtnList.Length; i++)
        {
            // 選択ボタンを設定
            selectBtnList[i].SetData(i, ClickSelectBtn, ClickDetailsBtn, true,isUseNationalExpedition[i], isUseTournament[i]);
        }
        // Marks stay hidden until SelectSchool shows the picking player's mark.
        for (int i = 0; i < playerMark.Length; i++)
        {
            playerMark[i].gameObject.SetActive(false);
        }
        pleaseChoiceSchool.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
        if (pleaseChoiceSchool.gameObject.activeSelf)
        {
            // Replaces the last character of the texture name with the player number; nowPlayerNo
            // is 0 here, so a name ending in "1" becomes one ending in "0". This relies on a
            // one-digit suffix, as ChangePlayer's Replace does.
            pleaseChoiceSchool.TextureName = pleaseChoiceSchool.TextureName.Remove(pleaseChoiceSchool.TextureName.Length - 1, 1) + nowPlayerNo;
        }
        pleaseChoiceEditSchool.SetActive(!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
        if (pleaseChoiceEditSchool.activeSelf)
        {
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
            {
                pleaseChoiceEditSchoolText.text = "全国遠征に行くチーム" + System.Environment.NewLine + "を選択してください";
            }
            else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                pleaseChoiceEditSchoolText.text = "トーナメントに挑戦するチーム" + System.Environment.NewLine + "を選択してください";
            }
            else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                pleaseChoiceEditSchoolText.text = "編成するチームを選択" + System.Environment.NewLine + "してください";
            }
            else
            {
                pleaseChoiceEditSchoolText.text = "使用するチームを選択" + System.Environment.NewLine + "してください";
            }
            // Shifts the text left by half its preferred width and then right by 1.9; for example
            // a width of 10 gives local x -5 + 1.9 = -3.1.
            pleaseChoiceEditSchoolText.transform.SetLocalPositionX(-pleaseChoiceEditSchoolText.preferredWidth * 0.5f + 1.9f);
        }
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            layoutAnchor.SetLocalPositionY(0);
        }
        else
        {
            layoutAnchor.SetLocalPositionY(-25);
        }
        playerBtnAnchor.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
        // In MULTI currentChooseNo is 0, so the hidden frame is parked on button 0; outside MULTI
        // it is placed on the saved choice.
        UpdateSelectFramePos(currentChooseNo);
        areaSelectBtn.gameObject.SetActive(false);
        // The leave button, number 4, exists only in MULTI.
        leaveBtn.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
    }
    /// <summary>
    /// 学校ボタンを押した時
    /// </summary>
    public void ClickSelectBtn(int _btnNo)
    {
        if (!IsActive())
        {
            return;
        }
        // 解放されている学校のみ選択可能
        if (_btnNo != 4 && !CheckUnlockEditLimit(_btnNo))
        {
            // Button 4 skips the unlock check. For a locked school, SCHOOL_EDIT mode shows
            // UnlockEditLimit's message and other modes show CanNotEdit's refusal, and either way
            // the click ends here.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                UnlockEditLimit();
            }
            else
            {
                CanNotEdit();
            }
            return;
        }
        // The event-use flags are false in the mode they match, so a school is refused only when
        // it is busy with the other event.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) && isUseTournament[_btnNo])
        {
            UseTournament();
            return;
        }
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && isUseNationalExpedition[_btnNo])
        {
            UseNationalExpedition();
            return;
        }
        // Outside MULTI this branch is always taken; in MULTI it runs only while some player is
        // undecided, so after both confirm, school clicks change nothing.
        if (!IsAllPlayerDecision() || !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // すべてのプレイヤーが選択済みでない時
            if (_btnNo != 4 && !selectBtnList[_btnNo].IsUnlock() && _btnNo == currentChooseNo )
            {
                // The first dialog button is wired to UnlockEditLimit and the second to null.
                SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "Pで編成枠を開放しますか？", DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f, DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }), DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { UnlockEditLimit , null }));
            }
            else
            {
                // The second argument is true for button 4 or an unlocked school.
                SelectSchool(_btnNo, _btnNo == 4 || selectBtnList[_btnNo].IsUnlock());
            }
        }
        // Outside MULTI the click is final: the pick is saved to slot 2 and the mode picks the
        // next scene, with AREA_SELECT for any mode not listed.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // マルチでなければ
            SaveSelectSchoolNo();
            if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.NETWORK ) ){
                SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE );
            } else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){
                SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TOURNAMENT );
            } else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT)){
                SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT );
            } else {
                SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.AREA_SELECT );
            }
        }
        Debug.Log("AudioManager.SE_INDEX.BUTTON_COMMON");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    /// <summary>
    /// おまかせボタンを押した時
    /// </summary>
    public void ClickSchoolBtnOther()
    {
        if (!IsActive())
        {
            return;
        }
        // Number 4 stands for this button everywhere: ClickSelectBtn skips its unlock check and
        // both reparenting helpers map 4 to leaveBtn.
        ClickSelectBtn(4);
    }
    /// <summary>
    /// 編成枠を開放する
    /// </summary>
    private void UnlockEditLimit()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編成枠を開放しました");
    }
    private void CanNotEdit()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "解放されていないチームのため" + System.Environment.NewLine + "選択できません");
    }
    private void UseNationalExpedition()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベントに参加中のため" + System.Environment.NewLine + "選択できません");
    }
    private void UseTournament()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベントに参加中のため" + System.Environment.NewLine + "選択できません");
    }
    /// <summary>
    /// 学校選択をして、選択した学校のNoを保存する
    /// </summary>
    /// <param name="_no">選択した学校No</param>
    private void SelectSchool(int _no, bool _unlock = false)
    {
        // In MULTI the current player's mark and the frame move onto the picked button, and the
        // decision button goes to full alpha.
        currentChooseNo = _no;
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            UpdatePlayerMarkPos(nowPlayerNo, _no);
            playerMark[nowPlayerNo].gameObject.SetActive(true);
            decisionBtn.ColorA = 1.0f;
            UpdateSelectFramePos(currentChooseNo);
            selectFrameAnchor.gameObject.SetActive(true);
        }
        // Recording the pick and setting isSelectSchool is what ClickDecisionBtn requires before
        // it confirms this player.
        SetSelectSchoolNo(nowPlayerNo, currentChooseNo);
        isSelectSchool[nowPlayerNo] = true;
    }
    /// <summary>
    /// 詳細ボタンを押す
    /// </summary>
    public void ClickDetailsBtn(int _no)
    {
        if (!IsActive())
        {
            return;
        }
        //詳しく見るダイアログを表示させる
        schoolDetailsDialog.OpenDialog(_no, SchoolData.DataType.OWN);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    /// <summary>
    /// プレイヤーボタンを押した時
    /// </summary>
    public void ClickPlayerBtn(int _no)
    {
        if (!IsActive())
        {
            return;
        }
        // すべてのプレイヤーが決定済みでないと動作しない
        if (!IsAllPlayerDecision())
        {
            return;
        }
        // Reachable only after all players have decided, so it reopens one finished player's
        // choice.
        ChangePlayer(_no);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    /// <summary>
    /// プレイヤーを変更
    /// </summary>
    /// <param name="_no">プレイヤー番号</param>
    private void ChangePlayer(int _no)
    {
        // Clearing this flag makes IsAllPlayerDecision false again, so ClickSelectBtn accepts
        // school clicks for the reopened player.
        isDecisionPlayer[_no] = false;
        if (isSelectSchool[_no])
        {
            // The frame returns to this player's stored pick, or is hidden if the player has none.
            UpdateSelectFramePos(GetSelectSchoolNo(_no));
            selectFrameAnchor.gameObject.SetActive(true);
        }
        else
        {
            selectFrameAnchor.gameObject.SetActive(false);
        }
        if (isSelectSchool[_no])
        {
            // 選択した時
            decisionBtn.ColorA = 1.0f;
        }
        else
        {
            // 選択してない時
            decisionBtn.ColorA = 0.5f;
        }
        playerMark[_no].gameObject.SetActive(isSelectSchool[_no]);
        pleaseChoiceSchool.gameObject.SetActive(true);
        if (pleaseChoiceSchool.gameObject.activeSelf)
        {
            // Replace needs the old nowPlayerNo, which is why nowPlayerNo is updated last. It
            // replaces every occurrence of that digit, so switching from 0 to 1 turns each "0" in
            // the name into "1".
            pleaseChoiceSchool.TextureName = pleaseChoiceSchool.TextureName.Replace(nowPlayerNo.ToString(), _no.ToString());
        }
        areaSelectBtn.gameObject.SetActive(false);
        nowPlayerNo = _no;
    }
    /// <summary>
    /// プレイヤーマークの位置を更新
    /// </summary>
    /// <param name="_playerNo">プレイヤー番号</param>
    /// <param name="_btnNo">ボタン番号</param>
    private void UpdatePlayerMarkPos(int _playerNo, int _btnNo)
    {
        // Setting Transform.parent keeps the world position, so the local position is saved in the
        // shared CalcManager.mCalcVector3 and written back. This keeps the mark at the same offset
        // on its new button, and the scale is reset to 1.
        CalcManager.mCalcVector3 = playerMark[_playerNo].transform.localPosition;
        playerMark[_playerNo].transform.parent = (_btnNo == 4) ? leaveBtn.transform : selectBtnList[_btnNo].transform;
        playerMark[_playerNo].transform.localPosition = CalcManager.mCalcVector3;
        playerMark[_playerNo].transform.SetLocalScale(1.0f, 1.0f, 1.0f);
    }

    private void UpdateSelectFramePos(int _btnNo)
    {
        // The frame is centred on the chosen button at unit scale; number 4 selects leaveBtn.
        selectFrameAnchor.parent = (_btnNo == 4) ? leaveBtn.transform : selectBtnList[_btnNo].transform;
        selectFrameAnchor.SetLocalPosition(0, 0, 0);
        selectFrameAnchor.SetLocalScale(1, 1, 1);
    }

    /// <summary>
    /// 指定の学校が、解放条件を満たしているかどうか
    /// </summary>
    /// <param name="_schoolNo">学校番号</param>
    /// <returns>満たしているかどうかのフラグ</returns>
    private bool CheckUnlockEditLimit(int _schoolNo)
    {
        // A linear search that returns the matching button's IsUnlock; any number outside 0 to
        // Length-1, such as 4 or -1, gives false.
        for (int i = 0; i < selectBtnList.Length; i++)
        {
            if (i == _schoolNo)
            {
                return selectBtnList[i].IsUnlock();
            }
        }
        return false;
    }
    /// <summary>
    /// 学校を選択していないプレイヤー番号を取得する
    /// </summary>
    private int GetNoDecisionPlayerNo()
    {
        // Returns the first undecided index and falls back to 0 when all are decided;
        // ClickDecisionBtn calls it only after IsAllPlayerDecision has returned false.
        for (int i = 0; i < isDecisionPlayer.Length; i++)
        {
            if (!isDecisionPlayer[i])
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// すべてのプレイヤーが選択をしているかどうか
    /// </summary>
    /// <returns>学校選択済みフラグ</returns>
    private bool IsAllPlayerDecision()
    {
        for (int i = 0; i < isDecisionPlayer.Length; i++)
        {
            if (!isDecisionPlayer[i])
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 選択した学校を保持
    /// </summary>
    private void SetSelectSchoolNo(int _playerNo, int _schoolNo)
    {
        selectSchoolNo[_playerNo] = _schoolNo;
    }
    /// <summary>
    /// 今回プレイヤーが選択済みの学校Noを返す
    /// </summary>
    /// <returns>選択人の学校No</returns>
    private int GetSelectSchoolNo(int _playerNo)
    {
        return selectSchoolNo[_playerNo];
    }
    /// <summary>
    /// 選択した学校のNoを保存する
    /// </summary>
    private void SaveSelectSchoolNo()
    {
        // MULTI writes player i's pick to slot i, here 0 and 1. Single play writes only
        // selectSchoolNo[0] to slot 2, the slot ResetData reads back.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // マルチ、各プレイヤーが選択した学校のNoを保存
            for (int i = 0; i < selectSchoolNo.Length; i++)
            {
                SchoolData.SetSelectSchoolNo(selectSchoolNo[i], i, true);
            }
        }
        else
        {
            // 一人、選択した学校のNoを保存
            SchoolData.SetSelectSchoolNo(selectSchoolNo[0], 2, true);
        }
    }
    /// <summary>
    /// ロックボタンを押した時
    /// </summary>
    public void ClickLockBtn(int _no)
    {
        // シーン遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        // 音を鳴らす
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void ReturnScene()
    {
        // SINGLE and MULTI go back to INNING_SELECT and NETWORK to ONLINE_BATTLE. TOURNAMENT first
        // resets tournament data with TournamentType.MAX, and every other mode, SCHOOL_EDIT
        // included, goes to TITLE.
        switch (GameSaveData.GetSelectMainGameMode())
        {
            case GameSaveData.MainGameMode.SINGLE:
            case GameSaveData.MainGameMode.MULTI:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.INNING_SELECT);
                break;
            case GameSaveData.MainGameMode.NETWORK:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE); 
                break;
            case GameSaveData.MainGameMode.TOURNAMENT:
                GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT);
                break;
            default:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
                break;
        }
    }

    /// <summary>
    /// 決定ボタンを押した時
    /// </summary>
    public void ClickDecisionBtn()
    {
        // シーン遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        // プレイヤーが学校を選択しない状態なら
        if (!isSelectSchool[nowPlayerNo])
        {
            return;
        }
        // Confirmation needs a pick by the current player. While anyone is still undecided,
        // control passes to them; for example, when player 0 confirms first, ChangePlayer makes
        // player 1 current.
        isDecisionPlayer[nowPlayerNo] = true;
        if (!IsAllPlayerDecision())
        {
            playerNoTemp = GetNoDecisionPlayerNo();
            ChangePlayer(playerNoTemp);
        }
        else
        {
            // Reached only when every player is decided; the mode then picks the next step.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
            }
            else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
            }
            else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);
            }
            else if( GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) )
            {
                // SINGLE shows native ad 0 and starts loading with StartCallBack, which hides the
                // loading text and opens MAIN_GAME.
                AdManager.Instance.ShowNativeAd(0,true);
                AdManager.Instance.NativeLoadStart(StartCallBack);
                
            }
            else
            {
                // If either player picked button 4, SchoolData.CreateLeaveData(2) runs once. The
                // screen then shows the area select and player buttons and hides the prompt and
                // frame, so ClickPlayerBtn can reopen a player or ClickAreaSelectBtn can save and
                // leave.
                for (int i = 0; i < 2; i++)
                {
                    if (GetSelectSchoolNo(i) == 4)
                    {
                        // 誰か一人がおまかせを選択なら
                        SchoolData.CreateLeaveData(2);
                        break;
                    }
                }
                areaSelectBtn.gameObject.SetActive(true);
                pleaseChoiceSchool.gameObject.SetActive(false);
                playerBtnAnchor.SetActive(true);
                selectFrameAnchor.gameObject.SetActive(false);
            }
        }
        // Cleared after every accepted confirmation, whether it handed over to another player or
        // finished.
        currentChooseNo = -1;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    public void ClickAreaSelectBtn()
    {
        // シーン遷移中に入力が
        if (!IsActive())
        {
            return; 
        }
        // Saves the picks before leaving; in MULTI this writes both players' slots.
        SaveSelectSchoolNo();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るボタンを押した時
    /// </summary>
    public void ClickReturnBtn()
    {
        // シーン遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Passed to NativeLoadStart by ClickDecisionBtn's SINGLE branch.
    /// </summary>
    private void StartCallBack()
    {
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
    }
    #endregion
}
