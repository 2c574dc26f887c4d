/*
 * Drives one school entry in a selection list. SetData records the school number, shows its
 * uniform material and name, turns on at most one participation marker, and binds the frame and
 * select buttons to caller callbacks that receive that number. On enable, the select button's
 * caption switches between two texts depending on whether the main game mode is SCHOOL_EDIT.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 学校選択ボタン.
/// </summary>
public class SchoolSelectBtn : MonoBehaviour {
    /// <summary>フレームボタン</summary>
    [SerializeField][Header("フレーム")]
    tk2dButtonController frame;
    /// <summary>ボタンNo</summary>
    int buttonNo;

    /// <summary>学校名</summary>
    [SerializeField][Header("学校名")]
    TMPro.TextMeshPro schoolName;
    /// <summary>ユニフォーム画像</summary>
    [SerializeField][Header("ユニフォームキャラ")]
    MeshRenderer uniformImage;

    /// <summary>
    /// 参加表示
    /// </summary>
    [SerializeField][Header("参加中表示")]
    GameObject[] joinObj;

    [SerializeField][Header("選択ボタン")]
    tk2dButtonController selectBtn;
    [SerializeField][Header("選択ボタン文字")]
    TMPro.TextMeshPro selectBtnText;

	/// <summary>ボタン押下時のコールバック用</summary>
	public delegate void ButtonCallBack(int _no);
    //================================================
    // プロトタイプメソッド
    //================================================
    // 更新前処理
    void OnEnable(){
        // The caption is refreshed on every enable, so it follows a mode change made while the
        // object was inactive.
        if(selectBtnText != null) {
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT)) {
                selectBtnText.text = "編成";
            } else {
                selectBtnText.text = "選択";
            }
        }
    }

    //================================================
    // メソッド
    //================================================
    /// <summary>
    /// データとコールバックを設定する
    /// </summary>
    /// <param name="_no">ダイアログのボタン処理対応番号</param>
	/// <param name="_selectBtnCallBack">コールバック</param>
	/// <param name="_detailsBtnBack">コールバック</param>
	public void SetData(int _no, ButtonCallBack _selectBtnCallBack, ButtonCallBack _detailsBtnBack, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
	{
        // The display is updated first; the click handlers below only need _no.
        UpdateData(_no, _unlock, _isUseNationalExpedition, isUseTournament);
        //開くボタン
        if(frame != null){
            // Earlier click events are removed before the new one is added, and each lambda
            // captures _no, so a click hands this entry's number to the details or select
            // callback.
            frame.RemoveClickEvent();
            frame.AddClickEvent(()=>{
                _detailsBtnBack(_no);
            });
        }
        //選択ボタン
        if(selectBtn != null){
            selectBtn.RemoveClickEvent();
            selectBtn.AddClickEvent(()=>{
                _selectBtnCallBack(_no);
            });
        }
    }

    /// <summary>
    /// データを更新
    /// </summary>
    /// <param name="_no">学校No</param>
	void UpdateData(int _no, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament){
        //表示の学校のデータ保存
        buttonNo                 = _no;
        //画像
        uniformImage.material    = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(SchoolData.GetUniformNo(buttonNo));
        //文字      
        schoolName.text          = SchoolData.GetSchoolName(buttonNo);
        //参加表示初期化
        for(int i = 0; i < joinObj.Length; i++){
            // All markers are turned off, then at most one is turned on: index 2 when both flags
            // are set, 0 for the expedition flag alone, 1 for the tournament flag alone, and none
            // when neither is set. joinObj therefore needs three entries whenever either flag is
            // true.
            joinObj[i].SetActive(false);
        }
        //ナショナルエクスペディション参加
        if(_isUseNationalExpedition && isUseTournament){
            joinObj[2].SetActive(true);
        }
        else if(_isUseNationalExpedition){
            joinObj[0].SetActive(true);
        }
        //トーナメント参加
        else if(isUseTournament){
            joinObj[1].SetActive(true);
        }
    }

    /// <summary>
    /// アンロックしているか
    /// </summary>
    public bool IsUnlock(){
        return true;
    }
}
