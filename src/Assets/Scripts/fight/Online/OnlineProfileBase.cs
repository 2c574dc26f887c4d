/*
 * Shows one row of a profile list: SetData fills the name and frame tint, and Click reports the
 * stored index to the owning list.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileBase : MonoBehaviour
{
	[SerializeField]
	private OnlineProfileList onlineProfileList;

	[SerializeField]
	private Image imageFrame;

	[SerializeField]
	private Text nameText;

	private int index;

	public void SetData(int ind, string name, bool selectFlg)
	{
		// An empty name shows a fixed placeholder label instead.
		if (name == string.Empty)
		{
			name = "なし";
		}
		index = ind;
		nameText.text = name;
		if (selectFlg)
		{
			// Colour 0 marks the selected row and colour 1 marks all others.
			imageFrame.color = onlineProfileList.ProfileColor[0];
		}
		else
		{
			imageFrame.color = onlineProfileList.ProfileColor[1];
		}
	}

	public void Click()
	{
		onlineProfileList.ClickList(index);
	}
}
