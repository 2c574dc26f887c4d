/*
 * Shows a four-page dialog listing the titles awarded for each weekly ranking kind, three titles
 * per page. ClickRankingRewardList opens the first page and ClickNextPage moves through the pages,
 * closing the dialog after the last one. CloseDialog shrinks the dialog, and _CloseDialog hides it
 * once the tween time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class OnlineRankingRewardListManager : MonoBehaviour {

	[SerializeField]
	private Scene_Online	sceneOnline;

    [SerializeField]
    private GameObject mRewardDialog;
    [SerializeField]
    private GameObject mBackBlock;

    // ページタイトル
    [SerializeField, Header("ページタイトル")]
    private TextMeshPro pageTitle;
    /// <summary>
    /// Holds one heading per page, indexed by nowPageNo. Its four entries must match the " / 4"
    /// text and the page limit in ClickNextPage.
    /// </summary>
    private string[] titleName =
    {
        "勝利数 ランキング報酬",
        "ヒット ランキング報酬",
        "ホームラン ランキング報酬",
        "奪三振 ランキング報酬"
    };

    // 称号名
    [SerializeField, Header("称号名")]
    private TextMesh[] achieveName;
    // ページ番号
    [SerializeField, Header("ページ番号")]
    private TextMeshPro pageNo;

    private int nowPageNo;

    private float DIALOG_SCALE_TIME = 0.2f;

    public void ClickRankingRewardList()
    {
        // Clicks are ignored while the help dialog is open.
        if ( sceneOnline.helpDialog.showFlg ){ return; }
        nowPageNo = 0;
        ShowPage();
        mBackBlock.SetActive(true);
    }

	private void ShowPage()
	{
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f );

		// ダイアログ表示
		mRewardDialog.SetActive(true);
        pageTitle.text = titleName[ nowPageNo ];
        // Shows the page number one-based, e.g. index 2 gives "3 / 4".
        pageNo.text = ( nowPageNo + 1 ) + " / 4";

        string colorCode = "FFFF00FF"; // 通常黄色
        // Each page shows rows nowPageNo*3 to nowPageNo*3+2 of the title table, e.g. page index 1
        // reads rows 3, 4 and 5. The top title is shown in green and the other two in yellow.
        for( int i = 0; i < 3; i++ )
        {
            colorCode = "FFFF00FF";
            if ( i == 0 )
            {
                colorCode = "00FF61FF";
            }
            achieveName[i].text = "称号：         <color=#"+ colorCode +">" + OnlineUserData.AchiveTag4[ nowPageNo * 3 + i, 0 ] + "</color>";
        }

		// The dialog starts from a tiny scale and then grows to full size over DIALOG_SCALE_TIME.
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1.0f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(mRewardDialog, iTween.Hash(
			iTween.PARAM_LIST.X	, 0.0f,
			iTween.PARAM_LIST.Y	, 0.0f,
			iTween.PARAM_LIST.TIME	, 0.0f
		));

		iTween.ScaleTo(mRewardDialog, iTween.Hash(
			iTween.PARAM_LIST.X	, 1.0f,
			iTween.PARAM_LIST.Y		, 1.0f,
			iTween.PARAM_LIST.TIME	, DIALOG_SCALE_TIME,
			iTween.PARAM_LIST.EASE_TYPE	, iTween.EaseType.easeOutQuad
		));
	}

	public void CloseDialog()
	{
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f );

		iTween.ScaleTo(mRewardDialog, iTween.Hash(
			iTween.PARAM_LIST.X	, 0.0f,
			iTween.PARAM_LIST.Y	, 0.0f,
			iTween.PARAM_LIST.TIME	, DIALOG_SCALE_TIME,
			iTween.PARAM_LIST.EASE_TYPE	, iTween.EaseType.easeOutQuad
		));
        mBackBlock.SetActive(false);
        StartCoroutine(_CloseDialog());
	}

	public IEnumerator _CloseDialog()
	{
		// Keeps the dialog active until the shrink tween has had time to finish.
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
	}

	void OnDestroy()
	{
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1.0f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}

	public bool IsShowDialog()
	{
		return mRewardDialog.activeSelf;
	}

    public void ClickNextPage()
    {
        nowPageNo++;
        // After the fourth page, the next click closes the dialog instead of showing a fifth page.
        if ( nowPageNo < 4 )
        {
            ShowPage();
        } else {
            CloseDialog();
        }
    }
}
