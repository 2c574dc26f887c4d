/*
 * Shows the result panel after an online battle and grants its points. Show resets the ad-bonus
 * state, then runs the Init method for the given outcome, which adds points to the save data and
 * fills that panel's texts. If Init succeeds, Frame is activated and after 0.3 s ShowInvoke pops
 * the matching dialog entry in. Hide scales it out, and HideInvoke then opens the reward dialog. A
 * rewarded video ad can add the live result's points once more, and the shown number is animated
 * up to double.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineBattleDialog : MonoBehaviour
{
	[SerializeField] private Scene_Online sceneOnline;

	/// <summary>
	/// Indexed by (int)DIALOG_TYPE, so element 0 is win, 1 lose, 2 draw and 3 the absence summary;
	/// the array order must follow the enum order.
	/// </summary>
	[SerializeField] private GameObject[] dialog;

	[SerializeField] private Text	battleLeftNum;
	[SerializeField] private Text	battleLeftResult;
	[SerializeField] private Text	battleLeftReward;

	[SerializeField] private Text	battleWinResult;
	[SerializeField] private Text	battleWinReward;
	
	[SerializeField] private Text	battleLoseResult;
	[SerializeField] private Text	battleLoseReward;

	[SerializeField] private Text	battleDrawResult;
	[SerializeField] private Text	battleDrawReward;
	
	[SerializeField] private GameObject Frame;

	[SerializeField] private OnlineRewardManager mRewardManager;

	[SerializeField] private Transform charaAnchor;

	[SerializeField] private tk2dSprite[] doublePointButton;

	/// <summary>
	/// Fixed points for a live result, whatever the weekly record; the video-ad bonus grants the
	/// same amount again.
	/// </summary>
	private const int WIN_POINT_NUM			= 150;
	private const int LOSE_POINT_NUM		= 50;
	private const int DRAW_POINT_NUM		= 70;

	/// <summary>
	/// Per-battle points in the absence summary, e.g. 2 wins, 1 loss and 0 draws give 50*2 + 10*1 =
	/// 110.
	/// </summary>
	private const int ABSENCE_WIN_POINT		= 50;
	private const int ABSENCE_LOSE_POINT	= 10;
	private const int ABSENCE_DRAW_POINT	= 20;

	public enum DIALOG_TYPE
	{
		BATTLE_WIN,
		BATTLE_LOSE,
		BATTLE_DRAW,
		BATTLE_LEFT
	}
	/// <summary>
	/// ShowInvoke, Hide and OnUpdateDoublePoint all pick their panel from this, so it must keep its
	/// value from Show until the panel is hidden.
	/// </summary>
	public DIALOG_TYPE dialogType = DIALOG_TYPE.BATTLE_LEFT;

	/// <summary>
	/// Set only by the live-result Init methods; after the absence summary it stays 0, so an ad
	/// bonus there would add nothing.
	/// </summary>
	private int getPointNum;
	/// <summary>
	/// Set only when an ad completes successfully, so a failed view can be retried and a successful
	/// one can't be repeated.
	/// </summary>
	private bool	isGetDoublePoint;

	private void Start()
	{

	}

	public void Show( DIALOG_TYPE type )
	{
		bool OkFlg	= true;

		// Reset on every Show so the next result can earn its own bonus, and buttons dimmed by
		// CompleteVideoAd are restored to full opacity.
		getPointNum = 0;
		isGetDoublePoint = false;

		for( int i = 0; i < doublePointButton.Length; i++ )
		{
			 doublePointButton[i].color = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
		}

		dialogType	= type;

		if( dialogType == DIALOG_TYPE.BATTLE_LEFT )
		{
			OkFlg = InitBattleLeft();
		}
		if( dialogType == DIALOG_TYPE.BATTLE_WIN )
		{
			OkFlg = InitBattleWin();
		}
		if( dialogType == DIALOG_TYPE.BATTLE_LOSE )
		{
			OkFlg = InitBattleLose();
		}
		if( dialogType == DIALOG_TYPE.BATTLE_DRAW )
		{
			OkFlg = InitBattleDraw();
		}

		// False only when the absence summary has no points; then no panel opens and no points
		// were added.
		if( OkFlg )
		{
			Frame.SetActive( true );
			// Invoked by method name, so renaming ShowInvoke breaks this silently; the delay lets
			// the frame appear before the panel pops in.
			Invoke( "ShowInvoke" , 0.3f );
		}
	}
	public void ShowFrame()
	{
		Frame.SetActive( true );
	}
	public bool IsShowDialog()
	{
		return Frame.activeSelf;
	}
	public void ShowInvoke()
	{
		dialog[(int)dialogType].SetActive( true );
		// Starts from zero width and height, keeping z, so the tween grows the panel to its full
		// scale of 1.
		dialog[(int)dialogType].transform.localScale = new Vector3( 0.0f , 0.0f , dialog[(int)dialogType].transform.localScale.z );
		iTween.ScaleTo( dialog[(int)dialogType] , iTween.Hash( "x" , 1 , "y" , 1 , "time" , 0.2f , "islocal" , true , "easetype" , iTween.EaseType.easeOutQuad ) );
	}
	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		Hide();

		// The review prompt appears while this key is 0, which is also its value when the key was
		// never saved.
		int nRevFlag = PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT" , 0 );

		if( nRevFlag == 0 )
		{
			ReviewDialog.Show();
			Debug.Log("review");
		}
	}
	public void Hide()
	{
		iTween.ScaleTo( dialog[(int)dialogType] , iTween.Hash( "x" , 0 , "y" , 0 , "time" , 0.2f , "islocal" , true , "easetype" , iTween.EaseType.easeOutQuad ) );
		Frame.SetActive( false );
		// The 0.3 s delay outlasts the 0.2 s scale-out, so panels are deactivated only after they
		// have shrunk.
		Invoke( "HideInvoke" , 0.3f );
		SingletonCustom<CharacterManager>.Instance.Hide( 0.0f , false , 0.5f );
	}
	public void HideInvoke()
	{
		for( int i=0; i<dialog.Length; i++ )
		{
			dialog[i].SetActive( false );
		}
		
		// Stops tweens on this object itself, such as the point-count ValueTo; the scale tweens
		// live on the dialog objects.
		iTween.Stop( gameObject );

		mRewardManager.ShowRewardDialog();
	}

	public bool InitBattleLeft()
	{
		bool Ret	= true;

		// 不在時間獲得点数
		int beforeWin	= PlayerPrefs.GetInt( "DEFINE_BEFORE_WIN" , 0 );
		int beforeLose	= PlayerPrefs.GetInt( "DEFINE_BEFORE_LOSE" , 0 );
		int beforeDraw	= PlayerPrefs.GetInt( "DEFINE_BEFORE_DRAW" , 0 );
		
		int newWin	= sceneOnline.myData.totalWin;
		int newLose	= sceneOnline.myData.totalLose;
		int newDraw	= sceneOnline.myData.totalDraw;

		int battleWin	= newWin - beforeWin;
		int battleLose	= newLose - beforeLose;
		int battleDraw	= newDraw - beforeDraw;
						 
		int battleNum	= battleWin + battleLose + battleDraw;
		int pointNum	= ABSENCE_WIN_POINT * battleWin + ABSENCE_LOSE_POINT * battleLose + ABSENCE_DRAW_POINT * battleDraw;
		// With no battles the result is false and no points are added, though the texts below are
		// still filled.
		if( pointNum <= 0 )
		{
			Ret	= false;
		}
		else
		{
			GameSaveData.AddHavePoint( pointNum , true );
			Debug.Log( "いないとき獲得ポイント " + pointNum );
		}
		
		string str;
		str	= "<color=#FF8282FF>" + battleNum + "人</color>と対戦して" + "\n";
		string strResult;
		strResult	= battleWin + "勝" + battleLose + "敗" + System.Environment.NewLine
		+ "<size=80>" + battleDraw + "引き分け</size>";
		string strPoint;
		strPoint	= "<color=#FF8282FF>" + pointNum + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

		battleLeftNum.text		= str;
		battleLeftResult.text	= strResult;
		battleLeftReward.text	= strPoint;

		AchieveEraser( battleWin );

		return	Ret;
	}
	public bool InitBattleWin()
	{
		bool Ret	= true;

		// The weekly record is only displayed; it has no effect on the points.
		int battleWin	= sceneOnline.myData.weeklyWin;
		int battleLose	= sceneOnline.myData.weeklyLose;

		getPointNum	= WIN_POINT_NUM;
		if( getPointNum <= 0 )
		{
			Ret	= false;
		}
		else
		{
			GameSaveData.AddHavePoint( getPointNum , true );
			Debug.Log( "勝利獲得ポイント " + getPointNum );
		}
		
		string strResult;
		strResult	= "<size=45>週の戦績</size> " + battleWin + "勝" + battleLose + "敗";

		string strPoint;
		strPoint	= "<color=#FF8282FF>" + getPointNum + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		
		battleWinResult.text	= strResult;
		battleWinReward.text	= strPoint;

		AchieveEraser( 1 );

		// The character's face depends on the outcome: SP_1 for a win, SP_3 for a loss and SP_2
		// for a draw.
		SingletonCustom<CharacterManager>.Instance.Show( 0 , charaAnchor.position , CharacterManager.FaceType.SP_1 , 1.0f , true , 0.5f , SchoolData.GetCommonUniformNo( 0 , GameSaveData.MainGameMode.NONE ));

		return	Ret ;
	}
	public bool InitBattleLose()
	{
		bool Ret	= true;

		int battleWin	= sceneOnline.myData.weeklyWin;
		int battleLose	= sceneOnline.myData.weeklyLose;

		getPointNum	= LOSE_POINT_NUM;
		if( getPointNum <= 0 )
		{
			Ret	= false;
		}
		else
		{
			GameSaveData.AddHavePoint( getPointNum , true );
			Debug.Log( "負け獲得ポイント " + getPointNum );
		}
		
		string strResult;
		strResult	= "<size=45>週の戦績</size> " + battleWin + "勝" + battleLose + "敗";
		
		string strPoint;
		strPoint	= "<color=#FF8282FF>" + getPointNum + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		
		battleLoseResult.text	= strResult;
		battleLoseReward.text	= strPoint;

		SingletonCustom<CharacterManager>.Instance.Show( 0 , charaAnchor.position , CharacterManager.FaceType.SP_3 , 1.0f , true , 0.5f , SchoolData.GetCommonUniformNo( 0 , GameSaveData.MainGameMode.NONE ));
		
		return	Ret ;
	}
	public bool InitBattleDraw()
	{
		bool Ret	= true;

		int battleWin	= sceneOnline.myData.weeklyWin;
		int battleLose	= sceneOnline.myData.weeklyLose;

		getPointNum	= DRAW_POINT_NUM;
		if( getPointNum <= 0 )
		{
			Ret	= false;
		}
		else
		{
			GameSaveData.AddHavePoint( getPointNum , true );
			Debug.Log( "引き分け獲得ポイント " + getPointNum );
		}
		
		string strResult;
		strResult	= "<size=45>週の戦績</size> " + battleWin + "勝" + battleLose + "敗";
		
		string strPoint;
		strPoint	= "<color=#FF8282FF>" + getPointNum + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		
		battleDrawResult.text	= strResult;
		battleDrawReward.text	= strPoint;
		
		SingletonCustom<CharacterManager>.Instance.Show( 0 , charaAnchor.position , CharacterManager.FaceType.SP_2 , 1.0f , true , 0.5f , SchoolData.GetCommonUniformNo( 0 , GameSaveData.MainGameMode.NONE ));

		return	Ret ;
	}

	public void ClickDoublePoint()
	{
		if( isGetDoublePoint )
		{
			return;
		}

		// If an ad can play, the BGM is stopped and CompleteVideoAd runs when it ends; otherwise a
		// text dialog says video isn't available.
		if( AdManager.Instance.IsCanPlayVideoAds( true ) )
		{
			if( SingletonCustom<AudioManager>.Instance != null )
			{
				SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM , true );
			}
			
			AdManager.Instance.PlayVideoAds( CompleteVideoAd , true );
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON , false , 0.0f , 1.0f , 1.0f , 0.0f );
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT , 
			                                        "現在動画が視聴" + System.Environment.NewLine + "できません" + System.Environment.NewLine + "しばらくしてから" + System.Environment.NewLine + "お試しください" , 
			                                        DM.PARAM_LIST.SHOW_BACK_FADE , true );
		}
	}

	private void CompleteVideoAd( bool _success )
	{
		if( _success )
		{
			// Adding getPointNum a second time doubles this result's total; the buttons are then
			// dimmed to half alpha, their scale is reset and their ObjectStress component is
			// disabled.
			GameSaveData.AddHavePoint( getPointNum , true );
			isGetDoublePoint	= true;

			for( int i = 0; i < doublePointButton.Length; i++ )
			{
				doublePointButton[i].color = new Color( 1.0f , 1.0f , 1.0f , 0.5f );
				doublePointButton[i].transform.SetLocalScale( 1.0f , 1.0f , 1.0f );
				doublePointButton[i].gameObject.GetComponent<ObjectStress>().enabled	= false;
			}

			DoublePointDirection();
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT , 
			                                        "視聴に失敗" + System.Environment.NewLine + "しました" , 
			                                        DM.PARAM_LIST.SHOW_BACK_FADE , true );
		}
		
		// The CHALLENGE BGM restarts after success or failure, as long as sound is on.
		if( SingletonCustom<AudioManager>.Instance != null )
		{
			if( SingletonCustom<AudioManager>.Instance.IsSound() )
			{
				SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.CHALLENGE , true , 0.0f , 0.85f , 1.0f , 0.0f );
			}
		}
	}

	private void DoublePointDirection()
	{
		// アニメーション（ポイント増加演出）
		iTween.ValueTo( gameObject, iTween.Hash( "from", getPointNum, "to", getPointNum * 2, "time", 1.0f, "onupdate", "OnUpdateDoublePointValue" ) );
	}

	// アニメーション（ポイント増加演出）
	private void OnUpdateDoublePointValue(float _point)
	{
		// The tween delivers floats, so the value is rounded before it is displayed.
		OnUpdateDoublePoint( Mathf.RoundToInt( _point ) );
	}

	// アニメーション（ポイント増加演出）
	private void OnUpdateDoublePoint(int _point)
	{
		// BATTLE_LEFT has no branch, so the summary text is never changed here.
		if( dialogType == DIALOG_TYPE.BATTLE_WIN )
		{
			battleWinReward.text	= "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
		else if( dialogType == DIALOG_TYPE.BATTLE_LOSE )
		{
			battleLoseReward.text	= "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
		else if( dialogType == DIALOG_TYPE.BATTLE_DRAW )
		{
			battleDrawReward.text	= "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
	}

	private void AchieveEraser( int win )
	{
	}
}
