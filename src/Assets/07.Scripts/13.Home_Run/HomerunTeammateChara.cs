/*
 * Shows a row of bobbing teammate figures whose count follows the runners on base. Start caches
 * each figure's local position and hides them all. ShowChara picks the count, gives each shown
 * figure and its direct children the offence team's uniform material, mirrors them by bench number
 * and starts a looping bob. HideChara stops the bob, resets height and hides every figure.
 */
using UnityEngine;

/// <summary>
/// ホームラン時の味方キャラクラス
/// </summary>
public class HomerunTeammateChara : SingletonCustom<HomerunTeammateChara>
{
    //キャラオブジェクト
    [SerializeField, Header("キャラオブジェクト")]
    private GameObject[] charaObj;

    [SerializeField, Header("MainGameManager")]
    private MainGameManager mainGameManager;

    [SerializeField, Header("UniformListManager")]
    private UniformListManager uniformListManager;

    //設定した座標
    private Vector3[] defCharaPos;

    //表示するキャラ数
    private int charaNum;

    // Start is called before the first frame update
    void Start()
    {
        //設定した座標を先に取得
        defCharaPos = new Vector3[charaObj.Length];
        //要素数分繰り返し
        for (int i = 0; i < charaObj.Length; i++)
        {
            //設定した座標を先に取得
            defCharaPos[i] = charaObj[i].transform.localPosition;

            //キャラのオブジェクトを非表示に設定
            charaObj[i].SetActive(false);
        }
    }

    /// <summary>
    /// 現在のランナー設定を表示する
    /// </summary>
    public void ShowChara(bool _isWalkOffGame)
    {
        //要素数分繰り返し
        for (int i = 0; i < charaObj.Length; i++)
        {
            //キャラのオブジェクトを非表示に設定
            charaObj[i].SetActive(false);
        }

        //要素数
        charaNum = 2;
        //ランナーの数で数値調整
        switch (RunnerManager.Instance.GetRunnerNum())
        {
            //ランナー0人
            case 0:
                // The count is runners + 2 (0 → 2 up to 3 → 5); any other runner count keeps the
                // default 2 set above.
                charaNum = 2;
                break;
            //ランナー1人
            case 1:
                charaNum = 3;
                break;
            //ランナー2人
            case 2:
                charaNum = 4;
                break;
            //ランナー3人
            case 3:
                charaNum = 5;
                break;
        }

        //ウォークオフゲームなら
        if (_isWalkOffGame)
        {
            // A walk-off always shows five figures, so charaObj needs at least five entries.
            charaNum = 5;
        }

        //設定数分繰り返し
        for (int i = 0; i < charaNum; i++)
        {
            //ユニフォームを設定する
            charaObj[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(mainGameManager.GetNowOffencePlayerNo()));
            //その要素の子要素分繰り返し
            foreach (Transform child in charaObj[i].transform)
            {
                //ユニフォームを設定する
                child.GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(mainGameManager.GetNowOffencePlayerNo()));
            }

            //ベンチ確認
            if (MoveChangeAnim.Instance.GetBenchNo()[mainGameManager.GetNowOffencePlayerNo()] == 0)
            {
                //設定する座標
                charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x * -1.0f);
                // When the offence player's bench number is 0, x is mirrored from the cached
                // defCharaPos, not from the current x, so repeated calls give the same result,
                // e.g. 1.5 becomes −1.5 every time; the yaw is then −30° instead of 30°.
                charaObj[i].transform.SetLocalEulerAnglesY(-30.0f);
            }
            else
            {
                //設定した座標を代入
                charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x);
                charaObj[i].transform.SetLocalEulerAnglesY(30.0f);
            }

            //表示
            charaObj[i].SetActive(true);

            //移動要求
            iTween.MoveTo(charaObj[i], iTween.Hash("y", Random.Range(0.2f, 0.3f), "time", Random.Range(0.2f, 0.25f), "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));
        }
    }

    /// <summary>
    /// 現在のランナー設定を非表示する
    /// </summary>
    public void HideChara()
    {
        //要素数分繰り返し
        for (int i = 0; i < charaObj.Length; i++)
        {
            // 移動をキャンセル
            iTween.Stop(charaObj[i]);
            // iTween.Stop leaves each figure wherever the ping-pong bob had it, so y goes back to
            // 0 before the next ShowChara starts a new bob from the current height.
            charaObj[i].transform.SetLocalPositionY(0);

            //非表示
            charaObj[i].SetActive(false);
        }
    }

    /// <summary>
    /// キャラ数取得
    /// </summary>
    public int GetCharaNum()
    {
        // Last count set by ShowChara, 0 until it first runs.
        return charaNum;
    }
}
