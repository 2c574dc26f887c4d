/*
 * Holds the pitcher object and, at Start, dresses it in the uniform of the player who is not
 * batting. It also hands the object and its position to other code.
 */
using UnityEngine;

/// <summary>
/// ピッチャーの管理を行う処理
/// </summary>
public class PitcherManager : SingletonCustom<PitcherManager>
{
    [SerializeField, Header("ピッチャーオブジェクト")]
    private GameObject pitcherObj;

    //レンダラーキャッシュ
    private Renderer pitcherRenderer;

    #region// Unityイベント
    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        //ユニフォーム切り替え
        SetUniform();
    }
    #endregion

    #region// 外部関数
    /// <summary>
    /// ユニフォームを守備側チームのユニフォームに切り替える
    /// </summary>
    public void SetUniform()
    {
        // The renderer is looked up on the first call only. Below, player 0 attacking means player
        // 1 defends, so player 1's saved uniform is used, and the reverse.
        if (pitcherRenderer == null)
        {
            pitcherRenderer = pitcherObj.transform.GetComponent<Renderer>();
        }

        //ピッチャーは守備側なので攻撃側でないプレイヤーのユニフォーム
        if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0)
            pitcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(1));
        else
            pitcherRenderer.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0));
    }

    /// <summary>
    /// キャラクターのポジション取得
    /// </summary>
    public Vector3 GetCharaPos()
    {
        return pitcherObj.transform.position;
    }

    /// <summary>
    /// キャラクターオブジェクトを返す
    /// </summary>
    public GameObject GetCharaObj()
    {
        return pitcherObj;
    }
    #endregion
}
