/*
 * Fills in and shows the results panel when MiniGameManager enters RESULT. It writes the ball
 * manager's score and the saved point total, then picks a face, line and voice from the ball's hit
 * type. Results of 20 and 30 draw from the losing list, 300 and 500 draw from the winning list and
 * add a win effect, and 50 and 100 use fixed lines. The panel is hidden at start and on every
 * re-enable, and disabling the object hides the character's speech.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ミニゲームリザルト管理用クラス
/// </summary>
public class MiniGameResultManager : SingletonCustom<MiniGameResultManager>
{
    // ============== //
    // Serialize Send //
    // ============== //
    [Header("リザルトオブジェクト")]
    [SerializeField]
    private GameObject resultObj = default;

    [Header("スコアテキスト")]
    [SerializeField]
    private TextMeshPro scoreText = default;

    [Header("キャラアンカー")]
    [SerializeField]
    private Transform charaAnchor = default;

    [Header("所持ポイントテキスト")]
    [SerializeField]
    private TextMeshPro pointText = default;

    /// <summary>
    /// Winning lines for the 300 and 500 results. ShowResult maps indices 0 to 2 to GOOD_0 to
    /// GOOD_2, so any change here must match that switch.
    /// </summary>
    private string[] wordList_0 = {
        "どうだ！",
        "やったぜ！",
        "ナイス！"
    };

    /// <summary>
    /// Losing lines for the 20 and 30 results; indices 0 to 2 pair with voices BAD_0 to BAD_2 in
    /// ShowResult.
    /// </summary>
    private string[] wordList_1 = {
        "次こそは…！",
        "どんまい！",
        "あぁ…",
    };

    #region UnityEvent
    /// <summary>
    /// 最初に呼ばれる関数
    /// </summary>
    private void Start()
    {
        HideResult();
    }

    /// <summary>
    /// シーン切り替えで有効化された際に呼ばれる関数
    /// </summary>
    private void OnEnable()
    {
        // Calling Start from OnEnable hides the panel again on every re-enable, not only on first
        // activation.
        Start();
    }

    /// <summary>
    /// 無効化された際に呼ばれる関数
    /// </summary>
    private void OnDisable()
    {
        // セリフ非表示
        SingletonCustom<CharacterManager>.Instance.HideWord();
    }
    #endregion

    /// <summary>
    /// リザルト表示処理
    /// </summary>
    public void ShowResult()
    {
        // スコア反映
        scoreText.text = SingletonCustom<MiniGameBallManager>.Instance.GetPointNum() + "P";

        // 所持ポイント反映
        pointText.text = GameSaveData.GetHavePoint() + "P";

        // faceNo is the shared index into a word list and its matching voice case. Integer
        // Random.Range excludes the upper bound, so a three-entry list yields 0, 1 or 2.
        var faceNo = 0;
        // Stays NORMAL, with no line or voice, if the hit type matches none of the cases below.
        var faceType = CharacterManager.FaceType.NORMAL;
        switch (SingletonCustom<MiniGameBallManager>.Instance.GetHitType())
        {
            case MiniGameBallManager.HitType.POINT_20:
                faceType = CharacterManager.FaceType.SP_3;
                faceNo = Random.Range(0, wordList_1.Length);
                SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[faceNo], 0);
                // The voice follows the chosen line; for example, index 1 shows the second losing
                // line and plays BAD_1.
                switch (faceNo)
                {
                    case 0:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
                        break;
                    case 1:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                        break;
                    case 2:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                        break;
                }
                break;
            case MiniGameBallManager.HitType.POINT_30:
                // Uses the same losing lines and voices as the 20-point case, but with face SP_2
                // instead of SP_3.
                faceType = CharacterManager.FaceType.SP_2;
                faceNo = Random.Range(0, wordList_1.Length);
                SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[faceNo], 0);
                switch (faceNo)
                {
                    case 0:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
                        break;
                    case 1:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                        break;
                    case 2:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                        break;
                }
                break;
            case MiniGameBallManager.HitType.POINT_50:
                faceType = CharacterManager.FaceType.NORMAL;
                SingletonCustom<CharacterManager>.Instance.ShowWord("まぁまぁだな", 0);
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.NORMAL_0);
                break;
            case MiniGameBallManager.HitType.POINT_100:
                faceType = CharacterManager.FaceType.SP_1;
                SingletonCustom<CharacterManager>.Instance.ShowWord("いただき！", 0);
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
                break;
            case MiniGameBallManager.HitType.POINT_300:
                faceType = CharacterManager.FaceType.SP_0;
                faceNo = Random.Range(0, wordList_0.Length);
                SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[faceNo], 0);
                switch (faceNo)
                {
                    case 0:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
                        break;
                    case 1:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
                        break;
                    case 2:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                        break;
                }
                // Only the 300 and 500 results trigger LayoutManager's win effect.
                SingletonCustom<LayoutManager>.Instance.PlayWinEffect();
                break;
            case MiniGameBallManager.HitType.POINT_500:
                faceType = CharacterManager.FaceType.SP_0;
                faceNo = Random.Range(0, wordList_0.Length);
                SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[faceNo], 0);
                switch (faceNo)
                {
                    case 0:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
                        break;
                    case 1:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
                        break;
                    case 2:
                        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                        break;
                }
                SingletonCustom<LayoutManager>.Instance.PlayWinEffect();
                break;
        }

        // キャラ表示
        SingletonCustom<CharacterManager>.Instance.Show(1, charaAnchor.position, faceType);

        // リザルト表示
        resultObj.SetActive(true);
    }

    /// <summary>
    /// リザルト非表示処理
    /// </summary>
    public void HideResult()
    {
        // Called from Start and OnEnable, so the panel stays hidden until ShowResult activates it.
        resultObj.SetActive(false);
    }

    /// <summary>
    /// タイトルへ戻るボタンが押された際に呼ばれる処理
    /// </summary>
    public void ClickTitleButton()
    {
        // フェード中は処理しない
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        // シーン切り替え処理
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
