/*
 * Decides whether a new calendar day has begun since a stored reference time, using device uptime
 * rather than only the wall clock. IsDayPasses loads the saved uptime and reference time, reads
 * the current uptime into fields, and returns true on first start, after a detected reboot with a
 * day gone, or when elapsed uptime carries the reference time past midnight. DataUpdate then
 * stores the new uptime and advances the reference time from those same fields, so it must be
 * called after IsDayPasses. Both values persist in PlayerPrefs as strings.
 */
using UnityEngine;
using System;


public class DailyConfirmkManager : SingletonCustom<DailyConfirmkManager> {

	[SerializeField]
	bool	DEBUG		= false;
	[SerializeField]
	int		DEBUG_OPERATION_TIME	= -1;

	/// <summary>
	/// Current uptime, filled by IsDayPasses and read by DataUpdate.
	/// </summary>
	TimeSpan mOperationTime;
	/// <summary>
	/// Uptime saved by the previous DataUpdate, loaded by IsDayPasses.
	/// </summary>
	TimeSpan mOperationTimeOld;

	DateTime mCheckTime;
	TimeSpan mCheckTimeSpan;
	TimeSpan mChangeTime;

	/// <summary>
	/// Milliseconds in one day (86,400,000), compared against time of day plus elapsed time.
	/// </summary>
	int	TIME_ON_THE_DAY		= 24 * 3600000;
	int	HOUR_CONVERT_MILLISECONDS	= 3600000;
	string	PREF_STANDARD_TIME  		= "PREF_STANDARD_TIME";
	string	PREF_OPERATION_TIME 		= "PREF_OPERATION_TIME";
	
	DateTime	mStandardTime	= new DateTime();
	string		PREF_FIRST_START	= "PREF_FIRST_START";
	int		RESTART_LIMIT	= 5 * 60 * 1000; //再起動制限時間


	/// <summary>
	/// 基準時間を端末から読み込み
	/// </summary>
	void LoadStandardTime()
	{
		// With no saved key the default is the current time, so a missing value reads as now.
		mStandardTime		= DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_STANDARD_TIME, DateTime.Now.ToBinary().ToString())));
		if( DEBUG ){	Debug.Log( "保存された基準時間 = " + mStandardTime );	}
	}

	
	public DateTime GetStandardTime()
	{
		return DateTime.FromBinary( Convert.ToInt64( PlayerPrefs.GetString( PREF_STANDARD_TIME, DateTime.Now.ToBinary().ToString() ) ) );
	}

	/// <summary>
	/// 基準時間を端末に保存
	/// </summary>
	/// <param name="_nowTime">Now time.</param>
	void SaveStandardTime( DateTime _nowTime )
	{
		PlayerPrefs.SetString(PREF_STANDARD_TIME, _nowTime.ToBinary().ToString());
		PlayerPrefs.Save();	//保存	
	}
	
	
	/// <summary>
	/// Saves the operation time.
	/// </summary>
	/// <param name="_nowOperationTime">Now operation time.</param>
	void SaveOperationTime( int _nowOperationTime )
	{
		PlayerPrefs.SetString(PREF_OPERATION_TIME, _nowOperationTime.ToString());
		PlayerPrefs.Save();	//保存	
	}
	
	/// <summary>
	/// Gets the operation time.
	/// </summary>
	/// <returns>The operation time.</returns>
	int GetOperationTime()
	{
		// Clearing the sign bit keeps the millisecond uptime in 0..int.MaxValue, so it fits the
		// TimeSpan millisecond argument and the saved int.
		return Environment.TickCount & int.MaxValue;
	}

	/// <summary>
	/// Is the 24 hours passed.
	/// </summary>
	/// <returns><c>true</c>, if day passes was ised, <c>false</c> otherwise.</returns>
	public bool IsDayPasses()
	{
		//以前の稼働時間
		mOperationTimeOld	= new TimeSpan( 0, 0, 0, 0, int.Parse( PlayerPrefs.GetString(PREF_OPERATION_TIME, "0") ) );
		if( DEBUG ){	Debug.Log( "保存された端末稼働時間 = " + mOperationTimeOld.Ticks/10000 );	}

		LoadStandardTime();

		// Only DataUpdate sets this flag, so every call returns true until DataUpdate has run
		// once.
		if( PlayerPrefs.GetInt( PREF_FIRST_START,  0 ) == 0 )
		{
			if( DEBUG ){	Debug.Log( "初回起動なので無条件で引ける" );	}
			return true;
		}

		if( DEBUG && DEBUG_OPERATION_TIME != -1)
		{
			mOperationTime		= new TimeSpan( 0, 0, 0, 0, DEBUG_OPERATION_TIME );
		}
		else
		{
			//端末稼働時間
			mOperationTime		= new TimeSpan( 0, 0, 0, 0, GetOperationTime() );

		}
		
		//端末稼働時間が前回より小さければリセットされたと判断する
		if( mOperationTime.Ticks - mOperationTimeOld.Ticks < 0 )
		{
			//24H以上たったら引けるのだ
			if( mOperationTime.Days >= 1)
			{
				// Uptime lower than the saved value is treated as a reboot; if uptime alone
				// already exceeds a day, a day has surely passed.
				if( DEBUG ){	Debug.Log( "端末がリセットされてから２４時間が経過した" );	}
				return true;
			}

			// リセットされたけど、端末稼働時間がリセットされて稼働時間が計算できないので、
			// 基準時間を今からの時間と比較して１日経っていればリセットされてから１日経っている
			// と想定するのだ。
			if( ( DateTime.Now - mStandardTime ).Days >= 1)
			{
				// Across a reboot elapsed uptime can't be measured, so the wall clock is compared
				// with the reference time instead.
				if( DEBUG ){	Debug.Log( "前回引いた日から１日が経過した" );	}
				return true;
			}


			return false;
		}

		
		//端末稼働時間( 経過時間算出 )
		mCheckTimeSpan = mOperationTime - mOperationTimeOld;
		
		if( DEBUG ){	Debug.Log( "前回引いた時刻 = " + mStandardTime.Hour );	}
		if( DEBUG ){	Debug.Log( "経過時間 = " + mCheckTimeSpan.Ticks/10000/1000f/60/60 );	}
		if( DEBUG ){	Debug.Log( "今回引いた時刻 = " + (float)(mStandardTime.Hour*HOUR_CONVERT_MILLISECONDS+mCheckTimeSpan.Ticks/10000)/1000/60/60 );	}
		
		
		// Example: reference 22:00 is 79,200,000 ms; 3 h elapsed adds 10,800,000, giving
		// 90,000,000 ≥ 86,400,000, so true; 1 h elapsed gives 82,800,000, so false.
		if ( mStandardTime.TimeOfDay.Ticks/10000 + mCheckTimeSpan.Ticks/10000 >= TIME_ON_THE_DAY ) {
			if( DEBUG ){	Debug.Log( "日付が変わったので引く" );	}
			return true;
		}
		
		return false;
		
	}

	/// <summary>
	/// 日付が変わったとき時に基準時間と端末の稼働時間を保存しなおす
	/// </summary>
	public void DataUpdate()
	{
		if( DEBUG && DEBUG_OPERATION_TIME != -1)
		{
			SaveOperationTime(DEBUG_OPERATION_TIME);
			Debug.Log( "経過時間保存 : " + DEBUG_OPERATION_TIME );
		}
		else
		{
			SaveOperationTime(GetOperationTime());
			if( DEBUG ){	Debug.Log( "経過時間保存 : " + GetOperationTime() );	}
		}

		// On first start IsDayPasses returns before setting mOperationTime, so this branch anchors
		// the reference at now and skips the advance below.
		if( PlayerPrefs.GetInt( PREF_FIRST_START,  0 ) == 0 )
		{
			PlayerPrefs.SetInt( PREF_FIRST_START,  1 );
			PlayerPrefs.Save();	//保存	
			SaveStandardTime( DateTime.Now );
			return;
		}
		
		mCheckTime	= mStandardTime;
		// Same reboot test as IsDayPasses, using the fields it set; after a reboot the reference
		// restarts at now.
		if( mOperationTime.Ticks - mOperationTimeOld.Ticks < 0 )	//端末稼働時間がリセットされている
		{
			SaveStandardTime( DateTime.Now );
		}
		else
		{
			mCheckTime	= mStandardTime;	//基準となる時間
			// The reference moves by elapsed uptime, not to the wall clock: 22:00 plus 3 h becomes
			// 01:00 the next day.
			mCheckTime	+= mOperationTime - mOperationTimeOld;	//基準時間に経過時間を加算
			if( DEBUG ){	Debug.Log( "引いた時刻 = " + mCheckTime );	}
			
			SaveStandardTime( mCheckTime );
		}
	}
}
