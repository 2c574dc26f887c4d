/*
 * Maps stage numbers to prefab names and loads each StageData prefab from Resources only when it
 * is first asked for, then caches it in objListPref. Awake replaces the serialized array with an
 * empty one of objNameList's length, so each prefab is loaded on its first request.
 * GetSelectStageOrder builds the stage selection order once and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageListManager : SingletonCustom<StageListManager>
{
    [SerializeField, Header("ステージ名リスト")]
    public List<string> objNameList;

    [SerializeField, Header("ステージプレハブリスト")]
    public StageData[] objListPref;

    int[] selectStageOrder;
    List<OrderInsertData> selectStageOrderInsertData = new List<OrderInsertData>();
    List<int> selectStageOrderTemp = new List<int>();

    public struct OrderInsertData
    {
        public int orderNo;
        public int[] insertNo;
    }

    // Use this for initialization
    void Awake()
    {
        // Index i of this cache matches name i in objNameList.
        objListPref = new StageData[objNameList.Count];
    }

    /// <summary>
    /// ステージをインスタンス化する処理
    /// </summary>
    /// <param name="_no">ステージのnumber</param>
    /// <param name="_pos">生成ポジション</param>
    /// <param name="_rot">生成ローテーション</param>
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        // The clone is created whatever T is. Only a GameObject request gets it back; any other T
        // returns default(T) while the clone stays in the scene.
        System.Object t = GameObject.Instantiate(GetStagePref(_no).gameObject, _pos, _rot);

        if (typeof(T) == typeof(GameObject))
        {
            return (T)System.Convert.ChangeType(t, typeof(T));
        }

        return default(T);
    }

    /// <summary>
    /// ステージプレハブ一覧の取得処理
    /// </summary>
    /// <param name="_no">ステージのnumber</param>
    StageData GetStagePref(int _no)
    {
        if (objListPref[_no] == null)
        {
            // Loads the path "Stage/" plus the list name. Resources.Load returns null for a
            // missing asset, and the GetComponent call on that null then throws.
            objListPref[_no] = (Resources.Load("Stage/" + objNameList[_no]) as GameObject).GetComponent<StageData>();
        }

        return objListPref[_no];
    }

    public StageData GetStageData(int _no)
    {
        return GetStagePref(_no);
    }

    public int GetStageNum()
    {
        return objNameList.Count;
    }

    public int[] GetSelectStageOrder()
    {
        // Built only on the first call while the array is null or empty, and returned from the
        // cache after that.
        if (selectStageOrder == null || selectStageOrder.Length == 0)
        {
            selectStageOrder = new int[objNameList.Count];

            for (int i = 0; i < objNameList.Count; i++)
            {
                selectStageOrderTemp.Add(i);
            }

            int checkNum = -1;

            for (int i = 0; i < selectStageOrder.Length; i++)
            {
                // Takes the front of the temp list, which holds 0 to n-1 in ascending order. With
                // three stages this gives {0, 1, 2}.
                selectStageOrder[i] = selectStageOrderTemp[0];
                selectStageOrderTemp.RemoveAt(0);

                checkNum = CheckOrderInsertData(selectStageOrder[i]);

                if (checkNum >= 0)
                {
                    for (int j = 0; j < selectStageOrderInsertData[checkNum].insertNo.Length; j++)
                    {
                        selectStageOrder[i] = selectStageOrderInsertData[checkNum].insertNo[j];
                        selectStageOrderTemp.Remove(selectStageOrderInsertData[checkNum].insertNo[j]);
                        ++i;
                    }
                }
            }
        }

        return selectStageOrder;
    }

    /// <summary>
    /// Returns the index of the first insert entry whose orderNo matches, or -1 if none does.
    /// </summary>
    int CheckOrderInsertData(int _orderNo)
    {
        for (int i = 0; i < selectStageOrderInsertData.Count; i++)
        {
            if (selectStageOrderInsertData[i].orderNo == _orderNo)
            {
                return i;
            }
        }
        return -1;
    }
}
