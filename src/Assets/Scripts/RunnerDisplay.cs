/*
 * Shows or hides one runner icon per base on a diamond display, and gives other scripts the base
 * object. Every icon starts hidden in Start.
 */
using UnityEngine;

public class RunnerDisplay : SingletonCustom<RunnerDisplay>
{
    /// <summary>
	/// ベース
	/// </summary>
    [SerializeField][Header("Base")]
    private GameObject baseObj = null;

    /// <summary>
	/// ランナー
	/// </summary>
    [SerializeField][Header("ランナーアイコン")]
    private tk2dSprite[] runnerIcon = null;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < this.runnerIcon.Length; i++)
        {
            this.runnerIcon[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _baseNo indexes runnerIcon directly, so it must lie within the array's range.
    /// </summary>
    public void SetActiveRunnerIcon(int _baseNo, bool _value)
    {
        this.runnerIcon[_baseNo].gameObject.SetActive(_value);
    }

    public GameObject GetBaseObj()
    {
        return baseObj;
    }
}
