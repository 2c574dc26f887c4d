/*
 * Runs one pitched ball in a baseball game through a cycle of states: standby, thrown, waiting for
 * it to settle after contact, and finished. Each frame Update first checks whether a settling ball
 * has slowed enough, then starts a pitch from a player's pull-and-release gesture or a CPU
 * decision, then spins the ball mesh. FixedUpdate adds the sideways curve force and a braking
 * force for fouls. Pitch speed and curve come from the pitcher's stored pitch-type parameters, the
 * selected pitch type and the pull length. When the ball stops, the recorded hit type drives
 * runners, outs, text effects and the crowd, and a stop with no hit starts a roulette that settles
 * the result later; InitBall must run before the next pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// ボール管理
/// </summary>
public class BallManager : SingletonCustom<BallManager>
{

	/// <summary>
	/// ボールの種類
	/// </summary>
	public enum BallState
	{
		STANDBY,        // 投球前
		THROWING,       // 投球中
		/// <summary>
		/// No code in this class assigns HIT_CHECK; it arrives through SetBallState, and
		/// CheckStopBall then moves it to HIT_END once the ball slows to STOP_BALL_SPEED.
		/// </summary>
		HIT_CHECK,      // ヒットチェック中
		HIT_END,        // ヒット終了
	}

	/// <summary>
	/// ヒットの種類
	/// </summary>
	public enum HitType
	{
		/// <summary>
		/// NONE is also the reset value from InitBall; a ball that stops while still NONE makes
		/// ProcessHitBall start the hit roulette.
		/// </summary>
		NONE,           // なし
		HOMERUN,        // ホームラン
		ONE_BASEHIT,    // 内野安打
		TWO_BASEHIT,    // 二塁打
		THREE_BASEHIT,  // 三塁打
		OUT,            // アウト
		/// <summary>
		/// FIELDER_OUT and FOUL have no case in ProcessHitBall, so a stop with either value runs
		/// nothing there; FOUL is only read by the braking step in FixedUpdate.
		/// </summary>
		FIELDER_OUT,    // 野手アウト
		FOUL,           // ファウル
		/// <summary>
		/// Only assigned by roulette result 3 in DelayShowHitEffect, which then adds two outs.
		/// </summary>
		DOUBLE_PLAY     // ゲッツー
	}

    /// <summary>
    /// The Rigidbody of this ball receives every pitch velocity, curve force, stop and freeze in
    /// this class.
    /// </summary>
    [SerializeField, Header("ボールオブジェクト")]
    private BallScript ball = null;

    [SerializeField, Header("投球トレイルエフェクト")]
    private TrailRenderer throwTrailEffect;

    [SerializeField, Header("通常トレイルエフェクト")]
    private TrailRenderer normalTrailEffect;

    /// <summary>
    /// Index 0 is played for the straight pitch and index 1 for every other pitch type, so the
    /// array needs at least two entries; all entries are stopped on reset or release.
    /// </summary>
    [SerializeField, Header("パラメータマックスエフェクト")]
    private ParticleSystem[] parameterMaxEffect;

    [SerializeField, Header("ピッチャーキャラ")]
    private Transform pitcherChara = null;

    [SerializeField, Header("ボールメッシュオブジェクト")]
    private GameObject ballMeshObj = null;

    /// <summary>
    /// SetFieldFriction writes dynamicFriction into this shared material, so the change reaches
    /// every collider using it; InitBall sets it back to zero for each pitch.
    /// </summary>
    [SerializeField, Header("フィールドのPhysicMaterial")]
    private PhysicMaterial fieldPhysicMaterial = null;

    [SerializeField, Header("MainGameManager")]
    private MainGameManager mainGameManager = null;

    [SerializeField, Header("PitcherUI")]
    private PitcherUI pitcherUI = null;

    [SerializeField, Header("BallCountManager")]
    private BallCountManager ballCountManager = null;

    /// <summary>
    /// ボールの状態
    /// </summary>
    private BallState ballState = BallState.STANDBY;

    /// <summary>
    /// ヒットタイプ
    /// </summary>
    private HitType hitType = HitType.NONE;

    /// <summary>
    /// 画面をタッチ中かどうか
    /// </summary>
    private bool isTouchScreen = false;

    /// <summary>
    /// ボールの初期スピード
    /// </summary>
    private float initialVelocity = 0.0f;

    /// <summary>
    /// 投球ボールスピード
    /// </summary>
    private float pitchBallSpeed = 0.0f;

    /// <summary>
    /// カーブスピード保存用
    /// </summary>
    private float saveCurveSpeed = 0.0f;

    /// <summary>
    /// タグ（共通）
    /// </summary>
    public static readonly string TAG_BALL = "Ball";

    /// <summary>
    /// タグ（HR）
    /// </summary>
    public const string TAG_HR = "HomeRun";

    /// <summary>
    /// タグ（1塁打）
    /// </summary>
    public const string TAG_1BH = "1BaseHit";

    /// <summary>
    /// タグ（2塁打）
    /// </summary>
    public const string TAG_2BH = "2BaseHit";

    /// <summary>
    /// タグ（3塁打）
    /// </summary>
    public const string TAG_3BH = "3BaseHit";

    /// <summary>
    /// タグ（アウト）
    /// </summary>
    public const string TAG_OUT = "Out";

    /// <summary>
    /// タグ（ファウル）
    /// </summary>
    public const string TAG_FOUL = "Foul";

    /// <summary>
    /// タグ（空振り）
    /// </summary>
    public const string TAG_NO_HIT = "NoHit";

    /// <summary>
    /// タグ（ストライク）
    /// </summary>
    public const string TAG_STRIKE = "Strike";

    /// <summary>
    /// タグ（野手アウト）
    /// </summary>
    public const string TAG_FIELDER_OUT = "FielderOut";

    /// <summary>
    /// タグ（野手）
    /// </summary>
    public const string TAG_FIELDER = "Fielder";

    /// <summary>
    /// タグ（キャッチャー）
    /// </summary>
    public const string TAG_CATCHER = "Catcher";

    /// <summary>
    /// 球の落下制限
    /// </summary>
    public const string TAG_BALL_DOWN = "BallDown";

    /// <summary>
    /// 机
    /// </summary>
    public const string TAG_DESK = "Desk";

    /// <summary>
    /// ポケットの床
    /// </summary>
    public const string TAG_POCKET_FLOOR = "PocketFloor";

    /// <summary>
    /// 壁
    /// </summary>
    public const string TAG_WALL = "Wall";

    /// <summary>
    /// バット
    /// </summary>
    public const string TAG_BAT = "Bat";

    /// <summary>
    /// タップして引くの最大の長さ
    /// </summary>
    private const float PULL_MAX_LENGTH = 150.0f;

    /// <summary>
    /// タップして引くの最小の長さ
    /// </summary>
    private const float PULL_MIN_LENGTH = 50.0f;

    /// <summary>
    /// 球速最大値
    /// </summary>
    public const float BALL_SPEED_MAX = 95.0f;

    /// <summary>
    /// 球速最小値
    /// </summary>
    public const float BALL_SPEED_MIN = 75.0f;

    /// <summary>
    /// ボールの速度オフセット
    /// </summary>
    private const float BALL_OFFSET_SPEED = 0.0005f;

    /// <summary>
    /// ボールが停止しているか判定する速度
    /// </summary>
    private const float STOP_BALL_SPEED = 0.02f;

    /// <summary>
    /// ボールが曲がる際の速度
    /// </summary>
    private const float BALL_CURVE_SPEED = 15.0f;

    /// <summary>
    /// カーブの画像の最大の角度
    /// </summary>
    public const float PULL_MAX_ANGLE = 25.0f;

    /// <summary>
    /// 直球補正値
    /// </summary>
    private const float STRAIGHT_CORRECTION = 0.05f;

    // タップ修正用
    private float[] curveRestrictAngle = new[] { 25.0f, 10.0f, 0.0f, -10.0f, -25.0f };

    /// <summary>
    /// ルーレットの演出更新時間
    /// </summary>
    public const float ROULETTE_TIME = 2.5f;

    /// <summary>
    /// デバッグ用の球速表示テキスト
    /// </summary>
    [SerializeField, Header("デバッグ_球速")]
    private TextMeshPro debugBallSpeedText;

    /// <summary>
    /// Collider判定後の瞬間
    /// </summary>
    private void FixedUpdate()
    {
        // 球を曲げる処理
        CurveBall();

        // Foul braking: once a foul ball is past the bat along z and still moving forward, a small
        // backward push is added on each physics step.
        if (hitType == HitType.FOUL)
        {
            if (ball.transform.position.z > SingletonCustom<BatManager>.Instance.transform.position.z)
            {
                // The x test uses the position of the object this script sits on, which must lie
                // within 2 units either side of the stage's x for the push to apply.
                if (CalcManager.CheckRange(transform.position.x, SingletonCustom<StageManager>.Instance.transform.position.x - 2.0f, SingletonCustom<StageManager>.Instance.transform.position.x + 2.0f, true))
                {
                    if(ball.GetRigidbody().velocity.z > 0.0f)
                    {
                        // The push is 1% of the current speed against +z; at a speed of 10 this is
                        // a force of -0.1 on z per physics step, so it fades as the ball slows.
                        ball.GetRigidbody().AddForce(0.0f, 0.0f, -Mathf.Abs(ball.GetRigidbody().velocity.magnitude) * 0.01f);
                    }
                }
            }
        }
    }

	// Update
	void Update()
    {
        // 球が止まっているかチェック
        CheckStopBall();

        // 投球
        ThrowBallCheck();

        // 球を回転させる処理
        RotBall();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void InitBall()
    {
        // The ball's own Init runs before the state fields here are reset, so the state returns to
        // STANDBY only after the ball object is reset.
        ball.Init();

        // 状態を投球前に変更
        ballState = BallState.STANDBY;

        // Clearing the hit type means a later stop with no recorded contact is treated as a miss
        // and sends the play to the roulette.
        hitType = HitType.NONE;

        // 投球時のトレイルオブジェクトを非アクティブ
        throwTrailEffect.gameObject.SetActive(false);

        // 通常のトレイルオブジェクトを非アクティブ
        normalTrailEffect.gameObject.SetActive(false);

        // バットのスイングが終了していたら待機状態にする
        if(SingletonCustom<BatManager>.Instance.GetBatState() == BatManager.BatState.SWING_END)
        {
            // Only a finished swing is returned to standby; a bat in any other state is left as it
            // is.
            SingletonCustom<BatManager>.Instance.SetBatState(BatManager.BatState.STANDBY);
        }

        // シーン毎に最初に投球する側の制御
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // In single mode, and in every mode other than multi, the pitcher arrow is shown only
            // when player 0 is not batting, because the CPU pitches otherwise.
            if(mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
            {
                pitcherUI.SetActivePitcherArrow(false);
                pitcherUI.SetActiveBallArrow(false);
            }
            else
            {
                pitcherUI.SetActivePitcherArrow(true);
                pitcherUI.SetActiveBallArrow(false);
            }
        }
        else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // In multi mode a human always pitches, so the pitcher arrow is always shown.
            pitcherUI.SetActivePitcherArrow(true);
            pitcherUI.SetActiveBallArrow(false);
        }
        else
        {
            if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
            {
                pitcherUI.SetActivePitcherArrow(false);
                pitcherUI.SetActiveBallArrow(false);
            }
            else
            {
                pitcherUI.SetActivePitcherArrow(true);
                pitcherUI.SetActiveBallArrow(false);
            }
        }

        // 塁に出ているキャラを全て次の塁に向かせる制御（ステージに後ろ向きでいるタイミングをなくす為）
        SingletonCustom<RunnerManager>.Instance.RotCharaNextBase();

        // キャッチャー初期化
        SingletonCustom<CatcherManager>.Instance.InitCatcher();

        // カーブスピード保存用を初期化
        saveCurveSpeed = 0.0f;

        // マックスエフェクトを停止
        for (int i = 0; i < parameterMaxEffect.Length; i++)
        {
            // Every max-parameter effect is stopped so none of them carries over into the next
            // pitch.
            parameterMaxEffect[i].Stop();
        }

        // フィールドの摩擦を元に戻す
        SetFieldFriction(0.0f);
    }

    /// <summary>
    /// 投球チェック
    /// </summary>
    private void ThrowBallCheck()
    {
        // Pitching can start only from STANDBY; once a throw sets THROWING, nothing here runs
        // again until InitBall restores STANDBY.
        if (ballState != BallState.STANDBY) return;
        // With three or more outs no new pitch is started.
        if(ballCountManager.GetOutCount() >= 3) return;
        // ゲーム終了中なら抜ける
        if (mainGameManager.IsStopGame()) return;

        // A human pitches by touch when player 0 is defending, and always in multi mode; otherwise
        // the CPU pitches.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // 投手がプレイヤー
            if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.DEFENSE)
            {
                PitchPlayerBall();
            }
            else
            {
                // 投手がCPU
                PitchingCpuBall();
            }
        }
        else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            PitchPlayerBall();
        }
        else
        {
            // 投手がプレイヤー
            if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.DEFENSE)
            {
                PitchPlayerBall();
            }
            else
            {
                // 投手がCPU
                PitchingCpuBall();
            }
        }
    }

    /// <summary>
    /// プレイヤーが投げる
    /// </summary>
    private void PitchPlayerBall()
    {
        // スピードが0だったら抜ける
        if (SchoolData.GetCommonPitchTypeParam(mainGameManager.GetNowDiffencePlayerNo(), (int)pitcherUI.GetPicthType(), GameSaveData.MainGameMode.NONE) == 0) return;

        // タッチしているかどうかのフラグをタッチ開始時だけtrueにする
        if (pitcherUI.IsTouchPitcherArrow())
        {
            // The touch flag is latched here and cleared only on release, so the drag keeps
            // counting after the finger leaves the pitcher arrow.
            isTouchScreen = true;
        }

        // フラグによって、パラメータ最大のエフェクトの再生を切り替える
        if (isTouchScreen)
        {
            // The effect plays only while touching and only when the pitch-type parameter is
            // exactly 5.
            if (SchoolData.GetCommonPitchTypeParam(mainGameManager.GetNowDiffencePlayerNo(), (int)pitcherUI.GetPicthType(), GameSaveData.MainGameMode.NONE) == 5)
            {
                if(pitcherUI.GetPicthType() == GameDataParams.PitchType.STRAIGHT)
                {
                    // 再生していなかったら再生する
                    if (parameterMaxEffect[0].isStopped)
                    {
                        // The isStopped checks keep the effect from restarting on every frame of
                        // the hold.
                        parameterMaxEffect[0].Play();
                    }
                }
                else
                {
                    // 再生していなかったら再生する
                    if (parameterMaxEffect[1].isStopped)
                    {
                        parameterMaxEffect[1].Play();
                    }
                }
               
            }
        }
        else
        {
            // When not touching, any effect still playing is stopped.
            for (int i = 0; i < parameterMaxEffect.Length; i++)
            {
                // 再生されていたら停止する
                if (parameterMaxEffect[i].isPlaying == true)
                {
                    parameterMaxEffect[i].Stop();
                }
            }
        }

        // 球速の向きのプレイヤー別の差異
        var baseDir = Vector3.down;
        // The pitch type is cast to an index into curveRestrictAngle, which has five entries, so
        // pitch type values must stay in 0–4.
        var centerAngle = curveRestrictAngle[(int)pitcherUI.GetPicthType()];
        // ■マルチプレイの時にプレイヤー2（上側）の時だけ強制変更
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && mainGameManager.GetNowDiffencePlayerNo() == 1)
        {
            // The top player in multi mode drags the other way, so the reference direction is
            // flipped and the center angle mirrored.
            baseDir = Vector3.up;
            centerAngle = centerAngle * -1f;
        }

        // 右か左かどうかを判定
        var moveAngle = Vector3.Angle(baseDir, TouchManager.Instance.MoveDir(0));

        // Vector3.Angle is unsigned (0–180), so the sign is taken from the drag's x; a drag 20
        // degrees off straight down toward the left gives -20.
        var headDir = 1.0f;
        if (TouchManager.Instance.MoveDir(0).x < 0.0f)
        {
            headDir = -1.0f;
        }
        moveAngle = moveAngle * headDir;

        // 角度を制限
        if (moveAngle < centerAngle - PULL_MAX_ANGLE)
        {
            // The angle is held within 25 degrees of the pitch type's center; for an entry of 10
            // the range is -15 to 35, so a drag at 50 becomes 35.
            moveAngle = centerAngle - PULL_MAX_ANGLE;
        }
        else if (moveAngle > centerAngle + PULL_MAX_ANGLE)
        {
            moveAngle = centerAngle + PULL_MAX_ANGLE;
        }

        // The angle is turned back into a unit direction using sin for x and -cos for y, so 0
        // degrees points straight down, (0, -1, 0).
        var moveDir = new Vector3(Mathf.Sin(moveAngle * Mathf.PI / 180.0f), Mathf.Cos(moveAngle * Mathf.PI / 180.0f) * -1, 0.0f);

        // The pull length is held between 50 and 150 screen units and used both for the throw and
        // for the arrow preview.
        var clampLength = TouchManager.Instance.MoveLength(0);
        if (clampLength > PULL_MAX_LENGTH)
        {
            clampLength = PULL_MAX_LENGTH;
        }
        else if (clampLength < PULL_MIN_LENGTH)
        {
            clampLength = PULL_MIN_LENGTH;
        }

        // 【タップが離されたタイミング】にボールを投げる　≫　シングル場合
        // 【シングルはひとつのタッチ開始のイベントですべてを制御できるがマルチはそれぞれのタッチ開始とバットを制御する】
        bool isTouchUpFlgInSingle = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) && isTouchScreen && TouchManager.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0);
        // 【マルチの時】プレイヤー１の時
        bool isTouchUpFlgInMultiPlayer1 = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && isTouchScreen && SingletonCustom<TouchHelper>.Instance.CheckTouchUp(TouchHelper.TouchType.BOTTOM) && mainGameManager.GetNowDiffencePlayerNo() == 0;
        // 【マルチの時】プレイヤー2の時
        bool isTouchUpFlgInMultiPlayer2 = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && isTouchScreen && SingletonCustom<TouchHelper>.Instance.CheckTouchUp(TouchHelper.TouchType.TOP) && mainGameManager.GetNowDiffencePlayerNo() == 1;
        // 【ネットワーク対戦時】
        bool isTouchUpFlgInNetwork = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) && isTouchScreen && TouchManager.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0);
        // 【トーナメント時】
        bool isTouchUpFlgInTournament =  GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && isTouchScreen && TouchManager.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0);

        // Each flag pairs a game mode with its release check; multi mode also needs the release on
        // the screen half that belongs to the defending player.
        if (isTouchUpFlgInSingle ||
            isTouchUpFlgInMultiPlayer1 ||
            isTouchUpFlgInMultiPlayer2 ||
            isTouchUpFlgInNetwork ||
            isTouchUpFlgInTournament)
        {
            // The latch is cleared on every release, so a short pull needs a fresh touch on the
            // pitcher arrow to try again.
            isTouchScreen = false; // タッチを離したのでフラグをオフにする

            // 投球前にタッチを離している時の制御
            if (TouchManager.Instance.MoveLength(0) > PULL_MIN_LENGTH)
            {
                // 球が固定されていたのでRigidbodyの固定解除
                ball.GetRigidbody().constraints = 0;

                // ボールの投げるスピードと方向
                var velo = moveDir;
                // The pull beyond the minimum is mapped to 0–1: a pull of 100 gives (100 - 50) /
                // 100 = 0.5, which GetCorrectionBallSpeed turns into a speed.
                initialVelocity = GetCorrectionBallSpeed(mainGameManager.GetNowDiffencePlayerNo(), (clampLength - PULL_MIN_LENGTH) / 100, pitcherUI.GetPicthType());
                // Velocity grows with the square of the speed: at 80 it is 80² × 0.0005 = 3.2
                // along the drag direction.
                velo *= Mathf.Pow(initialVelocity, 2);
                velo *= BALL_OFFSET_SPEED;
                // The screen's y becomes world z and y is cleared, so the ball travels flat; a
                // downward drag gives negative z, toward the batter.
                velo.z = velo.y;
                velo.y = 0.0f;

                // マルチプレイの時にプレイヤー2（上側）の時だけ強制変更
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && mainGameManager.GetNowDiffencePlayerNo() == 1)
                {
                    // x is mirrored for the top player so their left and right match the field.
                    velo.x *= -1;
                }

                // 球から離したら、現在の速度を与える
                ball.GetRigidbody().velocity = velo;

                // 投球状態の設定
                ballState = BallState.THROWING;

                // トレイルエフェクトオブジェクトをアクティブに変更
                throwTrailEffect.gameObject.SetActive(true);

                // 投球UIを非アクティブ
                pitcherUI.SetActivePitcherArrow(false);
                pitcherUI.SetActiveBallArrow(false);

                // 投球SE
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL, false,
                                               0.0f, 1.0f, 1.0f, 0.0f);

                // The real speed of the Rigidbody is kept for GetPitchBallSpeed, after the
                // squaring and scaling above.
                pitchBallSpeed = ball.GetRigidbody().velocity.magnitude;

                // The debug text shows the speed cut down to two decimals, e.g. 3.2468 shows as
                // 3.24.
                debugBallSpeedText.text = "球速 : " + Mathf.Floor(pitchBallSpeed * 100) / 100;
            }
            else
            {
                // A release below the minimum pull throws nothing; the state stays STANDBY and
                // only the ball arrow is hidden.
                pitcherUI.SetActiveBallArrow(false);
            }
        }

        // ボールの矢印更新　プレイヤーがタッチ中の時のみ
        if (ballState == BallState.STANDBY)
        {
            // STANDBY is checked again because a pitch may have started earlier in this same call;
            // the arrow appears only while latched and pulled past the minimum.
            if (isTouchScreen && TouchManager.Instance.MoveLength(0) > PULL_MIN_LENGTH)
            {
                // 投球UIをアクティブに変更
                pitcherUI.SetActiveBallArrow(true);

                // ボールが来る方向の矢印のUIを再計算する
                pitcherUI.BallArrowSetting(clampLength, PULL_MIN_LENGTH, PULL_MAX_LENGTH, moveDir);
            }
            else
            {
                pitcherUI.SetActiveBallArrow(false);
            }
        }
    }

    /// <summary>
    /// CPUが投げる
    /// </summary>
    private void PitchingCpuBall()
    {
        // The pitch fires only on a frame where the CPU reports it is pitching.
        if (SingletonCustom<CpuArtificialIntelligence>.Instance.CpuPitchAction())
        {
            // 球が固定されていたのでRigidbodyの固定解除
            ball.GetRigidbody().constraints = 0;

            // ボールの投げるスピードと方向
            var velo = Vector3.back;
            // The CPU's direction starts at Vector3.back (-z) and is turned about the Y axis by
            // its chosen pitch angle.
            velo = CalcManager.PosRotation2D(velo, Vector3.zero, SingletonCustom<CpuArtificialIntelligence>.Instance.GetPitchingData().pitchRot, CalcManager.AXIS.Y);
            // The CPU speed is used as given, without the pull mapping and parameter scaling of
            // GetCorrectionBallSpeed.
            initialVelocity = SingletonCustom<CpuArtificialIntelligence>.Instance.GetPitchingData().ballSpeed;
            velo *= Mathf.Pow(initialVelocity, 2);
            velo *= BALL_OFFSET_SPEED;

            // 球から離したら、現在の速度を与える
            ball.GetRigidbody().velocity = velo;

            // 投球状態の設定
            ballState = BallState.THROWING;

            // トレイルエフェクトオブジェクトをアクティブに変更
            throwTrailEffect.gameObject.SetActive(true);

            // 投球SE
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL, false,
                                           0.0f, 1.0f, 1.0f, 0.0f);

            pitchBallSpeed = ball.GetRigidbody().velocity.magnitude;

            debugBallSpeedText.text = "球速 : " + Mathf.Floor(pitchBallSpeed * 100) / 100;
        }
    }

    /// <summary>
    /// ボールを回転させる処理
    /// </summary>
    private void RotBall()
    {
        // Only the visual mesh is turned: about x by the pitch speed and about y by the curve
        // value, which is worked out again on every frame.
        if(ballState == BallState.THROWING)
        {
            // ボールのメッシュの向きを回転させる
            ballMeshObj.transform.Rotate(initialVelocity * -10.0f * Time.deltaTime, GetCurveSpeedCorrection() * -100000.0f * Time.deltaTime, 0.0f);
        }
    }

    /// <summary>
    /// ボールを一旦停止させる
    /// </summary>
    private void StopTempBall()
    {
        // ボールを一旦止める
        ball.GetRigidbody().velocity = Vector3.zero;
        // Only velocity and angular velocity are cleared; the Rigidbody constraints are left as
        // they were.
        ball.GetRigidbody().angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// 球を曲げる処理
    /// </summary>
    private void CurveBall()
    {
        // Called from FixedUpdate, so the curve force is added once per physics step and only
        // while the ball is THROWING.
        if (ballState == BallState.THROWING)
        {
            // Zero means the curve value has not been computed yet; it is cached on the first step
            // of a throw, and a pitch whose curve is zero is worked out again each step with the
            // same result.
            if (saveCurveSpeed == 0.0f)
            {
                // シーン毎にプレイヤー或いは相手が防御側のときの制御
                if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
                {
                    if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.DEFENSE)
                    {
                        saveCurveSpeed = GetCurveSpeedCorrection();
                    }
                    else
                    {
                        saveCurveSpeed = GetCurveSpeedCorrection();
                    }
                }
                else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    saveCurveSpeed = GetCurveSpeedCorrection();
                }
                else
                {
                    if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.DEFENSE)
                    {
                        saveCurveSpeed = GetCurveSpeedCorrection();
                    }
                    else
                    {
                        saveCurveSpeed = GetCurveSpeedCorrection();
                    }
                }
            }

            // A constant x force on every step bends the path; its sign comes from the pitch-type
            // position used in GetCurveSpeed.
            ball.GetRigidbody().AddForce(saveCurveSpeed, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// 球が止まっているかチェック
    /// </summary>
    private void CheckStopBall()
    {
        // Setting HIT_END before handling the result means ProcessHitBall runs only once per stop.
        if(ballState == BallState.HIT_CHECK)
        {
            // スピードが指定以下なのでボールを停止する
            if (ball.GetRigidbody().velocity.magnitude <= STOP_BALL_SPEED)
            {
                // ボールの状態をヒット終了に変更
                ballState = BallState.HIT_END;

                // ボールの慣性を一次止める
                StopTempBall();

                // ボールの状態に合わせた処理を実行
                ProcessHitBall(hitType);
            }
        }
    }

    /// <summary>
    /// ボールが当たった時のヒットの種類ごとの処理
    /// </summary>
    /// <param name="_type"></param>
    public void ProcessHitBall(HitType _type)
    {
        // ヒットの状態により処理を変更
        switch (_type)
        {
            // The walk-off check counts the runners plus one for the batter; all runners then
            // advance four bases.
            case HitType.HOMERUN:
                // キャラを表示
                SingletonCustom<HomerunTeammateChara>.Instance.ShowChara(SingletonCustom<ScoreManager>.Instance.IsWalkOffGame(SingletonCustom<RunnerManager>.Instance.GetRunnerNum() + 1));

                // ランナーを全員進塁させる
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(4);

                // ホームラン演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.HOMERUN);

                // ベースボールゲーム状態をヒット演出に変更
                mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

                // スタンド歓喜
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.VERY_EXCITE);

                // Confetti is played with the value 2.6 passed to the stage.
                SingletonCustom<StageManager>.Instance.PlayConfettiEffect(2.6f);

                // The homerun UI is switched off with false.
                SingletonCustom<LayoutManager>.Instance.SetActiveWhenHomerunUI(false);

                // Homerun and hit counters change only in network mode; see AddHitNum.
                AddHomerunNum();
                AddHitNum();
                break;

            // Hits advance runners by their base count, show matching text, set the effect state
            // and excite the crowd.
            case HitType.ONE_BASEHIT:
                // ランナーを進塁させる制御
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(1);

                // １塁打演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.ONE_BASE_HIT);

                // ベースボールゲーム状態をヒット演出に変更
                mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

                // スタンド興奮
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.EXCITE);

                AddHitNum();
                break;

            case HitType.TWO_BASEHIT:
                // ランナーを進塁させる制御
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(2);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.TWO_BASE_HIT);

                // ベースボールゲーム状態をヒット演出に変更
                mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

                // スタンド興奮
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.EXCITE);

                AddHitNum();
                break;

            case HitType.THREE_BASEHIT:
                // ランナーを進塁させる制御
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(3);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.THREE_BASE_HIT);

                // ベースボールゲーム状態をヒット演出に変更
                mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

                // スタンド興奮
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.EXCITE);

                AddHitNum();
                break;

            // An out adds one out and shows text, without a crowd change.
            case HitType.OUT:
                // アウトの数を追加
                ballCountManager.AddOutCount(1);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.OUT);

                // ベースボールゲーム状態をヒット演出に変更
                mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);
                break;

            // 空振り
            case HitType.NONE:
                // The roulette starts only when one is not already running and no hit effect is
                // showing, so a repeated call cannot start a second roulette.
                if ((mainGameManager.GetGameState() != MainGameManager.GameState.ROULETTE) &&
                    (mainGameManager.GetGameState() != MainGameManager.GameState.HIT_EFFECT_SHOW))
                {
                    if ((GetHitType() != HitType.ONE_BASEHIT) ||
                        (GetHitType() != HitType.TWO_BASEHIT) ||
                        (GetHitType() != HitType.THREE_BASEHIT) ||
                        (GetHitType() != HitType.OUT) ||
                        (GetHitType() != HitType.HOMERUN) ||
                        (GetHitType() != HitType.FOUL))
                    {
                        // In multi mode the roulette is always run as the player; otherwise it is
                        // the player only when player 0 is batting.
                        var isPlayer = true;

                        // マルチプレイでない時の相手側であるかを判定
                        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false)
                        {
                            isPlayer = mainGameManager.GetNowOffencePlayerNo() == 0 ? true : false;
                        }

                        // ヒット判定を入れる
                        SingletonCustom<HitCheckRouletteManager>.Instance.StartRoulette(ROULETTE_TIME, CallBackRoulette, isPlayer);
                        // The ROULETTE state set here is what the guard above checks on later
                        // calls.
                        mainGameManager.SetGameState(MainGameManager.GameState.ROULETTE);

                        // 球を固定しておく
                        ball.GetRigidbody().constraints = RigidbodyConstraints.FreezePosition
                                                     | RigidbodyConstraints.FreezeRotationX
                                                     | RigidbodyConstraints.FreezeRotationY
                                                     | RigidbodyConstraints.FreezeRotationZ;
                    }
                }
                // The ball is frozen in place and rotation while the roulette runs, so physics
                // cannot move it before the result is known.
                break;
        }
    }

    /// <summary>
    /// ヒットチェックルーレットのコールバック
    /// </summary>
    /// <param name="_no"></param>
    public void CallBackRoulette(int _no)
    {
        // The roulette result index is handed to a coroutine that waits 1.5 seconds before
        // applying it.
        StartCoroutine(DelayShowHitEffect(_no, 1.5f));
    }

    /// <summary>
    /// 少し遅れてヒットエフェクトを表示
    /// </summary>
    private IEnumerator DelayShowHitEffect(int _no, float _delay)
    {
        // The wait uses scaled time, so it follows Time.timeScale.
        yield return new WaitForSeconds(_delay);

        // Result 0 is a single, 1 a double, 2 an out and 3 a double play; any other value only
        // sets the effect state below.
        switch (_no)
        {
            // ヒットの種類が内野安打の時
            case 0:
                // ヒットタイプ内野安打に変更
                hitType = HitType.ONE_BASEHIT;

                // ランナーを進塁させる制御
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(1);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.ONE_BASE_HIT);

                // スタンド興奮
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.EXCITE);

                AddHitNum();
                break;

            // ヒットの種類が二塁打の時
            case 1:
                // ヒットタイプを二塁打に変更
                hitType = HitType.TWO_BASEHIT;

                // ランナーを進塁させる制御
                SingletonCustom<RunnerManager>.Instance.AdvanceBase(2);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.TWO_BASE_HIT);

                // スタンド興奮
                SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.EXCITE);

                AddHitNum();
                break;

            // ヒットの種類がアウトの時
            case 2:
                // ヒットタイプをアウトに変更
                hitType = HitType.OUT;

                // アウトの数を追加
                ballCountManager.AddOutCount(1);

                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.OUT);
                break;

            // A double play adds two outs, and with no outs yet it also calls InitRunner on the
            // lowest-numbered occupied base from 1 to 3.
            case 3:
                hitType = HitType.DOUBLE_PLAY;
                if(ballCountManager.GetOutCount() == 0)
                {
                    for(int i = 1; i < 4; i++)
                    {
                        if(SingletonCustom<RunnerManager>.Instance.IsOnBaseRunner(i))
                        {
                            SingletonCustom<RunnerManager>.Instance.InitRunner(i);
                            // The break stops after the first occupied base is found, so at most
                            // one runner is affected.
                            break;
                        }
                    }
                }
                // Two outs are added whatever the count was before; starting with one out this
                // reaches three.
                ballCountManager.AddOutCount(2);
                // 演出
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.DOUBLE_PLAY);
                break;
        }

        // ベースボールゲーム状態をヒット演出に変更
        mainGameManager.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);
    }

    // ヒット数を追加
    private void AddHitNum()
    {
        // Hit totals are kept only in network mode; true goes to player 0's side and false to the
        // other side.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0)
            {
                SingletonCustom<ScoreManager>.Instance.AddHitNum(true);
            }
            else
            {
                SingletonCustom<ScoreManager>.Instance.AddHitNum(false);
            }
        }
    }

    // ホームラン数を追加
    private void AddHomerunNum()
    {
        // Same rule as AddHitNum, for the homerun total.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0)
            {
                SingletonCustom<ScoreManager>.Instance.AddHomerunNum(true);
            }
            else
            {
                SingletonCustom<ScoreManager>.Instance.AddHomerunNum(false);
            }
        }
    }

    /// <summary>
    /// 通常のトレイル色を他にする
    /// </summary>
    public void SetTrailColor()
    {
        // The defending player's selected bat colour is turned into a trail colour index and
        // looked up in BAT_MAIN_COLOR; only the start colour changes.
        normalTrailEffect.startColor = GameDataParams.BAT_MAIN_COLOR[(int)SingletonCustom<BatManager>.Instance.GetBatData().GetBallTrailColor(GameSaveData.GetSelectBatColor(mainGameManager.GetNowDiffencePlayerNo()))];
    }

    /// <summary>
    /// ボールのステートを設定
    /// </summary>
    /// <param name="_state"></param>
    public void SetBallState(BallState _state)
    {
        ballState = _state;
    }

    /// <summary>
    /// ボールのステート取得
    /// </summary>
    /// <returns></returns>
    public BallState GetBallState()
    {
        return ballState;
    }

    /// <summary>
    /// ボール取得
    /// </summary>
    /// <returns></returns>
    public BallScript GetBall()
    {
        return ball;
    }

    /// <summary>
    /// ボールの曲げる補正値取得
    /// </summary>
    /// <returns></returns>
    public float GetCurveSpeedCorrection()
    {
        // The correction stays 1, so the result is GetCurveSpeed times 0.017.
        float correction = 1.0f;

        // The pitch type comes from the UI when a human is pitching (player 0 defending, or any
        // multi game) and from the CPU's pitching data otherwise.
        GameDataParams.PitchType nowPitchType = GameDataParams.PitchType.STRAIGHT;
        // シーン毎にプレイヤー或いは相手が防御側のときの制御
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            if (mainGameManager.GetNowDiffencePlayerNo() == 0)
            {
                nowPitchType = pitcherUI.GetPicthType();
            }
            else
            {
                nowPitchType = SingletonCustom<CpuArtificialIntelligence>.Instance.GetPitchingData().pitchType;
            }
        }
        else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            nowPitchType = pitcherUI.GetPicthType();
        }
        else
        {
            if (mainGameManager.GetNowDiffencePlayerNo() == 0)
            {
                nowPitchType = pitcherUI.GetPicthType();
            }
            else
            {
                nowPitchType = SingletonCustom<CpuArtificialIntelligence>.Instance.GetPitchingData().pitchType;
            }
        }

        // カーブ値に計算式掛け算
        return GetCurveSpeed(mainGameManager.GetNowDiffencePlayerNo(), nowPitchType, initialVelocity) * correction * 0.017f;
    }

    /// <summary>
    /// カーブスピードの値を取得
    /// </summary>
    /// <param name="_playerNo"></param>
    /// <param name="_pitchType"></param>
    /// <param name="_speed"></param>
    /// <returns></returns>
    public float GetCurveSpeed(int _playerNo, GameDataParams.PitchType _pitchType, float _speed)
    {
        // The stored parameter for this player and pitch type sets the strength of the curve.
        var param = SchoolData.GetCommonPitchTypeParam(_playerNo, (int)_pitchType, GameSaveData.MainGameMode.NONE);

        return GetCurveSpeed(_pitchType, param, _speed);
    }
    public float GetCurveSpeed(GameDataParams.PitchType _pitchType, int _param, float _speed)
    {
        float typeCorrection;
        // The result is the pitch-type X position × 0.0005 × 15 × type correction × (speed /
        // 95)^4; at 95 the speed factor is 1, and at 76 it is 0.8^4 = 0.4096.
        if (_pitchType == GameDataParams.PitchType.CURVE ||
                 _pitchType == GameDataParams.PitchType.SINKER)
        {
            // For curve and sinker this works out to param × 0.1 + 0.8, so a parameter of 5 gives
            // 1.3.
            typeCorrection = _param * 0.1f + 1.3f - 0.5f;
        }
        else if (_pitchType == GameDataParams.PitchType.SLIDER ||
              _pitchType == GameDataParams.PitchType.SHOOT)
        {
            // For slider and shoot this works out to param × 0.05 + 0.9, so a parameter of 5 gives
            // 1.15.
            typeCorrection = _param * STRAIGHT_CORRECTION + 1.15f - 0.25f;
        }
        else
        {
            // Any other pitch type, including the straight, gets zero and so no curve force.
            typeCorrection = 0.0f;
        }

        // カーブ値に計算式掛け算
        return pitcherUI.GetPitchTypeObjPosX(_pitchType) * BALL_OFFSET_SPEED * BALL_CURVE_SPEED * typeCorrection * Mathf.Pow(_speed / BALL_SPEED_MAX, 4.0f);
    }

    /// <summary>
    /// トレイルエフェクトのアクティブを変更
    /// </summary>
    /// <param name="_value"></param>
    public void SetThrowTrailEffectActive(bool _value)
    {
        throwTrailEffect.gameObject.SetActive(_value);
    }

    /// <summary>
    /// ノーマルトレイルエフェクトのアクティブを変更
    /// </summary>
    /// <param name="_value"></param>
    public void SetNormalTrailEffectActive(bool _value)
    {
        normalTrailEffect.gameObject.SetActive(_value);
    }

    /// <summary>
    /// ヒットタイプの設定
    /// </summary>
    /// <param name="_type"></param>
    public void SetHitType(HitType _type)
    {
        hitType = _type;
    }

    /// <summary>
    /// ヒットタイプの取得
    /// </summary>
    /// <returns></returns>
    public HitType GetHitType()
    {
        return hitType;
    }

    /// <summary>
    /// ピッチャーの座標を取得
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPitcherPos()
    {
        // The position of the pitcher character is read when this is called.
        return pitcherChara.position;
    }

    /// <summary>
    /// 投球ボールスピードを取得
    /// </summary>
    /// <returns></returns>
    public float GetPitchBallSpeed()
    {
        // Holds the speed measured at release of the last pitch, and 0 before the first one.
        return pitchBallSpeed;
    }

    /// <summary>
    /// 補正されたボールの初期値を取得
    /// </summary>
    /// <returns></returns>
    public float GetCorrectionBallSpeed()
    {
        // Returns the speed of the most recent pitch, not a new calculation.
        return initialVelocity;
    }

    /// <summary>
    /// 補正されたボールの初期値を取得
    /// </summary>
    /// <returns></returns>
    public float GetCorrectionBallSpeed(int _playerNo, float _speedPer, GameDataParams.PitchType _pitchType)
    {
        // Straight keeps the full speed; curve and sinker are scaled to 90% and slider and shoot
        // to 80%.
        var pitchCorrection = 1.0f;
        switch (_pitchType)
        {
            case GameDataParams.PitchType.STRAIGHT:
                Debug.Log("スピード100%");
                break;
            case GameDataParams.PitchType.CURVE:
            case GameDataParams.PitchType.SINKER:
                Debug.Log("スピード90%");
                pitchCorrection = 0.9f;
                break;
            case GameDataParams.PitchType.SLIDER:
            case GameDataParams.PitchType.SHOOT:
                Debug.Log("スピード80%");
                pitchCorrection = 0.8f;
                break;
        }

        // The pull gives a base of 75–95, scaled by the parameter at index 2 (× 0.05 + 0.75) and
        // the type factor; a pull fraction of 0.5 gives 85, a parameter of 5 gives 1.0, and a
        // curve then yields 76.5.
        return (_speedPer * 20.0f + BALL_SPEED_MIN) * 
            (SchoolData.GetCommonPitchTypeParam(_playerNo, 2, GameSaveData.MainGameMode.NONE) * STRAIGHT_CORRECTION + 1.0f - 0.25f) * pitchCorrection;
    }

    /// <summary>
    /// 球種ごとの制限角度を取得
    /// </summary>
    /// <param name="_pitchType"></param>
    /// <returns></returns>
    public float GetRestrictAngle(GameDataParams.PitchType _pitchType)
    {
        // The same lookup used for the drag center angle; the pitch type must index within the
        // five entries.
        return curveRestrictAngle[(int)_pitchType];
    }

    public void SetBallActice(bool _value)
    {
        // Turns the whole ball object on or off, including its Rigidbody and colliders.
        ball.gameObject.SetActive(_value);
    }

    /// <summary>
    /// マックスパラメータエフェクトを止める
    /// </summary>
    public void StopParameterMaxEffect()
    {
        // Stops every max effect whether or not it is playing.
        for (int i = 0; i < parameterMaxEffect.Length; i++)
        {
            parameterMaxEffect[i].Stop();
        }
    }

    /// <summary>
    /// フィールドの摩擦を調整
    /// </summary>
    /// <param name="_value"></param>
    public void SetFieldFriction(float _value)
    {
        // Changes friction for everything using this shared material until the next InitBall sets
        // it back to zero.
        fieldPhysicMaterial.dynamicFriction = _value;
    }

    /// <summary>
    /// デバッグボールリセット
    /// </summary>
    public void DebugBallReset()
    {
    }
}
