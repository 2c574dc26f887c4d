/*
 * Keeps a catcher object lined up with the ball. While MiniGameBallManager reports THROWING, each
 * frame cancels any tween on the catcher and copies the ball's world x, clamped to a local band.
 * InitCatcher tweens it back to its anchor's x. Enabling the object reapplies uniform material 0.
 */
using UnityEngine;

public class MiniGameCatcherManager : SingletonCustom<MiniGameCatcherManager>
{
    // ============== //
    // Serialize Send //
    // ============== //
    [Header("キャッチャーオブジェクト")]
    [SerializeField]
    private GameObject catcherObj = default;

    [Header("キャッチャー初期位置アンカー")]
    [SerializeField]
    private Transform catcherInitAnchor = default;

    #region UnityEvent
    private void OnEnable()
    {

        // ユニフォーム設定処理
        SetUniform();
    }
    private void Update()
    {
        // プレイヤーの投球中はキャッチャーの座標を更新
        if (SingletonCustom<MiniGameBallManager>.Instance.GetBallState() == MiniGameBallManager.BallState.THROWING)
        {
            // Stopping the tween first keeps a return move started by InitCatcher from pulling the
            // catcher away from the ball in the same frame.
            iTween.Stop(catcherObj);
            catcherObj.transform.SetPositionX(SingletonCustom<MiniGameBallManager>.Instance.GetBall().transform.position.x);

            // The clamp runs in local space after a world-space copy, so a ball whose x maps to
            // local 2.0 leaves the catcher at 1.5.
            if (catcherObj.transform.localPosition.x < -1.5f)
            {
                catcherObj.transform.SetLocalPositionX(-1.5f);
            }
            else if (catcherObj.transform.localPosition.x > 1.5f)
            {
                catcherObj.transform.SetLocalPositionX(1.5f);
            }
        }
    }
    #endregion

    /// <summary>
    /// キャッチャー初期化処理
    /// </summary>
    public void InitCatcher()
    {
        // Only x is animated, linearly over 0.3 seconds; y and z keep their current values.
        iTween.MoveTo(catcherObj, iTween.Hash("x", catcherInitAnchor.position.x,
                                               "delay", 0,
                                               "time", 0.3f,
                                               "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// ユニフォーム設定処理
    /// </summary>
    public void SetUniform()
    {
        catcherObj.transform.GetComponent<Renderer>().material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(0);
    }

    /// <summary>
    /// キャラ座標取得
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCharaPos()
    {
        return catcherObj.transform.position;
    }
}
