/*
 * Drives the ball during a pitch and after a hit by reacting to the tags of triggers and colliders
 * it touches. Each handler first reads the BallManager state: THROWING decides strike or ball, and
 * HIT_CHECK decides home run, base hit, out, foul or roulette. Results go to BallManager and to
 * the count, game, text, audio and fielder singletons. Pocket triggers only store a hit type and
 * pin the ball. The result is processed later, when the ball touches PocketFloor. Two flags,
 * isStrike and isHitFielder, carry facts between events until Init clears them.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// Both serialized references must be set in the inspector, since every trigger and collision
    /// handler calls into ballManager and most of them change ballRigidbody.
    /// </summary>
    [Header("リジッドボディ")]
    [SerializeField]
    Rigidbody ballRigidbody;
    //-------クラス参照--------
    [Header("BallManager")]
    [SerializeField]
    BallManager ballManager;
    //------ストライクかどうか------
    private bool isStrike;
    //------フィルダーに弾かれているかどうか-------
    private bool isHitFielder;
    //------球の初期座標--------
    Vector3 initPos;
    /// <summary>
    /// The position at load becomes the reset point. Init moves the ball back here and GetInitPos
    /// returns it, so neither is meaningful before Start has run.
    /// </summary>
    private void Start()
    {
        //------球の初期座標を保存(必要になった時使う)-----
        initPos = transform.position;
    }

    /// <summary>
    /// 球の初期化
    /// </summary>
    public void Init()
    {
        //-----球がストライクかどうか-------
        isStrike = false;

        //------球がヒットしているかどうか--------
        isHitFielder = false;

        //------座標を初期位置へ-------
        transform.position = initPos;

        //------停止状態にする-----
        ballRigidbody.velocity = Vector3.zero;

        //-------角速度を0にする--------
        ballRigidbody.angularVelocity = Vector3.zero;

        //------動きを固定する------
        ballRigidbody.constraints = RigidbodyConstraints.FreezeAll;

        //-------動きを通常通りに設定-----
        ballRigidbody.drag = 0;
    }

    /// <summary>
    /// 球がポケットに入った時の動作
    /// </summary>
    private void StopinPocket()
    {
        //-----高さを動かないようにする--------
        ballRigidbody.constraints = RigidbodyConstraints.FreezePositionY;

        //------高さをポケットの位置に固定する-----
        ballRigidbody.transform.SetLocalPositionY(-0.089f);
    }

    /// <summary>
    /// 球の動きの停止
    /// </summary>
    private void StopBall()
    {
        //------停止状態にする-----
        ballRigidbody.velocity = Vector3.zero;

        //-------角速度を0にする--------
        ballRigidbody.angularVelocity = Vector3.zero;

        //--------動きを固定する------------
        ballRigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    /// <summary>
    /// 球がヒットする当たり判定に入ったので、リザルトへ
    /// </summary>
    private void OnTriggerEnter(Collider _col)
    {
        //-------ストライクの当たり判定-------
        if (_col.gameObject.tag == "Strike")
        {
            // This is set in every ball state, before the state check, so passing the strike zone
            // during the pitch is remembered. It is read when the pitched ball reaches NoHit, and
            // only Init clears it.
            isStrike = true;
        }

        //-------球がヒットしているか--------
        if (ballManager.GetBallState() == BallManager.BallState.HIT_CHECK)
        {
            //--------割り当てられているタグを取得し、その結果によって攻撃結果を変更--------
            switch (_col.gameObject.tag)
            {
                //-----ホームラン-----
                case "HomeRun":

                    //-------球がホームランしていることを保存--------
                    ballManager.SetHitType(BallManager.HitType.HOMERUN);

                    //-----ポケットに入る動きにする-------
                    StopinPocket();
                    // Pocket cases only store the hit type and pin the ball; ProcessHitBall runs
                    // later in OnCollisionEnter when the ball touches PocketFloor while still in
                    // HIT_CHECK. The ball state is left alone here so that check can still pass.
                    break;
                //------１塁打------
                case "1BaseHit":

                    //-------１塁打であることを保存--------
                    ballManager.SetHitType(BallManager.HitType.ONE_BASEHIT);

                    //-----ポケットに入る動きにする-------
                    StopinPocket();
                    break;
                //------２塁打
                case "2BaseHit":

                    //-------２塁打であることを保存--------
                    ballManager.SetHitType(BallManager.HitType.TWO_BASEHIT);

                    //-----ポケットに入る動きにする-------
                    StopinPocket();
                    break;
                //------３塁打------
                case "3BaseHit":

                    //-------３塁打であることを保存--------
                    ballManager.SetHitType(BallManager.HitType.THREE_BASEHIT);

                    //-----ポケットに入る動きにする-------
                    StopinPocket();
                    break;
                //-------アウト当たり判定-------
                case "Out":

                    //-------アウトであることを保存-------
                    ballManager.SetHitType(BallManager.HitType.OUT);

                    //-----ポケットに入る動きにする-------
                    StopinPocket();
                    // The Out pocket is handled exactly like the hit pockets: its result is
                    // delivered on PocketFloor contact, not here.
                    break;
                //-------フィルダーが直接取った時-------
                case "FielderOut":

                    //-------アウトであることを保存-------
                    ballManager.SetHitType(BallManager.HitType.OUT);

                    //--------------球の動きを止める-------------
                    StopBall();

                    //--------フィルダーに球を当たらせる---------
                    ballRigidbody.transform.position = _col.transform.position;

                    //-------SEを出す------
                    AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_METAL, false, 0f, 1.3f, 1f, 0f);

                    //-------キャラがジャンプする--------
                    FielderManager.Instance.JumpChara(_col.transform.parent.name);

                    //-------球状態を終了に------
                    ballManager.SetBallState(BallManager.BallState.HIT_END);

                    //--------球がヒットした時の処理を行う--------
                    ballManager.ProcessHitBall(ballManager.GetHitType());
                    // A direct catch is settled at once. HIT_END is set before ProcessHitBall, so
                    // later triggers and collisions no longer enter the HIT_CHECK branches and the
                    // result cannot be processed twice.
                    break;
                //--------ファール当たり判定------
                case "Foul":

                //--------ノーヒット当たり判定------
                case "NoHit":
                    //-------球状態を終了に------
                    ballManager.SetBallState(BallManager.BallState.HIT_END);

                    //-------他のフィルダーに球が当たっていなかったら--------
                    if (!isHitFielder)
                    {
                        //-------リザルト画面表示状態に------
                        MainGameManager.Instance.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

                        //-------ファールを設定-------
                        ballManager.SetHitType(BallManager.HitType.FOUL);

                        //--------ファール表示------
                        MainTextUI.Instance.ShowTextEffect(MainTextUI.TextType.FOUL);

                        //-------ストライクのカウント追加-------
                        BallCountManager.Instance.AddStrikeCount(true);
                    }
                    //------他のフィルダーにあたっていたら--------
                    else if (MainGameManager.Instance.GetGameState() != MainGameManager.GameState.ROULETTE &&
                        MainGameManager.Instance.GetGameState() != MainGameManager.GameState.HIT_EFFECT_SHOW)
                    {
                        // In multi mode this stays true. In other modes it is true only when
                        // offence player 0 is batting, and it is passed to StartRoulette as its
                        // third argument.
                        bool isPlayerPlusX = true;
                        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                        {
                            //-------プレイヤーのターンだったら-------
                            isPlayerPlusX = (MainGameManager.Instance.GetNowOffencePlayerNo() == 0);
                        }

                        // The roulette reports back through ballManager.CallBackRoulette. The
                        // state is switched to ROULETTE right after this call, so a second Foul or
                        // NoHit trigger fails the guard above and starts no second roulette.
                        HitCheckRouletteManager.Instance.StartRoulette(2.5f, ballManager.CallBackRoulette, isPlayerPlusX);

                        //-------ルーレット中にする------
                        MainGameManager.Instance.SetGameState(MainGameManager.GameState.ROULETTE);

                        //-------動きを固定する-------
                        ballRigidbody.constraints = RigidbodyConstraints.FreezeAll;
                    }
                    // Foul has no body of its own and shares the NoHit code. Both set HIT_END
                    // first. Without fielder contact the result is a foul that adds a strike; with
                    // contact a roulette starts, unless the game is already in ROULETTE or
                    // HIT_EFFECT_SHOW, in which case nothing more happens.
                    break;
            }
        }
        //-------投げている球の状態--------
        else if (ballManager.GetBallState() == BallManager.BallState.THROWING)
        {
            //------ノーヒット-------
            if (_col.gameObject.tag == "NoHit")
            {
                //------ストライクだったなら-------
                if (isStrike)
                {
                    //--------ストライク追加------
                    BallCountManager.Instance.AddStrikeCount(false);
                }
                //------バッドスイングならストライク-------
                else if (BatManager.Instance.GetBatState() == BatManager.BatState.SWING || BatManager.Instance.GetBatState() == BatManager.BatState.SWING_END)
                {
                    //--------ストライク追加------
                    BallCountManager.Instance.AddStrikeCount(false);
                }
                else
                {
                    //-------ボールのカウント追加--------
                    BallCountManager.Instance.AddBallCount();
                }

                //-------球状態を終了に------
                ballManager.SetBallState(BallManager.BallState.HIT_END);

                //-------結果エフェクト終了状態に-------
                MainGameManager.Instance.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);
            }
        }
    }

    /// <summary>
    /// The switch runs first, then the bounce sound, then the hit effect. Because PocketFloor sets
    /// HIT_END inside the switch, the effect check below sees HIT_END for that contact and spawns
    /// no effect.
    /// </summary>
    private void OnCollisionEnter(Collision _col)
    {
        //-------当たった相手のタグ取得--------
        switch (_col.gameObject.tag)
        {
            //--------フィルダーの当たり判定------
            case "Fielder":

            //---------フィルダーアウト当たり判定-------
            case "FielderOut":
                //--------現在ヒットしたらtrueに-------
                isHitFielder = true;
                // Fielder and FielderOut share this case. The flag decides later whether a Foul or
                // NoHit trigger becomes a foul or a roulette.
                break;
            //--------キャッチャー当たり判定------
            case "Catcher":
                //----球の動きを固定する----
                ballRigidbody.constraints = RigidbodyConstraints.FreezeAll;

                //--------SEを出す-------
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_METAL, false, 0f, 1.3f, 1f, 0f);

                //--------球エフェクトを出す-------
                ParticleSystem catcherEffect = Instantiate(Resources.Load<ParticleSystem>("CatcherEffect"), transform.parent);
                // The effect is loaded from Resources by name and created under the ball's parent,
                // then moved to the ball's position. It is not destroyed here.
                catcherEffect.transform.position = ballRigidbody.transform.position;

                //--------パラメータ最大時のエフェクトを止める-------
                ballManager.StopParameterMaxEffect();
                // Only the physics is frozen; the ball state is not changed by a catcher contact.
                break;
            //-------ポケットの地面かどうか------
            case "PocketFloor":
                //-------現在ヒットしているか-----
                if (ballManager.GetBallState() == BallManager.BallState.HIT_CHECK)
                {
                    //-------球状態を終了にする------
                    ballManager.SetBallState(BallManager.BallState.HIT_END);

                    //--------球がヒットした時の処理を行う--------
                    ballManager.ProcessHitBall(ballManager.GetHitType());

                    //-----ポケットのSE--------
                    AudioManager.Instance.SePlay(AudioManager.SE_INDEX.POCKET_IN);
                }
                // The state check lets ProcessHitBall run once. It uses the type stored earlier by
                // a pocket trigger, and HIT_END blocks repeat contacts with the pocket floor.
                break;
            //--------当たった相手が球の衝突時のリセット用の壁-------
            case "Wall":

                //--------リジッドボディの速度を下向きにする--------
                ballRigidbody.velocity = new Vector3(0, -10, 0);
                // The whole velocity is replaced, so any horizontal motion is dropped and the ball
                // falls straight down at 10 units per second.
                break;
        }

        // Every contact except Catcher plays the bounce sound, including Wall and PocketFloor.
        // Catcher plays its own metal sound in the switch above.
        if (_col.gameObject.tag != "Catcher")
        {
            //-------SEを出す------
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_BOUND);
        }

        //--------球がヒットした時のエフェクトを出す処理--------
        if (ballManager.GetBallState() == BallManager.BallState.HIT_CHECK)
        {
            //------机・壁・バット・キャッチャー以外に当たった時------
            if (_col.gameObject.tag != "Desk" &&
                _col.gameObject.tag != "Wall" &&
                _col.gameObject.tag != "Bat" &&
                _col.gameObject.tag != "Catcher")
            {
                //--------球エフェクトを出す-------
                ParticleSystem ballHitEffect = Instantiate(Resources.Load<ParticleSystem>("BallHitEffect"), transform.parent);
                // Effects appear only during HIT_CHECK and never for Desk, Wall, Bat or Catcher. A
                // fielder contact after a hit therefore spawns one.
                ballHitEffect.transform.position = ballRigidbody.transform.position;
            }
        }
    }

    /// <summary>
    /// Runs on every physics step while the ball is inside a trigger. In BallDown, each step pushes
    /// down by 5 times deltaTime and keeps 99% of the speed; after 100 steps about 37% of the entry
    /// speed remains.
    /// </summary>
    private void OnTriggerStay(Collider _col)
    {
        //--------ぶつかった相手のタグで処理を分ける------
        switch (_col.gameObject.tag)
        {
            //-----取得したタグ名が落下判定のタグかどうか------
            case "BallDown":
                //------- 落下判定の当たり判定----
                ballRigidbody.AddForce(new Vector3(0, -5f, 0) * Time.deltaTime, ForceMode.Force);

                //-------球を減速させる-------
                ballRigidbody.velocity *= 0.99f;
                break;
        }
    }

    /// <summary>
    /// Desk contact slows the ball by 1% per step only after a hit. In any other state the method
    /// returns, so a pitched ball rolling on the desk keeps its speed.
    /// </summary>
    private void OnCollisionStay(Collision _col)
    {
        //--------ぶつかった相手のタグで処理を分ける------
        switch (_col.gameObject.tag)
        {
            case "Desk":

                //------球がヒットしていないなら-------
                if (ballManager.GetBallState() != BallManager.BallState.HIT_CHECK)
                {
                    //------何もしない--------
                    return;
                }
                //-------球を減速させる-------
                ballRigidbody.velocity *= 0.99f;
                break;
        }
    }

    public Rigidbody GetRigidbody() { return ballRigidbody; }

    public Vector3 GetInitPos() { return initPos; }
}
