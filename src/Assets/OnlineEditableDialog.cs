/*
 * Shows one dialog panel per DIALOG_TYPE, using the enum's integer value as the index into the
 * dialog array, so the array order must match the enum order. Show fills in the date text for the
 * edit types, turns on the backing Frame and after 0.1 seconds pops the panel up by scaling it
 * from zero. Hide scales it back down and re-enables the profile; 0.3 seconds later HideInvoke
 * turns off all panels. After a delete confirm on EDITABLE_DELETE, the Frame stays on and the
 * EDITABLE_DELETE_CHECK panel opens next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class OnlineEditableDialog : MonoBehaviour {

    public enum DIALOG_TYPE{
        EDITABLE_EDIT_CHECK,
        EDITABLE_EDIT_NO,
        EDITABLE_TEXT,
        EDITABLE_DELETE,
        EDITABLE_DELETE_CHECK,
        EDITABLE_EDIT_FIRST_CHECK,
    }
    public DIALOG_TYPE dialogType;

    [SerializeField]
    private OnlineProfile onlineProfile;

    [SerializeField]
    private GameObject[] dialog;
    [SerializeField]
    private Text check_text;
    [SerializeField]
    private Text first_check_text;

    [SerializeField]
    private Text no_text;
    [SerializeField]
    private GameObject Frame;

    /// <summary>
    /// Set by ClickDeleteOk to request the follow-up delete check; Show clears it, then sets it
    /// again for EDITABLE_DELETE_CHECK.
    /// </summary>
    private bool checkFlg;

    /// <summary>
    /// All panels and the Frame start hidden, so a panel appears only through Show.
    /// </summary>
    void Start () {
        for (int i = 0; i < dialog.Length; i++) {
            dialog [i].SetActive (false);
        }
        Frame.SetActive (false);
    }

    public void Show (DIALOG_TYPE type) {
        dialogType = type;
        checkFlg = false;

        //エントリーでの編集画面
        if (dialogType == OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK) {
            InitEditCheck ();
        }

        //エントリーでの編集画面　遠征が終わっていたら
        if (dialogType == OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO) {
            InitEditNo ();
        }

        //文字のデリートダイアログから
        if (dialogType == OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE_CHECK) {
            checkFlg = true;
        }

        Frame.SetActive (true);
        // The short delay lets the Frame activate before ShowInvoke enables and scales the chosen
        // panel.
        Invoke ("ShowInvoke", 0.1f);
    }

    public void ShowInvoke () {
        dialog [(int)dialogType].SetActive (true);
        // Scale starts at zero on x and y, keeping z, so the tween grows the panel from a point.
        dialog [(int)dialogType].transform.localScale = new Vector3 (0, 0, dialog [(int)dialogType].transform.localScale.z);
        iTween.ScaleTo (dialog [(int)dialogType], iTween.Hash ("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void ClickHide () {
        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide ();
    }

    public void Hide () {
        iTween.ScaleTo (dialog [(int)dialogType], iTween.Hash ("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // Keeping the Frame on while the delete dialog chains into its check dialog stops the
        // backdrop from flickering between the two.
        if (checkFlg && dialogType == OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE) {
            
        }else{
            Frame.SetActive (false);
        }
        Invoke ("HideInvoke", 0.3f);
        onlineProfile.Interactable (true);
    }

    public void HideInvoke () {
        for (int i = 0; i < dialog.Length; i++) {
            dialog [i].SetActive (false);
        }

        //文字のデリートダイアログから来ている
        if (checkFlg && dialogType == OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE) {
            // Show resets checkFlg and then sets it for the check type; when that dialog closes,
            // dialogType is EDITABLE_DELETE_CHECK rather than EDITABLE_DELETE, so no further
            // chaining happens.
            Show (OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE_CHECK);
        }
    }

    private void InitEditCheck () {

        // Six days after weeklyStartDate is the last day of a seven-day span that begins on it;
        // its month and day go inside a rich-text colour tag.
        DateTime start = SingletonCustom<NiftyNetwork>.Instance.weeklyStartDate.AddDays (6);

        check_text.text = "<color=#FF5050FF>" + start.Month + "月" + start.Day + "日</color>に再度変更できます。";
    }
        
    private void InitEditNo () {
        DateTime start = SingletonCustom<NiftyNetwork>.Instance.weeklyStartDate.AddDays (6);

        no_text.text = "<color=#FFFF00FF>" + start.Month + "月" + start.Day + "日</color>に全国遠征が終了します。";
    }

    void ClickOk () {
        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);

        onlineProfile.Entry ();
        Hide ();
    }

    void ClickDeleteOk () {
        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);

        checkFlg = true;
        Hide ();
    }

    void ClickDeleteCheckOk () {
        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);

        // Hide runs first, so the profile is interactable again before DeleteData is called.
        Hide ();
        onlineProfile.DeleteData ();
    }
}
