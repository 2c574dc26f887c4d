/*
 * Runs one CPU pitch at a time and settles its outcome: each frame Update checks whether a hit
 * ball has come to rest, starts a delayed pitch when the ball is on standby, and pushes a thrown
 * ball sideways. The ball moves through BallState in the order STANDBY, THROWING, HIT_CHECK,
 * HIT_END. The pitch coroutine sets THROWING, the batter's collision handler sets HIT_CHECK, and
 * the stop check or a NoHit trigger sets HIT_END. MiniGameBallScript reports the pocket the ball
 * lands in through SetHitType, and once the ball stops ProcessHitBall turns that hit type into
 * points or, for NONE, into a roulette whose callback awards points after a delay. InitBall puts
 * the ball, trails, bat and catcher back to their start state and returns the ball to STANDBY,
 * which lets the next pitch begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Reached as a singleton through SingletonCustom&lt;MiniGameBallManager&gt;.Instance by the ball,
/// bat and batter scripts.
/// </summary>
public class MiniGameBallManager : SingletonCustom<MiniGameBallManager>
{
	/// <summary>
	/// The pitch coroutine, the curve step and the stop check all drive this ball's Rigidbody
	/// directly, and its Init reads ballInitAnchor back through this manager.
	/// </summary>
	[SerializeField, Header("ボールオブジェクト")]
	private MiniGameBallScript ball = null;

	/// <summary>
	/// Shown from the pitch until the bat hits; MiniGameBatterScript then turns it off and turns
	/// normalTrailEffect on.
	/// </summary>
	[SerializeField, Header("投球トレイルエフェクト")]
	private TrailRenderer throwTrailEffect = null;

	[SerializeField, Header("通常トレイルエフェクト")]
	private TrailRenderer normalTrailEffect = null;

	[SerializeField, Header("ボール初期位置")]
	private Transform ballInitAnchor = null;

	/// <summary>
	/// Each of Update's three steps acts in only one of these states, so a state set from outside
	/// through SetBallState decides which step runs.
	/// </summary>
	public enum BallState
	{
		STANDBY,//待機中
		THROWING,//投球中
		HIT_CHECK,//ヒットチェック中
		HIT_END,//ヒット終了
	}

	/// <summary>
	/// POINT_20 to POINT_500 have the int values 0 to 5, matching the suffixes of the pocket tags
	/// that MiniGameBallScript tests in the same order; InitBall sets NONE, and it stays NONE if no
	/// pocket is entered.
	/// </summary>
	public enum HitType : int
	{
		POINT_20,
		POINT_30,
		POINT_50,
		POINT_100,
		POINT_300,
		POINT_500,
		NONE,//ヒット判定なし
		RETRY,
		MAX
	}

	/// <summary>ボールの状態</summary>
	private BallState ballState = 0;

	/// <summary>付与カーブ速度</summary>
	private float cpuCurveSpeed = 0;

	/// <summary>タッチ状態の時</summary>
	private bool isTouchScreen = false;

	/// <summary>初速</summary>
	private float initialVelocity = 0;

	/// <summary>ボール速度</summary>
	private float pitchBallSpeed = 0;

	/// <summary>カーブ速度の保存</summary>
	private float saveCurveSpeed = 0;

	/// <summary>ボールの名前タグ</summary>
	public static readonly string TAG_BALL = "Ball";

	/// <summary>ヒットしない奴のタグ</summary>
	public const string TAG_NO_HIT = "NoHit";

	/// <summary>キャッチャーのタグ</summary>
	public const string TAG_CATCHER = "Catcher";

	/// <summary>机のタグ</summary>
	public const string TAG_DESK = "Desk";

	/// <summary>壁のタグ</summary>
	public const string TAG_WALL = "MiniGameWall";

	/// <summary>ミニゲームポケットのタグ</summary>
	public const string TAG_POCKET = "MiniGamePocket_";

	/// <summary>何点入ったか</summary>
	private int getPointNum = 0;

	/// <summary>引っ張り長さの最大</summary>
	private const float PULL_MAX_LENGTH = 250.0f;

	/// <summary>引っ張り長さの最低</summary>
	private const float PULL_MIN_LENGTH = 50.0f;

	/// <summary>ボール速度の最大</summary>
	private const float BALL_SPEED_MAX = 110.0f;

	/// <summary>ボール速度の最低</summary>
	private const float BALL_SPEED_MIN = 90.0f;

	/// <summary>ボールにかかるズレ速度</summary>
	private const float BALL_OFFSET_SPEED = 0.0005f;

	/// <summary>ボールストップ速度</summary>
	private const float STOP_BALL_SPEED = 0.02f;

	/// <summary>ボールにかかるカーブ速度</summary>
	private const float BALL_CURVE_SPEED = 15.0f;

	/// <summary>引っ張り角度の最大</summary>
	public const float PULL_MAX_ANGLE = 25.0f;

	/// <summary>ストレート投球の時の補正</summary>
	private const float STRAIGHT_CORRECTION = 0.1f;

	/// <summary>ルーレットを止めない時間</summary>
	public const float ROULETTE_TIME = 2.5f;

	/// <summary>当たり判定クリア時間</summary>
	private float moveCount = 0.0f;

	// <summary>CPUの投球進行フラグ</summary>
	private bool isPitchingCpuBall = false;

	/// <summary>ヒット種別格納</summary>
	private HitType hitType = HitType.NONE;

	/// <summary>
	/// 始めの処理
	/// </summary>
	void Start()
	{
		InitBall();
	}
	private void OnEnable()
	{
		// Calling Start here makes every re-enable reset the ball; on first activation Unity calls
		// OnEnable before Start, so InitBall runs twice then.
		Start();
	}
	/// <summary>
	/// 更新時の処理
	/// </summary>
	void Update()
	{
		CheckStopBall();
		ThrowBallCheck();
		CurveBall();
		// After 10 seconds in HIT_CHECK the velocity is cut by 1% each frame, so a ball that keeps
		// rolling still drops below STOP_BALL_SPEED and lets CheckStopBall end the hit; only
		// InitBall resets moveCount.
		if (ballState == BallState.HIT_CHECK)
		{
			moveCount += Time.deltaTime;
			if(moveCount >= 10.0f)
			{
				// Example: from a speed of 1.0, about 390 frames of 0.99× reach 0.02.
				ball.GetRigidbody().velocity *= 0.99f;
			}
		}
	}

	/// <summary>
	/// ボールの初期化
	/// </summary>
	public void InitBall()
	{
		// Init moves the ball to ballInitAnchor and freezes its Rigidbody, which stays frozen
		// until the pitch coroutine clears the constraints.
		ball.Init();
		ballState = BallState.STANDBY;
		hitType = HitType.NONE;
		throwTrailEffect.gameObject.SetActive(false);
		normalTrailEffect.gameObject.SetActive(false);
		// A bat left at SWING_END by ResetBat is made ready again; a bat still in SWING is left as
		// it is.
		if (SingletonCustom<MiniGameBatManager>.Instance.GetBatState() == MiniGameBatManager.BatState.SWING_END)
		{
			SingletonCustom<MiniGameBatManager>.Instance.SetBatState(MiniGameBatManager.BatState.STANDBY);
		}
		SingletonCustom<MainTextUI>.Instance.HideTextEffect();
		// Clearing saveCurveSpeed makes CurveBall compute the curve again for the next throw.
		saveCurveSpeed = 0;
		SingletonCustom<MiniGameCatcherManager>.Instance.InitCatcher();
		moveCount = 0.0f;
	}

	/// <summary>
	/// 投球チェック
	/// </summary>
	private void ThrowBallCheck()
	{
		if (ballState != BallState.STANDBY)
		{
			return;
		}
		// The check repeats every frame, so pitching begins on the first frame after the game
		// stops being reported as stopped.
		if (SingletonCustom<MiniGameManager>.Instance.IsStopGame())
		{
			return;
		}
		// isPitchingCpuBall stays true through the coroutine's one-second wait, so the calls made
		// each frame during that wait start no second coroutine; by the time it is cleared the
		// state is THROWING and the first check returns.
		if (isPitchingCpuBall)
		{
			return;
		}
		else
		{
			StartCoroutine(_PitchingCpuBall());
		}
	}

	/// <summary>
	/// CPU投球タスク
	/// </summary>
	/// <returns></returns>
	IEnumerator _PitchingCpuBall()
    {
		isPitchingCpuBall = true;
		yield return new WaitForSeconds(1.0f);
		// Init froze every axis; clearing the constraints lets the velocity set below move the
		// ball.
		ball.GetRigidbody().constraints = RigidbodyConstraints.None;
		Vector3 vec = Vector3.back;
		// Rotates the backward direction around Y by a random integer from -5 to 4, since the int
		// overload of Random.Range excludes its max.
		vec = CalcManager.PosRotation2D(vec, Vector3.zero, UnityEngine.Random.Range(-5, 5), CalcManager.AXIS.Y);

		// Worked example: a random value of -0.5 gives 90 + 20 × -0.5 = 80 for initialVelocity.
		initialVelocity = BALL_SPEED_MIN + (20.0f * UnityEngine.Random.Range(-0.4f, -0.6f));
		// Continuing the example, the unit vector is scaled by 80² = 6400 and then by 0.0005 to a
		// speed of 3.2, and then by enemyParam × 0.1 + 0.5, so a parameter of 5 leaves it at 3.2.
		vec *= Mathf.Pow(initialVelocity, 2.0f);
		vec *= BALL_OFFSET_SPEED;
		int straightIndex = (int)GameDataParams.PitchType.STRAIGHT;
		vec *= (SchoolData.GetEnemyPitchTypeParam(straightIndex) * STRAIGHT_CORRECTION) + (1.0f - 0.5f);
		// The sideways curve for this throw, which CurveBall turns into a per-frame force through
		// GetCurveSpeedCorrection.
		cpuCurveSpeed = UnityEngine.Random.Range(-300.0f, 300.0f);
		ball.GetRigidbody().velocity = vec;
		ballState = BallState.THROWING;
		throwTrailEffect.gameObject.SetActive(true);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL);
		// Read after the velocity is set, so GetPitchBallSpeed reports the launch speed (3.2 in
		// the example above).
		pitchBallSpeed = ball.GetRigidbody().velocity.magnitude;
		isPitchingCpuBall = false;
	}

	/// <summary>
	/// 一旦ボールを停止させる
	/// </summary>
	private void StopTempBall()
	{
		ball.GetRigidbody().velocity = Vector3.zero;
		ball.GetRigidbody().angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// ボールのカーブ処理
	/// </summary>
	private void CurveBall()
	{
		if (ballState != BallState.THROWING)
		{
			return;
		}
		// saveCurveSpeed caches the force for the throw; InitBall resets it to 0, and a computed
		// value of 0 is worked out again on each frame.
		if (saveCurveSpeed == 0)
		{
			saveCurveSpeed = GetCurveSpeedCorrection(cpuCurveSpeed);
		}
		// The force acts along X only, each frame while THROWING, in the default Force mode.
		ball.GetRigidbody().AddForce(saveCurveSpeed, 0, 0);
	}

	/// <summary>
	/// ボール停止チェック
	/// </summary>
	private void CheckStopBall()
	{
		if (ballState != BallState.HIT_CHECK)
		{
			return;
		}
		// The hit is settled only once speed has dropped to 0.02 or below; the late damping in
		// Update and the pocket damping in MiniGameBallScript bring it there.
		if (ball.GetRigidbody().velocity.magnitude > STOP_BALL_SPEED)
		{
			return;
		}
		// The state moves to HIT_END before ProcessHitBall runs, so this check cannot fire again
		// on later frames.
		ballState = BallState.HIT_END;
		StopTempBall();
		ProcessHitBall(hitType);
	}

	/// <summary>
	/// ボール衝突後の処理
	/// </summary>
	/// <param name="_type"></param>
	public void ProcessHitBall(HitType _type)
	{
		// Point cases add the score to save data, store it for GetPointNum and move the game to
		// CAMERA_DIRECTION; RETRY and MAX have no case and do nothing.
		switch (_type)
		{
			case HitType.POINT_20:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(20, true);
				getPointNum = 20;
				Debug.Log("20Point");
				break;
			case HitType.POINT_30:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(30, true);
				getPointNum = 30;
				Debug.Log("30Point");
				break;
			case HitType.POINT_50:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(50, true);
				getPointNum = 50;
				Debug.Log("50Point");
				break;
			case HitType.POINT_100:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(100, true);
				getPointNum = 100;
				Debug.Log("100Point");
				break;
			case HitType.POINT_300:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(300, true);
				getPointNum = 300;
				Debug.Log("300Point");
				break;
			case HitType.POINT_500:
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.CAMERA_DIRECTION);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(500, true);
				getPointNum = 500;
				Debug.Log("500Point");
				break;
			case HitType.NONE:
				// The roulette starts only if the game is not already in ROULETTE or RESULT, so a
				// repeated NONE call does not restart it; its result comes back through
				// CallBackRoulette.
				if (SingletonCustom<MiniGameManager>.Instance.GetGameState() != MiniGameManager.GameState.ROULETTE && 
					SingletonCustom<MiniGameManager>.Instance.GetGameState() != MiniGameManager.GameState.RESULT)
				{
					SingletonCustom<MiniGameRouletteManager>.Instance.StartRoulette(ROULETTE_TIME, CallBackRoulette, true);
					SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.ROULETTE);
				}
				break;
		}
	}

	/// <summary>
	/// Receives the roulette's number and handles it after 1.5 seconds.
	/// </summary>
	public void CallBackRoulette(int _no)
	{
		StartCoroutine(DelayShowHitEffect(_no, 1.5f));
	}

	IEnumerator DelayShowHitEffect(int _no, float _delay)
	{
		yield return new WaitForSeconds(_delay);

		// 0 means another pitch (RETRY, with the game back to BALL_PITCH); 1, 2 and 3 give 20, 50
		// and 100 points and move the game to RESULT; any other number changes nothing.
		switch (_no)
		{
			case 0:
				hitType = HitType.RETRY;
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.BALL_PITCH);
				Debug.Log("もう一回");
				break;
			case 1:
				hitType = HitType.POINT_20;
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.RESULT);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(20, true);
				getPointNum = 20;
				Debug.Log("20Point");
				break;
			case 2:
				hitType = HitType.POINT_50;
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.RESULT);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(50, true);
				getPointNum = 50;
				Debug.Log("50Point");
				break;
			case 3:
				hitType = HitType.POINT_100;
				SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.RESULT);
				SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
				GameSaveData.AddHavePoint(100, true);
				getPointNum = 100;
				Debug.Log("100Point");
				break;
		}
	}

	/// <summary>
	/// トレイルの色設定
	/// </summary>
	public void SetTrailColor()
	{
		// Only the first entry of BAT_MAIN_COLOR is used, whichever bat was created.
		normalTrailEffect.startColor = GameDataParams.BAT_MAIN_COLOR[0];
	}

	/// <summary>
	/// ボールの状態設定
	/// </summary>
	/// <param name="_state">状態</param>
	public void SetBallState(BallState _state)
	{
		// The batter and ball scripts use this to move the state machine; no transition is checked
		// here.
		ballState = _state;
	}

	/// <summary>
	/// ボールの状態取得
	/// </summary>
	/// <returns></returns>
	public BallState GetBallState() { return ballState; }

	/// <summary>
	/// ボールスクリプト取得
	/// </summary>
	/// <returns></returns>
	public MiniGameBallScript GetBall() { return ball; }

	/// <summary>
	/// ボールのカーブスピード取得(補正含める)
	/// </summary>
	/// <param name="_value">カーブの値</param>
	/// <returns></returns>
	public float GetCurveSpeedCorrection(float _value)
	{
		float pitchCorrectionParam;
		float pitchParam;
		var straightType = GameDataParams.PitchType.STRAIGHT;
		pitchParam = SchoolData.GetEnemyPitchTypeParam((int)straightType);
		if (straightType != GameDataParams.PitchType.STRAIGHT)
		{
			pitchCorrectionParam = (pitchParam * STRAIGHT_CORRECTION) + (1.0f - 0.5f);
		}
		else
		{
			pitchCorrectionParam = 0.0f;
		}
		// The raw curve is scaled by (initialVelocity / 110)^4.5, by the frame time and by
		// pitchCorrectionParam; for an initialVelocity of 80 the speed factor is about 0.24, so
		// slower pitches curve much less.
		return GetCurveSpeed(_value) * Mathf.Pow(initialVelocity / BALL_SPEED_MAX, 4.5f) * Time.deltaTime * pitchCorrectionParam;
	}

	/// <summary>
	/// ボールのカーブスピードを取得
	/// </summary>
	/// <param name="_value">カーブの値</param>
	/// <returns></returns>
	public float GetCurveSpeed(float _value)
	{
		// Example: a curve value of 300 gives 300 × 0.0005 × 15 = 2.25.
		return _value * BALL_OFFSET_SPEED * BALL_CURVE_SPEED;
	}

	/// <summary>
	/// トレイルの演出のアクティブ設定
	/// </summary>
	/// <param name="_value"></param>
	public void SetThrowTrailEffectActive(bool _value)
	{
		throwTrailEffect.gameObject.SetActive(_value);
	}

	public void SetNormalTrailEffectActive(bool _value)
	{
		normalTrailEffect.gameObject.SetActive(_value);
	}

	/// <summary>
	/// ヒットタイプ設定
	/// </summary>
	/// <param name="_type"></param>
	public void SetHitType(HitType _type)
	{
		// The ball's pocket triggers write this during HIT_CHECK, and CheckStopBall reads it once
		// the ball stops; a later pocket overwrites an earlier one.
		hitType = _type;
	}

	/// <summary>
	/// ヒットタイプ取得
	/// </summary>
	/// <returns></returns>
	public HitType GetHitType() { return hitType; }

	/// <summary>
	/// ピッチャー位置取得
	/// </summary>
	/// <returns></returns>
	public Vector3 GetPitcherPos() { return transform.position; }

	/// <summary>
	/// ピッチャースピード取得
	/// </summary>
	/// <returns></returns>
	public float GetPitchBallSpeed() { return pitchBallSpeed; }

	/// <summary>
	/// 何点入ったか取得
	/// </summary>
	/// <returns></returns>
	public int GetPointNum() { return getPointNum; }

	/// <summary>
	/// ボール初期位置取得
	/// </summary>
	/// <returns></returns>
	public Vector3 GetBallInitPos() { return ballInitAnchor.transform.position; }

	/// <summary>
	/// デバッグ用ボールリセット
	/// </summary>
	public void DebugBallReset() { }
}
