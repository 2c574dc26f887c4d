/*
 * Shows an interim score screen for a fixed time, then hides it and runs a one-shot callback.
 * Start hides the panel and creates, under it, a score prefab loaded from Resources by inning
 * count (3 gives "3InningInterimReport"). ShowInterimReport refreshes the scores, shows the panel
 * and ads, and schedules HideInterimReport after SHOW_DIALOG_TIME (3 s). HideInterimReport runs
 * and clears the callback, reverses the ad changes and tells MainGameManager the report is no
 * longer shown.
 */
using UnityEngine;

/// <summary>
/// 途中経過管理クラス
/// </summary>
public class InterimReportManager : SingletonCustom<InterimReportManager>
{
    //途中経過オブジェクト
    [SerializeField, Header("途中経過オブジェクト")]
    private GameObject InterimReportObj;

    //途中経過テキスト
    [SerializeField, Header("途中経過テキスト")]
    private GameObject InterimReportText;

    //イニング数スコアオブジェクト
    InterimReportScore inningScoreObj;

    //表示した時の処理
    System.Action callBackMethod;

    //時間
    const float SHOW_DIALOG_TIME = 3.0f;

    // Start is called before the first frame update
    void Start()
    {
        //途中経過オブジェクト(念のため)
        InterimReportObj.SetActive(false);

        //イニング数スコアオブジェクトを呼び出す
        if (inningScoreObj == null)
        {
            //イニング数スコアオブジェクト
            inningScoreObj = InterimReportScore.Instantiate(Resources.Load<InterimReportScore>(GameSaveData.GetSelectInningNum() + "InningInterimReport"), InterimReportObj.transform);
            // Local origin with z −1, the same placement ShowInterimReport restores each time.
            inningScoreObj.transform.SetLocalPosition(0.0f, 0.0f, -1.0f);
            //スコア初期化
            inningScoreObj.InitScore();
        }
    }

    /// <summary>
    /// 途中経過表示
    /// </summary>
    /// <param name="_callback"></param>
    public void ShowInterimReport(System.Action _callback)
    {
        //親オブジェクトを途中経過にする
        inningScoreObj.transform.parent = InterimReportObj.transform;
        // The score object is re-parented and re-placed on every call, so it is back on this panel
        // even if code that got it through GetScoreObj moved it.
        inningScoreObj.transform.SetLocalPosition(0.0f, 0.0f, -1.0f);

        //スコアを更新して表示する
        inningScoreObj.UpdateInterimReportScore();

        //途中経過の画面を表示する
        InterimReportObj.SetActive(true);

        //コールバック登録
        callBackMethod = _callback;

        //一定時間後に非表示
        Invoke(nameof(HideInterimReport), SHOW_DIALOG_TIME);

        // The heading's Y depends on inning count: 487.2 for 3 or 5 innings, 571.0 for any other
        // count.
        if(GameSaveData.GetSelectInningNum() == 3 || GameSaveData.GetSelectInningNum() == 5)
        {
            //文字が上に行き過ぎないように調整
            InterimReportText.transform.SetLocalPositionY(487.2f);
        }
        else
        {
            //文字が上に行き過ぎないように調整
            InterimReportText.transform.SetLocalPositionY(571.0f);
        }
        //広告
        AdManager.Instance.ShowNativeAd(2, true);

        //対戦モード以外はバナー表示
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //下部にバナー表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
        }
    }
    /// <summary>
    /// 途中経過非表示
    /// </summary>
    private void HideInterimReport()
    {
        //途中経過オブジェクトを非表示にする
        InterimReportObj.SetActive(false);

        //イニング終了コールバックがあるなら実行する
        if (callBackMethod != null)
        {
            //処理実行
            callBackMethod.Invoke();
            //処理解除
            callBackMethod = null;
        }

        //広告
        AdManager.Instance.ShowNativeAd(2, false);

        // Only outside MULTI mode, matching the banner shown in ShowInterimReport.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //バナー表示を戻す
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        }

        // Cleared last, after the callback and ad changes have run.
        MainGameManager.Instance.SetShowInterimReport(false);
    }

    public InterimReportScore GetScoreObj()
    {
        // Score object created in Start; null if read before Start has run.
        return inningScoreObj;
    }
}
