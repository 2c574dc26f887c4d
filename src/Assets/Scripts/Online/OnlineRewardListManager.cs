/*
 * Shows a list of win-count rewards in a popup and marks the ones already claimed. ClickRewardList
 * reads each reward's claimed flag through OnlineRewardManager.IsAlreadyGetReward, pops the dialog
 * up from a tiny scale and shows the backing block. CloseDialog shrinks the dialog, and a
 * coroutine deactivates it once the shrink time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineRewardListManager : MonoBehaviour
{
    [SerializeField]
    Scene_Online sceneOnline;
    //=========================================================
    // 報酬表示関連
    //=========================================================
    [SerializeField]
    GameObject mRewardDialog;
    [SerializeField]
    GameObject mBackBlock;

    [SerializeField]
    private GameObject[] mSettledMark;
    /// <summary>
    /// Shared by the open and close tweens and by the close coroutine's wait, so the dialog is
    /// deactivated only after the shrink finishes.
    /// </summary>
    float DIALOG_SCALE_TIME = 0.2f;

    public void ClickRewardList()
    {
        // Does nothing while the help dialog is showing.
        if (sceneOnline.helpDialog.showFlg)
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // Flags are looked up by position i, so mSettledMark needs at least as many elements as
        // UNIFORM_UNLOCK_NEED_NUM has entries, in the same order OnlineRewardManager uses.
        for (int i = 0; i < GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count; i++)
        {
            mSettledMark[i].SetActive(OnlineRewardManager.IsAlreadyGetReward(i));
        }
        mRewardDialog.SetActive(true);
        // CalcManager.mCalcVector3 is a shared scratch vector, so all three components are set
        // before use; the dialog starts at 0.01 scale.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        iTween.ScaleTo(mRewardDialog, iTween.Hash(
            iTween.PARAM_LIST.X, 0f,
            iTween.PARAM_LIST.Y, 0f,
            iTween.PARAM_LIST.TIME, 0f
            ));
        iTween.ScaleTo(mRewardDialog, iTween.Hash(
            iTween.PARAM_LIST.X, 1f,
            iTween.PARAM_LIST.Y, 1f,
            iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
        mBackBlock.SetActive(true);
        //ラケットクリエイト
        CreateSelectRacket();
    }

    public void CloseDialog()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        iTween.ScaleTo(mRewardDialog, iTween.Hash(
            iTween.PARAM_LIST.X, 0f,
            iTween.PARAM_LIST.Y, 0f,
            iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
        mBackBlock.SetActive(false);
        StartCoroutine(_CloseDialog());
    }

    public IEnumerator _CloseDialog()
    {
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        mRewardDialog.SetActive(false);
    }

    /// <summary>
    /// Leaves the dialog hidden at 0.01 scale, the same starting state that ClickRewardList sets
    /// up.
    /// </summary>
    void OnDestroy()
    {
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }

    void CreateSelectRacket()
    {

    }
}
