using UnityEngine;

/// <summary>
/// ホームラン演出スクリプトクラス
/// </summary>
public class HomerRunEffectScript : MonoBehaviour
{
    //各文字
    [SerializeField, Header("各文字")]
    private ParticleSystem[] textEffect;

    // Start is called before the first frame update
    void Start()
    {
        //要素分繰り返し
        for (int i = 0;i < textEffect.Length;i++)
        {
            //移動させる
            iTween.MoveTo(textEffect[i].gameObject, iTween.Hash("x", textEffect[i].transform.localPosition.x - 900.0f, "delay", i * 0.075f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
    }
}
