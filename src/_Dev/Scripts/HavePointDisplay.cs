/*
 * Shows the saved point total in a TextMeshPro label with a suffix, and counts the shown number
 * toward the saved value a step per frame instead of jumping to it. OnEnable sets both numbers
 * straight to the saved total. UpdateDisplay only resets the target, and Update then moves the
 * shown number toward it. ClickDebug adds points and calls UpdateDisplay, so the new total counts
 * up on screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HavePointDisplay : MonoBehaviour
{
    [SerializeField, Header("所持ポイント")]
    TextMeshPro havePointText;

    [SerializeField, Header("追加テキスト")]
    string addText;

    /// <summary>
    /// havePoint is the target read from save data; showHavePoint is the number currently on
    /// screen.
    /// </summary>
    int havePoint;
    int showHavePoint;

    float UPDATE_INTERVAL;
    float updateInterval;

    bool IS_UN_TIMESCALE;

    private void OnEnable()
    {
        // Both are set together so that no counting happens when the object is enabled.
        showHavePoint =
            havePoint = GameSaveData.GetHavePoint();
        havePointText.text = showHavePoint.ToString() + addText;
    }

    private void Update()
    {
        if (showHavePoint != havePoint)
        {
            if (IS_UN_TIMESCALE){
                updateInterval -= Time.unscaledDeltaTime;
            }else{
                updateInterval -= Time.deltaTime;
            }

            if (showHavePoint < havePoint)
            {
                // Steps by 9 while the gap is at least 9, then by 1. For example, going from 0 to
                // 20 shows 9, 18, 19 and 20 over four frames.
                if(havePoint - showHavePoint >= 9){
					showHavePoint += 9;
				}else{
					showHavePoint++;
                }
            }
            else
            {
                if(showHavePoint - havePoint >= 9){
					showHavePoint -= 9;
				}else{
					showHavePoint--;
				}
            }

            havePointText.text = showHavePoint.ToString() + addText;
        }
    }

    /// <summary>
    /// Call this after changing the saved points; it reads only the target.
    /// </summary>
    public void UpdateDisplay()
    {
        havePoint = GameSaveData.GetHavePoint();
    }

    public void ClickDebug()
    {
        if (!DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
        {
            return;
        }

        GameSaveData.AddHavePoint(100000, true);
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "100000Pを" + System.Environment.NewLine + "獲得しました");

        // The 100000 gain takes 11111 steps of 9 plus one step of 1, so the count runs for 11112
        // frames.
        UpdateDisplay();
    }
}
