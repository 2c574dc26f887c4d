/*
 * Runs one baseball match as a per-frame state machine. Init sets the turns, batting orders,
 * cameras, stage and helpers for the selected mode. Update then drives ProcessGameState, which
 * runs each state's init once after SetGameState and that state's update on later frames. Other
 * managers report plays, and StateHitEffect decides after a timed wait whether to pitch again or
 * hand over through ChangePlayerTurn. ChangePlayerTurn advances the inning, applies the
 * end-of-game, called-game and tournament rules, and goes either to the interim report or to the
 * result. Shared state is playerTurn, inningNum, inningType and the batting orders, read through
 * the getters, while isStopGame flags pauses that the time scale can't handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// ゲーム全体を管理するクラス
/// </summary>
public class MainGameManager : SingletonCustom<MainGameManager>
{
    /// <summary>
    /// カメラの状態タイプ情報
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// プレイ開始時バッティングチェンジカメラ
        /// </summary>
        BATTER_START = 0,

        /// <summary>
        /// プレイ開始時ピッチャーチェンジカメラ
        /// </summary>
        PITCHER_START = 1,

        /// <summary>
        /// シングルプレイ時バッティングカメラ
        /// </summary>
        SINGLE_BATTER = 2,

        /// <summary>
        /// シングルプレイ時ピッチャーカメラ
        /// </summary>
        SINGLE_PITCHER = 3,

        /// <summary>
        /// プレイ人数が2人以上の時の自分がバッティングのカメラ
        /// </summary>
        MULTI_PLAYER0_BATTER = 4,

        /// <summary>
        /// プレイ人数が2人以上の時の自分がピッチャーのカメラ
        /// </summary>
        MULTI_PLAYER0_PITCHER = 5,

        /// <summary>
        /// バッティング時ボールヒット時のカメラ
        /// </summary>
        BATTER_BALL_HIT = 6,

        /// <summary>
        /// ピッチャー時ボールヒット時のカメラ
        /// </summary>
        PITCHER_BALL_HIT = 7,

        /// <summary>
        /// プレイ人数が2人以上の時の自分がバッティング時のヒット時のカメラ
        /// </summary>
        MULTI_PLAYER0_BALL_HIT = 8,

        /// <summary>
        /// プレイ人数が2人以上の時の自分がピッチング時のヒット時のカメラ
        /// </summary>
        MULTI_PLAYER1_BALL_HIT = 9,

        /// <summary>
        /// インターバル時バッティングチェンジカメラ
        /// </summary>
        BATTER_INTERVAL = 10,

        /// <summary>
        /// インターバル時ピッチャーチェンジカメラ
        /// </summary>
        PITCHER_INTERVAL = 11,
    }
    /// <summary>
    /// ゲームステートタイプ情報
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// 練習時ヘルプ
        /// </summary>
        FIRST_HELP = 0,

        /// <summary>
        /// ゲーム開始
        /// </summary>
        START,

        /// <summary>
        /// ボール投げ中
        /// </summary>
        BALL_PITCH,

        /// <summary>
        /// ヒット判定中
        /// </summary>
        HIT_CHECK,

        /// <summary>
        /// ヒット結果演出中
        /// </summary>
        HIT_EFFECT_SHOW,

        /// <summary>
        /// ランナー移動中
        /// </summary>
        RUNNER_MOVE,

        /// <summary>
        /// ルーレット中
        /// </summary>
        ROULETTE,

        /// <summary>
        /// 中間レポート
        /// </summary>
        INTERIM_REPORT,

        /// <summary>
        /// リザルト
        /// </summary>
        RESULT,
    }
    /// <summary>
    /// プレイヤーのターン情報
    /// </summary>
    public enum TurnType
    {
        /// <summary>
        /// 攻撃時
        /// </summary>
        OFFENSE = 0,

        /// <summary>
        /// 防御時
        /// </summary>
        DEFENSE = 1,
    }
    /// <summary>
    /// 何回（表or裏）の状態タイプ情報
    /// </summary>
    public enum InningType
    {
        /// <summary>
        /// 表
        /// </summary>
        TOP = 0,

        /// <summary>
        /// 裏
        /// </summary>
        BOTTOM,
    }
    
    [SerializeField, Header("カメラ")]
    private Camera mainCamera;

    [SerializeField, Header("全国遠征用リザルト用の黒背景(通信失敗のときのため)")]
    private GameObject onlineResultBack;

    /// <summary>
    /// Indexed by player number 0 or 1. After Init the two entries always differ, and apart from
    /// Init only the interim-report branch of ChangePlayerTurn flips them.
    /// </summary>
    private TurnType[] playerTurn = new TurnType[2]; //プレイヤーのターン情報
    private int inningNum = 1; //現在何回かの情報
    private InningType inningType = InningType.TOP; //現在表か裏かの情報
    private CameraType cameraType = CameraType.BATTER_START; //カメラの状態情報
    private GameState gameState = GameState.START; //ゲームの現在のステート情報
    private bool isStopGame = false; //ゲームを停止する処理(TimeScaleを制御できない処理をストップする際に使用)
    /// <summary>
    /// Indexed by player number, and each entry holds a 1-based order from 1 to 9.
    /// </summary>
    private int[] nowBattingOrder = new int[2]; //現在の打順
    private bool initGameState = false; //ゲームステートを初期化したかのフラグ
    private float stateElapsedTime = 0.0f; //ステート切り替わり時からの経過時間
    private bool isXwin = false; //サヨナラがあったかのフラグ
    private bool isCalledGame = false;  //コールドゲームかのフラグ
    private bool isShowInterimReport = false; //5、7回終了時中間レポートでのレポートを表示したならここがtrueになる

    /// <summary>
    /// ChangePlayerTurn compares these against inningNum - 1 after the inning has already advanced
    /// to the next top half, so they name the inning that was just completed.
    /// </summary>
    public const int THREE_INNING_CALLED_INNING_NUM = 2; //3回戦シングル戦で2回終了した際にコールドになる
    public const int FIVE_INNING_CALLED_INNING_NUM = 3; //5回戦シングル戦で3回終了した際にコールドになる
    public const int NINE_INNING_CALLED_INNING_NUM_0 = 5; //9回戦シングル戦で5回終了した際にコールドになる
    public const int NINE_INNING_CALLED_INNING_NUM_1 = 7; //9回戦シングル戦で7回終了した際にコールドになる

    #region デバッグ用

    [SerializeField, Header("デバッグ_試合ステート")]
    private TextMeshPro debugGameStateText;

    [SerializeField, Header("デバッグ_打順")]
    private TextMeshPro debugBattingOrderText;

    [SerializeField, Header("デバッグ_投球情報")]
    private TextMeshPro debugPitchInfoText;

    [SerializeField, Header("デバッグ_チェンジボタン")]
    private GameObject debugChangeButton;

    [SerializeField, Header("デバッグ_ステージ変更ボタン")]
    private GameObject debugChangeStageButton;

    [SerializeField, Header("デバッグ_ステージ変更ダイアログ")]
    private GameObject debugChangeStageDialog;

    #endregion

    /// <summary>
    /// Stays 0 until the first help is closed, then CallBackFirstHelp sets it to 1.
    /// </summary>
    private const string PREF_FIRST_HELP = "PREF_FIRST_HELP";//初回ヘルプ表示済みフラグ用PlayerPrefs

    public Vector2 TouchScale { get; set; }

    public bool IsWait { get; set; }

    public int ServeRacketNo { get; set; }

    public int SingleAreaNum { get; set; }

    /// <summary>
    /// ゲーム全体の初期化を行う
    /// </summary>
    public void Init()
    {
        // The first-play help is only considered in single mode, and only while the
        // PREF_FIRST_HELP flag is still 0.
        if (
            PlayerPrefs.GetInt(PREF_FIRST_HELP, 0) == 0
        &&  GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)
        )
        {
            //バッティングなら
            if (playerTurn[0] == TurnType.OFFENSE)
            {
                //バッティングスタートカメラ
                MoveCamera(CameraType.BATTER_START);
            }
            //ピッチングなら
            else
            {
                //ピッチャースタートカメラ
                MoveCamera(CameraType.PITCHER_START);
            }

            // FIRST_HELP's init stops the game, and it stays stopped until the help callback
            // switches to START.
            SetGameState(GameState.FIRST_HELP);
        }
        else
        {
            SetGameState(GameState.START);
        }

        //打順の初期化
        for (int i = 0; i < nowBattingOrder.Length; i++)
        {
            // Orders are 1-based, and callers subtract 1 when they need a zero-based index.
            nowBattingOrder[i] = 1;
        }

        var isFirstPlayerFirstAttack = GameSaveData.IsFirstPlayerFirstAttack();

        // The player saved as first attacker starts on OFFENSE and the other player on DEFENSE, so
        // the two entries are always opposite.
        playerTurn[0] = isFirstPlayerFirstAttack ? TurnType.OFFENSE : TurnType.DEFENSE;
        playerTurn[1] = isFirstPlayerFirstAttack ? TurnType.DEFENSE : TurnType.OFFENSE;

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            //相手チームのデータを作成
            SchoolData.CreateEnemyData(-1);

            // If the help was already seen, the camera is placed at the start framing with zero
            // delay and time. It then tweens to the play framing, starting after 1.5 s and moving
            // over 0.6 s. Otherwise the help dialog opens, and CallBackFirstHelp makes that second
            // camera move when the dialog closes.
            if(PlayerPrefs.GetInt(PREF_FIRST_HELP, 0) == 1)
            {
                //バッティングなら
                if (playerTurn[0] == TurnType.OFFENSE)
                {
                    //バッティングスタートカメラ
                    MoveCamera(CameraType.BATTER_START);

                    //バッティングカメラ
                    MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
                }
                //ピッチングなら
                else
                {
                    //ピッチャースタートカメラ
                    MoveCamera(CameraType.PITCHER_START);

                    //ピッチャーカメラ
                    MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
                }
            }
            else
            {
                // CallBackFirstHelp is passed as the close callback; it switches to START, saves
                // the seen flag and moves the camera.
                Scene_Help.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, CallBackFirstHelp, true);
            }

            
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //バッティングなら
            if (playerTurn[0] == TurnType.OFFENSE)
            {
                //バッティングスタートカメラ
                MoveCamera(CameraType.BATTER_START);

                //バッティングカメラ
                MoveCamera(CameraType.MULTI_PLAYER0_BATTER);
            }
            //ピッチングなら
            else
            {
                //ピッチャースタートカメラ
                MoveCamera(CameraType.PITCHER_START);

                //ピッチャーカメラ
                MoveCamera(CameraType.MULTI_PLAYER0_PITCHER);
            }
        }
            
        else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            //最初の1回だけ必ず先攻になるように
            var isZeroTurn = PlayerPrefs.GetInt(TurnOrderRouletteManager.FIRST_PLAY, 0) == 0 ? true : false;
            // Random.Range with int bounds excludes the upper bound, so no is 0 or 1. When the
            // forced first turn applies, no is 0, which makes player 0 the first attacker.
            var no = isZeroTurn? 0 : Random.Range(0, 2);

            if(isZeroTurn)
            {
                // Storing 1 sends every later network match through the random draw.
                PlayerPrefs.SetInt(TurnOrderRouletteManager.FIRST_PLAY, 1);
            }

            //どっちが先攻かをプレイヤーのセーブデータに保存
            GameSaveData.SetFirstPlayerFirstAttack(no == 0);

            // Turns are recomputed because the saved first-attack setting was just overwritten, so
            // the values assigned earlier from the old setting are replaced.
            playerTurn[0] = GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.OFFENSE : TurnType.DEFENSE;
            playerTurn[1] = GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.DEFENSE : TurnType.OFFENSE;

            //バッティングなら
            if (playerTurn[0] == TurnType.OFFENSE)
            {
                //バッティングスタートカメラ
                MoveCamera(CameraType.BATTER_START);

                //バッティングカメラ
                MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
            }
            //ピッチングなら
            else
            {
                //ピッチャースタートカメラ
                MoveCamera(CameraType.PITCHER_START);

                //ピッチャーカメラ
                MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
            }

            //ステージ切り替え
            GameSaveData.SetSelectArea(Random.Range(0, StageListManager.Instance.GetStageNum()), true);
        }
            
        else
        {
            //バッティングなら
            if (playerTurn[0] == TurnType.OFFENSE)
            {
                //バッティングスタートカメラ
                MoveCamera(CameraType.BATTER_START);

                //バッティングカメラ
                MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
            }
            //ピッチングなら
            else
            {
                //ピッチャースタートカメラ
                MoveCamera(CameraType.PITCHER_START);

                //ピッチャーカメラ
                MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
            }
        }

        // Both player slots take their uniform number from SchoolData, and the lookup uses
        // MainGameMode.NONE rather than the current mode.
        GameSaveData.SetSelectUniformNo(SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.NONE), 0, true);
        GameSaveData.SetSelectUniformNo(SchoolData.GetCommonUniformNo(1, GameSaveData.MainGameMode.NONE), 1, true);

        // The stage is built before ChangeLightDir runs and before mainCamera reads GetCameraFOV
        // from it.
        StageManager.Instance.CreateStage();

        StageManager.Instance.ChangeLightDir();

        //カメラの画角をステージに合わせる
        mainCamera.fieldOfView = StageManager.Instance.GetCameraFOV();

        //コンピューターを使ったCPUプレイヤーを用意
        CpuArtificialIntelligence.Instance.Init();

        //交代アニメ用初期化 + 先行交代メンバー登場
        MoveChangeAnim.Instance.Init();
        MoveChangeAnim.Instance.MoveFromBench(1.0f);


        //ボールを非表示
        BallManager.Instance.SetBallActice(false);
    }

    /// <summary>
    /// Unity calls this once per frame, and all match progress runs through ProcessGameState from
    /// here.
    /// </summary>
    void Update()
    {
        ProcessGameState();
    }

    /// <summary>
    /// 初回ヘルプダイアログ終了時に呼ばれる
    /// </summary>
    private void CallBackFirstHelp()
    {
        //ゲーム開始状態のステートに切り替える
        SetGameState(GameState.START);

        // Saving 1 here makes Init skip the first help on every later single-mode match.
        PlayerPrefs.SetInt(PREF_FIRST_HELP, 1);
        //バッティングなら
        if (playerTurn[0] == TurnType.OFFENSE)
        {
            //バッティングカメラ
            MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
        }
        //ピッチングなら
        else
        {
            //ピッチャーカメラ
            MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
        }
    }

    /// <summary>
    /// ゲームの進行を管理する(ゲームの状態が切り替わったタイミングで処理を切り替えるステートマシーン)
    /// </summary>
    private void ProcessGameState()
    {
        // Every case follows one pattern. On the first frame after SetGameState clears
        // initGameState, the state's init runs and the timer resets; on each later frame the
        // per-state update runs. SetGameState only changes fields, so a switch made inside an
        // update takes effect on the next frame, and setting the same state again re-runs its
        // init.
        switch (gameState)
        {
        case GameState.FIRST_HELP:
            if (initGameState == false)
            {
                StateFirstHelpInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateFirstHelp();
            }
            break;
        case GameState.START:
            if (initGameState == false)
            {
                StateStartInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateStart();
            }
            break;
        case GameState.BALL_PITCH:
            if (initGameState == false)
            {
                StateBallPitchInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateBallPitch();
            }
            break;
        case GameState.HIT_CHECK:
            if (initGameState == false)
            {
                StateHitCheckInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateHitCheck();
            }
            break;
        case GameState.HIT_EFFECT_SHOW:
            if (initGameState == false)
            {
                StateHitEffectInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateHitEffect();
            }
            break;
        case GameState.RUNNER_MOVE:
            if (initGameState == false)
            {
                StateRunnerMoveInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateRunnerMove();
            }
            break;
        case GameState.ROULETTE:
            if (initGameState == false)
            {
                StateRouletteInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateRoulette();
            }
            break;
        case GameState.INTERIM_REPORT:
            if (initGameState == false)
            {
                StateInterimReportInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateInterimReport();
            }
            break;
        case GameState.RESULT:
            if (initGameState == false)
            {
                StateResultInit();

                initGameState = true;
                stateElapsedTime = 0.0f;
            }
            else
            {
                StateResult();
            }
            break;
        }

        // This runs after the switch on every frame, so the init frame's deltaTime already counts
        // toward the new state's timer. For example, at 60 fps stateElapsedTime is about 0.0167
        // right after that frame.
        CheckElapsedTime();
    }

    /// <summary>
    /// 初回ヘルプのゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateFirstHelpInit()
    {
        // isStopGame stays true through help and the START sequence, until StateStart calls
        // ResumeGame.
        StopGame();
    }

    /// <summary>
    /// 初回ヘルプのゲームステート時呼ばれる
    /// </summary>
    private void StateFirstHelp()
    {
    }

    /// <summary>
    /// ゲーム開始のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateStartInit()
    {
        // Start timeline: the PLAY_BALL text appears at 0 s, the batter and ball appear at 1.5 s
        // through Invoke, and StateStart moves to BALL_PITCH at 4.0 s.
        MainTextUI.Instance.ShowTextEffect(MainTextUI.TextType.PLAY_BALL, 2.0f);

        //選手と球体の表示
        Invoke(nameof(DelayCreateBatAndBall), 1.5f);

        StopGame();
    }

    /// <summary>
    /// ゲーム開始のゲームステート時呼ばれる
    /// </summary>
    private void StateStart()
    {
        // stateElapsedTime was reset when START's init ran, so the 4 seconds are measured from
        // entering START.
        if (stateElapsedTime >= 4.0f)
        {
            SetGameState(GameState.BALL_PITCH);

            ResumeGame();

            StageManager.Instance.SetChairActive(false);
        }
    }

    /// <summary>
    /// ボール投げ中のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateBallPitchInit()
    {
        // Each pitch resets the ball and tweens the camera to the framing for player 0's current
        // role, starting after 0.2 s and moving over 0.7 s. MULTI uses the multiplayer framings,
        // and every other mode uses the single framings.
        BallManager.Instance.InitBall();

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            //バッティングなら
            if (GetPlayerTurn(0) == TurnType.OFFENSE)
            {
                //バッティングカメラ
                MoveCamera(CameraType.SINGLE_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
            //ピッチングなら
            else
            {
                //ピッチャーカメラ
                MoveCamera(CameraType.SINGLE_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //バッティングなら
            if (GetPlayerTurn(0) == TurnType.OFFENSE)
            {
                //プレイヤー1のバッティングカメラ
                MoveCamera(CameraType.MULTI_PLAYER0_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
            //プレイヤー1のピッチングなら
            else
            {
                //プレイヤー1のピッチャーカメラ
                MoveCamera(CameraType.MULTI_PLAYER0_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
        }
        else
        {
            //バッティングなら
            if (GetPlayerTurn(0) == TurnType.OFFENSE)
            {
                //バッティングカメラ
                MoveCamera(CameraType.SINGLE_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
            //ピッチングなら
            else
            {
                //ピッチャーカメラ
                MoveCamera(CameraType.SINGLE_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
            }
        }

        // The score-colour flag is cleared at the start of every pitch.
        ScoreManager.Instance.SetChangeScoreColorFlg(false);
    }

    /// <summary>
    /// ボール投げ中のゲームステート時呼ばれる
    /// </summary>
    private void StateBallPitch()
    {
    }

    /// <summary>
    /// ヒット判定中のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateHitCheckInit()
    {
    }

    /// <summary>
    /// ヒット判定中のゲームステート時呼ばれる
    /// </summary>
    private void StateHitCheck()
    {
    }

    /// <summary>
    /// ヒット結果演出中のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateHitEffectInit()
    {
    }

    /// <summary>
    /// ヒット結果演出中のゲームステート時呼ばれる
    /// </summary>
    private void StateHitEffect()
    {
        //四球・三振ならここでは処理しない
        if((MainTextUI.Instance.GetTextType() == MainTextUI.TextType.BALL && BallCountManager.Instance.GetBallCount() >= 4) ||
            MainTextUI.Instance.GetTextType() == MainTextUI.TextType.STRIKE && BallCountManager.Instance.GetStrikeCount() >= 3)
        {
            // The condition groups as (BALL with four or more balls) or (STRIKE with three or more
            // strikes), because && binds tighter than ||. For those results this method returns
            // every frame, so it never leaves HIT_EFFECT_SHOW on its own.
            return;
        }

        // Hits, home runs and FOUR_BALL wait twice the runner move time; for example, a move time
        // of 0.8 s gives 1.6 s. Every other result waits a fixed 2 seconds.
        var showTime = 0.0f;

        if (MainTextUI.Instance.GetTextType() == MainTextUI.TextType.HOMERUN || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT ||
            MainTextUI.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.FOUR_BALL)
        {
            //ヒットの時はランナーが移動する時間待つ
            showTime = 2.0f * RunnerManager.Instance.GetRunnerMoveTime();
        }
        else
        {
            //それ以外は2秒待つ
            showTime = 2.0f;
        }

        if (stateElapsedTime >= showTime)
        {
            MainTextUI.Instance.HideTextEffect();

            // The batting order advances for each result listed here. The next batter is only
            // built while there are fewer than three outs and no walk-off, because otherwise the
            // turn change below takes over.
            if (MainTextUI.Instance.GetTextType() == MainTextUI.TextType.HOMERUN || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT ||
                MainTextUI.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.FOUR_BALL ||
                MainTextUI.Instance.GetTextType() == MainTextUI.TextType.OUT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.BATTER_OUT || MainTextUI.Instance.GetTextType() == MainTextUI.TextType.DOUBLE_PLAY)
            {
                //バッティングオーダー変更
                MainGameManager.Instance.AddBattingOrder();

                //次のバッティングオーダーへ
                if (BallCountManager.Instance.GetOutCount() < 3 && !ScoreManager.Instance.IsWalkOffGame(0))
                {
                    // GetBattingOrder() - 1 turns the 1-based order into a zero-based index, so
                    // the 9th batter uses index 8.
                    BatManager.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
                    CharacterNameManager.Instance.SetBatterNameData();
                }

            }

            // Three outs and a walk-off both end the half through ChangePlayerTurn, and the
            // walk-off arrives there with fewer than three outs. Any other result returns to
            // BALL_PITCH, and the audience, score and home-run cleanup below runs in all three
            // cases.
            if (BallCountManager.Instance.GetOutCount() >= 3)
            {
                ChangePlayerTurn();
            }
            else if (ScoreManager.Instance.IsWalkOffGame(0))
            {
                ChangePlayerTurn();
            }
            else
            {
                SetGameState(GameState.BALL_PITCH);
            }

            //観客の表情を戻す
            AudienceManager.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);

            //スコア加算表示を非表示に
            ScoreManager.Instance.HideAddScoreObj();

            //ホームラン時のUIを表示
            LayoutManager.Instance.SetActiveWhenHomerunUI(true);

            //ホームラン時のチームメイトを非表示に
            HomerunTeammateChara.Instance.HideChara();
        }
    }

    /// <summary>
    /// ランナー移動中のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateRunnerMoveInit()
    {
    }

    /// <summary>
    /// ランナー移動中のゲームステート時呼ばれる
    /// </summary>
    private void StateRunnerMove()
    {
    }

    /// <summary>
    /// ルーレット中のゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateRouletteInit()
    {
    }

    /// <summary>
    /// ルーレット中のゲームステート時呼ばれる
    /// </summary>
    private void StateRoulette()
    {
    }

    /// <summary>
    /// 中間レポートのゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateInterimReportInit()
    {
    }

    /// <summary>
    /// 中間レポートのゲームステート時呼ばれる
    /// </summary>
    private void StateInterimReport()
    {
    }

    /// <summary>
    /// リザルトのゲームステートに切り替わった時のみ呼ばれる
    /// </summary>
    private void StateResultInit()
    {
        // ShowResult and DelayHideTextEffect both fire 2.5 s after entering RESULT, so the
        // GAME_SET text is removed as the result appears.
        StartCoroutine(ShowResult(2.5f));

        MainTextUI.Instance.ShowTextEffect(MainTextUI.TextType.GAME_SET);

        Invoke(nameof(DelayHideTextEffect), 2.5f);
    }

    /// <summary>
    /// リザルトのゲームステート時呼ばれる
    /// </summary>
    private void StateResult()
    {
    }

    /// <summary>
    /// 経過時間を加算する(ステートが切り替わったタイミングでリセットされる)
    /// </summary>
    private void CheckElapsedTime()
    {
        // Time.deltaTime is scaled, so every state timer follows Time.timeScale, independently of
        // isStopGame.
        stateElapsedTime += Time.deltaTime;
    }

	/// <summary>
	/// 選手と球体の表示
	/// </summary>
	private void DelayCreateBatAndBall()
    {
        // This is the same batter setup used after a play: the bat is chosen from the current
        // offence player and the zero-based batting index, then the name data is set. Making the
        // ball visible is added here.
        BatManager.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
        CharacterNameManager.Instance.SetBatterNameData();
        BallManager.Instance.SetBallActice(true);
    }

    /// <summary>
    /// プレイヤーのターンを切り替える
    /// </summary>
    public void ChangePlayerTurn()
    {
        //プレイヤーのターンを切り替えるとき
        //必ず状態がおかしくなるのでゲームを止める
        StopGame();

        // inningNum only advances when a bottom half ends. For example, the end of top 3 gives (3,
        // BOTTOM), and the end of bottom 3 gives (4, TOP); every check below sees these updated
        // values.
        if (inningType == InningType.BOTTOM)
        {
            inningNum++;
        }

        inningType = inningType == InningType.TOP ? InningType.BOTTOM : InningType.TOP;

        // Totals are looked up by which player bats in the top half and which bats in the bottom
        // half, not by player number.
        var topScore = ScoreManager.Instance.GetTotalScore(MainGameManager.Instance.GetInningTypePlayerNo(InningType.TOP));
        var bottomScore = ScoreManager.Instance.GetTotalScore(MainGameManager.Instance.GetInningTypePlayerNo(InningType.BOTTOM));

        //最終回以降の裏で後攻がリードしていたらサヨナラでリザルト状態
        if (GetInningNum() >= GameSaveData.GetSelectInningNum() &&
           GetNowInningType() == InningType.BOTTOM && topScore < bottomScore)
        {
            // This branch is reached when entering the bottom of the final inning or later with
            // the bottom-batting side already ahead, so that half is not played. For example, in a
            // 9-inning game where top 9 ends 2-3, inningNum is 9 with BOTTOM, and the match goes
            // to the result with the walk-off flag set.
            isXwin = true;
            SetGameState(GameState.RESULT);
            Debug.Log("result_0");
        }
        //3回終了時点で10点差以上あったので終了
        else if (GameSaveData.GetSelectInningNum() == 3 && GetInningNum() - 1 == THREE_INNING_CALLED_INNING_NUM && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP ||
            (GameSaveData.GetSelectInningNum() == 5 && GetInningNum() - 1 == FIVE_INNING_CALLED_INNING_NUM && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP || 
            GameSaveData.GetSelectInningNum() == 9 && (GetInningNum() - 1 == NINE_INNING_CALLED_INNING_NUM_0 || GetInningNum() - 1 == NINE_INNING_CALLED_INNING_NUM_1) && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP))
        {
            // inningType is now TOP, so inningNum - 1 is the inning just completed. For example,
            // in a 5-inning game where bottom 3 ends 12-1, inningNum is 4 and 4 - 1 equals
            // FIVE_INNING_CALLED_INNING_NUM; the lead of 11 is at least 10, so the game is called.
            // Only a lead by the top-batting side is checked here.
            isCalledGame = true;
            SetGameState(GameState.RESULT);

            Debug.Log("result_1");
        }
        //数回終了時点で後攻が10点差以上あったので終了
        else if (GameSaveData.GetSelectInningNum() == 9 && bottomScore - topScore >= 10 && GetNowInningType() == InningType.BOTTOM)
        {
            // In 9-inning games only, any move into a bottom half with the bottom-batting side
            // ahead by 10 or more ends the match. No inning-number condition applies, and both
            // flags are set.
            isXwin = true;
            isCalledGame = true;
            SetGameState(GameState.RESULT);

            Debug.Log("result_2");
        }
        //トーナメントはサヨナラだと決着がつかないため3回終了以降に逆転したらリザルトへ行く
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && topScore > bottomScore && 
            GetInningNum() >= 4 && GetInningNum() <= 6 && GetNowInningType() == InningType.TOP)
        {
            // Tournament only: inningNum 4 to 6 at TOP means bottom 3, 4 or 5 has just ended. If
            // the top-batting side leads at that point, the match ends with neither flag set.
            SetGameState(GameState.RESULT);

            Debug.Log("result_3");
        }
        //指定回まで終了したら中間レポートへ
        else if (GetInningNum() <= GameSaveData.GetSelectInningNum() && BallCountManager.Instance.GetOutCount() >= 3 ||
            (GameSaveData.GetSelectInningNum() == 9 && topScore == bottomScore && GetInningNum() <= 12) ||
            (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && 
                (topScore == bottomScore && GetInningNum() <= 6 ||
                topScore > bottomScore && GetInningNum() >= 4 && 
                GetInningNum() <= 6)))
        {
            //状態をインターバル中に切り替える
            SetGameState(GameState.INTERIM_REPORT);

            //プレイヤーのターンを入れ替える
            for (int i = 0; i < playerTurn.Length; i++)
            {
                // The interim branch is taken in three cases, with && binding tighter than ||. The
                // first is the inning being within the selected count with three outs recorded;
                // the second is a tied 9-inning game up to inning 12; the third is tournament
                // mode, either tied up to inning 6 or with the top side leading in innings 4 to 6.
                // Only this branch swaps the turns, flipping each player's role for the next half.
                if (playerTurn[i] == TurnType.OFFENSE)
                {
                    playerTurn[i] = TurnType.DEFENSE;
                }
                else
                {
                    playerTurn[i] = TurnType.OFFENSE;
                }
            }

            // The CHANGE text is hidden by DelayHideTextEffect after 2 s, and the report opens
            // after 2.2 s.
            MainTextUI.Instance.ShowTextEffect(MainTextUI.TextType.CHANGE);
            Invoke(nameof(DelayHideTextEffect), 2.0f);

            // playerTurn already holds the new roles at this point. DEFENSE for player 0 below
            // means player 0 batted in the half that just ended, which is why that case picks the
            // batter interval camera.
            ScoreManager.Instance.UpdateScoreDisplay();
            LayoutManager.Instance.AdjustUI();
            SingletonCustom<PitcherUI>.Instance.SetActivePitcherArrow(false);
            SingletonCustom<PitcherUI>.Instance.SetParameterGauge();

            //バッティングなら
            if (playerTurn[0] == TurnType.DEFENSE)
            {
                //バッティングインターバルカメラ
                MoveCamera(CameraType.BATTER_INTERVAL, 0.0f, 0.5f, iTween.EaseType.easeOutQuad);
            }
            //ピッチングなら
            else
            {
                //ピッチャーチェンジカメラ
                MoveCamera(CameraType.PITCHER_INTERVAL, 0.0f, 0.5f, iTween.EaseType.easeOutQuad);
            }

            //セリフを出した後レポート表示
            //待つ
            StartCoroutine(ShowInterimReport(2.2f));

            // The flag is set as soon as a report is scheduled, before the report is actually
            // shown; SetShowInterimReport lets other code clear it.
            isShowInterimReport = true; //中間レポート表示報

            //交代アニメ用 + 交代メンバー入場
            MoveChangeAnim.Instance.MoveToBench(0.5f, 1.5f);

            Debug.Log("result_4");
        }
        //リザルトへ
        else
        {
            // Any case not matched above ends the match without setting either flag. Examples are
            // finishing the selected innings with the score decided, or a walk-off with fewer than
            // three outs.
            SetGameState(GameState.RESULT);

            Debug.Log("result_5");
        }

        // Counts are cleared after every branch, and only after the checks above, which read the
        // out count before it is reset.
        BallCountManager.Instance.InitAllCount();
        BallCountManager.Instance.UpdateCountDisplay();
    }

    /// <summary>
    /// 演出を非表示
    /// </summary>
    private void DelayHideTextEffect()
    {
        MainTextUI.Instance.HideTextEffect();
    }

    /// <summary>
    /// 指定時間待ってから中間レポート表示
    /// </summary>
    /// <param name="_delay">待つ時間</param>
    /// <returns></returns>
    private IEnumerator ShowInterimReport(float _delay = 0.0f)
    {
        // WaitForSeconds uses scaled time. CloseInterimReport is passed as the callback for when
        // the report is closed.
        yield return new WaitForSeconds(_delay);
        InterimReportManager.Instance.ShowInterimReport(CloseInterimReport);
    }

    /// <summary>
    /// 中間レポートを閉じた時に呼ばれる
    /// </summary>
    private void CloseInterimReport()
    {
        //ゲーム再開
        ResumeGame();

        //カメラを切り替える
        //バッティングなら
        if (GetPlayerTurn(0) == TurnType.OFFENSE)
        {
            //バッティングインターバルカメラ
            MoveCamera(CameraType.BATTER_INTERVAL);
        }
        //ピッチングなら
        else
        {
            //ピッチャーチェンジカメラ
            MoveCamera(CameraType.PITCHER_INTERVAL);
        }

        //状態を投球に切り替える
        SetGameState(GameState.BALL_PITCH);

        //スタジアムライトの光の向きを変える
        StageManager.Instance.ChangeLightDir();

        //バッター表示
        BatManager.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
        // After the report, the game resumes and the camera snaps, with zero delay and time, to
        // the interval framing for player 0's role. BALL_PITCH is then set, the light direction
        // changes, and the next batter and ball appear. BALL_PITCH's init tweens the camera to the
        // pitch framing on the next frame.
        CharacterNameManager.Instance.SetBatterNameData();

        //球体の表示
        BallManager.Instance.SetBallActice(true);
    }

    /// <summary>
    /// 指定時間待ってからリザルト表示
    /// </summary>
    /// <param name="_delay">待つ時間</param>
    /// <returns></returns>
    private IEnumerator ShowResult(float _delay = 0.0f)
    {
        yield return new WaitForSeconds(_delay);

        // Outside network mode the result is shown at once. In network mode the black background
        // is switched on, and it stays on until OnlineResult's success callback hides it and shows
        // the result.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            ResultManager.Instance.ShowResult();
        }
        else
        {
            //オンライン遠征モード用
            OnlineResult();
            onlineResultBack.SetActive(true);
        }


    }

    /// <summary>
    /// Sends the match outcome and the home-run, hit and strikeout counts through NiftyNetwork, and
    /// shows the result only after a successful reply. On failure the player can go back to the
    /// title or retry, and retrying calls this method again.
    /// </summary>
    private void OnlineResult()
    {
        NiftyNetwork.BATTLE_RESULT winlose = NiftyNetwork.BATTLE_RESULT.WIN;
        // The outcome compares player 0's total with player 1's: higher gives WIN, lower gives
        // LOSE and equal gives DRAW. The WIN set above is replaced in every branch.
        if (ScoreManager.Instance.GetTotalScore(0) > ScoreManager.Instance.GetTotalScore(1))
        {
            winlose = NiftyNetwork.BATTLE_RESULT.WIN;
        }
        else if (ScoreManager.Instance.GetTotalScore(0) < ScoreManager.Instance.GetTotalScore(1))
        {
            winlose = NiftyNetwork.BATTLE_RESULT.LOSE;
        }
        else
        {
            winlose = NiftyNetwork.BATTLE_RESULT.DRAW;
        }

        // The callback below captures this flag. Each call of this method gets its own flag, so a
        // retry is not blocked by an earlier failure.
        bool isFalse = false;

        // Each statistic is fetched twice, first with true and then with false.
        SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(winlose,
            ScoreManager.Instance.GetHomerunNum(true),
            ScoreManager.Instance.GetHitNum(true),
            ScoreManager.Instance.GetStruckOutNum(true),
            ScoreManager.Instance.GetHomerunNum(false),
            ScoreManager.Instance.GetHitNum(false),
            ScoreManager.Instance.GetStruckOutNum(false),
            new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
                {
                    // Once this callback has handled a failure, isFalse makes any later call of
                    // the same callback return without doing anything.
                    if (_data.result == NiftyNetwork.RESULT.SUCCESS || isFalse)
                    {
                        if (isFalse)
                        {
                            return;
                        }

                        onlineResultBack.SetActive(false);
                        ResultManager.Instance.ShowResult();
                        Debug.Log("ヒットなどデータ送信");
                    }
                    else
                    {
                        // The first button callback loads the title scene with a fade, and the
                        // second calls OnlineResult again to resend.
                        SingletonCustom<DM>.Instance.OpenDialog(
                            DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました" + System.Environment.NewLine + "通信環境のよい場所" + System.Environment.NewLine + "でお試しください",
                            DM.PARAM_LIST.BUTTON_TEXT, DM.List("タイトル", "リトライ"),
                            DM.PARAM_LIST.CALL_BACK, DM.List(
                                new System.Action(() =>
                                {
                                    SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
                                }),
                                new System.Action(() =>
                                {
                                    OnlineResult();
                                })
                            ),
                            DM.PARAM_LIST.SHOW_BACK_FADE, true
                            );
                        isFalse = true;
                    }



                }

            )
            );
    }

    /// <summary>
    /// プレイヤー番号からどっちが先攻かを返す
    /// </summary>
    public TurnType GetPlayerTurn(int _playerNo)
    {
        // _playerNo must be 0 or 1; any other value throws IndexOutOfRangeException.
        return playerTurn[_playerNo];
    }

    /// <summary>
    /// 現在何回かを返す
    /// </summary>
    public int GetInningNum()
    {
        return inningNum;
    }

    /// <summary>
    /// 現在の表裏の状態タイプを返す
    /// </summary>
    public InningType GetNowInningType()
    {
        return inningType;
    }

    /// <summary>
    /// 最終回かどうかをチェック
    /// </summary>
    public bool IsFinalInning()
    {
        // Returns true for the selected last inning and every extra inning after it. For example,
        // with 9 selected, innings 9 and 10 both return true.
        if (inningNum >= GameSaveData.GetSelectInningNum())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// プレイヤー番号から先行の時は表、後攻の時は裏のどっちかを返す
    /// </summary>
    public InningType GetPlayerInningType(int _playerNo)
    {
        // The first attacker bats in the top half. For example, if player 0 attacks first, player
        // 1 gets BOTTOM.
        if (GameSaveData.IsFirstPlayerFirstAttack())
        {
            return _playerNo == 0 ? InningType.TOP : InningType.BOTTOM;
        }
        else
        {
            return _playerNo == 1 ? InningType.TOP : InningType.BOTTOM;
        }
    }

    /// <summary>
    /// 表裏の状態タイプからプレイヤー番号を返す
    /// </summary>
    public int GetInningTypePlayerNo(InningType _inningType)
    {
        // Any inning type that does not match player 0's maps to player 1.
        if (GetPlayerInningType(0) == _inningType)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// 現在、攻撃側のプレイヤー番号を返す
    /// </summary>
    public int GetNowOffencePlayerNo()
    {
        // Returns the player batting in the current half, so the answer switches each time
        // inningType flips.
        if (GetInningTypePlayerNo(GetNowInningType()) == 0)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// 現在、守備側のプレイヤー番号を返す
    /// </summary>
    public int GetNowDiffencePlayerNo()
    {
        // Always returns the player other than the one GetNowOffencePlayerNo returns.
        if (GetInningTypePlayerNo(GetNowInningType()) == 0)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// サヨナラかを返す
    /// </summary>
    public bool IsXwin()
    {
        return isXwin;
    }

    /// <summary>
    /// サヨナラかをセット
    /// </summary>
    public void SetXwin(bool _value)
    {
        isXwin = _value;
    }

    /// <summary>
    /// コールドゲームかを返す
    /// </summary>
    public bool IsCalledGame()
    {
        return isCalledGame;
    }

    /// <summary>
    /// コールドゲームかをセット
    /// </summary>
    public void SetCalledGame(bool _value)
    {
        isCalledGame = _value;
    }

    /// <summary>
    /// ゲームを停止させる
    /// </summary>
    public void StopGame()
    {
        // This only sets the flag that IsStopGame reads; nothing here changes Time.timeScale.
        isStopGame = true;
    }

    /// <summary>
    /// ゲームを再開させる
    /// </summary>
    public void ResumeGame()
    {
        isStopGame = false;
    }

    /// <summary>
    /// ゲーム停止状態かを返す
    /// </summary>
    public bool IsStopGame()
    {
        return isStopGame;
    }

    /// <summary>
    /// カメラの状態を返す
    /// </summary>
    public CameraType GetCameraType()
    {
        return cameraType;
    }

    /// <summary>
    /// カメラの状態を切り替える(回転を指定しない場合はタイプごとの既定値を使う)
    /// </summary>
    public void MoveCamera(CameraType _type, float _delayTime = 0.0f, float _moveTime = 0.0f, iTween.EaseType _easeType = iTween.EaseType.linear, 
        System.Nullable<Vector3> _rot = null)
    {
        // The type is recorded before the tween starts, so GetCameraType reports the target
        // framing even while the camera is still moving.
        cameraType = _type;

        var pos = Vector3.zero;
        var rot = Vector3.zero;

        switch (_type)
        {
        case CameraType.BATTER_START:
            pos = new Vector3(0.0f, 18.0f, 0.0f);
            // A supplied _rot replaces the type's default rotation, but only its x and y
            // components are used below.
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 0.0f, 0.0f);
            break;
        case CameraType.PITCHER_START:
            pos = new Vector3(0.0f, 18.0f, 0.0f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 180.0f, 0.0f);
            break;
        case CameraType.SINGLE_BATTER:
            pos = new Vector3(0.0f, 9.27f, -4.5f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(39.706f, 0.0f, 0.0f);
            break;
        case CameraType.SINGLE_PITCHER:
            pos = new Vector3(0.0f, 8.359985f, -0.258f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(36.91f, 180.0f, 0.0f);
            break;
        case CameraType.MULTI_PLAYER0_BATTER:
            pos = new Vector3(0.0f, 9.96f, -2.02f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 0.0f, 0.0f);
            break;
        case CameraType.MULTI_PLAYER0_PITCHER:
            pos = new Vector3(0.0f, 9.96f, -2.02f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 180.0f, 0.0f);
            break;
        case CameraType.BATTER_BALL_HIT:
            pos = new Vector3(0.0f, 13.2f, -2.9f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(70.688f, 0.0f, 0.0f);
            break;
        case CameraType.PITCHER_BALL_HIT:
            pos = new Vector3(0.0f, 14.31f, 0.46f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 180.0f, 0.0f);
            break;
        case CameraType.MULTI_PLAYER0_BALL_HIT:
            pos = new Vector3(0.0f, 14.14f, -0.21f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 0.0f, 0.0f);
            break;
        case CameraType.MULTI_PLAYER1_BALL_HIT:
            pos = new Vector3(0.0f, 14.14f, 0.48f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 180.0f, 0.0f);
            break;
        case CameraType.BATTER_INTERVAL:
            pos = new Vector3(0.0f, 15.75f, -0.42f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 0.0f, 0.0f);
            break;
        case CameraType.PITCHER_INTERVAL:
            pos = new Vector3(0.0f, 15.75f, 0.09f);
            rot = _rot.HasValue ? _rot.Value : new Vector3(90.0f, 180.0f, 0.0f);
            break;
        }

        // The camera's parent is moved in local space, not the camera itself. The position tween
        // and the x rotation tween share the same delay, time and ease.
        iTween.MoveTo(mainCamera.transform.parent.gameObject, iTween.Hash(
            "position", pos,
            "delay", _delayTime,
            "time", _moveTime,
            "islocal", true,
            "easetype", _easeType
            )
        );
        // The y angle is set directly through SetLocalEulerAnglesY rather than tweened, and the
        // delay does not apply to it. Only the x angle goes through iTween.
        mainCamera.transform.parent.SetLocalEulerAnglesY(rot.y);
        iTween.RotateTo(mainCamera.transform.parent.gameObject, iTween.Hash(
            "x", rot.x,
            "delay", _delayTime,
            "time", _moveTime,
            "islocal", true,
            "easetype", _easeType
            )
        );
    }

    /// <summary>
    /// 引数に合わせゲームの状態を切り替える
    /// </summary>
    public void SetGameState(GameState _state)
    {
        // Clearing initGameState makes ProcessGameState run the new state's init on its next pass,
        // even when _state equals the current state.
        initGameState = false;
        gameState = _state;
    }

    /// <summary>
    /// ゲームの状態(ステート)を返す
    /// </summary>
    public GameState GetGameState()
    {
        return gameState;
    }

    /// <summary>
    /// ゲームに使用しているカメラの参照を返す
    /// </summary>
    public Camera GetStageCamera()
    {
        return mainCamera;
    }

    /// <summary>
    /// バッティングの打順を増やす
    /// </summary>
    public void AddBattingOrder()
    {
        // The offence side is chosen from playerTurn[0], not from inningType. The order wraps from
        // 9 back to 1, so 9 becomes 10 and is then reset to 1.
        var playerNo = GetPlayerTurn(0) == TurnType.OFFENSE ? 0 : 1;

        nowBattingOrder[playerNo]++;

        if (nowBattingOrder[playerNo] > 9)
        {
            nowBattingOrder[playerNo] = 1;
        }
    }

    /// <summary>
    /// 現在のバッティング打順を返す
    /// </summary>
    public int GetBattingOrder()
    {
        // Uses the same side selection as AddBattingOrder, so the value is the current offence
        // team's 1-based order.
        return nowBattingOrder[GetPlayerTurn(0) == TurnType.OFFENSE ? 0 : 1];
    }

    /// <summary>
    /// 中間レポートを表示したかのフラグを返す
    /// </summary>
    /// <returns></returns>
    public bool IsShowInterimReport()
    {
        return isShowInterimReport;
    }

    /// <summary>
    /// 中間レポートを表示したかのフラグを設定
    /// </summary>
    /// <returns></returns>
    public void SetShowInterimReport(bool _value)
    {
        isShowInterimReport = _value;
    }

    public void OnPointEnter()
    {
    }

    private void CompleteVideoAd(bool _success)
    {
    }

    /// <summary>
    /// 中断保存用タイミング
    /// </summary>
    public bool IsSuspendTiming()
    {
        return false;
    }

    /// <summary>
    /// データ読み込み失敗時初期化
    /// </summary>
    public void Reset()
    {
    }
    
    /// <summary>
    /// 中断保存用データ作成
    /// </summary>
    public void CreateSuspendData()
    {
    }

    #region デバッグ用

    /// <summary>
    /// デバッグ用
    /// </summary>
    public void DebugChangeTurn()
    {
        // Adds three outs and shows the OUT text without changing the game state.
        BallCountManager.Instance.AddOutCount(3);
        MainTextUI.Instance.ShowTextEffect(MainTextUI.TextType.OUT);
    }

    /// <summary>
    /// デバッグ用(ステージ変更ボタンを押された時に呼ばれる)
    /// </summary>
    public void DebugChangeStage()
    {
        debugChangeStageDialog.SetActive(true);
    }

    //選択したステージ番号を保存してシーンを読み込み直す
    public void DebugStageSelect(int _no)
    {
        // Stores the chosen number under DEBUG_SELECT_STAGE, then reloads the main game scene.
        PlayerPrefs.SetInt("DEBUG_SELECT_STAGE", _no);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }

    //ステージ番号選択ダイアログを閉じる
    public void DebugCloseStageSelect()
    {
        debugChangeStageDialog.SetActive(false);
    }

    #endregion
}
