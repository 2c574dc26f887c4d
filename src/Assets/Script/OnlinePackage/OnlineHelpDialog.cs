/*
 * Shows one of three paged help dialogs, picked by DIALOG_TYPE, and steps through its pages until
 * the last one, then closes it. Show hides every page, turns on page 0 of the chosen type and
 * grows the dialog from zero scale. Each later Hide call moves on one page; on the last page it
 * shrinks the dialog, turns interaction back on for onlineProfile, and calls HideInvoke to
 * deactivate it. Interval is shared with Update, which counts it down, and it blocks Show and
 * ClickHide for 0.4 s after opening or closing.
 */
using UnityEngine;

public class OnlineHelpDialog : MonoBehaviour
{
    [SerializeField]
    private OnlineProfile onlineProfile;

    [SerializeField]
    private GameObject[] dialog;

    [SerializeField]
    private GameObject[] profilePage, mainPage, rankingPage;

    [SerializeField]
    private GameObject Frame;

    public DIALOG_TYPE dialogType;

    public bool showFlg;         // ダイアログが表示されているかどうか

    private float Interval = 0;  // 表示、非表示のインターバル

    /// <summary>
    /// Last valid index of the active type's page array, set in Show; Hide closes once page reaches
    /// it.
    /// </summary>
    private int maxPage;

    private int page = 0;        // 表示しているページ

    public enum DIALOG_TYPE { HELP_PROFILE, HELP_MAIN, HELP_RANKING }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

        if (Interval > 0)
        {
            Interval -= Time.deltaTime;
        }
        else
        {
            // Clamps the negative overshoot from the last subtraction so the guards in Show and
            // ClickHide compare against exactly 0.
            Interval = 0;
        }
    }

    // ダイアログを表示する
    public void Show(DIALOG_TYPE type)
    {
        if (Interval > 0)
        {
            return;
        }

        showFlg = true;
        // The lock lasts longer than the 0.2 s grow tween, so a second Show cannot restart the
        // animation partway through.
        Interval = 0.4f;

        dialogType = type;
        page = 0;

        // All pages of all three types are turned off, so no page from an earlier dialog stays
        // visible; each array needs at least one element because index 0 is then turned on.
        for (int i = 0; i < profilePage.Length; i++)
        {
            profilePage[i].SetActive(false);
        }

        for (int i = 0; i < mainPage.Length; i++)
        {
            mainPage[i].SetActive(false);
        }

        for (int i = 0; i < rankingPage.Length; i++)
        {
            rankingPage[i].SetActive(false);
        }

        if (dialogType == DIALOG_TYPE.HELP_PROFILE)
        {
            maxPage = profilePage.Length - 1;
            profilePage[page].SetActive(true);
        }

        if (dialogType == DIALOG_TYPE.HELP_MAIN)
        {
            maxPage = mainPage.Length - 1;
            mainPage[page].SetActive(true);
        }

        if (dialogType == DIALOG_TYPE.HELP_RANKING)
        {
            maxPage = rankingPage.Length - 1;
            rankingPage[page].SetActive(true);
        }

        Frame.SetActive(true);

        ShowInvoke();
    }

    public void ShowInvoke()
    {
        // ダイアログを表示
        dialog[(int)dialogType].SetActive(true);
        // X and Y are set to 0 and z is kept, so ScaleTo grows the panel from nothing to full size
        // in 0.2 s.
        dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);
        iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void ClickHide()
    {
        if (Interval > 0)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        Hide();
    }

    // ダイアログを非表示にする
    public void Hide()
    {
        // With three pages maxPage is 2: the first two calls show pages 1 and 2, and the third
        // closes. Page turns do not set Interval, so they are not throttled.
        if (page >= maxPage)
        {

            showFlg = false;
            Interval = 0.4f;

            Frame.SetActive(false);

            iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

            // Waits past the 0.2 s shrink tween before deactivating the objects, so the animation
            // is seen to finish.
            Invoke("HideInvoke", 0.3f);

            onlineProfile.Interactable(true);
        }
        else
        {
            for (int i = 0; i < profilePage.Length; i++)
            {
                profilePage[i].SetActive(false);
            }

            for (int i = 0; i < mainPage.Length; i++)
            {
                mainPage[i].SetActive(false);
            }

            for (int i = 0; i < rankingPage.Length; i++)
            {
                rankingPage[i].SetActive(false);
            }

            page++;

            if (dialogType == DIALOG_TYPE.HELP_PROFILE)
            {
                profilePage[page].SetActive(true);
            }

            if (dialogType == DIALOG_TYPE.HELP_MAIN)
            {
                mainPage[page].SetActive(true);
            }

            if (dialogType == DIALOG_TYPE.HELP_RANKING)
            {
                rankingPage[page].SetActive(true);
            }
        }
    }

    public void HideInvoke()
    {
        for (int i = 0; i < dialog.Length; i++)
        {
            dialog[i].SetActive(false);
        }
    }
}
