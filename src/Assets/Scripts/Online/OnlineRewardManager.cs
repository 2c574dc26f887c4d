/*
 * Grants uniform rewards for reaching win-count thresholds and shows them one at a time in a
 * popup. CheckReward scans the thresholds in key order. For the first unclaimed one that the
 * player's total wins reach, it adds the uniform, stores a claimed flag in PlayerPrefs and sets
 * the heading. ShowRewardDialog runs CheckReward and opens the dialog on success. Closing the
 * dialog calls ShowRewardDialog again after the shrink time, so each earned reward appears in turn
 * until none is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineRewardManager : MonoBehaviour
{
    [SerializeField]
    Scene_Online mSceneOnline;
    //保存用
    static string PREF_REWARD_GET = "PREF_REWARD_GET";
    /// <summary>
    /// Holds the result of the last CheckReward; mGetRewardEraserNo holds the uniform key it
    /// granted, which ShowRewardDialog uses to pick the material.
    /// </summary>
    bool mGetRewardFlg = false;
    int mGetRewardEraserNo;
    //=========================================================
    // 報酬表示関連
    //=========================================================
    [SerializeField]
    GameObject mRewardDialog;
    [SerializeField]
    Transform mEraserCreateAnchor;
    [SerializeField]
    TextMesh mHeadingText;
    GameObject mRewardEraserObj;
    GameObject mEraserEffect;
    [SerializeField]
    GameObject mBackBlock;

    [SerializeField]
    [Header("キャラオブジェクト")]
    MeshRenderer charaObj;

    float DIALOG_SCALE_TIME = 0.2f;

    public bool CheckReward()
    {
        mGetRewardFlg = false;
        // The keys are copied to an array so each threshold has a position i. The claimed flag is
        // stored by that position, while the uniform and the threshold use the key itself.
        int[] aryKey = new int[GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count];
        GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Keys.CopyTo(aryKey, 0);
        for (int i = 0; i < aryKey.Length; i++)
        {
            // Example: with totalWin at 12 and an unclaimed threshold of 10 at position 1, the
            // code grants that key's uniform, sets the heading to "10勝報酬!!", saves
            // PREF_REWARD_GET1 = 1 and returns true without checking later entries.
            if (!IsAlreadyGetReward(i)
                && mSceneOnline.myData.totalWin >= GameDataParams.UNIFORM_UNLOCK_NEED_NUM[aryKey[i]])
            {
                mGetRewardFlg = true;
                mGetRewardEraserNo = aryKey[i];
                mHeadingText.text = GameDataParams.UNIFORM_UNLOCK_NEED_NUM[aryKey[i]].ToString() + "勝報酬!!";
                GameSaveData.AddUniformHaveNum(aryKey[i], 1, true);
                GetRewardFlg(i);
                Debug.Log("報酬獲得");
                return true;
            }
        }
        return false;
    }

    public bool IsGetRewardFlg()
    {
        return mGetRewardFlg;
    }

    public void ShowRewardDialog()
    {
        // Does nothing when no reward is pending, which ends the chain that _CloseDialog restarts.
        if (CheckReward())
        {
            mRewardDialog.SetActive(true);
            CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
            CalcManager.mCalcVector3.z = 1f;
            mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
            iTween.ScaleTo(mRewardDialog, iTween.Hash(
                iTween.PARAM_LIST.X, 0.01f,
                iTween.PARAM_LIST.Y, 0.01f,
                iTween.PARAM_LIST.TIME, 0f
                ));

            charaObj.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(mGetRewardEraserNo);
            iTween.ScaleTo(mRewardDialog, iTween.Hash(
                iTween.PARAM_LIST.X, 1f,
                iTween.PARAM_LIST.Y, 1f,
                iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
                ));
            mBackBlock.SetActive(true);
        }
    }

    public void CloseDialog()
    {
        iTween.ScaleTo(mRewardDialog, iTween.Hash(
            iTween.PARAM_LIST.X, 0.01f,
            iTween.PARAM_LIST.Y, 0.01f,
            iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
        mBackBlock.SetActive(false);
        if (mEraserEffect != null)
        {
            mEraserEffect.SetActive(false);
        }
        StartCoroutine(_CloseDialog());
    }

    /// <summary>
    /// The wait matches DIALOG_SCALE_TIME so the shrink tween finishes first; ShowRewardDialog then
    /// shows the next pending reward, if there is one.
    /// </summary>
    public IEnumerator _CloseDialog()
    {
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        mRewardDialog.SetActive(false);
        ShowRewardDialog();
    }

    void OnDestroy()
    {
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }

    /// <summary>
    /// An unset key reads as 0, so a reward counts as claimed only after GetRewardFlg has stored 1.
    /// </summary>
    public static bool IsAlreadyGetReward(int _no)
    {
        return PlayerPrefs.GetInt(PREF_REWARD_GET + _no) == 1;
    }

    void GetRewardFlg(int _no)
    {
        PlayerPrefs.SetInt(PREF_REWARD_GET + _no, 1);
        // Saving immediately writes the claim to storage at once instead of leaving it until
        // PlayerPrefs would otherwise be saved.
        PlayerPrefs.Save();
    }

    public static void DataReset()
    {
    }
}
