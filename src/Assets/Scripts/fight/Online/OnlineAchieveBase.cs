/*
 * Fills one row of the title list and forwards clicks to the list only when that title is
 * unlocked, identified by the row's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchieveBase : MonoBehaviour
{
	[SerializeField]
	private OnlineAchieveList onlineAchieveList;

	[SerializeField]
	private Image imageFrame;

	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text conditionText;

	[SerializeField]
	private Text newText;

	private int index;

	private bool openFlg;

	public void SetData(OnlineAchieveList.ACHIEVE_TYPE type, int ind, string name, string condition, bool selectFlg, bool newFlg)
	{
		// An empty name, as title 0 has, is shown as なし.
		if (name == string.Empty)
		{
			name = "なし";
		}
		index = ind;
		openFlg = OnlineUserData.IsOpenAchieve(ind);
		// 未解放の称号は名前を伏せて選べなくする
		nameText.text = openFlg ? name : "？？？";
		conditionText.text = condition;
		newText.text = newFlg ? "New" : string.Empty;
		if (selectFlg)
		{
			// Colour 0 of the list's ProfileColor marks the selected row and colour 1 marks all
			// other rows.
			imageFrame.color = onlineAchieveList.ProfileColor[0];
		}
		else
		{
			imageFrame.color = onlineAchieveList.ProfileColor[1];
		}
	}

	public void Click()
	{
		if (!openFlg)
		{
			return;
		}
		onlineAchieveList.ClickList(index);
	}
}
