/*
 * Manages the fielder characters. Start sizes the stored position and rotation arrays to match
 * chara, then dresses every fielder. Later calls can place fielders on the stage's defense
 * anchors, make one fielder hop by name, or return a fielder's position or GameObject. The uniform
 * chosen depends on MainGameManager's current inning and its player number, and on the uniform
 * numbers saved in GameSaveData.
 */
using UnityEngine;

/// <summary>
/// 野手を制御するクラス
/// </summary>
public class FielderManager : SingletonCustom<FielderManager> {
    #region Field
    [SerializeField, Header("野手キャラ")]
    private Transform[] chara;

    [SerializeField, Header("ベンチアンカー")]
    private Transform benchAnchor;

    [SerializeField, Header("MainGameManager")]
    private MainGameManager mainGameManager;

    [SerializeField, Header("UniformListManager")]
    private UniformListManager uniformListManager;

    /// <summary>
    /// Holds one entry per fielder. InitCharaPos fills it, so Start must have allocated it before
    /// that method runs.
    /// </summary>
    private Vector3[] initPos;

    private Vector3[] initRot;

    private const float CHARA_POS_OFFSET = 0.15f;

    #endregion Field

    #region Methods

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start() {
        initPos = new Vector3[chara.Length];
        initRot = new Vector3[chara.Length];

        SetUniform();
    }

    /// <summary>
    /// 野手キャラ初期位置設定
    /// </summary>
    private void InitCharaPos() {
        for (int i = 0; i < chara.Length; i++) {
            // Fielder i takes defense anchor i + 2, so fielder 0 uses anchor 2. The anchor list
            // therefore needs at least chara.Length + 2 entries.
            chara[i].position = SingletonCustom<StageManager>.Instance.GetStageData().GetDefenseAnchorList()[i + 2].position;
            // The 0.15 pull-back along local z uses the fielder's rotation from before the anchor
            // rotation is copied on the next line.
            chara[i].Translate(0.0f, 0.0f, -1.0f * CHARA_POS_OFFSET);
            chara[i].rotation = SingletonCustom<StageManager>.Instance.GetStageData().GetDefenseAnchorList()[i + 2].rotation;
            chara[i].AddEulerAnglesY(-90.0f);

            this.initPos[i] = chara[i].position;
            this.initRot[i] = chara[i].eulerAngles;
        }
    }

    /// <summary>
    /// 応援キャラ設定
    /// </summary>
    public void SetUniform() {
        for (int i = 0; i < chara.Length; i++) {
            // Every fielder gets the same material, taken from the other player's saved slot. If
            // player 0 holds the current half-inning, the uniform saved for slot 1 is used;
            // otherwise slot 0's is used.
            if (mainGameManager.GetNowInningType() == MainGameManager.InningType.TOP) {
                if (mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.TOP) ==
                0) {
                    chara[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(
                        GameSaveData.GetSelectUniformNo(1));
                }
                else {
                    chara[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(
                        GameSaveData.GetSelectUniformNo(0));
                }
            }
            else {
                if (mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM) ==
                0) {
                    chara[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(
                            GameSaveData.GetSelectUniformNo(1));
                }
                else {
                    chara[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(
                        GameSaveData.GetSelectUniformNo(0));
                }
            }
        }
    }

    /// <summary>
    /// 野手ジャンプ
    /// </summary>
    /// <param name="_filederName"></param>
    public void JumpChara(string _filederName) {
        // A name not listed below leaves idx at 0, so the first fielder jumps.
        int idx = 0;
        switch (_filederName) {
            case "FielderFirst":
                idx = 0;
                break;

            case "FielderSecond":
                idx = 1;
                break;

            case "FielderThird":
                idx = 2;
                break;

            case "FielderShort":
                idx = 3;
                break;

            case "FielderLeft":
                idx = 4;
                break;

            case "FielderCenter":
                idx = 5;
                break;

            case "FielderRight":
                idx = 6;
                break;
        }

        // Two tweens run on local y. After a 0.3 s delay the fielder rises to 7.568543 over 0.3 s.
        // After 0.6 s it settles at 7.268543 over 0.3 s, which makes a 0.3-unit hop that ends at
        // the lower height.
        iTween.MoveTo(chara[idx].gameObject,
            iTween.Hash(
                "y", 7.568543f,
                "delay", 0.3f,
                "time", 0.3f,
                "islocal", true,
                "essetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(chara[idx].gameObject,
            iTween.Hash(
                "y", 7.268543f,
                "delay", 0.6f,
                "time", 0.3f,
                "islocal", true,
                "essetype", iTween.EaseType.easeOutCubic));
    }


    /// <summary>
    /// キャラクター初期位置座標を返却
    /// </summary>
    /// <param name="_no"></param>
    /// <returns></returns>
    public Vector3 GetCharaPos(int _no){
        // Returns the fielder's current world position, which moves during a jump. _no must lie
        // between 0 and chara.Length - 1.
        return chara[_no].position;
    }

    public GameObject GetCharaObj(int _no) {
        return chara[_no].gameObject;
    }

    #endregion Methods
}
