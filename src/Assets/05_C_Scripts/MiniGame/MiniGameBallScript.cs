/*
 * Handles the ball's own physics events. Init holds the ball still at the manager's start anchor.
 * While a hit is being checked, entering a pocket trigger reports that pocket's HitType to
 * MiniGameBallManager and pins the ball's height, and staying in a pocket pulls the ball down and
 * slows it. During a pitch, touching a NoHit trigger ends the throw and returns the game to
 * BALL_PITCH one second later. Collisions add small wall pushes, sounds and particle effects, and
 * a ball that reaches the catcher after its throw has ended is frozen there.
 */
using UnityEngine;

public class MiniGameBallScript : MonoBehaviour
{
	/// <summary>
	/// リジッドボディ
	/// </summary>
	[SerializeField, Header("リジッドボディ")]
	private Rigidbody ballRigidbody = null;

	/// <summary>ベースの的に当たったか</summary>
	private bool isStrike = false;

	/// <summary>野手に当たったか</summary>
	private bool isHitFielder = false;

	/// <summary>
	/// ボールのスクリプト初期化処理
	/// </summary>
	public void Init()
	{
		//当たったかフラグ
		isStrike = false;
		isHitFielder = false;

		//意図的な座標に初期化
		transform.position = SingletonCustom<MiniGameBallManager>.Instance.GetBallInitPos();

		//速度を初期化
		ballRigidbody.velocity = Vector3.zero;

		//角速度を初期化
		ballRigidbody.angularVelocity = Vector3.zero;

		//回転を初期化
		ballRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX |
 			RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		ballRigidbody.drag = 0.0f;
	}

    private void StopinPocket()
    {
		// Replaces all constraints with a Y freeze only, so the ball can still move and spin in X
		// and Z but stays at a fixed local height inside the pocket.
		ballRigidbody.constraints = RigidbodyConstraints.FreezePositionY;
		ballRigidbody.transform.SetLocalPositionY(-0.05999804f);
	}

    private void StopBall()
    {
		//速度を初期化
		ballRigidbody.velocity = Vector3.zero;

		//角速度を初期化
		ballRigidbody.angularVelocity = Vector3.zero;

		//回転を初期化
		ballRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX |
 			RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
	}

    private void OnTriggerEnter(Collider _col)
    {
		// Pocket tags are TAG_POCKET plus 0 to 5, mapped in order to POINT_20 through POINT_500;
		// they count only in HIT_CHECK, so the pitched ball cannot score before it has been hit.
		if (SingletonCustom<MiniGameBallManager>.Instance.GetBallState() == MiniGameBallManager.BallState.HIT_CHECK)
		{
			switch (_col.gameObject.tag)
			{
				case MiniGameBallManager.TAG_POCKET + "0":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_20);
                    StopinPocket();
					break;

				case MiniGameBallManager.TAG_POCKET + "1":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_30);
					StopinPocket();
					break;

				case MiniGameBallManager.TAG_POCKET + "2":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_50);
					StopinPocket();
					break;

				case MiniGameBallManager.TAG_POCKET + "3":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_100);
					StopinPocket();
					break;

				case MiniGameBallManager.TAG_POCKET + "4":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_300);
					StopinPocket();
					break;

				case MiniGameBallManager.TAG_POCKET + "5":
					SingletonCustom<MiniGameBallManager>.Instance.SetHitType(MiniGameBallManager.HitType.POINT_500);
					StopinPocket();
					break;
			}
		}
		else if (SingletonCustom<MiniGameBallManager>.Instance.GetBallState() == MiniGameBallManager.BallState.THROWING &&
			_col.gameObject.tag == MiniGameBallManager.TAG_NO_HIT)
		{
			// Setting HIT_END here bypasses CheckStopBall and ProcessHitBall, so a throw that only
			// meets NoHit scores nothing; DelayBallInit runs one second later through Invoke.
			SingletonCustom<MiniGameBallManager>.Instance.SetBallState(MiniGameBallManager.BallState.HIT_END);
			Invoke(nameof(DelayBallInit), 1.0f);
		}
	}

	private void DelayBallInit()
	{
		SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.BALL_PITCH);
	}

	private void OnCollisionEnter(Collision _col)
    {
		switch (_col.gameObject.tag)
		{
			case MiniGameBallManager.TAG_CATCHER:
				// In any other state the catcher causes no freeze, sound or effect, because both
				// checks below also exclude it.
				if (SingletonCustom<MiniGameBallManager>.Instance.GetBallState() == MiniGameBallManager.BallState.HIT_END)
				{
					ballRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX |
						RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_METAL, false, 0, 1.3f);
					var parti = Instantiate(Resources.Load<ParticleSystem>("CatcherEffect"), transform.parent);
					parti.transform.position = ballRigidbody.transform.position;
				}
				break;

			case MiniGameBallManager.TAG_WALL + "_0":
				ballRigidbody.AddForce(0.005f, 0.0f, 0.0f, ForceMode.Impulse);
				break;
			case MiniGameBallManager.TAG_WALL + "_1":
				ballRigidbody.AddForce(-0.005f, 0.0f, 0.0f, ForceMode.Impulse);
				break;
			case MiniGameBallManager.TAG_WALL + "_2":
				ballRigidbody.AddForce(0.0f, 0.0f, -0.005f, ForceMode.Impulse);
				break;
			case MiniGameBallManager.TAG_WALL + "_3":
				ballRigidbody.AddForce(0.0f, 0.0f, 0.005f, ForceMode.Impulse);
				break;
		}
		// The bounce sound plays for every tag except Catcher and Desk, and only outside THROWING,
		// so the pitch itself is silent.
		if (_col.gameObject.tag != MiniGameBallManager.TAG_CATCHER
			&& _col.gameObject.tag != MiniGameBallManager.TAG_DESK
			&& SingletonCustom<MiniGameBallManager>.Instance.GetBallState() != MiniGameBallManager.BallState.THROWING)
        {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MINIGAME_BALL_BOUND);
		}

		// The effect is skipped for Desk, Bat, Catcher and the unsuffixed wall tag; the suffixed
		// wall tags handled above do not match that comparison, so they do get the effect.
		if (_col.gameObject.tag != MiniGameBallManager.TAG_DESK && _col.gameObject.tag != MiniGameBallManager.TAG_WALL
			&& _col.gameObject.tag != "Bat" && _col.gameObject.tag != MiniGameBallManager.TAG_CATCHER)
        {
			var parti = Instantiate(Resources.Load<ParticleSystem>("BallHitEffect"), transform.parent);
			parti.transform.position = ballRigidbody.transform.position;
		}
	}

	private void OnTriggerStay(Collider _col)
    {
		// Inside any of the six pockets, in any ball state, each call adds a small downward force
		// and cuts velocity by 1%, helping the ball fall below the stop speed that settles the
		// hit.
		for (int i = 0; i < 6; i++)
		{
			if (_col.gameObject.tag == MiniGameBallManager.TAG_POCKET + i.ToString())
			{
				ballRigidbody.AddForce(new Vector3(0f, -0.1f, 0f), ForceMode.Force);
				ballRigidbody.velocity *= 0.99f;
			}
		}
    }


	/// <summary>
	/// ゲームオブジェクト取得
	/// </summary>
	/// <returns></returns>
	public Rigidbody GetRigidbody() { return ballRigidbody; }
}
