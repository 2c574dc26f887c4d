/*
 * Shows a ranking chart. Show fills each rank row from the address ranking array and gives the pie
 * chart the first five counts and the total, each scaled by 100. It then slides every row in from
 * x = 700 with staggered tweens. Delete clears the pie chart and parks the rows back at x = 700,
 * so a later Show can replay the slide-in.
 */
using UnityEngine;

public class OnlineChart : MonoBehaviour
{
	[SerializeField] private OnlineRanking onlineRanking;

	public enum CHART_TYPE
	{
		ADDRESS,
		CLUB,
		SUBJECT
	}
	public CHART_TYPE ChartType;


	[SerializeField] private OnlineRankingData[] rankList;

	
	// 円グラフ
	[SerializeField] private OnlinePieChart pieChart;

	// 表を初め状態に戻す
	public void Delete()
	{
		pieChart.Delete();
		for( int i = 0; i < rankList.Length; i++ )
		{
			rankList[i].gameObject.transform.localPosition = new Vector3( 700.0f 
			                                                 , rankList[i].gameObject.transform.localPosition.y
			                                                 , rankList[i].gameObject.transform.localPosition.z );
		}
	}

	public void Show( NiftyNetwork.RANKING_KIND kind , NiftyNetwork.ReturnData.ProfileRanking ranking )
	{
		SetRankingData( kind , ranking );

		NiftyNetwork.ProfileData[] profileRanking	= ranking.addressRankArray;
		int allCount		= ranking.addressRankAll;

		// The array has six slots, but only indices 0 to 4 are written here, so the sixth stays 0.
		float[] chartData	= new float[6];
		for( int i = 0; i < 5; i++ )
		{
			chartData[i]	= profileRanking[i].count * 100.0f;
		}

		int MeCount		= allCount * 100;
		pieChart.Init( chartData , MeCount );

		for(int i = 0; i < rankList.Length; i++ )
		{
			rankList[i].gameObject.transform.localPosition = new Vector3( 700.0f 
			                                                 , rankList[i].gameObject.transform.localPosition.y
			                                                 , rankList[i].gameObject.transform.localPosition.z );
			
			// Delays are staggered by row: row 0 starts at 0.5 s, row 1 at 0.65 s and row 2 at 0.8
			// s, so rows arrive one after another.
			float time	= i * 0.15f + 0.5f;

			iTween.MoveTo( rankList[i].gameObject , iTween.Hash( "x" , 0 , "time" , 0.3f , "islocal" , true , "delay" , time , "easetype" , iTween.EaseType.easeOutQuad ) );
	
		}
	}

	private void SetRankingData( NiftyNetwork.RANKING_KIND kind , NiftyNetwork.ReturnData.ProfileRanking ranking )
	{
		NiftyNetwork.ProfileData[] profileRanking	= ranking.addressRankArray;

		for( int i = 0; i < rankList.Length; i++ )
		{
			// Every row is marked EQUAL, and its colour is taken from the shared ranking colour
			// table at the same index.
			OnlineRankingData.RANK_TYPE type	= OnlineRankingData.RANK_TYPE.EQUAL;

			rankList[i].SetData( i , profileRanking[i].index , onlineRanking.RankingColor[i] , type );
		}
	}
}
