/*
 * Runs a slot-style roulette of result panels that scroll downward, slow down and stop on a
 * weighted random panel, then shows a character reaction. StartRoulette picks three or four panels
 * and their weight table, lays them out and starts a tween whose updates lower the scroll speed
 * through UpdateRouletteSpeed, while Update moves the panels through ProcessRoulette as long as
 * isRoulette is set. When the tween ends, StartRouletteStop draws the stop index, and
 * ProcessRoulette keeps scrolling until that panel reaches the bottom slot, then snaps the layout
 * and calls RouletteStop. RouletteStop passes the index to the caller's callback, sets face, word
 * and voice, and schedules EndRoulette to hide everything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヒットチェックルーレット管理クラス
/// </summary>
public class HitCheckRouletteManager : SingletonCustom<HitCheckRouletteManager>
{
    //ルーレットの種類
    [SerializeField, Header("ルーレット種類")]
    private Transform[] hitCheckRoulette;

    //ルーレットオブジェクト
    [SerializeField, Header("ルーレットオブジェクト")]
    private GameObject rouletteObj;

    //キャラアンカー
    [SerializeField, Header("キャラアンカー")]
    private Transform charaAnchor;

    //ルーレットリスト
    private List<Transform> rouletteList = new List<Transform>();

    //項目の間の空間
    [SerializeField, Header("項目の間の空間")]
    private float ITEM_SPACE = 78.0f;

    //ルーレット時間
    private float ROULETTE_TIME = 1.0f;

    //ルーレットスピードシード
    private RouletteSpeedSeed ROULETTE_SPEED_SEED = new RouletteSpeedSeed(2000.0f, 3000.0f);

    //ルーレット時間
    private float rouletteTime = 0;

    //ルーレット中
    bool isRoulette = false;

    //ルーレットスピード
    float rouletteSpeed = 0;

    //現在のルーレットスピード
    float nowRouletteSpeed = 0;

    //ルーレットストップ
    private bool isRouletteStop = false;

    //ルーレットストップするナンバー
    private int stopRouletteNo = 0;

    //ルーレットストップ判定用ランダム値
    private int stopRouletteRandValue = 0;

    //ルーレット底のナンバー
    private int bottomRouletteNo = 0;

    //ルーレットストップ時処理
    System.Action<int> callBackRouletteStop = null;

    //通常:ルーレット確率
    private int[] stopRouletteStopPerTableNormal = { 40, 5, 55 };

    //特殊:ルーレット確率
    private int[] stopRouletteStopPerTableSpecial = { 30, 5, 50, 15 };

    //通常:敵ルーレット確率
    private int[] stopRouletteStopPerTableNormalEnemy = { 35, 5, 60 };

    //特殊:敵ルーレット確率
    private int[] stopRouletteStopPerTableSpecialEnemy = { 30, 5, 45, 20 };

    //通常:ルーレットの数
    private readonly int NORMAL_ROULETTE_NUM = 3;

    //計算用ルーレット確率
    private int stopRouletteStopPer = 0;

    //一時的なルーレット確率
    private int[] stopRouletteStopPerTableTemp;

    //ヒット演出:ワード名リスト
    private string[] wordList_Hit = { "ナイス！", "よし！", "いいね！" };

    //二塁打演出:ワード名リスト
    private string[] wordList_2BH = { "やったね！", "すごい！", "その調子！" };

    //アウト演出:ワード名リスト
    private string[] wordList_Out = { "うぅ…", "どんまい！", "そんなぁ…" };

    //ダブルプレイ演出:ワード名リスト
    private string[] wordList_DoublePlay = { "次頑張ろう！", "やだーー！", "うそぉ！" };

    //マッチ数PREF
    private string PREF_MATCH_CNT = "PREF_MATCH_CNT";

    /// <summary>
    /// ルーレットスピードシード構造体
    /// </summary>
    [System.Serializable]
    public struct RouletteSpeedSeed
    {
        /// <summary>
        /// Lower and upper bound passed to Random.Range for the starting scroll speed in local
        /// units per second; ProcessRoulette also uses max to cap the per-frame step.
        /// </summary>
        public float min;
        public float max;
        public RouletteSpeedSeed(float _min, float _max)
        {
            //最小値
            min = _min;
            //最大値
            max = _max;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        //ルーレットの使用は非表示
        rouletteObj.SetActive(false);

        //序盤の試合数の場合
        if (PlayerPrefs.GetInt(PREF_MATCH_CNT, 0) < 3)
        {
            // The count is kept in PlayerPrefs under PREF_MATCH_CNT; while it is below 3 it is
            // raised by one and the four weight tables are shifted, so starting from an unset key
            // the first three starts use the shifted odds. Each shift moves points between two
            // entries of one table, so every table still sums to 100, which StartRouletteStop
            // needs for its 0–99 draw to land in a bucket.
            PlayerPrefs.SetInt(PREF_MATCH_CNT, PlayerPrefs.GetInt(PREF_MATCH_CNT, 0) + 1);
            //通常:ルーレット確率
            stopRouletteStopPerTableNormal[0] += 20;
            // Player normal table becomes {60, 5, 35}: index 0 gains what index 2 loses.
            stopRouletteStopPerTableNormal[2] -= 20;
            //特殊:ルーレット確率
            stopRouletteStopPerTableSpecial[0] += 25;
            // Player special table becomes {55, 5, 25, 15}.
            stopRouletteStopPerTableSpecial[2] -= 25;
            //通常:敵ルーレット確率
            stopRouletteStopPerTableNormalEnemy[0] -= 5;
            // Enemy normal table becomes {30, 5, 65}, moving weight the other way, from index 0 to
            // index 2.
            stopRouletteStopPerTableNormalEnemy[2] += 5;
            //特殊:敵ルーレット確率
            stopRouletteStopPerTableSpecialEnemy[2] += 5;
            // Enemy special table becomes {30, 5, 50, 15}.
            stopRouletteStopPerTableSpecialEnemy[3] -= 5;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // isRoulette is set by StartRoulette and cleared by ProcessRoulette once the chosen panel
        // lands, so scrolling runs only between those two points.
        if(isRoulette)
        {
            //ルーレット処理
            ProcessRoulette();
        }
    }

    /// <summary>
    /// ルーレットスタート
    /// </summary>
    /// <param name="_rouletteTime"></param>
    public void StartRoulette(float _rouletteTime = 3.0f, System.Action<int> _callBackRouletteStop = null, bool _player = true)
    {
        //ルーレット表示
        rouletteObj.SetActive(true);

        //ルーレット時間
        ROULETTE_TIME = _rouletteTime;

        //ルーレットスピードシード
        rouletteSpeed = Random.Range(ROULETTE_SPEED_SEED.min, ROULETTE_SPEED_SEED.max);

        //ルーレットリストを初期化
        rouletteList.Clear();

        //ルーレットの総数
        int length = hitCheckRoulette.Length - 1;

        // The last panel of hitCheckRoulette joins the roulette only with at least one runner and
        // at most one out; otherwise only the first Length − 1 panels are used and the last one is
        // deactivated so it is not drawn. Three panels select the three-entry normal tables and
        // four select the four-entry special ones, so the array is expected to hold four panels.
        if (RunnerManager.Instance.GetRunnerNum() >= 1 && BallCountManager.Instance.GetOutCount() <= 1)
        {
            // length now covers every panel in the array.
            length++;
            //ルーレットの数を設定
            hitCheckRoulette[hitCheckRoulette.Length - 1].gameObject.SetActive(true);
        }
        else
        {
            //ルーレットの数を設定
            hitCheckRoulette[hitCheckRoulette.Length-1].gameObject.SetActive(false);
        }

        //設定数分繰り返し
        for (int i = 0; i < length; i++)
        {
            //リストに生成した要素を記憶
            rouletteList.Add(hitCheckRoulette[i]);
        }

        //ルーレット確率の領域を確保
        stopRouletteStopPerTableTemp = new int[rouletteList.Count];

        //リストの確率を設定
        for (int i = 0;i < stopRouletteStopPerTableTemp.Length;i++)
        {
            //通常
            if(stopRouletteStopPerTableTemp.Length <= NORMAL_ROULETTE_NUM)
            {
                //プレイヤー攻撃中の場合
                stopRouletteStopPerTableTemp[i] = _player ? stopRouletteStopPerTableNormal[i] : stopRouletteStopPerTableNormalEnemy[i];
            }
            //特殊
            else
            {
                //プレイヤー攻撃中の場合
                stopRouletteStopPerTableTemp[i] = _player ? stopRouletteStopPerTableSpecial[i] : stopRouletteStopPerTableSpecialEnemy[i];
            }
        }

        // Stacks the panels upward from the bottom slot: with ITEM_SPACE 78 and four panels they
        // sit at y = 0, 78, 156 and 234, with panel 0 at the bottom to match bottomRouletteNo = 0
        // set at the end of this method.
        for (int i = 0; i < rouletteList.Count; i++)
        {
            //位置調整
            rouletteList[i].SetLocalPositionY(ITEM_SPACE * i);
        }
        //スタート
        isRoulette = true;

        //停止中ではない
        isRouletteStop = false;

        // Stops any tween still running on this object so an earlier ValueTo cannot later call
        // UpdateRouletteSpeed or StartRouletteStop against this new spin.
        iTween.Stop(this.gameObject);
        // The value eases from 0 to 0.9 over 90% of the roulette time, and UpdateRouletteSpeed
        // turns it into speed × (1 − value); with the default 3 s and a drawn speed of 2500, the
        // speed falls to 250 after 2.7 s. Because the tween ends at 0.9 and not 1, the panels keep
        // moving at 10% speed after StartRouletteStop runs, which ProcessRoulette needs to carry
        // the chosen panel down to the bottom slot.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            iTween.PARAM_LIST.FROM, 0,
            iTween.PARAM_LIST.TO, 0.9f,
            iTween.PARAM_LIST.TIME, ROULETTE_TIME * 0.9f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
            iTween.PARAM_LIST.CALL_UPDATE_METHOD, (System.Action<object>)((value) => { UpdateRouletteSpeed((float)value); }),
            iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(StartRouletteStop)
            ));

        //ルーレットストップ時処理
        this.callBackRouletteStop = _callBackRouletteStop;

        //チームナンバー
        int _teamNo = 0;

        //回転
        Vector3 _rotation = Vector3.zero;

        //対戦モードでないならプレイヤーは0固定
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //プレイヤーの場合
            _teamNo = 0;
        }
        else
        {
            //チームナンバー
            _teamNo = MainGameManager.Instance.GetNowOffencePlayerNo();

            // In MULTI mode the roulette is turned 180° about Z when the defence player number is
            // 0, and _rotation passes the same turn to the character shown below; RouletteStop
            // repeats this choice for its own Show call.
            if(MainGameManager.Instance.GetNowDiffencePlayerNo() == 0)
            {
                //回転調整
                rouletteObj.transform.SetLocalEulerAnglesZ(180.0f);
                _rotation = new Vector3(0.0f, 0.0f, 180.0f);
            }
            else
            {
                //回転調整
                rouletteObj.transform.SetLocalEulerAnglesZ(0.0f);
                _rotation = Vector3.zero;
            }
        }

        //表示
        CharacterManager.Instance.Show((int)GameSaveData.GetSelectCharacter(), charaAnchor.position, CharacterManager.FaceType.NORMAL, 1.0f, false, 0.0f, SchoolData.GetCommonUniformNo(_teamNo), _rotation);

        //ルーレット底のナンバー
        bottomRouletteNo = 0;
    }

    /// <summary>
    /// ルーレット
    /// </summary>
    private void ProcessRoulette()
    {
        //指定の座標より下にいった場合
        if (rouletteList[bottomRouletteNo].localPosition.y <= -ITEM_SPACE)
        {
            //ボタン押した音再生
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

            //座標調整, 上から下に回転させていく
            rouletteList[bottomRouletteNo].SetLocalPositionY(rouletteList[bottomRouletteNo - 1 < 0 ? rouletteList.Count - 1 : bottomRouletteNo - 1].localPosition.y + ITEM_SPACE);

            //ルーレット底のナンバー
            bottomRouletteNo = (bottomRouletteNo + 1) % rouletteList.Count;

            //ルーレットストップ中、ルーレット底が指定の要素の場合
            if (isRouletteStop && bottomRouletteNo == stopRouletteNo)
            {
                //ルーレット終了
                isRoulette = false;

                //座標調整
                rouletteList[stopRouletteNo].SetLocalPositionY(0);
                // Reached only right after a wrap: earlier in this branch, a bottom panel at or
                // below −ITEM_SPACE was moved just above the panel before it in the list (the top
                // of the stack, wrapping from index 0 to Count − 1), and the bottom index
                // advanced. With four panels, panel 0 at −78 goes to 156 + 78 = 234 and panel 1,
                // at 0, becomes the bottom. If that new bottom is the chosen panel, it is pinned
                // to y = 0 and the rest are stacked ITEM_SPACE apart above it in wrap order.
                for (int i = 1; i < rouletteList.Count; i++)
                {
                    //座標調整
                    rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
                }

                //ルーレットストップ
                RouletteStop();
                // Returning skips this frame's downward step, so the snapped layout stays exact
                // for RouletteStop and for later frames, when isRoulette is already false.
                return;
            }
        }
        //ルーレット底の座標を下げる
        rouletteList[bottomRouletteNo].AddLocalPositionY(-Mathf.Min(nowRouletteSpeed * Time.deltaTime, ROULETTE_SPEED_SEED.max * 0.015f));

        // Only the bottom panel is moved; every other panel is re-placed from it at ITEM_SPACE × i
        // in wrap order, so the gaps cannot drift. The step above is speed × deltaTime capped at
        // 3000 × 0.015 = 45, which keeps each step below ITEM_SPACE (78) for the one wrap check
        // made per frame.
        for (int i = 1; i < rouletteList.Count; i++)
        {
            //座標調整次のナンバーの座標調整
            rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
        }
    }

    /// <summary>
    /// ルーレットスピードアップデート
    /// </summary>
    /// <param name="_time"></param>
    public void UpdateRouletteSpeed(float _time)
    {
        //進行状況に合わせてスピードを減少する
        nowRouletteSpeed = rouletteSpeed * (1.0f - _time);
    }

    /// <summary>
    /// ルーレットストップ処理
    /// </summary>
    public void StartRouletteStop()
    {
        //ルーレットストップ中
        isRouletteStop = true;

        //ストップ判定用ランダム値
        stopRouletteRandValue = Random.Range(0, 100);

        //停止するナンバー
        stopRouletteNo = -1;

        //ルーレット停止確率
        stopRouletteStopPer = 0;
        // Walks the table with a running total and picks the first index whose range [total, total
        // + weight) holds the 0–99 draw; with {40, 5, 55}, draws 0–39 give 0, 40–44 give 1 and
        // 45–99 give 2. This index is the one ProcessRoulette waits for at the bottom slot.
        for (int i = 0; i < stopRouletteStopPerTableTemp.Length; i++)
        {
            //停止確率の範囲内か
            if (stopRouletteRandValue >= stopRouletteStopPer && stopRouletteRandValue < stopRouletteStopPer + stopRouletteStopPerTableTemp[i])
            {
                //停止するナンバー
                stopRouletteNo = i;
                break;
            }
            //停止確率を加算
            stopRouletteStopPer += stopRouletteStopPerTableTemp[i];
        }

        // −1 survives the loop only if the draw is not below the table's sum; every shown table
        // sums to 100 with or without the early-match shift, so this fallback to index 0 matters
        // only if those values change.
        if (stopRouletteNo == -1)
        {
            //先頭のルーレットを指定
            stopRouletteNo = 0;
        }

        //ルーレットログ
        Debug.Log("stopRouletteNo = " + stopRouletteNo);
    }

    /// <summary>
    /// ルーレットストップ
    /// </summary>
    private void RouletteStop()
    {
        // The caller's callback gets the stop index before any reaction is shown, and EndRoulette
        // follows 1.5 s later whatever the reaction is.
        if(callBackRouletteStop != null)
            callBackRouletteStop(stopRouletteNo);

        //ルーレットエンド
        Invoke(nameof(EndRoulette), 1.5f);

        //表情タイプ
        CharacterManager.FaceType faceType = CharacterManager.FaceType.NORMAL;

        //演出:ワード名ナンバー
        int wordNo = 0;

        //チームナンバー
        int teamNo = -1;

        //停止した結果の演出を行う
        switch (stopRouletteNo)
        {
            // Index 0 and index 2 mirror each other, as do 1 and 3: index 0 gives SP_1 with
            // wordList_Hit when the offence player number is 0 and SP_2 with wordList_Out for the
            // other side, while index 2 swaps the two. In MULTI mode only the face is chosen and
            // teamNo stays −1, so no word or voice plays.
            case 0:

                //対戦モードの場合
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    //表情タイプ
                    faceType = CharacterManager.FaceType.SP_1;
                }
                else
                {
                    //チームが0の場合
                    if (MainGameManager.Instance.GetNowOffencePlayerNo() == 0)
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_1;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_Hit.Length);

                        //チームナンバー
                        teamNo = 0;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_Hit[wordNo]);
                    }
                    else
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_2;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_Out.Length);

                        //チームナンバー
                        teamNo = 1;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_Out[wordNo]);
                    }
                }

                //ルーレット演出
                if (teamNo != -1)
                {
                    //チームナンバー
                    if(teamNo == 0)
                    {
                        // wordNo indexes both the word list and this voice switch, so each list's
                        // three entries line up with the three voice cases; a longer list could
                        // draw a word with no matching voice.
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_2);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_2);
                                break;
                        }
                    }
                }

                break;

            // Index 1 gives SP_0 with wordList_2BH when the offence player number is 0 and SP_3
            // with wordList_DoublePlay otherwise; index 3 below is the reverse.
            case 1:

                //対戦モードの場合
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    //表情タイプ
                    faceType = CharacterManager.FaceType.SP_0;
                }
                else
                {
                    //チームが0の場合
                    if (MainGameManager.Instance.GetNowOffencePlayerNo() == 0)
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_0;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_2BH.Length);

                        //チームナンバー
                        teamNo = 0;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_2BH[wordNo]);
                    }
                    else
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_3;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_DoublePlay.Length);

                        //チームナンバー
                        teamNo = 1;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_DoublePlay[wordNo]);
                    }
                }

                //ルーレット演出
                if (teamNo != -1)
                {
                    //チームナンバー
                    if (teamNo == 0)
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_2);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_2);
                                break;
                        }
                    }
                }

                break;
            // Same pattern as index 0 with the sides swapped: offence player 0 gets SP_2 and the
            // Out words and voices, the other side SP_1 and the Hit ones.
            case 2:

                //対戦モードの場合
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    //表情タイプ
                    faceType = CharacterManager.FaceType.SP_2;
                }
                else
                {
                    //チームが0の場合
                    if (MainGameManager.Instance.GetNowOffencePlayerNo() == 0)
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_2;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_Out.Length);

                        //チームナンバー
                        teamNo = 0;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_Out[wordNo]);
                    }
                    else
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_1;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_Hit.Length);

                        //チームナンバー
                        teamNo = 1;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_Hit[wordNo]);
                    }
                }

                //ルーレット演出
                if (teamNo != -1)
                {
                    //チームナンバー
                    if (teamNo == 0)
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_2);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_2);
                                break;
                        }
                    }
                }

                break;
            // Reverse of index 1: offence player 0 gets SP_3 with the DoublePlay words and voices,
            // the other side SP_0 with the 2BH ones.
            case 3:

                //対戦モードの場合
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    //表情タイプ
                    faceType = CharacterManager.FaceType.SP_3;
                }
                else
                {
                    //チームが0の場合
                    if (MainGameManager.Instance.GetNowOffencePlayerNo() == 0)
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_3;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_DoublePlay.Length);

                        //チームナンバー
                        teamNo = 0;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_DoublePlay[wordNo]);
                    }
                    else
                    {
                        //表情タイプ
                        faceType = CharacterManager.FaceType.SP_0;

                        //ランダムで順番を決める
                        wordNo = Random.Range(0, wordList_2BH.Length);

                        //チームナンバー
                        teamNo = 1;

                        //台詞
                        CharacterManager.Instance.ShowWord(wordList_2BH[wordNo]);
                    }
                }

                //ルーレット演出
                if (teamNo != -1)
                {
                    //チームナンバー
                    if (teamNo == 0)
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_2);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordNo)
                        {
                            case 0:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_0);
                                break;
                            case 1:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_1);
                                break;
                            case 2:
                                //セリフ再生
                                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_2);
                                break;
                        }
                    }
                }
                break;
        }

        //チームナンバー
        int _teamNo = 0;

        //回転
        Vector3 _rotation = Vector3.zero;

        //対戦モードでないならプレイヤーは0固定
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //プレイヤーの場合
            _teamNo = 0;
        }
        else
        {
            //チームナンバー
            _teamNo = MainGameManager.Instance.GetNowOffencePlayerNo();

            // Recomputes the team number and rotation the same way StartRoulette did, but leaves
            // rouletteObj's own rotation as it was set there.
            if (MainGameManager.Instance.GetNowDiffencePlayerNo() == 0)
            {
                //回転
                _rotation = new Vector3(0.0f, 0.0f, 180.0f);
            }
            else
            {
                //回転
                _rotation = Vector3.zero;
            }
        }

        // Shows the character again with the reaction face chosen above in place of the NORMAL
        // face used in StartRoulette.
        CharacterManager.Instance.Show((int)GameSaveData.GetSelectCharacter(), charaAnchor.position, faceType, 1.0f, false, 0.0f, SchoolData.GetCommonUniformNo(_teamNo), _rotation);
    }

    /// <summary>
    /// ルーレット終了
    /// </summary>
    private void EndRoulette()
    {
        //ルーレットを非表示に
        rouletteObj.gameObject.SetActive(false);

        //キャラ非表示
        CharacterManager.Instance.Hide();

        //台詞非表示
        CharacterManager.Instance.HideWord();
    }


    /// <summary>
    /// ストップルーレットナンバーゲット
    /// </summary>
    /// <returns></returns>
    public int GetStopRouletteNo()
    {
        // Holds the index drawn by the latest StartRouletteStop; StartRoulette does not reset it,
        // so until the next draw it still holds the previous spin's result, or 0 before any draw.
        return stopRouletteNo;
    }
}
