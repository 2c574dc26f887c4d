/*
 * While enabled, pulses the object's scale around its scale at enable time, and restores that
 * scale on disable.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを拡縮させて目立たせる(有効な間だけ)
/// </summary>
public class ObjectStress : MonoBehaviour
{
    [SerializeField, Header("拡大率")]
    private float stressScale = 0.1f;
    [SerializeField, Header("周期(秒)")]
    private float stressTime = 1.0f;

    private Vector3 baseScale;
    private float elapsedTime;

    private void OnEnable()
    {
        // 有効になった時の大きさを基準にする
        baseScale = transform.localScale;
        elapsedTime = 0f;
    }

    private void OnDisable()
    {
        transform.localScale = baseScale;
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        // One rise and fall takes stressTime seconds; with stressScale 0.1 the scale peaks at 1.1
        // times the base.
        transform.localScale = baseScale * (1f + stressScale * Mathf.PingPong(elapsedTime * 2f / stressTime, 1f));
    }
}
