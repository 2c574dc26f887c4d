/*
 * A Unity test component that drives the NiftyNetwork singleton. Each public method sends one
 * request through the singleton and passes a callback that logs the outcome according to the
 * returned RESULT value. Update redraws four TextMesh labels every frame from the singleton's
 * myData, rivalData, rivalDataList and clock. The component keeps only inspector fields of its
 * own, so the singleton's fields are the shared state. Any change a request makes to them shows on
 * the next frame.
 */
using UnityEngine;

public class NetworkTest : MonoBehaviour
{
    [SerializeField]
    NiftyNetwork.BATTLE_RESULT battleResult;
    [SerializeField]
    bool favorite;
    [SerializeField]
    int stageIndex;

    [SerializeField]
    string takeOverName;
    [SerializeField]
    string takeOverId;

    [SerializeField]
    TextMesh myDataText;
    [SerializeField]
    TextMesh rivalDataText;
    [SerializeField]
    TextMesh rivalDataListText;
    [SerializeField]
    TextMesh clockText;
    [SerializeField]
    TextMesh findStageDataText;

    void Start()
    {
    }

    /// <summary>
    /// Rebuilds all display text from scratch every frame rather than on change. The labels
    /// therefore always mirror the singleton's current values, at the cost of string building per
    /// frame.
    /// </summary>
    void Update()
    {
        // Each field is one labelled line. The two DateTime fields use ToShortDateString, so their
        // layout follows the current culture and drops the time of day.
        myDataText.text = "名前:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.schoolName + "\n" + "県名:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.address + "\n" + "住所:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.address + "\n" + "情報:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.teamData + "\n" + "作戦:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.tactics + "\n" + "称号1:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.achieve1 + "\n" + "称号2:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.achieve2 + "\n" + "称号繋ぎ:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink + "\n" + "勝数:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.totalWin + "\n" + "負数:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.totalLose + "\n" + "引分:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw + "\n" + "試合数（離席）:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.battleChallenged + "\n" + "編集時間:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.editableTime.ToShortDateString() + "\n" + "ログイン:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.loginTime.ToShortDateString() + "\n" + "機種:" +
            SingletonCustom<NiftyNetwork>.Instance.myData.platform + "\n"
            ;

        // Uses the same layout as the block above but reads rivalData, so the two meshes can be
        // compared line by line.
        rivalDataText.text = "名前:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName + "\n" + "県名:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.address + "\n" + "住所:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.address + "\n" + "情報:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.teamData + "\n" + "作戦:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.tactics + "\n" + "称号1:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1 + "\n" + "称号2:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2 + "\n" + "称号繋ぎ:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink + "\n" + "勝数:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.totalWin + "\n" + "負数:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.totalLose + "\n" + "引分:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.totalDraw + "\n" + "試合数（離席）:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.battleChallenged + "\n" + "編集時間:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.editableTime.ToShortDateString() + "\n" + "ログイン:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.loginTime.ToShortDateString() + "\n" + "機種:" +
            SingletonCustom<NiftyNetwork>.Instance.rivalData.platform + "\n"
            ;

        // Assigning rather than appending resets the text each frame, so the list does not grow on
        // every Update. rivalDataList must not be null, because reading its Length would throw. An
        // empty array leaves only the header line.
        rivalDataListText.text = "大会:\n";
        for (int i = 0; i < SingletonCustom<NiftyNetwork>.Instance.rivalDataList.Length; i++)
        {
            rivalDataListText.text += SingletonCustom<NiftyNetwork>.Instance.rivalDataList[i].schoolName + "\n";
        }

        // GetClock's value is formatted with ToLongTimeString, which shows hours, minutes and
        // seconds in the current culture's format.
        clockText.text = SingletonCustom<NiftyNetwork>.Instance.GetClock().ToLongTimeString();
    }

    public void ClickTime()
    {
        // The callback checks the failure and server-state results in a fixed order and returns
        // after logging the first match. Only a result other than FALSE, OLD_VERSION, SERVER_INFO
        // or SERVER_STOP reaches the success log.
        SingletonCustom<NiftyNetwork>.Instance.CallTime(new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
            {
                Debug.Log("バージョンが古い");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
            {
                Debug.Log("メッセージを表示");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
            {
                Debug.Log("ログインさせたくない");
                return;
            }

            Debug.Log("通信成功");
        }));
    }

    public void ClickSignUp()
    {
        // The name is built from a random number. The int overload of Random.Range excludes its
        // upper bound, so the number runs from 0 to 998. For example, 42 gives "てすと42高校". All
        // other numeric arguments are zero and the string argument is empty.
        SingletonCustom<NiftyNetwork>.Instance.CallSignUp(
           "てすと" + Random.Range(0, 999) + "高校",
            0, 0, 
            string.Empty,
            0, 0, 0, 0, 0,
            0,
            new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data)=> 
            {
                if (_data.result == NiftyNetwork.RESULT.FALSE)
                {
                    Debug.Log("通信失敗");
                    return;
                }
                if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
                {
                    Debug.Log("バージョンが古い");
                    return;
                }
                if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
                {
                    Debug.Log("メッセージを表示");
                    return;
                }
                if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
                {
                    Debug.Log("ログインさせたくない");
                    return;
                }
                Debug.Log("通信成功");
            }));
    }
    //ログイン処理
    public void ClickLogin()
    {
        // Uses the same four-way result check as ClickTime, so OLD_VERSION, SERVER_INFO and
        // SERVER_STOP each stop before the success log.
        SingletonCustom<NiftyNetwork>.Instance.CallLogin(new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data)=>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
            {
                Debug.Log("バージョンが古い");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
            {
                Debug.Log("メッセージを表示");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
            {
                Debug.Log("ログインさせたくない");
                return;
            }
            Debug.Log("通信成功");
        }));
    }

    public void ClickTakeOver()
    {
        // Uses takeOverId from the inspector. The callback follows the same early-return chain as
        // the other account requests.
        SingletonCustom<NiftyNetwork>.Instance.CallTakeOver(takeOverId, new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
            {
                Debug.Log("バージョンが古い");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
            {
                Debug.Log("メッセージを表示");
                return;
            }
            if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
            {
                Debug.Log("ログインさせたくない");
                return;
            }
            Debug.Log("通信成功");
        }));
    }
    public void ClickUpdate()
    {
        // Passes true as the first argument. This callback tests only FALSE, so every other
        // result, including OLD_VERSION or SERVER_STOP, is logged as success.
        SingletonCustom<NiftyNetwork>.Instance.CallUpdateUserData(true, new NiftyNetwork.CallBackData(_data =>
         {
             if (_data.result == NiftyNetwork.RESULT.FALSE)
             {
                 Debug.Log("通信失敗");
                 return;
             }
             Debug.Log("通信成功");
         }));
    }
    public void ClickFindRival()
    {
        // Only FALSE is treated as failure here, and nothing beyond the outcome is logged.
        SingletonCustom<NiftyNetwork>.Instance.CallFindRival(new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");
        }));
    }
    public void ClickFindRivalCompetition()
    {
        // Requests the NATIONAL competition. On success, the callback reads the singleton's
        // rivalDataList rather than the callback data.
        SingletonCustom<NiftyNetwork>.Instance.CallFindRivalCompetition(NiftyNetwork.COMPETITION.NATIONAL, new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");

            string text = "対戦相手:\n";
            for (int i = 0; i < SingletonCustom<NiftyNetwork>.Instance.rivalDataList.Length; i++)
            {
                // Numbering starts at 1 for display. For example, element 0 with schoolName "A"
                // becomes "1:A".
                text += (i + 1) + ":" + SingletonCustom<NiftyNetwork>.Instance.rivalDataList[i].schoolName + "\n";
            }
            Debug.Log(text);
        }));
    }
    public void ClickBattleResult()
    {
        // battleResult is sent with six zero arguments. Only FALSE counts as failure.
        SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(battleResult, 0, 0, 0, 0, 0, 0, new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");
        }));
    }

    public void ClickGetProfileRanking()
    {
        SingletonCustom<NiftyNetwork>.Instance.CallGetProfileRanking(new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");
            // The total line comes first, followed by one line per addressRankArray entry.
            string text = "全体数:" + _data.profileRanking.addressRankAll + "\n";
            for (int i = 0; i < _data.profileRanking.addressRankArray.Length; i++)
            {
                // Each entry's index picks a row of the two-dimensional AddressList, and NAME
                // picks the column. An index outside AddressList's first dimension throws an
                // IndexOutOfRangeException. For example, index 3 with count 10 prints that row's
                // NAME value followed by ":10".
                text += NetworkFieldList.AddressList[_data.profileRanking.addressRankArray[i].index,
                    NetworkFieldList.NAME] + ":" + _data.profileRanking.addressRankArray[i].count + "\n";
            }
            Debug.Log(text);
        }));
    }

    public void ClickGetDailyRanking()
    {
        // Sends RANKING_KIND.WIN and false, then reads the returned ranking from
        // _data.dailyRanking.
        SingletonCustom<NiftyNetwork>.Instance.CallGetWeeklyRanking(NiftyNetwork.RANKING_KIND.WIN, false, new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");

            string text = "順位:\n";
            for (int i = 0; i < _data.dailyRanking.rankArray.Length; i++)
            {
                // Ranks are printed 1-based in array order, taking each school's name from the
                // nested schoolData.
                text += (i + 1) + ":" + _data.dailyRanking.rankArray[i].schoolData.schoolName + "\n";
            }
            Debug.Log(text);
            // The period bounds are logged after the list in their default ToString form.
            Debug.Log(_data.dailyRanking.startDate.ToString());
            Debug.Log(_data.dailyRanking.endDate.ToString());
        }));
    }
    public void ClickRewardCheck()
    {
        // On success, the four counts in _data.reward are each logged on a separate line with
        // their own label.
        SingletonCustom<NiftyNetwork>.Instance.CallRewardCheck(new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");
            Debug.Log("勝ち" + _data.reward.winNum);
            Debug.Log("ホームラン" + _data.reward.homerunNum);
            Debug.Log("ヒット" + _data.reward.hitNum);
            Debug.Log("奪三振" + _data.reward.struckOutNum);
        }));
    }
    public void CallNewUserData()
    {
        // Follows the single FALSE check used by the other data requests and logs nothing beyond
        // the outcome.
        SingletonCustom<NiftyNetwork>.Instance.CallNewUserData(new NiftyNetwork.CallBackData(_data =>
        {
            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                return;
            }
            Debug.Log("通信成功");
        }));
    }
}
