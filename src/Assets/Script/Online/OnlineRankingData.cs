/*
 * Shows one entry of a chart ranking. SetData displays the 1-based place, the item name looked up
 * in the list chosen by the inspector-set ChartType, and an up, down or equal arrow sprite. Item
 * indexes at or past the end of the chosen list fall back to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingData : MonoBehaviour {

	[SerializeField]
	private OnlineChart.CHART_TYPE  ChartType;

	[SerializeField]
	private Text rankText;

	[SerializeField]
	private Text itemText;

	[SerializeField]
	private Image rankImage;

	[SerializeField]
	private Image backImage;

	[SerializeField]
	private Sprite upSprite;

	[SerializeField]
	private Sprite downSprite;

	[SerializeField]
	private Sprite equalSprite;

    public enum RANK_TYPE
    {
        UP,
        DOWN,
        EQUAL,
    };


	// Use this for initialization
	void Start () {
		rankText.text = string.Empty;
		itemText.text = string.Empty;
	}

	/// <summary>
	/// rank is 0-based, so 0 shows as first place. A ChartType other than ADDRESS, CLUB or SUBJECT
	/// leaves itemText unchanged.
	/// </summary>
	public void SetData(int rank,int item,Color color,RANK_TYPE type){
		int _rank = rank + 1;
		rankText.text = _rank + "位";

		if (ChartType == OnlineChart.CHART_TYPE.ADDRESS) {
            if (OnlineUserData.AddressList.Length <= item)
            {
                item = 0;
            }

			itemText.text = OnlineUserData.AddressList[item];
		}

        if (ChartType == OnlineChart.CHART_TYPE.CLUB)
        {
            if (OnlineUserData.ClubList.Length <= item)
            {
                item = 0;
            }

            itemText.text = OnlineUserData.ClubList[item];
        }

        if (ChartType == OnlineChart.CHART_TYPE.SUBJECT)
        {
        	if (OnlineUserData.SubjectList.Length <= item)
            {
                item = 0;
            }

            itemText.text = OnlineUserData.SubjectList[item];
        }



		// Resets the arrow to opaque white before its sprite is chosen.
		rankImage.color = new Color (1f, 1f, 1f, 1f);

		if(type == RANK_TYPE.UP){
			rankImage.sprite = upSprite;
		}else if(type == RANK_TYPE.DOWN){
			rankImage.sprite = downSprite;
		}else{
			// Any type other than UP or DOWN shows the equal sprite.
			rankImage.sprite = equalSprite;
		}
	}
}
