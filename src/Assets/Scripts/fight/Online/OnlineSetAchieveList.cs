/*
 * Supplies the rows of one achievement tag page to an InfiniteScroll. SetListType picks the tag
 * table and the slot's current choice and sets max to the table's row count. OnPostSetupItems
 * sizes the content to max rows. OnUpdateItem fills each recycled item with a row's two strings,
 * its AchiveList index, and its selected and new flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetAchieveList : UIBehaviour, IInfiniteScrollSetup
{
	/// <summary>
	/// Two-column table: column 0 is the name matched against AchiveList, and column 1 is passed on
	/// as the second string.
	/// </summary>
	private string[,] profName;

	[SerializeField]
	private ScrollRect scrollRect;

	public OnlineAchieveList.ACHIEVE_TYPE StateType;

	private int selectIndex;

	[SerializeField]
	[Range(1f, 999f)]
	public int max = 30;

	public void OnPostSetupItems()
	{
		InfiniteScroll component = GetComponent<InfiniteScroll>();
		component.onUpdateItem.AddListener(OnUpdateItem);
		RectTransform component2 = GetComponent<RectTransform>();
		Vector2 sizeDelta = component2.sizeDelta;
		// Content height is item size times max as it stands when this runs; for example, an item
		// size of 40 and 12 rows give 480.
		sizeDelta.y = component.ItemScale * (float)max;
		component2.sizeDelta = sizeDelta;
	}

	public void OnUpdateItem(int rankCount, GameObject obj)
	{
		// Items outside 0..max-1 are hidden instead of filled.
		if (rankCount < 0 || rankCount >= max)
		{
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);
		OnlineAchieveBase componentInChildren = obj.GetComponentInChildren<OnlineAchieveBase>();
		bool flag = false;
		// Selected when this row's name equals the name at the slot's stored AchiveList index.
		if (profName[rankCount, 0] == OnlineUserData.AchiveList[selectIndex, 0])
		{
			flag = true;
		}
		int num = 0;
		// Linear search for the row's global AchiveList index; it stays 0 when the name is absent.
		for (int i = 0; i < OnlineUserData.AchiveList.Length / 2; i++)
		{
			if (profName[rankCount, 0] == OnlineUserData.AchiveList[i, 0])
			{
				num = i;
				break;
			}
		}
		bool flag2 = false;
		// The item is flagged new when that global index appears in newAchieveList.
		if (OnlineUserData.CheckNewAchieve())
		{
			for (int i = 0; i < OnlineUserData.newAchieveList.Count; i++)
			{
				if (OnlineUserData.newAchieveList[i] == num)
				{
					flag2 = true;
					break;
				}
			}
		}
		componentInChildren.SetData(StateType, num, profName[rankCount, 0], profName[rankCount, 1], flag, flag2);
	}

	public void SetListType(OnlineAchieveList.ACHIEVE_TYPE type, OnlineAchieveList.TAG_TYPE tag, OnlineProfileUser onlineProfileUser)
	{
		StateType = type;
		profName = null;
		if ((int)tag == 0)
		{
			profName = OnlineUserData.AchiveTag0;
		}
		if (tag == OnlineAchieveList.TAG_TYPE.TAG1)
		{
			profName = OnlineUserData.AchiveTag1;
		}
		if (tag == OnlineAchieveList.TAG_TYPE.TAG2)
		{
			profName = OnlineUserData.AchiveTag2;
		}
		if (tag == OnlineAchieveList.TAG_TYPE.TAG3)
		{
			profName = OnlineUserData.AchiveTag3;
		}
		if (tag == OnlineAchieveList.TAG_TYPE.TAG4)
		{
			profName = OnlineUserData.AchiveTag4;
		}
		if ((int)type == 0)
		{
			selectIndex = onlineProfileUser.achieve1;
		}
		if (type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2)
		{
			selectIndex = onlineProfileUser.achieve2;
		}
		// Row count: a table of 24 strings has 12 rows. This replaces whatever max held before,
		// including the inspector value.
		max = profName.Length / 2;
	}
}
