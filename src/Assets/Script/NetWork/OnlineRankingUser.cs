/*
 * Shows one online ranking entry in a popup dialog and manages its open and close timing. Show
 * fills the text fields and, 0.1 seconds later, ShowInvoke scales the dialog in.
 * CreateSelectRacket then applies the uniform material and enables closing. ClickHide or Hide
 * shrinks the dialog, and HideInvoke deactivates it 0.3 seconds later. Two flags gate these steps:
 * showOkFlg blocks a new Show until a hide has completed, and deleteOkFlg blocks ClickHide until
 * the material has been applied.
 */
using System;
using UnityEngine;
using TMPro;

public class OnlineRankingUser : MonoBehaviour {

    [SerializeField]
    TextMesh    textAchieve;
    [SerializeField]
    TextMesh    textName;
    [SerializeField]
    TextMesh    textAddress;
    [SerializeField]
    TextMesh    textSchoolFounding;
    [SerializeField]
    TextMeshPro textWeekBattle;
    [SerializeField]
    TextMeshPro textTotalBattle;
    [SerializeField]
    TextMesh    textNum;
    int         color;

    [SerializeField]
    Transform   selectPenAnchor;
    GameObject[] selectRacketObj = new GameObject[GameDataParams.GetRacketNum()];

    [SerializeField]
    BatListManager  racketListManager;

    [SerializeField]
    Scene_Online    sceneOnline;

    GameObject onlineRewardEffect;

    [SerializeField]
    GameObject  dialog;
    [SerializeField]
    GameObject  Frame;

    [SerializeField]
    tk2dSprite  nameFrame;

    [SerializeField,Header("キャラオブジェクト")]
    MeshRenderer charaObj;
    int uniformNo;

    /// <summary>
    /// Starts true so the first Show is accepted; Show clears it and HideInvoke sets it back.
    /// </summary>
    bool    showOkFlg = true;
    public  bool showFlg;
    /// <summary>
    /// Set only by CreateSelectRacket, so a close tap arriving before the dialog has finished
    /// opening is ignored.
    /// </summary>
    bool    deleteOkFlg;


    void Start()
    {
        dialog.SetActive(false);
        Frame.SetActive(false);
    }


    // 情報を表示
    public void Show( NiftyNetwork.UserData user, int index )
    {
        if ( showOkFlg == false )
        {
            return;
        }

        Frame.SetActive(true);

        deleteOkFlg = false;
        showOkFlg = false;

        // If any of the three indices is out of range for its table, all three are reset together
        // to 1, 0 and 0. For example, if AchiveList has 10 rows and achieve1 is 12, the text
        // becomes achievement 1, link 0 and achievement 0.
        if ( OnlineUserData.AchiveList.GetLength(0) <= user.schoolData.achieve1 )
        {
            user.schoolData.achieve1 = 1;
            user.schoolData.achieve2 = 0;
            user.schoolData.achieveLink = 0;
        }

        if ( OnlineUserData.AchiveList.GetLength(0) <= user.schoolData.achieve2 )
        {
            user.schoolData.achieve1 = 1;
            user.schoolData.achieve2 = 0;
            user.schoolData.achieveLink = 0;
        }

        if ( OnlineUserData.AchiveLinkList.Length <= user.schoolData.achieveLink )
        {
            user.schoolData.achieve1 = 1;
            user.schoolData.achieve2 = 0;
            user.schoolData.achieveLink = 0;
        }

        // カラー対応

        string   firstColor    = "<color=#FFFF00FF>";
        string   secondColor    = "<color=#FFFF00FF>";

        // Each achievement defaults to yellow and turns green when its number appears anywhere in
        // rankingRewardDifferentColorNo.
        for( int i = 0; i < OnlineUserData.rankingRewardDifferentColorNo.Length; i++ )
        {
            if ( user.schoolData.achieve1 == OnlineUserData.rankingRewardDifferentColorNo[i] )
            {
                firstColor = "<color=#00FF61FF>";
            }
            if ( user.schoolData.achieve2 == OnlineUserData.rankingRewardDifferentColorNo[i] )
            {
                secondColor = "<color=#00FF61FF>";
            }
        }

        

        // Builds the text as the first achievement, then the link text, then the second
        // achievement, each with its own color tag.
        textAchieve.text = firstColor + OnlineUserData.AchiveList[user.schoolData.achieve1, 0] + "</color>" + OnlineUserData.AchiveLinkList[user.schoolData.achieveLink] + secondColor + OnlineUserData.AchiveList[user.schoolData.achieve2, 0] + "</color>";
        textName.text = user.schoolData.schoolName;
        // An address index outside AddressList falls back to entry 0.
        if ( OnlineUserData.AddressList.Length <= user.schoolData.address )
        {
            user.schoolData.address = 0;
        }
        textAddress.text = OnlineUserData.AddressList[user.schoolData.address];

        textSchoolFounding.text = user.schoolData.foundationDay + "年";
        textWeekBattle.text = user.weeklyData.weeklyWin + "勝" + user.weeklyData.weeklyLose + "敗";
        textTotalBattle.text = user.schoolData.totalWin + "勝" + user.schoolData.totalLose + "敗" + System.Environment.NewLine + user.schoolData.totalDraw + "引き分け";

        // The index is zero-based, so index 0 is shown as "1位".
        textNum.text = ( index + 1 ) + "位";

        
        int strLength = 0;
        if ( textAchieve.text.Length > user.schoolData.schoolName.Length )
        {
            strLength = textAchieve.text.Length;
        } else {
            strLength = user.schoolData.schoolName.Length;
        }

        uniformNo = user.schoolData.uniformNo;

        // Opening is delayed by 0.1 seconds, and showFlg is only set once ShowInvoke runs.
        Invoke("ShowInvoke", 0.1f);
    }

    public void ShowInvoke()
    {
        showFlg = true;
        // Collapses x and y to zero while keeping z, so the dialog grows from nothing to scale 1
        // over 0.2 seconds.
        dialog.transform.localScale = new Vector3( 0, 0, dialog.transform.localScale.z );
        iTween.ScaleTo( dialog,iTween.Hash("x", 1, "y",1,  "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        dialog.SetActive(true);

        HideSelectPen();
        // A zero-delay Invoke still runs on a later frame, so deleteOkFlg becomes true only after
        // this call returns.
        Invoke("CreateSelectRacket",0.0f);
    }

    public void ClickHide()
    {
        if ( deleteOkFlg == false )
        {
            return;
        }

        showFlg = false;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f );
        Hide();
    }

    public void Hide()
    {
        Frame.SetActive(false);
        iTween.ScaleTo( dialog,iTween.Hash("x", 0, "y",0,  "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        // The 0.3 second delay is longer than the 0.2 second shrink, so the dialog is deactivated
        // only after it has fully shrunk.
        Invoke("HideInvoke",0.3f);


    }

    public void HideInvoke()
    {
        dialog.SetActive(false);
        showOkFlg = true;
    }

    void CreateSelectRacket()
    {
        charaObj.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial( uniformNo );
        deleteOkFlg = true;

    }
    void HideSelectPen()
    {
        for(int a = 0;a < selectRacketObj.Length;a++){
            // Null slots are skipped.
            if(selectRacketObj[a] != null){
                selectRacketObj[a].SetActive(false);
            }
        }
    }

    public bool IsShowDialog()
    {
        // Returns true from ShowInvoke until HideInvoke, including while the dialog is shrinking.
        return dialog.activeSelf;
    }
}
