/*
 * Moves a sight over a map image toward positions taken from addressObject. It steps a fixed
 * amount per frame along one axis, then the other. SetAddress starts a directed move of 4 units
 * per frame. RandomStart makes Update pick random targets at 2 units per frame every 2 to 3
 * seconds. When a directed move arrives, productionEnd is set and onlineMain.PlayFase1 is called.
 * Zoom then enlarges the map around the sight, and the effect methods play particles with sounds
 * delayed by a coroutine. DefaultPos resets the sight and all move state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OnlineJapan : MonoBehaviour {

    [SerializeField]
    private OnlineMain onlineMain;

    [SerializeField]
    private GameObject[] addressObject;

    [SerializeField]
    private GameObject target;

    private Vector3 targetPos, targetMove;  // 照準の座標と移動量
    private int address = 0;                // 現在の照準先

    /// <summary>
    /// The four flags form a small state machine: the Move flags say which axis is stepping now,
    /// and the End flags say whether that axis has arrived. A move starts with both End flags
    /// false, so the first axis to arrive hands over to the other, and the second one finishes.
    /// </summary>
    private bool MoveXFlg = false;          // X軸に移動中かどうか
    private bool MoveYFlg = false;          // Y軸に移動中かどうか
    private bool MoveXEndFlg = true;        // X軸に移動が終わったかどうか
    private bool MoveYEndFlg = true;        // Y軸に移動が終わったかどうか

    private bool randomMode;                // ランダム表示中かどうか
    private float randomInterval;           // ランダム表示時の照準先チェンジの時間

    public bool productionEnd;              // 演出が終了したかどうか

    [SerializeField]
    private ParticleSystem targetEffect;    //  SIGHT部分の演出

    [SerializeField]
    public ParticleSystem fadeEffect;       // フェードの演出
    public Image japan;
    
    private Vector2 addressPos;               // 照準先の座標

	// Use this for initialization
	void Start () {
        targetPos = target.transform.localPosition;
        targetMove = new Vector3();

        // Overwrites the position read just above with the start point, keeping only its z.
        DefaultPos();

        targetEffect.Stop();
        fadeEffect.Stop();

        addressPos = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // X軸に移動中
        if (MoveXFlg)
        {
            // 座標に移動量を足す
            targetPos.x += targetMove.x;

            // 目標地点との誤差を求める
            float width = Mathf.Abs(addressPos.x - targetPos.x);

            // 誤差が4以下だったら目標地点と判断する
            if (width <= 4)
            {
                // Y軸が移動終了している場合は演出を終わらせる
                if (MoveYEndFlg)
                {
                    // Arrival inside a tolerance of 4 works because each step is at most 4. For
                    // example, going from -170 to 100 in steps of +4 gives 98 after 67 frames,
                    // which is within 2, so it stops there.
                    MoveXFlg = false;
                    MoveYFlg = false;
                    MoveXEndFlg = true;
                    MoveYEndFlg = true;

                    if (randomMode)
                    {
                        // In random mode, arriving picks the next target straight away and
                        // restarts the 2 to 3 second timer.
                        SetAddressRandom();

                        randomInterval = Random.Range(2f, 3f);
                    }
                    else
                    {
                        productionEnd = true;

                        onlineMain.PlayFase1();
                    }
                }
                // まだ移動中ならY軸移動させる
                else
                {
                    MoveXFlg = false;
                    MoveYFlg = true;
                    MoveXEndFlg = true;
                    MoveYEndFlg = false;
                }
            }
        }

        // Y軸に移動中
        if (MoveYFlg)
        {
            // 座標に移動量を足す
            targetPos.y += targetMove.y;

            // 目標地点との誤差を求める
            float height = Mathf.Abs(addressPos.y - targetPos.y);

            // 誤差が4以下だったら目標地点と判断する
            if (height <= 4)
            {
                // X軸が移動終了している場合は演出を終わらせる
                if (MoveXEndFlg)
                {
                    MoveXFlg = false;
                    MoveYFlg = false;
                    MoveXEndFlg = true;
                    MoveYEndFlg = true;
                    
                    if(randomMode)
                    {
                        SetAddressRandom();

                        randomInterval = Random.Range(2f, 3f);
                    }
                    else
                    {
                        productionEnd = true;

                        onlineMain.PlayFase1();
                    }
                }
                // まだ移動中ならX軸移動させる
                else
                {
                    MoveXFlg = true;
                    MoveYFlg = false;
                    MoveXEndFlg = false;
                    MoveYEndFlg = true;
                }
            }
        }

        // ランダム表示が選択されていたら一定時間ごとに照準先を変える
        if(randomMode)
        {
            // This timer also changes the target if the sight has not arrived in time, so a random
            // move can be cut short.
            if(randomInterval <= 0)
            {
                SetAddressRandom();

                randomInterval = Random.Range(2f, 3f);
            }
            else
            {
                randomInterval -= Time.deltaTime;
            }
        }

        // 座標を移動させる
        target.transform.localPosition = targetPos;
    }

    // ランダム表示を開始する
    public void RandomStart()
    {
        randomMode = true;
    }

    // ランダムに照準先を取得する
    void SetAddressRandom()
    {
        // The integer Random.Range excludes its upper bound, so every index of addressObject can
        // be picked.
        address = Random.Range(0, addressObject.Length);

        // 一つずつ移動させるため、通過チェックをfalseにする
        MoveXFlg = false;
        MoveYFlg = false;
        MoveXEndFlg = false;
        MoveYEndFlg = false;

        Vector2 distance = new Vector2();

        // 照準先の座標
        addressPos = addressObject[address].transform.localPosition;

        // 移動地点と現在地の距離
        distance.x = addressPos.x - targetPos.x;
        distance.y = addressPos.y - targetPos.y;

        float moveAmount = 2;

        // 足す方向を決める
        if (distance.x > 0)
        {
            targetMove.x = moveAmount;
        }
        else
        {
            // A distance of exactly 0 also takes the negative direction; the first step then lands
            // at 4, which is within tolerance, so the axis ends at once.
            targetMove.x = -moveAmount;
        }

        if (distance.y > 0)
        {
            targetMove.y = moveAmount;
        }
        else
        {
            targetMove.y = -moveAmount;
        }

        // X軸から移動を開始するかY軸からかをランダムにする
        if (Random.Range(0, 2) == 0)
        {
            MoveXFlg = true;
        }
        else
        {
            MoveYFlg = true;
        }
    }

    // 照準器を初期位置に戻す
    public void DefaultPos()
    {
        // Resets the sight to x -170, y 0 and stops random mode, so Update moves nothing until
        // SetAddress or RandomStart is called.
        targetPos = new Vector3(-170, 0, target.transform.localPosition.z);
        targetMove = new Vector3();
        MoveXFlg = false; MoveYFlg = false;
        MoveXEndFlg = true; MoveYEndFlg = true;
        randomMode = false;
        randomInterval = 0;
    }

    // 引数のアドレスを照準先として設定する
    public void SetAddress(int _address)
    {
        SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET1);

        // A directed target ends random mode, so arrival leads to PlayFase1 rather than a new
        // random pick.
        randomMode = false;

        address = _address;

        // 一つずつ移動させるため、通過チェックをfalseにする
        MoveXFlg = false;
        MoveYFlg = false;
        MoveXEndFlg = false;
        MoveYEndFlg = false;

        // An index at or past the end of the array falls back to entry 0.
        if (addressObject.Length <= address)
        {
            address = 0;
        }

        Vector2 distance = new Vector2();

        // 照準先の座標
        addressPos = addressObject[address].transform.localPosition;

        // 移動地点と現在地の距離
        distance.x = addressPos.x - targetPos.x;
        distance.y = addressPos.y - targetPos.y;

        float moveAmount = 4;

        // 足す方向を決める
        if (distance.x > 0)
        {
            targetMove.x = moveAmount;
        }
        else
        {
            targetMove.x = -moveAmount;
        }

        if (distance.y > 0)
        {
            targetMove.y = moveAmount;
        }
        else
        {
            targetMove.y = -moveAmount;
        }

        // X軸から移動を開始するかY軸からかをランダムにする
        if (Random.Range(0, 2) == 0)
        {
            MoveXFlg = true;
        }
        else
        {
            MoveYFlg = true;
        }
    }

    public void Zoom()
    {
        // Stops the targeting sound started in SetAddress before the zoom sound plays.
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ONLINE_TARGET1);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET2);

        Vector2 originalPivot = new Vector2(673, 567);
        Vector2 movePos = new Vector2(0, 0);
        Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The sight's position, as a fraction of 669 by 560, gives the pivot's offset from the
        // centre. For example, x -170 gives a pivot x of about 0.246.
        pivot.x = (target.transform.localPosition.x / 669f) + 0.5f;
        pivot.y = (target.transform.localPosition.y / 560f) + 0.5f;

        japan.rectTransform.pivot = pivot;

        // Shifting localPosition by the same fraction of 673 by 567 (for x -170, about -171) keeps
        // the image roughly in place. This moves the scale origin under the sight, so the 5x zoom
        // closes in on it.
        movePos.x = (0.5f - pivot.x) * -originalPivot.x;
        movePos.y = (0.5f - pivot.y) * -originalPivot.y;

        japan.rectTransform.localPosition = movePos;

        iTween.ScaleTo(japan.gameObject, iTween.Hash("x", 5f, "y", 5f, "time", 2f,
                    "islocal", true, "easetype", iTween.EaseType.linear));
    }

    // 照準のSIGHTの演出を開始する
    public void StartTargetEffect()
    {
        targetEffect.Play();

        // The sound starts 1.5 s after the particles; the fade sound below waits 0.5 s.
        StartCoroutine(_SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT1, 1.5f));
    }

    public void StartFadeEffect()
    {
        fadeEffect.Play();

        StartCoroutine(_SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT2, 0.5f));
    }

    public IEnumerator _SePlay(AudioManager.SE_INDEX _index, float _waitTime)
    {
        // Runs as a coroutine on this MonoBehaviour, so the wait does not block the frame.
        yield return new WaitForSeconds(_waitTime);

        SingletonCustom<AudioManager>.Instance.SePlay(_index);
    }
}
