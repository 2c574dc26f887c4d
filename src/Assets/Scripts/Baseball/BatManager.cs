/*
 * Owns the bat rigidbody. It builds the bat model for the current batter, sets the batting side,
 * and swings by applying one impulse torque about Y. Each frame, Update picks the swing source by
 * mode: touch through SwingBat or the CPU through SwingBatCpu. It then counts the swing interval.
 * A swing needs STANDBY state, isSwing false and the interval over. It sets SWING and moves the
 * bat to the hit layer. ResetBat, which DestroyBat and so CreateBat call, clears isSwing, restarts
 * the interval and turns ball contact off.
 */
using UnityEngine;

public class BatManager : SingletonCustom<BatManager>
{
    /// <summary>
    /// BallScript treats both SWING and SWING_END as a swing when a pitched ball reaches NoHit.
    /// </summary>
    public enum BatState
    {
        STANDBY,
        SWING,
        SWING_END
    }

    /// <summary>
    /// Set only in CreateBat. It decides the sign of the swing torque and the side of the stop
    /// object.
    /// </summary>
    public enum BatterBoxType
    {
        RIGHT,
        LEFT,
    }

    [Header("リジッドボディ")]
    [SerializeField]
    Rigidbody batRigidbody;
    /// <summary>
    /// The number of seconds Update counts after InitBat or ResetBat before swinging is allowed
    /// again. With 0, the flag clears on the next frame.
    /// </summary>
    [Header("インターバル時間")]
    [SerializeField]
    float swingInterval;
    [Header("バットの先端オブジェクト")]
    [SerializeField]
    Transform batTipObj;
    /// <summary>
    /// Its local X is -0.3210059 for a right-handed batter and the mirrored value for a left-handed
    /// one.
    /// </summary>
    [Header("バット停止用オブジェクト")]
    [SerializeField]
    Transform stopBatObj;
    [Header("バッターオブジェクト")]
    [SerializeField]
    BatterScript batterObj;

    [Header("MainGameManager")]
    [SerializeField]
    MainGameManager mainGameManager;

    /// <summary>
    /// Stays null until CreateBat runs. SwingBat and ChangeHitBall do nothing while it is null.
    /// </summary>
    GameObject batObj;

    //--------回転したかどうか-------
    private bool isSwing;
    //--------振れないインターバルかどうかの判定-------
    private bool isCanNotSwingInterval;
    //--------インターバル時間-------
    private float intervalTime;
    /// <summary>
    /// GetNowBatSpeed and GetCorrectionSwingSpeed read this, so both need CreateBat to have run
    /// first.
    /// </summary>
    private BatData batData;

    private BatState batState;

    private BatterBoxType batterBoxType;

    /// <summary>
    /// The local Y angle restored before each swing and on reset. It is also the bat model's Z
    /// angle.
    /// </summary>
    const float DEFAULT_BAT_ROT = 90.0f;

    /// <summary>
    /// Caps the spin at 40 radians per second.
    /// </summary>
    const float MAX_ANGULAR_VELOCITY = 40.0f;

    /// <summary>
    /// The fraction of the bat's length that the model is shifted along local X. The same fraction
    /// is added to the tip distance.
    /// </summary>
    const float BAT_POS_OFFSET = 0.4f;

    const float STOP_OBJ_LOCAL_POS_X = -0.3210059f;

    /// <summary>
    /// Scales the corrected speed into the torque impulse.
    /// </summary>
    const float BAT_SWING_CORRECTION = 0.2f;

    // Use this for initialization
    void Start()
    {
        //バットの中心設定
        batRigidbody.centerOfMass = Vector3.zero;

        //--------バット角度最大値-------
        batRigidbody.maxAngularVelocity = MAX_ANGULAR_VELOCITY;

        //-------状態を待機状態に-------
        batState = BatState.STANDBY;

        //-------初期化処理------
        ResetBat();
    }

    // Update is called once per frame
    void Update()
    {
        //-------シングルプレイの時--------
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            //--------守備の時--------
            if (mainGameManager.GetPlayerTurn((int)MainGameManager.TurnType.OFFENSE) == MainGameManager.TurnType.OFFENSE)
            {
                //-------タッチしたら回転させる------
                SwingBat();
            }
            else
            {
                //---------CPUが回転させる-------
                SwingBatCpu();
            }
        }
        //-------マルチプレイの時--------
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //-------タッチしたら回転させる------
            SwingBat();
        }
        else
        {
            //--------守備の時--------
            if (mainGameManager.GetPlayerTurn((int)MainGameManager.TurnType.OFFENSE) == MainGameManager.TurnType.OFFENSE)
            {
                //-------タッチしたら回転させる------
                SwingBat();
            }
            else
            {
                //---------CPUが回転させる-------
                SwingBatCpu();
            }
        }

        //--------インターバル判定の時だけ--------
        if (isCanNotSwingInterval == true)
        {
            //------時間を経過させる-------
            intervalTime += Time.deltaTime;

            //-----スイングインターバル-------
            if (intervalTime >= swingInterval)
            {
                //--------棒を回転出来る状態にする--------
                isCanNotSwingInterval = false;

                //---------時間初期化------
                intervalTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// バットを回転させる
    /// </summary>
    private void SwingBat()
    {
        //--------バットを持っていない時------
        if (batObj == null)
        {
            //------処理終了------
            return;
        }

        //-------シングルプレイで画面がタッチされ、フィールド上に何もない時------
        //-------シングルプレイでCPUが打つ時------
        //-------マルチプレイで攻撃側がタッチし、フィールド上に何もない時---
        if ((SingletonCustom<TouchManager>.Instance.CheckTouchDown(0) &&
             GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false &&
             mainGameManager.GetPlayerTurn((int)MainGameManager.TurnType.OFFENSE) == MainGameManager.TurnType.OFFENSE &&
             SingletonCustom<TouchManager>.Instance.GetHitObj(0).collider == null) ||
             (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false &&
                 mainGameManager.GetPlayerTurn((int)MainGameManager.TurnType.DEFENSE) == MainGameManager.TurnType.OFFENSE) ||
             (SingletonCustom<TouchHelper>.Instance.CheckTouchDown(TouchHelper.TouchType.BOTTOM) &&
             GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) &&
             mainGameManager.GetNowOffencePlayerNo() == 0 &&
             SingletonCustom<TouchManager>.Instance.GetHitObj(0).collider == null) ||
             (SingletonCustom<TouchHelper>.Instance.CheckTouchDown(TouchHelper.TouchType.TOP) &&
             GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) &&
             mainGameManager.GetNowOffencePlayerNo() == 1 &&
             SingletonCustom<TouchManager>.Instance.GetHitObj(0).collider == null))
        {
            //-------スイングしてない、回転もしていない、インターバルもしてない時に回転する
            if (GetBatState() == BatState.STANDBY && isSwing == false && isCanNotSwingInterval == false)
            {
                //--------回転している状態にする-------
                isSwing = true;

                //--------回転前初期化-------
                InitBat();

                //------バット回転速度取得------
                float batPower = GetCorrectionSwingSpeed();

                // A right-handed batter gets negative Y torque and a left-handed one positive, so
                // the swings mirror each other. For example, a corrected value of 23 becomes -23
                // for RIGHT.
                if (batterBoxType == BatterBoxType.RIGHT)
                {
                    //------右打ちなら逆向きに回転-------
                    batPower *= -1;
                    batterBoxType = BatterBoxType.RIGHT;
                }
                else if (batterBoxType == BatterBoxType.LEFT)
                {
                    batterBoxType = BatterBoxType.LEFT;
                }
                //------バットを回転-------
                batRigidbody.AddTorque(0, batPower, 0, ForceMode.Impulse);

                //--------スイング状態にする--------
                batState = BatState.SWING;

                //--------音声を鳴らす------
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_LIGHT);

                //-------ボールを打つ事が出来るようにする(バットにあたったら)-------
                ChangeHitBall(true);
            }
        }
    }

    /// <summary>
    /// Returns the value's distance above _min, scaled by the ratio of the two range widths. _min2
    /// enters only through that width. For (200, 100, 300, 100, 130) the result is 100 × 30 / 200 =
    /// 15. It is 0 at _min and negative below it.
    /// </summary>
    private float CalcNumByRate(float _value, float _min, float _max, float _min2, float _max2)
    {
        return (_value - _min) * ((_max2 - _min2) / (_max - _min));
    }

    /// <summary>
    /// バット回転する前の初期化
    /// </summary>
    private void InitBat()
    {
        //------バット初期化-------
        batRigidbody.transform.SetLocalEulerAnglesY(DEFAULT_BAT_ROT);

        //---------速度初期化--------
        batRigidbody.angularVelocity = Vector3.zero;

        //---------スイングインターバルスタート--------
        isCanNotSwingInterval = true;
    }

    /// <summary>
    /// バットの初期化
    /// </summary>
    public void ResetBat()
    {
        //---------回転していない状態にする-------
        isSwing = false;

        //-------バット初期化-------
        batRigidbody.transform.SetLocalEulerAnglesY(DEFAULT_BAT_ROT);
        //---------速度初期化--------
        batRigidbody.angularVelocity = Vector3.zero;

        //---------スイングインターバルスタート--------
        isCanNotSwingInterval = true;

        //----------球が投げられていない状態の時は待機状態--------
        if (SingletonCustom<BallManager>.Instance.GetBallState() == BallManager.BallState.STANDBY)
        {
            // The bat returns to STANDBY only when the ball is also in STANDBY.
            batState = BatState.STANDBY;
        }
        else
        {
            // A reset during a pitch leaves SWING_END, which BallScript counts as a swing.
            // SwingBat then refuses until SetBatState, or a later ResetBat with the ball in
            // STANDBY, restores STANDBY.
            batState = BatState.SWING_END;
        }

        //--------球が当たらないようにする------
        ChangeHitBall(false);

        //--------ヒットカウント数をリセットする------
        batterObj.InitBallHitCount();
    }

    /// <summary>
    /// 打者を生成する
    /// </summary>
    /// <param name="_batNo"></param>
    public void CreateBat(int _batNo)
    {
        //------作られていたら削除------
        DestroyBat();

        //--------バットをインスタンス化--------
        batObj = SingletonCustom<BatListManager>.Instance.InstantiateObj<GameObject>(_batNo, Vector3.zero, Quaternion.identity);

        //-----親子関係を決める------
        //----親をrigitbody.transfromに指定-----
        batObj.transform.parent = batRigidbody.transform;

        //-------バットのスクリプトを取得--------
        batData = batObj.GetComponent<BatData>();

        //-------バットカラー番号取得--------
        int no = SchoolData.GetCommonCharacterBatColor(mainGameManager.GetNowOffencePlayerNo(), mainGameManager.GetBattingOrder() - 1, GameSaveData.MainGameMode.NONE);

        //--------バットの色を変える-------
        batData.ChangeColor(no);

        //-------バットの位置調整--------
        batObj.transform.SetLocalPosition(batData.GetBatLength() * BAT_POS_OFFSET, 0, 0);
        //-------バットの向き調整-------
        batObj.transform.SetLocalEulerAngles(180, 0, DEFAULT_BAT_ROT);

        //-------バットの長さにオフセットをかける------
        float batLength = batData.GetBatLength() / 2 + batData.GetBatLength() * BAT_POS_OFFSET;

        //-------バットの先端の座標を位置修正-------
        batTipObj.position = batRigidbody.position;

        // The tip sits half the bat length plus the offset from the rigidbody. For a length of 1,
        // that is 0.5 + 0.4 = 0.9 along local X.
        batTipObj.transform.SetLocalPositionX(batTipObj.localPosition.x + batLength);


        //----右打ちの場合指定-------------
        if (batData.GetBattingType(no) == GameDataParams.BattingType.RIGHT_HANDED)
        {
            //-------マスコットの位置調整------
            transform.position = SingletonCustom<StageManager>.Instance.GetStageData().GetBatterAnchor(StageData.BatterAnchorType.RIGHT).position;

            //--------バット停止オブジェクトの座標を戻す-------
            stopBatObj.transform.SetLocalPositionX(STOP_OBJ_LOCAL_POS_X);

            //---------投打の種類を状態に格納--------
            batterBoxType = BatterBoxType.RIGHT;
        }
        //----左打ちの場合-------------
        else if (batData.GetBattingType(no) == GameDataParams.BattingType.LEFT_HANDED)
        {
            //-------マスコットの位置調整------
            transform.position = SingletonCustom<StageManager>.Instance.GetStageData().GetBatterAnchor(StageData.BatterAnchorType.LEFT).position;

            //--------バット停止オブジェクトの座標を変更-------
            stopBatObj.transform.SetLocalPositionX(-STOP_OBJ_LOCAL_POS_X);

            //---------投打の種類を状態に格納--------
            batterBoxType = BatterBoxType.LEFT;
        }
        //----両打ちの場合-------------
        else
        {
            //-----右打ち、左打ちどちらかにする-------
            if (CalcManager.GetHalfProbability())
            {
                //-------マスコットの位置調整------
                transform.position = SingletonCustom<StageManager>.Instance.GetStageData().GetBatterAnchor(StageData.BatterAnchorType.RIGHT).position;

                //--------バット停止オブジェクトの座標を戻す-------
                stopBatObj.transform.SetLocalPositionX(STOP_OBJ_LOCAL_POS_X);

                //---------投打の種類を状態に格納--------
                batterBoxType = BatterBoxType.RIGHT;
            }
            else
            {
                //-------マスコットの位置調整------
                transform.position = SingletonCustom<StageManager>.Instance.GetStageData().GetBatterAnchor(StageData.BatterAnchorType.LEFT).position;

                //--------バット停止オブジェクトの座標を変更-------
                stopBatObj.transform.SetLocalPositionX(-STOP_OBJ_LOCAL_POS_X);

                //---------投打の種類を状態に格納--------
                batterBoxType = BatterBoxType.LEFT;
            }
        }

        //---------打者スクリプトの位置調整-----------
        batterObj.transform.SetLocalPosition(0, 0, 0);

        //--------球が当たらないようにする------
        ChangeHitBall(false);
    }

    /// <summary>
    /// 打者削除
    /// </summary>
    public void DestroyBat()
    {
        //--------打者の初期化-------
        ResetBat();

        //-------打者の削除--------
        if (batObj != null)
        {
            // ResetBat has already moved this bat to NoHitBat. The field is not cleared here;
            // CreateBat overwrites it.
            Destroy(batObj);
        }
    }

    /// <summary>
    /// The AI only decides when to swing. SwingBat still applies its own gates, including the
    /// clause for a non-multi CPU turn, which needs no touch.
    /// </summary>
    private void SwingBatCpu()
    {
        //--------CPUが振るタイミングのとき--------
        if (SingletonCustom<CpuArtificialIntelligence>.Instance.CpuBatAction() == true)
        {
            //-------バットを回転させる-------
            SwingBat();
        }
    }

    /// <summary>
    /// 球がぶつかるかどうか
    /// </summary>
    /// <param name="_value">当たるかどうか</param>
    public void ChangeHitBall(bool _value)
    {
        // Without a bat the call is ignored, so ResetBat can run before any bat exists.
        if (batObj != null)
        {
            //-------バットがボールにあたるかどうかを変更--------
            batObj.layer = LayerMask.NameToLayer(_value ? "Bat" : "NoHitBat");
        }
    }

    //--------あたり判定(CPU用)----------
    void OnTriggerEnter(Collider _col)
    {
        // Uses the same turn test as SwingBat's no-touch clause, so a ball entering this trigger
        // makes the CPU swing without waiting for the AI timing.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false &&
           mainGameManager.GetPlayerTurn((int)MainGameManager.TurnType.DEFENSE) == MainGameManager.TurnType.OFFENSE)
        {
            //-------球が入ってきた時--------
            if (_col.gameObject.tag == BallManager.TAG_BALL)
            {
                //-------回転させる---------
                SwingBat();
            }
        }
    }

    //---------状態の変更--------
    public void SetBatState(BatState _state)
    {
        // Only the state changes. isSwing and the bat layer are left as they are.
        batState = _state;
    }

    /// <summary>
    /// ------状態の取得-------
    /// </summary>
    public BatState GetBatState() { return batState; }

    //--------本体の座標を取得(球を自動で打つため)-------
    public Vector3 GetCharaPos() { return batRigidbody.transform.position; }

    //--------打者データを取得(バット名)-------
    public BatData GetBatData() { return batData; }

    /// <summary>
    /// バットの当たり判定の先端
    /// </summary>
    /// <returns></returns>
    public Vector3 GetBatTipPos() { return batTipObj.position; }

    /// <summary>
    /// バッターボックスの種類が右利き左利き取得
    /// </summary>
    /// <returns></returns>
    public BatterBoxType GetBatterBoxType() { return batterBoxType; }

    //--------現在バットが持っているスピード取得------
    public float GetNowBatSpeed()
    {
        // Looks up the color number the same way CreateBat does, so the speed matches the bat that
        // was built.
        return batData.GetSpeed(SchoolData.GetCommonCharacterBatColor(mainGameManager.GetNowOffencePlayerNo(), mainGameManager.GetBattingOrder() - 1, GameSaveData.MainGameMode.NONE), false);
    }

    /// <summary>
    /// 数値を補正した後のスイング値取得
    /// </summary>
    /// <returns></returns>
    public float GetCorrectionSwingSpeed()
    {
        // Speed 100 gives 0, for (100 + 0) × 0.2 = 20. Speed 200 gives 15, for 23. Speed 300 gives
        // 30, for 26.
        float correcetNum = CalcNumByRate(GetNowBatSpeed(), 100, 300, 100, 130);
        return (100f + correcetNum) * BAT_SWING_CORRECTION;
    }

    /// <summary>
    /// An editor gizmo: a red segment from 0.1 to 0.25 units from the tip toward the rigidbody,
    /// lifted 0.1 on Y. The two end points use the singleton's tip rather than this instance's.
    /// </summary>
    private void OnDrawGizmos()
    {
        Vector3 batPower = (GetCharaPos() - GetBatTipPos()).normalized;

        Vector3 startBatPower = SingletonCustom<BatManager>.Instance.GetBatTipPos() + batPower * 0.1f;
        Vector3 endBatPower = SingletonCustom<BatManager>.Instance.GetBatTipPos() + batPower * 0.25f;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(startBatPower + new Vector3(0, 0.1f, 0), endBatPower + new Vector3(0, 0.1f, 0));
    }
}
