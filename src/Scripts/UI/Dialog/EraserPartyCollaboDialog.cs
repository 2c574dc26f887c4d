/*
 * Shows a pop-up dialog over a dimmed background. It opens itself on Start and registers with the
 * scene manager's layer stack. Opening fades the background to FADE_ALPHA over half of OPEN_TIME
 * and bounces the dialog from scale 0 to 1. Closing fades the background to transparent and
 * shrinks the dialog, then hides the background, turns the light off and reports CloseComplete.
 * isDialogAnimation blocks closing while a tween runs, the background's active state serves as the
 * open flag, and one button opens an external URL whose language parameter depends on
 * Define.IsEnglishLanguage.
 */
using UnityEngine;

/// <summary>
/// イレパコラボダイアログ.
/// </summary>
public class EraserPartyCollaboDialog : MonoBehaviour {
    /// <summary>背景.</summary>
    [SerializeField][Header("背景")]
    tk2dSpriteController backGround;
    /// <summary>ダイアログ.</summary>
    [SerializeField][Header("ダイアログ")]
    GameObject dialog;
    /// <summary>カラー一時保存.</summary>
    private Color colorTemp;
    /// <summary>ヘルプ開閉時間.</summary>
    [SerializeField][Header("ヘルプ開閉時間")]
    private float OPEN_TIME = 0.5f;
    /// <summary>背景フェードAlpha値.</summary>
    [SerializeField][Header("背景フェードAlpha値")]
    private float FADE_ALPHA = 0.5f;
    /// <summary>ダイアログアニメーション.</summary>
    private bool isDialogAnimation;
    /// <summary>ライト.</summary>
    [SerializeField]
    [Header("ライト")]
    GameObject directionalLight;

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start() {
        Open();
    }

    /// <summary>
    /// レイヤー終了時.
    /// </summary>
    /// <param name="_closeType">クローズタイプ</param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType){
        // A layer close request goes through ClickReturnButton, so it passes the same checks as
        // the on-screen button.
        ClickReturnButton();
    }

    /// <summary>
    /// レイヤー開く
    /// </summary>
    private void OpenLayer(){
        // 残りレイヤーを加算
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 有効か
    /// </summary>
    private bool IsActive(){
        // True only while this dialog's LayerEnd is the scene manager's current close callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /// <summary>
    /// 開く.
    /// </summary>
    public void Open() {
        //開いている
        if(IsOpen())return;
        //レイヤー開く
        OpenLayer();
        //フラグトゥルー
        isDialogAnimation = true;
        // 背景
        iTween.Stop(backGround.gameObject);
        // Keeps the background's current RGB and changes only the target alpha.
        colorTemp = backGround.SpriteColor;
        colorTemp.a = FADE_ALPHA;
        backGround.gameObject.SetActive(true);
        iTween.ColorTo(backGround.gameObject,iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE,true,
            iTween.PARAM_LIST.COLOR, colorTemp,
            iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f
        ));
        // ダイアログ
        iTween.Stop(dialog);
        // Any running tween was stopped just above; resetting to scale 0 makes the grow always
        // start fully collapsed, even after an interrupted close.
        dialog.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        dialog.SetActive(true);
        iTween.ScaleTo(dialog, iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
            iTween.PARAM_LIST.X, 1.0f, 
            iTween.PARAM_LIST.Y, 1.0f, 
            iTween.PARAM_LIST.TIME, OPEN_TIME, 
            iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutBack,
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, 
            iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"
        ));
        // ライトオン
        directionalLight.SetActive(true);
    }

    /// <summary>
    /// 開く完了.
    /// </summary>
    public void OpenComplete() {
        //フラグ
        isDialogAnimation = false;

        Debug.Log("OpenComplete");
    }

    /// <summary>
    /// 戻るボタン押した.
    /// </summary>
    public void ClickReturnButton() {
        //有効か
        if(!IsActive())return;
        //開いていない場合はジャンプ
        if (!IsOpen() || isDialogAnimation) {
            return;
        }

        // Reached only when this layer is current, the background is shown and no open or close
        // tween is running, so repeated presses during a tween do nothing.
        Close();
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    public void Close() {
        //フラグトゥルー
        isDialogAnimation = true;
        // 背景
        iTween.Stop(backGround.gameObject);
        // Fades to alpha 0 over the full OPEN_TIME, twice as long as the opening fade.
        colorTemp = backGround.SpriteColor;
        colorTemp.a = 0.0f;
        iTween.ColorTo(backGround.gameObject,iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE,true,
            iTween.PARAM_LIST.COLOR, colorTemp,
            iTween.PARAM_LIST.TIME, OPEN_TIME
        ));
        // ダイアログ
        iTween.Stop(dialog);
        // Starts from full scale so the shrink runs its whole length even if the open tween was
        // cut short by iTween.Stop.
        dialog.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
        iTween.ScaleTo(dialog, iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
            iTween.PARAM_LIST.X, 0.0f, 
            iTween.PARAM_LIST.Y, 0.0f, 
            iTween.PARAM_LIST.TIME, OPEN_TIME, 
            iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeInBack,
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, 
            iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"
        ));
    }

    /// <summary>
	/// ヘルプの閉じアニメーション完了.
	/// </summary>
	private void CloseComplete() {
		// Hiding the background is what makes IsOpen false again, which allows a later Open.
		backGround.gameObject.SetActive(false);
		//フラグ
		isDialogAnimation = false;
        // ライトオフ
        directionalLight.SetActive(false);
        //レイヤー終了
        SingletonCustom<SceneManager>.Instance.CloseComplete();
    }

    /// <summary>
    /// 開いているか.
    /// </summary>
    public bool IsOpen() {
        return backGround.gameObject.activeSelf;
    }


    /// <summary>
    /// DLイレパボタン押した.
    /// イレパ課題
    /// </summary>
    public void ClickDLEraserParty() {
        //有効か
        if(!IsActive())return;
        // 英語圏
        if(Define.IsEnglishLanguage()){
            // Both branches open the same URL apart from its language parameter.
            Application.OpenURL("market://details?id=com.example.collaboapp&hl=en");
        }
        // 英語圏以外
        else{
		    Application.OpenURL("market://details?id=com.example.collaboapp&hl=jp");
        }
    }

}
