/*
 * Runs the school-series ad screen. On enable it shows the top and bottom banners, animates the
 * speech bubble and the ad panels into view, and registers LayerEnd as the current layer's close
 * callback with SceneManager. Four seconds later, Update starts shaking one random panel at
 * irregular intervals. Each panel button starts a coroutine that waits half a second and then
 * opens that app's store page from appUrl, indexed by APP_TYPE, so the enum order and the table
 * order must match. The back action, from either the button or the layer close callback, returns
 * to the title scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// タイトルで遷移先の大学系シリーズの、広告を表示するクラスを管理する
/// MonoBehaviourを継承して、MonoBehaviour.Start()やMonoBehaviour.Update()メソッドを利用できるように
/// </summary>
public class Scene_SchoolSeries : MonoBehaviour
{
    #region 列挙型の宣言
    /// <summary>
    /// アプリのタイプを判定
    /// </summary>
    public enum APP_TYPE
    {
        /// <summary>
        /// ドロップイレーサー
        /// </summary>
        DROP_ERASER = 0,
        /// <summary>
        /// ルーラーバトル
        /// </summary>
        RULER_BATTLE,
        /// <summary>
        /// イレーサーパーティー
        /// </summary>
        ERASER_PARTY,
        /// <summary>
        /// ゴルフオンデスク
        /// </summary>
        GOLF_ON_DESK,
        /// <summary>
        /// チョークダッシュDX
        /// </summary>
        CHALK_DASH_DX,
        /// <summary>
        /// 卓球オンデスク
        /// </summary>
        TABLETENNIS_ON_DESK,
        /// <summary>
        /// 文房具貸して
        /// </summary>
        PLEASE_LENDTOM,
    }
    #endregion
    #region プロパティ
    /// <summary>
    /// 広告パネル
    /// </summary>
    [SerializeField, Header("広告パネル")]
    private tk2dButtonController[] appPanel;
    /// <summary>
    /// 振動感覚
    /// </summary>
    private float vibrationInterval;
    /// <summary>
    /// 振動番号
    /// </summary>
    private int vibrationNo;
    /// <summary>
    /// 振動感覚修正
    /// </summary>
    private float VIBRATION_INTERVAL = 5.0f;
    /// <summary>
    /// 広告パネルの表示判定
    /// </summary>
    private bool isApperPanel;
    /// <summary>
    /// 吹き出し
    /// </summary>
    [SerializeField, Header("吹き出し")]
    private GameObject linesObj       = null;
    /// <summary>
    /// 遷移用URL
    /// </summary>
    private string urlString;
    /// <summary>
    /// URLテーブル
    /// </summary>
    private readonly string[] appUrl = new string[] { // 外部リンクURL
        "market://details?id=com.example.droperaser&hl=ja",
        "market://details?id=com.example.rulerbattle&hl=jp",
        "market://details?id=com.example.eraserparty&hl=ja",
        "market://details?id=com.example.golfondesk&hl=jp",
        "market://details?id=com.example.chalkdashdx&hl=jp",
        "market://details?id=com.example.tabletennisondesk&hl=jp",
        "market://details?id=com.example.pleaselendtome&hl=ja",
    };
    #endregion
    #region メソッド
    /// <summary>
    /// Called by SceneManager when the current layer is closed, for example by back input. The
    /// close type is ignored and the same path as the return button is taken.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // 戻るボタンを入力したとき
        ClickReturnBtn();
    }

    private void OpenLayer()
    {
        // Registers this instance's LayerEnd so IsActive can tell whether this screen owns the
        // current layer. OnEnable calls this every time the object is enabled.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        // Delegate equality matches both the method and the target instance, so this is true only
        // while this object's own LayerEnd is the current close callback. Otherwise it is false
        // and the callers ignore input.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /// <summary>
    /// 有効化時に呼ばれる
    /// </summary>
    private void OnEnable()
    {
        isApperPanel = false;
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);
        // Stopping first keeps tweens from an earlier enable from running alongside the new ones.
        iTween.Stop(linesObj);
        linesObj.transform.SetLocalScale(0.0f,0.0f,1.0f);
        // Grows from zero to full size, starting at 0.25 s and lasting 1 s, so it finishes at 1.25
        // s, which is the delay passed to _LinesObjScaling below.
        iTween.ScaleTo(linesObj, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 1.0f,
            iTween.PARAM_LIST.Y, 1.0f,
            iTween.PARAM_LIST.TIME, 1.0f,
            iTween.PARAM_LIST.DELAY, 0.25f));
        StartCoroutine(_LinesObjScaling(1.25f));
        for (int i = 0; i < appPanel.Length; i++)
        {
            iTween.Stop(appPanel[i].gameObject);
            // Panels start fully transparent and are faded in by the color tween that follows.
            appPanel[i].ColorA = 0.0f;
            appPanel[i].transform.SetEulerAnglesY(0.0f);
            appPanel[i].transform.SetEulerAnglesZ(0.0f);
            // Start times are staggered by index: panel 0 begins at 0.25 s, panel 1 at 0.35 s and
            // panel 3 at 0.55 s, each lasting 1 s, so the panels appear one after another.
            iTween.ColorTo(appPanel[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.COLOR, new Color(1.0f,1.0f,1.0f,1.0f),
                iTween.PARAM_LIST.TIME, 1.0f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                iTween.PARAM_LIST.DELAY, 0.25f + 0.1f * i));
            iTween.RotateFrom(appPanel[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, appPanel[i].transform.localRotation.y + 180.0f,
                iTween.PARAM_LIST.TIME, 1.0f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                iTween.PARAM_LIST.DELAY, 0.25f + 0.1f * i));
        }
        OpenLayer();
        // Random shaking stays off until this coroutine sets isApperPanel after 4 seconds, leaving
        // time for the entrance tweens.
        StartCoroutine(_OnApperPanel(4.0f));
    }

    private IEnumerator _LinesObjScaling(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Loops between scale 1.0 and 1.1, one second per direction, starting only after the
        // entrance scale has ended.
        iTween.ScaleTo(linesObj, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 1.1f,
            iTween.PARAM_LIST.Y, 1.1f,
            iTween.PARAM_LIST.TIME, 1.0f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine,
            iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
    }

    private IEnumerator _OnApperPanel(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        isApperPanel = true;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        if (isApperPanel)
        {
            // vibrationInterval starts at 0, so the first shake fires on the first frame after
            // isApperPanel becomes true.
            if (vibrationInterval <= 0.0f)
            {
                // ランダムで選ばれた広告パネルが揺れる
                vibrationNo = Random.Range(0, appPanel.Length);
                // Stopping the panel and zeroing its Z angle first means a shake cut off midway
                // does not leave the panel tilted when the new one starts.
                iTween.Stop(appPanel[vibrationNo].gameObject);
                appPanel[vibrationNo].transform.SetLocalEulerAnglesZ(0.0f);
                iTween.ShakeRotation(appPanel[vibrationNo].gameObject, iTween.Hash(
                    iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.Z, 5.0f,
                    iTween.PARAM_LIST.TIME, 1.0f));
                // 時間間隔をランダムにして広告パネルが揺れる感覚を不規則にする
                vibrationInterval = Random.Range(VIBRATION_INTERVAL, VIBRATION_INTERVAL * 1.5f);
            }
            else
            {
                // Counts down in seconds. The next shake fires on the first frame where the value
                // is zero or below, which is 5 to 7.5 seconds after the previous one.
                vibrationInterval -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// ルーラーバトルのボタンが押された時
    /// </summary>
    public void ClickRulerBattleBtn()
    {
        // レイヤー遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        // The coroutine runs up to its first wait immediately, so the sound below plays now and
        // the URL opens 0.5 s later.
        StartCoroutine(_OpenURL(APP_TYPE.RULER_BATTLE));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ゴルフオンデスクのボタンが押された時
    /// </summary>
    public void ClickGolfOnDeskBtn()
    {
        // レイヤー遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.GOLF_ON_DESK));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// イレーサーパーティーのボタンが押された時
    /// </summary>
    public void ClickEraserPartyBtn()
    {
        // レイヤー遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.ERASER_PARTY));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// チョークダッシュDXのボタンが押された時
    /// </summary>
    public void ClickChalkDashDxBtn()
    {
        // レイヤー遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.CHALK_DASH_DX));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ドロップイレーサーのボタンが押された時
    /// </summary>
    public void ClickDropEraserBtn()
    {
        // レイヤー遷移中に入力が
        if (!IsActive())
        {
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.DROP_ERASER));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 卓球オンデスクのボタンが押された時
    /// </summary>
    public void ClickTableTennisOnDeskBtn()
    {
        // シーン遷移中に入力が
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            // This button and the next one check only the scene fade flag, not whether this screen
            // owns the current layer.
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.TABLETENNIS_ON_DESK));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 文房具貸してのボタンが押された時
    /// </summary>
    public void ClickPleaseLendtomBtn()
    {
        // シーン遷移中に入力が
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        StartCoroutine(_OpenURL(APP_TYPE.PLEASE_LENDTOM));
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 0.5秒経ってURLを開く
    /// </summary>
    private IEnumerator _OpenURL(APP_TYPE _app)
    {
        yield return new WaitForSeconds(0.5f);
        // Casting the enum gives the table index; for example, GOLF_ON_DESK is 3, which selects
        // the fourth entry.
        urlString = appUrl[(int)_app];
        if (Define.IsEnglishLanguage())
        {
            // Swaps the language parameter hl=jp for hl=en in English mode. Replace returns a
            // string with no hl=jp unchanged.
            urlString = urlString.Replace("hl=jp", "hl=en");
        }
        Application.OpenURL(urlString);
    }

    /// <summary>
    /// 戻るボタンが押された時
    /// </summary>
    public void ClickReturnBtn()
    {
        // Also reached through LayerEnd, so the same ownership check covers both the on-screen
        // button and back input.
        if (!IsActive())
        {
            return;
        }
        // Leaves this screen for the title scene and plays the common button sound.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion
}
