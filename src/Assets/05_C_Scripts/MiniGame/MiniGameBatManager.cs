/*
 * Controls the player's bat. A tap or click starts a swing by giving the bat's Rigidbody an
 * impulse torque around Y, and the bat then needs ResetBat before it can swing again. CreateBat
 * instantiates the chosen bat model under the Rigidbody and places batTipObj at its tip, which
 * MiniGameBatterScript uses with GetCharaPos to locate hits along the bat. ResetBat chooses
 * STANDBY or SWING_END from the ball's state, MiniGameBallManager.InitBall returns SWING_END to
 * STANDBY, and after each InitBat or ResetBat a swingInterval cool-down blocks new swings.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameBatManager : SingletonCustom<MiniGameBatManager>
{
	[SerializeField, Header("リジッドボディ")]
	private Rigidbody batRigidbody = null;

	[SerializeField, Header("インターバル時間")]
	private float swingInterval = 0.0f;

	[SerializeField, Header("バットの先端オブジェクト")]
	private Transform batTipObj = null;

	[SerializeField, Header("バット停止用オブジェクト")]
	private Transform stopBatObj = null;

	public enum BatState
	{
		STANDBY,//待機
		SWING,//スイング
		SWING_END,//スイング終了
	}

	public enum BatterBoxType
    {
		RIGHT,
		LEFT
	}

	/// <summary>バットオブジェクト</summary>
	private GameObject batObj = null;

	/// <summary>スイングしているかどうか</summary>
	private bool isSwing = false;

	/// <summary>スイングできるまでの間隔</summary>
	private bool isCanNotSwingInterval = false;

	/// <summary>インターバル時間計測</summary>
	private float intervalTime = 0.0f;

	/// <summary>バットのデータ</summary>
	private BatData batData = null;

	/// <summary>バットの状態</summary>
	private BatState batState = BatState.STANDBY;

	/// <summary>ボックス種別</summary>
	private BatterBoxType batterBoxType = BatterBoxType.RIGHT;

	/// <summary>バットの初期ビジュアル角度</summary>
	private const float DEFAULT_BAT_ROT = 90.0f;

	/// <summary>最大角速度</summary>
	private const float MAX_ANGULAR_VELOCITY = 40.0f;

	/// <summary>バットとキャラの距離オフセット</summary>
	private const float BAT_POS_OFFSET = 0.4f;

	/// <summary>バット吸着オブジェクト</summary>
	private const float STOP_OBJ_LOCAL_POS_X = -0.3210059f;

	/// <summary>
	/// 始めの処理
	/// </summary>
	private void Start()
	{
		// A zero center of mass makes the bat turn about the Rigidbody's origin, which CreateBat
		// offsets the model from, and the 40 rad/s cap limits how fast the swing can spin.
		batRigidbody.centerOfMass = Vector3.zero;
		batRigidbody.maxAngularVelocity = MAX_ANGULAR_VELOCITY;
		batState = BatState.STANDBY;
		// CreateBat has to run before ResetBat, because ResetBat switches off the new bat's
		// collider.
		CreateBat(0);
		ResetBat();
	}
	private void OnEnable()
	{
		Start();
	}

	/// <summary>
	/// 更新時の処理
	/// </summary>
	void Update()
	{
		SwingBat();
		// Example: with a swingInterval of 0.5, the cool-down lasts about 30 frames at 60 fps.
		if (isCanNotSwingInterval)
		{
			intervalTime += Time.deltaTime;
			if(intervalTime >= swingInterval)
			{
				isCanNotSwingInterval = false;
				intervalTime = 0.0f;
			}
		}
	}

	/// <summary>
	/// バットのスイング
	/// </summary>
	private void SwingBat()
	{
		//UIにタッチしていたらスイングしない
		if (SingletonCustom<TouchManager>.Instance.GetHitObj(0).collider != null)
		{
			return;
		}

		//左クリック or タップしたら
		if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(0) && batState == BatState.STANDBY &&
			!isSwing && !isCanNotSwingInterval)
		{
			// Only ResetBat clears isSwing, so each swing needs a reset before the next one.
			isSwing = true;
			// InitBat snaps the bat back to 90° and starts the cool-down, so every swing begins
			// from the same pose.
			InitBat();

			// Example: a bat speed of 100 gives a torque impulse of 20, negated to -20 for the
			// right-hand box, so the two boxes swing in opposite directions.
			float rotPower = batData.GetSpeed(0) * 0.2f;
			if (batterBoxType == BatterBoxType.RIGHT)
            {
				rotPower *= -1;
				batterBoxType = BatterBoxType.RIGHT;
			}
			else if (batterBoxType == BatterBoxType.LEFT)
            {
				batterBoxType = BatterBoxType.LEFT;
			}


			//バットを回転させる
			batRigidbody.AddTorque(0.0f, rotPower, 0.0f, ForceMode.Impulse);
			batState = BatState.SWING;
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_LIGHT);
			// The collider is enabled only from a swing on, so the bat cannot touch the ball
			// between swings; ResetBat and CreateBat disable it.
			ChangeActiveBatCollider(true);
		}
	}

	/// <summary>
	/// バットの初期化
	/// </summary>
	private void InitBat()
	{
		//角度初期化
		batRigidbody.transform.SetLocalEulerAnglesY(DEFAULT_BAT_ROT);

		//角速度初期化
		batRigidbody.angularVelocity = Vector3.zero;

		isCanNotSwingInterval = true;
	}

	/// <summary>
	/// バットのリセット
	/// </summary>
	public void ResetBat()
	{
		isSwing = false;
		batRigidbody.transform.SetLocalEulerAnglesY(DEFAULT_BAT_ROT);
		batRigidbody.angularVelocity = Vector3.zero;
		isCanNotSwingInterval = true;
		// STANDBY only if the ball is waiting for a pitch; otherwise SWING_END, which InitBall
		// later turns back into STANDBY.
		if (MiniGameBallManager.Instance.GetBallState() == MiniGameBallManager.BallState.STANDBY)
		{
			batState = BatState.STANDBY;
		}
		else
		{
			batState = BatState.SWING_END;
		}
		ChangeActiveBatCollider(false);
    }

	/// <summary>
	/// バットの生成
	/// </summary>
	public void CreateBat(int _batNo)
	{
		if (batObj != null)
		{
			Destroy(batObj);
		}
		batObj = BatListManager.Instance.InstantiateObj<GameObject>(_batNo, Vector3.zero, Quaternion.identity);
		batObj.transform.parent = batRigidbody.transform;
		batData = batObj.GetComponent<BatData>();
		batObj.transform.SetLocalPosition(batData.GetBatLength() * BAT_POS_OFFSET, 0.0f, 0.0f);

		//根元
		batObj.transform.SetLocalEulerAngles(180.0f, 0.0f, DEFAULT_BAT_ROT);

		// Example: a bat of length 1.0 puts the tip 0.5 + 0.4 = 0.9 along batTipObj's local X from
		// the Rigidbody position.
		var offsetBatLength = (batData.GetBatLength() / 2.0f) + (batData.GetBatLength() * BAT_POS_OFFSET);
		batTipObj.position = batRigidbody.position;
		batTipObj.SetLocalPositionX(batTipObj.localPosition.x + offsetBatLength);
		ChangeActiveBatCollider(false);
	}

	/// <summary>
	/// バットのコライダーのアクティブを変更
	/// </summary>
	/// <param name="_value"></param>
	public void ChangeActiveBatCollider(bool _value)
	{
		// Looks up the collider on each call, so batObj must already exist from CreateBat.
		CapsuleCollider col = batObj.GetComponent<CapsuleCollider>();
		col.enabled = _value;
	}

	/// <summary>
	/// バットの状態設定
	/// </summary>
	/// <param name="_state"></param>
	public void SetBatState(BatState _state)
	{
		batState = _state;
	}

	/// <summary>
	/// バットの状態取得
	/// </summary>
	/// <returns></returns>
	public BatState GetBatState()
	{
		return batState;
	}

	/// <summary>
	/// キャラバットオブジェクトポジション取得
	/// </summary>
	/// <returns>キャラのポジション</returns>
	public Vector3 GetCharaPos() { return batRigidbody.transform.position; }

	/// <summary>
	/// バットのデータ取得
	/// </summary>
	/// <returns></returns>
	public BatData GetBatData() { return batData; }

	/// <summary>
	/// バットの先端位置
	/// </summary>
	/// <returns></returns>
	public Vector3 GetBatTipPos() { return batTipObj.position; }


	/// <summary>
	/// バットボックスのタイプを取得
	/// </summary>
	/// <returns></returns>
	public BatterBoxType GetBatterBoxType() { return batterBoxType; }


	private void OnDrawGizmos()
	{
		// Draws the segment from 0.1 to 0.25 inward from the tip, raised by 0.1 in Y, matching the
		// meet zone MiniGameBatterScript tests.
		Vector3 sideVec = (GetCharaPos() - GetBatTipPos()).normalized;

		Vector3 sideUp = SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos() + sideVec * 0.1f;
		Vector3 sideDown = SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos() + sideVec * 0.25f;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(sideUp + new Vector3(0.0f, 0.1f, 0.0f), sideDown + new Vector3(0.0f, 0.1f, 0.0f));
	}
}
