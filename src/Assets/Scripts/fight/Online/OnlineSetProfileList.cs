/*
 * Supplies the rows of a one-column profile string list, chosen by list type, to an
 * InfiniteScroll. SetListType sets the source array, the user's current selection and max.
 * OnPostSetupItems sizes the content to max items. OnUpdateItem fills each visible item with its
 * string, source index and selected flag.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetProfileList : UIBehaviour, IInfiniteScrollSetup
{
	private string[] profName;

	/// <summary>
	/// Display order; SetListType points it at the same array as profName, so display position
	/// equals source index.
	/// </summary>
	private string[] profNameSort;

	[SerializeField]
	private ScrollRect scrollRect;

	public OnlineProfileList.LIST_TYPE StateType;

	private int selectIndex;

	[SerializeField]
	[Range(1f, 999f)]
	public int max = 30;

	public void OnPostSetupItems()
	{
		InfiniteScroll component = GetComponent<InfiniteScroll>();
		component.onUpdateItem.AddListener(OnUpdateItem);
		// Elastic movement lets the list bounce past its ends.
		scrollRect.movementType = ScrollRect.MovementType.Elastic;
		RectTransform component2 = GetComponent<RectTransform>();
		Vector2 sizeDelta = component2.sizeDelta;
		sizeDelta.y = component.ItemScale * (float)max;
		component2.sizeDelta = sizeDelta;
	}

	public void OnUpdateItem(int rankCount, GameObject obj)
	{
		if (rankCount < 0 || rankCount >= max)
		{
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);
		OnlineProfileBase component = obj.GetComponentInChildren<OnlineProfileBase>();
		bool selectFlg = false;
		// Selection compares the display position with the stored index, which matches because
		// both arrays are the same one.
		if (rankCount == selectIndex)
		{
			selectFlg = true;
		}
		// IndexOf maps the shown string back to its source index; with duplicate strings it
		// returns the first match.
		component.SetData(Array.IndexOf(profName, profNameSort[rankCount]), profNameSort[rankCount], selectFlg);
	}

	public void SetListType(OnlineProfileList.LIST_TYPE type, OnlineProfileUser onlineProfileUser)
	{
		if ((int)type == 0)
		{
			profName = OnlineUserData.AddressList;
			profNameSort = OnlineUserData.AddressList;
			selectIndex = onlineProfileUser.address;
		}
		if (type == OnlineProfileList.LIST_TYPE.TACTICS)
		{
			profName = OnlineUserData.TacticsList;
			profNameSort = OnlineUserData.TacticsList;
			selectIndex = onlineProfileUser.tactics;
		}
		if (type == OnlineProfileList.LIST_TYPE.ACHIEVELINK)
		{
			profName = OnlineUserData.AchiveLinkList;
			profNameSort = OnlineUserData.AchiveLinkList;
			selectIndex = onlineProfileUser.achievelink;
		}
		// One entry per row, unlike the two-column achievement tables.
		max = profName.Length;
	}
}
