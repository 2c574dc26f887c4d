/*
 * Plays a timed banner that shows the single-mode area number. Show restarts the main game music
 * if it is not already playing, then pops the background open. The title and number bounce and
 * scale in, the whole object fades out at 1.5 s, and at 2.0 s the close callback runs and the
 * object destroys itself.
 */
using UnityEngine;


public class EffectAreaNum : MonoBehaviourExtension {
    #region Field
    [SerializeField, Header("背景")]
    private Transform background = null;

    [SerializeField, Header("エリアタイトル　ルート")]
    private GameObject objRootAreaTitle = null;
    [SerializeField, Header("エリア数　ルート")]
    private GameObject objRootAreaNum = null;

    [SerializeField, Header("エリアタイトル テキスト")]
    private TextMesh textAreaTitle = null;
    [SerializeField, Header("エリア数　テキスト")]
    private TextMesh textAreaNum = null;

    private CloseMethod closeMethod = null;
    #endregion Field

    #region Method
    /// <summary>
    /// エリア数演出表示
    /// </summary>
    /// <param name="_close_method"></param>
    public void Show(CloseMethod _close_method) {
        this.closeMethod = _close_method;

        // The BGM is switched only when MAIN_GAME is not already playing, so a banner shown
        // mid-game does not restart the track.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME)) {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true);
        }

        this.textAreaNum.text = SingletonCustom<MainGameManager>.Instance.SingleAreaNum.ToString();

        // The background starts collapsed to zero height and opens to full height over 0.5 s.
        this.background.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        iTween.ScaleTo(this.background.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                ));


        // Both roots use the title root's starting y as their base, so the number root ends up
        // aligned to that height too.
        float text_y = this.objRootAreaTitle.transform.localPosition.y;

        iTween.MoveTo(this.objRootAreaTitle,
            iTween.Hash(
                iTween.PARAM_LIST.Y, text_y + 40.0f,
                iTween.PARAM_LIST.TIME, 0.1f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
                ));

        iTween.MoveTo(this.objRootAreaNum,
            iTween.Hash(
                iTween.PARAM_LIST.Y, text_y + 40.0f,
                iTween.PARAM_LIST.TIME, 0.1f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
                ));

        // The drop back runs at 0.15 s, after the 0.1 s lift has finished. Both roots bounce back
        // down over 0.5 s, and the title starts 0.05 s later than the number.
        this.WaitAfterExec(0.15f, () => {
            iTween.MoveTo(this.objRootAreaTitle,
                iTween.Hash(
                    iTween.PARAM_LIST.Y, text_y,
                    iTween.PARAM_LIST.DELAY, 0.05f,
                    iTween.PARAM_LIST.TIME, 0.5f,
                    iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
                    ));

            iTween.MoveTo(this.objRootAreaNum,
                iTween.Hash(
                    iTween.PARAM_LIST.Y, text_y,
                    iTween.PARAM_LIST.TIME, 0.5f,
                    iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
                    ));
        });

        // The texts start at zero x and y scale so they grow in during the lift and bounce.
        this.textAreaTitle.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        this.textAreaNum.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

        iTween.ScaleTo(this.textAreaTitle.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.X, 1.0f,
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, 0.25f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
                ));

        iTween.ScaleTo(this.textAreaNum.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.X, 1.0f,
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, 0.25f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
                ));

        WaitAfterExec(1.5f, () => {
            // The fade runs from 1.5 s to 2.0 s and ends exactly when the 2.0 s step destroys the
            // object.
            iTween.ColorTo(this.gameObject,
                iTween.Hash(
                    iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0f),
                    iTween.PARAM_LIST.TIME, 0.5f
                    ));
        });

        WaitAfterExec(2.0f, () => {
            // The callback runs before Destroy. Both happen in the same frame, and Unity removes
            // the object only at the end of that frame.
            if (this.closeMethod != null) {
                this.closeMethod();
            }

            Destroy(this.gameObject);
        });
    }
    #endregion Method

    #region EventMethod
    public delegate void CloseMethod();
    #endregion EventMethod
}
