/*
 * Loads bat prefabs by name from Resources/Bat on demand, caches them, and hands out prefab data,
 * mesh parts or new instances by bat number. The bat count is the length of objNameList. Each
 * lookup by number first turns a number at or past that count into 0. Awake replaces the prefab
 * array with an empty one of that size, so every prefab comes from Resources. It also sizes each
 * save slot's use counter to the bat count. GetSelectBatOrder builds a display order of bat
 * numbers once and keeps it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BatListManager : SingletonCustom<BatListManager>
{
    [SerializeField, Header("バット名リスト")]
    public List<string> objNameList;

    [SerializeField, Header("バットプレハブリスト")]
    public BatData[] objListPref;

    /// <summary>
    /// Built once by GetSelectBatOrder and reused while it is non-null and non-empty.
    /// </summary>
    private int[] selectBatOrder;

    private List<OrderInsertData> selectBatOrderInsertData = new List<OrderInsertData>();
    private List<int> selectBatOrderTemp = new List<int>();

    private int[] singleColorBatNo = new int[] { 20, 21, 22, 23, 24, 25, 26 };

    public struct OrderInsertData
    {
        public int orderNo;
        public int[] insertNo;
    }

    /// <summary>
    /// Replaces the prefab cache with an empty array sized to the name list and calls Init on each
    /// use-count entry with the bat count.
    /// </summary>
    private void Awake()
    {
        // バットの個数分初期化
        objListPref = new BatData[objNameList.Count];

        // バット使用回数の初期化
        for (int i = 0; i < GameSaveData.batUseNumList.Length; i++)
        {
            GameSaveData.batUseNumList[i].Init(GetBatNum());
        }
    }


    /// <summary>
    /// Creates the instance for any T but returns it only when T is GameObject. For other types the
    /// result is default(T), while the new object stays in the scene.
    /// </summary>
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        if (_no >= GetBatNum())
            _no = 0;

        var instanceBat = Instantiate(GetBatPref(_no).gameObject, _pos, _rot);

        if (typeof(T) == typeof(GameObject))
        {
            return (T)System.Convert.ChangeType(instanceBat, typeof(T));
        }

        return default(T);
    }

    public BatData InstantiateObj(int _no, Vector3 _pos, Quaternion _rot)
    {
        if (_no >= GetBatNum())
            _no = 0;
        return Instantiate(GetBatPref(_no).gameObject, _pos, _rot).GetComponent<BatData>();
    }

    //リスト書き出し
    private BatData GetBatPref(int _no)
    {
        // With 30 names, numbers 30 and above fall back to bat 0.
        if (_no >= GetBatNum())
            _no = 0;

        // リストがnullならResourceから読み込む
        if (objListPref[_no] == null)
        {
            // プレハブがなければ死ぬ
            if (Resources.Load("Bat/" + objNameList[_no]) == null)
            {
                Debug.LogError("Nothing Prefab : " + objNameList[_no]);
            }

            // Loads the prefab on the first request for that number; later calls return the cached
            // component without touching Resources.
            objListPref[_no] = (Resources.Load("Bat/" + objNameList[_no]) as GameObject).GetComponent<BatData>();
        }

        return objListPref[_no];
    }

    public BatData GetBatData(int _no)
    {
        if (_no >= GetBatNum())
            _no = 0;

        return GetBatPref(_no);
    }

    public MeshRenderer GetMeshRenderer(int _no)
    {
        if (_no >= GetBatNum())
            _no = 0;

        return GetBatPref(_no).GetMeshRenderer();
    }

    public MeshFilter GetMeshFilter(int _no)
    {
        if (_no >= GetBatNum())
            _no = 0;

        return GetBatPref(_no).GetMeshFilter();
    }

    public int GetBatNum()
    {
        return objNameList.Count;
    }

    public int[] GetSelectBatOrder()
    {
        if (null == selectBatOrder || 0 == selectBatOrder.Length)
        {
            // The pool starts as 0 to n-1, and each slot takes the smallest number still in the
            // pool.
            selectBatOrder = new int[objNameList.Count];

            for (int i = 0; i < objNameList.Count; i++)
            {
                selectBatOrderTemp.Add(i);
            }

            int insertNo = -1;

            for (int i = 0; i < selectBatOrder.Length; i++)
            {
                selectBatOrder[i] = selectBatOrderTemp[0];
                selectBatOrderTemp.RemoveAt(0);

                // 隣接ナンバー要求
                insertNo = CheckOrderInsertData(selectBatOrder[i]);

                // NEの数値が戻ってきた
                if (0 <= insertNo)
                {
                    // When the number just taken has insert data, its listed numbers are written
                    // starting at the current slot, advancing i. They are also removed from the
                    // pool so they are not placed again.
                    for (int n = 0; n < selectBatOrderInsertData[insertNo].insertNo.Length; n++, i++)
                    {
                        selectBatOrder[i] = selectBatOrderInsertData[insertNo].insertNo[n];
                        selectBatOrderTemp.Remove(selectBatOrderInsertData[insertNo].insertNo[n]);
                    }
                }
            }
        }

        return selectBatOrder;
    }

    private int CheckOrderInsertData(int _orderNo)
    {
        for (int i = 0; i < selectBatOrderInsertData.Count; i++)
        {
            if (selectBatOrderInsertData[i].orderNo == _orderNo)
            {
                return i;
            }
        }

        return -1;
    }

    public bool CheckSingleColorBatNo(int _no)
    {
        if (_no >= GetBatNum())
            _no = 0;

        // True only for the fixed numbers 20 to 26, checked after clamping.
        for (int i = 0; i < singleColorBatNo.Length; i++)
        {
            if (singleColorBatNo[i] == _no)
            {
                return true;
            }
        }

        return false;
    }


}
