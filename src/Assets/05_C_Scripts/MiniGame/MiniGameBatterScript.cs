/*
 * Decides what happens when the swinging bat meets the pitched ball. A collision counts only with
 * a Ball-tagged object while the bat is in SWING and the ball in THROWING; it then moves the ball
 * and the game into HIT_CHECK, swaps the trails and moves the camera. The contact point is
 * projected onto the grip-to-tip line, and a point in the meet zone near the tip also gives the
 * ball an upward impulse, an effect and a sound.
 */
using UnityEngine;

public class MiniGameBatterScript : MonoBehaviour
{
	/// <summary>ミートポイント当たり距離</summary>
	private const float MEET_POINT_START_LENGTH = 0.1f;

	/// <summary>当たった際に上に飛ばす力</summary>
	private const float FLY_BALL_POWER = 0.031f;

	/// <summary>ミートポイントの当たり判定</summary>
	private const float MEET_POINT_AREA = 0.15f;

	/// <summary>
	/// バットのバットの判定発生時のポイント
	/// </summary>
	/// <param name="_col"></param>
	private void OnCollisionEnter(Collision _col)
	{
		// The ball leaves THROWING here, so later contacts fail this check and each throw is hit
		// at most once.
		if (_col.gameObject.tag == MiniGameBallManager.TAG_BALL &&
			SingletonCustom<MiniGameBatManager>.Instance.GetBatState() == MiniGameBatManager.BatState.SWING &&
			SingletonCustom<MiniGameBallManager>.Instance.GetBallState() == MiniGameBallManager.BallState.THROWING)
		{
			SingletonCustom<MiniGameBallManager>.Instance.SetBallState(MiniGameBallManager.BallState.HIT_CHECK);
			SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.HIT_CHECK);
			SingletonCustom<MiniGameBallManager>.Instance.SetThrowTrailEffectActive(false);
			SingletonCustom<MiniGameBallManager>.Instance.SetNormalTrailEffectActive(true);
			SingletonCustom<MiniGameBallManager>.Instance.SetTrailColor();

			Vector3 lineHitPos = Vector3.zero;
			// With several contact points, only the projection of the last one is kept.
			foreach (ContactPoint c in _col.contacts)
			{
				//当たった位置を取得
				lineHitPos = GetBallHitPos(c.point);
			}
			//ミートポイントチェック
			if (IsHitMeetPoint(lineHitPos))
			{
				//上に飛ばす
				SingletonCustom<MiniGameBallManager>.Instance.GetBall().GetRigidbody()
					.AddForce(new Vector3(0.0f, FLY_BALL_POWER, 0.0f), ForceMode.Impulse);

				var parti = Instantiate(Resources.Load<ParticleSystem>("BatJustHitEffect"), transform.parent);
				parti.transform.position = lineHitPos;
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_BOSS_ALERT);
			}

			// The camera move and the heavy hit sound happen on every valid hit, whether or not it
			// is a meet.
			SingletonCustom<MiniGameManager>.Instance.MoveCamera(
				MiniGameManager.CameraType.HIT, 0.0f, 0.7f, iTween.EaseType.easeOutQuad);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_HEAVY);
		}
	}

	/// <summary>
	/// 線上のどこにバットが当たったかを求める
	/// </summary>
	/// <param name="_hitPos"></param>
	private Vector3 GetBallHitPos(Vector3 _hitPos)
	{
		// Computes grip + dir × dot(dir, hit − grip); for example, a grip at the origin, direction
		// (1,0,0) and hit (0.5,0.2,0) give (0.5,0,0).
		Vector3 lineVec = (SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos() -
			SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos()).normalized;

		Vector3 vecVague;
		vecVague = _hitPos - SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos();

		Vector3 returnHitPos;
		float dotValue = Vector3.Dot(lineVec, vecVague);
		returnHitPos.x = SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos().x + (lineVec.x * dotValue);
		returnHitPos.y = SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos().y + (lineVec.y * dotValue);
		returnHitPos.z = SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos().z + (lineVec.z * dotValue);

		return returnHitPos;
	}

	/// <summary>
	/// ミートポイント当たり判定
	/// </summary>
	/// <param name="_lineHitPos">当たった位置</param>
	/// <returns></returns>
	private bool IsHitMeetPoint(Vector3 _lineHitPos)
    {
		// The point lies inside the zone when the vectors to its two ends point in opposite
		// directions (angle near 180°); outside the zone they point the same way (near 0°).
		Vector3 lineVec = (SingletonCustom<MiniGameBatManager>.Instance.GetCharaPos() -
			SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos()).normalized;
		Vector3 sideUp = SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos() + lineVec * MEET_POINT_START_LENGTH;
		Vector3 sideDown = SingletonCustom<MiniGameBatManager>.Instance.GetBatTipPos() + lineVec * 0.25f;

		// Example: a tip at x = 1 with the grip toward -x puts the ends at 0.9 and 0.75; a hit at
		// 0.8 gives +0.1 and -0.05 (180°, a meet), and a hit at 0.5 gives +0.4 and +0.25 (0°, no
		// meet).
		Vector3 AB = sideUp - _lineHitPos;
		Vector3 CB = sideDown - _lineHitPos;

		float Angle = GetAngleOf2Vector(AB, CB);
		return (Angle > 175 && Angle < 185) ? true : false;
	}

	/// <summary>
	/// 2ベクトル間の角度（0～180°）
	/// </summary>
	/// <param name="_vecA">ベクトルA</param>
	/// <param name="_vecB">ベクトルB</param>
	/// <returns>角度（0～180°）</returns>
	private float GetAngleOf2Vector(Vector3 _vecA, Vector3 _vecB)
	{
		// ベクトルの大きさ
		float absA = Mathf.Pow(_vecA.x * _vecA.x + _vecA.y * _vecA.y + _vecA.z * _vecA.z, 0.5f);
		float absB = Mathf.Pow(_vecB.x * _vecB.x + _vecB.y * _vecB.y + _vecB.z * _vecB.z, 0.5f);

		// 角度
		float angle = Mathf.Acos(Vector3.Dot(_vecA, _vecB) / (absA * absB));

		// ラジアンを度に変換
		angle = angle * Mathf.Rad2Deg;

		// A zero-length vector, as when the hit lands exactly on a zone end, divides by zero and
		// yields NaN, which makes the angle test in IsHitMeetPoint false.
		return angle;
	}
}
