/*
 * Drives the online profile screen: Show slides the frames in, picks which of the four own-school
 * slots to use, fills sceneOnline.myData from school data plus stored temporary prefs or random
 * defaults, pushes it into profileUser and decides through CheckEdit whether editing is allowed.
 * Entry is called after the button handlers have checked the form, and picks one of three server
 * calls. SignUp, UpdateData and UpdateChangeWeekData send the profile through the NiftyNetwork
 * singleton, and on success write address, founding year and tactics back into the NETWORK_PROFILE
 * school data. firstSignUpFlg, editOkFlg and selectSchoolNo are set in Show and read later by
 * Entry and the callbacks, so Show has to run first.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnlineProfile : MonoBehaviour
{

	public  const string DEFINE_PROFILE_EDIT_YEAR				= "DEFINE_PROFILE_EDIT_YEAR";
	public  const string DEFINE_PROFILE_EDIT_MONTH				= "DEFINE_PROFILE_EDIT_MONTH";
	public  const string DEFINE_PROFILE_EDIT_DAY 				= "DEFINE_PROFILE_EDIT_DAY";
	public  const string DEFINE_ABSENCE_BATTLE 					= "DEFINE_ABSENCE_BATTLE";

	[SerializeField]
	private Scene_Online				sceneOnline;//親スクリプト
	[SerializeField]
	private OnlineMain 					onlineMain;//親スクリプト
	[SerializeField]
	private OnlineProfileUser 			sceneProfileUser;//親スクリプト
	[SerializeField]
	private GameObject 					Frame;
	[SerializeField]
	private OnlineProfileUser 			profileUser;

	/// <summary>
	/// True when Show found DEFINE_SIGN_UP at 0 or missing; it makes Entry call SignUp, makes
	/// ClickReturn go to the title instead of main, and makes CheckEdit allow editing.
	/// </summary>
	private bool firstSignUpFlg;

	[SerializeField]
	private GameObject 					eraserFrame;
	[SerializeField]
	private GameObject					profileFrame;
	[SerializeField]
	private GameObject					buttonFrame;

	private bool editNoFlg;

	private int workEraser;
	private int workColor;
	private string workEditData; 

	[SerializeField]
	private Button	 					address;
	[SerializeField]
	private InputField					schoolFounding;
	[SerializeField]
	private Button						tactics;
	[SerializeField]
	private Button						achieve1;
	[SerializeField]
	private Button						achieve2;
	[SerializeField]
	private Button						achieveLink;
	[SerializeField]
	private tk2dSlicedSprite			schoolName;
	[SerializeField]
	private tk2dSlicedSprite			teamSelect;

	/// <summary>
	/// Starts false, so the first SePlayGender call only flips it and plays no sound.
	/// </summary>
	private bool firstGenderFlg;

	[SerializeField]
	private GameObject					changeButtonFrame;

	private bool						entryFlg;

	/// <summary>
	/// Whether profile fields may be edited; starts true, is recomputed by CheckEdit in Show and
	/// after a successful update, and can also be set through SetEditOkFlg. Interactable reads it
	/// to decide which controls to unlock.
	/// </summary>
	private bool						editOkFlg = true;

	/// <summary>
	/// Own-school slot, 0 to 3, that this profile uses; chosen in Show and flagged for national
	/// expedition in the SignUp and UpdateChangeWeekData success callbacks.
	/// </summary>
	private int							selectSchoolNo;

	#region //設定

	/// <summary>
	/// With flg true and editing allowed, every control is unlocked, the name and team sprites
	/// return to full white and changeButtonFrame is hidden. With editing locked, only tactics and
	/// the achieve and link buttons stay usable, team select is greyed to 0.588 and
	/// changeButtonFrame is shown so ChangeBt can react. With flg false every listed control is
	/// locked; callers use this while a dialog is open.
	/// </summary>
	public void Interactable(bool flg)
	{
		if(flg == true)
		{
			if(editOkFlg == true)
			{
				address.interactable = true;
				schoolFounding.interactable = true;
				schoolName.color = new Color(1f, 1f, 1f, 1f);
                schoolName.transform.FindChild("SchoolNameText").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                teamSelect.color = new Color(1f, 1f, 1f, 1f);
                teamSelect.transform.FindChild("text").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
				tactics.interactable = true;
				achieve1.interactable = true;
				achieve2.interactable = true;
				achieveLink.interactable = true;
				changeButtonFrame.SetActive(false);
			}
			else
			{
				address.interactable = false;
				schoolFounding.interactable = false;
				teamSelect.color = new Color(0.588f, 0.588f, 0.588f, 1f);
				teamSelect.transform.FindChild("text").GetComponent<tk2dSprite>().color = new Color(0.588f, 0.588f, 0.588f, 1f);
				tactics.interactable = true;
				achieve1.interactable = true;
				achieve2.interactable = true;
				achieveLink.interactable = true;
				changeButtonFrame.SetActive(true);
			}
		}
		else
		{
			address.interactable = false;
			schoolFounding.interactable = false;
			teamSelect.color = new Color(0.588f, 0.588f, 0.588f, 1f);
			teamSelect.transform.FindChild("text").GetComponent<tk2dSprite>().color = new Color(0.588f, 0.588f, 0.588f, 1f);
			tactics.interactable = false;
			achieve1.interactable = false;
			achieve2.interactable = false;
			achieveLink.interactable = false;
		}
	}

	/// <summary>
	/// The sound plays before the access check, so a press during a pending network access is heard
	/// but ignored. For a registered user, tactics, achievements and noBattle in sceneOnline.myData
	/// are first overwritten from the NiftyNetwork copy, so edits to those fields that were never
	/// sent are dropped.
	/// </summary>
	public void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 1)
		{
			sceneOnline.myData.tactics		= SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
			sceneOnline.myData.achieve1		= SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
			sceneOnline.myData.achieve2		= SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
			sceneOnline.myData.achieveLink	= SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
			sceneOnline.myData.noBattle		= SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;
		}

		if(firstSignUpFlg == true)
		{
			sceneOnline.ToTitle();
		}
		else
		{
			Debug.Log("登録したかどうか " + PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1));

			// A missing key reads as 1 and leads to main; only an explicit 0 sends a registered
			// user back to the title.
			if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 1)
			{
				sceneOnline.ToMain(0.5f);
			}
			else
			{
				sceneOnline.ToTitle();
			}
		}
	}

	//編集の確認を行います
	private bool CheckEdit()
	{
		// Editing is allowed only on first sign-up or when DEFINE_CHANGE_WEEK_SIGN_UP is 0; a
		// missing key counts as 1, so an existing registration without the key is locked. The
		// result is stored in editOkFlg and also returned.
		if(firstSignUpFlg == true || PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 0)
		{
			editOkFlg = true;
			return editOkFlg;
		}
		else
		{
			editOkFlg = false;
			return editOkFlg;
		}
	}

	public bool GetEditOkFlg()
	{
		return editOkFlg;
	}

	public void SetEditOkFlg(bool _value)
	{
		editOkFlg = _value;
	}

	/// <summary>
	/// Ignored while the help dialog is open; when editing is locked it explains why with the
	/// EDITABLE_EDIT_NO dialog, and otherwise does nothing.
	/// </summary>
	public void ChangeBt()
	{
		if(sceneOnline.helpDialog.showFlg == true)
		{
			return;
		}

		if(editOkFlg == false)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
		}
	}

	//新規登録
	private void ClickEntry()
	{
		// An open help dialog blocks the press completely, before any sound is played.
		if(sceneOnline.helpDialog.showFlg == true)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		// A text error in the profile form shows the EDITABLE_TEXT dialog and locks the controls
		// instead of sending anything.
		if(sceneProfileUser.textErrorFlg == true)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_TEXT);
			Interactable(false);
			return;
		}
		else
		{
			// Same condition as CheckEdit: first sign-up or re-registration goes through the
			// EDITABLE_EDIT_FIRST_CHECK dialog instead of calling Entry here, with controls locked
			// while it is open.
			if(firstSignUpFlg == true || PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 0)
			{
				sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK);
				Interactable(false);
				return;
			}
		}


		editNoFlg = false;

		if(editNoFlg == false)
		{
			// Reached for an existing registration with DEFINE_CHANGE_WEEK_SIGN_UP at 1, which
			// goes straight to Entry without a confirmation dialog.
			Entry();
		}
		else
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK);
			Interactable(false);
		}
	}

	/// <summary>
	/// profileUser.SetMyData is called before branching, so whatever it updates is in place before
	/// any request reads sceneOnline.myData. Then a first-time user signs up, a registered user
	/// with DEFINE_CHANGE_WEEK_SIGN_UP 1 gets UpdateData, and 0 leads to UpdateChangeWeekData.
	/// </summary>
	public void Entry()
	{
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		profileUser.SetMyData();

		if(firstSignUpFlg == true)
		{
			SignUp();
		}
		else
		{
			if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 1)
			{
				UpdateData();
			}
			else
			{
				UpdateChangeWeekData();
			}
		}
	}

	/// <summary>
	/// Shows the EDITABLE_DELETE dialog and locks controls while it is open; both the help dialog
	/// and a pending access stop it first.
	/// </summary>
	private void ClickDelete()
	{
		if(sceneOnline.helpDialog.showFlg == true)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE);
		Interactable(false);
	}

	public void DeleteData()
	{
	}

	//登録者一覧画面へ
	private void ClickSelect()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		sceneOnline.ToSelect(0.5f);
	}

	/// <summary>
	/// Stores selectSchoolNo under the ONLINE_PROFILE slot before leaving, so Show can read it back
	/// with GetSelectSchoolNo when the previous scene is SCHOOL_EDIT.
	/// </summary>
	public void ClickEditSchoolButton()
	{
		SchoolData.SetSelectSchoolNo(selectSchoolNo, SchoolData.OTHER_SCENE_NUM.ONLINE_PROFILE, true);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT, false, 0f);
	}

	/// <summary>
	/// Stores nothing itself; on return Show reads GetSelectSchoolNo for ONLINE_PROFILE because the
	/// previous scene is SCHOOL_EDIT_SELECT.
	/// </summary>
	public void ClickSelectSchoolButton()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);
	}

	#endregion

	#region //表示と演出
	/// <summary>
	/// Frames are placed off screen by ShowInit and tweened in 0.5 seconds later. The current state
	/// is saved into StateTypeBefore before switching to PROFILE, and the checks below read it.
	/// SetData, CheckEdit and Interactable run only after myData is assembled, and Interactable
	/// must follow CheckEdit because it reads editOkFlg.
	/// </summary>
	public void Show()
	{
		Frame.SetActive(true);
		ShowInit();
		Invoke("ShowInvoke", 0.5f);
		sceneOnline.StateTypeBefore	= sceneOnline.StateType;
		sceneOnline.StateType		= Scene_Online.STATE_TYPE.PROFILE;
		// DEFINE_SIGN_UP of 0 or missing means no registration yet; only in that case is
		// onlineMain.CheckAchieve(true) called.
		if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 0)
		{
			firstSignUpFlg = true;
			onlineMain.CheckAchieve(true);
		}
		else
		{
			firstSignUpFlg = false;
		}

		selectSchoolNo = 0;
		
		// The default slot is the first of the four own schools flagged for national expedition,
		// or 0 when none is; for example flags false, true, true, false give slot 1.
		for(int i = 0; i < 4; ++ i)
		{
			if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) == true)
			{
				selectSchoolNo = i;
				break;
			}
		}

		// Returning from school edit or school select, or from bat or uniform select reached after
		// an online battle, replaces that default with the slot saved for ONLINE_PROFILE.
		if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT))
		{
			Debug.Log("SCHOOL_EDIT_SELECT");
			selectSchoolNo = SchoolData.GetSelectSchoolNo(SchoolData.OTHER_SCENE_NUM.ONLINE_PROFILE);
		}
		else if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT))
		{
			Debug.Log("SCHOOL_EDIT");
			selectSchoolNo = SchoolData.GetSelectSchoolNo(SchoolData.OTHER_SCENE_NUM.ONLINE_PROFILE);
		}
		else if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.BAT_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			selectSchoolNo = SchoolData.GetSelectSchoolNo(SchoolData.OTHER_SCENE_NUM.ONLINE_PROFILE);
			Debug.Log("BAT_SELECT");
		}
		else if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			selectSchoolNo = SchoolData.GetSelectSchoolNo(SchoolData.OTHER_SCENE_NUM.ONLINE_PROFILE);
			Debug.Log("UNIFORM_SELECT");
		}
		else
		{
			Debug.Log("その他");
		}

		// Copies the chosen own school into NETWORK_PROFILE index 0 and reads name, team data and
		// uniform from that copy, which is why later writes in the callbacks target index 0 rather
		// than selectSchoolNo.
		SchoolData.SetSchoolData(selectSchoolNo, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);
		sceneOnline.myData.name				= SchoolData.GetSchoolName(selectSchoolNo, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.NETWORK_PROFILE);
		sceneOnline.myData.teamData			= SchoolData.ConvertServerHumanDatas(selectSchoolNo, SchoolData.DataType.NETWORK_PROFILE);
		sceneOnline.myData.uniformNo		= SchoolData.GetUniformNo(selectSchoolNo, SchoolData.DataType.NETWORK_PROFILE);

		// Without a registration, every editable field comes from the PREF_TEMP_ keys. Missing
		// keys fall back to a random address index, a founding year from 1900 to 2000 (the int
		// upper bound of Random.Range is exclusive), random tactics, achieve1 of 1 and 0 for the
		// rest.
		if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 0)
		{
			sceneOnline.myData.address			= PlayerPrefs.GetInt("PREF_TEMP_ADRESS", UnityEngine.Random.Range(0, OnlineUserData.AddressList.Length));
			sceneOnline.myData.foundationDay	= PlayerPrefs.GetInt("PREF_TEMP_FOUNDATION_DAY", UnityEngine.Random.Range(1900, 2001));
			sceneOnline.myData.achieve1			= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_1", 1);
			sceneOnline.myData.achieve2			= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_2", 0);
			sceneOnline.myData.achieveLink		= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_LINK", 0);
			sceneOnline.myData.tactics			= PlayerPrefs.GetInt("PREF_TEMP_TACTICS", UnityEngine.Random.Range(0, OnlineUserData.TacticsList.Length));
			sceneOnline.myData.noBattle			= PlayerPrefs.GetInt("PREF_TEMP_NO_BATTLE", 0);
		}
		else
		{
			// For a registered user the temporary values replace myData only when the player
			// arrives from one of these scenes while the previous online state was not MAIN, or
			// when re-registration is pending with DEFINE_CHANGE_WEEK_SIGN_UP at 0. Otherwise
			// myData keeps the values it already holds.
			if((sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN
					&& SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT))
				|| (sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN
					&& SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT))
				|| (sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN
					&& SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.BAT_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
				|| (sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN
					&& SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
				|| PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 0)
			{
				sceneOnline.myData.address			= PlayerPrefs.GetInt("PREF_TEMP_ADRESS", UnityEngine.Random.Range(0, OnlineUserData.AddressList.Length));
				sceneOnline.myData.foundationDay	= PlayerPrefs.GetInt("PREF_TEMP_FOUNDATION_DAY", UnityEngine.Random.Range(1900, 2001));
				sceneOnline.myData.achieve1			= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_1", 1);
				sceneOnline.myData.achieve2			= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_2", 0);
				sceneOnline.myData.achieveLink		= PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_LINK", 0);
				sceneOnline.myData.tactics			= PlayerPrefs.GetInt("PREF_TEMP_TACTICS", UnityEngine.Random.Range(0, OnlineUserData.TacticsList.Length));
				sceneOnline.myData.noBattle			= PlayerPrefs.GetInt("PREF_TEMP_NO_BATTLE", 0);
			}

			// During re-registration the first flagged slot becomes selectSchoolNo and its
			// national expedition flag is cleared; the UpdateChangeWeekData success callback sets
			// the flag again. If no slot is flagged, selectSchoolNo keeps its earlier value.
			if(PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 0)
			{
				Debug.Log("再登録画面");

				for(int i = 0; i < 4; ++ i)
				{
					if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) == true)
					{
						selectSchoolNo = i;
						SchoolData.SetIsUseNationalExpedition(i, false, SchoolData.DataType.OWN, true);
						break;
					}
				}
			}
		}

		SetData();
		CheckEdit();

		Interactable(true);

		// The help dialog appears only while this key is 0; it is set to 1 right after the first
		// showing, and controls are locked while the dialog is open.
		if(PlayerPrefs.GetInt("DEFINE_FIRST_HELP_PROFILE", 0) == 0)
		{
			sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
			Interactable(false);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_PROFILE", 1);
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	/// <summary>
	/// Start positions equal Hide's targets (y 600, -1100 and -300), so the show and hide tweens
	/// move between the same two places; z is kept as it is.
	/// </summary>
	private void ShowInit()
	{
		eraserFrame.transform.localPosition	= new Vector3(0, 600, eraserFrame.transform.localPosition.z);
		profileFrame.transform.localPosition= new Vector3(0, -1100, profileFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition	= new Vector3(0, -300, buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// Run by Invoke 0.5 seconds after Show; tweens all three frames to their local origin over 0.4
	/// seconds.
	/// </summary>
	private void ShowInvoke()
	{
		iTween.MoveTo(eraserFrame, iTween.Hash("x",0,"y",0,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x",0,"y",0,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x",0,"y",0,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// Slides the frames back to the ShowInit positions over 0.4 seconds and deactivates Frame
	/// after time seconds; a time under 0.4 hides Frame before the tween finishes.
	/// </summary>
	public void Hide(float time)
	{
		iTween.MoveTo(eraserFrame, iTween.Hash("x",0,"y",600f,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x",0,"y",-1100f,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x",0,"y",-300f,"time",0.4f, "islocal",true,"easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", time);
	}

	private void HideInvoke()
	{
		Frame.SetActive(false);
	}

	private void FirstProfile()
	{
	}

	#endregion

	#region //外から
	/// <summary>
	/// Pushes each displayed myData field into profileUser, then calls Commit once after all ten
	/// setters.
	/// </summary>
	private void SetData()
	{
		profileUser.SetName(sceneOnline.myData.name);
		profileUser.SetUniformNo(sceneOnline.myData.uniformNo);
		profileUser.SetAddrress(sceneOnline.myData.address);
		profileUser.SetFoundationDay(sceneOnline.myData.foundationDay);
		profileUser.SetTactics(sceneOnline.myData.tactics);
		profileUser.SetAchieve1(sceneOnline.myData.achieve1);
		profileUser.SetAchieve2(sceneOnline.myData.achieve2);
		profileUser.SetAchieveLink(sceneOnline.myData.achieveLink);
		profileUser.SetTeamData(sceneOnline.myData.teamData);
		profileUser.SetNoBattle(sceneOnline.myData.noBattle);
		profileUser.Commit();
	}

	private void SetEraser()
	{
		profileUser.CommitEraser();
	}

	/// <summary>
	/// Passes the myData fields straight to CallSignUp. On failure only the access-failed dialog
	/// appears and the screen stays as it is. On success it goes to main, flags selectSchoolNo,
	/// then copies the first flagged slot into NETWORK_PROFILE index 0 with the profile's
	/// prefecture, founding year and tactics.
	/// </summary>
	public void SignUp()
	{
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		SingletonCustom<NiftyNetwork>.Instance.CallSignUp(sceneOnline.myData.name,
																	sceneOnline.myData.address,
																	sceneOnline.myData.foundationDay,
																	sceneOnline.myData.teamData,
																	sceneOnline.myData.tactics,
																	sceneOnline.myData.uniformNo,
																	sceneOnline.myData.achieve1,
																	sceneOnline.myData.achieve2,
																	sceneOnline.myData.achieveLink,
																	sceneOnline.myData.noBattle,
																	(_data) =>
   		{
   			if(_data.result == NiftyNetwork.RESULT.FALSE)
			{
   				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}

   			sceneOnline.ToMain(0.5f);

			// Setting this flag before the loop makes the loop always find a slot: selectSchoolNo,
			// or a lower slot that is also flagged.
			SchoolData.SetIsUseNationalExpedition(selectSchoolNo, true, SchoolData.DataType.OWN, true);
			for(int i = 0; i < 4; ++ i)
			{
				if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) == true)
				{
					SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);
					SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);
					SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);
					SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
					break;
				}
			}
   		});
	}

	/// <summary>
	/// Copies myData into NiftyNetwork.myData, then calls CallUpdateUserData with only a nickname
	/// flag of false and a callback. _isChangeSchoolData defaults to false, and Entry calls it
	/// without arguments, so after a save from this screen the school data stays untouched.
	/// </summary>
	public void UpdateData(bool _isChangeSchoolData = false)
	{
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		bool workNickNameFlg	= false;
		
		SingletonCustom<NiftyNetwork>.Instance.myData.schoolName	= sceneOnline.myData.name;
		SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo		= sceneOnline.myData.uniformNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.teamData		= sceneOnline.myData.teamData;
		SingletonCustom<NiftyNetwork>.Instance.myData.address		= sceneOnline.myData.address;
		SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay	= sceneOnline.myData.foundationDay;
		Debug.Log("3____________ " + sceneOnline.myData.foundationDay);
		SingletonCustom<NiftyNetwork>.Instance.myData.tactics		= sceneOnline.myData.tactics;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve1		= sceneOnline.myData.achieve1;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve2		= sceneOnline.myData.achieve2;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink	= sceneOnline.myData.achieveLink;
		SingletonCustom<NiftyNetwork>.Instance.myData.noBattle 		= sceneOnline.myData.noBattle;

		SingletonCustom<NiftyNetwork>.Instance.CallUpdateUserData(workNickNameFlg,
																	(_data) =>
        {
    		if(_data.result == NiftyNetwork.RESULT.FALSE)
			{
   				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}
			
			// After success the edit lock is recomputed, and checkAchieveFlg on onlineMain is
			// cleared before moving to main.
			CheckEdit();
			onlineMain.checkAchieveFlg = false;
			sceneOnline.ToMain(0.5f);

			// Only with _isChangeSchoolData is the first flagged slot copied into NETWORK_PROFILE
			// index 0. No flag is set here first, so nothing is copied when no slot is flagged.
			if(_isChangeSchoolData == true)
			{
				for(int i = 0; i < 4; ++ i)
				{
					if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) == true)
					{
						SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);
						SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);
						Debug.Log("4____________ " + sceneOnline.myData.foundationDay);
						SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);
						SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
						break;
					}
				}
			}
		});
	}

	/// <summary>
	/// Copies myData into NiftyNetwork.myData the same way UpdateData does, but sends it with
	/// CallNewUserData. On success it flags selectSchoolNo again, after Show cleared it, rebuilds
	/// NETWORK_PROFILE index 0, and reloads myData from the singleton before moving to main.
	/// </summary>
	public void UpdateChangeWeekData()
	{
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}

		bool workNickNameFlg	= false;
		
		SingletonCustom<NiftyNetwork>.Instance.myData.schoolName	= sceneOnline.myData.name;
		SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo		= sceneOnline.myData.uniformNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.teamData		= sceneOnline.myData.teamData;
		SingletonCustom<NiftyNetwork>.Instance.myData.address		= sceneOnline.myData.address;
		SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay	= sceneOnline.myData.foundationDay;
		SingletonCustom<NiftyNetwork>.Instance.myData.tactics		= sceneOnline.myData.tactics;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve1		= sceneOnline.myData.achieve1;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve2		= sceneOnline.myData.achieve2;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink	= sceneOnline.myData.achieveLink;
		SingletonCustom<NiftyNetwork>.Instance.myData.noBattle 		= sceneOnline.myData.noBattle;

		SingletonCustom<NiftyNetwork>.Instance.CallNewUserData((_data) =>
    	{
    		if(_data.result == NiftyNetwork.RESULT.FALSE)
			{
   				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}

			CheckEdit();
			onlineMain.checkAchieveFlg = false;

			SchoolData.SetIsUseNationalExpedition(selectSchoolNo, true, SchoolData.DataType.OWN, true);
			for(int i = 0; i < 4; ++ i)
			{
				if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) == true)
				{
					SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);
					SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);
					SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);
					SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
					break;
				}
			}

			// Reloading includes the win, lose and draw totals and the weekly results from
			// myWeeklyData, none of which this screen sets.
			sceneOnline.myData.name				= SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
			sceneOnline.myData.address			= SingletonCustom<NiftyNetwork>.Instance.myData.address;
			sceneOnline.myData.uniformNo		= SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
			sceneOnline.myData.foundationDay	= SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
			sceneOnline.myData.teamData			= SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
			sceneOnline.myData.totalWin			= SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
			sceneOnline.myData.totalLose		= SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
			sceneOnline.myData.totalDraw 		= SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
			sceneOnline.myData.weeklyWin 		= SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
			sceneOnline.myData.weeklyLose		= SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
			sceneOnline.myData.tactics			= SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
			sceneOnline.myData.achieve1			= SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
			sceneOnline.myData.achieve2			= SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
			sceneOnline.myData.achieveLink		= SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
			sceneOnline.myData.noBattle			= SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;
			
			// ToMain runs after the reload here, while SignUp calls it before its school-data
			// writes.
			sceneOnline.ToMain(0.5f);
		});
	}

	public void SePlay()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
	}

	/// <summary>
	/// The first call only sets firstGenderFlg, and nothing in this class resets it, so every later
	/// call plays the button sound.
	/// </summary>
	public void SePlayGender()
	{
		if(firstGenderFlg == false)
		{
			firstGenderFlg = true;
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
	}

	/// <summary>
	/// Reflects Frame's own active flag, which Show sets and HideInvoke clears; it stays true while
	/// Hide's tween is still running.
	/// </summary>
	public bool IsActive()
	{
		return Frame.activeSelf;
	}

	#endregion
}
