/*
 * Runs the daily ranking dialog. Show(bool, users) picks the current or previous period, keeps the
 * user list, hands it to the list builder and opens the dialog, then writes the player's own rank
 * line, the tab colours and the period text. The day and tab buttons change the shared state on
 * onlineRanking and request the ranking again. updateInterval blocks clicks for a moment after
 * opening; once it runs out, Update turns scrolling off while any overlay dialog is open.
 * showOkFlg and deleteOkFlg control when the dialog may reopen and close.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineDailyRanking : MonoBehaviour 
{
	public Color[]	RankingColor;

	public OnlineRanking onlineRanking;

		[SerializeField] private OnlineSetRanking onlineSetRanking;
	
	[SerializeField] public ScrollRect scrollRect;
	[SerializeField] public Scrollbar scrollbar;
	[SerializeField] private GameObject dialog;
	[SerializeField] private GameObject Frame;
	[SerializeField] public OnlineRankingUser user;

	private NiftyNetwork.UserData[] userList;

	[SerializeField] private tk2dSprite titleText;

	[SerializeField] private Text dayText;

	[SerializeField] private Text numText;

	private bool deleteOkFlg;

	private int		mAdd;

	[SerializeField] private GameObject yesterdayBt;

	[SerializeField] private GameObject todayBt;

	[SerializeField] private Text[] tabText;

	[SerializeField] private SchoolDetailsDialog detailDIalog;

	private int		myScore;	
	/// <summary>
	/// 9999 means out of ranking, and Show keeps that meaning until SetMyRankData supplies a real
	/// rank.
	/// </summary>
	private int		myRank	= 9999;

	private bool showOkFlg = true;

	/// <summary>
	/// Starts at one second so clicks are refused right after the object appears; Show resets it to
	/// 0.8.
	/// </summary>
	private float updateInterval = 1.0f;
	private void Start()
	{
		dialog.SetActive( false );
	}

	private void Update()
	{
		if( updateInterval > 0.0f )
		{
			updateInterval	-= Time.deltaTime;
		}
		else
		{
			updateInterval	= 0.0f;

			// Scrolling is disabled while a user, help or reward dialog is open, so drags do not
			// move the list behind it.
			if( user.IsShowDialog() || IsShowHelp() || IsShowRankingRewardList() )
			{
				scrollRect.enabled	= false;
				scrollbar.enabled	= false;
			}
			else
			{
				scrollRect.enabled	= true;
				scrollbar.enabled	= true;
			}
		}
	}

	public void Show( bool toDay , NiftyNetwork.UserData[] value)
	{
		if( toDay )
		{
			mAdd	= 0;
			titleText.SetSprite( "text_this_ranking" );
			yesterdayBt.SetActive( true );
			todayBt.SetActive( false );
		}
		else
		{
			mAdd	= 1;
			titleText.SetSprite( "text_last_ranking" );
			yesterdayBt.SetActive( false );
			todayBt.SetActive( true );
		}

		userList	= value;
		for( int i = 0; i < value.Length; i++ )
		{
			onlineSetRanking.SetData(value);
		}

		// 0.3 is the delay in seconds before ShowInvoke plays the scale-in animation.
		Show( mAdd , 0.3f );

		onlineSetRanking.max = value.Length;
		onlineSetRanking.OnPostSetupItems();

		// SetMyRankData must run before this for the player's rank to appear; otherwise the 9999
		// default prints the out-of-rank text.
		if( myRank >= 9999 )
		{
			numText.text			= "あなたの順位：ランク外";
			myRank = 1;
		}
		else
		{
			string strRightText	= string.Empty;
			switch( onlineRanking.rankingType )
			{
			case NiftyNetwork.RANKING_KIND.WIN:
				strRightText	= myScore + "勝";
				break;
			case NiftyNetwork.RANKING_KIND.HIT:
				strRightText	= myScore + "本";
				break;
			case NiftyNetwork.RANKING_KIND.HOMERUN:
				strRightText	= myScore + "本";
				break;
			case NiftyNetwork.RANKING_KIND.STRUCK_OUT:
				strRightText	= myScore + "奪三振";
				break;
			}
			numText.text			= "あなたの順位：" + myRank + "位" + "　" + strRightText;
		}

		// Offsets the list by 83 units per rank; for example, rank 3 gives y = 249.
		onlineSetRanking.transform.localPosition	= new Vector3( onlineSetRanking.transform.localPosition.x , myRank * 83 , onlineSetRanking.transform.localPosition.z );
		scrollRect.decelerationRate		= 0.135f;

		for( int i = 0; i < tabText.Length; i++ )
		{
			// The tab index is compared with the integer value of the ranking kind, so tabText
			// must be in the same order as the enum. The selected tab is white and the others are
			// grey.
			tabText[i].transform.parent.GetComponent<Image>().color = ( (int)onlineRanking.rankingType == i ) ? new Color( 1.0f , 1.0f , 1.0f , 1.0f )
																                            : new Color( 0.549f , 0.549f , 0.549f , 1.0f );

			tabText[i].color = ( (int)onlineRanking.rankingType == i ) ? new Color( 1.0f , 1.0f , 1.0f , 1.0f )
                                             : new Color( 0.956f , 0.286f , 0.396f , 1.0f );
		}
		// The period runs from the start date to six days later; for example, a start on the 1st
		// shows the 1st to the 7th.
		dayText.text	= "期間：" + onlineRanking.thisWeekStartData.ToString( "yyyy年M月d日" )
		+ "〜" + onlineRanking.thisWeekStartData.AddDays( 6 ).ToString( "M月d日" );

	}
	/// <summary>
	/// index is a position in userList from the last Show. The user's school data is also restored
	/// as a BATTLE_OPPONENT record, which ClickDetailButton then opens.
	/// </summary>
	public void ShowUser( int index , int number )
	{
		user.Show( userList[index] , number );
		
		SchoolData.RestoreServerDatas( 0 , userList[index].schoolData.schoolName , userList[index].schoolData.uniformNo , userList[index].schoolData.teamData , userList[index].schoolData.foundationDay , 
                                       userList[index].schoolData.address , userList[index].schoolData.tactics , userList[index].schoolData.totalWin , 
                                       userList[index].schoolData.totalLose , userList[index].schoolData.totalDraw , SchoolData.DataType.BATTLE_OPPONENT );
	}

	public void ClickToDayDaily()
	{
		// クリック不許可
		if( updateInterval > 0.0f )
			return;

		// Day buttons are ignored while a user profile is open.
		if( user.showFlg )
		{
			return;
		}

		onlineRanking.thisWeekFlg	= true;
		onlineRanking.GetDairyRanking();	
	}

	public void ClickYesterdayDaily()
	{
		// クリック不許可
		if( updateInterval > 0.0f )
			return;

		if( user.showFlg )
		{
			return;
		}

		onlineRanking.thisWeekFlg	= false;
		onlineRanking.GetDairyRanking();
	}

	public void ClickTab( int _type )
	{
		// クリック不許可
		if( updateInterval > 0.0f )
			return;

		if( user.showFlg )
		{
			return;
		}

		// Clicking the tab that is already active does nothing, so the ranking is not fetched
		// again.
		if( (int)onlineRanking.rankingType == _type )
		{
			return;
		}

		onlineRanking.rankingType	= (NiftyNetwork.RANKING_KIND)_type;
		onlineRanking.GetDairyRanking();
	}

	public NiftyNetwork.RANKING_KIND GetRankType()
	{
		return onlineRanking.rankingType;
	}

	public void Show( int _add , float time = 0.0f )
	{
		// showOkFlg stays false until Hide, HideInvoke or ClickReturn sets it, so repeated Show
		// calls are ignored until then.
		if( !showOkFlg )
		{
			return;
		}
		Frame.SetActive( true );
		mAdd		= _add;
		deleteOkFlg	= false;
		showOkFlg	= false;

		// 連打を防ぐ（何かExceptionが起きてたので）
		updateInterval	= 0.8f;

		// ShowInvoke runs after the given time, and DeleteOk runs 0.2 s later, so Hide only works
		// after that delay.
		Invoke( "ShowInvoke" , time );
		dialog.SetActive( true );
		Invoke( "DeleteOk" , 0.2f );
	}

	public void ShowInvoke()
	{
		// The x scale is set to 0 and then tweened to 1 over 0.2 s, so the dialog opens
		// horizontally.
		dialog.transform.localScale = new Vector3( 0.0f , dialog.transform.localScale.y , dialog.transform.localScale.z );
		iTween.ScaleTo( dialog , iTween.Hash( "x" , 1 , "time" , 0.2f , "islocal" , true , "easetype" , iTween.EaseType.easeOutQuad ) );
		dialog.SetActive( true );
		Invoke( "DeleteOk" , 0.2f );
	}
	private void DeleteOk()
	{
		deleteOkFlg	= true;
	}

	public void Hide()
	{
		// Hide does nothing until DeleteOk has run, and does nothing while a user profile is open.
		if( !deleteOkFlg )
		{
			return;
		}

		if( user.showFlg )
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		iTween.ScaleTo( dialog , iTween.Hash( "x" , 0 , "time" , 0.2f , "islocal" , true , "easetype" , iTween.EaseType.easeOutQuad ) );
		Frame.SetActive( false );
		user.Hide();
		// HideInvoke destroys this object 0.3 s later.
		Invoke( "HideInvoke" , 0.3f );

		dialog.SetActive( false );
		showOkFlg = true;
		scrollRect.StopMovement();
	}
	public void HideInvoke()
	{
		dialog.SetActive( false );

		showOkFlg = true;
		Destroy( gameObject );
	}

	public void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );

		showOkFlg = true;
		Destroy( gameObject );
		// This PlayerPrefs value decides where Return goes: 0 or unset goes back to main, any
		// other value goes to the title.
		if( PlayerPrefs.GetInt( "DEFINE_OPEN_RANKING" , 0 ) == 0 )
		{
			onlineRanking.ToMain();
		}
		else
		{
			onlineRanking.ToTitle();
		}
	}

	/// <summary>
	/// ヘルプ表示
	/// </summary>
	public void ClickHelp()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		onlineRanking.ClickHelp();
	}
	/// <summary>
	/// 報酬一覧表示
	/// </summary>
	public void ClickReward()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		onlineRanking.ClickReward();
	}
	public void ClickDetailButton()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		detailDIalog.OpenDialog( 0 , SchoolData.DataType.BATTLE_OPPONENT );
	}

	/// <summary>
	/// ヘルプダイアログ表示チェック
	/// </summary>
	public bool IsShowHelp()
	{
		return onlineRanking.IsShowHelp();
	}
	public bool IsShowRankingRewardList()
	{
		return onlineRanking.IsShowRankingRewardList();
	}

	public void ClickPrivacyPolicy()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );

		// The external page only opens when GetAccessFlg returns false.
		if( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() )
			return;
		
		Application.OpenURL( "https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APP_ID/publicFiles/agreement_all.html" );
	}

	/// <summary>
	/// Show reads these values to build the player's own rank line, so this must be called before
	/// it.
	/// </summary>
	public void SetMyRankData( int _rank , int _score )
	{
		myRank	= _rank;
		myScore	= _score;
	}
}
