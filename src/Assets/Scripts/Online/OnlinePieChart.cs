/*
 * Draws a pie chart from a list of values and a total. Init clears old slices, turns each value
 * into a percentage of the total, and stacks one cloned plate image per value around the circle.
 * Each slice is rotated past the share already used and coloured from OnlineRanking by its index.
 * Show then runs a coroutine that sweeps the base image open from empty to full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePieChart : MonoBehaviour
{
    [SerializeField] OnlineRanking onlineRanking = default;
    public Image roulette;
    public GameObject plate;

    void Show()
    {
        StartCoroutine(ShowAnim());
    }

    IEnumerator ShowAnim()
    {
        var flg = true;
        // The sweep starts from empty even though Init has just set the fill to full.
        roulette.fillAmount = 0;
        // The fill grows by 0.01 about every 0.01 seconds, so the full sweep takes about 100
        // steps.
        float speed = 0.01f;
        while (flg)
        {
            roulette.fillAmount += speed;
            if(roulette.fillAmount >= 1)
            {
                flg = false;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Delete()
    {
        foreach (Transform t in roulette.transform)
        {
            // The child named "Plate" is kept and all other slices are destroyed.
            if (t.name != "Plate")
            {
                Destroy(t.gameObject);
            }
        }
        roulette.fillAmount = 0f;

    }

    // 値、合計値
    public void Init(float[] sizeList, int allData)
    {
        foreach (Transform t in roulette.transform)
        {
            if (t.name != "Plate")
            {
                Destroy(t.gameObject);
            }
        }

        var num = sizeList.Length;
        var allGauge = 100.0f;
        // Dividing by total/100 turns each value into a percentage. For example, a total of 200
        // gives 2, so a value of 60 becomes 30; the caller's array is overwritten.
        var allDataF = allData / allGauge;
        for (int i = 0; i < sizeList.Length; i++)
        {
            sizeList[i] /= allDataF;
        }
        if (allData != 0)
        {
            for (int i = 0; i < num; i++)
            {
                // allGauge holds the percentage still free, so no slice is added once the circle
                // is full.
                if (allGauge <= 0)
                {
                    break;
                }
                GameObject roulette = Instantiate(plate);
                roulette.transform.SetParent(this.roulette.transform);
                roulette.transform.localPosition = Vector3.zero;
                roulette.transform.localScale = Vector3.one;
                if (i == num - 1)
                {
                    // The last slice takes whatever share is left, so the slices always add up to
                    // exactly 100.
                    sizeList[i] = allGauge;
                }
                // With values {30, 20, 50} out of 100, the slices start at 0, -108 and -180
                // degrees, with fills of .3, .2 and .5.
                roulette.transform.localEulerAngles = new Vector3(0.0f, 0.0f, (100 - allGauge) / 100 * -360);
                roulette.GetComponent<Image>().fillAmount = sizeList[i] / 100;
                roulette.GetComponent<Image>().color = onlineRanking.RankingColor[i];
                roulette.SetActive(true);
                allGauge -= sizeList[i];
            }
        }
        this.roulette.fillAmount = 1f;
        Show();
    }
}
