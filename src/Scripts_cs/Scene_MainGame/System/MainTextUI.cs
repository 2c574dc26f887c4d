/*
 * Shows the large centre-screen call text. ShowTextEffect picks the text from TEXT_STR, restarts a
 * grow-in animation, plays the matching voice from TEXT_VOICE, and can schedule its own hide.
 * HideTextEffect stops the animation and hides the object. Both arrays are indexed by the numeric
 * TextType. The last shown type is kept and returned by GetTextType even after hiding.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// 画面中央の大きな文字演出(プレイボール、ストライク等)を管理するクラス
/// </summary>
public class MainTextUI : SingletonCustom<MainTextUI>
{
    /// <summary>
    /// 文字演出の種類
    /// </summary>
    public enum TextType
    {
        /// <summary>
        /// The order must match TEXT_STR and TEXT_VOICE, each with 14 entries; a member added
        /// without both entries makes ShowTextEffect throw.
        /// </summary>
        PLAY_BALL = 0,
        STRIKE,
        BALL,
        OUT,
        FOUL,
        FOUR_BALL,
        ONE_BASE_HIT,
        TWO_BASE_HIT,
        THREE_BASE_HIT,
        HOMERUN,
        BATTER_OUT,
        DOUBLE_PLAY,
        CHANGE,
        GAME_SET,
    }

    [SerializeField, Header("文字演出オブジェクト")]
    private GameObject textEffectObj;

    [SerializeField, Header("文字演出テキスト")]
    private TextMeshPro textEffect;

    /// <summary>
    /// 文字演出ごとの表示文字(TextTypeの順)
    /// </summary>
    private readonly string[] TEXT_STR = new string[]
    {
        "プレイボール",
        "ストライク",
        "ボール",
        "アウト",
        "ファウル",
        "フォアボール",
        "ヒット",
        "ツーベース",
        "スリーベース",
        "ホームラン",
        "バッターアウト",
        "ダブルプレー",
        "チェンジ",
        "ゲームセット",
    };

    /// <summary>
    /// 文字演出ごとのボイス(TextTypeの順)
    /// </summary>
    private readonly AudioManager.VOICE_GIRL_INDEX[] TEXT_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
    {
        AudioManager.VOICE_GIRL_INDEX.PLAY_BALL,
        AudioManager.VOICE_GIRL_INDEX.STRIKE,
        AudioManager.VOICE_GIRL_INDEX.BALL,
        AudioManager.VOICE_GIRL_INDEX.OUT,
        AudioManager.VOICE_GIRL_INDEX.FOUL,
        AudioManager.VOICE_GIRL_INDEX.FOUR_BALL,
        AudioManager.VOICE_GIRL_INDEX.HIT,
        AudioManager.VOICE_GIRL_INDEX.TWO_BASE,
        AudioManager.VOICE_GIRL_INDEX.THREE_BASE,
        AudioManager.VOICE_GIRL_INDEX.HOMERUN,
        AudioManager.VOICE_GIRL_INDEX.BATTER_OUT,
        AudioManager.VOICE_GIRL_INDEX.DOUBLE_PLAY,
        AudioManager.VOICE_GIRL_INDEX.CHANGE,
        AudioManager.VOICE_GIRL_INDEX.GAME_SET,
    };

    /// <summary>
    /// 演出の出現時間
    /// </summary>
    private const float SHOW_ANIM_TIME = 0.3f;

    /// <summary>
    /// 最後に表示した文字演出の種類(非表示後も保持)
    /// </summary>
    private TextType textType = TextType.PLAY_BALL;

    void Awake()
    {
        // Keeps the text hidden until the first ShowTextEffect.
        textEffectObj.SetActive(false);
    }

    /// <summary>
    /// 文字演出を表示する
    /// </summary>
    /// <param name="_type">文字演出の種類</param>
    /// <param name="_showTime">自動で消すまでの時間(0以下なら消さない)</param>
    public void ShowTextEffect(TextType _type, float _showTime = 0.0f)
    {
        // A hide timer still pending from an earlier call is cancelled next, so it cannot remove
        // this new text early. For example, if A is shown for 2 s and B is shown 1 s later with no
        // time, B stays on screen.
        textType = _type;

        //前の演出の自動非表示を解除
        CancelInvoke(nameof(HideTextEffect));

        textEffect.text = TEXT_STR[(int)_type];

        //拡大しながら出現
        iTween.Stop(textEffectObj);
        // The scale is zeroed before activating, so no full-size frame flashes. Stopping the old
        // tween first keeps it from fighting the new one.
        textEffectObj.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        textEffectObj.SetActive(true);
        iTween.ScaleTo(textEffectObj, iTween.Hash(
            "x", 1.0f,
            "y", 1.0f,
            "time", SHOW_ANIM_TIME,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutBack
            )
        );

        //審判のコール
        AudioManager.Instance.VoicePlay(TEXT_VOICE[(int)_type]);

        // With 0 or less the text stays until HideTextEffect or another timed show. With 1.5, it
        // hides 1.5 s after the call, and the 0.3 s grow counts toward that time.
        if (_showTime > 0.0f)
        {
            Invoke(nameof(HideTextEffect), _showTime);
        }
    }

    /// <summary>
    /// 文字演出を非表示にする
    /// </summary>
    public void HideTextEffect()
    {
        // Cancelling here means a manual hide also removes a pending timer. Stopping the tween
        // keeps the next show from inheriting a half-finished scale.
        CancelInvoke(nameof(HideTextEffect));
        iTween.Stop(textEffectObj);
        textEffectObj.SetActive(false);
    }

    /// <summary>
    /// 最後に表示した文字演出の種類を返す
    /// </summary>
    public TextType GetTextType()
    {
        // Returns PLAY_BALL until the first ShowTextEffect.
        return textType;
    }
}
