/*
 * Runs the pop-up for picking one of a user's two displayed achievements. Show opens the dialog
 * for slot 0 or 1, finds which of five tag tables holds the slot's current achievement, opens that
 * tab and scrolls its list to the entry. ChangeTag switches tab pages and hands the chosen table
 * to the matching OnlineSetAchieveList. ClickList stores the picked index for the open slot and
 * calls Hide, which tweens the dialog shut. After 0.3 s, HideInvoke re-enables the profile and
 * destroys this object, so it does not outlive one selection.
 */
using UnityEngine;

public class OnlineAchieveList : MonoBehaviour
{
	public enum ACHIEVE_TYPE
	{
		ACHIEVE1 = 0,
		ACHIEVE2
	}

	public enum TAG_TYPE
	{
		TAG0 = 0,
		TAG1,
		TAG2,
		TAG3,
		TAG4
	}

	/// <summary>
	/// Which slot the dialog edits; Show sets it from its index argument, and ClickList and
	/// ChangeTag read it.
	/// </summary>
	public ACHIEVE_TYPE StateType;

	public TAG_TYPE TagType;

	public Color[] ProfileColor;

	[SerializeField]
	public Scene_Online sceneOnline;

	public OnlineProfile onlineProfile;

	public OnlineProfileUser onlineProfileUser;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private GameObject Frame;

	[SerializeField]
	private OnlineSetAchieveList[] achieveList;

	[SerializeField]
	private UnityEngine.UI.ScrollRect[] scroll;

	[SerializeField]
	private GameObject[] tagList;

	[SerializeField]
	private GameObject[] tagObject;

	[SerializeField]
	private UnityEngine.UI.Text[] tagNewList;

	[SerializeField]
	private UnityEngine.UI.Text titleText;

	/// <summary>
	/// Title text per slot, indexed by Show's index argument; an index outside 0..1 throws there.
	/// </summary>
	private string[] titleList = new string[2] { "称号を選んでください", "称号を選んでください" };

	private void Start()
	{
	}

	public void Show(int index)
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		// Profile input stays off until HideInvoke turns it back on.
		onlineProfile.Interactable(false);
		Frame.SetActive(true);
		titleText.text = titleList[index];
		StateType = (ACHIEVE_TYPE)index;
		dialog.SetActive(true);
		// Width starts at 0 and tweens to a local scale of 0.5 in 0.2 s, so the dialog grows
		// sideways.
		dialog.transform.localScale = new Vector3(0f, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 0.5f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		// num3 becomes the AchiveList index currently stored for this slot.
		if ((int)StateType == 0)
		{
			num3 = onlineProfileUser.achieve1;
		}
		if (StateType == ACHIEVE_TYPE.ACHIEVE2)
		{
			num3 = onlineProfileUser.achieve2;
		}
		// Tables are searched in tag order 0 to 4, matching column 0 against the selected
		// achievement's name. The first hit sets num2 (tag), num (row) and num4 (element count,
		// twice the row count because Length/2 is used as rows). With no hit all three stay 0, so
		// tag 0 opens at its top.
		bool flag = false;
		for (int i = 0; i < OnlineUserData.AchiveTag0.Length / 2; i++)
		{
			if (OnlineUserData.AchiveTag0[i, 0] == OnlineUserData.AchiveList[num3, 0])
			{
				num2 = 0;
				num = i;
				flag = true;
				num4 = OnlineUserData.AchiveTag0.Length;
				break;
			}
		}
		if (!flag)
		{
			for (int i = 0; i < OnlineUserData.AchiveTag1.Length / 2; i++)
			{
				if (OnlineUserData.AchiveTag1[i, 0] == OnlineUserData.AchiveList[num3, 0])
				{
					num2 = 1;
					num = i;
					flag = true;
					num4 = OnlineUserData.AchiveTag1.Length;
					break;
				}
			}
			if (!flag)
			{
				for (int i = 0; i < OnlineUserData.AchiveTag2.Length / 2; i++)
				{
					if (OnlineUserData.AchiveTag2[i, 0] == OnlineUserData.AchiveList[num3, 0])
					{
						num2 = 2;
						num = i;
						flag = true;
						num4 = OnlineUserData.AchiveTag2.Length;
						break;
					}
				}
				if (!flag)
				{
					for (int i = 0; i < OnlineUserData.AchiveTag3.Length / 2; i++)
					{
						if (OnlineUserData.AchiveTag3[i, 0] == OnlineUserData.AchiveList[num3, 0])
						{
							num2 = 3;
							num = i;
							flag = true;
							num4 = OnlineUserData.AchiveTag3.Length;
							break;
						}
					}
					if (!flag)
					{
						for (int i = 0; i < OnlineUserData.AchiveTag4.Length / 2; i++)
						{
							if (OnlineUserData.AchiveTag4[i, 0] == OnlineUserData.AchiveList[num3, 0])
							{
								num2 = 4;
								num = i;
								flag = true;
								num4 = OnlineUserData.AchiveTag4.Length;
								break;
							}
						}
					}
				}
			}
		}
		// One flag per tag: for each new achievement, the first tag table whose column 0 holds its
		// name gets a New badge, and continue skips the later tables once it matches.
		bool[] array = new bool[5];
		if (OnlineUserData.CheckNewAchieve())
		{
			for (int i = 0; i < OnlineUserData.newAchieveList.Count; i++)
			{
				bool flag2 = false;
				for (int j = 0; j < OnlineUserData.AchiveTag0.Length / 2; j++)
				{
					if (OnlineUserData.AchiveTag0[j, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[i], 0])
					{
						array[0] = true;
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					continue;
				}
				for (int k = 0; k < OnlineUserData.AchiveTag1.Length / 2; k++)
				{
					if (OnlineUserData.AchiveTag1[k, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[i], 0])
					{
						array[1] = true;
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					continue;
				}
				for (int l = 0; l < OnlineUserData.AchiveTag2.Length / 2; l++)
				{
					if (OnlineUserData.AchiveTag2[l, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[i], 0])
					{
						array[2] = true;
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					continue;
				}
				for (int m = 0; m < OnlineUserData.AchiveTag3.Length / 2; m++)
				{
					if (OnlineUserData.AchiveTag3[m, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[i], 0])
					{
						array[3] = true;
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					continue;
				}
				for (int n = 0; n < OnlineUserData.AchiveTag4.Length / 2; n++)
				{
					if (OnlineUserData.AchiveTag4[n, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[i], 0])
					{
						array[4] = true;
						flag2 = true;
						break;
					}
				}
			}
		}
		// tagNewList may have at most five entries to fit array, and tagList must be at least as
		// long.
		for (int num5 = 0; num5 < tagNewList.Length; num5++)
		{
			Debug.Log("tagList:" + tagList[num5]);
			if (array[num5])
			{
				tagNewList[num5].text = "New";
			}
			else
			{
				tagNewList[num5].text = string.Empty;
			}
		}
		ChangeTag(num2);
		// Scroll offset is 95 units per row, clamped so the list does not run past its end, then
		// shifted by a net +75. Example: row 3 of a 20-row table gives 3*95+95=380 against a limit
		// of 95*20-400=1500, ending at 455; row 18 gives 1805, which is clamped to 1500 and ends
		// at 1575.
		float num6 = (float)num * 95f + 95f;
		float num7 = 95f * (float)(num4 / 2) - 400f;
		if (num6 > num7)
		{
			num6 = num7;
			Debug.Log("RIMIT");
		}
		num6 += 325f;
		num6 -= 250f;
		// Only the list of the tab chosen above is moved.
		achieveList[num2].transform.localPosition = new Vector3(achieveList[num2].transform.localPosition.x, num6, achieveList[num2].transform.localPosition.z);
	}

	private void ShowInvoke()
	{
		dialog.transform.localScale = new Vector3(0f, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		dialog.SetActive(true);
	}

	public void Hide()
	{
		// seInterval throttles the sound: it plays only when the interval is at or below 0, and
		// the interval is then set to 0.2.
		if (onlineProfileUser.seInterval <= 0f)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
			onlineProfileUser.seInterval = 0.2f;
		}
		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// Called on close, after Show has already used newAchieveList for the tab badges.
		OnlineUserData.DeleteNewAchieve();
		// The 0.3 s delay lets the 0.2 s shrink tween finish before the dialog is deactivated; the
		// string must match HideInvoke's name.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
		onlineProfile.Interactable(true);
		// Destroys this whole component's object, not just the dialog child.
		Object.Destroy(base.gameObject);
	}

	public void ClickList(int index)
	{
		// index is the AchiveList index picked in the list; it goes to the slot that Show opened.
		if ((int)StateType == 0)
		{
			onlineProfileUser.SetAchieve1(index);
		}
		if (StateType == ACHIEVE_TYPE.ACHIEVE2)
		{
			onlineProfileUser.SetAchieve2(index);
		}
		Hide();
	}

	public void ChangeTag(int index)
	{
		// scroll, tagObject and achieveList are indexed alongside tagList and must be at least as
		// long. Scroll inertia is stopped on every page, the chosen tab is raised to y=10 and the
		// rest are set to y=0.
		for (int i = 0; i < tagList.Length; i++)
		{
			scroll[i].StopMovement();
			if (i == index)
			{
				tagList[i].SetActive(true);
				tagObject[i].transform.localPosition = new Vector3(tagObject[i].transform.localPosition.x, 10f, tagObject[i].transform.localPosition.z);
			}
			else
			{
				tagList[i].SetActive(false);
				tagObject[i].transform.localPosition = new Vector3(tagObject[i].transform.localPosition.x, 0f, tagObject[i].transform.localPosition.z);
			}
		}
		TagType = (TAG_TYPE)index;
		// Relies on the StateType set by Show, so the list marks the current choice of the right
		// slot.
		achieveList[index].SetListType(StateType, TagType, onlineProfileUser);
	}
}
