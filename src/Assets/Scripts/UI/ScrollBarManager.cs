/*
 * Lets the user drag a knob along a bar between two anchor transforms and reports the knob's
 * position as a fraction of the bar length. Each frame, Update reads touch 0 from the TouchManager
 * singleton. A press on the knob grabs it, a press on the background grabs it and jumps it to the
 * touch, and a release drops it. While the knob is grabbed, every touch move sets it to the
 * clamped touch position and marks a slide. GetScrollValue divides by a cached length, so
 * UpdateBarLength must run again whenever the anchors move.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBarManager : MonoBehaviour
{
    [SerializeField, Header("スクロール開始アンカー")]
    private Transform scrollStartAnchor;
    [SerializeField, Header("スクロール終了アンカー")]
    private Transform scrollEndAnchor;
    [SerializeField, Header("つまみ")]
    private Transform knob;
    [SerializeField, Header("スクロール背景")]
    private Transform background;

    private float knobSize;
    private bool isKnobTouch;
    private bool isKnobSlide;

    /// <summary>
    /// Cached distance from the start anchor to the end anchor; only UpdateBarLength refreshes it,
    /// and Start calls that once.
    /// </summary>
    private float barLength;

    private void Awake()
    {
        isKnobTouch = false;
    }

    // Start is called before the first frame update
    private void Start()
    {
        UpdateBarLength();
    }

    // Update is called once per frame
    void Update()
    {
        // 押下
        if(SingletonCustom<TouchManager>.Instance.CheckTouchDown(0))
        {
            // つまみ
            if(SingletonCustom<TouchManager>.Instance.CheckHitObject(knob.gameObject, 0))
            {
                isKnobTouch = true;
            }
            // 背景
            else if(SingletonCustom<TouchManager>.Instance.CheckHitObject(background.gameObject, 0))
            {
                isKnobTouch = true;

                // 最大値が守られていたら移動
                knob.transform.SetPositionX(
                    Mathf.Min(scrollEndAnchor.transform.position.x, Mathf.Max(scrollStartAnchor.transform.position.x, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).x)));
                knob.transform.SetPositionY(
                    Mathf.Min(scrollEndAnchor.transform.position.y, Mathf.Max(scrollStartAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).y)));
            }
        }
        // 解除
        if(SingletonCustom<TouchManager>.Instance.CheckTouchUp(0))
        {
            isKnobTouch = false;
            isKnobSlide = false;
        }
        // 移動
        if (isKnobTouch) 
        {
            if(SingletonCustom<TouchManager>.Instance.CheckTouchMove(0))
            {
                // 最大値が守られていたら移動
                knob.transform.SetPositionX(
                    Mathf.Min(scrollEndAnchor.transform.position.x, Mathf.Max(scrollStartAnchor.transform.position.x, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).x)));
                knob.transform.SetPositionY(
                    Mathf.Min(scrollEndAnchor.transform.position.y, Mathf.Max(scrollStartAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).y)));

                isKnobSlide = true;
            }
            else
            {
                isKnobSlide = false;
            }
        }
    }

    // スクロール値取得
    public float GetScrollValue()
    {
        // A zero length divides by 1 instead and returns the raw distance; e.g. a bar length of 4
        // with the knob 1 unit from the start gives 0.25.
        return CalcManager.Length(scrollStartAnchor.transform.position, knob.transform.position) / (barLength == 0.0f ? 1.0f : barLength);
    }
    // つまみの値設定
    public void SetKnobValue(float _value)
    {
        // Places the knob linearly between the anchors without clamping: 0 is the start anchor, 1
        // is the end and 0.5 is the midpoint, while values outside 0 to 1 go past the ends.
        knob.transform.position = scrollStartAnchor.transform.position + (scrollEndAnchor.transform.position - scrollStartAnchor.transform.position) * _value;
    }
    // つまみのスライド判定取得
    public bool GetIsKnobSlide()
    {
        return isKnobSlide;
    }
    // つまみのタッチ判定取得
    public bool GetIsKnobTouch()
    {
        return isKnobTouch;
    }

    // バーの長さ更新
    public void UpdateBarLength()
    {
        // Call this after moving either anchor, or GetScrollValue keeps dividing by the old
        // length.
        barLength = CalcManager.Length(scrollEndAnchor.transform.position, scrollStartAnchor.transform.position);
    }
}
