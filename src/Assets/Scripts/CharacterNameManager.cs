/*
 * Shows each character's name label over the playfield. Start copies both teams' names and
 * position types for their nine slots, records every label's starting local Z and names the
 * defense labels by position. Every frame UpdateNamePos projects each character's raised position
 * through the stage camera to the screen and back through the main camera, shifts the label by a
 * local offset and restores its Z. UpdateNameScale then sizes labels by camera distance and clamps
 * them. Batter and runner labels are named from outside, and defense labels change only when
 * SetDiffenceNameData runs again.
 */
using UnityEngine;

/// <summary>
/// 戦術中に名前を出すための名前管理処理
/// </summary>
public class CharacterNameManager : SingletonCustom<CharacterNameManager>
{
    /// <summary>
    /// Offense labels: indices 0 to 3 follow RunnerManager's runners and index BATTER_ARRAY_NO (4)
    /// shows the batter.
    /// </summary>
    [SerializeField, Header("攻撃キャラ")]
    private CharaNameScript[] offenceName;
    /// <summary>
    /// Defense labels by field position: 0 pitcher, 1 catcher, 2 to 8 first base through right
    /// field, which track FielderManager characters 0 to 6.
    /// </summary>
    [SerializeField, Header("守備キャラ")]
    private CharaNameScript[] diffenceName;

    [SerializeField, Header("MainGameManager")]
    private MainGameManager mainGameManager;
    [SerializeField, Header("FielderManager")]
    private FielderManager fielderManager;
    [SerializeField, Header("CatcherManager")]
    private CatcherManager catcherManager;
    [SerializeField, Header("PitcherManager")]
    private PitcherManager pitcherManager;
    [SerializeField, Header("BatManager")]
    private BatManager batManager;

    //オフセットデータ
    private float[] offenceLocalPosZ;
    /// <summary>
    /// Starting local Z of each label, captured in Start; the per-frame placement writes it back so
    /// the projection only moves labels in X and Y.
    /// </summary>
    private float[] diffenceLocalPosZ;

    /// <summary>
    /// Offsets are added in the label's local space after projection; the batter label shifts −45
    /// on X and +46 on Y outside multi mode.
    /// </summary>
    private const float BATTER_NAME_OFFSET_X = -45f;
    private const float BATTER_NAME_OFFSET_Y = 46f;
    /// <summary>
    /// Height added to the character's world position before projection so the label sits above the
    /// body.
    /// </summary>
    private const float BATTER_CHARA_OFFSET_Y = 0.15f;

    private const float PITCHER_NAME_OFFSET_X = -20f;
    private const float PITCHER_NAME_OFFSET_Y = 20f;
    private const float PITCHER_CHARA_OFFSET_Y = 0.4f;

    private const float CATCHER_NAME_OFFSET_X = -20f;
    private const float CATCHER_NAME_OFFSET_Y = 20f;
    private const float CATCHER_CHARA_OFFSET_Y = 0.4f;

    private const float FIELDER_NAME_OFFSET_X = -20f;
    private const float FIELDER_NAME_OFFSET_Y = 20f;
    private const float FIELDER_CHARA_OFFSET_Y = 0.4f;
    /// <summary>
    /// Index of the batter label in offenceName; inside the fielder loop the same value also picks
    /// out slot 4 for an extra X shift.
    /// </summary>
    private const int BATTER_ARRAY_NO = 4;
    /// <summary>
    /// Scale is (10 − camera distance) × 0.25, then clamped to 0.9–1.1, or up to 1.6 for the batter
    /// label.
    /// </summary>
    private const float NAME_SCALE_CORRECTION = 0.25f; //名前の拡大率調整
    private const float NAME_SCALE_OFFSET = 10f; //カメラが近い時は大きくなってしまうから調整
    private const float NAME_SCALE_MAX = 1.1f;
    private const float NAME_SCALE_MIN = 0.9f;
    private const float BATTER_NAME_SCALE_MAX = 1.6f;

    //それぞれの名前保持用
    private string[,] charaName = new string[2, 9];

    //ポジション保持（ポジション確認用）
    private GameDataParams.PositionType[,] posType = new GameDataParams.PositionType[2, 9];

    //計算用
    private Vector3 cameraPos = Vector3.zero;
    /// <summary>
    /// Scratch values shared by the per-frame methods; each is assigned before use, so nothing
    /// carries between frames.
    /// </summary>
    private Vector3 charaPos = Vector3.zero;
    /// <summary>
    /// Fixed indices of the pitcher and catcher labels in diffenceName.
    /// </summary>
    private int pitcherNo = 0;
    private int catcherNo = 1;
    private float tempScale;
    private float tempOffsetX;
    private float tempOffsetY;

    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        //名前データ代入
        for (int i = 0; i < charaName.GetLength(1); i++)
        {
            // Fills [team, slot] for teams 0 and 1 across the nine slots.
            for (int j = 0; j < 2; j++)
            {
                charaName[j, i] = SchoolData.GetCommonCharacterName(j, i);

                posType[j, i] = SchoolData.GetCommonCharacterPositionType(j, i);
            }
        }

        //初期値を保持
        offenceLocalPosZ = new float[offenceName.Length];
        diffenceLocalPosZ = new float[diffenceName.Length];
        // Z is captured from the scene layout before any frame moves the labels.
        for (int i = 0; i < offenceLocalPosZ.Length; i++)
        {
            offenceLocalPosZ[i] = offenceName[i].transform.localPosition.z;
        }
        for (int i = 0; i < diffenceLocalPosZ.Length; i++)
        {
            diffenceLocalPosZ[i] = diffenceName[i].transform.localPosition.z;
        }

        //守備側の名前データ代入
        SetDiffenceNameData();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        //名前のポジションを指定場所に追従させて移動させる
        UpdateNamePos();
        //名前のスケール変更
        UpdateNameScale();
    }

    /// <summary>
    /// 打者の名前セット
    /// </summary>
    public void SetBatterNameData()
    {
        // The label reads as order plus name, e.g. order 3 gives "3. " followed by
        // charaName[offence team, 2], since the order is 1-based.
        offenceName[BATTER_ARRAY_NO].SetName(mainGameManager.GetBattingOrder().ToString() + ". " + charaName[mainGameManager.GetNowOffencePlayerNo(), mainGameManager.GetBattingOrder() - 1]);
        offenceName[BATTER_ARRAY_NO].gameObject.SetActive(true);

        //打っている時は名前が前に出るように
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // In multi mode the label is turned 180° about Z when player 0 defends, matching the
            // negated offsets in UpdateNamePos; otherwise its Z rotation is reset to 0.
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                offenceName[BATTER_ARRAY_NO].transform.SetLocalEulerAnglesZ(180f);
            }
            else
            {
                offenceName[BATTER_ARRAY_NO].transform.SetLocalEulerAnglesZ(0f);
            }
        }
    }

    /// <summary>
    /// 走者の名前セット
    /// </summary>
    /// <param name="_charaNo">キャラのオブジェクトを保持している配列の添字</param>
    public void SetRunnerNameData(int _charaNo)
    {
        // The runner label takes the name at the current batting order, so it shows whoever
        // GetBattingOrder points at when this runs; the batter label is hidden at the same moment.
        offenceName[_charaNo].SetName(charaName[mainGameManager.GetNowOffencePlayerNo(), mainGameManager.GetBattingOrder() - 1]);
        offenceName[BATTER_ARRAY_NO].gameObject.SetActive(false);

        //打っている時は名前が前に出るように
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                offenceName[_charaNo].transform.SetLocalEulerAnglesZ(180f);
            }
            else
            {
                offenceName[_charaNo].transform.SetLocalEulerAnglesZ(0f);

            }
        }
    }

    /// <summary>
    /// 守備側キャラの名前セット
    /// オフェンス→ディフェンス、ディフェンス→オフェンスの切り替わり時に一度のみ
    /// </summary>
    public void SetDiffenceNameData()
    {
        // Walks the defending team's nine slots and routes each name to the label for its
        // position; a position type outside the switch leaves charaNo at its previous value, so
        // the rotation below reapplies to that label.
        int teamNo = 0;
        int charaNo = 0;

        teamNo = mainGameManager.GetNowDiffencePlayerNo();

        for (int i = 0; i < charaName.GetLength(1); i++)
        {
            // Two slots with the same position write to the same label, and the later slot wins.
            switch (posType[teamNo, i])
            {
                case GameDataParams.PositionType.PITCHER:
                    diffenceName[0].SetName(charaName[teamNo, i]);
                    charaNo = 0;
                    break;
                case GameDataParams.PositionType.CATCHER:
                    diffenceName[1].SetName(charaName[teamNo, i]);
                    charaNo = 1;
                    break;
                case GameDataParams.PositionType.FIRST:
                    diffenceName[2].SetName(charaName[teamNo, i]);
                    charaNo = 2;
                    break;
                case GameDataParams.PositionType.SECOND:
                    diffenceName[3].SetName(charaName[teamNo, i]);
                    charaNo = 3;
                    break;
                case GameDataParams.PositionType.THIRD:
                    diffenceName[4].SetName(charaName[teamNo, i]);
                    charaNo = 4;
                    break;
                case GameDataParams.PositionType.SHORT:
                    diffenceName[5].SetName(charaName[teamNo, i]);
                    charaNo = 5;
                    break;
                case GameDataParams.PositionType.LEFT:
                    diffenceName[6].SetName(charaName[teamNo, i]);
                    charaNo = 6;
                    break;
                case GameDataParams.PositionType.CENTER:
                    diffenceName[7].SetName(charaName[teamNo, i]);
                    charaNo = 7;
                    break;
                case GameDataParams.PositionType.RIGHT:
                    diffenceName[8].SetName(charaName[teamNo, i]);
                    charaNo = 8;
                    break;
            }
            
            //打っている時は名前が前に出るように
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                // Rotation is set inside the loop, once per slot, on the label just named.
                if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
                {
                    diffenceName[charaNo].transform.SetLocalEulerAnglesZ(180f);
                }
                else
                {
                    diffenceName[charaNo].transform.SetLocalEulerAnglesZ(0f);

                }
            }
        }
    }

    /// <summary>
    /// 名前のポジションを指定場所に追従させて移動させる処理
    /// </summary>
    private void UpdateNamePos()
    {
        //投手の名前更新========================
        //ポジション取得
        charaPos = pitcherManager.GetCharaPos();
        // The point is raised 0.4 before projection; the stage camera gives screen coordinates
        // that the main camera turns back into world space, so the label lands over the character
        // as seen on screen.
        charaPos.y += PITCHER_CHARA_OFFSET_Y;
        //名前位置変更
        diffenceName[pitcherNo].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(mainGameManager.GetStageCamera().WorldToScreenPoint(charaPos));
        //ずらす分調整
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // When player 0 defends in multi mode, both offsets are negated to match the 180°
            // label rotation; single mode uses the constants as they are.
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                tempOffsetX = -PITCHER_NAME_OFFSET_X;
                tempOffsetY = -PITCHER_NAME_OFFSET_Y;
            }
            else
            {
                tempOffsetX = PITCHER_NAME_OFFSET_X;
                tempOffsetY = PITCHER_NAME_OFFSET_Y;
            }
        }
        else
        {
            tempOffsetX = PITCHER_NAME_OFFSET_X;
            tempOffsetY = PITCHER_NAME_OFFSET_Y;
        }
        // The offset is added to the local position just produced by the projection and Z is
        // forced back to the stored start, e.g. outside multi mode the pitcher label shifts −20 on
        // X and +20 on Y.
        diffenceName[pitcherNo].transform.SetLocalPosition(diffenceName[pitcherNo].transform.localPosition.x + tempOffsetX, diffenceName[pitcherNo].transform.localPosition.y + tempOffsetY, diffenceLocalPosZ[pitcherNo]);
        //名前消してるかどうかの確認
        diffenceName[pitcherNo].gameObject.SetActive(pitcherManager.GetCharaObj().activeSelf ? true : false);

        //キャチャーの名前更新========================
        //ポジション取得
        charaPos = catcherManager.GetCharaPos();
        charaPos.y += CATCHER_CHARA_OFFSET_Y;
        //名前位置変更
        diffenceName[catcherNo].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(mainGameManager.GetStageCamera().WorldToScreenPoint(charaPos));
        //ずらす分調整
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                tempOffsetX = -CATCHER_NAME_OFFSET_X;
                tempOffsetY = -CATCHER_NAME_OFFSET_Y;
            }
            else
            {
                tempOffsetX = CATCHER_NAME_OFFSET_X;
                tempOffsetY = CATCHER_NAME_OFFSET_Y;
            }
        }
        else
        {
            tempOffsetX = CATCHER_NAME_OFFSET_X;
            tempOffsetY = CATCHER_NAME_OFFSET_Y;
        }
        // Same projection, offset and Z restore as the pitcher, using the catcher constants.
        diffenceName[catcherNo].transform.SetLocalPosition(diffenceName[catcherNo].transform.localPosition.x + tempOffsetX, diffenceName[catcherNo].transform.localPosition.y + tempOffsetY, diffenceLocalPosZ[catcherNo]);
        //名前消してるかどうかの確認
        diffenceName[catcherNo].gameObject.SetActive(catcherManager.GetCharaObj().activeSelf ? true : false);

        //野手の名前更新
        for (int i = 2; i < 9; i++)
        {
            //ポジション取得
            charaPos = fielderManager.GetCharaPos(i - 2);
            // Label slots 2 to 8 map to FielderManager indices 0 to 6.
            charaPos.y += FIELDER_CHARA_OFFSET_Y;
            //名前位置変更
            diffenceName[i].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(mainGameManager.GetStageCamera().WorldToScreenPoint(charaPos));
            //ずらす分調整
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
                {
                    // Slot 4 (equal to BATTER_ARRAY_NO) also adds BATTER_NAME_OFFSET_Y to X, so
                    // outside multi mode it moves +26 on X (−20 + 46) while the other fielders
                    // move −20.
                    tempOffsetX = -(FIELDER_NAME_OFFSET_X + (i == BATTER_ARRAY_NO ? BATTER_NAME_OFFSET_Y : 0f));
                    tempOffsetY = -FIELDER_NAME_OFFSET_Y;
                }
                else
                {
                    tempOffsetX = FIELDER_NAME_OFFSET_X + (i == BATTER_ARRAY_NO ? BATTER_NAME_OFFSET_Y : 0f);
                    tempOffsetY = FIELDER_NAME_OFFSET_Y;
                }
            }
            else
            {
                tempOffsetX = FIELDER_NAME_OFFSET_X + (i == BATTER_ARRAY_NO ? BATTER_NAME_OFFSET_Y : 0f);
                tempOffsetY = FIELDER_NAME_OFFSET_Y;
            }
            diffenceName[i].transform.SetLocalPosition(diffenceName[i].transform.localPosition.x + tempOffsetX, diffenceName[i].transform.localPosition.y + tempOffsetY, diffenceLocalPosZ[i]);
            //名前消してるかどうかの確認
            diffenceName[i].gameObject.SetActive(fielderManager.GetCharaObj(i - 2).activeSelf ? true : false);
        }

        //専用の調整
        if (mainGameManager.GetGameState() != MainGameManager.GameState.INTERIM_REPORT)
        {
            // Outside INTERIM_REPORT: during START the pitcher label follows its character;
            // otherwise one label is hidden, the pitcher's when player 0 defends and the catcher's
            // when player 0 attacks. During INTERIM_REPORT the pitcher label follows its
            // character.
            if (mainGameManager.GetGameState() == MainGameManager.GameState.START)
            {
                diffenceName[pitcherNo].gameObject.SetActive(pitcherManager.GetCharaObj().activeSelf ? true : false);
            }
            else if (mainGameManager.GetPlayerTurn(0) == MainGameManager.TurnType.DEFENSE)
            {
                diffenceName[pitcherNo].gameObject.SetActive(false);
            }
            else
            {
                diffenceName[catcherNo].gameObject.SetActive(false);
            }
        }
        else
        {
            diffenceName[pitcherNo].gameObject.SetActive(pitcherManager.GetCharaObj().activeSelf ? true : false);
        }

        //バッターの名前更新========================
        //ポジション取得
        charaPos = batManager.GetCharaPos();
        // The batter label follows BatManager's character raised by 0.15, with its own offsets.
        charaPos.y += BATTER_CHARA_OFFSET_Y;
        //名前位置変更
        offenceName[BATTER_ARRAY_NO].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(mainGameManager.GetStageCamera().WorldToScreenPoint(charaPos));
        //ずらす分調整
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                tempOffsetX = -BATTER_NAME_OFFSET_X;
                tempOffsetY = -BATTER_NAME_OFFSET_Y;
            }
            else
            {
                tempOffsetX = BATTER_NAME_OFFSET_X;
                tempOffsetY = BATTER_NAME_OFFSET_Y;
            }
        }
        else
        {
            tempOffsetX = BATTER_NAME_OFFSET_X;
            tempOffsetY = BATTER_NAME_OFFSET_Y;
        }
        offenceName[BATTER_ARRAY_NO].transform.SetLocalPosition(offenceName[BATTER_ARRAY_NO].transform.localPosition.x + tempOffsetX, offenceName[BATTER_ARRAY_NO].transform.localPosition.y + tempOffsetY, offenceLocalPosZ[BATTER_ARRAY_NO]);
        //攻守交代演出中
        if (mainGameManager.GetGameState() == MainGameManager.GameState.INTERIM_REPORT)
        {
            // Hidden every frame while INTERIM_REPORT lasts; this method never turns it back on,
            // that is left to SetBatterNameData.
            offenceName[BATTER_ARRAY_NO].gameObject.SetActive(false); //名前オブジェをOFF
        }

        //走者の名前更新========================
        for (int i = 0; i < 4; i++)
        {
            //そのキャラがアクティブなら
            if (SingletonCustom<RunnerManager>.Instance.IsActiveChara(i))
            {
                //ポジション取得
                charaPos = SingletonCustom<RunnerManager>.Instance.GetCharaPos(i);
                // Runners reuse the fielder height and offsets.
                charaPos.y += FIELDER_CHARA_OFFSET_Y;
                //名前位置変更
                offenceName[i].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(mainGameManager.GetStageCamera().WorldToScreenPoint(charaPos));
                //ずらす分調整
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
                    {
                        tempOffsetX = -FIELDER_NAME_OFFSET_X;
                        tempOffsetY = -FIELDER_NAME_OFFSET_Y;
                    }
                    else
                    {
                        tempOffsetX = FIELDER_NAME_OFFSET_X;
                        tempOffsetY = FIELDER_NAME_OFFSET_Y;
                    }
                }
                else
                {
                    tempOffsetX = FIELDER_NAME_OFFSET_X;
                    tempOffsetY = FIELDER_NAME_OFFSET_Y;
                }
                offenceName[i].transform.SetLocalPosition(offenceName[i].transform.localPosition.x + tempOffsetX, offenceName[i].transform.localPosition.y + tempOffsetY, offenceLocalPosZ[i]);
                //名前消してるかどうかの確認
                offenceName[i].gameObject.SetActive(fielderManager.GetCharaObj(i).activeSelf ? true : false);
            }
            else
            {
                // Inactive runner slots are hidden and skip positioning.
                offenceName[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 名前のスケールの変更
    /// </summary>
    private void UpdateNameScale()
    {
        // Distances are measured from the stage camera, the same camera used for the projection.
        cameraPos = mainGameManager.GetStageCamera().transform.position;

        // Example: a pitcher 6 units from the camera gives (10 − 6) × 0.25 = 1.0; nearer
        // characters get larger labels, and beyond 10 units the raw value turns negative before
        // clamping.
        tempScale = (NAME_SCALE_OFFSET - CalcManager.Length(cameraPos, pitcherManager.GetCharaPos())) * NAME_SCALE_CORRECTION;
        diffenceName[pitcherNo].transform.SetLocalScale(tempScale, tempScale, 1);

        tempScale = (NAME_SCALE_OFFSET - CalcManager.Length(cameraPos, catcherManager.GetCharaPos())) * NAME_SCALE_CORRECTION;
        diffenceName[catcherNo].transform.SetLocalScale(tempScale, tempScale, 1);

        for (int i = 2; i < 9; i++)
        {
            tempScale = (NAME_SCALE_OFFSET - CalcManager.Length(cameraPos, fielderManager.GetCharaPos(i - 2))) * NAME_SCALE_CORRECTION;
            diffenceName[i].transform.SetLocalScale(tempScale, tempScale, 1);
        }

        tempScale = (NAME_SCALE_OFFSET - CalcManager.Length(cameraPos, batManager.GetCharaPos())) * NAME_SCALE_CORRECTION;
        offenceName[BATTER_ARRAY_NO].transform.SetLocalScale(tempScale, tempScale, 1);

        for (int i = 0; i < 4; i++)
        {
            //そのキャラがアクティブなら
            if (SingletonCustom<RunnerManager>.Instance.IsActiveChara(i))
            {
                // Inactive runners keep their previous scale, which the clamp below still touches.
                tempScale = (NAME_SCALE_OFFSET - CalcManager.Length(cameraPos, SingletonCustom<RunnerManager>.Instance.GetCharaPos(i))) * NAME_SCALE_CORRECTION;
                offenceName[i].transform.SetLocalScale(tempScale, tempScale, 1);
            }
        }

        //名前の範囲調整
        //守備側
        for (int i = 0; i < diffenceName.Length; i++)
        {
            // Clamping runs over every label, active or not, and checks X only because this method
            // writes X and Y equal; e.g. 1.25 becomes 1.1 and 0.75 becomes 0.9.
            if (diffenceName[i].transform.localScale.x >= NAME_SCALE_MAX)
            {
                diffenceName[i].transform.SetLocalScale(NAME_SCALE_MAX, NAME_SCALE_MAX, 1);
            }
            else if (diffenceName[i].transform.localScale.x <= NAME_SCALE_MIN)
            {
                diffenceName[i].transform.SetLocalScale(NAME_SCALE_MIN, NAME_SCALE_MIN, 1);
            }
        }
        //攻撃側
        for (int i = 0; i < offenceName.Length; i++)
        {
            // The batter label may grow to 1.6 instead of 1.1; its minimum is the common 0.9.
            if (offenceName[i].transform.localScale.x >= (i == BATTER_ARRAY_NO ? BATTER_NAME_SCALE_MAX : NAME_SCALE_MAX))
            {
                offenceName[i].transform.SetLocalScale((i == BATTER_ARRAY_NO ? BATTER_NAME_SCALE_MAX : NAME_SCALE_MAX), (i == BATTER_ARRAY_NO ? BATTER_NAME_SCALE_MAX : NAME_SCALE_MAX), 1);
            }
            else if (offenceName[i].transform.localScale.x <= NAME_SCALE_MIN)
            {
                offenceName[i].transform.SetLocalScale(NAME_SCALE_MIN, NAME_SCALE_MIN, 1);
            }
        }
    }
}
