// Stand-in for InfiniteScroll / IInfiniteScrollSetup (the recycling scroll list of the uGUI samples): it builds a pool of
// rows from the item prefab under itself, lets its IInfiniteScrollSetup components fill them, and re-fills them by index
// as the list (this object) is moved along its direction.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : MonoBehaviour
{
    public enum Direction { Vertical, Horizontal }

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
    public int instantiatedItemCount = 9;
    public Direction direction = Direction.Vertical;
    public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

    private readonly List<RectTransform> mRows = new List<RectTransform>();
    private Vector3 mStartPosition;
    private int mFirstIndex;

    /// <summary>The length of one row along the scroll direction.</summary>
    public float ItemScale
    {
        get
        {
            if (itemBase == null) return 0f;
            return direction == Direction.Vertical ? itemBase.sizeDelta.y : itemBase.sizeDelta.x;
        }
    }

    private void Start()
    {
        IInfiniteScrollSetup[] setups = GetComponents<IInfiniteScrollSetup>();
        mStartPosition = transform.localPosition;
        itemBase.gameObject.SetActive(false);
        for (int i = 0; i < instantiatedItemCount; i++)
        {
            RectTransform row = Instantiate(itemBase, transform, false);
            row.name = i.ToString();
            Place(row, i);
            mRows.Add(row);
            row.gameObject.SetActive(true);
            foreach (IInfiniteScrollSetup setup in setups) setup.OnUpdateItem(i, row.gameObject);
        }
        foreach (IInfiniteScrollSetup setup in setups) setup.OnPostSetupItems();
    }

    // When the list has moved by whole rows, the pool shows the rows from the new first index on.
    private void Update()
    {
        if (mRows.Count == 0 || ItemScale <= 0f) return;
        Vector3 moved = transform.localPosition - mStartPosition;
        int first = Mathf.FloorToInt((direction == Direction.Vertical ? moved.y : -moved.x) / ItemScale);
        if (first == mFirstIndex) return;
        mFirstIndex = first;
        for (int i = 0; i < mRows.Count; i++)
        {
            Place(mRows[i], first + i);
            onUpdateItem.Invoke(first + i, mRows[i].gameObject);
        }
    }

    private void Place(RectTransform row, int index)
    {
        row.localPosition = direction == Direction.Vertical
            ? new Vector3(0f, -ItemScale * index, 0f)
            : new Vector3(ItemScale * index, 0f, 0f);
    }
}
