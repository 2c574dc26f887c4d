/*
 * Drives the mini-game as a per-frame state machine. Update runs ProcessGameState, which runs a
 * state's Init method on the first frame after each SetGameState call and its per-frame method
 * after that, while stateElapsedTime times the timed transitions. Enabling the object calls Init,
 * which creates enemy data, snaps the camera to its start view and returns to START_DIALOG. A play
 * cooldown counts from a start time that ClickStartButton saves to PlayerPrefs; about once a
 * second Update either refreshes the remaining-time label or hides the time dialog. MoveCamera
 * tweens the camera's parent to fixed presets.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ミニゲーム管理用クラス
/// </summary>
public class MiniGameManager : SingletonCustom<MiniGameManager>
{
    // ============== //
    // Serialize Send //
    // ============== //
    [Header("カメラ")]
    [SerializeField]
    private Camera mainCamera = default;

    [Header("スタートダイアログ")]
    [SerializeField]
    private GameObject startDialog = default;

    /// <summary>
    /// World position where CharacterManager shows character 1 while the start dialog is open.
    /// </summary>
    [Header("スタートキャラアンカー")]
    [SerializeField]
    private Transform startCharaAnchor = default;

    /// <summary>
    /// Shown over the start dialog while the cooldown has not elapsed; Update hides it again as
    /// soon as the cooldown check passes.
    /// </summary>
    [Header("時間確認ダイアログ")]
    [SerializeField]
    private GameObject timeCheckDialog = default;

    /// <summary>
    /// Label rewritten about once a second with the time left until play is allowed, in hh:mm:ss
    /// form.
    /// </summary>
    [Header("残り時間テキスト")]
    [SerializeField]
    private TextMeshPro timeText = default;

    /// <summary>
    /// PlayerPrefs key under which ClickStartButton stores the start time as the text of
    /// DateTime.ToBinary; GetSaveTime parses it back.
    /// </summary>
    public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
    /// <summary>
    /// Cooldown in seconds counted from the saved start time; 18000 s is 5 hours, so a start saved
    /// at 12:00 unlocks at 17:00.
    /// </summary>
    public static double PREF_MINIGAME_TIME_SPAN = 18000;

    // プロパティ
    public Vector2 TouchScale { get; set; }
    public bool IsWait { get; set; }
    public int ServeRacketNo { get; set; }
    public int SingleAreaNum { get; set; }

    // フィールド
    private bool isStopGame = false;                // カメラストップフラグ

    /// <summary>
    /// Read by ProcessGameState every frame; change it through SetGameState so that initGameState
    /// is cleared together with it.
    /// </summary>
    private GameState gameState;                    // ゲーム状態
    /// <summary>
    /// False makes the next ProcessGameState frame run the current state's Init method instead of
    /// its per-frame method.
    /// </summary>
    private bool initGameState = false;             // ゲーム状態を別の関数で初期化したかどうか

    /// <summary>
    /// Seconds since the current state's init frame. The init frame zeroes it, and CheckElapsedTime
    /// then adds deltaTime at the end of every ProcessGameState call, the init frame included.
    /// </summary>
    private float stateElapsedTime;                 // ゲーム状態経過時間
    /// <summary>
    /// Only written by SetResultFlg and read by IsResult; the state machine here does not touch it.
    /// </summary>
    private bool isResult = false;                  // 結果表示中かどうか

    /// <summary>
    /// Camera presets for MoveCamera, which has position and pitch cases for START, BATTER, HIT and
    /// CAMERA_DIRECTION.
    /// </summary>
    public enum CameraType
    {
        START,
        BATTER,
        HIT,
        CAMERA_DIRECTION,
        RESULT,
    };

    /// <summary>
    /// Transitions made in this class are START_DIALOG to START from the start or debug button,
    /// START to BALL_PITCH after 2 seconds, and CAMERA_DIRECTION to RESULT after 2 seconds. Other
    /// changes come through the public SetGameState.
    /// </summary>
    public enum GameState
    {
        START_DIALOG,       // スタートダイアログ表示中
        START,              // ゲームスタート中
        BALL_PITCH,         // ボールを投げる中
        HIT_CHECK,          // ボールヒット位置チェック中
        CAMERA_DIRECTION,   // カメラ演出中
        ROULETTE,           // ルーレット
        RESULT,             // リザルト表示中
    }

    /// <summary>
    /// Countdown that limits the cooldown check and label refresh to about once a second. Because
    /// it starts at 0, the first Update checks immediately.
    /// </summary>
    private float updateCount = 0.0f;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        // 敵データ生成
        SchoolData.CreateEnemyData(-1);

        // カメラ初期位置
        MoveCamera(CameraType.START);

        // スタートダイアログ状態へ
        SetGameState(GameState.START_DIALOG);
    }

    #region UnityEvent
    /// <summary>
    /// シーン切り替えで有効化された際に呼ばれる関数
    /// </summary>
    private void OnEnable()
    {
        // 初期化処理
        Init();
    }

    /// <summary>
    /// 毎フレーム呼ばれる関数
    /// </summary>
    private void Update()
    {
        // ゲーム状態管理処理
        ProcessGameState();

        if(updateCount >0)
        {
            updateCount -= Time.deltaTime;
        }
        else
        {
            // Resetting to 1.0 means the next check runs after roughly one second of accumulated
            // deltaTime.
            updateCount = 1.0f;

            // お休みタイム確認
            if (!CheckTime())
            {
                // 残り時間更新
                var remainingTime = GetSaveTime().AddSeconds(PREF_MINIGAME_TIME_SPAN) - System.DateTime.Now;
                // Uses the TimeSpan's Hours, Minutes and Seconds components, each padded to two
                // digits. For example, 1 h 2 min 5 s left shows as 01:02:05 after the prefix.
                timeText.text = "遊べるまであと" + string.Format("{0:D2}", remainingTime.Hours) + ":" + string.Format("{0:D2}", remainingTime.Minutes) + ":" + string.Format("{0:D2}", remainingTime.Seconds);
            }
            else
            {
                // Hides the dialog in whatever state the game is in once the cooldown has passed,
                // including while the start dialog is still open.
                timeCheckDialog.SetActive(false);
            }

        }
    }
    #endregion

    /// <summary>
    /// ゲーム状態管理処理
    /// </summary>
    private void ProcessGameState()
    {
        // Every case follows the same pattern. On the first frame after SetGameState it runs the
        // state's Init method, sets initGameState and zeroes stateElapsedTime. On later frames it
        // runs the per-frame method.
        switch (gameState)
        {
            case GameState.START_DIALOG:    // スタートダイアログ表示中

                if (!initGameState)
                {
                    // 更新処理
                    StateStartDialogInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateStartDialog();
                }

                break;

            case GameState.START:           // ゲームスタート中

                if (!initGameState)
                {
                    // 更新処理
                    StateStartInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateStart();
                }

                break;

            case GameState.BALL_PITCH:      // ボールを投げる中

                if (!initGameState)
                {
                    // 更新処理
                    StateBallPitchInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateBallPitch();
                }

                break;

            case GameState.HIT_CHECK:       // ヒットポイントチェック中

                if (!initGameState)
                {
                    // 更新処理
                    StateHitCheckInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateHitCheck();
                }

                break;

            case GameState.CAMERA_DIRECTION:     // カメラ演出中

                if (!initGameState)
                {
                    // 更新処理
                    StateCameraDirectionInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateCameraDirection();
                }

                break;

            case GameState.ROULETTE:      // ルーレット

                if (!initGameState)
                {
                    // 更新処理
                    StateRouletteInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateRoulette();
                }

                break;

            case GameState.RESULT:          // リザルト表示中

                if (!initGameState)
                {
                    // 更新処理
                    StateResultInit();

                    // 初期化フラグ更新
                    initGameState = true;

                    // 状態経過時間を初期化
                    stateElapsedTime = 0;
                }
                else
                {
                    // 更新処理
                    StateResult();
                }

                break;
        }

        // 経過時間更新
        CheckElapsedTime();
    }

    #region StateFunctionGroup
    /*  ゲーム状態別処理  */
    /// <summary>
    /// スタートダイアログ初期化処理
    /// </summary>
    private void StateStartDialogInit()
    {
        // カメラ停止
        StopGame();

        // ダイアログ表示
        timeCheckDialog.gameObject.SetActive(false);
        // The time dialog is hidden first and reshown below only if the cooldown is still running,
        // so it reflects the saved time each time the start dialog opens.
        startDialog.SetActive(true);

        // キャラ表示
        SingletonCustom<CharacterManager>.Instance.Show(1, startCharaAnchor.position);

        // 時間確認
        if (CheckTime())
        {

        }
        else
        {
            timeCheckDialog.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// スタートダイアログ時処理
    /// </summary>
    private void StateStartDialog()
    {
    }

    /// <summary>
    /// ゲームスタート時初期化処理
    /// </summary>
    private void StateStartInit()
    {
        // ダイアログ非表示にしてカメラ移動
        startDialog.SetActive(false);

        // キャラ非表示
        SingletonCustom<CharacterManager>.Instance.Hide();

        // カメラ移動
        MoveCamera(CameraType.BATTER, 1.0f, 0.5f);
    }

    /// <summary>
    /// ゲームスタート時処理
    /// </summary>
    private void StateStart()
    {
        // ボールを投げる状態へ
        if (stateElapsedTime >= 2)
        {
            // The stop flag set in StateStartDialogInit stays on until this point, 2 seconds into
            // START.
            SetGameState(GameState.BALL_PITCH);

            // カメラ停止解除
            ResumeGame();
        }
    }

    /// <summary>
    /// ボール投げる時初期化処理
    /// </summary>
    private void StateBallPitchInit()
    {
        // ボール初期化
        SingletonCustom<MiniGameBallManager>.Instance.InitBall();

        // カメラ移動
        MoveCamera(CameraType.BATTER, 0.03f, 0.7f, iTween.EaseType.easeOutQuad);
    }

    /// <summary>
    /// ボール投げる時処理
    /// </summary>
    private void StateBallPitch()
    {
    }

    /// <summary>
    /// ヒットポイントチェック時初期化処理
    /// </summary>
    private void StateHitCheckInit()
    {
    }

    /// <summary>
    /// ヒットポイントチェック時処理
    /// </summary>
    private void StateHitCheck()
    {
    }

    /// <summary>
    /// カメラ演出時初期化処理
    /// </summary>
    private void StateCameraDirectionInit()
    {
        // カメラ移動
        MoveCamera(CameraType.CAMERA_DIRECTION, 0.0f, 1.5f, iTween.EaseType.easeOutQuad);
    }

    /// <summary>
    /// カメラ演出時処理
    /// </summary>
    private void StateCameraDirection()
    {
        // リザルト演出処理へ
        if (stateElapsedTime >= 2)
        {
            SetGameState(GameState.RESULT);
        }
    }

    /// <summary>
    /// ルーレット時初期化処理
    /// </summary>
    private void StateRouletteInit()
    {
    }

    private void StateRoulette()
    {
    }

    /// <summary>
    /// リザルト時初期化処理
    /// </summary>
    private void StateResultInit()
    {
        // ShowResult reads the ball manager's points and hit type, so the ball's outcome must be
        // settled before RESULT is entered.
        SingletonCustom<MiniGameResultManager>.Instance.ShowResult();
    }

    /// <summary>
    /// リザルト時処理
    /// </summary>
    private void StateResult()
    {
    }

    /// <summary>
    /// 経過時間更新処理
    /// </summary>
    private void CheckElapsedTime()
    {
        // 経過時間更新
        stateElapsedTime += Time.deltaTime;
    }

    /// <summary>
    /// 文章ウィンドウ非表示処理
    /// </summary>
    private void DelayHideTextEffect()
    {
        SingletonCustom<MainTextUI>.Instance.HideTextEffect();
    }

    #endregion

    #region PublicFunctionGroup
    /*  パブリック関数  */

    /// <summary>
    /// カメラ停止処理
    /// </summary>
    public void StopGame()
    {
        // Only sets a flag that IsStopGame exposes; nothing in this class reads it.
        isStopGame = true;
    }

    /// <summary>
    /// カメラ停止解除処理
    /// </summary>
    public void ResumeGame()
    {
        isStopGame = false;
    }

    /// <summary>
    /// カメラ停止中かどうかを返す
    /// </summary>
    /// <returns> isStopGame </returns>
    public bool IsStopGame()
    {
        return isStopGame;
    }

    /// <summary>
    /// カメラ移動処理
    /// </summary>
    /// <param name="_type">  カメラタイプ  </param>
    public void MoveCamera(CameraType _type, float _delayTime = 0, float _moveTime = 0.0f, iTween.EaseType _easeType = iTween.EaseType.linear)
    {
        // カメラの移動座標と角度
        var movePosition = Vector3.zero;
        var moveRotate = Vector3.zero;
        // Presets use local coordinates except CAMERA_DIRECTION, which targets a world position
        // next to the ball.
        bool isLocal = true;

        // カメラの移動座標と角度を設定
        switch (_type)
        {
            case CameraType.START:      // スタート演出
                // Start preset looks straight down with a 90 degree pitch from high above.
                movePosition = new Vector3(0.0f, 14.77f, -0.33f);
                moveRotate = new Vector3(90, 0, 0);
                break;

            case CameraType.BATTER:     // バッター組
                movePosition = new Vector3(0.0f, 9.27f, -4.5f);
                moveRotate = new Vector3(39.706f, 0, 0);
                break;

            case CameraType.HIT:        // ホームベース付近
                movePosition = new Vector3(0.0f, 13.2f, -2.9f);
                moveRotate = new Vector3(70.688f, 0, 0);
                break;

            case CameraType.CAMERA_DIRECTION:        // ボール直線
                // The ball position is sampled once per call, so the camera moves to where the
                // ball was at that moment and does not follow it afterwards.
                movePosition = SingletonCustom<MiniGameBallManager>.Instance.GetBall().transform.position;
                movePosition += new Vector3(0.0f, 1f, -1.0f);
                moveRotate = new Vector3(45f, 0, 0);
                isLocal = false;
                break;
        }

        // カメラ動作
        iTween.MoveTo(mainCamera.transform.parent.gameObject, 
                        iTween.Hash("position", movePosition, 
                                    "delay", _delayTime,
                                    "time", _moveTime, 
                                    "islocal", isLocal, 
                                    "easetype", _easeType));
        // Yaw is set at once, and every preset uses yaw 0. Only pitch (x) is tweened by RotateTo
        // below.
        if(isLocal)
            mainCamera.transform.parent.SetLocalEulerAnglesY(moveRotate.y);
        else
            mainCamera.transform.parent.SetEulerAnglesY(moveRotate.y);

        // Uses the same delay, duration and easing as the move, so position and pitch arrive
        // together. With the defaults (time 0), as in Init, the camera reaches the preset at once.
        iTween.RotateTo(mainCamera.transform.parent.gameObject,
                        iTween.Hash("x", moveRotate.x,
                                    "delay", _delayTime,
                                    "time", _moveTime,
                                    "islocal", isLocal,
                                    "easetype", _easeType));
    }

    /// <summary>
    /// ゲーム状態変更
    /// </summary>
    /// <param name="_state"></param>
    public void SetGameState(GameState _state)
    {
        // Clearing the flag means that setting the current state again reruns its Init method on
        // the next frame.
        initGameState = false;
        gameState = _state;
    }

    /// <summary>
    /// ゲーム状態取得
    /// </summary>
    /// <returns></returns>
    public GameState GetGameState()
    {
        return gameState;
    }

    /// <summary>
    /// ミニゲームのカメラを取得
    /// </summary>
    /// <returns></returns>
    public Camera GetStageCamera()
    {
        return mainCamera;
    }

    /// <summary>
    /// 結果表示中かどうかのセッター
    /// </summary>
    /// <param name="_flg"></param>
    public void SetResultFlg(bool _flg)
    {
        isResult = _flg;
    }

    /// <summary>
    /// 結果表示中フラグ取得処理
    /// </summary>
    /// <returns></returns>
    public bool IsResult()
    {
        return isResult;
    }

    /// <summary>
    /// タイトルへ戻るボタンが押された際に呼ばれる処理
    /// </summary>
    public void ClickTitleButton()
    {
        // フェード中は処理しない
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // シーン切り替え処理
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// スタートボタンが押された際に呼ばれる処理
    /// </summary>
    public void ClickStartButton()
    {
        // フェード中は処理しない
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // ゲーム開始状態へ
        SetGameState(GameState.START);

        // 時間を保存
        System.DateTime dt = System.DateTime.Now;
        // PlayerPrefs has no 64-bit integer type, so the ToBinary value is stored as a string.
        // ClickDebugButton reaches START without this step and leaves the cooldown unchanged.
        PlayerPrefs.SetString(PREF_MINIGAME_SAVE_TIME, dt.ToBinary().ToString());

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポーズボタンが押された際に呼ばれる処理
    /// </summary>
    public void ClickPauseButton()
    {
        // フェード中は処理しない
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // シーン切り替え処理
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// あそべるまでの処理
    /// </summary>
    /// <returns></returns>
    private bool CheckTime()
    {
        // 経過した時間を調査
        var dt1 = System.DateTime.Now;
        // Returns true once at least 18000 seconds have passed since the saved start. It also
        // returns true when nothing was saved, because the fallback time lies long in the past.
        if ((dt1 - GetSaveTime()).TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN)
            return true;
        else
            return false;

    }

    /// <summary>
    /// プレファレンスに記録された時間を取得
    /// </summary>
    /// <returns></returns>
    private System.DateTime GetSaveTime()
    {
        // This fallback string is used only when the key is missing. A stored value that is not an
        // integer makes Convert.ToInt64 throw a FormatException.
        var defaultTime = new System.DateTime(2000, 1, 1, 16, 32, 0, System.DateTimeKind.Local).ToBinary().ToString();
        return System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, defaultTime)));
    }

    /// <summary>
    /// DEBUG用
    /// </summary>
    public void ClickDebugButton()
    {
        // フェード中は処理しない
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // ゲーム開始状態へ
        SetGameState(GameState.START);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    #endregion
}
