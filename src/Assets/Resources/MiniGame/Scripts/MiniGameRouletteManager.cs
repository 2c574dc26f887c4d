/*
 * Runs a vertical slot-style roulette over the hitCheckRoulette items. StartRoulette lays the
 * items out, picks a random speed and starts a tween that slows them down. Update scrolls the
 * items each frame and moves the bottom one to the top. When the tween ends, StartRouletteStop
 * draws a weighted index, and ProcessRoulette halts once that item becomes the bottom one.
 * RouletteStop then passes the index to the caller's callback, sets the character's face and hides
 * everything 1.5 seconds later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MiniGameRouletteManager : SingletonCustom<MiniGameRouletteManager>
{
    /// <summary>
    /// Inclusive float range from which the starting scroll speed is drawn, in local units per
    /// second.
    /// </summary>
    [Serializable]
    public struct RouletteSpeedSeed
    {
        public RouletteSpeedSeed(float _min, float _max)
        {
            min = _min;
            max = _max;
        }

        public float min;
        public float max;
    }

    // ============== //
    // Serialize Send //
    // ============== //
    [Header("ルーレット種類")]
    [SerializeField]
    private Transform[] hitCheckRoulette = default;

    [Header("ルーレットオブジェクト")]
    [SerializeField]
    private GameObject rouletteObj = default;

    [Header("キャラアンカー")]
    [SerializeField]
    private Transform charaAnchor = default;

    /// <summary>
    /// Local y distance between neighbouring items. It is also how far below zero the bottom item
    /// must go before it moves to the top.
    /// </summary>
    [Header("項目の間の空間")]
    [SerializeField]
    private float ITEM_SPACE = 78.0f;

    List<Transform> rouletteList = new List<Transform>();

    private float rouletteTime;
    private bool isRoulette;

    /// <summary>
    /// Overwritten by StartRoulette's parameter on every start.
    /// </summary>
    private float ROULETTE_TIME = 2f;
    /// <summary>
    /// The max also caps movement per frame at 3000 * 0.015 = 45 units.
    /// </summary>
    private RouletteSpeedSeed ROULETTE_SPEED_SEED = new RouletteSpeedSeed(2000, 3000);
    private float rouletteSpeed;
    private float nowRouletteSpeed;
    private bool isRouletteStop;
    private int stopRouletteNo;
    private int stopRouletteRandValue;
    /// <summary>
    /// Index of the lowest item; every other item is placed relative to it.
    /// </summary>
    private int bottomRouletteNo;
    private Action<int> callBackRouletteStop;
    private int stopRouletteStopPer;

    /// <summary>
    /// Percent weights by item index for player spins; the enemy table below is used when _player
    /// is false.
    /// </summary>
    private int[]   stopRouletteStopPerTable = new int[] {40, 30, 20, 10};
    private int[]   stopRouletteStopPerTableEnemy = new int[] {40, 30, 20, 10};
    /// <summary>
    /// Weights actually used for the current spin, rebuilt in StartRoulette and read by
    /// StartRouletteStop.
    /// </summary>
    private int[]   stopRouletteStopPerTableTemp;

    readonly private int NORMAL_ROULETTE_NUM = 3;

    #region UnityEvent
    /// <summary>
    /// 最初に呼ばれる関数
    /// </summary>
    private void Start()
    {
        rouletteObj.SetActive(false);
    }

    /// <summary>
    /// シーン切り替えで有効化された際に呼ばれる関数
    /// </summary>
    private void OnEnable()
    {
        Start();
    }

    // Update is called once per frame
    void Update()
    {
        if (isRoulette)
        {
            ProcessRoulette();
        }
    }
    #endregion

    /// <summary>
    /// ルーレットスタート
    /// </summary>
    public void StartRoulette(float _rouletteTime = 3f, Action<int> _callBackRouletteStop = null, bool _player = true)
    {
        rouletteObj.SetActive(true);

        ROULETTE_TIME = _rouletteTime;

        rouletteSpeed = UnityEngine.Random.Range(ROULETTE_SPEED_SEED.min, ROULETTE_SPEED_SEED.max);

        rouletteList.Clear();
        for (int i = 0; i < hitCheckRoulette.Length; i++)
        {
            rouletteList.Add(hitCheckRoulette[i]);
        }

        // Entries are read by item index, so hitCheckRoulette may hold at most as many items as
        // the weight tables, which is four.
        stopRouletteStopPerTableTemp = new int[rouletteList.Count];
        for (int i = 0; i < stopRouletteStopPerTableTemp.Length; i++)
        {
            stopRouletteStopPerTableTemp[i] = _player ? stopRouletteStopPerTable[i] : stopRouletteStopPerTableEnemy[i];
            
            // With four items and the player table, i = 3 subtracts 10 / 3 = 3 (integer division)
            // from entries 0 to 2, giving {37, 27, 17, 10}.
            if(i >= NORMAL_ROULETTE_NUM)
            {
                for(int j=0; j<i; j++)
                {
                    stopRouletteStopPerTableTemp[j] -= (_player ? stopRouletteStopPerTable[i] : stopRouletteStopPerTableEnemy[i]) / i;
                }
            }
        }

        for (int i = 0; i < rouletteList.Count; i++)
        {
            // With the default spacing, items start at y 0, 78, 156 and 234.
            rouletteList[i].SetLocalPositionY(ITEM_SPACE * i);
        }

        isRoulette = true;
        isRouletteStop = false;

        // Cancels an earlier spin's tween so that only one tween drives the speed.
        iTween.Stop(this.gameObject);
        // The value runs from 0 to 0.9 over 90% of the roulette time, and UpdateRouletteSpeed sets
        // speed = start * (1 - value). A 2500 start therefore eases down to 250 units per second
        // before the stop phase begins.
        iTween.ValueTo(this.gameObject,
                        iTween.Hash(iTween.PARAM_LIST.FROM, 0
                                                , iTween.PARAM_LIST.TO, 0.9f
                                                , iTween.PARAM_LIST.TIME, ROULETTE_TIME * 0.9f
                                                , iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                                                , iTween.PARAM_LIST.CALL_UPDATE_METHOD, new Action<System.Object>((value) => { UpdateRouletteSpeed((float)value); })
                                                , iTween.PARAM_LIST.CALL_END_METHOD, new Action(() => { StartRouletteStop(); })
                                                ));

        callBackRouletteStop = _callBackRouletteStop;

        // キャラ表示
        SingletonCustom<CharacterManager>.Instance.Show(1, charaAnchor.position, CharacterManager.FaceType.NORMAL);

        // Scrolling starts from item 0, which the layout above placed at y 0.
        bottomRouletteNo = 0;
    }

    /// <summary>
    /// ルーレット処理
    /// </summary>
    private void ProcessRoulette()
    {
        // Once the bottom item has fallen a full spacing below zero it moves to the top, and the
        // next item becomes the bottom one.
        if (rouletteList[bottomRouletteNo].localPosition.y <= -ITEM_SPACE)
        {
            // SE
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

            // The item just before the bottom one in index order is the highest. With four items
            // and the bottom at -78, the highest is at 156, so the recycled item goes to 234.
            rouletteList[bottomRouletteNo].SetLocalPositionY(rouletteList[(bottomRouletteNo - 1 < 0) ? rouletteList.Count - 1 : bottomRouletteNo - 1].localPosition.y + ITEM_SPACE);
            bottomRouletteNo = (bottomRouletteNo + 1) % rouletteList.Count;

            if (isRouletteStop)
            {
                // After the stop draw, scrolling continues until the chosen item becomes the
                // bottom one, so it always stops on that item.
                if(bottomRouletteNo == stopRouletteNo)
                {
                    isRoulette = false;
                    // Snapping to 0 makes the chosen item rest exactly in the bottom slot, with
                    // the others stacked above it.
                    rouletteList[stopRouletteNo].SetLocalPositionY(0);
                    for (int i = 1; i < rouletteList.Count; i++)
                    {
                        rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
                    }

                    RouletteStop();
                    return;
                }
            }
        }

        // Only the bottom item is moved directly; the loop below places the rest at fixed spacings
        // above it.
        rouletteList[bottomRouletteNo].AddLocalPositionY(-Mathf.Min(nowRouletteSpeed * Time.deltaTime, ROULETTE_SPEED_SEED.max * 0.015f));

        for (int i = 1; i < rouletteList.Count; i++)
        {
            rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
        }
    }

    /// <summary>
    /// ルーレット速度更新
    /// </summary>
    public void UpdateRouletteSpeed(float _time)
    {
        nowRouletteSpeed = rouletteSpeed * (1 - _time);
    }

    public void StartRouletteStop()
    {
        isRouletteStop = true;

        // Integer Random.Range excludes 100, so the draw is 0 to 99.
        stopRouletteRandValue = UnityEngine.Random.Range(0, 100);
        stopRouletteNo = -1;

        stopRouletteStopPer = 0;
        for (int i = 0; i < stopRouletteStopPerTableTemp.Length; i++)
        {
            // The index is chosen by cumulative ranges. With weights {40, 30, 20}, a draw of 50
            // fails 0 to 39, then falls in 40 to 69 and picks index 1.
            if (stopRouletteRandValue >= stopRouletteStopPer && stopRouletteRandValue < stopRouletteStopPer + stopRouletteStopPerTableTemp[i])
            {
                stopRouletteNo = i;
                break;
            }
            else
                stopRouletteStopPer += stopRouletteStopPerTableTemp[i];
        }

        // A draw at or above the summed weights matches no range and goes to index 0. With {37,
        // 27, 17, 10}, draws 91 to 99 land here.
        if (stopRouletteNo == -1)
            stopRouletteNo = 0;

        Debug.Log("stopRouletteNo = " + stopRouletteNo);
    }

    private void RouletteStop()
    {
        // The callback gets the index before the face is set and before the delayed EndRoulette is
        // scheduled.
        if (callBackRouletteStop != null) callBackRouletteStop(stopRouletteNo);

        this.Invoke(nameof(EndRoulette), 1.5f);

        var faceType = CharacterManager.FaceType.NORMAL;
        switch(stopRouletteNo)
        {
            // Index 0 is the only result that shows a retry line together with the ONE_MORE_TIME
            // voice.
            case 0:
                faceType = CharacterManager.FaceType.SP_1;
                SingletonCustom<CharacterManager>.Instance.ShowWord("もう１回！", 0);
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.ONE_MORE_TIME);
                break;
            case 1:
                faceType = CharacterManager.FaceType.SP_3;
                break;
            case 2:
                faceType = CharacterManager.FaceType.NORMAL;
                break;
            case 3:
                faceType = CharacterManager.FaceType.SP_1;
                break;
        }

        // キャラ表示
        SingletonCustom<CharacterManager>.Instance.Show(1, charaAnchor.position, faceType);

    }

    private void EndRoulette()
    {
        rouletteObj.gameObject.SetActive(false);

        // キャラ非表示
        SingletonCustom<CharacterManager>.Instance.Hide();
        SingletonCustom<CharacterManager>.Instance.HideWord();
    }
    public int GetStopRouletteNo()
    {
        // Holds the last drawn index. It is -1 only inside StartRouletteStop, which always
        // replaces it with a valid index before returning.
        return stopRouletteNo;
    }
}
