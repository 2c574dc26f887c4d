/*
 * Drives an edit panel built from four frames: ShowInit places them at fixed off-screen offsets
 * and ShowInvoke slides them to the origin, while Hide slides them back to those same offsets and
 * later deactivates the root Frame. Arrow handlers move a page index with wraparound and then call
 * ChangePage. Twelve list-slot handlers each play the button sound, pass that slot's index to
 * ChangeColor and then CreateSelectEraser, and move the selection marker over the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineEdit : MonoBehaviour {
    [SerializeField]
    private GameObject Frame;

    [SerializeField]
    private Scene_Online sceneOnline;

    /// <summary>
    /// NONE is set to -1, so the four player values number 0 through 3.
    /// </summary>
    private enum PLAYER_TYPE{
        NONE = -1,
        PLAYER_1,
        PLAYER_2,
        PLAYER_3,
        PLAYER_4
    }
    private GameObject mSelectEraserObj;
    [SerializeField]
    private GameObject mSelectEraserAnchor;

    [SerializeField]
    private OnlineSelectList[] onlineSelectList;
    public List<int> openEraserList;

    private int workEraser;
    private int workColor;
    private string workEditData;

    /// <summary>
    /// The arrow handlers keep page between 0 and pageMax inclusive, wrapping at either end, as
    /// long as it starts inside that range.
    /// </summary>
    private int page = 0;
    private int pageMax;

	[SerializeField]
	private GameObject selectobj;

    [SerializeField]
    private GameObject textFrame;
    [SerializeField]
    private GameObject eraserFrame;
    [SerializeField]
    private GameObject selectFrame;
    [SerializeField]
    private GameObject buttonFrame;


	private GameObject	onlineRewardEffect;
	private GameObject[] createObjList;

	void Start(){
	}

    private void ClickReturn()
    {
    }

    private void ClickSelect()
    {
    }

    private void ClickChange()
    {
    }

    /// <summary>
    /// Steps forward one page, wrapping past pageMax to 0; with pageMax 3, page 3 becomes 0.
    /// </summary>
    void ClickArrowRight() {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        page++;
        if(page > pageMax){
            page = 0;
        }
        ChangePage();
    }

    /// <summary>
    /// Jumps two pages but stops on the last page first: with pageMax 3, page 2 becomes 3 rather
    /// than wrapping, and only page 3 itself wraps to 0.
    /// </summary>
    void ClickArrowRight2() {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        var p = page;
        page += 2;
        if(page > pageMax){
            // p holds the page from before the jump, so an overshoot wraps to 0 only when the jump
            // started on the last page and clamps to pageMax otherwise.
            if(p == pageMax){
                page = 0;
            }else{
                page = pageMax;
            }
        }
        ChangePage();
    }

    /// <summary>
    /// Steps back one page, wrapping below 0 to pageMax; with pageMax 3, page 0 becomes 3.
    /// </summary>
    void ClickArrowLeft() {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        page--;
        if(page < 0){
            page = pageMax;
        }
        ChangePage();
    }

    /// <summary>
    /// Mirror of ClickArrowRight2: with pageMax 3, page 1 stops at 0, and only page 0 itself wraps
    /// to 3.
    /// </summary>
    void ClickArrowLeft2() {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        var p = page;
        page -= 2;
        if(page < 0){
            if(p == 0){
                page = pageMax;
            }else{
                page = 0;
            }
        }
        ChangePage();
    }

    void ChangePage(){
    }

    //表示
    public void Show(){
    }

    /// <summary>
    /// These offsets are the same targets Hide slides to, so showing and hiding mirror each other;
    /// z is kept so the frames' depth order is unchanged.
    /// </summary>
    void ShowInit()
    {
        textFrame.transform.localPosition = new Vector3(0, 400, textFrame.transform.localPosition.z);
        eraserFrame.transform.localPosition = new Vector3(0, 640, eraserFrame.transform.localPosition.z);
        selectFrame.transform.localPosition = new Vector3(0, -800, selectFrame.transform.localPosition.z);
        buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
    }

    /// <summary>
    /// All four frames tween to local (0, 0) over 0.4 seconds; ShowInit must run first, or each
    /// frame starts its slide from wherever it was left.
    /// </summary>
    void ShowInvoke()
    {
        iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(selectFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    //非表示
    public void Hide(float time){
        iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 400f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 640f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(selectFrame, iTween.Hash("x", 0, "y", -800f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        // Invoke looks the method up by its name string, so renaming HideInvoke leaves this call
        // with nothing to run.
        Invoke("HideInvoke", time);
    }

    /// <summary>
    /// Deactivating the root Frame hides the whole panel, including frames still in mid-tween.
    /// </summary>
    void HideInvoke()
    {
        Frame.SetActive(false);
    }

    /// <summary>
    /// Every ClickListN handler works the same way for slot N: the colour is changed before the
    /// eraser is created for the same index.
    /// </summary>
    private void ClickList0()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[0].GetIndex());
        CreateSelectEraser(onlineSelectList[0].GetIndex());

        // The marker takes the slot's world x and y but keeps its own z, so it stays on its
        // current depth layer.
        selectobj.transform.position = new Vector3(onlineSelectList[0].transform.position.x, onlineSelectList[0].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList1()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[1].GetIndex());
        CreateSelectEraser(onlineSelectList[1].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[1].transform.position.x, onlineSelectList[1].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList2()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[2].GetIndex());
        CreateSelectEraser(onlineSelectList[2].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[2].transform.position.x, onlineSelectList[2].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList3()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[3].GetIndex());
        CreateSelectEraser(onlineSelectList[3].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[3].transform.position.x, onlineSelectList[3].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList4()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[4].GetIndex());
        CreateSelectEraser(onlineSelectList[4].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[4].transform.position.x, onlineSelectList[4].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList5()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[5].GetIndex());
        CreateSelectEraser(onlineSelectList[5].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[5].transform.position.x, onlineSelectList[5].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList6()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[6].GetIndex());
        CreateSelectEraser(onlineSelectList[6].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[6].transform.position.x, onlineSelectList[6].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList7()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[7].GetIndex());
        CreateSelectEraser(onlineSelectList[7].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[7].transform.position.x, onlineSelectList[7].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList8()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[8].GetIndex());
        CreateSelectEraser(onlineSelectList[8].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[8].transform.position.x, onlineSelectList[8].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList9()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[9].GetIndex());
        CreateSelectEraser(onlineSelectList[9].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[9].transform.position.x, onlineSelectList[9].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList10()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[10].GetIndex());
        CreateSelectEraser(onlineSelectList[10].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[10].transform.position.x, onlineSelectList[10].transform.position.y, selectobj.transform.position.z);
    }

    private void ClickList11()
    {
        // 選択音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        ChangeColor(onlineSelectList[11].GetIndex());
        CreateSelectEraser(onlineSelectList[11].GetIndex());

        selectobj.transform.position = new Vector3(onlineSelectList[11].transform.position.x, onlineSelectList[11].transform.position.y, selectobj.transform.position.z);
    }

    private void ChangeColor(int index)
    {
    }

    private void CreateSelectEraser(int _no)
    {
    }
    
}
