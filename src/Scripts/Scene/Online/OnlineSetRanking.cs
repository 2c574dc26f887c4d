/*
 * Fills a scrolling ranking list from an array of user records. SetData stores the array, and
 * OnPostSetupItems subscribes OnUpdateItem to the InfiniteScroll and sizes the content for max
 * rows. Each row object is then filled or hidden by its index.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof(InfiniteScroll))]
public class OnlineSetRanking : UIBehaviour, IInfiniteScrollSetup
{
	private NiftyNetwork.UserData[] dailyUser;
	
	[SerializeField]
	private ScrollRect	scrollRect;
	
	[SerializeField]
	[Range(1, 999)]
	public int			max = 30;

	// setup items after all items were created
	public void OnPostSetupItems ()
	{
		var component = this.GetComponent<InfiniteScroll>();
		component.onUpdateItem.AddListener(OnUpdateItem);
		
		scrollRect.movementType = ScrollRect.MovementType.Elastic; 

		var rectTransform = this.GetComponent<RectTransform> ();
		var sizeDelta = rectTransform.sizeDelta;
		
		// Content height is item height times max, so ItemScale 100 and max 30 gives 3000 even
		// when fewer users exist.
		sizeDelta.y = component.ItemScale * max;
		rectTransform.sizeDelta = sizeDelta;
	}

	// update item
	public void OnUpdateItem (int rankCount, GameObject obj)
	{
		// Rows outside max or the array, or shown before SetData, are hidden rather than showing
		// stale content.
		if (rankCount < 0 || rankCount >= max || dailyUser == null || rankCount >= dailyUser.Length) {
			
			obj.SetActive (false);
		} else 
		{
			obj.SetActive (true);
			OnlineRankBase component = obj.GetComponentInChildren<OnlineRankBase> ();

			// The row is flagged as the player's own when its school id matches NiftyNetwork's.
			bool	self = false;
			string  schoolId = SingletonCustom<NiftyNetwork>.Instance.GetSchoolId() ;			

			if( dailyUser[rankCount].schoolData.schoolId == schoolId )
			{
				self = true;
			}
	
			// rankCount is the zero-based index, so index 0 is shown as rank 1.
			component.SetData ( rankCount,		//! 順位
			                 	rankCount +1,	//! ランキング
			                 	dailyUser[rankCount].schoolData.schoolName,		//! 学校名
			                 	self,			//! 自分かどうか
			                 	dailyUser[rankCount].weeklyData.weeklyWin,		//! 週刊勝利数
			                 	dailyUser[rankCount].weeklyData.weeklyHit,		//! 週刊ヒット数
			                 	dailyUser[rankCount].weeklyData.weeklyHomerun,	//! 週刊ホームラン数
			                 	dailyUser[rankCount].weeklyData.weeklyStruckOut //! 週刊奪三振数
			                 	);
		}
	}

	public void SetData(NiftyNetwork.UserData[] value)
	{
		dailyUser = value;
	}
	
}
