/*
 * Runs a once-per-day bonus. On start it asks the network singleton for the current time and
 * compares it with the day, month and year kept in PlayerPrefs. On a new day with fewer than 25
 * claims this month, it saves the date, adds one to the stored count and grants that day's points.
 * It then pops in a 5×5 calendar dialog, builds point labels and check marks for the cells, and
 * animates today's check mark before showing a message dialog. Each way the flow can end (no
 * network, failed time call, no bonus, or the dialog closing) calls SceneManager.CloseComplete and
 * then the optional end callback.
 */
using UnityEngine;
using System.Collections;

public class RoginBonus : MonoBehaviour {

    [SerializeField]
    private GameObject listDialog;
    [SerializeField]
    private GameObject dialogBack;
    [SerializeField]
    private tk2dSprite monthSprite;
    [SerializeField]
    private Transform cellBaseAnchor;
    [SerializeField]
    private Transform cellParentObj;
    [SerializeField]
    private ParticleSystem checkEffect;

    /// <summary>
    /// Spacing between neighbouring cells in local units, used both across a row and down a column.
    /// </summary>
    private const float CELL_INTERVAL = 112.0f;
    /// <summary>
    /// Number of calendar cells. It is also the monthly cap on claims, since CallbackTime only
    /// grants a bonus while the stored count is below it.
    /// </summary>
    private const int CELL_MAX_NUM = 25;
    /// <summary>
    /// Extra downward shift applied to every label and check mark relative to the cell grid.
    /// </summary>
    private const float POINT_OFFSET = 8.0f;

    /// <summary>
    /// Per-cell label and check-mark instances, indexed by cell (0 is day 1); only the cells
    /// CreateCellObj fills are non-null.
    /// </summary>
    private TextMesh[] cellText;
    private tk2dSprite[] checkSprite;

    /// <summary>
    /// PlayerPrefs keys for the last claimed date and for the number of claims in the current
    /// month.
    /// </summary>
    private const string DEFINE_ROGIN_BONUS_DAY = "DEFINE_ROGIN_BONUS_DAY";
    private const string DEFINE_ROGIN_BONUS_MONTH = "DEFINE_ROGIN_BONUS_MONTH";
    private const string DEFINE_ROGIN_BONUS_YEAR = "DEFINE_ROGIN_BONUS_YEAR";
    private const string DEFINE_ROGIN_COUNT = "DEFINE_ROGIN_COUNT";


    /// <summary>
    /// Points for the Nth claim of the month sit at index N-1, laid out like the 5×5 grid; e.g. the
    /// 5th claim gives 500 and the 25th gives 3000.
    /// </summary>
    private int[] bonusPointList = {
        500, 100, 100, 100, 500,
        100, 300, 100, 100, 1000,
        100, 100, 300, 100, 1500,
        100, 100, 100, 300, 2000,
        100, 100, 100, 100, 3000
    };

    /// <summary>
    /// Called once the bonus flow finishes; when null, finishing only calls CloseComplete, so it
    /// must be set before the flow ends to be called at all.
    /// </summary>
    private System.Action callBackEndProcess;
    /// <summary>
    /// Stays false until the points message has been shown, so the dialog cannot be closed while
    /// the check mark is still animating.
    /// </summary>
    private bool isCanClose;

    /// <summary>レイヤー終了</summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType){
        // ダイアログを閉じる
        CloseListDialog();
    }

    /// <summary>レイヤー開く</summary>
    private void OpenLayer(){
        // 残りレイヤーを加算
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>有効か</summary>
    private bool IsActive(){
        // Only counts as active while its own LayerEnd is the scene manager's current close
        // callback; CloseListDialog ignores calls otherwise.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    // Use this for initialization
    void Start () {
        // レイヤー開く
        OpenLayer();
        // The dialog starts collapsed and its backdrop hidden; only OpenListDialog reveals them,
        // and only when a bonus is granted.
        listDialog.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        dialogBack.SetActive(false);

        cellText = new TextMesh[CELL_MAX_NUM];
        checkSprite = new tk2dSprite[CELL_MAX_NUM];

        // 電波あるかチェック
        if(Application.internetReachability != NetworkReachability.NotReachable){
            // CallbackTime continues the flow once the time request answers.
            SingletonCustom<NiftyNetwork>.Instance.CallTime(CallbackTime);
        }else{
            // Without a connection no bonus is checked and the layer is closed right away.
            SingletonCustom<SceneManager>.Instance.CloseComplete();
            if(callBackEndProcess != null){
                callBackEndProcess();
            }
        }
    }
    void OnDisable(){
        StopCoroutine(DelayAnimationCheckMark(0, 0));
        CancelInvoke();
    }

    /// <summary>
    /// 時間通信終了
    /// </summary>
    public void CallbackTime(NiftyNetwork.ReturnData _data){
        if(_data.result == NiftyNetwork.RESULT.FALSE){
            SingletonCustom<SceneManager>.Instance.CloseComplete();
            if(callBackEndProcess != null){
                callBackEndProcess();
            }
        }else{
            // CheckRoginToday runs first and may reset the stored count when the month or year
            // changed, so the count compared here is already the new month's. E.g. 25 claims last
            // month and a first login this month: the count resets to 0, 0 < 25, and the bonus is
            // granted.
            if(!CheckRoginToday(SingletonCustom<NiftyNetwork>.Instance.GetClock()) && GetRoginCount() < CELL_MAX_NUM){
                // The date is saved before granting, so a second run on the same day finds it and
                // skips the bonus.
                SetDate(SingletonCustom<NiftyNetwork>.Instance.GetClock());
                OpenListDialog(SingletonCustom<NiftyNetwork>.Instance.GetClock().Month);
            }
            else{
                SingletonCustom<SceneManager>.Instance.CloseComplete();
                if(callBackEndProcess != null){
                    callBackEndProcess();
                }
            }
        }
    }

    private void SetDate(System.DateTime dateTime){
        SetLastRoginDay(dateTime.Day);
        SetLastRoginMonth(dateTime.Month);
        SetLastRoginYear(dateTime.Year);
    }

    /// <summary>
    /// Returns true only when day, month and year all match the stored date. A different month or
    /// year also wipes the stored count and date, so claims restart each month; a different day
    /// alone returns false without a reset. On first run the keys are missing, GetInt yields 0, the
    /// month can never match, and the data is reset.
    /// </summary>
    private bool CheckRoginToday(System.DateTime dateTime){
        bool ret = true;

        if(GetLastRoginDay() != dateTime.Day){
            ret = false;
        }
        if(GetLastRoginMonth() != dateTime.Month){
            RecetRoginData();
            return false;
        }
        if(GetLastRoginYear() != dateTime.Year){
            RecetRoginData();
            return false;
        }

        return ret;
    }

    private void RecetRoginData(){
        Debug.Log("reset");
        SetRoginCount(0);
        SetLastRoginDay(0);
        SetLastRoginMonth(0);
        SetLastRoginYear(0);
    }

    private void SetLastRoginDay(int _day){
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_DAY, _day);
    }
    private int GetLastRoginDay(){
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_DAY);
    }

    private void SetLastRoginMonth(int _month){
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_MONTH, _month);
    }
    private int GetLastRoginMonth(){
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_MONTH);
    }

    private void SetLastRoginYear(int _year){
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_YEAR, _year);
    }
    private int GetLastRoginYear(){
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_YEAR);
    }
    /// <summary>
    /// Read-modify-write of the stored count; GiveRoginBonus reads the new value back right after.
    /// </summary>
    private void AddRoginCount(){
        PlayerPrefs.SetInt(DEFINE_ROGIN_COUNT, (GetRoginCount() + 1));
    }
    private void SetRoginCount(int _count){
        PlayerPrefs.SetInt(DEFINE_ROGIN_COUNT, _count);
    }
    private int GetRoginCount(){
        return PlayerPrefs.GetInt(DEFINE_ROGIN_COUNT);
    }

    /// <summary>
    /// Starts the grow tween (0.4 s delay, then 0.4 s) while the bonus is granted and the cells are
    /// built. The month sprite name is "rogin_" plus the month number, e.g. "rogin_4" in April.
    /// </summary>
    private void OpenListDialog(int _nowMonth){
        listDialog.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        dialogBack.SetActive(true);
        iTween.ScaleTo(listDialog,iTween.Hash(
            "x", 1, "y", 1, "delay", 0.4f, "time", 0.4f, "islocal",true, "easetype", iTween.EaseType.easeOutBounce
        ));
        GiveRoginBonus();
        monthSprite.SetSprite("rogin_" + _nowMonth);
        CreateCellObj();
    }
    public void CloseListDialog(){
        //閉じられる
        if(!isCanClose)return;
        // Needs both conditions: the message has been shown (isCanClose) and this layer is
        // current. Otherwise the call does nothing, including a call from LayerEnd.
        if(!IsActive())return;

        // When the shrink finishes, iTween calls CompleteCloseDialog on this object, which hides
        // the backdrop, ends the layer and fires the end callback.
        iTween.ScaleTo(listDialog,iTween.Hash(
            "x", 0, "y", 0, "time", 0.2f, "islocal",true, "easetype", iTween.EaseType.linear, "oncomplete", "CompleteCloseDialog", "oncompletetarget", gameObject
        ));

        // SE
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }
    private void CompleteCloseDialog(){
        dialogBack.SetActive(false);
        SingletonCustom<SceneManager>.Instance.CloseComplete();

        if(callBackEndProcess != null){
            callBackEndProcess();
        }
    }

    /// <summary>
    /// Increments the stored count, then awards bonusPointList[count - 1]. CallbackTime only gets
    /// here with a count below 25, so the index stays within 0..24; e.g. a count of 9 becomes 10
    /// and awards 1000 points.
    /// </summary>
    private void GiveRoginBonus(){
        // ログイン数加算
        AddRoginCount();

        Debug.Log("login: " + GetRoginCount());

        // ポイントあげる
        GameSaveData.AddHavePoint(bonusPointList[(GetRoginCount() - 1)]);

        Debug.Log("point:" + bonusPointList[(GetRoginCount() - 1)]);
    }

    /// <summary>
    /// Fills the grid row by row, five cells per row: cell i sits at column i % 5 and row i / 5.
    /// E.g. i = 7 is placed at anchor.x + 224 and anchor.y - 112 - 8. Cells from today on get a
    /// point label and cells up to today get a check mark, so today's cell has both until the
    /// animation hides its label.
    /// </summary>
    private void CreateCellObj(){
        for(int i = 0; i < CELL_MAX_NUM; i++){
            //今日以降
            if((i + 1) >= GetRoginCount()){
                cellText[i] = (Instantiate(Resources.Load("RoginBonusPointText"), transform.position, Quaternion.identity) as GameObject).GetComponent<TextMesh>();
                cellText[i].transform.parent = cellParentObj;
                cellText[i].transform.SetLocalPosition(cellBaseAnchor.localPosition.x + (i % 5) * CELL_INTERVAL, cellBaseAnchor.localPosition.y - (i / 5) * CELL_INTERVAL - POINT_OFFSET, -1.0f);
                cellText[i].transform.SetLocalScale(23.0f, 23.0f, 1.0f);

                cellText[i].text = bonusPointList[i] + "P";
                // Every fifth day gets red text, days 1, 7, 13 and 19 blue, and all others green.
                if((i + 1) % 5 == 0){
                    cellText[i].color = new Color(0.93f, 0.2f, 0.07f, 1.0f);
                }else{
                    cellText[i].color = new Color(0.1f, 0.61f, 0.16f, 1.0f);
                    switch((i + 1)){
                    case 1:
                    case 7:
                    case 13:
                    case 19:
                        cellText[i].color = new Color(0.29f, 0.34f, 0.9f, 1.0f);
                        break;
                    }
                }
            }
            //今日以前
            if(i < GetRoginCount()){
                checkSprite[i] = (Instantiate(Resources.Load("RoginBonusCheckMark"), transform.position, Quaternion.identity) as GameObject).GetComponent<tk2dSprite>();
                checkSprite[i].transform.parent = cellParentObj;
                // Check marks are placed at z -2, against -1 for the labels, so the two sit at
                // different depths in the same cell.
                checkSprite[i].transform.SetLocalPosition(cellBaseAnchor.localPosition.x + (i % 5) * CELL_INTERVAL, cellBaseAnchor.localPosition.y - (i / 5) * CELL_INTERVAL - POINT_OFFSET, -2.0f);
                checkSprite[i].transform.SetLocalScale(1.0f, 1.0f, 1.0f);

                // Only the cell just claimed is animated; earlier marks appear at once.
                if((i + 1) == GetRoginCount()){
                    AnimationObject(i);
                }
            }
        }
    }

    private void AnimationObject(int _no){
        (checkSprite[_no]).gameObject.SetActive(false);
        // Hidden now and shown after two seconds, which is later than the dialog's grow tween (0.4
        // s delay plus 0.4 s).
        StartCoroutine(DelayAnimationCheckMark(2.0f, _no));
    }

    /// <summary>
    /// Drops the mark from scale 5 to 1 over 0.2 s, moves the particle effect to the mark in x and
    /// y only, hides today's label and plays a hit sound. The tween's completion continues in
    /// CompleteCheckMarkAnim.
    /// </summary>
    private IEnumerator DelayAnimationCheckMark(float _delay, int _no){
        yield return new WaitForSeconds(_delay);

        (checkSprite[_no]).gameObject.SetActive(true);

        checkSprite[_no].transform.SetLocalScale(5.0f, 5.0f, 1.0f);
        iTween.ScaleTo((checkSprite[_no]).gameObject,iTween.Hash(
            "x", 1.0f, "y", 1.0f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "CompleteCheckMarkAnim", "oncompletetarget", gameObject
        ));

        checkEffect.transform.SetPositionX((checkSprite[_no]).transform.position.x);
        checkEffect.transform.SetPositionY((checkSprite[_no]).transform.position.y);

        (cellText[_no]).gameObject.SetActive(false);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_HEAVY, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }

    private void CompleteCheckMarkAnim(){
        checkEffect.Play();
        // The message dialog appears half a second after the particles start.
        Invoke("DelayBonusGetDialog", 0.5f);
    }

    private void DelayBonusGetDialog(){
        // Shows the points of the latest claim, the same entry GiveRoginBonus added, and only
        // after this does CloseListDialog accept a close.
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, bonusPointList[(GetRoginCount() - 1)] + "Pを" + System.Environment.NewLine + "獲得しました！");

        isCanClose = true;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }

    /// <summary>
    /// Replace, chain or clear the end callback.
    /// </summary>
    public void SetCallBackEndProcess(System.Action _callBack){
        callBackEndProcess = _callBack;
    }
    public void AddCallBackEndProcess(System.Action _callBack){
        callBackEndProcess += _callBack;
    }
    public void ResetCallBackEndProcess(){
        callBackEndProcess = null;
    }

}
