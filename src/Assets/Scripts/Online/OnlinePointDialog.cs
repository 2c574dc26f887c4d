/*
 * Manages the popup for spending points. Show turns on the frame and, after 0.1 seconds, scales
 * the dialog up from zero. Hide scales it down, then deactivates it once the tween has finished.
 * It also resets OnlineMain's state to NONE. ClickPoint spends 100 points to use up a day battle
 * and search for a rival. With fewer points it opens a dialog offering free points through
 * ClickPoingGet. A rewarded video ad path adds 100 points and then resumes the music.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePointDialog : MonoBehaviour
{
    [SerializeField] OnlineMain onlineMain = default;

    [SerializeField] GameObject dialog = default;

    [SerializeField] Text pointText = default;
    [SerializeField] GameObject Frame = default;

    private void Start()
    {
        dialog.SetActive(false);
        Frame.SetActive(false);
    }

    public void Show()
    {
        Frame.SetActive(true);
        // Invoke looks up the method by its string name, so renaming ShowInvoke or HideInvoke
        // silently stops the delayed call.
        Invoke("ShowInvoke", 0.1f);
        pointText.text = "" + GameSaveData.GetHavePoint();
    }
    public void ShowInvoke()
    {
        dialog.SetActive(true);
        // Only x and y are zeroed, so the z scale is kept while the popup grows in.
        dialog.transform.localScale = new Vector3(0, 0, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }
    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
        Hide();
    }
    public void Hide()
    {
        iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        Frame.SetActive(false);
        // The 0.3 second delay is longer than the 0.2 second shrink tween, so the dialog is hidden
        // only after it has shrunk.
        Invoke("HideInvoke", 0.3f);
        onlineMain.StateType = OnlineMain.STATE_TYPE.NONE;
    }
    public void HideInvoke()
    {
        dialog.SetActive(false);
    }

    void ClickPoint()
    {
        // The required balance is the same as the 100-point cost taken in the else branch.
        if (GameSaveData.GetHavePoint() < 100)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
            Hide();
            // The popup is closed first, and the confirmation dialog's callback opens the point
            // acquisition dialog.
            SingletonCustom<DM>.Instance.OpenDialog(
                   DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
                   DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action(ClickPoingGet), null)
                   );
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
            GameSaveData.ReduceHavePoint(100);
            pointText.text = "" + GameSaveData.GetHavePoint();
            // The battle counter is reduced and the rival search started only after the points
            // have been taken off.
            onlineMain.MinusDayBattleNum();
            onlineMain.FindRival();
            Hide();
        }
    }

    public void ClickPoingGet()
    {
        // Clicks are ignored while a scene fade is in progress.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<PointGetManager>.Instance.OpenDialog();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
    }

    void PlayVideoAd()
    {
        // The BGM is stopped before the ad plays.
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        AdManager.Instance.PlayVideoAds(CompleteVideoAd);
    }
    void CompleteVideoAd(bool _success)
    {
        if (_success)
        {
            GameSaveData.AddHavePoint(100);
            pointText.text = "" + GameSaveData.GetHavePoint();
            SingletonCustom<PointGetProduction>.Instance.Start(100);
        }
        //音鳴らす
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true);
        }
    }

    //デバッグ用
    void ClickDebug()
    {

    }

}
