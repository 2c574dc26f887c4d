/*
 * Keeps the catcher lined up on X with a pitched ball within local ±2, tweens it back to a stored
 * X on reset, and dresses it in the fielding player's uniform based on who bats in the current
 * half inning.
 */
using UnityEngine;

/// <summary>
/// キャッチャーの管理を行う処理
/// </summary>
public class CatcherManager : SingletonCustom<CatcherManager>
{
    [SerializeField, Header("キャッチャーオブジェクト")]
    private GameObject catcherObj;
    [SerializeField, Header("BallManager")]
    private BallManager ballManager;

    //レンダラーキャッシュ
    private Renderer catcherRenderer;

    /// <summary>
    /// 初期化終了時のポジション
    /// </summary>
    private Vector3 initPos = Vector3.zero;

    #region// Unityイベント
    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        //キャッシュ
        catcherRenderer = catcherObj.transform.GetComponent<Renderer>();

        //終了時のポジションを保持
        initPos = SingletonCustom<MoveChangeAnim>.Instance.GetInitChacherPos();

        //ユニフォーム切り替え
        SetUniform();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Tracking runs only while the ball is THROWING; iTween.Stop first cancels any InitCatcher
        // tween so it cannot pull the catcher back during the pitch.
        if (ballManager.GetBallState() == BallManager.BallState.THROWING)
        {
            iTween.Stop(catcherObj);

            //投げられたボールの位置から追跡
            catcherObj.transform.SetPositionX(ballManager.GetBall().transform.position.x);

            //キャッチャーの場合は可動域を少し広くする
            if (catcherObj.transform.localPosition.x < -2f)
            {
                // World X is copied from the ball, then clamped in local space, e.g. a ball at
                // local x 3 leaves the catcher at 2.
                catcherObj.transform.SetLocalPositionX(-2);
            }
            else if (catcherObj.transform.localPosition.x > 2f)
            {
                catcherObj.transform.SetLocalPositionX(2);
            }
        }
    }
    #endregion

    #region// 外部関数
    /// <summary>
    /// キャッチャーのオブジェクトを初期化する処理
    /// </summary>
    public void InitCatcher()
    {
        // Only local X is tweened, linearly over 0.3 seconds, so Y and Z stay where they are.
        iTween.MoveTo(catcherObj, iTween.Hash("x", initPos.x, "delay", 0, "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal", true));
    }


    /// <summary>
    /// ユニフォームをGameDataに代入されているNoに対応するユニフォームに切り替える
    /// </summary>
    public void SetUniform()
    {
        //キャッチャーは攻守交代によって変わる
        //裏の回で表ならプレイヤー１(相手側) 裏ならプレイヤー２(自分側)
        if (SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP)
        {
            // The catcher belongs to the fielding side: if player 0 bats in this half, player 1's
            // uniform is used, otherwise player 0's. catcherRenderer must already be cached, which
            // Start does before calling this.
            if (SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP) == 0)
                catcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(1));
            else
                catcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0));
        }
        else
        {
            if (SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM) == 0)
                catcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(1));
            else
                catcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0));
        }
    }
    #endregion

    #region// 順次追加
    /// <summary>
    /// キャラクターのポジション取得
    /// </summary>
    public Vector3 GetCharaPos()
    {
        // World position, read every frame by the name labels for placement and distance scaling.
        return catcherObj.transform.position;
    }

    /// <summary>
    /// キャラクターオブジェクトを返す
    /// </summary>
    /// <returns></returns>
    public GameObject GetCharaObj()
    {
        return catcherObj;
    }
    #endregion
}
