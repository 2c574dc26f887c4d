/*
 * Plays one rule-call effect, such as net, out or serve miss, then destroys itself and runs a
 * callback once its animation has finished.
 */
using UnityEngine;

public class EffectRuleText : MonoBehaviourExtension {
    #region Enum
    [System.Serializable, SerializeField]
    public enum Type {
        /// <summary>
        /// Each value is used directly as an index into arrayAnim and arrayObjSprite, so both
        /// arrays need one entry per value, in this order.
        /// </summary>
        NET, //ネット
        OUT, //アウト
        DEUCE, //デュース
        MATCH_POINT, //マッチポイント
        SERVE_MISS, //サーブミス
    }
    #endregion Enum

    #region Field
    [SerializeField, Header("アニメーション")]
    private Animation[] arrayAnim;

    [SerializeField, Header("画像")]
    private GameObject[] arrayObjSprite;

    [SerializeField, Header("アウトテキスト")]
    private TextMesh textOut;
    #endregion Field

    #region Method
    public void Show(Type _type, CloseMethod _close_method) {
        // NET, OUT and SERVE_MISS play the bad-shot sound, and OUT also calls OnPointEnter. DEUCE
        // and MATCH_POINT play no sound here.
        switch (_type) {
            case Type.NET:
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOT_BAD, false);
                break;

            case Type.OUT:
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOT_BAD, false);
                SingletonCustom<MainGameManager>.Instance.OnPointEnter();
                break;

            case Type.SERVE_MISS:
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOT_BAD, false);
                break;
        }

        this.closeMethod = _close_method;

        this.arrayObjSprite[(int)_type].SetActive(true);
        this.arrayAnim[(int)_type].Play();

        // The wait is the clip length plus 0.5 s. For example, a 1.2 s clip closes after 1.7 s.
        this.WaitAfterExec(this.arrayAnim[(int)_type].clip.length + 0.5f, () => {
            Destroy(this.gameObject);

            if (this.closeMethod != null) {
                this.closeMethod();
            }
        });
    }

    /// <summary>
    /// Sets the text shown on the OUT display.
    /// </summary>
    public void SetOutText(string _text) {
        this.textOut.text = _text;
    }
    #endregion Method

    #region EventMethod
    private CloseMethod closeMethod = null;

    public delegate void CloseMethod();
    #endregion EventMethod
}
