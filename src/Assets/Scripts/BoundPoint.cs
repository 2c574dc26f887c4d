using UnityEngine;


/// <summary>
/// ボールがバウンドした位置を差し示す処理
/// </summary>
public class BoundPoint : MonoBehaviourExtension
{
    /// <summary>
    /// 初期スケール保持
    /// </summary>
    private Vector3 defScale;

    /// <summary>
    /// マテリアルのキャッシュ用
    /// </summary>
    private Material mat;

    /// <summary>
    /// 波紋演出
    /// </summary>
    public void SetWave()
    {
        // Stops any running tween so each ripple restarts from full scale and opaque white.
        iTween.Stop(gameObject);
        transform.localScale = defScale;
        mat.SetColor("_Color", Color.white);
        // Fades alpha to zero over 0.5 seconds.
        iTween.ColorTo(gameObject, new Color(1f, 1f, 1f, 0f), 0.5f);
    }

    #region// UnityEvent
    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        defScale = transform.localScale;
        // Accessing .material gives this object its own instance, so the color change affects only
        // this marker. SetWave must not run before Start.
        mat = GetComponent<MeshRenderer>().material;
    }
    #endregion
}
