/*
 * Decides what happens when the bat's collider touches the ball. Every frame the bat's local X and
 * Z rotation is zeroed. On each ball contact it counts touches, and if the bat is swinging while
 * the ball is still being thrown, it moves ball and game into hit check and swaps the trail
 * effects. It also changes drag and field friction, and projects the contact onto the
 * character-to-bat-tip line to test the sweet spot. A sweet-spot hit gets an extra upward impulse,
 * and either way an effect spawns, the camera moves and a sound plays. InitBallHitCount rearms the
 * second-contact cutoff.
 */
using UnityEngine;


/// <summary>
/// バットの判定を行う処理
/// </summary>
public class BatterScript : MonoBehaviour
{
    /// <summary>
    /// Ball contacts counted since the last InitBallHitCount; the second one ends the window in
    /// which BatManager lets the bat catch the ball.
    /// </summary>
    private int hitCount;
    /// <summary>
    /// Guards that cutoff so ChangeHitBall(false) is sent once per reset, not again on every later
    /// contact.
    /// </summary>
    private bool isCanHitBall=true;
    /// <summary>
    /// Used both as the distance from the bat tip toward the character where the sweet spot begins
    /// and as the 0.1 second delay before the hit trail appears.
    /// </summary>
    private const float MEET_POINT_START_LENGTH = 0.1f;
    /// <summary>
    /// Scales the bat power into the upward impulse, e.g. a power of 2500 gives 2500 × 0.0002 =
    /// 0.5.
    /// </summary>
    private const float FLY_POWER_CORRECTION = 0.0002f;
    private const float MEET_POINT_AREA = 0.15f;

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Zeroing local X and Z every frame leaves rotation about local Y as the only axis the bat
        // keeps, whatever physics does to it.
        transform.SetLocalEulerAnglesX(0f);
        transform.SetLocalEulerAnglesZ(0f);
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    /// <param name="_col">当たったオブジェクト</param>
    void OnCollisionEnter(Collision _col)
    {
        //ボールとの当たり判定
        if(_col.gameObject.tag == BallManager.TAG_BALL)
        {
            // Counted for every ball contact before the swing check, so touches outside a swing
            // also count toward the cutoff.
            hitCount++;
            if (hitCount >= 2&&isCanHitBall)
            {
                //ボールを捉えられる時間を終了させる
                SingletonCustom<BatManager>.Instance.ChangeHitBall(false);
                isCanHitBall = false;
            }

            // Both states must match; because the ball then becomes HIT_CHECK, later contacts fail
            // this test, so the hit is handled once per pitch unless the ball is set back to
            // THROWING.
            if (SingletonCustom<BatManager>.Instance.GetBatState() == BatManager.BatState.SWING &&
                SingletonCustom<BallManager>.Instance.GetBallState() == BallManager.BallState.THROWING)
            {
                //ボールの状態をヒットチェック状態に移行させる
                SingletonCustom<BallManager>.Instance.SetBallState(BallManager.BallState.HIT_CHECK);
                //ゲームの状態をヒットチェクにする
                SingletonCustom<MainGameManager>.Instance.SetGameState(MainGameManager.GameState.HIT_CHECK);

                //ボールトレイルを消す
                SingletonCustom<BallManager>.Instance.SetThrowTrailEffectActive(false);
                //少ししてボールトレイルを出すようにする
                Invoke(nameof(DelayShowBallTrailEffect), MEET_POINT_START_LENGTH);
                //出すボールトレイルの色を変える
                SingletonCustom<BallManager>.Instance.SetTrailColor();

                //球の動き方を変える最初の力を入れる
                SingletonCustom<BallManager>.Instance.GetBall().GetRigidbody().drag = 0.5f;
                //バットに当たったのでパワーMAXエフェクトを消す
                SingletonCustom<BallManager>.Instance.StopParameterMaxEffect();
                //今回からボールの跳ね方を変える
                SingletonCustom<BallManager>.Instance.SetFieldFriction(0.5f);

                //ボールをバットの線上にめり込んでその位置に戻す
                Vector3 ballHitPos = new Vector3();
                // Each contact overwrites ballHitPos, so the last contact point wins; with no
                // contacts it stays at the origin.
                foreach (ContactPoint cp in _col.contacts)
                {
                    ballHitPos = GetBallHitPos(cp.point);
                }
                
                //真芯に当たったらかっ飛ばす
                if(IsHitMeetPoint(ballHitPos))
                {
                    // The impulse is purely vertical and adds to the collision response; power
                    // comes from the bat colour of the current batter, whose slot is batting order
                    // minus one because the order is 1-based.
                    SingletonCustom<BallManager>.Instance.GetBall().GetRigidbody().AddForce(new Vector3(0f, SingletonCustom<BatManager>.Instance.GetBatData().GetPower(SchoolData.GetCommonCharacterBatColor
                    (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo(), SingletonCustom<MainGameManager>.Instance.GetBattingOrder() - 1)) * FLY_POWER_CORRECTION, 0f), ForceMode.Impulse);
                    // The effect is parented to the bat's parent and moved to the projected point
                    // on the bat line, not the raw contact point.
                    ParticleSystem tempFlyHitEffect = Instantiate(Resources.Load<ParticleSystem>("BatJustHitEffect"), transform.parent);
                    tempFlyHitEffect.transform.position = ballHitPos;
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_BOSS_ALERT, false, 0, 1, 1, 0);
                }
                else
                {
                    //ボールをヒットさせた際のエフェクトを出す
                    ParticleSystem tempHitEffect = Instantiate(Resources.Load<ParticleSystem>("BallHitEffect"), transform.parent);
                    tempHitEffect.transform.position = ballHitPos;
                }

                //カメラの移動
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
                {
                    // Player 0 on offense gets the batter-side hit camera, otherwise the pitcher
                    // side; the final else branch repeats this choice for modes that are neither
                    // single nor multi.
                    if (SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
                    {
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.BATTER_BALL_HIT, 0f,0.7f, iTween.EaseType.easeOutQuad);
                    }
                    else
                    {
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.PITCHER_BALL_HIT, 0f, 0.7f, iTween.EaseType.easeOutQuad);

                    }
                }
                else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    if (SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
                    {
                        // In multi mode the camera is picked by which player is on offense rather
                        // than by batter or pitcher view.
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.MULTI_PLAYER0_BALL_HIT, 0f, 0.7f, iTween.EaseType.easeOutQuad);
                    }
                    else
                    {
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.MULTI_PLAYER1_BALL_HIT, 0f, 0.7f, iTween.EaseType.easeOutQuad);

                    }
                }
                else
                {
                    if (SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
                    {
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.BATTER_BALL_HIT, 0f, 0.7f, iTween.EaseType.easeOutQuad);
                    }
                    else
                    {
                        SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.PITCHER_BALL_HIT, 0f, 0.7f, iTween.EaseType.easeOutQuad);

                    }
                }

                //ボールが当たった音を鳴らす
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_HEAVY, false, 0, 1, 1, 0);
            }
        }
    }

    #region // ボールの位置取得計算
    /// <summary>
    /// バットに当たった位置のボールの座標取得
    /// </summary>
    /// <param name="_hitPos">衝突した座標</param>
    /// <returns></returns>
    private Vector3 GetBallHitPos(Vector3 _hitPos)
    {
        //直線の方向ベクトルを求める
        Vector3 toBatVec = (SingletonCustom<BatManager>.Instance.GetBatTipPos() - SingletonCustom<BatManager>.Instance.GetCharaPos()).normalized;
        //直線の始点から点への方向ベクトルを求める
        Vector3 toBallVec = _hitPos - SingletonCustom<BatManager>.Instance.GetCharaPos();

        // Orthogonal projection: start + direction × dot(direction, point − start). Example:
        // character at the origin, tip at (1,0,0), contact at (0.6,0.2,0) gives distance 0.6 and
        // returns (0.6,0,0).
        Vector3 batOnPos;
        //直線上に射影された点までの距離を求める
        float distance = Vector3.Dot(toBatVec, toBallVec);

        //始点からその距離分進んだ場所に射影された点が存在する
        batOnPos.x = SingletonCustom<BatManager>.Instance.GetCharaPos().x + toBatVec.x * distance;
        batOnPos.y = SingletonCustom<BatManager>.Instance.GetCharaPos().y + toBatVec.y * distance;
        batOnPos.z = SingletonCustom<BatManager>.Instance.GetCharaPos().z + toBatVec.z * distance;

        // The result lies on the infinite line, so it can fall beyond the tip or behind the
        // character.
        return batOnPos;
    }

    /// <summary>
    /// バットのど真ん中に当たったかどうか
    /// </summary>
    /// <param name="_lineHitPos">バットの線上に射影されたボールの座標</param>
    /// <returns></returns>
    private bool IsHitMeetPoint(Vector3 _lineHitPos)
    {
        //キャラからバットの持っている点へのベクトル
        Vector3 toBatVec = (SingletonCustom<BatManager>.Instance.GetCharaPos() - SingletonCustom<BatManager>.Instance.GetBatTipPos()).normalized;
        //スポットの始点をバットの持っている点から少し進んだ場所に置く（ボールを打つ場所は先端から少し手前になる事があるから）
        Vector3 pointStartPos = SingletonCustom<BatManager>.Instance.GetBatTipPos() + toBatVec * MEET_POINT_START_LENGTH;
        //バットの先端から先の長さ（ボールを打つ場所はここを超えることができないから）
        Vector3 pointEndPos = SingletonCustom<BatManager>.Instance.GetBatTipPos() + toBatVec * 0.25f;

        // For a point on the line between the two segment ends these vectors point opposite ways
        // (about 180°); outside the segment they point the same way (about 0°).
        Vector3 point1 = pointStartPos - _lineHitPos;
        Vector3 point2 = pointEndPos - _lineHitPos;

        // Example: character at the origin, tip at (1,0,0) puts the ends at x 0.9 and 0.75; a
        // point at 0.8 gives (0.1,0,0) and (−0.05,0,0), 180°, a sweet-spot hit, while a point at
        // 0.5 gives 0° and misses.
        float angle = GetAngleOf2Vector(point1, point2);
        //バットに沿ったまっすぐ線上に射影された点が、打つ場所の区切り範囲から誤差の範囲で離れていなかったら
        if (angle > 175f && angle < 185f) return true;


        // Reached for angles up to 175 degrees; since Acos yields 0 to 180, only the 175 bound
        // actually decides the result.
        return false;
    }

    /// <summary>
    /// 2ベクトルのなす角を求める
    /// </summary>
    /// <param name="_vecA">ベクトルA</param>
    /// <param name="_vecB">ベクトルB</param>
    /// <returns></returns>
    private float GetAngleOf2Vector(Vector3 _vecA, Vector3 _vecB)
    {
        //それぞれの大きさを求めてから内積を求める
        float aBaibun = Mathf.Pow((_vecA.x * _vecA.x) + (_vecA.y * _vecA.y) + (_vecA.z * _vecA.z), 0.5f);
        // Magnitudes are square roots taken via Pow(…, 0.5); the dot product divided by their
        // product is the cosine, which Acos turns into radians.
        float bBaibun = Mathf.Pow((_vecB.x * _vecB.x) + (_vecB.y * _vecB.y) + (_vecB.z * _vecB.z), 0.5f);

        //コサインを導き出す
        float cos = Mathf.Acos(Vector3.Dot(_vecA, _vecB) / (aBaibun * bBaibun));
        // The returned value is the angle in degrees, not a cosine.
        cos *= Mathf.Rad2Deg;

        return cos;
    }
    #endregion

    /// <summary>
    /// ボールを捉えられないようにする
    /// </summary>
    void DelayChangeNoHitBall()
    {
        // Switches ball catching off in BatManager, the same call the second contact makes.
        SingletonCustom<BatManager>.Instance.ChangeHitBall(false);
    }

    /// <summary>
    /// ボールのトレイルエフェクトを遅れて出す
    /// </summary>
    private void DelayShowBallTrailEffect()
    {
        // Runs 0.1 seconds after a hit through Invoke, turning the normal trail on after the throw
        // trail was switched off.
        SingletonCustom<BallManager>.Instance.SetNormalTrailEffectActive(true);
    }

    /// <summary>
    /// ボールにバットが当たった回数をリセット
    /// </summary>
    public void InitBallHitCount()
    {
        // Resetting both fields rearms the second-contact cutoff; until this runs,
        // ChangeHitBall(false) is sent at most once.
        hitCount=0;
        isCanHitBall = true;
    }
}
