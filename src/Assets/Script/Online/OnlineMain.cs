/*
 * Runs the main screen of the online battle mode. It slides the map, user and button panels in and
 * out, logs in through the network singleton and copies the returned profile into
 * sceneOnline.myData. It also looks up a rival, copies that data into sceneOnline.rivalData and
 * plays a timed VS sequence that hands off to the battle scene. StateType guards everything:
 * buttons act only in NONE, Login branches on BATTLE_END, and APPEAR_RIVAL blocks a second search.
 * PlayerPrefs keys carry state across the battle scene and restarts: the battle flag and result, a
 * per-day battle count and a week-change flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Show is the entry point. It either calls Login, which fetches data and then reveals the panels,
/// or fills the panels from cached myData and reveals them itself. Either way the reveal ends with
/// StateType at NONE, unless the week-change path moves the screen to the profile instead.
/// </summary>
public class OnlineMain : MonoBehaviour
{
    // Activeの切り替え管理
    public enum STATE_TYPE { NONE, WIN_CHECK, BATTLE_END, POINT_DIALOG, FIND_RIVAL, APPEAR_RIVAL, TITLE , RANKING , PROFILE };

    // Activeの切り替え管理
    public STATE_TYPE StateType;

    // Scene_Online
    [SerializeField] private Scene_Online sceneOnline;

    // OnlineProfile
    [SerializeField] private OnlineProfile onlineProfile;

    // OnlineRanking
    [SerializeField] private OnlineRanking onlineRanking;

    // フレーム
    [SerializeField] private GameObject Frame;

    // 自分のユーザー
    [SerializeField] private OnlineUser myUser;

    // 相手のユーザー
    [SerializeField] private OnlineUser rivalUser;

    // vs
    [SerializeField] private GameObject vs;

    // 日本
    [SerializeField] private OnlineJapan japan;

    // 日本のフレーム
    [SerializeField] private GameObject japanFrame;

    // ライバル側のフレーム
    [SerializeField] private GameObject rivalUserFrame;

    // 自分側のフレーム
    [SerializeField] private GameObject myUserFrame;

    // ボタンフレーム
    [SerializeField] private GameObject buttonFrame;

    // 残り試合数
    [SerializeField] private TextMesh remainingText;

    // プロフィールボタン
    [SerializeField] private GameObject profileBt;

    // 新しい称号アイコン
    [SerializeField] private GameObject newAchieveIcon;

    // 試合数
    [SerializeField] private GameObject buttleNum;

    // HELP
    [SerializeField] private GameObject helpBt;

    // 報酬ボタン
    [SerializeField] private GameObject rewardBt;

    // 全国遠征復帰報酬
    [SerializeField] private OnlineRankingRewardManager onlineRankingRewardManager;

    // 称号チェック済みフラグ
    public bool checkAchieveFlg = false;

    // １日に対戦できる回数
    private int DailyBattleNum = 5;

    #region pref

    // DEFINE
    public const string DEFINE_BATTLE = "DEFINE_BATTLE";
    /// <summary>
    /// Login reads this after a battle: 0 opens the win dialog, 1 the lose dialog and any other
    /// value the draw dialog. Fase1 writes 0 just before the battle, so 0 stands unless something
    /// else overwrites it.
    /// </summary>
    public const string DEFINE_BATTLE_RESULT = "DEFINE_BATTLE_RESULT";
    /// <summary>
    /// Holds the rival's tactics value, written by Fase1 right before the battle starts.
    /// </summary>
    public const string DEFINE_BATTLE_AI = "DEFINE_BATTLE_AI";
    /// <summary>
    /// These baseline totals are written only when the matching total is above zero. A zero total
    /// therefore leaves whatever value was stored earlier in place.
    /// </summary>
    public const string DEFINE_BEFORE_WIN = "DEFINE_BEFORE_WIN";
    public const string DEFINE_BEFORE_LOSE = "DEFINE_BEFORE_LOSE";
    public const string DEFINE_BEFORE_DRAW = "DEFINE_BEFORE_DRAW";

    // DEFINE
    public const string PREF_MY_NAME = "PREF_MY_NAME";
    /// <summary>
    /// Display strings saved for the battle scene: both school names and both full title strings,
    /// each title built from three table lookups in Fase1.
    /// </summary>
    public const string PREF_RIVAL_NAME = "PREF_RIVAL_NAME";
    public const string PREF_MY_ACHIEVE = "PREF_MY_ACHIEVE";
    public const string PREF_RIVAL_ACHIEVE = "PREF_RIVAL_ACHIEVE";

    // 20勝したら
    public const string PREF_CHECK_EVERY_20_WIN = "PREF_CHECK_EVERY_20_WIN";

    // 週が変わった時のフラグ
    public const string PREF_CHANGE_WEEK_FLG = "PREF_CHANGE_WEEK_FLG";

    // 先週のランク
    private const string PREF_TEMP_RANK_WIN = "PREF_TEMP_RANK_WIN";
    /// <summary>
    /// Last week's ranks arrive on a week change. They are read back in CallBackChangeWeekDialog
    /// with 9999 as the default when no value was ever stored.
    /// </summary>
    private const string PREF_TEMP_RANK_HIT = "PREF_TEMP_RANK_HIT";
    private const string PREF_TEMP_RANK_HOMERUN = "PREF_TEMP_RANK_HOMERUN";
    private const string PREF_TEMP_RANK_STRUCKOUT = "PREF_TEMP_RANK_STRUCKOUT";

    #endregion

    #region Start OnEnable OnApplicationPause

    private void Start()
    {
        // vs stays hidden until Fase1 enables it and runs its scale-and-spin entrance.
        vs.SetActive(false);
        
        // The new-title icon pulses by ping-ponging its local scale up to 1.1 on x and y every
        // 0.35 s, linearly, for as long as the tween lives. Show and Login only toggle whether it
        // is active.
        iTween.ScaleTo(newAchieveIcon, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.35f, "islocal", true,"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// OnEnable
    /// </summary>
    private void OnEnable()
    {
        // BGM変更
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.CHALLENGE))
        {
            // The CHALLENGE track restarts only when it is not already playing, so re-enabling
            // this object while it plays does not restart it from the top. FindRival switches to
            // ONLINE and, on failure, back to CHALLENGE.
            SingletonCustom<AudioManager>.Instance.BgmStop();
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE);
        }
    }


    /// <summary>
    /// アプリの状態
    /// </summary>
    /// <param name="pauseStatus"></param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // 中断の時は
        if (pauseStatus)
        {
            // Only resuming is handled; going into the background does nothing.
            return;
        }

        // On resume, only APPEAR_RIVAL reacts: the rival sequence was running, so the DISCONNECT
        // failure dialog is shown. Every other state resumes silently.
        switch (StateType)
        {

            case STATE_TYPE.APPEAR_RIVAL:
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.DISCONNECT);
                break;

            default:
                break;
        }

    }
    #endregion

    #region 対戦前演出

    /// <summary>
    /// ライバル演出1
    /// </summary>
    /// <returns></returns>
    IEnumerator Fase0()
    {
        // FindRival starts this coroutine by name once the rival data is in. After 0.3 s the map
        // receives the rival's address from sceneOnline.rivalData, which FindRival has already
        // filled.
        yield return new WaitForSeconds(0.3f);
        japan.SetAddress(sceneOnline.rivalData.address);
    }

    /// <summary>
    /// ライバル演出2
    /// </summary>
    public void PlayFase1()
    {
        // 演出開始(Fase1)
        StartCoroutine("Fase1");
    }

    /// <summary>
    /// ライバル演出2
    /// </summary>
    /// <returns></returns>
    IEnumerator Fase1()
    {
        // 日本をZoom演出
        japan.Zoom();

        // The whole Fase1 timeline waits 1 + 2 + 1.5 + 1 + 1 + 0.3 + 1.5 + 2.5 = 10.8 s before the
        // battle prefs are written. Changing any wait shifts every later step.
        yield return new WaitForSeconds(1);

        // ターゲットのエフェクト
        japan.StartTargetEffect();

        // The target effect gets 2 s before the fade effect starts.
        yield return new WaitForSeconds(2);

        // フェードのエフェクト
        japan.StartFadeEffect();

        // The fade gets 1.5 s to play. It is then moved under sceneOnline, because deactivating
        // japan next would also deactivate a child effect, and the fade still has to be stopped a
        // little later.
        yield return new WaitForSeconds(1.5f);

        // フェードのエフェクトを親から外す
        japan.fadeEffect.transform.parent = sceneOnline.transform;

        // 日本を切る
        japan.gameObject.SetActive(false);

        // One second after the map goes away, myUser is placed at local x 800 so it can slide back
        // in from that side.
        yield return new WaitForSeconds(1);

        // 自分のユーザーを画面外に出す
        myUser.transform.localPosition = new Vector3(800, myUser.transform.localPosition.y, myUser.transform.localPosition.z);

        // The fade runs one more second before it is stopped and the VS sound plays.
        yield return new WaitForSeconds(1);

        // フェードエフェクト停止
        japan.fadeEffect.Stop();

        // SE：VS
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_VS);

        // myUser's frame is switched on here, before the slide-in.
        myUser.frame.gameObject.SetActive(true);

        // ライバル登場演出
        iTween.MoveTo(myUser.gameObject, iTween.Hash("x", 10, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        // Both users slide in within 0.3 s: myUser from x 800 to 10, and rivalUser from the -900
        // set in FindRival to -10.
        iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", -10, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));

        // Tactics are hidden on both sides during the VS sequence.
        myUser.HideTactics();
        rivalUser.HideTactics();

        // 左キャラ位置
        myUser.SetCharaAnchorPos(-242, -80);

        // The wait matches the 0.3 s slide-in, so the next tweens start from the settled
        // positions.
        yield return new WaitForSeconds(0.3f);



        // A slow 10 s easeOutQuad drift pushes the two users apart to x -20 and 20. Only 4 s
        // remain before the battle handoff, so the drift is still running when the scene changes.
        iTween.MoveTo(myUser.gameObject, iTween.Hash("x", -20, "time", 10, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", 20, "time", 10, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // The drift runs 1.5 s before vs appears.
        yield return new WaitForSeconds(1.5f);

        // vsを表示
        vs.SetActive(true);

        // サイズ
        vs.transform.localScale = new Vector3(5, 5, vs.transform.localPosition.z);

        // 対戦スタート演出
        iTween.ScaleTo(vs, iTween.Hash("x", 1, "y", 1, "time", 0.35f, "islocal", true, "easetype", iTween.EaseType.linear));
        // vs starts at scale 5 and shrinks to 1 while adding a 720 degree z rotation, both in 0.35
        // s. That is two full turns ending at its original angle.
        iTween.RotateAdd(vs, iTween.Hash("z", 720, "time", 0.35f, "islocal", true, "easetype", iTween.EaseType.linear));

        // After 2.5 s the handoff state is written. DEFINE_BATTLE = 1 makes the next Show take the
        // BATTLE_END branch, and PlusDayBattleNum counts the battle now, at the handoff, not when
        // a result is known.
        yield return new WaitForSeconds(2.5f);

        // PrefにBattleフラグセット
        PlayerPrefs.SetInt(DEFINE_BATTLE, 1);

        // PrefにBattle結果セット
        PlayerPrefs.SetInt(DEFINE_BATTLE_RESULT, 0);

        // 戦術セット
        PlayerPrefs.SetInt(DEFINE_BATTLE_AI, sceneOnline.rivalData.tactics);

        // 回数プラス
        PlusDayBattleNum();

        // 画面移行
        sceneOnline.ToBattle();

        // 名前
        PlayerPrefs.SetString(PREF_MY_NAME, sceneOnline.myData.name);
        // Both school names go into prefs for the battle scene. They come from myData and
        // rivalData, which Login and FindRival filled.
        PlayerPrefs.SetString(PREF_RIVAL_NAME, sceneOnline.rivalData.name);

        // A title is the first-column entry of AchiveList for achieve1, then the AchiveLinkList
        // entry for achieveLink, then the first-column entry for achieve2. Example: the default
        // Login assigns (achieve1 1, link 0, achieve2 0), which joins row 1, link 0 and row 0.
        // Indexes outside the tables throw IndexOutOfRangeException.
        string myAchieve = OnlineUserData.AchiveList[sceneOnline.myData.achieve1, 0] + OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.myData.achieve2, 0];
        PlayerPrefs.SetString(PREF_MY_ACHIEVE, myAchieve);

        // The rival's title uses the same three lookups on the server-supplied values. No range
        // check is made on them here.
        string rivalAchieve = OnlineUserData.AchiveList[sceneOnline.rivalData.achieve1, 0] + OnlineUserData.AchiveLinkList[sceneOnline.rivalData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.rivalData.achieve2, 0];
        PlayerPrefs.SetString(PREF_RIVAL_ACHIEVE, rivalAchieve);


        // One Save flushes the battle flag, result, tactics, day count, names and titles together.
        PlayerPrefs.Save();

        // バナー広告
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
    }

    #endregion

    #region Click

    /// <summary>
    /// 戻るボタン
    /// </summary>
    void ClickReturn()
    {
        // SE：ボタン
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // 通信中はフラグが立っていれば処理しない
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            // The button sound has already played, so a press while a network access is in
            // progress still gives audio feedback but changes nothing.
            return;
        }

        // Only NONE leads back to the title. StateType becomes TITLE first, so further presses
        // fall through the switch.
        switch (StateType)
        {
            // なし
            case STATE_TYPE.NONE:
                StateType = STATE_TYPE.TITLE;
                sceneOnline.ToTitle();
                break;
        }

    }

    /// <summary>
    /// 対戦ボタン
    /// </summary>
    public void ClickFind()
    {
        // SE：ボタン
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // 通信中はフラグが立っていれば処理しない
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            // Same network guard as ClickReturn; the sound plays before it.
            return;
        }

        // Any state other than NONE ignores the press, which keeps a second search from starting
        // during a search or a dialog.
        switch (StateType)
        {
            // なし
            case STATE_TYPE.NONE:

                // １日の対戦上限に達していないか
                if (CheckDayBattle())
                {
                    // CheckDayBattle passed, so the count is below 5. FIND_RIVAL is set before
                    // FindRival runs, and FindRival itself only rejects APPEAR_RIVAL.
                    StateType = STATE_TYPE.FIND_RIVAL;
                    FindRival();
                }
                // もうしない
                else
                {
                    // At the daily limit, the point dialog opens instead. POINT_DIALOG then blocks
                    // the other buttons until StateType is reset.
                    StateType = STATE_TYPE.POINT_DIALOG;
                    sceneOnline.pointDialog.Show();
                }

                break;
        }
    }

    /// <summary>
    /// ランキングボタン
    /// </summary>
    void ClickRanking()
    {
        // Unlike ClickReturn and ClickFind, the sound plays only in NONE, so presses in other
        // states are silent.
        switch (StateType)
        {
            case STATE_TYPE.NONE:
                // SE：ボタン
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

                // 通信中はフラグが立っていれば処理しない
                if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
                {
                    return;
                }

                // RANKING is set before the transition with a 0.5 s argument, blocking repeat
                // presses.
                StateType = STATE_TYPE.RANKING;
                sceneOnline.ToRanking(0.5f);
                break;
        }


    }

    /// <summary>
    /// プロフィールボタン
    /// </summary>
    void ClickProfile()
    {
        // Mirrors ClickRanking: sound and network guard only in NONE, then PROFILE blocks further
        // presses.
        switch (StateType)
        {
            case STATE_TYPE.NONE:
                // SE：ボタン
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

                // 通信中はフラグが立っていれば処理しない
                if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
                {
                    return;
                }

                StateType = STATE_TYPE.PROFILE;
                sceneOnline.ToProfile(0.5f);
                break;
        }

    }
    #endregion

    #region Show Hide
    /// <summary>
    /// 表示
    /// </summary>
    public void Show()
    {

        // オブジェクトオン
        Frame.SetActive(true);

        // 日本地図を初期値に戻す
        japan.DefaultPos();

        // ものによって、初期値位置変更
        ShowInit();

        //  表示できた時
        sceneOnline.StateTypeBefore = sceneOnline.StateType;

        // 画面遷移
        sceneOnline.StateType = Scene_Online.STATE_TYPE.MAIN;

        // ライバルを非表示にする
        rivalUser.gameObject.SetActive(false);

        //----------------------------------------------------------
        //                       保存
        //----------------------------------------------------------
        if (PlayerPrefs.GetInt(DEFINE_BATTLE, 0) == 1)
        {
            // 対戦終了
            StateType = STATE_TYPE.BATTLE_END;

            // ログイン
            Login();
        }
        // 前の画面がメイン画面の時
        else if (sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.MAIN)
        {
            // 勝利数
            StateType = STATE_TYPE.WIN_CHECK;

            // ログイン
            Login();
        }
        else
        {
            // 状態リセット
            StateType = STATE_TYPE.NONE;

            // ユーザーのデータをセット
            SetMyData();

            // 称号設定してる場合はアイコン表示しない
            CheckAchieve();
            // This branch runs when no battle flag is set and the scene's state before this Show
            // was not MAIN. It fills myUser from the cached myData without calling Login.
            // CheckAchieve must run first so CheckNewAchieve sees the freshly opened titles.
            if (OnlineUserData.CheckNewAchieve())
            {
                newAchieveIcon.SetActive(true);
            }
            else
            {
                newAchieveIcon.SetActive(false);
            }


            // 表示(ディレイ用)
            Invoke("ShowInvoke", 0.5f);

            // 初回ヘルプ表示
            if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
            {
                // The first-time help shows once. Its flag is set here and persisted by the Save
                // that follows the branch.
                sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
                PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
            }

        }

        // DEFINE_BATTLE is cleared on every Show after the branch choice, so the BATTLE_END path
        // runs once per battle. A second Show while the scene state is already MAIN takes the
        // WIN_CHECK branch and calls Login.
        PlayerPrefs.SetInt(DEFINE_BATTLE, 0);
        PlayerPrefs.Save();

        // ランキング画面を開いた時、初期タブは勝利数
        onlineRanking.rankingType = NiftyNetwork.RANKING_KIND.WIN;
    }

    /// <summary>
    /// Showの初期化
    /// </summary>
    void ShowInit()
    {
        // These start positions (japan y 660, rival frame y 550, my frame y -800, buttons y -300)
        // are the same offsets Hide tweens back to. ShowInvoke tweens all four to the origin, so
        // the three sets must stay in step.
        japanFrame.transform.localPosition = new Vector3(0, 660, japanFrame.transform.localPosition.z); ;
        rivalUserFrame.transform.localPosition = new Vector3(0, 550, rivalUserFrame.transform.localPosition.z);
        myUserFrame.transform.localPosition = new Vector3(0, -800, myUserFrame.transform.localPosition.z);
        buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
    }

    /// <summary>
    /// 表示の演出
    /// </summary>
    void ShowInvoke()
    {
        // ShowInvoke is reached only through Invoke by name from Show and Login. Renaming it
        // breaks those delayed calls without a compile error.
        iTween.MoveTo(japanFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(myUserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // The main-screen character anchor (-254.6, -141.5) replaces the (-242, -80) that Fase1
        // sets for the VS layout.
        myUser.SetCharaAnchorPos(-254.6f, -141.5f);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    /// <param name="time">待ち時間</param>
    public void Hide(float time)
    {
        // The panels slide back to their ShowInit offsets over 0.4 s. Frame itself stays active
        // for the full time argument before HideInvoke deactivates it.
        iTween.MoveTo(japanFrame, iTween.Hash("x", 0, "y", 660, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0, "y", 550, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(myUserFrame, iTween.Hash("x", 0, "y", -800, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // 非表示
        Invoke("HideInvoke", time);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    void HideInvoke()
    {
        // オブジェクトオフ
        Frame.SetActive(false);
    }
    #endregion

    #region １日の戦った回数
    /// <summary>
    /// 戦った回数プラス
    /// </summary>
    private void PlusDayBattleNum()
    {
        // The key is the fixed prefix plus the server clock's date in yyyy/MM/dd form. A new day
        // reads a fresh key that defaults to 0, and older keys are left in PlayerPrefs. The count
        // comes back clamped, so a stored 7 is read as 5 and written as 6.
        int num = GetDayBattleNum();

        // 1プラス
        num += 1;

        // 保存
        PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), num);

        // Saved right away so the count survives if the app closes during the battle.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 戦った回数マイナス
    /// </summary>
    public void MinusDayBattleNum()
    {
        // Reads the clamped count and stores one less. A stored 5 becomes 4, which lets
        // CheckDayBattle pass again, and a stored 0 becomes -1 because only the upper bound is
        // clamped.
        int num = GetDayBattleNum();

        // 1マイナス
        num -= 1;

        // 保存
        PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), num);

        // Persisted immediately, like PlusDayBattleNum.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 1日の対戦数
    /// </summary>
    /// <returns>取得数</returns>
    private int GetDayBattleNum()
    {
        // 取得
        int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), 0);

        // 規定値以上だったら上限値セット
        if (num > DailyBattleNum)
        {
            // The count is capped at DailyBattleNum (5) but has no lower bound, so results range
            // from any negative value up to 5.
            num = DailyBattleNum;
        }

        return num;
    }

    /// <summary>
    /// 対戦可能かどうか
    /// </summary>
    /// <returns>対戦可能ならtrue</returns>
    private bool CheckDayBattle()
    {
        // This reads the raw stored value, not the clamped one, and allows a battle while it is
        // below 5. For example, 4 or -1 returns true, while 5 or 7 returns false.
        bool flg = true;

        // 取得
        int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), 0);

        // 規定値以上だったら対戦不可
        if (num >= DailyBattleNum)
        {
            flg = false;
        }

        return flg;
    }
    #endregion

    #region 送信データ
    /// <summary>
    /// 今日の残り戦える数
    /// </summary>
    void SetBattleNum()
    {
        DateTime clock = SingletonCustom<NiftyNetwork>.Instance.GetClock();
        // Remaining = 5 minus the clamped count. A count of 2 shows 3. A stored -1 shows 6 in the
        // first message, because only the upper bound is clamped.
        int num = DailyBattleNum - GetDayBattleNum();

        // Exactly zero switches to the longer out-of-battles message, drawn at scale 22 instead of
        // 27 so it fits. The color tags are TextMesh rich text.
        if (num != 0)
        {
            remainingText.text = "今日は、あと<color=#FFFF00FF>" + num + "回</color>対戦できます。";
            remainingText.transform.localScale = new Vector3(27, 27, 27);
        }
        else
        {
            remainingText.text = "<color=#FFFF00FF>日付が変わる</color>か、<color=#FFFF00FF>100P</color>を使うと対戦出来ます。";
            remainingText.transform.localScale = new Vector3(22, 22, 22);
        }
    }

    /// <summary>
    /// 自分のデータ
    /// </summary>
    void SetMyData()
    {
        // The remaining-battle text is refreshed first. Every myData field then goes to its myUser
        // setter, with Commit last after all values are set.
        Debug.Log("SetMyData");
        // 今日の残り戦える数
        SetBattleNum();

        // 自分の称号をセット
        myUser.SetAchieve(sceneOnline.myData.achieve1, sceneOnline.myData.achieve2, sceneOnline.myData.achieveLink);

        // 自分の名前をセット
        myUser.SetName(sceneOnline.myData.name);

        // 創立年月をセット
        myUser.SetFoundationDay(sceneOnline.myData.foundationDay);

        // 所属地区をセットセット
        myUser.SetAddrress(sceneOnline.myData.address);

        // 自分の勝敗数をセット
        myUser.SetTotalBattle(sceneOnline.myData.totalWin,
        sceneOnline.myData.totalLose, sceneOnline.myData.totalDraw);

        // 自分の週間勝敗をセット
        myUser.SetWeeklyBattle(sceneOnline.myData.weeklyWin,
        sceneOnline.myData.weeklyLose);

        // 自分の戦術をセット
        myUser.SetTactics(sceneOnline.myData.tactics);

        // 自分のデータをセット
        myUser.SetTeamData(sceneOnline.myData.teamData);

        // 自分のユニフォームをセット
        myUser.SetUniform(sceneOnline.myData.uniformNo);

        // 確定
        myUser.Commit();


    }

    /// <summary>
    /// ライバルのデータ
    /// </summary>
    void SetRivalData()
    {
        // Same flow as SetMyData, but for rivalUser from the server-filled rivalData, without the
        // battle counter and with a uniform bounds check.
        Debug.Log("SetRivalData");
        // ライバルの称号をセット
        rivalUser.SetAchieve(sceneOnline.rivalData.achieve1, sceneOnline.rivalData.achieve2, sceneOnline.rivalData.achieveLink);

        // ライバルの名前をセット
        rivalUser.SetName(sceneOnline.rivalData.name);

        // 創立年月をセット
        rivalUser.SetFoundationDay(sceneOnline.rivalData.foundationDay);

        // 所属地区をセットセット
        rivalUser.SetAddrress(sceneOnline.rivalData.address);

        // ライバルの勝敗数をセット
        rivalUser.SetTotalBattle(sceneOnline.rivalData.totalWin,
        sceneOnline.rivalData.totalLose, sceneOnline.rivalData.totalDraw);

        // ライバルの週間勝敗をセット
        rivalUser.SetWeeklyBattle(sceneOnline.rivalData.weeklyWin,
        sceneOnline.rivalData.weeklyLose);

        // The uniform number from the server is checked against the size of the local uniform list
        // before use.
        int no = sceneOnline.rivalData.uniformNo;

        // 範囲外のユニフォームの場合ファーストにリセット
        if (no >= SingletonCustom<UniformListManager>.Instance.GetUniformNum())
        {
            // Any index at or above the list count falls back to uniform 0. With a list of 30, a
            // 30 becomes 0 and a 29 is kept.
            no = 0;
        }

        // ライバルのユニフォームをセット
        rivalUser.SetUniform(no);

        // ライバルのデータをセット
        rivalUser.SetTeamData(sceneOnline.rivalData.teamData);

        // ライバルの戦術をセット
        rivalUser.SetTactics(sceneOnline.rivalData.tactics);

        // 確定
        rivalUser.Commit();
    }
    #endregion

    #region サーバー関連

    // 一つ前のチームデータと今のチームデータが違うかチェック
    private bool isCheckedTeamDataChange = false;

    /// <summary>
    /// 起動時や拠点に到着時に呼ぶメソット
    /// </summary>
    public void Login()
    {
        // 通信中はフラグが立っていれば処理しない
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            // Skipped while another network access is in flight, which leaves StateType as Show
            // set it.
            return;
        }

        // もし、全国遠征での復帰で拠点に飛んだ場合
        if (isCheckedTeamDataChange)
        {
            // The flag is set when the previous Login replaced myData with a local team and pushed
            // a profile update. This call skips the network fetch once and only reveals the UI,
            // then clears the flag so the next Login fetches again.
            isCheckedTeamDataChange = false;

            // 称号設定してる場合はアイコン表示しない
            CheckAchieve();
            if (OnlineUserData.CheckNewAchieve())
            {
                newAchieveIcon.SetActive(true);
            }
            else
            {
                newAchieveIcon.SetActive(false);
            }
            // The reveal matches the end of the normal path: titles refreshed, icon toggled,
            // panels slid in after 0.3 s, StateType reset to NONE.
            Invoke("ShowInvoke", 0.3f);

            StateType = STATE_TYPE.NONE;

            // 初回ヘルプ表示
            if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
            {
                sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
                PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
            }
            return;
        }

        // isFalse is captured by the callback. The first FALSE result shows the TITLE failure
        // dialog, and any later call of this same callback returns without touching data.
        Debug.Log("ユーザーデータ取得");

        // ログイン
        bool isFalse = false;

        // ユーザーデータ取得
        SingletonCustom<NiftyNetwork>.Instance.CallLogin(
        new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
        {
            // 初めての失敗だったら
            if (_data.result == NiftyNetwork.RESULT.FALSE && !isFalse)
            {
                // After a failed login, StateType stays BATTLE_END or WIN_CHECK and the panels are
                // not slid in.
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
                isFalse = true;
                return;
            }

            // ログインが失敗して戻った後
            if (isFalse)
            {
                // Reached only on a later call of this callback after a failure, whatever that
                // call's result.
                return;
            }

            // ユーザーデータをセット
            sceneOnline.myData.name = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
            // Profile fields come from the network singleton's myData, and the weekly counts from
            // its myWeeklyData.
            sceneOnline.myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
            sceneOnline.myData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
            sceneOnline.myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
            Debug.Log("1____________ " + SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
            sceneOnline.myData.teamData = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
            sceneOnline.myData.totalWin = SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
            sceneOnline.myData.totalLose = SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
            sceneOnline.myData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
            sceneOnline.myData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
            sceneOnline.myData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;

            sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
            sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
            sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
            sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
            // noBattle is read again below: 0 opens the BATTLE_LEFT dialog in the default branch.
            sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;

            // The battle flag is cleared in memory here and persisted by a later Save in the
            // branches that call it.
            PlayerPrefs.SetInt(DEFINE_BATTLE, 0);


            Debug.Log("週が変わったかどうか " + _data.reward.changeWeekly);
            Debug.Log("change_week_flg + " + PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 1));

            // 週が変わったかどうか
            if (!_data.reward.changeWeekly && PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0)
            {
                // Normal path: the server reports no week change and no earlier week change is
                // pending in prefs. BATTLE_END shows the result dialog, and every other state
                // shows the normal screen.
                switch (StateType)
                {
                    // 対戦終了
                    case STATE_TYPE.BATTLE_END:
                        {
                            // ダイアログを表示
                            sceneOnline.battleDialog.ShowFrame();

                            // ユーザーデータを取る
                            SetMyData();

                            // 状態リセット
                            StateType = STATE_TYPE.NONE;

                            // 勝利の時
                            if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT, 0) == 0)
                            {
                                // ダイアログの戦績処理
                                sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN);
                            }
                            // 敗北の時
                            else if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT, 0) == 1)
                            {
                                // ダイアログの戦績処理
                                sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LOSE);
                            }
                            // ドローの時
                            else
                            {
                                // ダイアログの戦績処理
                                sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_DRAW);
                            }


                            // 試合前のデータをセット
                            if (sceneOnline.myData.totalWin > 0)
                            {
                                // After SetMyData, each positive total is stored as the baseline.
                                // A zero skips its key, so an earlier baseline survives.
                                PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.totalWin);
                            }
                            if (sceneOnline.myData.totalLose > 0)
                            {
                                PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.totalLose);
                            }
                            if (sceneOnline.myData.totalDraw > 0)
                            {
                                PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW, sceneOnline.myData.totalDraw);
                            }

                            PlayerPrefs.Save();
                        }
                        // The BATTLE_END case sets StateType to NONE before the result dialog
                        // opens. The shared reveal step below still runs unless returning from the
                        // ranking.
                        break;

                    // 上記以外の時
                    default:

                        // ランキングから帰ってきた場合は処理しない
                        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) != 1)
                        {
                            // 初期称号とかだったらファーストにセット
                            if (sceneOnline.myData.achieve1 == 0 && sceneOnline.myData.achieve2 == 0)
                            {
                                // Skipped when DEFINE_OPEN_RANKING is 1. If both title indexes are
                                // 0, the local myData gets title 1 with link 0 and second title 0
                                // before display, and the server value is not changed here.
                                sceneOnline.myData.achieve1 = 1;
                                sceneOnline.myData.achieve2 = 0;
                                sceneOnline.myData.achieveLink = 0;
                            }

                            // ユーザーデータを取る
                            SetMyData();

                            // noBattle 0 means the server reports no battles yet, so the
                            // BATTLE_LEFT dialog opens over the main screen.
                            if (sceneOnline.myData.noBattle == 0)
                            {
                                // バトル新規ダイアログを表示
                                sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
                            }

                            // 試合前のデータをセット
                            if (sceneOnline.myData.totalWin > 0)
                            {
                                // Same baseline rule as the BATTLE_END case: only positive totals
                                // overwrite their keys.
                                PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.totalWin);
                            }
                            if (sceneOnline.myData.totalLose > 0)
                            {
                                PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.totalLose);
                            }
                            if (sceneOnline.myData.totalDraw > 0)
                            {
                                PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW, sceneOnline.myData.totalDraw);
                            }

                            // Flushes the baselines and the cleared battle flag.
                            PlayerPrefs.Save();

                            // 選択したチームのデータとサーバーのデータが違っていたら更新
                            SchoolData.RestoreServerDatas(0, sceneOnline.myData.name, sceneOnline.myData.uniformNo, sceneOnline.myData.teamData, sceneOnline.myData.foundationDay, sceneOnline.myData.address, sceneOnline.myData.tactics, sceneOnline.myData.totalWin, sceneOnline.myData.totalLose, sceneOnline.myData.totalLose, SchoolData.DataType.NETWORK_PROFILE);

                            // The server profile has just been written to NETWORK_PROFILE slot 0,
                            // and the four OWN slots are compared to it. Both branches break, so
                            // only the first slot flagged for expedition is looked at. If slots 0
                            // and 2 are flagged, only slot 0 is compared.
                            for (int i = 0; i < 4; i++)
                            {
                                // Slots without the expedition flag are skipped, so with none
                                // flagged the loop ends without any change.
                                if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
                                {
                                    // 同じデータなら更新しない
                                    if (SchoolData.GetSchoolData(0, SchoolData.DataType.NETWORK_PROFILE).EqualsValue(SchoolData.GetSchoolData(i, SchoolData.DataType.OWN), false))
                                    {
                                        // The flagged slot matches the server profile, so nothing
                                        // is pushed and isCheckedTeamDataChange stays false.
                                        break;
                                    }

                                    // ユーザーデータを書き換え
                                    sceneOnline.myData.name = SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);
                                    // Name, uniform and team data come from the local slot,
                                    // converted to the server form. The remaining fields are taken
                                    // again from the network singleton.
                                    sceneOnline.myData.uniformNo = SchoolData.GetUniformNo(i, SchoolData.DataType.OWN);
                                    sceneOnline.myData.teamData = SchoolData.ConvertServerHumanDatas(i, SchoolData.DataType.OWN);

                                    // 以下情報は戻ってきたデータを使用
                                    sceneOnline.myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
                                    sceneOnline.myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
                                    Debug.Log("2____________ " + SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
                                    sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
                                    sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
                                    sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
                                    sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
                                    sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;

                                    // プロフィールのサーバー更新
                                    onlineProfile.UpdateData(true);

                                    // 確認済みフラグを更新
                                    isCheckedTeamDataChange = true;

                                    break;
                                }
                            }

                            // 最新のデータで上書き
                            SetMyData();
                        }

                        // In every state except BATTLE_END the default case runs. That includes
                        // NONE, WIN_CHECK and any other value left from a previous screen.
                        break;
                }

                // ランキングから帰ってきていない時
                if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) != 1)
                {
                    // 処理終了
                    if (isCheckedTeamDataChange)
                    {
                        // The profile is being pushed, so the panels stay hidden and StateType
                        // keeps its Show value until the next Login.
                        return;
                    }

                    // 称号設定してる場合はアイコン表示しない
                    CheckAchieve();
                    // Titles are recomputed before the icon is toggled, because CheckNewAchieve
                    // reads what CheckAchieve recorded.
                    if (OnlineUserData.CheckNewAchieve())
                    {
                        newAchieveIcon.SetActive(true);
                    }
                    else
                    {
                        newAchieveIcon.SetActive(false);
                    }
                    // Panels slide in after 0.3 s, and StateType becomes NONE so the buttons
                    // respond.
                    Invoke("ShowInvoke", 0.3f);

                    StateType = STATE_TYPE.NONE;

                    // 初回ヘルプ表示
                    if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
                    {
                        // First-time help as in Show. Here the flag is set but not saved in this
                        // path.
                        sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
                        PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
                    }
                }
                // ランキングを開く
                else
                {
                    // DEFINE_OPEN_RANKING is 1, so neither the default case nor the reveal ran,
                    // and the screen goes straight to the ranking. That pref is not cleared in
                    // this class.
                    StateType = STATE_TYPE.RANKING;
                    sceneOnline.ToRanking(0.5f);
                }
            }
            // 週が変わった時
            else if (_data.reward.changeWeekly || PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 1)
            {
                // The last-week ranks are stored only while the week flag is still 0. A repeat
                // Login after the flag is set keeps the first stored ranks.
                if (PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0)
                {
                    // 先週のランクをセット
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_WIN, _data.reward.winNum);
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_HIT, _data.reward.hitNum);
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_HOMERUN, _data.reward.homerunNum);
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_STRUCKOUT, _data.reward.struckOutNum);
                }

                // Logs the stored ranks with the same 9999 default the reward dialog uses.
                Debug.Log("先週勝利数ランク " + PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999));
                Debug.Log("先週ヒット数ランク  " + PlayerPrefs.GetInt(PREF_TEMP_RANK_HIT, 9999));
                Debug.Log("先週HR数ランク  " + PlayerPrefs.GetInt(PREF_TEMP_RANK_HOMERUN, 9999));
                Debug.Log("先週奪三振数ランク  " + PlayerPrefs.GetInt(PREF_TEMP_RANK_STRUCKOUT, 9999));
               


                // 全国遠征復帰前に戦ったことを忘れる
                PlayerPrefs.SetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 0);
                // The week flag is set to 1 and this class never sets it back to 0, so every later
                // Login here goes down this week-change branch.
                PlayerPrefs.SetInt(PREF_CHANGE_WEEK_FLG, 1);
                // The DM call receives the return message text, CallBackChangeWeekDialog as its
                // callback parameter and a true back-fade flag. The reward dialog opens from that
                // callback.
                SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "全国遠征していたチームが" + Environment.NewLine + "帰ってきました！", DM.PARAM_LIST.CALL_BACK, new Action(CallBackChangeWeekDialog), DM.PARAM_LIST.SHOW_BACK_FADE, true);
                // The screen moves to the profile with its controls disabled while the return
                // message and reward flow run.
                StateType = STATE_TYPE.PROFILE;
                sceneOnline.ToProfile(0.5f);
                onlineProfile.Interactable(false);
            }
        }));
    }

    private void CallBackChangeWeekDialog()
    {
        // Passes the four stored ranks in win, hit, home run and strikeout order. Any key never
        // written reads as 9999.
        onlineRankingRewardManager.ShowRewardDialog(PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999),
            PlayerPrefs.GetInt(PREF_TEMP_RANK_HIT, 9999),
            PlayerPrefs.GetInt(PREF_TEMP_RANK_HOMERUN, 9999),
            PlayerPrefs.GetInt(PREF_TEMP_RANK_STRUCKOUT, 9999));
    }

    /// <summary>
    /// ライバル検索
    /// </summary>
    public void FindRival()
    {

        // 通信中はフラグが立っていれば処理しない
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            // Same network guard as the buttons. ClickFind has already set FIND_RIVAL, which this
            // method does not reset on an early return.
            return;
        }

        // ライバル登場中なら処理しない
        if (StateType == STATE_TYPE.APPEAR_RIVAL)
        {
            // Blocks a second search once a rival has been applied.
            return;
        }

        // 日本を辿りまくる
        japan.RandomStart();

        // ライバル検索してデータ取得
        SingletonCustom<NiftyNetwork>.Instance.CallFindRival(new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
        {
            // 失敗だったら
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                // エラーダイアログオープン
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);

                // 日本を初期位置に
                japan.DefaultPos();

                // BGM変更
                SingletonCustom<AudioManager>.Instance.BgmStop();
                // On failure the map is reset and the music goes back to CHALLENGE, replacing the
                // ONLINE track that FindRival starts after issuing the request.
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE);

                // 状態リセット
                StateType = STATE_TYPE.NONE;
                // Only NONE is restored. The daily count was not touched, since counting happens
                // in Fase1.
                return;
            }

            // 相手の情報を詰め込む
            sceneOnline.rivalData.name = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;
            // Every rival field is copied from the network singleton: profile fields from
            // rivalData and weekly counts from rivalWeeklyData.
            sceneOnline.rivalData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.uniformNo;
            sceneOnline.rivalData.address = SingletonCustom<NiftyNetwork>.Instance.rivalData.address;
            sceneOnline.rivalData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.rivalData.foundationDay;
            sceneOnline.rivalData.teamData = SingletonCustom<NiftyNetwork>.Instance.rivalData.teamData;
            sceneOnline.rivalData.totalWin = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalWin;
            sceneOnline.rivalData.totalLose = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalLose;
            sceneOnline.rivalData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalDraw;
            sceneOnline.rivalData.tactics = SingletonCustom<NiftyNetwork>.Instance.rivalData.tactics;
            sceneOnline.rivalData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1;
            sceneOnline.rivalData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2;
            sceneOnline.rivalData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink;
            sceneOnline.rivalData.noBattle = SingletonCustom<NiftyNetwork>.Instance.rivalData.noBattle;
            sceneOnline.rivalData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyWin;
            sceneOnline.rivalData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyLose;

            // ライバルを表示する
            rivalUser.gameObject.SetActive(true);

            // 画面外に持ってく
            rivalUser.transform.localPosition = new Vector3(-900, rivalUser.transform.localPosition.y, rivalUser.transform.localPosition.z);

            // 相手のデータをセット
            SetRivalData();

            // 演出開始(Fase0)
            StartCoroutine("Fase0");

            // ボタンフレームを下ろす
            iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

            // These are relative moves (MoveAdd): the profile and help buttons go 500 left, the
            // battle count 1000 left and the reward button 200 up. buttonFrame instead uses an
            // absolute MoveTo back to its hidden y.
            iTween.MoveAdd(profileBt, iTween.Hash("x", -500, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveAdd(buttleNum, iTween.Hash("x", -1000, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveAdd(helpBt, iTween.Hash("x", -500, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveAdd(rewardBt, iTween.Hash("y", 200, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

            // ライバル登場中
            StateType = STATE_TYPE.APPEAR_RIVAL;

            // ライバルの戦うチームのデータを完全コピー
            SchoolData.RestoreServerDatas(0, sceneOnline.rivalData.name, sceneOnline.rivalData.uniformNo, sceneOnline.rivalData.teamData, sceneOnline.rivalData.foundationDay, sceneOnline.rivalData.address, sceneOnline.rivalData.tactics, sceneOnline.rivalData.totalWin, sceneOnline.rivalData.totalLose, sceneOnline.rivalData.totalLose, SchoolData.DataType.BATTLE_OPPONENT);

            // 対戦相手は今データ設定した戦術
            GameSaveData.SetCpuTacticsType(sceneOnline.rivalData.tactics);
        }));

        // BGM変更
        SingletonCustom<AudioManager>.Instance.BgmStop();
        // Runs right after the request is issued, not inside the callback, so the ONLINE track
        // starts while the search is pending.
        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE);

    }
    #endregion


    #region 称号チェック

    /// <summary>
    /// 称号チェック
    /// </summary>
    public void CheckAchieve(bool firstFlg = false)
    {
        // The 20-win points are checked before the once-only guard, so they can be awarded on
        // every call.
        CheckEvery20Win();

        if (checkAchieveFlg)
        {
            // After one full check, the rest is skipped in this instance until checkAchieveFlg is
            // set false again.
            return;
        }

        // リセットしない
        if (!firstFlg)
        {
            // With firstFlg the guard stays open, so a later normal call still does the full
            // check. The address titles below are also skipped in that case.
            checkAchieveFlg = true;
        }

        // 称号の更新チェック記録をロード
        OnlineUserData.LoadNewAchieve();

        #region バット

        // バット称号チェック
        int batNum = GameSaveData.GetNumUnlockBat();

        Debug.Log("バット数 " + GameSaveData.GetNumUnlockBat());

        // Every threshold is tested on its own, so one count opens all lower tiers too. 55 bats
        // opens tiers 2, 1 and 0.
        if (batNum >= 70)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_BAT, 3);
        }
        if (batNum >= 50)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_BAT, 2);
        }
        if (batNum >= 30)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_BAT, 1);
        }
        if (batNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_BAT, 0);
        }

        #endregion

        #region ユニフォーム

        // ユニフォーム称号チェック
        int uniformNum = GameSaveData.GetNumUnlockUniform();

        Debug.Log("ユニフォーム数 " + GameSaveData.GetNumUnlockUniform());

        // Uniform tiers: 20, 15, 10 and 5 unlocked uniforms open levels 3 to 0. 12 uniforms opens
        // levels 1 and 0.
        if (uniformNum >= 20)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 3);
        }
        if (uniformNum >= 15)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 2);
        }
        if (uniformNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 1);
        }
        if (uniformNum >= 5)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 0);
        }



        #endregion

        #region オンライン対戦勝利数

        // オンライン対戦勝利数チェック
        int winNum = sceneOnline.myData.totalWin;

        // Win tiers run from 5000 (level 10) down to 10 (level 0). A total of 650 wins opens
        // levels 5 to 0, since 600 is the highest threshold reached.
        if (winNum >= 5000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 10);
        }
        if (winNum >= 3000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 9);
        }
        if (winNum >= 1500)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 8);
        }
        if (winNum >= 1000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 7);
        }
        if (winNum >= 777)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 6);
        }
        if (winNum >= 600)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 5);
        }
        if (winNum >= 300)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 4);
        }
        if (winNum >= 100)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 3);
        }
        if (winNum >= 60)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 2);
        }
        if (winNum >= 30)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 1);
        }
        if (winNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 0);
        }


        #endregion

        #region オンライン対戦敗北数

        // オンライン対戦敗北数チェック
        int loseNum = sceneOnline.myData.totalLose;

        // Loss tiers: 1000, 600, 300, 100, 60, 30 and 10 open levels 6 to 0.
        if (loseNum >= 1000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 6);
        }
        if (loseNum >= 600)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 5);
        }
        if (loseNum >= 300)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 4);
        }
        if (loseNum >= 100)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 3);
        }
        if (loseNum >= 60)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 2);
        }
        if (loseNum >= 30)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 1);
        }
        if (loseNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 0);
        }


        #endregion

        #region オンライン対戦数

        // オンライン対戦数チェック
        int battleNum = winNum + loseNum + sceneOnline.myData.totalDraw;

        // Battle count includes draws. 40 wins, 15 losses and 5 draws give 60, which opens levels
        // 2, 1 and 0.
        if (battleNum >= 5000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 8);
        }
        if (battleNum >= 3000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 7);
        }
        if (battleNum >= 1000)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 6);
        }
        if (battleNum >= 500)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 5);
        }
        if (battleNum >= 200)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 4);
        }
        if (battleNum >= 100)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 3);
        }
        if (battleNum >= 50)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 2);
        }
        if (battleNum >= 20)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 1);
        }
        if (battleNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 0);
        }


        #endregion

        #region 県大会優勝

        // 県大会優勝数チェック
        int prefectureChampionNum = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.PREFECTURAL_COMPE);

        // A single prefectural tournament win opens the only level of that title.
        if (prefectureChampionNum >= 1)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_PREFECTURES_CHAMPION, 0);
        }


        #endregion

        #region 全国大会優勝

        // 全国大会優勝数チェック
        int nationalChampionNum = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE);

        // National wins: 50, 20, 15, 10, 5 and 1 open levels 5 to 0.
        if (nationalChampionNum >= 50)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 5);
        }
        if (nationalChampionNum >= 20)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 4);
        }
        if (nationalChampionNum >= 15)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 3);
        }
        if (nationalChampionNum >= 10)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 2);
        }
        if (nationalChampionNum >= 5)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 1);
        }
        if (nationalChampionNum >= 1)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 0);
        }


        #endregion

        #region 全国大会連続優勝

        // 全国大会連続優勝数チェック
        int nationalChampionContinueNum = GameSaveData.GetTournamentContinuityVictoryBestNum(GameSaveData.TournamentType.NATIONAL_COMPE);

        // Uses the best streak of consecutive national wins: 2 opens level 0, 3 level 1 and 4 or
        // more level 2.
        if (nationalChampionContinueNum >= 4)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 2);
        }
        if (nationalChampionContinueNum >= 3)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 1);
        }
        if (nationalChampionContinueNum >= 2)
        {
            OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 0);
        }


        #endregion

        #region 地区称号チェック

        // 地区称号チェック
        if (!firstFlg)
        {
            // 所属地区
            int address = sceneOnline.myData.address;

            // 地区称号の開始番号
            int achieve = 92;

            // 今の地区称号の数だけループ
            for (int i = 0; i < OnlineUserData.AddressList.Length; i++)
            {
                // The address title id is 92 plus myData.address, so address 5 gives id 97. The
                // call receives false as its second argument.
                OnlineUserData.OpenAchieve(address + achieve, false);
            }
        }
        #endregion

        // 更新チェック記録をセーブ
        OnlineUserData.SaveNewAchieve();
    }


    /// <summary>
    /// 20勝してたら処理
    /// </summary>
    private void CheckEvery20Win()
    {

        // オンライン対戦勝利数チェック
        int winNum = sceneOnline.myData.totalWin;

        // 上限以上はここでは処理しない
        if (GameSaveData.GetPitchTypePoint() < 25)
        {
            // 次の20勝に達していたら処理
            if (winNum >= PlayerPrefs.GetInt(PREF_CHECK_EVERY_20_WIN, 20))
            {
                // 次のチェック勝利数を20勝先に更新
                PlayerPrefs.SetInt(PREF_CHECK_EVERY_20_WIN, PlayerPrefs.GetInt(PREF_CHECK_EVERY_20_WIN, 20) + 20);

                // ポイントプラス
                GameSaveData.AddPitchTypePoint(1, false);

                // Points are granted only while GetPitchTypePoint is below 25.
                Debug.Log(GameSaveData.GetPitchTypePoint() + " 球種ポイント**************************");

                // Each step is saved before the next, so points and threshold stay in step if a
                // later step is not reached.
                PlayerPrefs.Save();

                // The recursion grants one point per 20-win step already passed. With 65 wins, the
                // default threshold 20 and 0 points, it awards at 20, 40 and 60, leaving the
                // threshold at 80 with 3 points. It stops at 25 points or when wins fall below the
                // threshold.
                CheckEvery20Win();
            }

        }

    }
    #endregion

    #region アクセサ
    // アクティブ状態取得
    public bool IsActive()
    {
        // Hide deactivates Frame only after its delay, so this still returns true while the panels
        // slide out.
        return Frame.activeSelf;
    }

    // ライバル登場エンド？
    public bool IsEndFindRival()
    {
        // True from the moment FindRival applies rival data until something else changes
        // StateType, which covers the whole Fase0 and Fase1 run.
        return StateType == STATE_TYPE.APPEAR_RIVAL;
    }
    #endregion
}
