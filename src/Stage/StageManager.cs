/*
 * Creates the match stage from the selected area, or from a one-time debug override, as a child
 * placed at this object's position. It keeps the stage's StageData for later queries such as the
 * camera field of view. It also turns the stadium light to match the camera side, toggles the
 * chairs and plays a delayed confetti burst. CreateStage must run before GetStageData or
 * GetCameraFOV.
 */
using UnityEngine;

/// <summary>
/// 試合のステージを管理するクラス
/// </summary>
public class StageManager : SingletonCustom<StageManager>
{
    [SerializeField, Header("スタジアムライト")]
    private GameObject stadiumLight;

    [SerializeField, Header("椅子")]
    private GameObject chairObj;

    [SerializeField, Header("紙吹雪エフェクト")]
    private ParticleSystem confettiEffect;

    //生成したステージ
    private GameObject stageObj;

    //生成したステージのデータ
    private StageData stageData;

    //デバッグで選択したステージ番号(MainGameManager.DebugStageSelectで保存)
    private const string DEBUG_SELECT_STAGE = "DEBUG_SELECT_STAGE";

    /// <summary>
    /// 選択されているステージを生成する
    /// </summary>
    public void CreateStage()
    {
        int stageNo = GameSaveData.GetSelectArea();

        //デバッグでステージが選択されていたら一度だけそのステージを使う
        if (PlayerPrefs.HasKey(DEBUG_SELECT_STAGE))
        {
            // The key is deleted right after it is read, so only the next stage creation uses the
            // override. The deletion is not followed by PlayerPrefs.Save here.
            stageNo = PlayerPrefs.GetInt(DEBUG_SELECT_STAGE);
            PlayerPrefs.DeleteKey(DEBUG_SELECT_STAGE);
        }

        if (stageObj != null)
        {
            // Destroying the previous stage keeps a single stage under this object when
            // CreateStage is called again.
            Destroy(stageObj);
        }

        //ステージの中心はこのオブジェクトの位置
        stageObj = StageListManager.Instance.InstantiateObj<GameObject>(stageNo, transform.position, Quaternion.identity);
        stageObj.transform.parent = transform;
        // GetCameraFOV relies on StageData being on the root object of the created stage.
        stageData = stageObj.GetComponent<StageData>();
    }

    /// <summary>
    /// 生成したステージのデータを返す
    /// </summary>
    public StageData GetStageData()
    {
        return stageData;
    }

    /// <summary>
    /// ステージに合わせたカメラの画角を返す
    /// </summary>
    public float GetCameraFOV()
    {
        return stageData.GetCameraFOV();
    }

    /// <summary>
    /// スタジアムライトの光の向きを変える
    /// プレイヤー1が攻撃か守備かでカメラの向きが逆になるので、ライトもカメラの向きに合わせる
    /// </summary>
    public void ChangeLightDir()
    {
        // The light faces 0° when player 0 bats. For any other turn value it turns to 180°.
        if (MainGameManager.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE)
        {
            stadiumLight.transform.SetLocalEulerAnglesY(0.0f);
        }
        else
        {
            stadiumLight.transform.SetLocalEulerAnglesY(180.0f);
        }
    }

    /// <summary>
    /// 椅子の表示切り替え
    /// </summary>
    public void SetChairActive(bool _value)
    {
        chairObj.SetActive(_value);
    }

    /// <summary>
    /// 指定時間後に紙吹雪エフェクトを再生
    /// </summary>
    public void PlayConfettiEffect(float _delay)
    {
        // Each call schedules one more Play, and nothing cancels pending ones, so two quick calls
        // play the confetti twice.
        Invoke(nameof(PlayConfetti), _delay);
    }

    private void PlayConfetti()
    {
        confettiEffect.Play();
    }
}
