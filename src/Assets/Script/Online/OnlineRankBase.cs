/*
 * Fills one row of the ranking list and handles taps on it. SetData shows the place number, the
 * player name and the score for the owning OnlineDailyRanking's current ranking kind. It swaps the
 * number text for a medal sprite for places 1 to 3 and tints the frame when the row is the
 * player's own. Click asks the owner to show that player's details unless the user panel, help or
 * reward list is already open.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankBase : MonoBehaviour
{

    [SerializeField]
    private Image imageFrame;

    [SerializeField]
    private Text numText;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Image numImage;

    [SerializeField]
    private Sprite gold;

    [SerializeField]
    private Sprite silver;

    [SerializeField]
    private Sprite bronze;

    [SerializeField]
    private OnlineDailyRanking onlineDailyRanking;

    private int number;

    private int index;

    /// <summary>
    /// ind is stored for Click and passed to ShowUser; num is the 1-based place.
    /// </summary>
    public void SetData(int ind, int num, string name, bool myFlg, int win, int hit, int homerun, int struckOut)
    {

        index = ind;

        numText.text = num + "位";

        // Places of three or more digits get a smaller font: 100 is drawn at 30 instead of 37.
        if (num >= 100)
        {
            numText.fontSize = 30;
        }
        else
        {
            numText.fontSize = 37;
        }

        nameText.text = name;

		// A ranking kind with no case here leaves scoreText as it was.
		switch (onlineDailyRanking.GetRankType()) {
			case NiftyNetwork.RANKING_KIND.WIN		:	scoreText.text = win + "勝"; break;
			case NiftyNetwork.RANKING_KIND.HIT		:	scoreText.text = hit + "本"; break;
			case NiftyNetwork.RANKING_KIND.HOMERUN	:	scoreText.text = homerun + "本"; break;
			case NiftyNetwork.RANKING_KIND.STRUCK_OUT:	scoreText.text = struckOut + "奪三振";	break;
		}


        // number is the 0-based place. For example, num 2 gives 1, which selects the silver sprite
        // and hides the numeric text.
        number = num - 1;
        if (number == 0 || number == 1 || number == 2)
        {
            numText.gameObject.SetActive(false);
            numImage.gameObject.SetActive(true);

            if (number == 0)
            {
                numImage.sprite = gold;
                numImage.rectTransform.localScale = Vector3.one;
            }
            if (number == 1)
            {
                numImage.sprite = silver;
                numImage.rectTransform.localScale = Vector3.one;
            }
            if (number == 2)
            {
                numImage.sprite = bronze;
                numImage.rectTransform.localScale = Vector3.one;
            }
        }
        else
        {
            numText.gameObject.SetActive(true);
            numImage.gameObject.SetActive(false);
        }


        if (myFlg)
        {
            imageFrame.color = new Color(0.254f, 0.450f, 0.847f);
        }
        else
        {
            imageFrame.color = Color.white;
        }


    }

    /// <summary>
    /// While any of these panels is showing, a tap plays no sound and ShowUser is not called.
    /// </summary>
    public void Click()
    {
        if ( onlineDailyRanking.user.showFlg ) {
			return;
		}

		if ( onlineDailyRanking.IsShowHelp() ) {
			return;
		}

		if ( onlineDailyRanking.IsShowRankingRewardList() ) {
			return;
		}
        
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        
        onlineDailyRanking.ShowUser(index, number);
        
        
    }

}
