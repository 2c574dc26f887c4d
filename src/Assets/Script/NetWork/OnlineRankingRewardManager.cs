/*
 * Grants a player's weekly online ranking rewards and shows one dialog for each ranking kind that
 * yielded something new. ShowRewardDialog is the entry point: it stores the four ranks and calls
 * CheckRankingReward for the kind held in rankingType. CheckRankingReward grants points, a title
 * and a bat by rank thresholds, records each grant in PlayerPrefs and advances rankingType to the
 * next kind. If anything was granted the dialog opens, and closing it calls ShowRewardDialog again
 * through _CloseDialog; if nothing was granted, ShowRewardDialog recurses at once. When
 * rankingType reaches -1 the chain ends and the profile becomes interactive again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class OnlineRankingRewardManager : MonoBehaviour {

    /// <summary>
    /// Prefix of the per-week reward flags. The full key is prefix + week number + "_" + ranking
    /// kind + "_" + reward kind (0 points, 1 title, 2 bat), e.g. "PREF_REWARD_GET12_1_2".
    /// </summary>
    private static string PREF_REWARD_GET = "PREF_REWARD_GET";

    [SerializeField]
    private Scene_Online	mSceneOnline;

    [SerializeField]
    private OnlineProfile   onlineProfile;

    [SerializeField]
    private GameObject mRewardDialog;

    // ランキング種類のテキスト
    [SerializeField, Header("ランキング種類テキスト")]
    private TextMeshPro rankingTypeText;

    // 順位テキスト
    [SerializeField, Header("順位テキスト")]
    private TextMeshPro rankText;

    // ポイントアンカー
    [SerializeField, Header("ポイントアンカー")]
    private Transform pointAnchor;

    // 称号アンカー
    [SerializeField, Header("称号アンカー")]
    private Transform achieveAnchor;

    // バットアンカー
    [SerializeField, Header("バットアンカー")]
    private Transform batAnchor;

    

    // ポイントテキスト
    [SerializeField, Header("ポイントテキスト")]
    private TextMeshPro pointText;

    // 称号名テキスト
    [SerializeField, Header("称号名テキスト")]
    private TextMeshPro achieveNameText;

    // バット名テキスト
    [SerializeField, Header("バット名テキスト")]
    private TextMeshPro batNameText;

    // バット生成アンカー
    [SerializeField, Header("バット生成アンカー")]
    private Transform createBatAnchor;

    /// <summary>
    /// Bat model shown in the dialog. It is replaced on each showing, so at most one exists at a
    /// time.
    /// </summary>
    private GameObject rewardBatObj;

    /// <summary>
    /// Bat number last granted, kept so ShowRewardDialog can create its model.
    /// </summary>
    private int getRewardBatNo;
    private string achieveName = string.Empty;
    private string batName = string.Empty;
    /// <summary>
    /// Rank for the kind being processed. It is reset to 9999 at the start of each check and keeps
    /// that value if rankingType matches no case.
    /// </summary>
    private int rankNum = 9999;

    /// <summary>
    /// Ranking kind being processed; it starts at zero. CheckRankingReward moves it on after each
    /// kind, so it is the only state carrying progress between dialog rounds. A value of -1 means
    /// all kinds are done.
    /// </summary>
    private int rankingType;
    private int point;
    /// <summary>
    /// The four ranks are cached so _CloseDialog can call ShowRewardDialog again with the same
    /// values.
    /// </summary>
    private int rewardRankWin;
    private int rewardRankHit;
    private int rewardRankHomerun;
    private int rewardRankStruckOut;

    [SerializeField]
    private GameObject    mBackBlock;

    private float DIALOG_SCALE_TIME = 0.2f;

    /// <summary>
    /// Handles one ranking kind. Each reward table is searched for the first threshold in its key
    /// order that rankNum does not exceed, and that reward is granted only if its flag for this
    /// week is unset. Returns true when at least one of the three rewards was newly granted, which
    /// is what makes the caller show the dialog.
    /// </summary>
    public bool CheckRankingReward( int _rankWin, int _rankHit, int _rankHomerun, int _rankStruckOut )
    {
        bool isDataSave = false;

        rankNum = 9999;
        point = 0;
        achieveName = string.Empty;
        batName = string.Empty;

        // Picks this kind's rank and sets the heading text shown later in the dialog.
        switch( (NiftyNetwork.RANKING_KIND)rankingType )
        {
            case NiftyNetwork.RANKING_KIND.WIN:         rankNum = _rankWin; rankingTypeText.text = "★勝利数";         break;
            case NiftyNetwork.RANKING_KIND.HIT:         rankNum = _rankHit; rankingTypeText.text = "★ヒット数";         break;
            case NiftyNetwork.RANKING_KIND.HOMERUN:     rankNum = _rankHomerun; rankingTypeText.text = "★ホームラン数";     break;
            case NiftyNetwork.RANKING_KIND.STRUCK_OUT:  rankNum = _rankStruckOut; rankingTypeText.text = "★奪三振数";   break;
        }

        // Keys are copied in the dictionary's enumeration order and the first key >= rankNum wins,
        // so tiers work only when keys are ascending. With keys 1, 10 and 100, a rank of 7 matches
        // 10, while a rank above 100 matches none and earns nothing.
        int[] keys = new int[ GameDataParams.RANKING_REWARD_POINT_RANK.Count ];
        GameDataParams.RANKING_REWARD_POINT_RANK.Keys.CopyTo( keys, 0 );
        for( int i = 0; i < keys.Length; i++ ){
            if ( rankNum <= keys[i] )
            {
                if ( IsAlreadyGetReward( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 0 ) == false )
                {
                    GameSaveData.AddHavePoint( GameDataParams.RANKING_REWARD_POINT_RANK[ keys[i] ], true );
                    point = GameDataParams.RANKING_REWARD_POINT_RANK[ keys[i] ];
                    Debug.Log("報酬ポイント獲得");
                    isDataSave = true;
                    GetRewardFlg( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 0 );
                } else {
                    Debug.Log("ポイント獲得ずみ");
                }
                // The break stops at the first matching tier even when its reward was already
                // claimed, so a lower tier is never given instead.
                break;
            }
        }

        keys = new int[ GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Count ];
        GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Keys.CopyTo( keys, 0 );
        for( int i = 0; i < keys.Length; i++ ){
            if ( rankNum <= keys[i] )
            {
                if ( IsAlreadyGetReward( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1 ) == false )
                {
                    // The tier index i picks a title from a table with three titles per ranking
                    // kind, e.g. kind 2, tier 1 reads row 7. The reward list pages use the same
                    // layout.
                    achieveName = OnlineUserData.AchiveTag4[ rankingType * 3 + i, 0 ];
                    CheckWeeklyAchieve( rankingType, i );
                    Debug.Log("報酬称号獲得");
                    isDataSave = true;
                    GetRewardFlg( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1 );
                } else {
                    Debug.Log("称号獲得ずみ");
                }
                break;
            }
        }
        

        keys = new int[ GameDataParams.RANKING_REWARD_BAT_RANK.Count ];
        GameDataParams.RANKING_REWARD_BAT_RANK.Keys.CopyTo( keys, 0 );
        for( int i = 0; i < keys.Length; i++ ){
            if ( rankNum <= keys[i] )
            {
                if ( IsAlreadyGetReward( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 2 ) == false )
                {
                    // The granted bat number is kept for the dialog's model, and its name is
                    // looked up for the dialog text.
                    getRewardBatNo = GameDataParams.RANKING_REWARD_BAT_RANK[ keys[i] ];
                    GameSaveData.AddBatHaveNum( GameDataParams.RANKING_REWARD_BAT_RANK[ keys[i] ], 1, true );
                    batName = SingletonCustom<BatListManager>.Instance.GetBatData( GameDataParams.RANKING_REWARD_BAT_RANK[ keys[i] ] ).GetName();
                    Debug.Log("報酬バット獲得");
                    isDataSave = true;
                    GetRewardFlg( SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 2 );
                } else {
                    Debug.Log("バット獲得ずみ");
                }
                break;
            }
        }

        // Advances to the next kind for the following round; STRUCK_OUT leads to -1, which
        // ShowRewardDialog treats as finished. The three reward checks above use the old value, so
        // this switch must stay after them.
        switch( (NiftyNetwork.RANKING_KIND)rankingType )
        {
            case NiftyNetwork.RANKING_KIND.WIN: rankingType = 1; break;
            case NiftyNetwork.RANKING_KIND.HIT: rankingType = 2; break;
            case NiftyNetwork.RANKING_KIND.HOMERUN: rankingType = 3; break;
            case NiftyNetwork.RANKING_KIND.STRUCK_OUT: rankingType = -1; break;
        }
        
        return isDataSave;
    }

    /// <summary>
    /// Returns true only when the flag for this week, kind and reward holds 1. A missing key reads
    /// as 0, so it counts as not yet claimed.
    /// </summary>
    public static bool IsAlreadyGetReward( int _weekNo, int _rankType, int _rewardType )
    {
        Debug.Log( "報酬チェック " + PREF_REWARD_GET + _weekNo + "_" + _rankType.ToString() + "_" + _rewardType.ToString() );
        return PlayerPrefs.GetInt( PREF_REWARD_GET + _weekNo + "_" + _rankType.ToString() + "_" + _rewardType.ToString(), 0 ) == 1;
    }

    /// <summary>
    /// Marks the reward claimed and saves at once. It then deletes the same flag for the two
    /// previous week numbers, e.g. marking week 12 removes the week 11 and week 10 keys.
    /// </summary>
    private void GetRewardFlg( int _weekNo, int _rankType, int _rewardType )
    {
        PlayerPrefs.SetInt( PREF_REWARD_GET + _weekNo + "_" + _rankType.ToString() + "_" + _rewardType.ToString(), 1 );
        PlayerPrefs.Save();

        DestroyLastWeekKey( PREF_REWARD_GET + (_weekNo - 1) + "_" + _rankType.ToString() + "_" + _rewardType.ToString() );
        DestroyLastWeekKey( PREF_REWARD_GET + (_weekNo - 2) + "_" + _rankType.ToString() + "_" + _rewardType.ToString() );
    }

    public static void DestroyLastWeekKey( string _key )
    {
        if ( PlayerPrefs.HasKey( _key ) )
        {
            PlayerPrefs.DeleteKey( _key );
        }
    }


    /// <summary>
    /// Unlocks the weekly title of the matching achievement type at the tier index and then
    /// persists it.
    /// </summary>
    private void CheckWeeklyAchieve( int _rankType, int _rankIndex )
    {
        switch( (NiftyNetwork.RANKING_KIND)_rankType )
        {
            case NiftyNetwork.RANKING_KIND.WIN: OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_WIN, _rankIndex); break;
            case NiftyNetwork.RANKING_KIND.HIT: OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_HIT, _rankIndex); break;
            case NiftyNetwork.RANKING_KIND.HOMERUN: OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_HOMERUN, _rankIndex); break;
            case NiftyNetwork.RANKING_KIND.STRUCK_OUT: OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_STRUCKOUT, _rankIndex); break;
        }

        OnlineUserData.SaveNewAchieve();
    }

    /// <summary>
    /// Runs one round. It is called again after every closed dialog, and recursively when a round
    /// grants nothing, until rankingType is -1.
    /// </summary>
    public void ShowRewardDialog( int _rankWin, int _rankHit, int _rankHomerun, int _rankStruckOut )
    {
        rewardRankWin = _rankWin;
        rewardRankHit = _rankHit;
        rewardRankHomerun = _rankHomerun;
        rewardRankStruckOut = _rankStruckOut;

        // End of the chain: re-enables the profile, which was disabled while dialogs were open,
        // and clears the week-change flag.
        if ( rankingType == -1 )
        {
            onlineProfile.Interactable( true );
            PlayerPrefs.SetInt( "PREF_CHANGE_WEEK_FLG", 0 );
            Debug.Log( "報酬受取終了" );

            return;
        }

        // ダイアログ表示
        bool isDataSave = CheckRankingReward( rewardRankWin, rewardRankHit, rewardRankHomerun, rewardRankStruckOut );
        if ( isDataSave == true )
        {
            mRewardDialog.SetActive(true);
            // The dialog starts at 1% scale and grows to full size over DIALOG_SCALE_TIME.
            CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
            CalcManager.mCalcVector3.z = 1.0f;
            mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
            iTween.ScaleTo(mRewardDialog, iTween.Hash(
                iTween.PARAM_LIST.X    , 0.01f,
                iTween.PARAM_LIST.Y    , 0.01f,
                iTween.PARAM_LIST.TIME    , 0.0f
            ));
            rankText.text = rankNum + "位";
            pointText.text = point + "P";
            achieveNameText.text = achieveName;
            // First place shows the title in green and other ranks in yellow, matching the colours
            // on the reward list.
            if ( rankNum == 1 )
            {
                achieveNameText.color = new Color( 0.0f, 1.0f, 0.38f );
            } else {
                achieveNameText.color = new Color( 1.0f, 1.0f, 0.0f );

            }
            batNameText.text = batName;

            // Without a new title, its row is hidden and the point and bat rows are moved to fill
            // the gap.
            if ( achieveName == string.Empty )
            {
                achieveAnchor.gameObject.SetActive( false );
                pointAnchor.SetLocalPositionY(-30.0f);
                batAnchor.SetLocalPositionY(43.3f);
            } else {
                achieveAnchor.gameObject.SetActive( true );
                pointAnchor.SetLocalPositionY(0.0f);
                achieveAnchor.SetLocalPositionY(0.0f);
                batAnchor.SetLocalPositionY(0.0f);
            }

            // Destroys the previous round's bat, then creates the new one under createBatAnchor at
            // a fixed scale, angle and zero local position.
            if ( rewardBatObj != null )
			{
				Destroy( rewardBatObj );
			}
			rewardBatObj = SingletonCustom<BatListManager>.Instance.InstantiateObj<GameObject>( getRewardBatNo, this.transform.position, Quaternion.identity );
            rewardBatObj.transform.parent = createBatAnchor.transform;
                rewardBatObj.transform.localScale = new Vector3( 400, 400, 400 );
                rewardBatObj.transform.eulerAngles = new Vector3( -44.394f, -47.063f, -34.421f );
                rewardBatObj.transform.localPosition = Vector3.zero;

            iTween.ScaleTo(mRewardDialog, iTween.Hash(
                iTween.PARAM_LIST.X    , 1.0f,
                iTween.PARAM_LIST.Y        , 1.0f,
                iTween.PARAM_LIST.TIME    , DIALOG_SCALE_TIME,
                iTween.PARAM_LIST.EASE_TYPE    , iTween.EaseType.easeOutQuad
            ));


            mBackBlock.SetActive(true);

            // Blocks the profile while the dialog is up; the final round re-enables it.
            onlineProfile.Interactable( false );    
        } else { 
            // Nothing new was granted for this kind, so this moves straight to the next one.
            // CheckRankingReward has already advanced rankingType, so each recursion handles a
            // later kind.
            ShowRewardDialog( rewardRankWin, rewardRankHit, rewardRankHomerun, rewardRankStruckOut );
        }
    }

    public void CloseDialog()
    {
        iTween.ScaleTo(mRewardDialog, iTween.Hash(
            iTween.PARAM_LIST.X    , 0.01f,
            iTween.PARAM_LIST.Y    , 0.01f,
            iTween.PARAM_LIST.TIME    , DIALOG_SCALE_TIME,
            iTween.PARAM_LIST.EASE_TYPE    , iTween.EaseType.easeOutQuad
        ));

        // The background blocker is hidden as soon as the shrink starts, not after it ends.
        mBackBlock.SetActive(false);

        StartCoroutine(_CloseDialog());
    }

    /// <summary>
    /// Waits for the shrink tween before hiding the dialog, then starts the next round, so each
    /// close chains to the following kind.
    /// </summary>
    public IEnumerator _CloseDialog()
    {
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        mRewardDialog.SetActive(false);
        ShowRewardDialog( rewardRankWin, rewardRankHit, rewardRankHomerun, rewardRankStruckOut );
    }

    /// <summary>
    /// Leaves the dialog hidden and at its small starting scale when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1.0f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }
}
