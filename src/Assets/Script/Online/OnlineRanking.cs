/*
 * Controls the ranking screen: it shows the frame, fetches the weekly ranking from the
 * NiftyNetwork singleton and builds an OnlineDailyRanking panel under dailyParent from the result.
 * Every request is skipped while GetAccessFlg reports a call in progress. Before each weekly
 * request, any earlier panel is hidden. On success a new panel is instantiated, linked back to
 * this component and given the player's own rank and the rank array, and the ranking help is shown
 * once, guarded by a PlayerPrefs flag. Show also saves the scene's current state and switches it
 * to RANKING.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRanking : MonoBehaviour {

    public Color[] RankingColor;

    [SerializeField]
    private Scene_Online sceneOnline;

    [SerializeField]
    private GameObject Frame;

    [SerializeField]
    private GameObject buttonFrame;

    [SerializeField]
    private OnlineDailyRanking weeklyRanking;

    /// <summary>
    /// The panel currently shown, cloned from the weeklyRanking prefab; it is null until the first
    /// successful fetch.
    /// </summary>
    private OnlineDailyRanking onlineWeeklyRanking;


    private bool dailyAccess = false;

    private float updateInterval = 1f;

    [SerializeField]
    private GameObject dailyParent;

    [SerializeField]
    private OnlineRankingRewardListManager onlineRankingRewardListManager;

	/// <summary>
	/// Passed to CallGetWeeklyRanking to choose which ranking is fetched.
	/// </summary>
	public NiftyNetwork.RANKING_KIND rankingType;
    
    /// <summary>
    /// Start date reported with the most recently fetched ranking.
    /// </summary>
    public System.DateTime thisWeekStartData;

    /// <summary>
    /// Passed both to the request and to the panel's Show; Show and ClickGetDairyRanking set it
    /// back to true.
    /// </summary>
    public bool thisWeekFlg = true;

    #region ランキング
    //ランキングについて
    private void ClickSetRanking()
    {
    }

    private void ClickGetRanking()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        GetRanking();
    }

    public void ClickGetDairyRanking()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        thisWeekFlg = true;
        GetDairyRanking();
    }

    public void GetDairyRanking()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        //デイリー複数生成防止
        if (onlineWeeklyRanking != null)
        {
            onlineWeeklyRanking.Hide();
        }

        Debug.Log("GetDairyRanking=================");


        // Captured by the callback. After the first failure it is set, so a later callback from
        // the same request shows no second dialog and builds no panel.
        bool flgFalse = false;

        SingletonCustom<NiftyNetwork>.Instance.CallGetWeeklyRanking(rankingType, thisWeekFlg,
            delegate(NiftyNetwork.ReturnData _weeklyRankData)
            {
                if (_weeklyRankData.result == NiftyNetwork.RESULT.FALSE && flgFalse == false)
                {
                    sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
                    Debug.Log("***通信失敗***");
                    flgFalse = true;  // 2重生成防ぐため
                    return;
                }

                if (flgFalse == true)
                {
                    return;
                }

                thisWeekStartData = _weeklyRankData.dailyRanking.startDate;

                dailyAccess = true;
                Debug.Log("ランキング生成");

                // The panel goes under dailyParent at the local origin, and IsActiveDailyRanking
                // detects it by counting dailyParent's children.
                onlineWeeklyRanking = Instantiate(weeklyRanking, Vector3.zero, new Quaternion()) as OnlineDailyRanking;
                onlineWeeklyRanking.transform.parent = dailyParent.transform;
                onlineWeeklyRanking.transform.localPosition = Vector3.zero;
                onlineWeeklyRanking.onlineRanking = GetComponent<OnlineRanking>();

                onlineWeeklyRanking.SetMyRankData(_weeklyRankData.dailyRanking.myRank,
                    _weeklyRankData.dailyRanking.myScore);

                onlineWeeklyRanking.Show(thisWeekFlg, _weeklyRankData.dailyRanking.rankArray);

                // The help appears only the first time: the key goes from its default 0 to 1.
                if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_RANKING", 0) == 0)
                {
                    sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
                    PlayerPrefs.SetInt("DEFINE_FIRST_HELP_RANKING", 1);
                }
            }
            );

    }

    private void GetRanking()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        SingletonCustom<NiftyNetwork>.Instance.CallGetProfileRanking(
            delegate(NiftyNetwork.ReturnData _data)
            {
                // A failed profile ranking fetch shows the error dialog and returns to the main
                // screen after 0.5 seconds.
                if (_data.result == NiftyNetwork.RESULT.FALSE)
                {
                    sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);

                    sceneOnline.ToMain(0.5f);
                    return;
                }

                updateInterval = 1.5f;

                if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_RANKING", 0) == 0)
                {
                    sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
                    PlayerPrefs.SetInt("DEFINE_FIRST_HELP_RANKING", 1);
                }            
            
            
            }
            );
    }
    #endregion


    public void ClickReturn()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        // When DEFINE_OPEN_RANKING is unset (0), the player goes to the main screen; any other
        // value sends them to the title.
        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
        {
            sceneOnline.ToMain(0.5f);
        }
        else
        {
            sceneOnline.ToTitle();
        }
    }

    public void Show()
    {
        Frame.SetActive(true);  //ランキングリスト表示

        thisWeekFlg = true;

        GetDairyRanking();

        // Saves the current state before overwriting it with RANKING.
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.RANKING;
    }

    private void ShowInit()
    {
        buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);  //アニメーション
    }

    private void ShowInvoke()
    {
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        GetRanking();
    }

    /// <summary>
    /// Frame is switched off after time seconds, which is independent of the 0.4-second slide-out
    /// tween.
    /// </summary>
    public void Hide(float time)
    {
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300f, "time", 0.4f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        Invoke("HideInvoke", time);
    }

    private void HideInvoke()
    {
        Frame.SetActive(false);
    }

    public bool IsActive()
    {
        if (this.Frame.activeSelf)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True while any child, such as a ranking panel, exists under dailyParent.
    /// </summary>
    public bool IsActiveDailyRanking()
    {
        if (dailyParent.transform.childCount != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public void CloseDailyRanking()
    {
        if (onlineWeeklyRanking != null)
        {
            onlineWeeklyRanking.Hide();
        }
    }

    public void ToMain()
    {
        sceneOnline.ToMain(0.5f);
    }

    public void ToTitle()
    {
        sceneOnline.ToTitle();
    }

    public void ClickHelp()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
    }

    public void ClickReward()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        onlineRankingRewardListManager.ClickRankingRewardList();

    }

    public bool IsShowHelp()
    {
        return sceneOnline.helpDialog.showFlg;
    }

    public bool IsShowRankingRewardList()
    {
        return onlineRankingRewardListManager.IsShowDialog();
    }
}
