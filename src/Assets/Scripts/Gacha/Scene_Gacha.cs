/*
 * Runs the gacha screen as a chain of states. Resume resets the scene and either plays the
 * machine's entrance or goes straight to waiting for a button. A gacha button then spends
 * PLAY_POINT points and draws a bat or a uniform with its rarity, after which the machine expands,
 * the capsule tumbles into the pocket and opens, and the result panel is shown. Each Init method
 * starts tweens or a coroutine, and that coroutine or a polled check calls SetState to move on, so
 * every click handler acts only in StatePushWait. The draw results stay in fields that public
 * getters expose, and Resume's gravity boost is undone only in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/**
* @brief ガチャ画面クラス
*/
public class Scene_Gacha : StateBaseClass
{
    //================================================================================
	// 定数
    //================================================================================
    //-----------------------------------------------
    // 列挙型
    //-----------------------------------------------
    //!<カプセルの色
    public enum CapsuleColorType : int
    {
        NORMAL,     //!< ノーマル
        RARE,       //!< レア
    }

    //!<取得したアイテムの種類
    public enum GetItemType : int
    {
	    BAT,	//!< バット
	    UNIFORM,//!< ユニフォーム
	    /// <summary>
	    /// The draw in ClickGachBtn assigns only BAT or UNIFORM, so MAX is never stored in
	    /// getItemType.
	    /// </summary>
	    MAX,	//!< 最大
    }

    //-----------------------------------------------
    // 定数
    //-----------------------------------------------
    //タグ
    public const string TAG_GACHA_BOX = "GachaBox";       //!< ガチャ箱タグ
    public static readonly string TAG_GACHA_POCKET = "GachaPocket"; //!< ガチャポケットタグ
    public const string TAG_GACHA_PIN = "GachaPin";       //!< ガチャピンタグ
    public const string TAG_GACHA_ROTOR = "GachaRotor";   //!< ガチャロータータグ

    /// <summary>
    /// Cost of one draw, compared with and deducted from the saved point total in ClickGachBtn. As
    /// a public field on this component it is serialized by Unity, so a value set in the Inspector
    /// replaces 500.
    /// </summary>
    public int PLAY_POINT = 500;    //!< 所持ポイント表記用
    /// <summary>
    /// Factor multiplied into the global Physics.gravity in Resume and divided out in OnDisable.
    /// For example, a gravity of -9.81 on Y becomes -1962 while the screen is open. The lid
    /// rigidbodies released in StateCapsuleRotInit fall under this boosted value.
    /// </summary>
    private float GRAVITY_MAG = 200f;   //!< ガチャ動作時の重力増幅率
    /// <summary>
    /// Duration shared by all four tweens in _GachaExpand and by the wait after them, so the
    /// capsule state begins just as the tweens end. Changing it changes both together.
    /// </summary>
    private float GACHA_EXPAND_TIME = 2f; //!< ガチャ展開時間
    /// <summary>
    /// Pause at the start of _GachaExpand, which gives the 0.5 second button fade started in
    /// StateGachaExpandInit time to finish first.
    /// </summary>
    private float GACHA_EXPAND_DELAY = 1f;   //!< ガチャ展開時の遅延

    //================================================================================
    // プロパティ
    //================================================================================
    //-----------------------------------------------
    // 列挙型
    //-----------------------------------------------
    //!< カプセルの色
    CapsuleColorType capsuleColorType = CapsuleColorType.NORMAL;

    //-----------------------------------------------
    // コンポーネント
    //-----------------------------------------------
    TransFade fade;  //!< 画面遷移用のフェード

    /// <summary>
    /// Result panel. StateOpenCapsuleInit shows it, and SelectGetUniformData reads the height of
    /// its uniform object's parent to place the capsule.
    /// </summary>
    [SerializeField, Header("リザルト")]
    GachaResult result; //!< リザルト

    //-----------------------------------------------
    // 取得したアイテムデータ
    //-----------------------------------------------
    Scene_Gacha.GetItemType getItemType;    //!< 取得したアイテムの種類

    /// <summary>
    /// Index into BatListManager chosen by SelectGetBatData; it is only rewritten when a bat is
    /// drawn.
    /// </summary>
    public int getBatDataNo;    //!< 取得したバットのNo
    /// <summary>
    /// Index into UniformListManager chosen by SelectGetUniformData; it is only rewritten when a
    /// uniform is drawn.
    /// </summary>
    public int getUniformNo;    //!< 取得したユニフォームのNo
    /// <summary>
    /// Colour variant picked for getBatDataNo. It is COLOR_0 for single-colour bats, and otherwise
    /// follows the unlock rules in SelectGetBatData.
    /// </summary>
    public GameSaveData.BAT_COLOR_TYPE getBatDataColor; //!< 取得したバットのカラー
    /// <summary>
    /// Written only by SelectGetBatData, so after a uniform draw it still holds the previous bat
    /// draw's rarity, or the enum's default before any bat draw.
    /// </summary>
    GameDataParams.Rarity rarity; //!< 取得したアイテムのレア度

    //-----------------------------------------------
    // ガチャ関係
    //-----------------------------------------------
    [SerializeField, Header("ガチャオブジェクト")]
    GameObject gachaObj;    //!< ガチャオブジェクト(親)
    /// <summary>
    /// Renderers whose material _RareGachaProduction replaces with gachaRareMaterial while the
    /// machine is out of view.
    /// </summary>
    [SerializeField, Header("ガチャオブジェクト")]
    MeshRenderer[] gachaObjParts;   //!< ガチャオブジェクトのパーツ群
    [SerializeField, Header("ガチャレアマテリアル")]
    Material gachaRareMaterial; //!<  レア時のガチャのマテリアル
    /// <summary>
    /// Scratch colour reused by the fade loops, which copy a button's colour, change only its
    /// alpha, then tween to it.
    /// </summary>
    Color colorTemp; //!<  ガチャオブジェクトの色
    /// <summary>
    /// Played once in _RareGachaProduction as the re-coloured machine drops back in.
    /// </summary>
    [SerializeField, Header("煌めきエフェクト")]
    ParticleSystem shineEffect; //!< 煌めきエフェクト   
    /// <summary>
    /// Cleared in ClickGachBtn before each draw and set only by the Select methods. It decides
    /// whether the draw runs the rare drop sequence or goes straight to expansion.
    /// </summary>
    bool isRareBox;   //!< レアガチャか


    // ガチャマシンを出したときと蓋フリップ時のアンカー
    [SerializeField, Header("ガチャ蓋オブジェクト")]
    Rigidbody[] libAnchor;  //!< ガチャ蓋オブジェクト
    /// <summary>
    /// Parent of the machine that the entrance spin and the rare lift-and-drop move, leaving
    /// gachaObj free for its own rotation and scale tweens.
    /// </summary>
    [SerializeField, Header("ガチャオブジェクトアンカー")]
    GameObject gachaObjAnchor;  //!< ガチャオブジェクトアンカー
    /// <summary>
    /// Local position of gachaObjAnchor saved before the rare lift, so the drop can restore it
    /// exactly.
    /// </summary>
    Vector3 gachaObjAnchorPos;  //!< ガチャオブジェクトアンカー位置
    /// <summary>
    /// Moved up by 500 during _GachaExpand and not touched by ResetScene.
    /// </summary>
    [SerializeField, Header("ガチャボタンオブジェクト")]
    GameObject pleasePushBtnText;   //!< 押してね文字のオブジェクト
    /// <summary>
    /// Button controllers. They are faded and bobbed together, and ResetScene stops their tweens
    /// and hides them.
    /// </summary>
    [SerializeField, Header("ガチャボタンリスト")]
    tk2dButtonController[] gachaBtnList;    //!< ガチャボタン群
    /// <summary>
    /// Button objects indexed by pushBtnNo. The numbers passed to ClickGachBtn must be valid
    /// indices here, and StateGachaExpandInit treats 0 and 3 as the two ends.
    /// </summary>
    [SerializeField, Header("ガチャボタンオブジェクト")]
    GameObject[] gachaBtnObjList;    //!< ガチャボタンオブジェクト群
    [SerializeField, Header("所持ポイント")]
    HavePointDisplay havePointDisplay;   //!< 所持ポイント
    /// <summary>
    /// Anchors of the lower button row. _GachaExpand slides them down by 500 and ResetScene puts
    /// them back at 0.
    /// </summary>
    [SerializeField, Header("下のボタン群アンカー")]
    GameObject[] underButtonAcnhor; //!< 下のボタン群アンカー
    /// <summary>
    /// The capsule that StateGachaExpandInit positions, StateCapsuleRotInit launches,
    /// StateCapsuleRot polls and StateCapsuleExpandInit opens.
    /// </summary>
    [SerializeField, Header("カプセルオブジェクト")]
    GachaCapsule capsuleObj;   //!< カプセルオブジェクト  
    //================================================================================
    // Variable
    //================================================================================
    //-----------------------------------------------
    // ガチャ関係
    //-----------------------------------------------
    int pushBtnNo;  //!< 押したガチャボタンのNo

    // ダイアログ系
    AdManager.CompleteVideoAdCallBack completeVideoAd;  //!< 広告視聴結果代理関数
    /// <summary>
    /// Kept in fields together with completeVideoAd, because the dialog button callbacks take no
    /// arguments but must still reach these two delegates.
    /// </summary>
    System.Action updateHavePoint; //!< ポイント取得ブラウザ終了時の代理関数

    /// <summary>
    /// On platforms other than Android, Update tints this button white or gray according to whether
    /// a video ad can play.
    /// </summary>
    [SerializeField, Header("ポイント獲得ボタン")]
    tk2dButtonController getPointBtn;   //!< ポイント獲得ボタン
    /// <summary>
    /// Countdown in seconds until the next ad availability check. It starts at 0, so the first
    /// Update checks at once.
    /// </summary>
    float getPointBtnUpdateTime;    //!< ブラウザを開けるか判定する間隔

	//--------------------------------------------------------------------------------
	/**
	 * @brief シーン再開時に呼ばれる
	 */
    //--------------------------------------------------------------------------------
    public override void Resume()
    {
        //シーンを開いた時の処理
        OpenLayer();
        // Compounds on every call, so each Resume must be matched by exactly one OnDisable. Two
        // Resumes in a row would leave gravity 200 × 200 times stronger.
        Physics.gravity *= GRAVITY_MAG; //重力を大きくしておく

        // バナー広告表示
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        //ガチャのBGMが再生されていないなら
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA))
        {
            //BGMを再生
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            // This runs only when the gacha track isn't already playing, so returning from the
            // GACHA scene keeps the music going instead of restarting it.
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true, 0f, 0.85f, 1f, 0f);
        }

        // Refreshes the point counter on entry, since points may have changed on another screen.
        havePointDisplay.UpdateDisplay();   //所持ポイント表示更新

        // Runs before either state starts, so the buttons begin transparent at Y 20 and the
        // machine at scale 1 with closed lids. StatePushWaitInit fades and bobs the buttons from
        // exactly that state.
        ResetScene();   //初期化

        //登場演出
        if (!SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GACHA))
        {
            // Arriving from any other scene plays the entrance animation first, which ends in
            // StatePushWait. Arriving back from the GACHA scene skips straight to waiting.
            SetState(StateAppearGachaInit, StateAppearGacha, 0f);
        }
        //ガチャ画面から戻ってきた場合は
        else
        {
            Debug.Log("ボタン押し待ちへ移行");
            //ボタン押し待ち状態
            SetState(StatePushWaitInit, StatePushWait, 0f);
        }
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief シーンが閉じられたとき呼ばれる
	 */
    //--------------------------------------------------------------------------------
    void OnDisable()
    {
        // Divides by the same factor Resume multiplied by, restoring the previous gravity as long
        // as the two calls stay paired.
        Physics.gravity /= GRAVITY_MAG; //重力を戻す
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief シーン終了時呼ばれるコールバック
	 * @param[in] SceneManager.LayerCloseType 閉じられ方
	 */
    //--------------------------------------------------------------------------------
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The close type is ignored, so any way of closing the layer returns to the title scene.
        ReturnScene();
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief シーンを開いた時に呼ぶ処理
	 */
    //--------------------------------------------------------------------------------
    void OpenLayer()
    {
        // Registers LayerEnd as the current layer's close callback. IsActive later compares
        // against this registration.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief レイヤーが生きているか判定
	 * @return bool 正しいレイヤー:true
	 */
    //--------------------------------------------------------------------------------
    public bool IsActive()
    {
        // Delegates compare equal when they have the same target object and method, so this is
        // true only while this instance's LayerEnd is the current layer's close callback, that is,
        // while this layer is on top.
        return (SingletonCustom <SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief メイン画面へ戻る
	 */
    //--------------------------------------------------------------------------------
    void ReturnScene()
    {
        // Both the return button and LayerEnd route through here to load the title scene.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
    }


	//--------------------------------------------------------------------------------
	/**
	 * @brief 初期化
	 */
    //--------------------------------------------------------------------------------
    void Start()
    {
        //テクスチャを入れておく
        getPointBtn.TextureName = "btn_pointget";  //ポイントを獲得

    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief 毎フレーム呼び出し
	 */
    //--------------------------------------------------------------------------------
    new void Update()
    {
        // Keeps the base class's per-frame work, which presumably runs the current state's update
        // method; `new` only hides the inherited Update.
        base.Update();

        // The ad check runs only off Android, because on Android the point button leads to the
        // offer dialog rather than a video.
        if (!AdManager.Instance.IsAndroid())
        {
            //毎秒情報を取得
            if (getPointBtnUpdateTime <= 0f)
            {
                // Polls ad availability at most every 0.5 seconds instead of every frame.
                if (AdManager.Instance.IsCanPlayVideoAds(false))
                {
                    getPointBtn.Color = ColorPalet.white;   //見れるやつ
                }
                else
                {
                    getPointBtn.Color = ColorPalet.gray;    //見れないやつ
                }

                // Re-arms the timer. For example, at 60 fps the else branch counts down for about
                // 30 frames before the next check.
                getPointBtnUpdateTime = 0.5f;
            }
            else
            {
                getPointBtnUpdateTime -= Time.deltaTime;
            }
        }
    }

    //================================================================================
    // 初期化
    //================================================================================
    //--------------------------------------------------------------------------------
    /**
	 * @brief 初期化
	 */
    //--------------------------------------------------------------------------------
    void ResetScene()
    {     
        //ガチャボタンを初期状態へ
        for(int idButton = 0; idButton < gachaBtnList.Length; idButton++)
        {
            // Stops the looping ping-pong tween from StatePushWaitInit; otherwise it would keep
            // overwriting the Y set on the next line.
            iTween.Stop(gachaBtnList[idButton].gameObject);    //停止
            // Y 20 is the raised start from which the bob in StatePushWaitInit moves to 0 and
            // back.
            gachaBtnList[idButton].transform.SetLocalPositionY(20f);  //アンカーポジションを戻して
            // Buttons start invisible, and StatePushWaitInit fades their alpha up to 1.
            gachaBtnList[idButton].ColorA = 0f;   //透明化
        }

        //下のボタン群アンカーポジションを戻して
        for(int idAnchor = 0; idAnchor < underButtonAcnhor.Length; idAnchor++)
        {
            // Undoes the -500 slide applied by _GachaExpand.
            underButtonAcnhor[idAnchor].transform.SetLocalPositionY(0f);
        }

        //ガチャオブジェクトのスケールを戻して
        gachaObj.transform.SetLocalScale(1f, 1f, 1f);
        //ガチャオブジェクトのポジション位置を戻して
        gachaObj.transform.SetLocalPositionY(0f);

        //ガチャオブジェクトの蓋の回転を戻しておく
        for (int idAnchor = 0; idAnchor < libAnchor.Length; idAnchor++)
        {
            // The lids are rigidbodies freed in StateCapsuleRotInit. Only their X rotation is
            // reset here.
            libAnchor[idAnchor].transform.SetLocalEulerAnglesX(0f);
        }
    }

    //================================================================================
    // ステート
    //================================================================================
    //--------------------------------------------------------------------------------
    /**
	 * @brief ガチャ登場演出初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateAppearGachaInit()
    {
        // The state's update method is empty, so the coroutine alone advances to StatePushWait.
        Debug.Log("StateAppearGachaInit");

        //ガチャ登場演出コルーチン開始
        StartCoroutine(_AppearGacha());
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ガチャ登場演出
	 */
    //--------------------------------------------------------------------------------
    public void StateAppearGacha()
    {
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ガチャ登場演出コルーチン
	 */
    //--------------------------------------------------------------------------------
    IEnumerator _AppearGacha()
    {
        // Tilts the machine 15 degrees on Z so the RotateTo below can swing it upright while the
        // anchor spins.
        gachaObj.transform.SetEulerAngles(0, 0, -15);   //角度を調整して
        // Tips the anchor -5 degrees on X before the spin. The RotateAdd below changes only Y, so
        // this tilt remains after the entrance.
        gachaObjAnchor.transform.SetLocalEulerAngles(-5, 0, 0); //角度を調整して
        // Adds 540 degrees on local Y, one and a half turns, over 2 seconds. The turn therefore
        // ends facing 180 degrees from where it started.
        iTween.RotateAdd(gachaObjAnchor, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                    iTween.PARAM_LIST.Y, 540f, //Y軸回転
                                                    iTween.PARAM_LIST.TIME, 2f, //演出時間
                                                    //演出タイプ
                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart));

        // Brings the machine's own local rotation back to zero over the same 2 seconds, undoing
        // the -15 degree tilt.
        iTween.RotateTo(gachaObj, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                    iTween.PARAM_LIST.X, 0f,
                                                    iTween.PARAM_LIST.Y, 0f,
                                                    iTween.PARAM_LIST.Z, 0f,
                                                    iTween.PARAM_LIST.TIME, 2f, //演出時間
                                                    //演出タイプ
                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart));

        //開始位置へ
        iTween.MoveFrom(gachaObjAnchor, iTween.Hash(iTween.PARAM_LIST.Y, -150f, //開始位置
                                                    iTween.PARAM_LIST.IS_LOCAL, true,
                                                    iTween.PARAM_LIST.TIME, 2.4f,   //演出時間
                                                    //演出タイプ
                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));

        //演出開始
        yield return new WaitForSeconds(0.5f);
        
        // Together with the 0.5 second wait this makes 2.2 seconds, so push-wait begins while the
        // 2.4 second bounce still has 0.2 seconds left.
        yield return new WaitForSeconds(1.7f);

        //ボタン押し待ちステートへ
        SetState(StatePushWaitInit, StatePushWait, 0f);

    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ボタン押し待ち初期化
	 */
    //--------------------------------------------------------------------------------
    public void StatePushWaitInit()
    {
        // Reached from the entrance, from the box spin, and directly from Resume when returning
        // from the GACHA scene.
        Debug.Log("StatePushWaitInit");

        // Each button fades to full alpha over 1 second while bobbing on local Y between its
        // current height and 0.
        for (int idButton = 0; idButton < gachaBtnList.Length; idButton++)
        {
            // Copies the colour so that only alpha changes and each button keeps its own tint.
            colorTemp = gachaBtnList[idButton].Color;
            colorTemp.a = 1f;
            // The ping-pong loop never ends by itself; ResetScene's iTween.Stop is what halts it.
            iTween.ColorTo(gachaBtnList[idButton].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp,
                                                                            iTween.PARAM_LIST.TIME, 1f));

            //常時ゆれゆれさせて
            iTween.MoveTo(gachaBtnList[idButton].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                        iTween.PARAM_LIST.Y, 0f,
                                                                        iTween.PARAM_LIST.TIME, 1f,
                                                                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad,
                                                                        iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
        }
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ボタン押し待ち
	 */
    //--------------------------------------------------------------------------------
    public void StatePushWait()
    {

    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ガチャを回す初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateBoxRotProductionInit()
    {
        // Spins the machine a full 360 degrees on Y over 1 second. StateBoxRotProduction waits the
        // same second before returning to push-wait.
        Debug.Log("ガチャ回転演出初期化");
        //Y軸を一回転させて
        iTween.RotateAdd(gachaObj, iTween.Hash(iTween.PARAM_LIST.Y, 360f,
                                            iTween.PARAM_LIST.TIME, 1f,
                                            //演出タイプ
                                            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCirc));
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ガチャを回す
	 */
    //--------------------------------------------------------------------------------
    public void StateBoxRotProduction()
    {
        //一定時間経過したら
        if (mStateTime >= 1f)
        {
            Debug.Log("ボタン押し待ちへ移行");
            // Snaps Y to exactly 0 so any leftover from the eased spin doesn't build up over
            // repeated spins.
            gachaObj.transform.SetLocalEulerAnglesY(0f);

            //ボタン押し待ち状態
            SetState(StatePushWaitInit, StatePushWait, 0f);
        }
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief レアキャラガチャ演出初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateRareGachaProductionInit()
    {
        // Rare path. The pressed button is pushed down and all buttons fade before the
        // lift-and-drop coroutine, which then hands over to StateGachaExpandInit.
        Debug.Log("StateRareGachaProductionInit");

        //ガチャボタンを下げて
        gachaBtnObjList[pushBtnNo].transform.SetLocalPositionY(-0.1f);

        //ボタンをフェードアウトさせて
        for (int idButton = 0; idButton < gachaBtnList.Length; idButton++)
        {
            // The same alpha-only fade as in StateGachaExpandInit, here at 0.5 seconds.
            colorTemp = gachaBtnList[idButton].Color;
            colorTemp.a = 0f;
            iTween.ColorTo(gachaBtnList[idButton].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp,
                                                                            iTween.PARAM_LIST.TIME, 0.5f));
        }

        //ガチャを上昇させてから落とすコルーチン
        StartCoroutine(_RareGachaProduction());
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ガチャを上昇させてから落とすコルーチン
	 */
    //--------------------------------------------------------------------------------
    IEnumerator _RareGachaProduction()
    {
        //ガチャを少し待たせて
        yield return new WaitForSeconds(1f);
        
        //上に引っ張り上げて
        gachaObjAnchorPos = gachaObjAnchor.transform.localPosition;
        // Moves the anchor to Y -1000 in 0.75 seconds without IS_LOCAL. The following 0.75 second
        // wait lets it arrive before the material swap happens out of view.
        iTween.MoveTo(gachaObjAnchor, iTween.Hash(iTween.PARAM_LIST.Y, -1000,
                                                    iTween.PARAM_LIST.TIME, 0.75f,
                                                    //演出タイプ
                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        //少し待った後に
        yield return new WaitForSeconds(0.75f);

        //ガチャオブジェクトのメッシュのマテリアルをレア状態の奴に変えて
        for(int idParts = 0; idParts < gachaObjParts.Length; idParts++)
        {
            // Replaces each part's material with the rare material. ResetScene doesn't undo this.
            gachaObjParts[idParts].material = gachaRareMaterial;
        }
        //エフェクトを再生しながら
        shineEffect.Play();
        //下に落下させる
        gachaObjAnchor.transform.localPosition = gachaObjAnchorPos;
        // After the saved local position is restored, MoveFrom starts the anchor at Y 1500 and
        // eases it back with a bounce over 1.5 seconds. The 2 second wait after it covers the
        // bounce plus 0.5 seconds.
        iTween.MoveFrom(gachaObjAnchor, iTween.Hash(iTween.PARAM_LIST.Y, 1500,
                                                    iTween.PARAM_LIST.TIME, 1.5f,
                                                    //演出タイプ
                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));

        //少し落下時の振動演出をさせて
        yield return new WaitForSeconds(2f);

        // Rare draws continue into the same expansion as normal draws. StateGachaExpandInit
        // repeats the button press and fade, which by then are already done.
        SetState(StateGachaExpandInit, StateGachaExpand, 0f);
    }

    //--------------------------------------------------------------------------------
    /**
    * @brief レアキャラガチャ演出実行
    */
    //--------------------------------------------------------------------------------
    public void StateRareGachaProduction()
    {

    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ガチャを展開初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateGachaExpandInit()
    {
        // Besides pressing and fading the buttons, this offsets the capsule's X from the pressed
        // button by a random amount. Buttons 0 and 3 are only pushed outward. For button 3 at x =
        // 1.0 the subtracted range is [-0.5, 0], giving 1.0 to 1.5, while a middle button gets x ±
        // 0.5.
        Debug.Log("StateGachaExpandInit");

        //ガチャボタンを下げて
        gachaBtnObjList[pushBtnNo].transform.SetLocalPositionY(-0.1f);

        //選択座標より少し左右に振って
        capsuleObj.transform.SetLocalPositionX(gachaBtnObjList[pushBtnNo].transform.localPosition.x - Random.Range((pushBtnNo == 0) ? 0f : -0.5f, (pushBtnNo == 3) ? 0f : 0.5f));


        //ボタンをフェードアウトさせて
        for (int idButton = 0; idButton < gachaBtnList.Length; idButton++)
        {
            // Fade runs over 0.5 seconds, within the 1 second GACHA_EXPAND_DELAY that _GachaExpand
            // waits first.
            colorTemp = gachaBtnList[idButton].Color;
            colorTemp.a = 0f;
            iTween.ColorTo(gachaBtnList[idButton].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp,
                                                                            iTween.PARAM_LIST.TIME, 0.5f));
        }


        //ガチャを展開させながら下に下げるコルーチン
        StartCoroutine(_GachaExpand());
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ガチャを展開させながら下に下げるコルーチン
	 */
    //--------------------------------------------------------------------------------
    IEnumerator _GachaExpand()
    {
        //少し待たせて
        yield return new WaitForSeconds(GACHA_EXPAND_DELAY);

        //下のボタンを下げて
        for(int idAnchor = 0; idAnchor < underButtonAcnhor.Length; idAnchor++)
        {
            // Slides the lower button row down by 500 local units, out of the way of the enlarged
            // machine. ResetScene moves it back.
            iTween.MoveTo(underButtonAcnhor[idAnchor].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                                iTween.PARAM_LIST.Y, -500,
                                                                                iTween.PARAM_LIST.TIME, GACHA_EXPAND_TIME));
        }

        // Moves the "please push" text up by 500, out of view, at the same pace as the other
        // expansion tweens.
        iTween.MoveTo(pleasePushBtnText, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                        iTween.PARAM_LIST.Y, 500,
                                                                        iTween.PARAM_LIST.TIME, GACHA_EXPAND_TIME));

        //大きさを一定して
        iTween.ScaleTo(gachaObj, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                        iTween.PARAM_LIST.X, 1.4375f,
                                                                        iTween.PARAM_LIST.Y, 1.4375f,
                                                                        iTween.PARAM_LIST.Z, 1.4375f,
                                                                        iTween.PARAM_LIST.TIME, GACHA_EXPAND_TIME));

        //下に落として
        iTween.MoveTo(gachaObj, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                        iTween.PARAM_LIST.Y, -1.1f,
                                                                        iTween.PARAM_LIST.TIME, GACHA_EXPAND_TIME));

        // Waits out GACHA_EXPAND_TIME so the machine has reached scale 1.4375 and Y -1.1 before
        // the capsule starts moving.
        yield return new WaitForSeconds(GACHA_EXPAND_TIME);

        // The state's update method is empty, so this coroutine is the only way from expansion to
        // the capsule stage.
        SetState(StateCapsuleRotInit, StateCapsuleRot, 0f);

    }

    //--------------------------------------------------------------------------------
    /**
    * @brief ガチャを開いた後に見えるオブジェクトを回す演出
    */
    //--------------------------------------------------------------------------------
    public void StateGachaExpand()
    {

    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief カプセル回転演出初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateCapsuleRotInit()
    {
        // Launches the capsule, plays the shuffle sound and releases the lid bodies at the same
        // moment.
        Debug.Log("StateCapsuleRotInit");

        //カプセルを少し飛ばして
        capsuleObj.Move(0.5f);

        //シャッフル音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_SHUFFLE, false);

        //回転を開始させる
        for (int idAnchor = 0; idAnchor < libAnchor.Length; idAnchor++)
        {
            // Turning isKinematic off hands the lids to the physics engine, so they swing under
            // the boosted gravity.
            libAnchor[idAnchor].isKinematic = false;
        }
    }

    //--------------------------------------------------------------------------------
    /**
    * @brief カプセルを回す演出
    */
    //--------------------------------------------------------------------------------
    public void StateCapsuleRot()
    {
        //カプセルのカプセルポケットへの登場が終わったら
        if (capsuleObj.IsPocketIn())
        {
            //停止
            capsuleObj.Freeze();

            // Polled every frame until the capsule reports it is in the pocket. It is frozen first
            // so it can't keep moving while being opened.
            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
        }
    }
    //--------------------------------------------------------------------------------
    /**
	 * @brief カプセル拡大初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateCapsuleExpandInit()
    {
        // Passes OpenCapsule as the completion callback; this state only waits for it.
        Debug.Log("StateCapsuleExpandInit");
        //カプセル展開
        capsuleObj.Open(new System.Action(OpenCapsule));
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief カプセルを大きくする演出
	 */
    //--------------------------------------------------------------------------------
    public void StateCapsuleExpand()
    {
        
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief カプセルが開いた時のコールバック関数
	 */
    //--------------------------------------------------------------------------------
    public void OpenCapsule()
    {
        // Called by the capsule when its opening finishes, which moves on to showing the result.
        SetState(StateOpenCapsuleInit, StateOpenCapsule, 0f);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief カプセルが開いた時の初期化
	 */
    //--------------------------------------------------------------------------------
    public void StateOpenCapsuleInit()
    {
        // The final state in this file. Nothing here leaves StateOpenCapsule, so moving on depends
        // on the result panel or on closing the layer.
        Debug.Log("StateOpenCapsuleInit(");
        //リザルト呼び出し
        result.Show();
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief カプセルが開いた時
	 */
    //--------------------------------------------------------------------------------
    public void StateOpenCapsule()
    {

    }

    //================================================================================
    // ダイアログ
    //================================================================================
    public void CloseScreenShotDialog()
    {
        //ダイアログ時間停止解除
        SetPauseFlg(PAUSE_LEVEL.NONE);
    }

    //================================================================================
    // アイテム取得
    //================================================================================
    //--------------------------------------------------------------------------------
    /**
	 * @brief バットアイテムの取得
	 */
    //--------------------------------------------------------------------------------
    public void SelectGetBatData()
    {
        // Random.Range with ints excludes the maximum, giving 0 to 99. The `<= 15` test therefore
        // hits 16 values, a 16% chance of a rare box.
        int randomNum = Random.Range(0, 100);   //レア当選判定用ランダム数値

        //レア排出可能なら
        if (randomNum <= 15)
        {
            // In a rare box, 30% of draws are SUPER_RARE and 70% RARE. Otherwise it is 10%
            // SUPER_RARE, 20% RARE and 70% NORMAL. Overall that is 0.16 × 0.3 + 0.84 × 0.1 = 13.2%
            // super rare, 28% rare and 58.8% normal.
            isRareBox = true;

            //排出判定用乱数
            randomNum = Random.Range(0, 100);

            //超レア以上
            if (randomNum < 30) rarity = GameDataParams.Rarity.SUPER_RARE;
            //レア
            else rarity = GameDataParams.Rarity.RARE;

        }
        else
        {
            //排出判定用乱数
            randomNum = Random.Range(0, 100);

            //超レア
            if (randomNum < 10) rarity = GameDataParams.Rarity.SUPER_RARE;
            //レア
            else if (randomNum < 30) rarity = GameDataParams.Rarity.RARE;
            //ノーマル
            else rarity = GameDataParams.Rarity.NORMAL;
        }


        // Tints the capsule by rarity, giving away the result before it opens. NORMAL leaves the
        // capsule colour alone.
        switch (rarity)
        {
            //ノーマル
            case GameDataParams.Rarity.NORMAL: break;

            //レア
            case GameDataParams.Rarity.RARE:
                //色変化をさせるか判定
                if(Random.Range(0, 100) <= 80)
                {
                    // `<= 80` over 0 to 99 covers 81 values, so a rare bat turns the capsule
                    // yellow 81% of the time.
                    capsuleObj.SetColor(ColorPalet.yellow);
                }
                break;

            //超レア
            case GameDataParams.Rarity.SUPER_RARE:
                // Same 81% chance as for rare, here with a red capsule.
                if (Random.Range(0, 100) <= 80)
                {
                    capsuleObj.SetColor(ColorPalet.red);
                }
                break;
        }

        // From here on, the rarity just drawn limits which bats can be picked.
        Debug.Log("rarity = " + rarity);
        //--------------------------------------------------

        //表示する可能性があるバット群
        List<int> addListCandidate = new List<int>();

        // Candidates are the bats of the drawn rarity that appear in neither unlock table. If none
        // qualify, Count is 0, Random.Range(0, 0) returns 0 and indexing the empty list throws, so
        // every rarity needs at least one bat outside both tables.
        for (int idBat = 0; idBat < SingletonCustom<BatListManager>.Instance.GetBatNum(); idBat++)
        {
            // Filters to the rarity drawn above, which makes the rarity roll decide the pool.
            if (SingletonCustom<BatListManager>.Instance.GetBatData(idBat).rarity != rarity) continue;

            // Bats listed in either unlock table are left out of the pool.
            if (GameDataParams.BAT_UNLOCK_DESC.ContainsKey(idBat)) continue;
            if (GameDataParams.BAT_REWORD_UNLOCK_DESC.ContainsKey(idBat)) continue;

            // Every remaining bat gets an equal chance when the pick below chooses an index from 0
            // to Count-1.
            addListCandidate.Add(idBat);    //候補リストに登録
        }
        //--------------------------------------------------
        //候補リストの中からランダムで選択
        getBatDataNo = addListCandidate[Random.Range(0, addListCandidate.Count)];

        //単色のバットの場合は
        if (SingletonCustom<BatListManager>.Instance.CheckSingleColorBatNo(getBatDataNo))
        {
            // Single-colour bats have no other variant to award, so they always give COLOR_0.
            getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_0;  //カラー0が必ずなる
        }
        //単色以外のバットは
        else
        {
            //カラー0が解放されてるか
            bool unlockFlg_0 = GameSaveData.IsUnlockBat(getBatDataNo, GameSaveData.BAT_COLOR_TYPE.COLOR_0);
            //カラー1が解放されてるか
            bool unlockFlg_1 = GameSaveData.IsUnlockBat(getBatDataNo, GameSaveData.BAT_COLOR_TYPE.COLOR_1);
            //カラー2が解放されてるか
            bool unlockFlg_2 = GameSaveData.IsUnlockBat(getBatDataNo, GameSaveData.BAT_COLOR_TYPE.COLOR_2);

            //カラー0が解放されてなかったら
            if(unlockFlg_0 == false)
            {
                //強制的にカラー0の抽選
                getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_0;

                // The first rule for multi-colour bats: colour 0 is always awarded first, whatever
                // the state of colours 1 and 2.
                Debug.Log("カラー0が解放されてなかったら:" + getBatDataColor);
            }
            //カラー0は解放されていて
            //カラー1は解放されてなくて
            //カラー2は解放されてたら
            else if (unlockFlg_0 == true && unlockFlg_1 == false && unlockFlg_2 == true)
            {
                //カラー1強制抽選
                getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_1;

                // With 0 and 2 owned, the missing colour 1 is awarded.
                Debug.Log("カラー0とカラー2が解放されててカラー1が解放されてなかったら:" + getBatDataColor);
            }
            //カラー0は解放されていて
            //カラー1は解放されていて
            //カラー2は解放されてなかったら
            else if (unlockFlg_0 == true && unlockFlg_1 == true && unlockFlg_2 == false)
            {
                //カラー2強制抽選
                getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_2;

                // With 0 and 1 owned, the missing colour 2 is awarded.
                Debug.Log("カラー0とカラー1が解放されててカラー2が解放されてなかったら:" + getBatDataColor);
            }
            //カラー0は解放されていて
            //カラー1は解放されてなくて
            //カラー2は解放されてなかったら
            else if (unlockFlg_0 == true && unlockFlg_1 == false && unlockFlg_2 == false)
            {
                //カラー1かカラー2かをランダム抽選
                int randomVal = Random.Range(0, 2); //0,1の内どちらか

                // With only colour 0 owned, Random.Range(0, 2) returns 0 or 1, a 50/50 split
                // between colours 1 and 2.
                if (randomVal == 0) getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_1;
                else getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_2;

                // Together these branches cover all eight unlock combinations, so getBatDataColor
                // is always set here for multi-colour bats.
                Debug.Log("カラー0が解放されててカラー1とカラー2が解放されてなかったら:" + getBatDataColor);
            }
            //全部解放されてたら
            else if (unlockFlg_0 == true && unlockFlg_1 == true && unlockFlg_2 == true)
            {
                //もうランダムで
                int randomVal = Random.Range(0, 3); //0,1,2の内のどれか

                // With all three owned, Random.Range(0, 3) gives 0, 1 or 2, each colour with a
                // one-in-three chance.
                if (randomVal == 0) getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_0;
                else if (randomVal == 1) getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_1;
                else getBatDataColor = GameSaveData.BAT_COLOR_TYPE.COLOR_2;

                // Only in this case can a colour the player already owns be awarded again.
                Debug.Log("全色解放されてたらランダム:" + getBatDataColor);
            }
        }


        // Grants the bat and colour in the save data before any animation runs, so the reward is
        // already saved when the capsule opens.
        Debug.Log("バット解放-----------------");
        //解放したことにする
        GameSaveData.AddBatHaveNum(getBatDataNo, 1, true, getBatDataColor);

    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ユニフォームアイテムの取得
	 */
    //--------------------------------------------------------------------------------
    public void SelectGetUniformData()
    {
        // Same 0 to 99 roll as for bats, but `<= 10` hits 11 values, an 11% chance of the rare
        // machine sequence. Uniforms have no rarity of their own here.
        int randomNum = Random.Range(0, 100);   //レア当選判定用ランダム数値

        //レア排出可能なら
        if (randomNum <= 10)
        {
            // This only triggers the rare machine animation and leaves rarity untouched.
            isRareBox = true;
        }

        //色変化をさせるか判定
        if (Random.Range(0, 100) <= 80)
        {
            // The capsule turns green with an 81% chance, independently of the rare-box roll.
            capsuleObj.SetColor(ColorPalet.green);
        }




        //--------------------------------------------------

        //表示する可能性があるユニフォーム群
        List<int> addListCandidate = new List<int>();

        // Candidates are uniform indices from 4 upward that are absent from UNIFORM_UNLOCK_DESC.
        // For example, with 10 uniforms and an empty table the pool is 4 to 9, each at one in six.
        // An empty pool would make the index below throw, just as for bats.
        for (int idUniform = 0; idUniform < SingletonCustom<UniformListManager>.Instance.GetUniformNum(); idUniform++)
        {
            // Indices 0 to 3 are always excluded from the pool.
            if (idUniform < 4) continue;    //不利なのは入れない
            
            // Uniforms listed in the unlock table are kept out of the pool.
            if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(idUniform)) continue;
            
            // Each survivor is equally likely in the pick below.
            addListCandidate.Add(idUniform);    //候補リストに登録
        }
        //--------------------------------------------------
        //候補リストの中からランダムで選択
        getUniformNo = addListCandidate[Random.Range(0, addListCandidate.Count)];

        // Grants the uniform in the save data before the animation. The capsule's move anchor is
        // then set to the world Y of the result's uniform display parent.
        Debug.Log("ユニフォーム解放-----------------");
        //解放したことにする
        GameSaveData.AddUniformHaveNum(getUniformNo, 1, true);

        //カプセル出現位置修正
        capsuleObj.GetMoveAnchor(0).SetPositionY(result.GetUniformObj().transform.parent.position.y);


    }
    //--------------------------------------------------------------------------------
    /**
	 * @brief 取得アイテムを判定
	 * @param[in] GetItemType 見たいアイテムタイプ
	 * @return bool そのアイテムタイプ:true
	 */
    //--------------------------------------------------------------------------------
    public bool CheckGetItemType(Scene_Gacha.GetItemType _type)
    {
        // Compares against the type chosen by the last draw in ClickGachBtn.
        return (getItemType == _type);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief 取得したアイテムのタイプを取得
	 * @return GetItemType アイテムのタイプ
	 */
    //--------------------------------------------------------------------------------
    public Scene_Gacha.GetItemType GetGetItemType()
    {
        //現在のアイテムタイプを返す
        return getItemType;
    }


    //--------------------------------------------------------------------------------
    /**
	 * @brief ガチャボタン
	 * @param[in] int クリックしたガチャボタンの番号
	 */
    //--------------------------------------------------------------------------------
    public void ClickGachBtn(int _no)
	{
        //有効なシーンか判定
        if (!IsActive())
        {
            // Only logs. The IsBtnActive check below repeats IsActive and is the one that returns.
            Debug.Log("レイヤー違い");
        }

        //ボタンを押せない状態だったら
        if (!IsBtnActive())
        {
            // IsBtnActive already requires StatePushWait, so the IsState check below can never
            // reject anything that got past this one.
            return;
        }

        //ボタン押し待ち状態で無いなら
        if(!IsState(StatePushWait))
        {
            // From this point the press counts. pushBtnNo is used later by
            // StateRareGachaProductionInit and StateGachaExpandInit.
            return;
        }
    
        
        //押したガチャボタンを保存
        pushBtnNo = _no;

        //ポイントが足りる場合
        if(PLAY_POINT <= GameSaveData.GetHavePoint())
        {
            //ポイント減らす
            GameSaveData.ReduceHavePoint(PLAY_POINT, true);
            
            //排出判定用の乱数を作って
            if(Random.Range(0, 100) <= 80)getItemType = GetItemType.BAT;
            else getItemType = GetItemType.UNIFORM;
            
            // Must be cleared before the Select calls, because they only ever set it true. Without
            // this, one rare draw would make every later draw rare. The item roll just above gives
            // 81% bat and 19% uniform.
            isRareBox = false;

            //それぞれ抽選
            if (getItemType == GetItemType.BAT) SelectGetBatData();
            else SelectGetUniformData();

            //所持ポイント表示更新
            havePointDisplay.UpdateDisplay();

            //レアガチャの場合
            if (isRareBox) SetState(StateRareGachaProductionInit, StateRareGachaProduction, 0f);
            //通常ガチャの場合
            else SetState(StateGachaExpandInit, StateGachaExpand, 0f);
        }
        //ポイント足りない場合
        else
        {
            //動画広告を再生する判定を取ってから、動画再生
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }

        
        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_TURN_OVER, false);

    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ポイントが足りない時に表示するダイアログを開く
	 * @param[in] AdManager.CompleteVideoAdCallBack 広告視聴成功時の代理関数
	 * @param[in] System.Action ポイント取得ブラウザ終了時の代理関数
	 */
    //--------------------------------------------------------------------------------
    public void OpenNotEnoughPointDialog(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        //代理関数の保存
        this.completeVideoAd = _completeVideoAd;
        // These are the fields that OnNotEnoughPointDialogYes and PlayVideoAd read back later,
        // because dialog callbacks take no parameters.
        this.updateHavePoint = _updateHavePoint;

        //android処理(Tapjoyによるオファーウォール処理)
        if (AdManager.Instance.IsAndroid())
        {
            // On Android, "yes" calls OnNotEnoughPointDialogYes, which opens the point offer
            // dialog. "No" has a null callback.
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT,
                "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
                DM.PARAM_LIST.BUTTON_TEXT,
                DM.List("はい",
                "いいえ"),
                DM.PARAM_LIST.CALL_BACK,
                DM.List(OnNotEnoughPointDialogYes,
                null));
        }
        //それ以外
        else
        {
            //動画広告の再生が可能な場合
            if (AdManager.Instance.IsCanPlayVideoAds(false))
            {
                //動画視聴を進めるダイアログを開く
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT,
                    "ポイントが足りません" + System.Environment.NewLine + "動画を見てポイントを" + System.Environment.NewLine + "獲得しますか？",
                    DM.PARAM_LIST.BUTTON_TEXT,
                    DM.List("はい",
                    "いいえ"),
                    DM.PARAM_LIST.CALL_BACK,
                    DM.List(PlayVideoAd,
                    null));
            }
            //再生ができない場合
            else
            {
                // With no video ad available the dialog only reports the shortage and offers no
                // way to earn points.
                SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません");
            }
        }
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ポイントが足りない場合でYesが選ばれた際に動作するコールバック関数（OpenNotEnoughPointDialogの内部から呼び出される想定）
	 */
    //--------------------------------------------------------------------------------
    public void OnNotEnoughPointDialogYes()
    {
        //ポイント数表示をUPDATE
        GetPoint(completeVideoAd, updateHavePoint);
    }


    //--------------------------------------------------------------------------------
    /**
	 * @brief ポイントが足りない場合で動画再生が選ばれた際に動作するコールバック関数
	 */
    //--------------------------------------------------------------------------------
    void PlayVideoAd()
    {
        //動画再生
        AdManager.Instance.PlayVideoAds(completeVideoAd, false);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief 動画広告視聴完了後のコールバック関数
	 */
    //--------------------------------------------------------------------------------
    void CompleteVideoAd(bool _success)
    {
        //視聴成功したら、ポイントを100加算
        if (_success)
        {
            // A completed video adds 100 points. For example, 450 held plus 100 makes 550, enough
            // for one 500 point draw.
            GameSaveData.AddHavePoint(100, true);
            // Refreshes the counter at once so the new total shows before the player presses
            // again.
            havePointDisplay.UpdateDisplay();

            // Starts the point gain effect with the same 100 that was just added.
            SingletonCustom<PointGetProduction>.Instance.Start(100, false);

            // A failed or skipped view grants nothing.
            Debug.Log("視聴成功");
        }
        else { Debug.Log("視聴失敗"); }
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ガチャボックス回転動作ボタン
	 */
    //--------------------------------------------------------------------------------
    public void ClickGachBoxRotBtn()
    {
        //有効なシーンか判定
        if (!IsActive())
        {
            // Only logs, as in ClickGachBtn. IsBtnActive below is what blocks the click.
            Debug.Log("レイヤー違い");
        }

        //ボタンを押せない状態だったら
        if (!IsBtnActive())
        {
            // A spin is allowed only in StatePushWait, so it can't overlap a draw.
            return;
        }

        //ボタン押し待ち状態で無いなら
        if (!IsState(StatePushWait))
        {
            // The spin costs nothing and draws nothing; StateBoxRotProduction returns to push-wait
            // after 1 second.
            return;
        }
        //ガチャ回転ステート初期化へ
        SetState(StateBoxRotProductionInit, StateBoxRotProduction, 0f);

        //ガチャ回転音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_SHUFFLE, false);

    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief 戻るボタン
	 */
    //--------------------------------------------------------------------------------
    public void ClickReturnBtn()
	{
        //ボタンを押せない状態だったら
        if (!IsBtnActive())
        {
            // Return is refused mid-animation because IsBtnActive requires StatePushWait.
            return;
        }

        //戻る
        ReturnScene();

        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
    }

	//--------------------------------------------------------------------------------
	/**
	 * @brief ポイントを獲得ボタン
	 */
    //--------------------------------------------------------------------------------
    public void ClickGetPointBtn()
	{
        //ボタンを押せない状態だったら
        if (!IsBtnActive())
        {
            // Passes this class's own handlers, so a finished offer refreshes the point display
            // through UpdateHavePoint.
            return;
        }

        //ポイント数表示をUPDATE
        GetPoint(CompleteVideoAd, UpdateHavePoint);

        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief ポイントを獲得する
	 * @param[in] AdManager.CompleteVideoAdCallBack 広告視聴成功時の代理関数
	 * @param[in] System.Action ポイント取得ブラウザ終了時の代理関数
	 */
    //--------------------------------------------------------------------------------
    public void GetPoint(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        //代理関数の保存
        this.completeVideoAd = _completeVideoAd;
        // Both delegates are stored, but only _updateHavePoint is passed to PointGetManager, as
        // the callback when its dialog ends.
        this.updateHavePoint = _updateHavePoint;

        //ポイント獲得ダイアログ開く
        SingletonCustom<PointGetManager>.Instance.OpenDialog(_updateHavePoint);
    }


    //--------------------------------------------------------------------------------
    /**
	 * @brief 所持ポイントの表示を更新
	 */
    //--------------------------------------------------------------------------------
    public void UpdateHavePoint()
    {
        // Used as the callback when the point offer dialog closes, so points earned there appear
        // on the counter.
        Debug.Log("所持ポイント表示更新");

        //所持ポイント表示更新
        havePointDisplay.UpdateDisplay();
    }



    //================================================================================
    // 判定
    //================================================================================
    //--------------------------------------------------------------------------------
    /**
	 * @brief ボタンを押せるか判定
	 */
    //--------------------------------------------------------------------------------
    private bool IsBtnActive()
    {
       // Requires both conditions: this layer on top, and the screen waiting for input. Every
       // click handler gates on this.
       return (IsActive() && IsState(StatePushWait));
    }

    //--------------------------------------------------------------------------------
    /**
	 * @brief 取得したアイテムのレア度を取得
	 */
    //--------------------------------------------------------------------------------
    public GameDataParams.Rarity GetRarity()
    {
        // Reflects only the latest bat draw, because uniform draws don't assign rarity.
        return rarity;
    }
}
