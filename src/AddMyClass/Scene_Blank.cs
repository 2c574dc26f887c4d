/*
 * Splash scene that starts fully covered by the fade sprite and fades it out. It then waits until
 * the audio manager reports its resources loaded and loads Scene_BaseBall.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Blank : MonoBehaviour
{

    [SerializeField, Header("フェード画像")]
    private tk2dSprite spFade;

    public void Start()
    {
        // フェード画像の取得
        Color _col = spFade.color;
        _col.a = 1.0f;
        spFade.color = _col;

        StartCoroutine(_Splash());
    }

    /// <summary>
    /// スプラッシュ表示
    /// </summary>
    private IEnumerator _Splash()
    {
        yield return new WaitForEndOfFrame();

        // 少しフェードアウトさせる
        {
            // Alpha drops by 0.025 per frame from 1, taking about 40 frames, and ends just above 0
            // rather than at 0.
            for (float frame = 1.0f; frame > 0; frame -= 0.025f)
            {
                var c = spFade.color;
                var alpha = frame;
                c.a = alpha;
                spFade.color = c;
                yield return new WaitForEndOfFrame();
            }
        }

        // SEの読み込みができたかどうか
        while (!SingletonCustom<AudioManager>.Instance.IsLoadResource)
        {
            yield return new WaitForEndOfFrame();
        }
        
        
        // Mainシーンへ移行
        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_BaseBall");

        yield break;
    }

}
