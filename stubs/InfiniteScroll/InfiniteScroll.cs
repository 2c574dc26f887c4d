// Stand-in for InfiniteScroll / IInfiniteScrollSetup (the recycling scroll list of tsubaki's uGUI samples): it builds a
// pool of rows from the item prefab under itself (the scroll view's content), lets its IInfiniteScrollSetup components
// fill them, and, as the library does, moves a row from one end of the pool to the other (and has it re-filled by index)
// whenever the content has scrolled more than two rows past it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : UIBehaviour
{
    [Serializable]
    public class OnItemPositionChange
    {
        private readonly List<Action<int, GameObject>> mListeners = new List<Action<int, GameObject>>();

        public void AddListener(Action<int, GameObject> call) { mListeners.Add(call); }
        public void Invoke(int index, GameObject obj) { foreach (Action<int, GameObject> call in mListeners.ToArray()) call(index, obj); }
    }

    /// <summary>The row prefab (or a template row under the list, hidden at start).</summary>
    public RectTransform itemBase;
    /// <summary>How many rows are kept alive and recycled.</summary>
    public int instantiateItemCount = 9;
    public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

    private readonly LinkedList<RectTransform> mItemList = new LinkedList<RectTransform>();
    private float mDiffPreFramePosition;
    private int mCurrentItemNo;

    /// <summary>The height of one row (the list scrolls vertically).</summary>
    public float ItemScale
    {
        get
        {
            if (itemBase == null) return 0f;
            return itemBase.sizeDelta.y;
        }
    }

    /// <summary>How far the content has scrolled (its anchored position, here its local position: 0 at the top).</summary>
    private float AnchoredPosition
    {
        get { return -transform.localPosition.y; }
    }

    private void Start()
    {
        IInfiniteScrollSetup[] setups = GetComponents<IInfiniteScrollSetup>();
        itemBase.gameObject.SetActive(false);
        for (int i = 0; i < instantiateItemCount; i++)
        {
            RectTransform row = Instantiate(itemBase, transform, false);
            row.name = i.ToString();
            Place(row, ItemScale * i);
            mItemList.AddLast(row);
            row.gameObject.SetActive(true);
            foreach (IInfiniteScrollSetup setup in setups) setup.OnUpdateItem(i, row.gameObject);
        }
        foreach (IInfiniteScrollSetup setup in setups) setup.OnPostSetupItems();
    }

    private void Update()
    {
        if (mItemList.First == null || ItemScale <= 0f) return;
        while (AnchoredPosition - mDiffPreFramePosition < -ItemScale * 2)
        {
            mDiffPreFramePosition -= ItemScale;
            RectTransform row = mItemList.First.Value;
            mItemList.RemoveFirst();
            mItemList.AddLast(row);
            Place(row, ItemScale * instantiateItemCount + ItemScale * mCurrentItemNo);
            onUpdateItem.Invoke(mCurrentItemNo + instantiateItemCount, row.gameObject);
            mCurrentItemNo++;
        }
        while (AnchoredPosition - mDiffPreFramePosition > 0)
        {
            mDiffPreFramePosition += ItemScale;
            RectTransform row = mItemList.Last.Value;
            mItemList.RemoveLast();
            mItemList.AddFirst(row);
            mCurrentItemNo--;
            Place(row, ItemScale * mCurrentItemNo);
            onUpdateItem.Invoke(mCurrentItemNo, row.gameObject);
        }
    }

    private void Place(RectTransform row, float pos)
    {
        row.localPosition = new Vector3(0f, -pos, 0f);
    }
}
