/*
 * Holds and displays the online profile being edited: name, address, foundation years, tactics,
 * two achievements, achievement link, uniform and the no-battle toggle. Each Set method stores a
 * value, resets a list index to 0 when it is at or past the list's length, updates its label and
 * saves the value to PlayerPrefs under a PREF_TEMP key. Commit swaps the character material to the
 * chosen uniform, and 0.1 seconds later CommitInvoke refreshes every label from the fields.
 * SetMyData copies the fields into sceneOnline.myData. ShowList and ShowAchieveList clone picker
 * dialogs under listParent and hand them this component, so the player's choices come back through
 * the setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileUser : MonoBehaviour
{

	[SerializeField]
	private OnlineProfile onlineProfile;

    [SerializeField]
    private Text textName;

    [SerializeField]
    private Text textAddress;

    [SerializeField]
    private InputField textfoundationDay;

    [SerializeField]
    private Text textTactics;

    [SerializeField]
    private Text textAchieve1;

    [SerializeField]
    private Text textAchieve2;

    [SerializeField]
    private Text textAchieveLink;

    /// <summary>
    /// This field hides the inherited Object.name inside this class; it holds the profile name
    /// shown in textName, not the GameObject's name.
    /// </summary>
    private string name;
    public int address = 0;
    public int foundationDay = 0;   //結成年数
    public int tactics = 0;
    public int achieve1 = 0;
    public int achieve2 = 0;
    public int achievelink = 0;
    public int uniformNo = 0;
    public string teamData;
    public int noBattle;

    public string workName;
    /// <summary>
    /// Parsed from the editable input field every frame. SetMyData writes it to
    /// myData.foundationDay after foundationDay, so this value is the one kept.
    /// </summary>
    public int workFoundationDay;

	[SerializeField]
	private Scene_Online sceneOnline;

	[SerializeField][Header("キャラオブジェクト")]
	private MeshRenderer charaObj;

    /// <summary>
    /// Set by NameCheck: true when the name is empty, longer than 7 characters or only whitespace.
    /// </summary>
    public bool textErrorFlg = false;

    private GameObject onlineRewardEffect;

    /// <summary>
    /// Countdown in seconds, lowered in Update. OnlineProfileList.Hide plays its sound only when
    /// this is at or below 0.
    /// </summary>
    public float seInterval = 0;

    [SerializeField]
    private OnlineProfileList onlineProfileList;

    /// <summary>
    /// The live picker created by ShowList; onlineProfileList is only the prefab it is cloned from.
    /// </summary>
    private OnlineProfileList profileList;

    [SerializeField]
    private OnlineAchieveList onlineAchieveList;

    /// <summary>
    /// The live achievement picker created by ShowAchieveList, cloned from the onlineAchieveList
    /// prefab.
    /// </summary>
    private OnlineAchieveList achieveList;

    [SerializeField]
    private GameObject listParent;

	[SerializeField] [Header("不在対戦切り替えボタン")]
	private tk2dSprite noBattleButton;
    
    /// <summary>
    /// PlayerPrefs keys under which the setters and OnDisable save each value.
    /// </summary>
    public const string PREF_TEMP_ACHIEVE_1 = "PREF_TEMP_ACHIEVE_1";
    public const string PREF_TEMP_ACHIEVE_2 = "PREF_TEMP_ACHIEVE_2";
    public const string PREF_TEMP_ACHIEVE_LINK = "PREF_TEMP_ACHIEVE_LINK";
    public const string PREF_TEMP_FOUNDATION_DAY = "PREF_TEMP_FOUNDATION_DAY";
    public const string PREF_TEMP_ADRESS = "PREF_TEMP_ADRESS";
    public const string PREF_TEMP_TACTICS = "PREF_TEMP_TACTICS";
    public const string PREF_TEMP_NO_BATTLE = "PREF_TEMP_NO_BATTLE";

	// Use this for initialization
	void Start () 
    {
		Init();
	}
	
	// Update is called once per frame
	void Update () 
    {
        

         int parsedFoundationDay;
         // Text that does not parse leaves workFoundationDay unchanged, so the last valid number
         // is kept; for example, the "年" suffix that CommitInvoke and SetFoundationDay append
         // makes the parse fail.
         if (int.TryParse(textfoundationDay.text, out parsedFoundationDay))
         {
             workFoundationDay = parsedFoundationDay;
         }


         // A typed minus sign is undone: -12 becomes 12 and the field is rewritten to match.
         if (workFoundationDay < 0)
         {
             workFoundationDay = Mathf.Abs(workFoundationDay);

             textfoundationDay.text = workFoundationDay.ToString();
         }

        if (seInterval > 0)
        {
            seInterval -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Saves the typed foundation years whenever this component is disabled.
    /// </summary>
    void OnDisable()    //結成年数の入力
    {
        PlayerPrefs.SetInt(PREF_TEMP_FOUNDATION_DAY, workFoundationDay);
    }


	private void Init(){
        textName.text = string.Empty;
        // Concatenating string.Empty with 0 yields "0", so the years field starts at 0.
        textfoundationDay.text = string.Empty + 0;
        textAddress.text = string.Empty;
        textTactics.text = string.Empty;
        textAchieve1.text =string.Empty;
        textAchieve2.text = string.Empty;
        textAchieveLink.text = string.Empty;
		noBattleButton.SetSprite("btn_absence_on");
	}

    public void Commit()
    {
        ChangeCharaUniform();
        // The labels refresh 0.1 seconds after the material change rather than in the same frame.
        Invoke("CommitInvoke", 0.1f);
    }

    public void CommitEraser()
    {
        ChangeCharaUniform();
    }


	private void CommitInvoke(){
        textName.text = name;
        textfoundationDay.text = foundationDay.ToString() + "年";

        // Each stored index is reset to 0 if it is at or past its list's length, and only then
        // used to index the list.
        if (OnlineUserData.AddressList.Length <= address)
        {
            address = 0;
        }
        textAddress.text = OnlineUserData.AddressList[address];

		if (OnlineUserData.TacticsList.Length <= tactics) {
			tactics = 0;
		
		}

		textTactics.text = OnlineUserData.TacticsList[tactics];

        if (OnlineUserData.AchiveList.Length <= achieve1)
        {
            achieve1 = 0;
        }

        // AchiveList is two-dimensional; column 0 supplies the label text.
        textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];

        if (OnlineUserData.AchiveList.Length <= achieve2)
        {
            achieve2 = 0;
        }

        textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];

        if (OnlineUserData.AchiveLinkList.Length <= achievelink)
        {
            achievelink = 0;
        }

        textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

		// noBattle 0 shows the "on" sprite; any other value shows the "off" sprite.
		noBattleButton.SetSprite(
            noBattle == 0 ? "btn_absence_on" : "btn_absence_off");
	}


    /// <summary>
    /// The name is taken from the label text, not from the name field, so whatever is shown is what
    /// gets stored.
    /// </summary>
    public void SetMyData()
    {
        name = textName.text;
        sceneOnline.myData.name = name;
        sceneOnline.myData.uniformNo = uniformNo;
        sceneOnline.myData.address = address;
        sceneOnline.myData.foundationDay = foundationDay;
        sceneOnline.myData.tactics = tactics;
        sceneOnline.myData.achieve1 = achieve1;
        sceneOnline.myData.achieve2 = achieve2;
        sceneOnline.myData.achieveLink = achievelink;
        sceneOnline.myData.teamData = teamData;
        sceneOnline.myData.noBattle = noBattle;
        // Overwrites the foundationDay assigned a few lines above with the value typed in the
        // input field.
        sceneOnline.myData.foundationDay = workFoundationDay;
    }


    public void NameCheck(){

        // Length counts UTF-16 chars; names of 1 to 7 pass this check.
        if(textName.text.Length < 1 || textName.text.Length > 7)
        {
            textErrorFlg = true;
        }
        else
        {

            //スペースのみか判定
            bool allWhiteSpaces = true;
            // Stops at the first non-whitespace character. A name made only of spaces clears the
            // label and is flagged as an error.
            for (int i = 0; i < textName.text.Length; ++i)
            {
                if (!System.Char.IsWhiteSpace(textName.text, i))
                {
                    allWhiteSpaces = false;
                    break;
                }
            }
            
            if(allWhiteSpaces)
            {
                Debug.Log("スペース");
                textName.text = string.Empty;
                textErrorFlg = true;
            }
            else
            {
                textErrorFlg = false;
            }
        }
    }

    public void SetName(string _name)
    {
        name = _name;
        textName.text = name;
    }

    public void SetUniformNo(int _uniformNo)
    {
        uniformNo = _uniformNo;
    }

    public void SetTeamData(string _teamData)
    {
        teamData = _teamData;
    }

    /// <summary>
    /// Called by OnlineProfileList.ClickList for ADDRESS. Only indexes at or past the end of
    /// AddressList fall back to 0.
    /// </summary>
    public void SetAddrress(int _address)
    {
        address = _address;

        if (OnlineUserData.AddressList.Length <= address)
        {
            address = 0;
        }

        textAddress.text = OnlineUserData.AddressList[address];

        PlayerPrefs.SetInt(PREF_TEMP_ADRESS, address);
    }

    /// <summary>
    /// Unlike the list setters, this has no range check: any int is stored, shown with the years
    /// suffix and saved.
    /// </summary>
    public void SetFoundationDay(int _foundationDay)    //結成年数ナンチャラかん数
    {
        foundationDay = _foundationDay;        
        textfoundationDay.text = foundationDay + "年";

        PlayerPrefs.SetInt(PREF_TEMP_FOUNDATION_DAY, foundationDay);
    }

    public void SetTactics(int _tactics)
    {
        tactics = _tactics;

		if (OnlineUserData.TacticsList.Length <= tactics) {
			tactics = 0;
		
		}

		textTactics.text = OnlineUserData.TacticsList[tactics];

        PlayerPrefs.SetInt(PREF_TEMP_TACTICS, tactics);
    }

    public void SetAchieve1(int _achieve)
    {
        achieve1 = _achieve;
        if (OnlineUserData.AchiveList.Length <= achieve1)
        {
            achieve1 = 0;
        }

        textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];

        PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_1, achieve1);
    }

    public void SetAchieve2(int _achieve)
    {
        achieve2 = _achieve;
        if (OnlineUserData.AchiveList.Length <= achieve2)
        {
            achieve2 = 0;
        }

        textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];

        PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_2, achieve2);
    }

    public void SetAchieveLink(int _achieve)
    {   
        achievelink = _achieve;
        if (OnlineUserData.AchiveLinkList.Length <= achievelink)
        {
            achievelink = 0;
        }

        textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

        PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_LINK, achievelink);
    }

	/// <summary>
	/// Any nonzero value counts as off for the sprite, while the raw value is what gets saved.
	/// </summary>
	public void SetNoBattle(int _noBattle){
		noBattle = _noBattle;

		noBattleButton.SetSprite(noBattle == 0 ? "btn_absence_on" : "btn_absence_off");

        PlayerPrefs.SetInt(PREF_TEMP_NO_BATTLE,noBattle);
	}

    //以下見た目変更

	private void ChangeCharaUniform(){
		// Takes the material from UniformListManager for the current uniformNo, so SetUniformNo
		// must run before Commit or CommitEraser for a change to show.
		charaObj.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial( uniformNo );
	}

    public void ShowList(int index)
    {
        // Clones a new picker on each call; it destroys itself when hidden. Its references are set
        // before Show because Show uses them at once.
        profileList = Instantiate(onlineProfileList, Vector3.zero, new Quaternion()) as OnlineProfileList;
        profileList.transform.parent = listParent.transform;
        profileList.transform.localPosition = Vector3.zero;
        profileList.sceneOnline = sceneOnline;
        profileList.onlineProfile = onlineProfile;
        profileList.onlineProfileUser = GetComponent<OnlineProfileUser>();
        profileList.Show(index);

    }

    /// <summary>
    /// Closes the picker most recently created by ShowList.
    /// </summary>
    public void HideList()
    {
        profileList.Hide();
    }

    public void ShowAchieveList(int index)
    {
        achieveList = Instantiate(onlineAchieveList, Vector3.zero, new Quaternion()) as OnlineAchieveList;
        achieveList.transform.parent = listParent.transform;
        achieveList.transform.localPosition = Vector3.zero;
        achieveList.sceneOnline = sceneOnline;
        achieveList.onlineProfile = onlineProfile;
        achieveList.onlineProfileUser = GetComponent<OnlineProfileUser>();
        achieveList.Show(index);
    }

    public void HideAchieveList()
    {
        achieveList.Hide();
    }


	public void ClickNoBattleButton(){
		// Toggles between 0 and 1. SetNoBattle also sets the sprite and saves the value, and the
		// result is pushed straight into myData without waiting for SetMyData.
		noBattle = noBattle == 0 ? 1 : 0;
		SetNoBattle( noBattle );

		noBattleButton.SetSprite(
			noBattle == 0 ? "btn_absence_on" : "btn_absence_off" );

		sceneOnline.myData.noBattle = noBattle;
	}
	
}
