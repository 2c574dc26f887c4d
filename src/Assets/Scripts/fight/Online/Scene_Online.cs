/*
 * Controls the online mode screen. Start asks the network singleton for the server time and, on
 * success, ToStart chooses the first panel from saved flags and the previous scene. The To*
 * methods show one of four panels (profile, main, select, ranking) at once and hide the others
 * over a given time, with 0 used at start. LayerEnd, registered in OnEnable, handles a layer-close
 * request by routing it to the active panel. LayerEnd, ToTitle and ToBattle do nothing while a
 * network access or a fade is in progress.
 */
using UnityEngine;

public class Scene_Online : StateBaseClass
{
    public enum STATE_TYPE
    {
        NONE = 0,
        PROFILE,
        MAIN,
        SELECT,
        RANKING,
        EDIT
    }

    public const string DEFINE_FIRST_HELP_PROFILE = "DEFINE_FIRST_HELP_PROFILE";

    public const string DEFINE_FIRST_HELP_MAIN = "DEFINE_FIRST_HELP_MAIN";

    public const string DEFINE_FIRST_HELP_RANKING = "DEFINE_FIRST_HELP_RANKING";

    /// <summary>
    /// Same key string that ToStart reads from PlayerPrefs; a value of 1 sends the user to the
    /// ranking panel instead of the profile.
    /// </summary>
    public const string DEFINE_OPEN_RANKING = "DEFINE_OPEN_RANKING";

    /// <summary>
    /// Current panel; ClickHelp uses it to pick the help page, and ToStart sets StateTypeBefore to
    /// the same value.
    /// </summary>
    public STATE_TYPE StateType;

    public STATE_TYPE StateTypeBefore;

    [SerializeField]
    private OnlineProfile onlineProfile;

    [SerializeField]
    private OnlineMain onlineMain;

    [SerializeField]
    private OnlineSelect onlineSelect;

    [SerializeField]
    private OnlineRanking onlineRanking;

    public OnlineUserData myData;

    public OnlineUserData rivalData;

    public OnlineAccessFailedDialog accessFailedDialog;

    public OnlineBattleDialog battleDialog;

    public OnlinePointDialog pointDialog;

    public OnlineEditableDialog editableDialog;

    public OnlineHelpDialog helpDialog;

    public OnlineServerDialog serverDialog;

    public OnlineRankingDialog rankingDialog;

    public OnlineDebugAccessFailed debugFailed;

    private static readonly System.Collections.Generic.List<int[]> saveSelectStage = new System.Collections.Generic.List<int[]>();

    private void Start()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
		// The result picks the path: FALSE and SERVER_STOP show the access-failed dialog,
		// OLD_VERSION and SERVER_INFO show a server dialog, and only other results reach ToStart.
		SingletonCustom<NiftyNetwork>.Instance.CallTime(delegate(NiftyNetwork.ReturnData _data)
		{
			if (_data.result == NiftyNetwork.RESULT.FALSE)
			{
				Debug.Log("通信失敗");
				accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
			}
			else if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
			{
				Debug.Log("アップデートが必要");
				serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_VERSION, string.Empty);
			}
			else if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
			{
				Debug.Log("メッセージを表示:" + _data.serverData.message);
				serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_MESSAGE, _data.serverData.message);
			}
			else if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
			{
				Debug.Log("ログインさせたくない");
				accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
			}
			else
			{
				Debug.Log("通信成功");
				ToStart();
			}
		});
		// Called after the request is made and outside the callback, so it does not depend on the
		// server result.
		OnlineUserData.DefaultOpenAchieve();
	}

	private void OnEnable()
	{
		// Registers LayerEnd each time the object is enabled.
		OpenLayer();
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// Close requests are ignored during network access or a fade. Panels are checked in the
		// order profile, select, main, ranking, and only the first active one reacts.
		if (!SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() && !SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			if (onlineProfile.IsActive())
			{
				onlineProfile.ClickReturn();
			}
			else if (onlineSelect.IsActive())
			{
				ToProfile();
			}
			else if (onlineMain.IsActive())
			{
				// On main, an open battle dialog is closed first; otherwise the scene leaves for
				// the title only while the rival search has not ended.
				if (!battleDialog.IsShowDialog())
				{
					if (!onlineMain.IsEndFindRival())
					{
						ToTitle();
					}
				}
				else
				{
					battleDialog.Hide();
				}
			}
			else if (onlineRanking.IsActive())
			{
				onlineRanking.ClickReturn();
			}
		}
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	public void ToStart()
	{
		// GetInt without a default returns 0 for a missing key. A fresh install therefore takes
		// this branch and goes to profile, or to ranking if the ranking flag is 1, without logging
		// in.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP") == 0)
		{
			if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING") != 1)
			{
				StateType = STATE_TYPE.PROFILE;
				StateTypeBefore = STATE_TYPE.PROFILE;
				ToProfile(0f);
				return;
			}
			StateType = STATE_TYPE.RANKING;
			StateTypeBefore = STATE_TYPE.RANKING;
			ToRanking(0f);
		}
		else if (PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0 && PlayerPrefs.GetInt("PREF_CHANGE_WEEK_FLG") == 0)
		{
			// Reached when signed up, with the week-change sign-up key at 0 (a missing key counts
			// as 1 here) and the week-change flag at 0. The user logs in before the profile is
			// shown, unless the ranking flag sends them straight to ranking.
			if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING") != 1)
			{
				SingletonCustom<NiftyNetwork>.Instance.CallLogin(delegate(NiftyNetwork.ReturnData _data)
				{
					if (_data.result == NiftyNetwork.RESULT.FALSE)
					{
						accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
					}
					else
					{
						StateType = STATE_TYPE.PROFILE;
						StateTypeBefore = STATE_TYPE.PROFILE;
						ToProfile(0f);
					}
				});
			}
			else
			{
				StateType = STATE_TYPE.RANKING;
				StateTypeBefore = STATE_TYPE.RANKING;
				ToRanking(0f);
			}
		}
		else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT) || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) || (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.BAT_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE)) || (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE)))
		{
			// Returning from school editing, or from bat or uniform selection entered from the
			// online battle scene, triggers a new login. The network singleton's record is then
			// copied into myData before the profile is shown.
			SingletonCustom<NiftyNetwork>.Instance.CallLogin(delegate(NiftyNetwork.ReturnData _data)
			{
				if (_data.result == NiftyNetwork.RESULT.FALSE)
				{
					accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
				}
				else
				{
					myData.name = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
					myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
					myData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
					myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
					myData.teamData = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
					myData.totalWin = SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
					myData.totalLose = SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
					myData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
					// Weekly win and loss come from a separate weekly record; the other fields
					// come from the main record.
					myData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
					myData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
					myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
					myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
					myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
					myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
					StateType = STATE_TYPE.PROFILE;
					StateTypeBefore = STATE_TYPE.PROFILE;
					ToProfile(0f);
				}
			});
		}
		else
		{
			// Any other return goes straight to the main panel without logging in.
			StateType = STATE_TYPE.MAIN;
			StateTypeBefore = STATE_TYPE.MAIN;
			ToMain(0f);
		}
	}

	public void ToProfile(float time = 0.5f)
	{
		// The target panel shows at once while the others hide over time; ToStart passes 0 so the
		// first screen appears without a transition.
		onlineProfile.Show();
		onlineMain.Hide(time);
		onlineSelect.Hide(time);
		onlineRanking.Hide(time);
	}

	public void ToMain(float time = 0.5f)
	{
		onlineMain.Show();
		onlineProfile.Hide(time);
		onlineSelect.Hide(time);
		onlineRanking.Hide(time);
	}

	public void ToSelect(float time = 0.5f)
	{
		onlineSelect.Show();
		onlineProfile.Hide(time);
		onlineMain.Hide(time);
		onlineRanking.Hide(time);
	}

	public void ToRanking(float time = 0.5f)
	{
		onlineRanking.Show();
		onlineSelect.Hide(time);
		onlineProfile.Hide(time);
		onlineMain.Hide(time);
	}

	public void ToEdit(float time = 0.5f)
	{
		// Hides every panel and shows none.
		onlineRanking.Hide(time);
		onlineSelect.Hide(time);
		onlineProfile.Hide(time);
		onlineMain.Hide(time);
	}

	public void ToTitle()
	{
		if (!SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() && !SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			onlineSelect.Hide(0.5f);
			onlineProfile.Hide(0.5f);
			onlineMain.Hide(0.5f);
			// The scene change is deferred 0.4 s through Invoke so the hide animations start
			// before the title loads; the string must match InvkeToTitle exactly.
			Invoke("InvkeToTitle", 0.4f);
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
		}
	}

	private void InvkeToTitle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
	}

	public void ToBattle()
	{
		if (!SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() && !SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			// Marks the match as against the CPU before the main game scene loads.
			GameSaveData.SetIsVsCpu(true);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
		}
	}

	private bool IsSameCountFive(int _areaNo, int _holeNo)
	{
		for (int i = 0; i < saveSelectStage.Count; i++)
		{
			if (saveSelectStage[i][0] == _areaNo && saveSelectStage[i][1] == _holeNo)
			{
				return true;
			}
		}
		return false;
	}

	public void ClickHelp()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		// Each matching state opens its help page; only the profile case also disables profile
		// input.
		if (StateType == STATE_TYPE.PROFILE)
		{
			helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
			onlineProfile.Interactable(false);
		}
		if (StateType == STATE_TYPE.MAIN)
		{
			helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
		}
		if (StateType == STATE_TYPE.RANKING)
		{
			helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
		}
		if (StateType == STATE_TYPE.SELECT)
		{
			helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
		}
	}
}
