/*
 * A pop-up picker that lets the player choose one of three profile fields from a scrolling list:
 * address, tactics or the achievement link. OnlineProfileUser instantiates it, fills in
 * sceneOnline, onlineProfile and onlineProfileUser, and then calls Show with a LIST_TYPE index.
 * Show locks the profile screen, sets up the list and scrolls it near the current value. ClickList
 * writes the chosen row back through the matching setter on onlineProfileUser and calls Hide. Hide
 * shrinks the dialog, and 0.3 seconds later HideInvoke re-enables the profile screen and destroys
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileList : MonoBehaviour
{   

    /// <summary>
    /// The enum values are cast to and from the int passed to Show and also index titleList, so
    /// their order must stay in step with that array.
    /// </summary>
    public enum LIST_TYPE
    { 
        ADDRESS,
        TACTICS,
        ACHIEVELINK,

    };

    public LIST_TYPE StateType;

    public Color[] ProfileColor;

	[SerializeField]
	public Scene_Online sceneOnline;
    public OnlineProfile onlineProfile;
    public OnlineProfileUser onlineProfileUser;
	[SerializeField]
    public ScrollRect scrollRect;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private GameObject Frame;

	[SerializeField]
	private OnlineSetProfileList profileList;


    /// <summary>
    /// Holds one title per LIST_TYPE, indexed by the enum value; Show reads it with the raw index
    /// it was given.
    /// </summary>
    private string[] titleList = { "出身地を選んでください", "作戦を選んでください", "助詞を選んでください" };

    [SerializeField]
    private Text titleText;

	// Use this for initialization
	void Start () {
	
	}

    public void Show(int index)
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        
        // Locks the profile screen's controls; HideInvoke turns them back on after the list
        // closes.
        onlineProfile.Interactable(false);

        StateType = (LIST_TYPE)index;

        // Only ADDRESS is gated by GetEditOkFlg; tactics and the achievement link can be picked
        // regardless. When editing is refused, the editable dialog is shown instead and no list is
        // built.
        if (StateType != LIST_TYPE.TACTICS && StateType != LIST_TYPE.ACHIEVELINK && onlineProfile.GetEditOkFlg() == false)
        {
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
            return;
        }

        Frame.SetActive( true );
        titleText.text = titleList[index];
        
        profileList.SetListType((LIST_TYPE)index, onlineProfileUser);

        dialog.SetActive( true );            
        // Collapses the dialog to zero width first, so the tween grows it horizontally to a local
        // x scale of 0.5 over 0.2 seconds.
        dialog.transform.localScale = new Vector3( 0, dialog.transform.localScale.y, dialog.transform.localScale.z );
        iTween.ScaleTo( dialog, iTween.Hash( "x", 0.5f, "time", 0.2f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

        int value = 0;
        int max = 0;

        if ((int)StateType == 0)
        {
            value = onlineProfileUser.address;
            max = OnlineUserData.AddressList.Length;


        }
        if (StateType == LIST_TYPE.TACTICS)
        {
            value = onlineProfileUser.tactics;
            max = OnlineUserData.TacticsList.Length;

        }
        if(StateType == LIST_TYPE.ACHIEVELINK)
        {
            value = onlineProfileUser.achievelink;
            max = OnlineUserData.AchiveLinkList.Length;
        }

        // Scrolls the list toward the current choice, treating each row as 80 units high plus one
        // row of offset, clamped to the list height less 710. Example: value 3 with 47 entries
        // gives posY 320 and maxY 3050, so 320 is kept; value 45 gives 3680, which is clamped to
        // 3050 and then raised by 355 below to 3405.
        float posY = value * 80f + 80f;        
        float maxY = 80f * max - 710f;

        if (posY > maxY) posY = maxY;
           

        // Any offset past 710 gets a further 355 added, whether or not it was clamped above.
        if (posY > 710)
        {
            posY += 355;
        }

        profileList.transform.localPosition = new Vector3(profileList.transform.localPosition.x, posY, profileList.transform.localPosition.z);

        Debug.Log("profileList.transform.localPosition" + profileList.transform.localPosition);


    }

	private void ShowInvoke () {
		dialog.transform.localScale = new Vector3( 0, dialog.transform.localScale.y, dialog.transform.localScale.z );
		iTween.ScaleTo( dialog, iTween.Hash( "x", 1, "time", 0.2f,
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

		dialog.SetActive( true );
	}

	public void Hide () {
        // seInterval counts down in OnlineProfileUser.Update. Setting it to 0.2 silences the
        // button sound for repeated Hide calls within that time.
        if (onlineProfileUser.seInterval <= 0)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            onlineProfileUser.seInterval = 0.2f;
        }

		iTween.ScaleTo( dialog, iTween.Hash( "x", 0, "time", 0.2f,
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

		Frame.SetActive( false );	

		// The 0.3-second delay lets the 0.2-second shrink tween finish before the dialog is
		// deactivated and destroyed.
		Invoke( "HideInvoke", 0.3f );
	}

	public void HideInvoke(){
		dialog.SetActive( false );
		onlineProfile.Interactable(true);
		// Destroys the whole instantiated list, so each Show needs a fresh clone from
		// OnlineProfileUser.ShowList.
		Destroy( this.gameObject );
	}

    /// <summary>
    /// index is the row tapped. The setters reset out-of-range values to 0 and save the result to
    /// PlayerPrefs.
    /// </summary>
    public void ClickList(int index)
    {
        if((int)StateType == 0)
        {
            onlineProfileUser.SetAddrress(index);
        }

        if(StateType == LIST_TYPE.TACTICS)
        {
            onlineProfileUser.SetTactics(index);
        }

        if(StateType == LIST_TYPE.ACHIEVELINK)
        {
            onlineProfileUser.SetAchieveLink(index);
        }

        Hide();
    }

}
