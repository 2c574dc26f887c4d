/*
 * Runs the game's online features over the NCMB data store through one singleton: sign-up, login,
 * account takeover, profile updates, rival and tournament searches, battle results and weekly
 * rankings. A public Call* method stores the callback and its arguments. AccessEnqueue then
 * expands the request kind into a queue of ACCESS_KIND steps, and AccessStart runs the step at the
 * head through its *Async method. Steps finish in AccessEnd, which starts the next step on success
 * or clears the queue, then hands the shared ReturnData to the callback. A TIME step checks server
 * version and status and syncs the clock that week numbers, stamina and record timestamps derive
 * from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveDataDefine;
using NCMB;

/// <summary>
/// All request state lives in this one instance. Each Call* method replaces the stored callback and
/// arguments that running steps read later, so the steps of one chain share the fields below with
/// whatever call comes next.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
    /// <summary>
    /// When set in the inspector, AccessStart contacts no server and ends every request with
    /// RESULT.FALSE after one second through _DebugError.
    /// </summary>
    [SerializeField]
    private bool debugError;
    /// <summary>
    /// Hours added to the server time in StartClock. This shifts the synced clock, and with it the
    /// week number, the tournament type and the stamina timing.
    /// </summary>
    [SerializeField]
    private int debugAddHour;

    /// <summary>
    /// Switched on by AccessStart, and off again by Awake and at the end of AccessEnd.
    /// </summary>
    [SerializeField]
    private NCMBSettings ncmbSettings;
    /// <summary>
    /// Shown by AccessStart and hidden in _CallbackData, but only once the callback has not started
    /// another request.
    /// </summary>
    [SerializeField]
    private OnlineAccessDialog accessDialog;

    /// <summary>
    /// The highest server version this client accepts. TimeAsync answers OLD_VERSION when the
    /// server's version for this platform is greater; for example, a server value of 3 against 2
    /// fails, and 2 or lower passes.
    /// </summary>
    private int NETWORK_VERSION = 2;
    //---------------------------------------------------------
    public enum RESULT
    {
        FALSE,
        SUCCESS,
        OLD_VERSION,
        SERVER_INFO,
        SERVER_STOP,
        NOT_FOUND,
    }
    /// <summary>
    /// Status read from the server entry for this platform. TimeAsync also sets OLD locally when
    /// the server version is newer than NETWORK_VERSION.
    /// </summary>
    public enum SERVER_STATUS
    {
        NORMAL,
        INFO,
        STOP,
        OLD,
    }
    /// <summary>
    /// Stored in records as its integer value and cast back in TeamData.Init, so reordering the
    /// members changes the meaning of existing records.
    /// </summary>
    public enum PLATFORM
    {
        ANDROID,
        iOS,
        OTHER,
    }
    /// <summary>
    /// Always stated from this player's side. BattleRivalResultAsync swaps WIN and LOSE when it
    /// writes the rival's record.
    /// </summary>
    public enum BATTLE_RESULT
    {
        WIN,
        LOSE,
        DRAW,
    }
    /// <summary>
    /// CallFindRivalCompetition stores this in argData, but the opponent search itself branches on
    /// tournamentType from the TIME step.
    /// </summary>
    public enum COMPETITION
    {
        PREFECTURAL,
        AREA,
        NATIONAL,
    }
    /// <summary>
    /// Eight groups that match the eight address arrays below. CheckArea maps an address to its
    /// group, and CheckAreaAddress maps a group back to its addresses.
    /// </summary>
    public enum AREA
    {
        TOUHOKU,
        KANTOU,
        HOKUSINETU,
        TOUKAI,
        KINKI,
        TYUGOKU,
        SIKOKU,
        KYUSYU,
    }
    /// <summary>
    /// Chooses which weekly counter, and which matching timestamp, GetWeeklyRankingAsync sorts by.
    /// </summary>
    public enum RANKING_KIND
    {
        WIN,
        HIT,
        HOMERUN,
        STRUCK_OUT,
    }
    //---------------------------------------------------------
    public enum NETWORK_KIND
    {
        NONE,
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_RESULT,
        GET_PROFILE_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }
    /// <summary>
    /// One server step dispatched by StartAccess. LoginAsync can also append REWARD_CHECK while it
    /// runs, so that check runs later in the same chain.
    /// </summary>
    public enum ACCESS_KIND
    {
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_WIN,
        BATTLE_LOSE,
        BATTLE_MY_RESULT,
        BATTLE_RIVAL_RESULT,
        SEND_PROFILE_RANKING,
        GET_PROFILE_RANKING,
        SEND_MY_WEEKLY_RANKING,
        SEND_RIVAL_WEEKLY_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }
    /// <summary>
    /// Pending steps. The head is the step now running and stays queued until AccessEnd removes it
    /// on success, so the head is always the active step.
    /// </summary>
    public Queue<ACCESS_KIND> AccessQueue = new Queue<ACCESS_KIND>();
    //---------------------------------------------------------
    public delegate void CallBackData( ReturnData value );
    //---------------------------------------------------------
    public NETWORK_KIND NetworkKind;
    /// <summary>
    /// Arguments a Call* method stores for its step to read later, after the call has returned.
    /// Each Call* resets only its own part; the other parts keep older values.
    /// </summary>
    private ArgData argData;
    /// <summary>
    /// This school's profile as last read from myObject. The game may edit it before
    /// CallUpdateUserData or CallNewUserData writes the profile fields back.
    /// </summary>
    public TeamData myData;
    /// <summary>
    /// Weekly counters cached from myObject. GetWeeklyRankingAsync uses them to compute this
    /// school's rank when it is not among the fetched rows.
    /// </summary>
    public WeeklyRankData myWeeklyData;
    /// <summary>
    /// Current opponent, set by FindRivalAsync or SetRivalDataCompetition. Its schoolId is appended
    /// to the battle history after a result is saved.
    /// </summary>
    public TeamData rivalData;
    public WeeklyRankData rivalWeeklyData;
    /// <summary>
    /// Eight slots, allocated in Awake. Regional and national searches fill slots 0 to 6. The
    /// prefectural search also fills slot 7 when it pads the list with dummies.
    /// </summary>
    public TeamData[] rivalDataList;
    /// <summary>
    /// One shared result for the whole chain. Because it is a struct, the callback receives a copy,
    /// but the arrays inside it are still shared references.
    /// </summary>
    private ReturnData returnData;
    /// <summary>
    /// Server-synced clock and stamina timer. Once StartClock has run, FixedUpdate advances
    /// clockTime from startClockTime.
    /// </summary>
    private Clock clock;
    //---------------------------------------------------------
    public const int CHALLENGED_MAX = 20;
    private const string DEFAULT_USER_ID = "none";
    /// <summary>
    /// Keys under which values are stored in PlayerPrefs. Values survive restarts and are shared by
    /// every method that reads the same key.
    /// </summary>
    public const string DEFINE_SIGN_UP = "DEFINE_SIGN_UP";
    public const string DEFINE_SCHOOL_ID = "DEFINE_SCHOOL_ID";
    public const string DEFINE_TAKEOVER_ID = "DEFINE_TAKEOVER_ID";
    public const string DEFINE_SCHOOL_NAME = "DEFINE_SCHOOL_NAME";
    public const string DEFINE_SCHOOL_ADDRESS = "DEFINE_SCHOOL_ADDRESS";
    public const string DEFINE_WEEKLY_NUM = "DEFINE_WEEKLY_NUM";
    public const string DEFINE_WEEKLY_NUM_BEFORE = "DEFINE_WEEKLY_NUM_BEFORE";
    public const string DEFINE_START_HEAL_TIME = "DEFINE_START_HEAL_TIME";
    public const string DEFINE_BATTLE_ID_LIST = "DEFINE_BATTLE_ID_LIST";
    public const string DEFINE_BATTLE_TIME_LIST = "DEFINE_BATTLE_TIME_LIST";
    public const string DEFINE_TOURNAMENT_ID_LIST = "DEFINE_TOURNAMENT_ID_LIST";
    public const string DEFINE_WEEK_NUM = "DEFINE_WEEK_NUM";
    public const string DEFINE_MY_RANK_DATA = "DEFINE_MY_RANK_DATA";
    public const string DEFINE_CHANGE_WEEK_SIGN_UP = "DEFINE_CHANGE_WEEK_SIGN_UP";
    //---------------------------------------------------------
    public const string FIELD_OBJECT_ID = "objectId";
    public const string FIELD_SCHOOL_ID = "schoolId";
    public const string FIELD_SCHOOL_NAME = "schoolName";
    public const string FIELD_ADDRESS = "address";
    public const string FIELD_FOUNDATION_DAY = "foundationDay";
    public const string FIELD_TEAM_DATA = "teamData";
    public const string FIELD_TACTICS = "tactics";
    public const string FIELD_ACHIEVE1 = "achieve1";
    public const string FIELD_ACHIEVE2 = "achieve2";
    public const string FIELD_ACHIEVE_LINK = "achieveLink";
    public const string FIELD_UNIFORM_NO = "uniformNo";
    public const string FIELD_TOTAL_WIN = "totalWin";
    public const string FIELD_TOTAL_LOSE = "totalLose";
    public const string FIELD_TOTAL_DRAW = "totalDraw";
    public const string FIELD_TOTAL_HOMERUN = "totalHomerun";
    public const string FIELD_TOTAL_HIT = "totalHit";
    public const string FIELD_TOTAL_STRUCK_OUT = "totalStruckOut";
    public const string FIELD_EDITABLE_TIME = "editableTime";
    public const string FIELD_LOGIN_TIME = "loginTime";
    public const string FIELD_PLATFORM = "platform";
    public const string FIELD_NO_BATTLE = "noBattle";
    public const string FIELD_BAN = "ban";
    public const string FIELD_GEO_POINT = "geoPoint";
    public const string FIELD_TAKEOVER_ID = "takeoverId";
    public const string FIELD_BATTLE_CHALLENGED = "battleChallenged";

    /// <summary>
    /// weeklyNum ties a WeeklyData record to a week. oldData is 0 on a school's current record and
    /// 1 once a newer week's record has replaced it.
    /// </summary>
    public const string FIELD_WEEKLY_NUM = "weeklyNum";
    public const string FIELD_WEEKLY_WIN = "weeklyWin";
    public const string FIELD_WEEKLY_LOSE = "weeklyLose";
    public const string FIELD_WEEKLY_DRAW = "weeklyDraw";
    public const string FIELD_WEEKLY_HOMERUN = "weeklyHomerun";
    public const string FIELD_WEEKLY_HIT = "weeklyHit";
    public const string FIELD_WEEKLY_STRUCK_OUT = "weeklyStruckOut";
    public const string FIELD_OLD_DATA = "oldData";
    /// <summary>
    /// Time of the last increase of each weekly counter. Ranking queries use these as an ascending
    /// tie-break, so among equal counts the school that reached the count first ranks higher.
    /// </summary>
    public const string FIELD_WEEKLY_WIN_TIME = "weeklyWinTime";
    public const string FIELD_WEEKLY_HOMERUN_TIME = "weeklyHomerunTime";
    public const string FIELD_WEEKLY_HIT_TIME = "weeklyHitTime";
    public const string FIELD_WEEKLY_STRUCK_OUT_TIME = "weeklyStruckOutTime";

    public const string FIELD_DAY = "day";
    public const string FIELD_MONTH = "month";
    public const string FIELD_COUNTRY = "country";
    //---------------------------------------------------------
    private string schoolId = string.Empty;
    /// <summary>
    /// Code written to the takeover field of this school's records. Another device enters it in
    /// CallTakeOver to adopt the school.
    /// </summary>
    private string takeoverId = string.Empty;
    /// <summary>
    /// Callback for the current chain, invoked once by _CallbackData. Retry reuses it when it
    /// rebuilds the chain.
    /// </summary>
    private CallBackData callbackData;
    /// <summary>
    /// Seconds since AccessInit, summed in FixedUpdate. Above 10 the chain fails. _CallbackData
    /// also uses it to delay the callback until at least one second has passed.
    /// </summary>
    private float accessWaitTime;
    /// <summary>
    /// Passed negated to accessDialog.Show. CallFindRival sets it to false; every other Call*
    /// method sets it to true.
    /// </summary>
    public bool popNaiveAd = false;
    /// <summary>
    /// The server record for this school that update and battle steps write to. It is null until
    /// sign-up, login or takeover has loaded one.
    /// </summary>
    private NCMBObject myObject = null;
    /// <summary>
    /// The record picked by FindRivalAsync. BattleRivalResultAsync writes the rival's side of the
    /// result into it.
    /// </summary>
    private NCMBObject rivalObject = null;
    /// <summary>
    /// Set by each TIME step from the synced clock. MAX means no tournament is open, and
    /// FindRivalCompetitionAsync then succeeds at once.
    /// </summary>
    private GameSaveData.TournamentType tournamentType = GameSaveData.TournamentType.MAX;
    /// <summary>
    /// Server time from the last StartClock. It is used for login, editable and battle-history
    /// times, and unlike clock.clockTime it does not advance between syncs.
    /// </summary>
    private System.DateTime serverTime = new System.DateTime();
    //最後に対戦した学校リスト
    private List<string> battleIdList = new List<string>();
    /// <summary>
    /// Parallel to battleIdList: entry i is the time battle i was recorded, so any removal must
    /// take the same index from both lists.
    /// </summary>
    private List<System.DateTime> battleTimeList = new List<System.DateTime>();
    //使用したトーナメント相手リスト
    private List<string> tournamentIdList = new List<string>();

    private System.DateTime battleLastTime = new System.DateTime();
    /// <summary>
    /// Week zero starts at this fixed date. CheckWeeklyNum counts whole weeks from it, and a week's
    /// start date is this date plus seven days per week number.
    /// </summary>
    private System.DateTime weeklyDefaultDate = new System.DateTime(2017, 6, 6);
    /// <summary>
    /// Week number from the most recent CheckWeeklyNum call. Steps refresh it before comparing it
    /// with a record's weeklyNum.
    /// </summary>
    public int weeklyNum;
    /// <summary>
    /// First day of the current week, set in the TIME step.
    /// </summary>
    public System.DateTime weeklyStartDate;
    /// <summary>
    /// Addresses to search, one per regional opponent slot, built by SearchRivalList.
    /// </summary>
    private List<int> searchList = new List<int>();
    //住所関連
    private int[] touhoku = new int[7] { 0, 1, 2, 3, 4, 5, 6 };
    private int[] kantou = new int[8] { 7, 8, 9, 10, 11, 12, 13, 18 };
    private int[] hokusinetu = new int[5] { 15, 16, 17, 19, 14 };
    private int[] toukai = new int[4] { 22, 20, 23, 21 };
    private int[] kinki = new int[6] { 26, 25, 27, 28, 24, 29};
    private int[] tyugoku = new int[5] { 30, 31, 32, 33, 34 };
    private int[] sikoku = new int[4] { 35, 36, 37, 38 };
    private int[] kyusyu = new int[8] { 39, 40, 41, 42, 43, 44, 45, 46 };
    //---------------------------------------------------------
    private bool accessFlg = false;
    public List<NCMBObject> findStageObjectList;
    //---------------------------------------------------------
    public struct UserData
    {
        public TeamData schoolData;
        public WeeklyRankData weeklyData;

        public void Init(NCMBObject _obj)
        {
            schoolData.Init(_obj);
            weeklyData.Init(_obj);
        }
    }
    //---------------------------------------------------------
    public struct TeamData
    {
        public string schoolId;
        public string schoolName;
        public int address;
        public int foundationDay;
        public string teamData;
        public int tactics;
        public int achieve1;
        public int achieve2;
        public int achieveLink;
        public int uniformNo;

        public int totalWin;
        public int totalLose;
        public int totalDraw;
        public System.DateTime editableTime;
        public System.DateTime loginTime;
        public PLATFORM platform;
        public int noBattle;
        public int ban;
        public float getPoint;
        public string takeoverId;
        public int battleChallenged;

        /// <summary>
        /// Copies only the keys present in the record and leaves the other fields untouched, so a
        /// reused struct, such as a rivalDataList slot, keeps older values for any missing key.
        /// getPoint, takeoverId and battleChallenged are never filled here.
        /// </summary>
        public void Init(NCMBObject _obj)
        {
            if( _obj.ContainsKey( FIELD_SCHOOL_ID ) ) schoolId = System.Convert.ToString( _obj[FIELD_SCHOOL_ID] );
            if( _obj.ContainsKey( FIELD_SCHOOL_NAME ) ) schoolName = System.Convert.ToString( _obj[ FIELD_SCHOOL_NAME ] );
            if( _obj.ContainsKey( FIELD_ADDRESS ) ) address = System.Convert.ToInt32( _obj[ FIELD_ADDRESS ] );
            if( _obj.ContainsKey( FIELD_FOUNDATION_DAY ) ) foundationDay = System.Convert.ToInt32( _obj[ FIELD_FOUNDATION_DAY ] );
            if( _obj.ContainsKey( FIELD_TEAM_DATA ) ) teamData = System.Convert.ToString( _obj[ FIELD_TEAM_DATA ] );
            if( _obj.ContainsKey( FIELD_TACTICS ) ) tactics = System.Convert.ToInt32( _obj[ FIELD_TACTICS ] );
            if( _obj.ContainsKey( FIELD_ACHIEVE1 ) ) achieve1 = System.Convert.ToInt32( _obj[ FIELD_ACHIEVE1 ] );
            if( _obj.ContainsKey( FIELD_ACHIEVE2 ) ) achieve2 = System.Convert.ToInt32( _obj[ FIELD_ACHIEVE2 ] );
            if( _obj.ContainsKey( FIELD_ACHIEVE_LINK ) ) achieveLink = System.Convert.ToInt32( _obj[ FIELD_ACHIEVE_LINK ] );
            if( _obj.ContainsKey( FIELD_UNIFORM_NO ) ) uniformNo = System.Convert.ToInt32( _obj[ FIELD_UNIFORM_NO ] );
            if( _obj.ContainsKey( FIELD_TOTAL_WIN ) ) totalWin = System.Convert.ToInt32( _obj[ FIELD_TOTAL_WIN ] );
            if( _obj.ContainsKey( FIELD_TOTAL_LOSE ) ) totalLose = System.Convert.ToInt32( _obj[ FIELD_TOTAL_LOSE ] );
            if( _obj.ContainsKey( FIELD_TOTAL_DRAW ) ) totalDraw = System.Convert.ToInt32( _obj[ FIELD_TOTAL_DRAW ] );
            if( _obj.ContainsKey( FIELD_EDITABLE_TIME ) ) editableTime = System.Convert.ToDateTime( _obj[ FIELD_EDITABLE_TIME ] );
            if( _obj.ContainsKey( FIELD_LOGIN_TIME ) ) loginTime = System.Convert.ToDateTime( _obj[ FIELD_LOGIN_TIME ] );
            // Platform is stored as an int and cast back to the enum; for example, 1 becomes iOS.
            if( _obj.ContainsKey( FIELD_PLATFORM ) ) platform = (PLATFORM)(System.Convert.ToInt32( _obj[ FIELD_PLATFORM ] ));
            if( _obj.ContainsKey( FIELD_NO_BATTLE ) ) noBattle = System.Convert.ToInt32( _obj[ FIELD_NO_BATTLE ] );
            if( _obj.ContainsKey( FIELD_BAN ) ) ban = System.Convert.ToInt32( _obj[ FIELD_BAN ] );
        }
    }
    //---------------------------------------------------------
    public struct WeeklyRankData
    {
        public int weeklyNum;
        public int weeklyWin;
        public int weeklyLose;
        public int weeklyDraw;
        public int weeklyHomerun;
        public int weeklyHit;
        public int weeklyStruckOut;
        public int oldData;

        /// <summary>
        /// Like TeamData.Init, this copies only the keys present in the record.
        /// </summary>
        public void Init(NCMBObject _obj)
        {
            if( _obj.ContainsKey( FIELD_WEEKLY_NUM ) ) weeklyNum = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_NUM ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_WIN ) ) weeklyWin = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_WIN ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_LOSE ) ) weeklyLose = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_LOSE ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_DRAW ) ) weeklyDraw = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_DRAW ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_HOMERUN ) ) weeklyHomerun = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_HOMERUN ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_HIT ) ) weeklyHit = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_HIT ] );
            if( _obj.ContainsKey( FIELD_WEEKLY_STRUCK_OUT ) ) weeklyStruckOut = System.Convert.ToInt32( _obj[ FIELD_WEEKLY_STRUCK_OUT ] );
            if( _obj.ContainsKey( FIELD_OLD_DATA ) ) oldData = System.Convert.ToInt32( _obj[ FIELD_OLD_DATA ] );
        }
    }
    //---------------------------------------------------------
	public struct ProfileData
	{
		/// <summary>
		/// A pair of values set together by Init.
		/// </summary>
		public int index;
		public int count;
		public void Init(int _index,int _count)
		{
			index = _index;
			count = _count;
		}
	}
    //---------------------------------------------------------
    private struct ArgData
    {
        public SignUp signUp;
        /// <summary>
        /// Profile given to CallSignUp. SignUpAsync writes it into both the WeeklyData record and
        /// the UserData record.
        /// </summary>
        public struct SignUp
        {
            public string schoolName;
            public int address;
            public int foundationDay;
            public string teamData;
            public int tactics;
            public int achieve1;
            public int achieve2;
            public int achieveLink;
            public int uniformNo;
            public int noBattle;

            public void Init()
            {
                schoolName = string.Empty;
                address = 0;
                foundationDay = 0;
                teamData = string.Empty;
                tactics = 0;
                achieve1 = 0;
                achieve2 = 0;
                achieveLink = 0;
                uniformNo = 0;
                noBattle = 0;
            }
        }
        public TakeOver takeOver;
        /// <summary>
        /// Code entered by the user, matched against the takeover field of UserData records.
        /// </summary>
        public struct TakeOver
        {
            public string takeOverId;

            public void Init()
            {
                takeOverId = string.Empty;
            }
        }
        public UpdateUser updateUser;
        /// <summary>
        /// When editableTimeFlg is true, an update also moves editableTime to seven days after
        /// serverTime. NewUserDataAsync reads the same flag.
        /// </summary>
        public struct UpdateUser
        {
            public bool editableTimeFlg;

            public void Init()
            {
                editableTimeFlg = true;
            }
        }
        public GetWeeklyRanking getWeeklyRanking;
        /// <summary>
        /// nowData false asks for the previous week; kind picks the counter to rank by.
        /// </summary>
        public struct GetWeeklyRanking
        {
            public bool nowData;
            public RANKING_KIND kind;

            public void Init()
            {
                nowData = true;
                kind = RANKING_KIND.WIN;
            }
        }
        public FindRivalCompetition findRivalCompetition;
        public struct FindRivalCompetition
        {
            public COMPETITION compe;

            public void Init()
            {
                compe = COMPETITION.PREFECTURAL;
            }
        }
        public BattleResult battleResult;
        /// <summary>
        /// Counts for both sides of one battle, from this player's view. The rival step adds the
        /// rival counts to the rival's record.
        /// </summary>
        public struct BattleResult
        {
            public BATTLE_RESULT result;
            public int myHomerun;
            public int myHit;
            public int myStruckOut;
            public int rivalHomerun;
            public int rivalHit;
            public int rivalStruckOut;

            public void Init()
            {
                result = BATTLE_RESULT.WIN;
                myHomerun = 0;
                myHit = 0;
                myStruckOut = 0;
                rivalHomerun = 0;
                rivalHit = 0;
                rivalStruckOut = 0;
            }
        }
        /// <summary>
        /// Resets every part except takeOver, which CallTakeOver resets itself.
        /// </summary>
        public void Init()
        {
            signUp.Init();
            getWeeklyRanking.Init();
            updateUser.Init();
            findRivalCompetition.Init();
            battleResult.Init();
        }		
    }
    //---------------------------------------------------------
    public struct ReturnData
    {
        public RESULT result;
        public ServerData serverData;
        /// <summary>
        /// Server notice for this platform, read in TimeAsync.
        /// </summary>
        public struct ServerData
        {
            public int version;
            public string message;
            public SERVER_STATUS status;
            public int appNum;
            public int appTextNum;

            public void Init()
            {
                version = 1;
                message = string.Empty;
                status = SERVER_STATUS.NORMAL;
                appNum = 0;
                appTextNum = 0;
            }
        }

		public ProfileRanking profileRanking;
		public struct ProfileRanking
		{
			public ProfileData[] addressRankArray;
			public ProfileData[] courseRankArray;
			public int addressRankAll;
			public int courseRankAll;

			/// <summary>
			/// Sizes addressRankArray from the first dimension of NetworkFieldList.AddressList and
			/// sets both totals to 0.
			/// </summary>
			public void Init()
			{
				addressRankArray =  new ProfileData[NetworkFieldList.AddressList.GetLength(0)];
				addressRankAll = 0;
				courseRankAll = 0;
			}
		}
        public DailyRanking dailyRanking;
        /// <summary>
        /// Rows of one weekly ranking, together with its date range and this school's place.
        /// </summary>
        public struct DailyRanking
        {
            public UserData[] rankArray;
            public System.DateTime startDate;
            public System.DateTime endDate;
            public int myRank;
            public int myScore;
            /// <summary>
            /// myRank 9999 and myScore 0 remain when this school is neither among the rows nor
            /// counted, for example when its own score is 0.
            /// </summary>
            public void Init(int _count)
            {
                rankArray = new UserData[_count];
                startDate = new System.DateTime();
                endDate = new System.DateTime();
                myRank = 9999;
                myScore = 0;
            }
        }
        public Reward reward;
        /// <summary>
        /// This school's place in last week's four rankings, filled by RewardCheckAsync. A 9999
        /// stays wherever the school was not listed, and changeWeekly is true once that check has
        /// run.
        /// </summary>
        public struct Reward
        {
            public bool changeWeekly;
            public int winNum;
            public int hitNum;
            public int homerunNum;
            public int struckOutNum;
            public void Init()
            {
                changeWeekly = false;
                winNum = 9999;
                hitNum = 9999;
                homerunNum = 9999;
                struckOutNum = 9999;
            }
        }
        /// <summary>
        /// Resets only result and serverData. The ranking and reward parts are reset by the steps
        /// that fill them.
        /// </summary>
        public void Init()
        {
            result = RESULT.FALSE;
            serverData.Init();
        }
    }
    //---------------------------------------------------------
    public struct Clock
    {
        public bool startClockFlg;
        public System.DateTime clockTime;
        public System.DateTime startClockTime;
        /// <summary>
        /// Value of Time.time when startClockTime was taken. FixedUpdate adds the real seconds
        /// elapsed since then.
        /// </summary>
        public float startRealTime;
        public StaminaClock staminaClock;
        public struct StaminaClock
        {
            /// <summary>
            /// One stamina point is earned per healTimeSpan, which Init sets to ten minutes.
            /// </summary>
            public System.TimeSpan healTimeSpan;
            /// <summary>
            /// Start of the current heal interval. It is also stored as a string under
            /// DEFINE_START_HEAL_TIME so it survives restarts.
            /// </summary>
            public System.DateTime startHealTime;
            public bool startHealFlg;

            public void Init()
            {
                healTimeSpan = new System.TimeSpan( 0, 10, 0 );
                startHealTime = new System.DateTime();
                startHealFlg = false;
            }
        }
        /// <summary>
        /// clockTime starts from the device's local time, so any week number computed before the
        /// first StartClock is based on the device clock.
        /// </summary>
        public void Init()
        {
            startClockFlg = false;
            clockTime = System.DateTime.Now;
            startClockTime = new System.DateTime();
            startRealTime = new float();
            staminaClock.Init();
        }
    }
    //---------------------------------------------------------
    private class MultiKeyComp<T> : IComparer<T>
    {
        private System.Comparison<T>[] comps;

        public MultiKeyComp(params System.Comparison<T>[] c)
        {
            comps = c;
        }

        public int Compare(T x, T y)
        {
            int result = 0;
            foreach (System.Comparison<T> comp in comps)
            {
                result = comp(x, y);
                if (result != 0)
                {
                    break;
                }
            }
            return result;
        }
    }

    //---------------------------------------------------------
    public void Awake()
    {
        // A missing school id means this is the first launch. A school id of CHALLENGED_MAX (20)
        // characters and a 10-character takeover id are then generated and saved together.
        if( PlayerPrefs.GetString( DEFINE_SCHOOL_ID, string.Empty ) == string.Empty )
        {
            schoolId = GenerateId(CHALLENGED_MAX);
            takeoverId = GenerateId(10);
            PlayerPrefs.SetString( DEFINE_SCHOOL_ID, schoolId );
            PlayerPrefs.SetString( DEFINE_TAKEOVER_ID, takeoverId );
            PlayerPrefs.Save();
        }
        // Both ids are reloaded from PlayerPrefs on either path, so the fields always match the
        // stored values.
        schoolId = PlayerPrefs.GetString( DEFINE_SCHOOL_ID, string.Empty );
        takeoverId = PlayerPrefs.GetString( DEFINE_TAKEOVER_ID, string.Empty );

        this.myData = new TeamData();
        this.rivalData = new TeamData();
        this.rivalDataList = new TeamData[8];

        this.myObject = null;
        this.rivalObject = null;

        this.findStageObjectList = new List<NCMBObject>();

        // The platform chooses which server status entries TimeAsync reads, and it is written onto
        // new records.
        if (Application.platform == RuntimePlatform.Android)
        {
            myData.platform = PLATFORM.ANDROID;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            myData.platform = PLATFORM.iOS;
        }
        else
        {
            myData.platform = PLATFORM.OTHER;
        }

        this.argData.Init();
        this.returnData.Init();
        this.clock.Init();
        this.myData.schoolId = schoolId;
        // The address comes from PlayerPrefs until sign-up or login reads the school's record from
        // the server.
        this.myData.address = PlayerPrefs.GetInt( DEFINE_SCHOOL_ADDRESS, 0 );
        battleIdList = PlayerPrefsUtility.LoadList<string>( DEFINE_BATTLE_ID_LIST );
        battleTimeList = PlayerPrefsUtility.LoadList<System.DateTime>( DEFINE_BATTLE_TIME_LIST );
        tournamentIdList = PlayerPrefsUtility.LoadList<string>( DEFINE_TOURNAMENT_ID_LIST );
        // Stays disabled until AccessStart enables it for a request.
        ncmbSettings.enabled = false;
    }

    // 必要なパラメータだけ初期化する
    public void DataReset()
    {
        // 新規登録済み
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 0);
        // オンライン努力値回復時刻を記録する変数
        PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString());
        //　自分の学校ID
        schoolId = GenerateId(CHALLENGED_MAX);
        // A fresh school id of CHALLENGED_MAX characters replaces the old one. The default
        // DateTime stored above as the heal time is what StaminaDown treats as no heal in
        // progress. The takeover id is left unchanged.
        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        // The sign-up flag, set to 0 above, ends as 1 once the new id is stored.
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs every physics step. It advances the synced clock and fails any request that has run for
    /// more than ten seconds.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.clock.startClockFlg == true)
        {
            // Example: a sync at 12:00:00 taken when Time.time was 100 makes the clock read
            // 12:00:30.5 when Time.time reaches 130.5.
            this.clock.clockTime = this.clock.startClockTime.AddSeconds(Time.time - this.clock.startRealTime);
        }

        if (this.accessFlg == true)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this sums the fixed steps
            // while a request is active.
            accessWaitTime += Time.deltaTime;
        }

        // accessFlg is cleared before AccessEnd runs. Once FALSE has emptied the queue, any late
        // reply for the abandoned step meets AccessEnd's guard and is ignored.
        if (this.accessFlg == true && accessWaitTime > 10.0f)
        {
            this.accessFlg = false;
            AccessEnd(RESULT.FALSE);
        }
    }

    //---------------------------------------------------------
    private void AccessEnqueue( NETWORK_KIND kind )
    {
        // The kind is kept so Retry can rebuild the same chain, and its steps are appended behind
        // anything already queued.
        NetworkKind = kind;
        switch ( this.NetworkKind )
        {
            // Kinds listed with a TIME step run the version and status check and resync the clock
            // first. The other kinds use the clock as it was last synced.
            case NETWORK_KIND.TIME:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                break;

            case NETWORK_KIND.SIGN_UP:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                this.AccessQueue.Enqueue( ACCESS_KIND.SIGN_UP );
                break;

            case NETWORK_KIND.LOGIN:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                this.AccessQueue.Enqueue( ACCESS_KIND.LOGIN );
                break;

            case NETWORK_KIND.TAKE_OVER:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                this.AccessQueue.Enqueue( ACCESS_KIND.TAKE_OVER );
                break;

            case NETWORK_KIND.UPDATE_USER_DATA:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                this.AccessQueue.Enqueue( ACCESS_KIND.UPDATE_USER_DATA );
                break;

            case NETWORK_KIND.FIND_RIVAL:
                this.AccessQueue.Enqueue( ACCESS_KIND.FIND_RIVAL );
                break;

            case NETWORK_KIND.FIND_RIVAL_COMPETITION:
                this.AccessQueue.Enqueue( ACCESS_KIND.TIME );
                this.AccessQueue.Enqueue( ACCESS_KIND.FIND_RIVAL_COMPETITION );
                break;

            // Two steps: this school's record is written first, then the rival's.
            case NETWORK_KIND.BATTLE_RESULT:
                this.AccessQueue.Enqueue( ACCESS_KIND.BATTLE_MY_RESULT );
                this.AccessQueue.Enqueue( ACCESS_KIND.BATTLE_RIVAL_RESULT );
                break;

			case NETWORK_KIND.GET_PROFILE_RANKING:
				this.AccessQueue.Enqueue (ACCESS_KIND.GET_PROFILE_RANKING);
				break;

            case NETWORK_KIND.GET_WEEKLY_RANKING:
                this.AccessQueue.Enqueue(ACCESS_KIND.GET_WEEKLY_RANKING);
                break;

            case NETWORK_KIND.REWARD_CHECK:
                this.AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                break;

            case NETWORK_KIND.NEW_USER_DATA:
                this.AccessQueue.Enqueue(ACCESS_KIND.NEW_USER_DATA);
                break;
        }
        // Logs the queued steps, one per line.
        ACCESS_KIND[] dummy = AccessQueue.ToArray();
        string queue = string.Empty;
        for (int i = 0; i < (int)AccessQueue.Count; i++)
        {
            queue += (string)(dummy[i] + "\n");
        }
        Debug.Log(queue);
    }
    /// <summary>
    /// Used when debugError is set. It waits one second and then ends the chain with RESULT.FALSE,
    /// so the callback sees a failure without any server call.
    /// </summary>
    private IEnumerator _DebugError()
    {
        yield return new WaitForSeconds( 1f );
        this.AccessEnd( NiftyNetwork.RESULT.FALSE );
    }
    /// <summary>
    /// Starts the step at the head of the queue. The queue must not be empty, because AccessPeek
    /// throws on an empty Queue.
    /// </summary>
    private void AccessStart()
    {
        if( debugError )
        {
            StartCoroutine( _DebugError() );
            return;
        }
        ncmbSettings.enabled = true;
        // The dialog is shown only if it is not already visible, so a chain of steps keeps one
        // dialog on screen.
        if( !accessDialog.IsShow() )
        {
            accessDialog.Show( !popNaiveAd );
        }
        this.StartAccess();
    }
    /// <summary>
    /// Dispatches the head step to its *Async method. Each of those methods reports back through
    /// AccessEnd, which either advances the chain or ends it.
    /// </summary>
    private void StartAccess()
    {
        switch ( this.AccessPeek() )
        {
            case ACCESS_KIND.TIME:
                this.TimeAsync();
                break;

            case ACCESS_KIND.SIGN_UP:
                this.SignUpAsync();
                break;

            case ACCESS_KIND.LOGIN:
                this.LoginAsync();
                break;

            case ACCESS_KIND.TAKE_OVER:
                this.TakeOverAsync();
                break;

            case ACCESS_KIND.UPDATE_USER_DATA:
                this.UpdateUserDataAsync();
                break;

            case ACCESS_KIND.FIND_RIVAL:
                this.FindRivalAsync();
                break;

            case ACCESS_KIND.FIND_RIVAL_COMPETITION:
                this.FindRivalCompetitionAsync();
                break;

            case ACCESS_KIND.BATTLE_MY_RESULT:
                this.BattleMyResultAsync();
                break;

            case ACCESS_KIND.BATTLE_RIVAL_RESULT:
                this.BattleRivalResultAsync();
                break;

			case ACCESS_KIND.SEND_PROFILE_RANKING:

				break;

			case ACCESS_KIND.GET_PROFILE_RANKING:

				break;
            case ACCESS_KIND.GET_WEEKLY_RANKING:
                this.GetWeeklyRankingAsync();
                break;

            case ACCESS_KIND.REWARD_CHECK:
                this.RewardCheckAsync();
                break;

            case ACCESS_KIND.NEW_USER_DATA:
                this.NewUserDataAsync();
                break;
        }
    }

    public void Retry()
    {
        // After a failure the queue is empty, so the chain is rebuilt from the stored callback and
        // NetworkKind and runs again from its first step. If steps remain, Retry resumes at the
        // head without resetting the flag or the timer.
        if ( this.AccessQueue.Count == 0 )
        {
            this.AccessInit( this.callbackData );
            this.AccessEnqueue( this.NetworkKind );
        }
        this.AccessStart();
    }

    /// <summary>
    /// Marks a request as active and restarts the timeout and minimum-wait timer from zero. Each
    /// Call* method calls it before AccessEnqueue.
    /// </summary>
    public void AccessInit( CallBackData _callback )
    {
        this.callbackData = _callback;
        this.accessFlg = true;
        accessWaitTime = .0f;
    }
    /// <summary>
    /// Returns the head step without removing it. Queue.Peek throws InvalidOperationException on an
    /// empty queue.
    /// </summary>
    public ACCESS_KIND AccessPeek()
    {
        return this.AccessQueue.Peek();
    }

    /// <summary>
    /// Drops every pending step by replacing the queue. TimeAsync calls it before ending with a
    /// server notice, so AccessEnd calls back instead of continuing.
    /// </summary>
    public void AccessSuspend()
    {
        this.AccessQueue = new Queue<ACCESS_KIND>();
    }

    public void AccessEnd( RESULT _result )
    {
        // Returns when no request is active and nothing is queued. This drops replies that arrive
        // after a timeout or after the callback has already run.
        if ( !this.accessFlg && this.AccessQueue.Count == 0 )
        {
            return;
        }
        this.returnData.result = _result;
        // For OLD_VERSION and SERVER_STOP, AccessSuspend has already emptied the queue, so the
        // callback ends the chain.
        if ( _result == RESULT.OLD_VERSION )
        {
            CallbackData();
        }
        // SERVER_INFO takes the same path as SUCCESS. Because TimeAsync suspended the queue first,
        // it always reaches the callback.
        if ( _result == RESULT.SERVER_INFO )
        {
            if ( this.AccessQueue.Count > 0 )
            {
                this.AccessQueue.Dequeue();
            }
            if ( this.AccessQueue.Count > 0 )
            {
                this.AccessStart();
            }
            else
            {
                this.CallbackData();
            }
        }
        if ( _result == RESULT.SERVER_STOP )
        {
            CallbackData();
        }
        // NOT_FOUND and FALSE drop the remaining steps; for example, a failed TIME step means the
        // LOGIN queued behind it never runs.
        if ( _result == RESULT.NOT_FOUND )
        {
            this.AccessQueue = new Queue<ACCESS_KIND>();
            this.CallbackData();
        }
        if ( _result == RESULT.FALSE )
        {
            this.AccessQueue = new Queue<ACCESS_KIND>();
            this.CallbackData();
        }
        // Removes the finished head and starts the next step, or calls back when no steps remain.
        // Example: CallLogin queues TIME and LOGIN. TIME succeeds and LOGIN starts; LOGIN may
        // append REWARD_CHECK, which then runs before the callback.
        if ( _result == RESULT.SUCCESS )
        {
            if ( this.AccessQueue.Count > 0 )
            {
                this.AccessQueue.Dequeue();
            }
            if ( this.AccessQueue.Count > 0 )
            {
                this.AccessStart();
            }
            else
            {
                this.CallbackData();
            }
        }
        // Runs last, after AccessStart has already sent the request for any next step.
        ncmbSettings.enabled = false;
    }

    public void CallbackData()
    {
        // The callback is deferred through a coroutine so it fires no sooner than about one second
        // after AccessInit.
        StartCoroutine( _CallbackData() );
    }
    private IEnumerator _CallbackData()
    {
        // Example: a chain that finished after 0.3 s waits another 0.7 s, while one that took 2 s
        // calls back at once.
        float waitTime = 1f - accessWaitTime;
        if( waitTime > 0f )
        {
            yield return new WaitForSeconds( waitTime );
        }
        // Cleared before the callback runs, so the callback can start a new request; AccessInit
        // inside it sets the flag again.
        this.accessFlg = false;
        this.callbackData( this.returnData );
        // The dialog is hidden only when the callback did not start another request, so
        // back-to-back requests keep it on screen.
        if( !accessFlg )
        {
            this.accessDialog.Hide();
        }
    }

    //---------------------------------------------------------

    public void CallTime( CallBackData _callback )
    {
        // Runs only the TIME step: the version and status check, the clock sync, the week number,
        // the tournament type and pruning of the battle history.
        this.AccessInit( _callback );
        this.popNaiveAd = true;
        this.AccessEnqueue( NETWORK_KIND.TIME );
        this.AccessStart();
    }

    /// <summary>
    /// Queues TIME and then SIGN_UP. The profile is kept in argData.signUp, and SignUpAsync writes
    /// it into a new WeeklyData record and a matching UserData record.
    /// </summary>
    public void CallSignUp(
        string _name, int _address, int _foundationDay, string _team_data, int _tactics,
        int _uniformNo, int _achieve1, int _achieve2, int _achieveLink, int _noBattle,
        CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.argData.signUp.Init();
        this.argData.signUp.schoolName = _name;
        this.argData.signUp.address = _address;
        this.argData.signUp.foundationDay = _foundationDay;
        this.argData.signUp.teamData = _team_data;
        this.argData.signUp.tactics = _tactics;
        this.argData.signUp.uniformNo = _uniformNo;
        this.argData.signUp.achieve1 = _achieve1;
        this.argData.signUp.achieve2 = _achieve2;
        this.argData.signUp.achieveLink = _achieveLink;
        this.argData.signUp.noBattle = _noBattle;
        this.AccessEnqueue( NETWORK_KIND.SIGN_UP );
        this.AccessStart();
    }

    /// <summary>
    /// Queues TIME and then LOGIN. On success, myObject is the current WeeklyData record, and a
    /// REWARD_CHECK step may have run behind LOGIN.
    /// </summary>
    public void CallLogin( CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.AccessEnqueue( NETWORK_KIND.LOGIN );
        this.AccessStart();
    }

    /// <summary>
    /// Queues TIME and then TAKE_OVER with the code the user entered. NOT_FOUND reaches the
    /// callback when no UserData record carries that code.
    /// </summary>
    public void CallTakeOver(
        string _take_over_id,
        CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.argData.takeOver.Init();
        this.argData.takeOver.takeOverId = _take_over_id;
        this.AccessEnqueue( NETWORK_KIND.TAKE_OVER );
        this.AccessStart();
    }

    /// <summary>
    /// Queues TIME and then UPDATE_USER_DATA, which writes the current myData profile into
    /// myObject. The flag decides whether editableTime moves seven days ahead.
    /// </summary>
    public void CallUpdateUserData(
        bool _editableTimeFlg, CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.argData.updateUser.Init();
        this.argData.updateUser.editableTimeFlg = _editableTimeFlg;
        this.AccessEnqueue( NETWORK_KIND.UPDATE_USER_DATA );
        this.AccessStart();
    }

    /// <summary>
    /// Queues FIND_RIVAL without a TIME step, so the recent-battle exclusions are the ones left
    /// after the last TIME step's pruning.
    /// </summary>
    public void CallFindRival( CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = false;
        this.AccessEnqueue( NETWORK_KIND.FIND_RIVAL );
        this.AccessStart();
    }
    /// <summary>
    /// Queues TIME and then FIND_RIVAL_COMPETITION. The TIME step sets tournamentType, which
    /// selects a prefectural, regional or national search, or an immediate success.
    /// </summary>
    public void CallFindRivalCompetition( COMPETITION _compe, CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.argData.findRivalCompetition.Init();
        this.argData.findRivalCompetition.compe = _compe;
        this.AccessEnqueue( NETWORK_KIND.FIND_RIVAL_COMPETITION );
        this.AccessStart();
    }

    /// <summary>
    /// Queues this school's result step and then the rival's. Both read the counts stored here, and
    /// the rival step writes to rivalObject, which only FindRivalAsync sets.
    /// </summary>
    public void CallBattleResult( BATTLE_RESULT _battle_result, int _myHomerun, int _myHit, int _myStruckOut,
        int _rivalHomerun, int _rivalHit, int _rivalStruckOut, CallBackData _callback )
    {
        this.AccessInit( _callback );
        popNaiveAd = true;
        this.argData.battleResult.Init();
        this.argData.battleResult.result = _battle_result;
        this.argData.battleResult.myHomerun = _myHomerun;
        this.argData.battleResult.myHit = _myHit;
        this.argData.battleResult.myStruckOut = _myStruckOut;
        this.argData.battleResult.rivalHomerun = _rivalHomerun;
        this.argData.battleResult.rivalHit = _rivalHit;
        this.argData.battleResult.rivalStruckOut = _rivalStruckOut;
        this.AccessEnqueue( NETWORK_KIND.BATTLE_RESULT );
        this.AccessStart();
    }

	public void CallGetProfileRanking( CallBackData _callback )
	{
		this.AccessInit (_callback);
		this.popNaiveAd = true;
		this.AccessEnqueue( NETWORK_KIND.GET_PROFILE_RANKING );
		this.AccessStart();
	}

    /// <summary>
    /// Passing _nowData as false asks for last week's ranking. The rows and this school's place
    /// land in returnData.dailyRanking.
    /// </summary>
    public void CallGetWeeklyRanking(RANKING_KIND _kind, bool _nowData, CallBackData _callback)
    {
        this.AccessInit(_callback);
        popNaiveAd = true;
        this.argData.getWeeklyRanking.Init();
        this.argData.getWeeklyRanking.nowData = _nowData;
        this.argData.getWeeklyRanking.kind = _kind;
        this.AccessEnqueue(NETWORK_KIND.GET_WEEKLY_RANKING);
        this.AccessStart();
    }

    /// <summary>
    /// Runs the previous-week placement check directly, without a TIME step.
    /// </summary>
    public void CallRewardCheck( CallBackData _callback)
    {
        this.AccessInit(_callback);
        popNaiveAd = true;
        this.AccessEnqueue(NETWORK_KIND.REWARD_CHECK);
        this.AccessStart();
    }

    /// <summary>
    /// Runs NEW_USER_DATA without a TIME step, so its week comparison uses the clock as last
    /// synced.
    /// </summary>
    public void CallNewUserData(CallBackData _callback)
    {
        this.AccessInit(_callback);
        popNaiveAd = true;
        this.AccessEnqueue(NETWORK_KIND.NEW_USER_DATA);
        this.AccessStart();
    }
    //---------------------------------------------------------

    private void TimeAsync()
    {
        // With no network the step fails immediately instead of waiting for the ten-second
        // timeout.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AccessEnd(RESULT.FALSE);
            return;
        }

        // Reads the first ServerData record. Every value below comes from objectList[0], so that
        // table must hold at least one record.
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ServerData");
        query.Limit = 1;

        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            returnData.serverData.Init();
            // Any platform other than Android and iOS reads the Android entries.
            if (Application.platform == RuntimePlatform.Android)
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                // Enum.ToObject converts the stored int; for example, 2 becomes STOP.
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["iOS_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["iOS_message"]);
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["iOS_status"]));
            }
            else
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
            }
            // Version and status are checked whenever TIME, SIGN_UP or LOGIN is queued. Each
            // failing outcome empties the queue first, so AccessEnd calls back instead of running
            // the next step.
            if (this.AccessQueue.Contains(NiftyNetwork.ACCESS_KIND.TIME) ||
                this.AccessQueue.Contains(NiftyNetwork.ACCESS_KIND.SIGN_UP) ||
                this.AccessQueue.Contains(NiftyNetwork.ACCESS_KIND.LOGIN))
            {
                if (this.returnData.serverData.version > NETWORK_VERSION)
                {
                    this.returnData.serverData.status = SERVER_STATUS.OLD;
                    AccessSuspend();
                    AccessEnd(RESULT.OLD_VERSION);
                    return;
                }
                // INFO and STOP end the chain with their own result, so the callback can show the
                // server message carried in returnData.serverData.
                if (this.returnData.serverData.status == SERVER_STATUS.INFO)
                {
                    AccessSuspend();
                    AccessEnd(RESULT.SERVER_INFO);
                    return;
                }
                else if (this.returnData.serverData.status == SERVER_STATUS.STOP)
                {
                    AccessSuspend();
                    this.AccessEnd(RESULT.SERVER_STOP);
                    return;
                }
            }

            // Writing a field and saving makes the server refresh this record's update date, which
            // StartClock then reads as the current server time.
            objectList[0]["field"] = 0;
            objectList[0].SaveAsync((NCMBException e2) => {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                //NCMBDateオブジェクトをDateTime型に変換する場合
                StartClock(objectList[0]);
                // The week number, the week start date and the tournament type all derive from the
                // clock that was just synced, so they must come after StartClock.
                CheckWeeklyNum();
                System.DateTime dt = this.clock.clockTime;
                // Example: week 2 starts 14 days after the base date.
                dt = weeklyDefaultDate.AddDays(weeklyNum * 7);
                weeklyStartDate = dt;
                tournamentType = GameSaveData.CheckNeedTournamentOpponent(this.clock.clockTime);
                //1時間以外の対戦した学校は対戦相手から省く
                bool save = false;
                // Drops battles recorded more than one hour before serverTime. The i-- keeps the
                // index on the element that moved into the removed slot. Example: at 15:00,
                // entries at 13:30 and 14:30 leave only the 14:30 entry.
                if (battleTimeList.Count > 0)
                {
                    for (int i = 0; i < battleTimeList.Count; i++)
                    {
                        if (battleTimeList[i] < serverTime.AddHours(-1))
                        {
                            battleIdList.RemoveAt(i);
                            battleTimeList.RemoveAt(i);
                            save = true;
                            i--;
                        }
                    }
                }
                // PlayerPrefs is rewritten only when something was removed.
                if (save)
                {
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                }

                AccessEnd(RESULT.SUCCESS);
            });
        });

    }

    /// <summary>
    /// Creates this school's current WeeklyData record and then a UserData record with the same
    /// profile. The second save starts only after the first succeeds, and PlayerPrefs records the
    /// sign-up only after both have succeeded. If the second save fails, the WeeklyData record
    /// remains on the server and myObject already points to it.
    /// </summary>
    private void SignUpAsync()
    {
        // Both records share one random point. Tournament searches order schools by nearness to
        // another random point.
        NCMBGeoPoint geo = GetGetPoint();

        NCMBObject user = new NCMBObject( "WeeklyData" );

        user[ FIELD_SCHOOL_ID ] = this.schoolId;
        user[ FIELD_SCHOOL_NAME ] = this.argData.signUp.schoolName;
        user[ FIELD_ADDRESS ] = this.argData.signUp.address;
        user[ FIELD_FOUNDATION_DAY ] = this.argData.signUp.foundationDay;
        user[ FIELD_TEAM_DATA ] = this.argData.signUp.teamData;
        user[ FIELD_TACTICS ] = this.argData.signUp.tactics;
        user[ FIELD_ACHIEVE1 ] = this.argData.signUp.achieve1;
        user[ FIELD_ACHIEVE2 ] = this.argData.signUp.achieve2;
        user[ FIELD_ACHIEVE_LINK ] = this.argData.signUp.achieveLink;
        user[ FIELD_UNIFORM_NO ] = this.argData.signUp.uniformNo;
        user[ FIELD_TOTAL_WIN ] = 0;
        user[ FIELD_TOTAL_LOSE ] = 0;
        user[ FIELD_TOTAL_DRAW ] = 0;
        user[ FIELD_TOTAL_HOMERUN ] = 0;
        user[ FIELD_TOTAL_HIT ] = 0;
        user[ FIELD_TOTAL_STRUCK_OUT ] = 0;
        user[ FIELD_BATTLE_CHALLENGED ] = 0;
        // editableTime starts seven days after serverTime.
        user[ FIELD_EDITABLE_TIME ] = serverTime.AddDays( 7 );
        user[ FIELD_LOGIN_TIME ] = serverTime;
        user[ FIELD_PLATFORM ] = (int)this.myData.platform;
        user[ FIELD_TAKEOVER_ID ] = this.takeoverId;
        user[ FIELD_NO_BATTLE ] = this.argData.signUp.noBattle;
        user[ FIELD_BAN ] = 0;
        user[ FIELD_GEO_POINT ] = geo;

        // CheckWeeklyNum ties the record to the current week, derived from the synced clock.
        user[ FIELD_WEEKLY_NUM ] = this.CheckWeeklyNum();
        user[ FIELD_WEEKLY_WIN ] = 0;
        user[ FIELD_WEEKLY_LOSE ] = 0;
        user[ FIELD_WEEKLY_DRAW ] = 0;
        user[ FIELD_WEEKLY_HOMERUN ] = 0;
        user[ FIELD_WEEKLY_HIT ] = 0;
        user[ FIELD_WEEKLY_STRUCK_OUT ] = 0;
        user[ FIELD_OLD_DATA ] = 0;

        // The weekly time fields start at the sign-up time and act as the ascending tie-break in
        // rankings.
        user[ FIELD_WEEKLY_WIN_TIME ] = this.clock.clockTime;
        user[ FIELD_WEEKLY_HOMERUN_TIME ] = this.clock.clockTime;
        user[ FIELD_WEEKLY_HIT_TIME ] = this.clock.clockTime;
        user[ FIELD_WEEKLY_STRUCK_OUT_TIME ] = this.clock.clockTime;
		// Nothing is stored locally until the save succeeds; on failure the chain ends with FALSE.
		user.SaveAsync(( NCMBException e ) => {
			if( e != null )
			{
				AccessEnd( RESULT.FALSE );
				return;
			}
            // myObject is the WeeklyData record. Later updates and battle results write to it, not
            // to the UserData record.
            this.myObject = user;
            this.myData.Init( myObject );
            this.myWeeklyData.Init( myObject );
            // The UserData record holds the same fields; login copies between the two, so either
            // can restore the other.
            user = new NCMBObject("UserData");

            user[FIELD_SCHOOL_ID] = this.schoolId;
            user[FIELD_SCHOOL_NAME] = this.argData.signUp.schoolName;
            user[FIELD_ADDRESS] = this.argData.signUp.address;
            user[FIELD_FOUNDATION_DAY] = this.argData.signUp.foundationDay;
            user[FIELD_TEAM_DATA] = this.argData.signUp.teamData;
            user[FIELD_TACTICS] = this.argData.signUp.tactics;
            user[FIELD_ACHIEVE1] = this.argData.signUp.achieve1;
            user[FIELD_ACHIEVE2] = this.argData.signUp.achieve2;
            user[FIELD_ACHIEVE_LINK] = this.argData.signUp.achieveLink;
            user[FIELD_UNIFORM_NO] = this.argData.signUp.uniformNo;
            user[FIELD_TOTAL_WIN] = 0;
            user[FIELD_TOTAL_LOSE] = 0;
            user[FIELD_TOTAL_DRAW] = 0;
            user[FIELD_TOTAL_HOMERUN] = 0;
            user[FIELD_TOTAL_HIT] = 0;
            user[FIELD_TOTAL_STRUCK_OUT] = 0;
            user[FIELD_BATTLE_CHALLENGED] = 0;
            user[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
            user[FIELD_LOGIN_TIME] = serverTime;
            user[FIELD_PLATFORM] = (int)this.myData.platform;
            user[FIELD_TAKEOVER_ID] = this.takeoverId;
            //バトル禁止になっている可能性があるので0にしておく
            user[FIELD_NO_BATTLE] = 0;
            user[FIELD_BAN] = 0;
            user[FIELD_GEO_POINT] = geo;

            user[FIELD_WEEKLY_NUM] = this.CheckWeeklyNum();
            user[FIELD_WEEKLY_WIN] = 0;
            user[FIELD_WEEKLY_LOSE] = 0;
            user[FIELD_WEEKLY_DRAW] = 0;
            user[FIELD_WEEKLY_HOMERUN] = 0;
            user[FIELD_WEEKLY_HIT] = 0;
            user[FIELD_WEEKLY_STRUCK_OUT] = 0;

            user[FIELD_OLD_DATA] = 0;

            user[FIELD_WEEKLY_WIN_TIME] = this.clock.clockTime;
            user[FIELD_WEEKLY_HOMERUN_TIME] = this.clock.clockTime;
            user[FIELD_WEEKLY_HIT_TIME] = this.clock.clockTime;
            user[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.clock.clockTime;

            user.SaveAsync( (NCMBException e2) => {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // Storing the week number here means the next login sees no week change and queues
                // no REWARD_CHECK until the week moves on.
                PlayerPrefs.SetInt( DEFINE_WEEK_NUM, this.CheckWeeklyNum() );
                PlayerPrefs.SetString( DEFINE_SCHOOL_ID, this.schoolId );
                PlayerPrefs.SetInt( DEFINE_SIGN_UP, 1 );
                PlayerPrefs.SetString( DEFINE_SCHOOL_NAME, argData.signUp.schoolName );
                PlayerPrefs.SetInt( DEFINE_SCHOOL_ADDRESS, argData.signUp.address );
                PlayerPrefs.Save();
                AccessEnd(RESULT.SUCCESS);
            });
		});
	}

    /// <summary>
    /// Looks up this school's current WeeklyData record, the one with oldData 0. If none exists, a
    /// new one is built from the UserData record. Otherwise the current record is refreshed and
    /// mirrored back into UserData. Either path may append REWARD_CHECK to the queue before
    /// succeeding.
    /// </summary>
    private void LoginAsync()
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>( "WeeklyData" );
        query.WhereEqualTo( FIELD_SCHOOL_ID, this.schoolId );
        // Filtering on oldData 0 skips records already replaced by a newer week's record.
        query.WhereEqualTo( FIELD_OLD_DATA, 0 );
        query.Limit = 1;

        query.FindAsync( ( List<NCMBObject> objectList, NCMBException e ) => {
			if( e != null )
			{
				AccessEnd( RESULT.FALSE );
				return;
			}

            // With no current record the UserData record is the source. If that is missing too,
            // login fails with FALSE.
            if (objectList.Count == 0 )
            {
                //WeeklyDataなければ新規作成
                query = new NCMBQuery<NCMBObject>( "UserData" );
                query.Limit = 1;
                query.WhereEqualTo( FIELD_SCHOOL_ID, this.schoolId );
                query.FindAsync( ( List<NCMBObject> objectList2, NCMBException e2 ) => {
                    if( e2 != null )
                    {
                        AccessEnd( RESULT.FALSE );
                        return;
                    }
                    if( objectList2.Count == 0 )
                    {
                        AccessEnd( RESULT.FALSE );
                        return;
                    }
                    NCMBObject newUser = new NCMBObject( "WeeklyData" );
                    // Every field, including weeklyNum and oldData, is copied as UserData holds
                    // it; only loginTime is set anew.
                    newUser[ FIELD_SCHOOL_ID ] = objectList2[ 0 ][ FIELD_SCHOOL_ID ];
                    newUser[ FIELD_SCHOOL_NAME ] = objectList2[ 0 ][ FIELD_SCHOOL_NAME ];
                    newUser[ FIELD_ADDRESS ] = objectList2[ 0 ][ FIELD_ADDRESS ];
                    newUser[ FIELD_FOUNDATION_DAY ] = objectList2[ 0 ][ FIELD_FOUNDATION_DAY ];
                    newUser[ FIELD_TEAM_DATA ] = objectList2[ 0 ][ FIELD_TEAM_DATA ];
                    newUser[ FIELD_TACTICS ] = objectList2[ 0 ][ FIELD_TACTICS ];
                    newUser[ FIELD_ACHIEVE1 ] = objectList2[ 0 ][ FIELD_ACHIEVE1 ];
                    newUser[ FIELD_ACHIEVE2 ] = objectList2[ 0 ][ FIELD_ACHIEVE2 ];
                    newUser[ FIELD_ACHIEVE_LINK ] = objectList2[ 0 ][ FIELD_ACHIEVE_LINK ];
                    newUser[ FIELD_UNIFORM_NO ] = objectList2[ 0 ][ FIELD_UNIFORM_NO ];
                    newUser[ FIELD_TOTAL_WIN ] = objectList2[ 0 ][ FIELD_TOTAL_WIN ];
                    newUser[ FIELD_TOTAL_LOSE ] = objectList2[ 0 ][ FIELD_TOTAL_LOSE ];
                    newUser[ FIELD_TOTAL_DRAW ] = objectList2[ 0 ][ FIELD_TOTAL_DRAW ];
                    newUser[ FIELD_TOTAL_HOMERUN ] = objectList2[ 0 ][ FIELD_TOTAL_HOMERUN ];
                    newUser[ FIELD_TOTAL_HIT ] = objectList2[ 0 ][ FIELD_TOTAL_HIT ];
                    newUser[ FIELD_TOTAL_STRUCK_OUT ] = objectList2[ 0 ][ FIELD_TOTAL_STRUCK_OUT ];
                    newUser[ FIELD_BATTLE_CHALLENGED ] = objectList2[ 0 ][ FIELD_BATTLE_CHALLENGED ];
                    newUser[ FIELD_EDITABLE_TIME ] = objectList2[ 0 ][ FIELD_EDITABLE_TIME ];
                    newUser[ FIELD_LOGIN_TIME ] = serverTime;
                    newUser[ FIELD_PLATFORM ] = objectList2[ 0 ][ FIELD_PLATFORM ];
                    newUser[ FIELD_TAKEOVER_ID ] = objectList2[ 0 ][ FIELD_TAKEOVER_ID ];
                    newUser[ FIELD_NO_BATTLE ] = objectList2[ 0 ][ FIELD_NO_BATTLE ];
                    newUser[ FIELD_BAN ] = objectList2[ 0 ][ FIELD_BAN ];
                    newUser[ FIELD_GEO_POINT ] = objectList2[ 0 ][ FIELD_GEO_POINT ];

                    newUser[ FIELD_WEEKLY_NUM ] = objectList2[ 0 ][ FIELD_WEEKLY_NUM ];
                    newUser[ FIELD_WEEKLY_WIN ] = objectList2[ 0 ][ FIELD_WEEKLY_WIN ];
                    newUser[ FIELD_WEEKLY_LOSE ] = objectList2[ 0 ][ FIELD_WEEKLY_LOSE ];
                    newUser[ FIELD_WEEKLY_DRAW ] = objectList2[ 0 ][ FIELD_WEEKLY_DRAW ];
                    newUser[ FIELD_WEEKLY_HOMERUN ] = objectList2[ 0 ][ FIELD_WEEKLY_HOMERUN ];
                    newUser[ FIELD_WEEKLY_HIT ] = objectList2[ 0 ][ FIELD_WEEKLY_HIT ];
                    newUser[ FIELD_WEEKLY_STRUCK_OUT ] = objectList2[ 0 ][ FIELD_WEEKLY_STRUCK_OUT ];
                    newUser[ FIELD_OLD_DATA ] = objectList2[ 0 ][ FIELD_OLD_DATA ];

                    newUser[ FIELD_WEEKLY_WIN_TIME ] = objectList2[ 0 ][ FIELD_WEEKLY_WIN_TIME ];
                    newUser[ FIELD_WEEKLY_HOMERUN_TIME ] = objectList2[ 0 ][ FIELD_WEEKLY_HOMERUN_TIME ];
                    newUser[ FIELD_WEEKLY_HIT_TIME ] = objectList2[ 0 ][ FIELD_WEEKLY_HIT_TIME ];
                    newUser[ FIELD_WEEKLY_STRUCK_OUT_TIME ] = objectList2[ 0 ][ FIELD_WEEKLY_STRUCK_OUT_TIME ];
				    newUser.SaveAsync(( NCMBException e3 ) => {
					    if( e3 != null )
					    {
						    AccessEnd( RESULT.FALSE );
						    return;
					    }

                        this.myObject = newUser;
                        this.myData.Init( myObject );
                        this.myWeeklyData.Init( myObject );

                        //クライアントで保持しておくWeeklyの値
                        this.returnData.reward.Init();
                        // While DEFINE_OPEN_RANKING is 0, REWARD_CHECK is appended behind LOGIN
                        // whenever the current week differs from the week stored under
                        // DEFINE_WEEK_NUM. That key defaults to -1, so a first login always
                        // differs. AccessEnd(SUCCESS) then runs the check before the callback.
                        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                        {
                            //保持しておったWeeklyNum
                            int pref_weekly_num = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                            if (this.CheckWeeklyNum() != pref_weekly_num)
                            {
                                this.AccessQueue.Enqueue(NiftyNetwork.ACCESS_KIND.REWARD_CHECK);
                            }
                        }
                        AccessEnd(RESULT.SUCCESS);
				    });	
                });
                return;
            }
            //WeeklyDataあればそのままログイン
            objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
            objectList[0][FIELD_LOGIN_TIME] = serverTime;

            objectList[0].SaveAsync((NCMBException e4) => {
                if (e4 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // The WeeklyData record becomes myObject before UserData is updated, so it stays
                // loaded locally even if the UserData steps fail.
                this.myObject = objectList[0];
                this.myData.Init(myObject);
                this.myWeeklyData.Init(myObject);

                query = new NCMBQuery<NCMBObject>("UserData");
                query.Limit = 1;
                query.WhereEqualTo(FIELD_SCHOOL_ID, this.schoolId);
                query.FindAsync((List<NCMBObject> objectList2, NCMBException e4_5) => {
                    if (e4_5 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    if (objectList2.Count == 0)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    // UserData mirrors every field of the current WeeklyData record, so a later
                    // rebuild from UserData restores the latest state.
                    objectList2[0][FIELD_SCHOOL_ID] = objectList[0][FIELD_SCHOOL_ID];
                    objectList2[0][FIELD_SCHOOL_NAME] = objectList[0][FIELD_SCHOOL_NAME];
                    objectList2[0][FIELD_ADDRESS] = objectList[0][FIELD_ADDRESS];
                    objectList2[0][FIELD_FOUNDATION_DAY] = objectList[0][FIELD_FOUNDATION_DAY];
                    objectList2[0][FIELD_TEAM_DATA] = objectList[0][FIELD_TEAM_DATA];
                    objectList2[0][FIELD_TACTICS] = objectList[0][FIELD_TACTICS];
                    objectList2[0][FIELD_ACHIEVE1] = objectList[0][FIELD_ACHIEVE1];
                    objectList2[0][FIELD_ACHIEVE2] = objectList[0][FIELD_ACHIEVE2];
                    objectList2[0][FIELD_ACHIEVE_LINK] = objectList[0][FIELD_ACHIEVE_LINK];
                    objectList2[0][FIELD_UNIFORM_NO] = objectList[0][FIELD_UNIFORM_NO];
                    objectList2[0][FIELD_TOTAL_WIN] = objectList[0][FIELD_TOTAL_WIN];
                    objectList2[0][FIELD_TOTAL_LOSE] = objectList[0][FIELD_TOTAL_LOSE];
                    objectList2[0][FIELD_TOTAL_DRAW] = objectList[0][FIELD_TOTAL_DRAW];
                    objectList2[0][FIELD_TOTAL_HOMERUN] = objectList[0][FIELD_TOTAL_HOMERUN];
                    objectList2[0][FIELD_TOTAL_HIT] = objectList[0][FIELD_TOTAL_HIT];
                    objectList2[0][FIELD_TOTAL_STRUCK_OUT] = objectList[0][FIELD_TOTAL_STRUCK_OUT];
                    objectList2[0][FIELD_BATTLE_CHALLENGED] = objectList[0][FIELD_BATTLE_CHALLENGED];
                    objectList2[0][FIELD_EDITABLE_TIME] = objectList[0][FIELD_EDITABLE_TIME];
                    objectList2[0][FIELD_LOGIN_TIME] = objectList[0][FIELD_LOGIN_TIME];
                    objectList2[0][FIELD_PLATFORM] = objectList[0][FIELD_PLATFORM];
                    objectList2[0][FIELD_TAKEOVER_ID] = objectList[0][FIELD_TAKEOVER_ID];
                    objectList2[0][FIELD_NO_BATTLE] = objectList[0][FIELD_NO_BATTLE];
                    objectList2[0][FIELD_BAN] = objectList[0][FIELD_BAN];
                    objectList2[0][FIELD_GEO_POINT] = objectList[0][FIELD_GEO_POINT];

                    objectList2[0][FIELD_WEEKLY_NUM] = objectList[0][FIELD_WEEKLY_NUM];
                    objectList2[0][FIELD_WEEKLY_WIN] = objectList[0][FIELD_WEEKLY_WIN];
                    objectList2[0][FIELD_WEEKLY_LOSE] = objectList[0][FIELD_WEEKLY_LOSE];
                    objectList2[0][FIELD_WEEKLY_DRAW] = objectList[0][FIELD_WEEKLY_DRAW];
                    objectList2[0][FIELD_WEEKLY_HOMERUN] = objectList[0][FIELD_WEEKLY_HOMERUN];
                    objectList2[0][FIELD_WEEKLY_HIT] = objectList[0][FIELD_WEEKLY_HIT];
                    objectList2[0][FIELD_WEEKLY_STRUCK_OUT] = objectList[0][FIELD_WEEKLY_STRUCK_OUT];
                    objectList2[0][FIELD_OLD_DATA] = objectList[0][FIELD_OLD_DATA];

                    objectList2[0][FIELD_WEEKLY_WIN_TIME] = objectList[0][FIELD_WEEKLY_WIN_TIME];
                    objectList2[0][FIELD_WEEKLY_HOMERUN_TIME] = objectList[0][FIELD_WEEKLY_HOMERUN_TIME];
                    objectList2[0][FIELD_WEEKLY_HIT_TIME] = objectList[0][FIELD_WEEKLY_HIT_TIME];
                    objectList2[0][FIELD_WEEKLY_STRUCK_OUT_TIME] = objectList[0][FIELD_WEEKLY_STRUCK_OUT_TIME];

                    objectList2[0].SaveAsync((NCMBException e5) =>
                    {
                        if (e5 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }

                        //クライアントで保持しておくWeeklyの値
                        this.returnData.reward.Init();
                        if(PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                        {
                            //保持しておったWeeklyNum
                            int pref_weekly_num = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                            if (this.CheckWeeklyNum() != pref_weekly_num)
                            {
                                this.AccessQueue.Enqueue(NiftyNetwork.ACCESS_KIND.REWARD_CHECK);
                            }
                        }
                        AccessEnd(RESULT.SUCCESS);
                    });
                });
            });
        });
    }

    /// <summary>
    /// Finds the UserData record carrying the entered code; if none matches, the result is
    /// NOT_FOUND. The record is given this device's current takeover code, saved, and becomes
    /// myObject. ChangeId then adopts the record's school id and stores a newly generated takeover
    /// code in PlayerPrefs.
    /// </summary>
    private void TakeOverAsync()
    {
        NCMBQuery<NCMBObject> userQuery = new NCMBQuery<NCMBObject>("UserData");
        userQuery.Limit = 1;
        userQuery.WhereEqualTo(FIELD_TAKEOVER_ID, this.argData.takeOver.takeOverId);
        userQuery.FindAsync((List<NCMBObject> objectList, NCMBException e) => {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            if (objectList.Count == 0)
            {
                AccessEnd(RESULT.NOT_FOUND);
                return;
            }

            objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
            objectList[0][FIELD_LOGIN_TIME] = serverTime;
            // The entered code is overwritten, so it matches no record after a successful
            // takeover.
            objectList[0][FIELD_TAKEOVER_ID] = this.takeoverId;

            //ユーザーデータ保存
            objectList[0].SaveAsync((NCMBException e2) => {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // Here myObject is the UserData record, not a WeeklyData record.
                this.myObject = objectList[0];
                this.myData.Init(myObject);
                this.myWeeklyData.Init(myObject);

                ChangeId(myData.schoolId);

                AccessEnd(RESULT.SUCCESS);
            });

        });
    }

    private void UpdateUserDataAsync()
    {
        // Writes myData's profile fields into myObject, which sign-up, login or takeover must have
        // loaded. Totals and weekly counters are left untouched.
        this.myObject[FIELD_SCHOOL_NAME] = this.myData.schoolName;
        this.myObject[ FIELD_ADDRESS ] = this.myData.address;
        this.myObject[ FIELD_FOUNDATION_DAY ] = this.myData.foundationDay;
        this.myObject[ FIELD_TEAM_DATA ] = this.myData.teamData;
        this.myObject[ FIELD_TACTICS ] = this.myData.tactics;
        this.myObject[ FIELD_UNIFORM_NO ] = this.myData.uniformNo;
        this.myObject[ FIELD_ACHIEVE1 ] = this.myData.achieve1;
        this.myObject[ FIELD_ACHIEVE2 ] = this.myData.achieve2;
        this.myObject[ FIELD_ACHIEVE_LINK ] = this.myData.achieveLink;
        this.myObject[ FIELD_NO_BATTLE ] = this.myData.noBattle;
        if( argData.updateUser.editableTimeFlg )
        {
            this.myObject[ FIELD_EDITABLE_TIME ] = serverTime.AddDays( 7 );
        }
		this.myObject.SaveAsync(( NCMBException e2 ) => {
			if( e2 != null )
			{
				AccessEnd( RESULT.FALSE );
				return;
			}
            // editableTime is read back from the record, so myData holds the saved value whether
            // or not it changed.
            myData.editableTime = System.Convert.ToDateTime(this.myObject[ FIELD_EDITABLE_TIME ] );
            PlayerPrefs.SetString( DEFINE_SCHOOL_NAME, myData.schoolName );
            PlayerPrefs.SetInt( DEFINE_SCHOOL_ADDRESS, myData.address );
            PlayerPrefs.Save();
			AccessEnd( RESULT.SUCCESS );
		});
	}
    //表彰の際に初期化したものも保存する
    private void NewUserDataAsync()
    {
        // Refreshes weeklyNum from the last synced clock before comparing it with the week stored
        // on myObject.
        CheckWeeklyNum();
        // Same week: the profile from myData is written and the weekly counters are zeroed on the
        // existing record. Different week: the old record is marked oldData 1, and a new record
        // for this week is created with zeroed weekly counters and the old totals.
        if (System.Convert.ToInt32(this.myObject[FIELD_WEEKLY_NUM]) == this.weeklyNum)
        {
            //新週じゃない
            this.myObject[FIELD_SCHOOL_NAME] = this.myData.schoolName;
            this.myObject[FIELD_ADDRESS] = this.myData.address;
            this.myObject[FIELD_FOUNDATION_DAY] = this.myData.foundationDay;
            this.myObject[FIELD_TEAM_DATA] = this.myData.teamData;
            this.myObject[FIELD_TACTICS] = this.myData.tactics;
            this.myObject[FIELD_UNIFORM_NO] = this.myData.uniformNo;
            this.myObject[FIELD_ACHIEVE1] = this.myData.achieve1;
            this.myObject[FIELD_ACHIEVE2] = this.myData.achieve2;
            this.myObject[FIELD_ACHIEVE_LINK] = this.myData.achieveLink;
            this.myObject[FIELD_NO_BATTLE] = this.myData.noBattle;

            this.myObject[FIELD_WEEKLY_WIN] = 0;
            this.myObject[FIELD_WEEKLY_LOSE] = 0;
            this.myObject[FIELD_WEEKLY_DRAW] = 0;
            this.myObject[FIELD_WEEKLY_HOMERUN] = 0;
            this.myObject[FIELD_WEEKLY_HIT] = 0;
            this.myObject[FIELD_WEEKLY_STRUCK_OUT] = 0;
            // Reads the editableTimeFlg left by the last CallUpdateUserData, which is true after
            // Awake.
            if (argData.updateUser.editableTimeFlg)
            {
                this.myObject[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
            }
            this.myObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // The save refreshed the record's update date, so the clock is resynced from it.
                this.StartClock(this.myObject);

                Debug.Log("DEFINE_CHANGE_WEEK_SIGN_UP true");
                PlayerPrefs.SetInt(DEFINE_CHANGE_WEEK_SIGN_UP, 1);
                this.myData.Init(myObject);
                this.myWeeklyData.Init(myObject);
                AccessEnd(RESULT.SUCCESS);
            });
        }
        else
        { 
            // The old record is marked before its replacement is saved. If the second save fails,
            // this school has no record with oldData 0 on the server until a later login creates
            // one.
            this.myObject[FIELD_OLD_DATA] = 1;
            this.myObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // Profile fields come from myData, while totals, times and the takeover code come
                // from the old record.
                NCMBObject newUser = new NCMBObject("WeeklyData");
                newUser[FIELD_SCHOOL_ID] = this.myObject[FIELD_SCHOOL_ID];
                newUser[FIELD_SCHOOL_NAME] = this.myData.schoolName;
                newUser[FIELD_ADDRESS] = this.myData.address;
                newUser[FIELD_FOUNDATION_DAY] = this.myData.foundationDay;
                newUser[FIELD_TEAM_DATA] = this.myData.teamData;
                newUser[FIELD_TACTICS] = this.myData.tactics;
                newUser[FIELD_UNIFORM_NO] = this.myData.uniformNo;
                newUser[FIELD_ACHIEVE1] = this.myData.achieve1;
                newUser[FIELD_ACHIEVE2] = this.myData.achieve2;
                newUser[FIELD_ACHIEVE_LINK] = this.myData.achieveLink;
                newUser[FIELD_TOTAL_WIN] = this.myObject[FIELD_TOTAL_WIN];
                newUser[FIELD_TOTAL_LOSE] = this.myObject[FIELD_TOTAL_LOSE];
                newUser[FIELD_TOTAL_DRAW] = this.myObject[FIELD_TOTAL_DRAW];
                newUser[FIELD_TOTAL_HOMERUN] = this.myObject[FIELD_TOTAL_HOMERUN];
                newUser[FIELD_TOTAL_HIT] = this.myObject[FIELD_TOTAL_HIT];
                newUser[FIELD_TOTAL_STRUCK_OUT] = this.myObject[FIELD_TOTAL_STRUCK_OUT];
                newUser[FIELD_BATTLE_CHALLENGED] = this.myObject[FIELD_BATTLE_CHALLENGED];
                newUser[FIELD_EDITABLE_TIME] = this.myObject[FIELD_EDITABLE_TIME];
                newUser[FIELD_LOGIN_TIME] = this.myObject[FIELD_LOGIN_TIME];
                newUser[FIELD_PLATFORM] = this.myObject[FIELD_PLATFORM];
                newUser[FIELD_TAKEOVER_ID] = this.myObject[FIELD_TAKEOVER_ID];
                newUser[FIELD_NO_BATTLE] = this.myData.noBattle;
                newUser[FIELD_BAN] = this.myObject[FIELD_BAN];
                newUser[FIELD_GEO_POINT] = this.myObject[FIELD_GEO_POINT];

                // Weekly counters restart at 0 for the new week, while the totals carry over.
                newUser[FIELD_WEEKLY_NUM] = this.weeklyNum;
                newUser[FIELD_WEEKLY_WIN] = 0;
                newUser[FIELD_WEEKLY_LOSE] = 0;
                newUser[FIELD_WEEKLY_DRAW] = 0;
                newUser[FIELD_WEEKLY_HOMERUN] = 0;
                newUser[FIELD_WEEKLY_HIT] = 0;
                newUser[FIELD_WEEKLY_STRUCK_OUT] = 0;
                newUser[FIELD_OLD_DATA] = 0;

                newUser[FIELD_WEEKLY_WIN_TIME] = this.myObject[FIELD_WEEKLY_WIN_TIME];
                newUser[FIELD_WEEKLY_HOMERUN_TIME] = this.myObject[FIELD_WEEKLY_HOMERUN_TIME];
                newUser[FIELD_WEEKLY_HIT_TIME] = this.myObject[FIELD_WEEKLY_HIT_TIME];
                newUser[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.myObject[FIELD_WEEKLY_STRUCK_OUT_TIME];

                newUser.SaveAsync((NCMBException e2) => {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    // The clock is resynced from the old record's fresh update date before
                    // myObject switches to the new record.
                    this.StartClock(this.myObject);
                    PlayerPrefs.SetInt( DEFINE_CHANGE_WEEK_SIGN_UP, 1 );
                    this.myObject = newUser;
                    this.myData.Init(myObject);
                    this.myWeeklyData.Init(myObject);
                    Debug.Log("------totalWin" + myData.totalWin);
                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }

    /// <summary>
    /// Excludes this school and every school still in the battle history, then keeps records that
    /// are current, battle-enabled, not banned and below CHALLENGED_MAX challenges. Of up to 50
    /// matches with the most recent logins, one is picked at random. No match gives FALSE.
    /// </summary>
    private void FindRivalAsync()
    {
        NCMBQuery<NCMBObject> query;
        List<string> excludeIdList = new List<string>();
        excludeIdList.Add(this.schoolId);
        // The history can be empty after pruning, in which case only this school is excluded.
        if (battleIdList != null && battleIdList.Count != 0)
        {
            excludeIdList.AddRange(this.battleIdList);
        }
        query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeIdList.ToArray());
        query.WhereLessThan(FIELD_BATTLE_CHALLENGED, NiftyNetwork.CHALLENGED_MAX);
        query.WhereEqualTo(FIELD_OLD_DATA, 0);
        query.WhereEqualTo(FIELD_NO_BATTLE, 0);
        query.WhereEqualTo(FIELD_BAN, 0);
        query.OrderByDescending(FIELD_LOGIN_TIME);
        query.Limit = 50;

        query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            if (rivalList.Count == 0)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            // Random.Range with int bounds excludes the upper bound, so rnd is a valid index from
            // 0 to Count-1.
            int rnd = Random.Range(0, rivalList.Count);
            rivalObject = rivalList[rnd];
            rivalData.Init(rivalObject);
            rivalWeeklyData.Init(rivalObject);
            this.AccessEnd( RESULT.SUCCESS );
        });
    }
    //NCMBQueryで第一住所（市区町村）までを選択をフィルタリングする
    private void FindRivalCompetitionAsync()
    {
        // tournamentType comes from the TIME step queued just before this one. MAX ends the step
        // with success and leaves rivalDataList unchanged.
        if( tournamentType == GameSaveData.TournamentType.MAX )
        {
            //大会じゃない
            this.AccessEnd( RESULT.SUCCESS );
            return;
        }
        // Each query orders matches by nearness to a fresh random point. Because stored points are
        // random too, the pick among matching schools varies between calls.
        NCMBGeoPoint geo = new NCMBGeoPoint();
        //県大会
        if (tournamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE)
        {
            // A prefectural search starts a new tournament history, so the saved ids are cleared.
            tournamentIdList = new List<string>();
            PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_NO_BATTLE, 0);
            query.WhereEqualTo(FIELD_BAN, 0);
            query.WhereEqualTo(FIELD_OLD_DATA, 0);
            query.WhereNotEqualTo(FIELD_SCHOOL_ID, this.schoolId);
            // Prefectural rivals share this school's exact address value.
            query.WhereEqualTo(FIELD_ADDRESS, myData.address);
            query.Limit = 7;
            geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
            geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
            query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
            query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // With fewer than 7 found, the found rivals fill the first slots and DummyData
                // fills the rest, up to all eight. Example: 3 found fill slots 0 to 2, and dummies
                // fill slots 3 to 7. With 7 found, only slots 0 to 6 are set.
                if (rivalList.Count < 7)
                {
                    //足りない分は適当なチームで埋める
                    for (int i = 0; i < rivalDataList.Length; i++)
                    {
                        if (i < rivalList.Count)
                        {
                            rivalDataList[i].Init(rivalList[i]);
                            // Ids recorded here are excluded by later regional and national
                            // searches.
                            tournamentIdList.Add(rivalDataList[i].schoolId);
                        }
                        else
                        {
                            rivalDataList[i] = DummyData(myData.address);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < rivalList.Count; i++)
                    {
                        rivalDataList[i].Init(rivalList[i]);
                        tournamentIdList.Add(rivalDataList[i].schoolId);
                    }
                }
                PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                AccessEnd(RESULT.SUCCESS);
            });
        }

        //地区しの甲子園
        else if (tournamentType == GameSaveData.TournamentType.REGIONAL_COMPE)
        {
            // SearchRivalList yields seven addresses, one per slot from 0 to 6, and each query
            // below uses searchList at that slot's index.
            SearchRivalList();
            Debug.Log("対戦相手リスト----------------------------------:");
            for (int i = 0; i < searchList.Count; i++)
            {
                Debug.Log("住所:" + searchList[i]);
            }
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_NO_BATTLE, 0);
            query.WhereEqualTo(FIELD_BAN, 0);
            query.WhereEqualTo(FIELD_OLD_DATA, 0);
            // Limit 1: one rival per address, the one nearest a fresh random point.
            query.Limit = 1;
            geo = new NCMBGeoPoint();
            query.WhereEqualTo(FIELD_ADDRESS, searchList[0]);
            geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
            geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
            query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
            //既に大会サーバーに運ばれた学校は除外するための船
            List<string> excludeList = new List<string>();
            excludeList.Add(this.schoolId);
            // The exclusion list holds ids from earlier tournament rounds and, in each later
            // query, the rivals picked earlier in this chain, so no school fills two slots.
            if (tournamentIdList != null && tournamentIdList.Count != 0)
            {
                excludeList.AddRange(this.tournamentIdList);
            }
            query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
            query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // No match at this address gives a generated dummy team for the same address
                // instead of a failure.
                if (rivalList.Count == 0)
                {
                    rivalDataList[0] = DummyData(searchList[0]);
                }
                else
                {
                    rivalDataList[0].Init(rivalList[0]);
                }
                // Dummy teams carry no schoolId, so their entry in the history is null.
                tournamentIdList.Add(rivalDataList[0].schoolId);
                // The same query object is reused. Address, geo point and exclusions are set anew
                // before each of the seven calls, which are chained through callbacks so each one
                // sees the previous pick.
                query.WhereEqualTo(FIELD_ADDRESS, searchList[1]);
                geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                excludeList = new List<string>();
                excludeList.Add(this.schoolId);
                if (tournamentIdList != null && tournamentIdList.Count != 0)
                {
                    excludeList.AddRange(this.tournamentIdList);
                }
                query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                query.FindAsync((List<NCMBObject> rivalList2, NCMBException e2) =>
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    if (rivalList2.Count == 0)
                    {
                        rivalDataList[1] = DummyData(searchList[1]);
                    }
                    else
                    {
                        rivalDataList[1].Init(rivalList2[0]);
                    }
                    tournamentIdList.Add(rivalDataList[1].schoolId);
                    query.WhereEqualTo(FIELD_ADDRESS, searchList[2]);
                    geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                    geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                    query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                    excludeList = new List<string>();
                    excludeList.Add(this.schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                    {
                        excludeList.AddRange(this.tournamentIdList);
                    }
                    query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                    query.FindAsync((List<NCMBObject> rivalList3, NCMBException e3) =>
                    {
                        if (e3 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        if (rivalList3.Count == 0)
                        {
                            rivalDataList[2] = DummyData(searchList[2]);
                        }
                        else
                        {
                            rivalDataList[2].Init(rivalList3[0]);
                        }
                        tournamentIdList.Add(rivalDataList[2].schoolId);
                        query.WhereEqualTo(FIELD_ADDRESS, searchList[3]);
                        geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                        geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                        query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                        excludeList = new List<string>();
                        excludeList.Add(this.schoolId);
                        if (tournamentIdList != null && tournamentIdList.Count != 0)
                        {
                            excludeList.AddRange(this.tournamentIdList);
                        }
                        query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                        query.FindAsync((List<NCMBObject> rivalList4, NCMBException e4) =>
                        {
                            if (e4 != null)
                            {
                                AccessEnd(RESULT.FALSE);
                                return;
                            }
                            if (rivalList4.Count == 0)
                            {
                                rivalDataList[3] = DummyData(searchList[3]);
                            }
                            else
                            {
                                rivalDataList[3].Init(rivalList4[0]);
                            }
                            tournamentIdList.Add(rivalDataList[3].schoolId);
                            query.WhereEqualTo(FIELD_ADDRESS, searchList[4]);
                            geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                            geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                            query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                            excludeList = new List<string>();
                            excludeList.Add(this.schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                            {
                                excludeList.AddRange(this.tournamentIdList);
                            }
                            query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                            query.FindAsync((List<NCMBObject> rivalList5, NCMBException e5) =>
                            {
                                if (e5 != null)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                if (rivalList5.Count == 0)
                                {
                                    rivalDataList[4] = DummyData(searchList[4]);
                                }
                                else
                                {
                                    rivalDataList[4].Init(rivalList5[0]);
                                }
                                tournamentIdList.Add(rivalDataList[4].schoolId);
                                query.WhereEqualTo(FIELD_ADDRESS, searchList[5]);
                                geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                                geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                                query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                excludeList = new List<string>();
                                excludeList.Add(this.schoolId);
                                if (tournamentIdList != null && tournamentIdList.Count != 0)
                                {
                                    excludeList.AddRange(this.tournamentIdList);
                                }
                                query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                query.FindAsync((List<NCMBObject> rivalList6, NCMBException e6) =>
                                {
                                    if (e6 != null)
                                    {
                                        AccessEnd(RESULT.FALSE);
                                        return;
                                    }
                                    if (rivalList6.Count == 0)
                                    {
                                        rivalDataList[5] = DummyData(searchList[5]);
                                    }
                                    else
                                    {
                                        rivalDataList[5].Init(rivalList6[0]);
                                    }
                                    tournamentIdList.Add(rivalDataList[5].schoolId);
                                    query.WhereEqualTo(FIELD_ADDRESS, searchList[6]);
                                    geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                                    geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                                    query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(this.schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                    {
                                        excludeList.AddRange(this.tournamentIdList);
                                    }
                                    query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                    query.FindAsync((List<NCMBObject> rivalList7, NCMBException e7) =>
                                    {
                                        if (e7 != null)
                                        {
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        if (rivalList7.Count == 0)
                                        {
                                            rivalDataList[6] = DummyData(searchList[6]);
                                        }
                                        else
                                        {
                                            rivalDataList[6].Init(rivalList7[0]);
                                        }
                                        tournamentIdList.Add(rivalDataList[6].schoolId);
                                        // The history is saved once, after all seven slots are
                                        // set. A failure midway leaves PlayerPrefs unchanged,
                                        // although the in-memory list has already grown.
                                        PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                                        AccessEnd(RESULT.SUCCESS);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }
        else if (tournamentType == GameSaveData.TournamentType.NATIONAL_COMPE)
        {
            //全国
            List<AREA> areaList = new List<AREA>();
            // National search: one rival from each of the seven areas other than this school's
            // own, in enum order. Example: a KINKI school draws from TOUHOKU, KANTOU, HOKUSINETU,
            // TOUKAI, TYUGOKU, SIKOKU and KYUSYU for slots 0 to 6.
            areaList.Add(AREA.TOUHOKU);
            areaList.Add(AREA.KANTOU);
            areaList.Add( AREA.HOKUSINETU );
            areaList.Add(AREA.TOUKAI);
            areaList.Add(AREA.KINKI);
            areaList.Add(AREA.TYUGOKU);
            areaList.Add(AREA.SIKOKU);
            areaList.Add(AREA.KYUSYU);
            // Removing this school's area leaves seven areas, one per slot.
            areaList.Remove( CheckArea( myData.address) );
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_NO_BATTLE, 0);
            query.WhereEqualTo(FIELD_BAN, 0);
            query.WhereEqualTo(FIELD_OLD_DATA, 0);
            query.Limit = 1;
            // WhereContainedIn accepts any address within the area.
            query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[0]));
            geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
            geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
            query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
            //既に大会サーバーに運ばれた学校は除外するための船
            List<string> excludeList = new List<string> ();
            excludeList.Add(this.schoolId);
            if (tournamentIdList != null && tournamentIdList.Count != 0)
            {
                excludeList.AddRange(this.tournamentIdList);
            }
            query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
            query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // Unlike the regional search, an area with no match fails the whole step; no dummy
                // team is used.
                if (rivalList.Count == 0)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                rivalDataList[0].Init(rivalList[0]);
                tournamentIdList.Add(rivalDataList[0].schoolId);
                // Each later query replaces the area and exclusions, then excludes the rivals
                // already picked.
                query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[1]));
                geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                excludeList = new List<string>();
                excludeList.Add(this.schoolId);
                if (tournamentIdList != null && tournamentIdList.Count != 0)
                {
                    excludeList.AddRange(this.tournamentIdList);
                }
                query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                query.FindAsync((List<NCMBObject> rivalList2, NCMBException e2) =>
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    if (rivalList2.Count == 0)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    rivalDataList[1].Init(rivalList2[0]);
                    tournamentIdList.Add(rivalDataList[1].schoolId);
                    query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[2]));
                    geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                    geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                    query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                    excludeList = new List<string>();
                    excludeList.Add(this.schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                    {
                        excludeList.AddRange(this.tournamentIdList);
                    }
                    query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                    query.FindAsync((List<NCMBObject> rivalList3, NCMBException e3) =>
                    {
                        if (e3 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        if (rivalList3.Count == 0)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        rivalDataList[2].Init(rivalList3[0]);
                        tournamentIdList.Add(rivalDataList[2].schoolId);
                        query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[3]));
                        geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                        geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                        query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                        excludeList = new List<string>();
                        excludeList.Add(this.schoolId);
                        if (tournamentIdList != null && tournamentIdList.Count != 0)
                        {
                            excludeList.AddRange(this.tournamentIdList);
                        }
                        query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                        query.FindAsync((List<NCMBObject> rivalList4, NCMBException e4) =>
                        {
                            if (e4 != null)
                            {
                                AccessEnd(RESULT.FALSE);
                                return;
                            }
                            if (rivalList4.Count == 0)
                            {
                                AccessEnd(RESULT.FALSE);
                                return;
                            }
                            rivalDataList[3].Init(rivalList4[0]);
                            tournamentIdList.Add(rivalDataList[3].schoolId);
                            query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[4]));
                            geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                            geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                            query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                            excludeList = new List<string>();
                            excludeList.Add(this.schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                            {
                                excludeList.AddRange(this.tournamentIdList);
                            }
                            query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                            query.FindAsync((List<NCMBObject> rivalList5, NCMBException e5) =>
                            {
                                if (e5 != null)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                if (rivalList5.Count == 0)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                rivalDataList[4].Init(rivalList5[0]);
                                tournamentIdList.Add(rivalDataList[4].schoolId);
                                query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[5]));
                                geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                                geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                                query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                excludeList = new List<string>();
                                excludeList.Add(this.schoolId);
                                if (tournamentIdList != null && tournamentIdList.Count != 0)
                                {
                                    excludeList.AddRange(this.tournamentIdList);
                                }
                                query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                query.FindAsync((List<NCMBObject> rivalList6, NCMBException e6) =>
                                {
                                    if (e6 != null)
                                    {
                                        AccessEnd(RESULT.FALSE);
                                        return;
                                    }
                                    if (rivalList6.Count == 0)
                                    {
                                        AccessEnd(RESULT.FALSE);
                                        return;
                                    }
                                    rivalDataList[5].Init(rivalList6[0]);
                                    tournamentIdList.Add(rivalDataList[5].schoolId);
                                    query.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[6]));
                                    geo.Latitude = UnityEngine.Random.Range(-90f, 90f);
                                    geo.Longitude = UnityEngine.Random.Range(-180f, 180f);
                                    query.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(this.schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                    {
                                        excludeList.AddRange(this.tournamentIdList);
                                    }
                                    query.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                    query.FindAsync((List<NCMBObject> rivalList7, NCMBException e7) =>
                                    {
                                        if (e7 != null)
                                        {
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        if (rivalList7.Count == 0)
                                        {
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        rivalDataList[6].Init(rivalList7[0]);
                                        tournamentIdList.Add(rivalDataList[6].schoolId);
                                        PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                                        AccessEnd(RESULT.SUCCESS);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

    }

    /// <summary>
    /// Scans the groups in enum order and returns the first that contains the address. An address
    /// in no group returns TOUHOKU. Examples: 18 gives KANTOU, and 14 gives HOKUSINETU.
    /// </summary>
    private AREA CheckArea(int _address)
    {
        AREA areaCode = AREA.TOUHOKU;
        bool breakFlg = false;
        for (int i = 0; i < this.touhoku.Length; i++)
        {
            if (this.touhoku[i] == _address)
            {
                areaCode = AREA.TOUHOKU;
                breakFlg = true;
            }
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.kantou.Length; i++)
            {
                if (this.kantou[i] == _address)
                {
                    areaCode = AREA.KANTOU;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.hokusinetu.Length; i++)
            {
                if (this.hokusinetu[i] == _address)
                {
                    areaCode = AREA.HOKUSINETU;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.toukai.Length; i++)
            {
                if (this.toukai[i] == _address)
                {
                    areaCode = AREA.TOUKAI;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.kinki.Length; i++)
            {
                if (this.kinki[i] == _address)
                {
                    areaCode = AREA.KINKI;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.tyugoku.Length; i++)
            {
                if (this.tyugoku[i] == _address)
                {
                    areaCode = AREA.TYUGOKU;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.sikoku.Length; i++)
            {
                if (this.sikoku[i] == _address)
                {
                    areaCode = AREA.SIKOKU;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        if (breakFlg == false)
        {
            for (int i = 0; i < this.kyusyu.Length; i++)
            {
                if (this.kyusyu[i] == _address)
                {
                    areaCode = AREA.KYUSYU;
                    breakFlg = true;
                }
            }
        }
        else
        {
            return areaCode;
        }
        return areaCode;
    }

    //エリアを住所に変換
    private List<int> CheckAreaAddress(AREA _area)
    {
        // Returns a new list of the group's addresses in array order; for example, TOUKAI gives
        // 22, 20, 23, 21. Callers may change the list freely.
        List<int> returnAddressList = new List<int>();
        if (_area == AREA.TOUHOKU)
        {
            for (int i = 0; i < this.touhoku.Length; i++)
            {
                returnAddressList.Add(this.touhoku[i]);
            }
        }
        if (_area == AREA.KANTOU)
        {
            for (int i = 0; i < this.kantou.Length; i++)
            {
                returnAddressList.Add(this.kantou[i]);
            }
        }
        if (_area == AREA.HOKUSINETU)
        {
            for (int i = 0; i < this.hokusinetu.Length; i++)
            {
                returnAddressList.Add(this.hokusinetu[i]);
            }
        }
        if (_area == AREA.TOUKAI)
        {
            for (int i = 0; i < this.toukai.Length; i++)
            {
                returnAddressList.Add(this.toukai[i]);
            }
        }
        if (_area == AREA.KINKI)
        {
            for (int i = 0; i < this.kinki.Length; i++)
            {
                returnAddressList.Add(this.kinki[i]);
            }
        }
        if (_area == AREA.TYUGOKU)
        {
            for (int i = 0; i < this.tyugoku.Length; i++)
            {
                returnAddressList.Add(this.tyugoku[i]);
            }
        }
        if (_area == AREA.SIKOKU)
        {
            for (int i = 0; i < this.sikoku.Length; i++)
            {
                returnAddressList.Add(this.sikoku[i]);
            }
        }
        if (_area == AREA.KYUSYU)
        {
            for (int i = 0; i < this.kyusyu.Length; i++)
            {
                returnAddressList.Add(this.kyusyu[i]);
            }
        }
        return returnAddressList;
    }
    //大会ルールに則った対戦相手リスト作成
    private void SearchRivalList()
    {
        // Builds seven addresses for the regional slots: every other address in this school's
        // area, topped up to seven where the area is smaller. KANTOU and KYUSYU give their 7 other
        // addresses. HOKUSINETU and TYUGOKU give 4 others plus 3 distinct random others, and KINKI
        // gives 5 plus 2. TOUKAI and SIKOKU list all their addresses, including this school's own,
        // then the others again.
        this.searchList = new List<int>();
        //検索する自分の住所
        int address = myData.address;
        AREA myArea = CheckArea(address);
        if (myArea == AREA.TOUHOKU)
        {
            for (int i = 0; i < this.touhoku.Length; i++)
            {
                if (this.touhoku[i] != address)
                {
                    this.searchList.Add(this.touhoku[i]);
                }
            }
            // The extra Touhoku pick may be any address in the area, including this school's own,
            // giving 6 plus 1.
            int rnd = Random.Range(0, this.touhoku.Length);
            this.searchList.Add(this.touhoku[rnd]);
        }
        if (myArea == AREA.KANTOU)
        {
            for (int i = 0; i < this.kantou.Length; i++)
            {
                if (this.kantou[i] != address)
                {
                    this.searchList.Add(this.kantou[i]);
                }
            }
        }
        if (myArea == AREA.HOKUSINETU)
        {
            for (int i = 0; i < this.hokusinetu.Length; i++)
            {
                if (this.hokusinetu[i] != address)
                {
                    this.searchList.Add(this.hokusinetu[i]);
                }
            }
            // Each do-while redraws until it lands on an address other than this school's and an
            // index not yet drawn. The area has enough other addresses for every loop to end.
            int rnd;
            do
            {
                rnd = Random.Range(0, this.hokusinetu.Length);
            }
            while ( this.hokusinetu[rnd] == address );
            this.searchList.Add(this.hokusinetu[rnd]);
            int rnd2;
            do
            {
                rnd2 = Random.Range(0, this.hokusinetu.Length);
            }
            while (this.hokusinetu[rnd2] == address || rnd2 == rnd );
            this.searchList.Add(this.hokusinetu[rnd2]);
            int rnd3;
            do
            {
                rnd3 = Random.Range(0, this.hokusinetu.Length);
            }
            while (this.hokusinetu[rnd3] == address || rnd3 == rnd || rnd3 == rnd2);
            this.searchList.Add(this.hokusinetu[rnd3]);
        }
        if (myArea == AREA.TOUKAI)
        {
            // The full list comes first, so this school's own address is among the seven.
            for (int i = 0; i < this.toukai.Length; i++)
            {
                this.searchList.Add(this.toukai[i]);
            }
            for (int i = 0; i < this.toukai.Length; i++)
            {
                if (this.toukai[i] != address)
                {
                    this.searchList.Add(this.toukai[i]);
                }
            }
        }
        if (myArea == NiftyNetwork.AREA.KINKI)
        {
            for (int i = 0; i < this.kinki.Length; i++)
            {
                if (this.kinki[i] != address)
                {
                    this.searchList.Add(this.kinki[i]);
                }
            }
            int rnd;
            do
            {
                rnd = Random.Range(0, this.kinki.Length);
            }
            while (this.kinki[rnd] == address);
            this.searchList.Add(this.kinki[rnd]);
            int rnd2;
            do
            {
                rnd2 = Random.Range(0, this.kinki.Length);
            }
            while (this.kinki[rnd2] == address || rnd2 == rnd);
            this.searchList.Add(this.kinki[rnd2]);
        }
        if (myArea == NiftyNetwork.AREA.TYUGOKU)
        {
            for (int i = 0; i < this.tyugoku.Length; i++)
            {
                if (this.tyugoku[i] != address)
                {
                    this.searchList.Add(this.tyugoku[i]);
                }
            }
            int rnd;
            do
            {
                rnd = Random.Range(0, this.tyugoku.Length);
            }
            while (this.tyugoku[rnd] == address);
            this.searchList.Add(this.tyugoku[rnd]);
            int rnd2;
            do
            {
                rnd2 = Random.Range(0, this.tyugoku.Length);
            }
            while (this.tyugoku[rnd2] == address || rnd2 == rnd);
            this.searchList.Add(this.tyugoku[rnd2]);
            int rnd3;
            do
            {
                rnd3 = Random.Range(0, this.tyugoku.Length);
            }
            while (this.tyugoku[rnd3] == address || rnd3 == rnd || rnd3 == rnd2);
            this.searchList.Add(this.tyugoku[rnd3]);
        }
        if (myArea == NiftyNetwork.AREA.SIKOKU)
        {
            for (int i = 0; i < this.sikoku.Length; i++)
            {
                this.searchList.Add(this.sikoku[i]);
            }
            for (int i = 0; i < this.sikoku.Length; i++)
            {
                if (this.sikoku[i] != address)
                {
                    this.searchList.Add(this.sikoku[i]);
                }
            }
        }
        if (myArea == NiftyNetwork.AREA.KYUSYU)
        {
            for (int i = 0; i < this.kyusyu.Length; i++)
            {
                if (this.kyusyu[i] != address)
                {
                    this.searchList.Add(this.kyusyu[i]);
                }
            }
        }
    }
    /// <summary>
    /// Adds the battle to this school's WeeklyData record. If the record belongs to the current
    /// week, its counters are incremented in place. Otherwise it is marked old, and a new record
    /// for this week starts from its totals with weekly counters at 0, then receives the
    /// increments.
    /// </summary>
    private void BattleMyResultAsync()
    {
        // The week is compared using the clock as last synced, because a BATTLE_RESULT chain has
        // no TIME step.
        this.CheckWeeklyNum();
        if (System.Convert.ToInt32(this.myObject[FIELD_WEEKLY_NUM]) == this.weeklyNum)
        {
            //新週じゃない
            myObject.Increment(FIELD_TOTAL_HOMERUN, argData.battleResult.myHomerun);
            myObject.Increment(FIELD_TOTAL_HIT, argData.battleResult.myHit);
            myObject.Increment(FIELD_TOTAL_STRUCK_OUT, argData.battleResult.myStruckOut);
            myObject.Increment(FIELD_WEEKLY_HOMERUN, argData.battleResult.myHomerun);
            myObject.Increment(FIELD_WEEKLY_HIT, argData.battleResult.myHit);
            myObject.Increment(FIELD_WEEKLY_STRUCK_OUT, argData.battleResult.myStruckOut);
            // Each time field is stamped only when its counter grows, so rankings break ties by
            // who reached the count first.
            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                myObject[FIELD_WEEKLY_WIN_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.myHomerun > 0)
            {
                myObject[FIELD_WEEKLY_HOMERUN_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.myHit > 0)
            {
                myObject[FIELD_WEEKLY_HIT_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.myStruckOut > 0)
            {
                myObject[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                // Exactly one of win, loss and draw is added to both the total and the weekly
                // counter.
                myObject.Increment(FIELD_TOTAL_WIN, 1L);
                myObject.Increment(FIELD_WEEKLY_WIN, 1L);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                myObject.Increment(FIELD_TOTAL_LOSE, 1L);
                myObject.Increment(FIELD_WEEKLY_LOSE, 1L);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                myObject.Increment(FIELD_TOTAL_DRAW, 1L);
                myObject.Increment(FIELD_WEEKLY_DRAW, 1L);
            }
            //DataStoreに保存
            myObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                // The save refreshed the record's update date, so resyncing from it makes the
                // battle time recorded below a server time.
                this.StartClock(this.myObject);
                // Recording the rival here makes FindRivalAsync skip it until TimeAsync prunes
                // entries older than one hour.
                this.battleIdList.Add(this.rivalData.schoolId);
                this.battleTimeList.Add(this.clock.clockTime);
                PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                // Only the totals are copied back into myData; myWeeklyData keeps its earlier
                // counters on this path.
                this.myData.totalWin = System.Convert.ToInt32(this.myObject[FIELD_TOTAL_WIN]);
                this.myData.totalLose = System.Convert.ToInt32(this.myObject[FIELD_TOTAL_LOSE]);
                this.myData.totalDraw = System.Convert.ToInt32(this.myObject[FIELD_TOTAL_DRAW]);
                AccessEnd(RESULT.SUCCESS);
            });
        }
        else
        {
            //旧週
            this.myObject[FIELD_OLD_DATA] = 1;
            this.myObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                NCMBObject newUser = new NCMBObject("WeeklyData");
                newUser[FIELD_SCHOOL_ID] = this.myObject[FIELD_SCHOOL_ID];
                newUser[FIELD_SCHOOL_NAME] = this.myObject[FIELD_SCHOOL_NAME];
                newUser[FIELD_ADDRESS] = this.myObject[FIELD_ADDRESS];
                newUser[FIELD_FOUNDATION_DAY] = this.myObject[FIELD_FOUNDATION_DAY];
                newUser[FIELD_TEAM_DATA] = this.myObject[FIELD_TEAM_DATA];
                newUser[FIELD_TACTICS] = this.myObject[FIELD_TACTICS];
                newUser[FIELD_ACHIEVE1] = this.myObject[FIELD_ACHIEVE1];
                newUser[FIELD_ACHIEVE2] = this.myObject[FIELD_ACHIEVE2];
                newUser[FIELD_ACHIEVE_LINK] = this.myObject[FIELD_ACHIEVE_LINK];
                newUser[FIELD_UNIFORM_NO] = this.myObject[FIELD_UNIFORM_NO];
                newUser[FIELD_TOTAL_WIN] = this.myObject[FIELD_TOTAL_WIN];
                newUser[FIELD_TOTAL_LOSE] = this.myObject[FIELD_TOTAL_LOSE];
                newUser[FIELD_TOTAL_DRAW] = this.myObject[FIELD_TOTAL_DRAW];
                newUser[FIELD_TOTAL_HOMERUN] = this.myObject[FIELD_TOTAL_HOMERUN];
                newUser[FIELD_TOTAL_HIT] = this.myObject[FIELD_TOTAL_HIT];
                newUser[FIELD_TOTAL_STRUCK_OUT] = this.myObject[FIELD_TOTAL_STRUCK_OUT];
                newUser[FIELD_BATTLE_CHALLENGED] = this.myObject[FIELD_BATTLE_CHALLENGED];
                newUser[FIELD_EDITABLE_TIME] = this.myObject[FIELD_EDITABLE_TIME];
                newUser[FIELD_LOGIN_TIME] = this.myObject[FIELD_LOGIN_TIME];
                newUser[FIELD_PLATFORM] = this.myObject[FIELD_PLATFORM];
                newUser[FIELD_TAKEOVER_ID] = this.myObject[FIELD_TAKEOVER_ID];
                newUser[FIELD_NO_BATTLE] = this.myObject[FIELD_NO_BATTLE];
                newUser[FIELD_BAN] = this.myObject[FIELD_BAN];
                newUser[FIELD_GEO_POINT] = this.myObject[FIELD_GEO_POINT];

                newUser[FIELD_WEEKLY_NUM] = weeklyNum;
                newUser[FIELD_WEEKLY_WIN] = 0;
                newUser[FIELD_WEEKLY_LOSE] = 0;
                newUser[FIELD_WEEKLY_DRAW] = 0;
                newUser[FIELD_WEEKLY_HOMERUN] = 0;
                newUser[FIELD_WEEKLY_HIT] = 0;
                newUser[FIELD_WEEKLY_STRUCK_OUT] = 0;

                newUser[FIELD_OLD_DATA] = 0;

                newUser[FIELD_WEEKLY_WIN_TIME] = this.myObject[FIELD_WEEKLY_WIN_TIME];
                newUser[FIELD_WEEKLY_HOMERUN_TIME] = this.myObject[FIELD_WEEKLY_HOMERUN_TIME];
                newUser[FIELD_WEEKLY_HIT_TIME] = this.myObject[FIELD_WEEKLY_HIT_TIME];
                newUser[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.myObject[FIELD_WEEKLY_STRUCK_OUT_TIME];

                // Increment on values just copied from the old record adds the battle on top of
                // the old totals, so totalHit 40 plus 3 hits gives 43. Weekly counts start from 0.
                newUser.Increment(FIELD_TOTAL_HOMERUN, argData.battleResult.myHomerun);
                newUser.Increment(FIELD_TOTAL_HIT, argData.battleResult.myHit);
                newUser.Increment(FIELD_TOTAL_STRUCK_OUT, argData.battleResult.myStruckOut);
                newUser.Increment(FIELD_WEEKLY_HOMERUN, argData.battleResult.myHomerun);
                newUser.Increment(FIELD_WEEKLY_HIT, argData.battleResult.myHit);
                newUser.Increment(FIELD_WEEKLY_STRUCK_OUT, argData.battleResult.myStruckOut);
                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    newUser[FIELD_WEEKLY_WIN_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.myHomerun > 0)
                {
                    newUser[FIELD_WEEKLY_HOMERUN_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.myHit > 0)
                {
                    newUser[FIELD_WEEKLY_HIT_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.myStruckOut > 0)
                {
                    newUser[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    newUser.Increment(FIELD_TOTAL_WIN, 1L);
                    newUser.Increment(FIELD_WEEKLY_WIN, 1L);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    newUser.Increment(FIELD_TOTAL_LOSE, 1L);
                    newUser.Increment(FIELD_WEEKLY_LOSE, 1L);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                {
                    newUser.Increment(FIELD_TOTAL_DRAW, 1L);
                    newUser.Increment(FIELD_WEEKLY_DRAW, 1L);
                }
                newUser.SaveAsync((NCMBException e2) => {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    this.StartClock(this.myObject);
                    this.battleIdList.Add(this.rivalData.schoolId);
                    this.battleTimeList.Add(this.clock.clockTime);
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                    // myObject switches to the new week's record, and both cached views are reread
                    // from it.
                    this.myObject = newUser;
                    this.myData.Init(myObject);
                    this.myWeeklyData.Init(myObject);
                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }
    /// <summary>
    /// Mirrors the player step for rivalObject: this school's LOSE counts as the rival's win, and
    /// this school's WIN as the rival's loss.
    /// </summary>
    private void BattleRivalResultAsync()
    {
        CheckWeeklyNum();
        if (System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_NUM]) == weeklyNum)
        {
            //新週じゃない
            this.rivalObject.Increment(FIELD_TOTAL_HOMERUN, argData.battleResult.rivalHomerun);
            this.rivalObject.Increment(FIELD_TOTAL_HIT, argData.battleResult.rivalHit);
            this.rivalObject.Increment(FIELD_TOTAL_STRUCK_OUT, argData.battleResult.rivalStruckOut);
            this.rivalObject.Increment(FIELD_WEEKLY_HOMERUN, argData.battleResult.rivalHomerun);
            this.rivalObject.Increment(FIELD_WEEKLY_HIT, argData.battleResult.rivalHit);
            this.rivalObject.Increment(FIELD_WEEKLY_STRUCK_OUT, argData.battleResult.rivalStruckOut);
            //こちらが負けた＝先方が勝った
            if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                this.rivalObject[FIELD_WEEKLY_WIN_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.rivalHomerun > 0)
            {
                this.rivalObject[FIELD_WEEKLY_HOMERUN_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.rivalHit > 0)
            {
                this.rivalObject[FIELD_WEEKLY_HIT_TIME] = this.clock.clockTime;
            }
            if (argData.battleResult.rivalStruckOut > 0)
            {
                this.rivalObject[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.clock.clockTime;
            }
            // WIN here adds a loss to the rival, and DRAW adds a draw.
            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                this.rivalObject.Increment(FIELD_TOTAL_LOSE, 1L);
                this.rivalObject.Increment(FIELD_WEEKLY_LOSE, 1L);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                this.rivalObject.Increment(FIELD_TOTAL_WIN, 1L);
                this.rivalObject.Increment(FIELD_WEEKLY_WIN, 1L);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                this.rivalObject.Increment(FIELD_TOTAL_DRAW, 1L);
                this.rivalObject.Increment(FIELD_WEEKLY_DRAW, 1L);
            }
            this.rivalObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // Resyncs the clock from the rival record's refreshed update date before recording
                // the battle.
                this.StartClock(this.rivalObject);
                this.battleIdList.Add(this.rivalData.schoolId);
                this.battleTimeList.Add(this.clock.clockTime);
                PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                // Rival totals are read back so the caller sees the updated record.
                this.rivalData.totalWin = System.Convert.ToInt32(this.rivalObject[FIELD_TOTAL_WIN]);
                this.rivalData.totalLose = System.Convert.ToInt32(this.rivalObject[FIELD_TOTAL_LOSE]);
                this.rivalData.totalDraw = System.Convert.ToInt32(this.rivalObject[FIELD_TOTAL_DRAW]);
                AccessEnd(RESULT.SUCCESS);
            });
        }
        else
        {
            //旧週
            this.rivalObject[FIELD_OLD_DATA] = 1;
            this.rivalObject.SaveAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                NCMBObject newUser = new NCMBObject("WeeklyData");
                newUser[FIELD_SCHOOL_ID] = this.rivalObject[FIELD_SCHOOL_ID];
                newUser[FIELD_SCHOOL_NAME] = this.rivalObject[FIELD_SCHOOL_NAME];
                newUser[FIELD_ADDRESS] = this.rivalObject[FIELD_ADDRESS];
                newUser[FIELD_FOUNDATION_DAY] = this.rivalObject[FIELD_FOUNDATION_DAY];
                newUser[FIELD_TEAM_DATA] = this.rivalObject[FIELD_TEAM_DATA];
                newUser[FIELD_TACTICS] = this.rivalObject[FIELD_TACTICS];
                newUser[FIELD_ACHIEVE1] = this.rivalObject[FIELD_ACHIEVE1];
                newUser[FIELD_ACHIEVE2] = this.rivalObject[FIELD_ACHIEVE2];
                newUser[FIELD_ACHIEVE_LINK] = this.rivalObject[FIELD_ACHIEVE_LINK];
                newUser[FIELD_UNIFORM_NO] = this.rivalObject[FIELD_UNIFORM_NO];
                newUser[FIELD_TOTAL_WIN] = this.rivalObject[FIELD_TOTAL_WIN];
                newUser[FIELD_TOTAL_LOSE] = this.rivalObject[FIELD_TOTAL_LOSE];
                newUser[FIELD_TOTAL_DRAW] = this.rivalObject[FIELD_TOTAL_DRAW];
                newUser[FIELD_TOTAL_HOMERUN] = this.rivalObject[FIELD_TOTAL_HOMERUN];
                newUser[FIELD_TOTAL_HIT] = this.rivalObject[FIELD_TOTAL_HIT];
                newUser[FIELD_TOTAL_STRUCK_OUT] = this.rivalObject[FIELD_TOTAL_STRUCK_OUT];
                newUser[FIELD_BATTLE_CHALLENGED] = this.rivalObject[FIELD_BATTLE_CHALLENGED];
                newUser[FIELD_EDITABLE_TIME] = this.rivalObject[FIELD_EDITABLE_TIME];
                newUser[FIELD_LOGIN_TIME] = this.rivalObject[FIELD_LOGIN_TIME];
                newUser[FIELD_PLATFORM] = this.rivalObject[FIELD_PLATFORM];
                newUser[FIELD_TAKEOVER_ID] = this.rivalObject[FIELD_TAKEOVER_ID];
                newUser[FIELD_NO_BATTLE] = this.rivalObject[FIELD_NO_BATTLE];
                newUser[FIELD_BAN] = this.rivalObject[FIELD_BAN];
                newUser[FIELD_GEO_POINT] = this.rivalObject[FIELD_GEO_POINT];

                newUser[FIELD_WEEKLY_NUM] = weeklyNum;
                newUser[FIELD_WEEKLY_WIN] = 0;
                newUser[FIELD_WEEKLY_LOSE] = 0;
                newUser[FIELD_WEEKLY_DRAW] = 0;
                newUser[FIELD_WEEKLY_HOMERUN] = 0;
                newUser[FIELD_WEEKLY_HIT] = 0;
                newUser[FIELD_WEEKLY_STRUCK_OUT] = 0;

                newUser[FIELD_OLD_DATA] = 0;

                newUser[FIELD_WEEKLY_WIN_TIME] = this.rivalObject[FIELD_WEEKLY_WIN_TIME];
                newUser[FIELD_WEEKLY_HOMERUN_TIME] = this.rivalObject[FIELD_WEEKLY_HOMERUN_TIME];
                newUser[FIELD_WEEKLY_HIT_TIME] = this.rivalObject[FIELD_WEEKLY_HIT_TIME];
                newUser[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.rivalObject[FIELD_WEEKLY_STRUCK_OUT_TIME];

                newUser.Increment(FIELD_TOTAL_HOMERUN, argData.battleResult.rivalHomerun);
                newUser.Increment(FIELD_TOTAL_HIT, argData.battleResult.rivalHit);
                newUser.Increment(FIELD_TOTAL_STRUCK_OUT, argData.battleResult.rivalStruckOut);
                newUser.Increment(FIELD_WEEKLY_HOMERUN, argData.battleResult.rivalHomerun);
                newUser.Increment(FIELD_WEEKLY_HIT, argData.battleResult.rivalHit);
                newUser.Increment(FIELD_WEEKLY_STRUCK_OUT, argData.battleResult.rivalStruckOut);
                //こちらが負けた＝先方が勝った
                if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    newUser[FIELD_WEEKLY_WIN_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.rivalHomerun > 0)
                {
                    newUser[FIELD_WEEKLY_HOMERUN_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.rivalHit > 0)
                {
                    newUser[FIELD_WEEKLY_HIT_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.rivalStruckOut > 0)
                {
                    newUser[FIELD_WEEKLY_STRUCK_OUT_TIME] = this.clock.clockTime;
                }
                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    newUser.Increment(FIELD_TOTAL_LOSE, 1L);
                    newUser.Increment(FIELD_WEEKLY_LOSE, 1L);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    newUser.Increment(FIELD_TOTAL_WIN, 1L);
                    newUser.Increment(FIELD_WEEKLY_WIN, 1L);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                {
                    newUser.Increment(FIELD_TOTAL_DRAW, 1L);
                    newUser.Increment(FIELD_WEEKLY_DRAW, 1L);
                }
                newUser.SaveAsync((NCMBException e2) => {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    this.StartClock(this.rivalObject);
                    this.battleIdList.Add(this.rivalData.schoolId);
                    this.battleTimeList.Add(this.clock.clockTime);
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                    // rivalObject becomes the new week's record, and rivalData is reread from it.
                    this.rivalObject = newUser;
                    this.rivalData.Init(rivalObject);
                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }
    //週次ランキング
    private void GetWeeklyRankingAsync()
    {
        // Week to show: the current week, or the previous week when nowData is false.
        int beforeWeeklyNum = CheckWeeklyNum();
        if (!argData.getWeeklyRanking.nowData)
        {
            beforeWeeklyNum--;
        }
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
        // Each kind sorts by its weekly counter in descending order, drops zero counts and breaks
        // ties by the earlier timestamp.
        if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
        {
            query.OrderByDescending(FIELD_WEEKLY_WIN);
            query.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
            query.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
        }
        else if (argData.getWeeklyRanking.kind == RANKING_KIND.HOMERUN)
        {
            query.OrderByDescending(FIELD_WEEKLY_HOMERUN);
            query.WhereNotEqualTo(FIELD_WEEKLY_HOMERUN, 0);
            query.AddAscendingOrder(FIELD_WEEKLY_HOMERUN_TIME);
        }
        else if (argData.getWeeklyRanking.kind == RANKING_KIND.HIT)
        {
            query.OrderByDescending(FIELD_WEEKLY_HIT);
            query.WhereNotEqualTo(FIELD_WEEKLY_HIT, 0);
            query.AddAscendingOrder(FIELD_WEEKLY_HIT_TIME);
        }
        else if (argData.getWeeklyRanking.kind == RANKING_KIND.STRUCK_OUT)
        {
            query.OrderByDescending(FIELD_WEEKLY_STRUCK_OUT);
            query.WhereNotEqualTo(FIELD_WEEKLY_STRUCK_OUT, 0);
            query.AddAscendingOrder(FIELD_WEEKLY_STRUCK_OUT_TIME);
        }
        // Up to 300 rows are fetched. A school ranked below that is placed by the count query
        // further down.
        query.Limit = 300;
        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            // rankArray is sized to the rows returned and resets myRank to 9999.
            this.returnData.dailyRanking.Init(objectList.Count);
            for (int i = 0; i < objectList.Count; i++)
            {
                this.returnData.dailyRanking.rankArray[i].Init(objectList[i]);
            }
            System.DateTime startDate = this.clock.clockTime;
            // Example: week 2 covers the base date plus 14 days through the base date plus 20
            // days.
            startDate = weeklyDefaultDate.AddDays(beforeWeeklyNum * 7);
            this.returnData.dailyRanking.startDate = startDate;
            this.returnData.dailyRanking.endDate = this.returnData.dailyRanking.startDate.AddDays(6);

            bool ranking999 = false;
            // This school's rank is its position plus one, and its score is the counter from the
            // fetched row.
            for (int i = 0; i < this.returnData.dailyRanking.rankArray.Length; i++)
            {
                if (this.schoolId == this.returnData.dailyRanking.rankArray[i].schoolData.schoolId)
                {
                    this.returnData.dailyRanking.myRank = i + 1;

                    if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                    {
                        this.returnData.dailyRanking.myScore = this.returnData.dailyRanking.rankArray[i].weeklyData.weeklyWin;
                    }
                    else if (argData.getWeeklyRanking.kind == RANKING_KIND.HOMERUN)
                    {
                        this.returnData.dailyRanking.myScore = this.returnData.dailyRanking.rankArray[i].weeklyData.weeklyHomerun;
                    }
                    else if (argData.getWeeklyRanking.kind == RANKING_KIND.HIT)
                    {
                        this.returnData.dailyRanking.myScore = this.returnData.dailyRanking.rankArray[i].weeklyData.weeklyHit;
                    }
                    else if (argData.getWeeklyRanking.kind == RANKING_KIND.STRUCK_OUT)
                    {
                        this.returnData.dailyRanking.myScore = this.returnData.dailyRanking.rankArray[i].weeklyData.weeklyStruckOut;
                    }
                    ranking999 = true;
                    break;
                }
            }


            //表示限界を超えて        
            if (ranking999 == true)
            {
                AccessEnd(RESULT.SUCCESS);
                return;
            }
            else
            {
                // For a past week, a school not in the rows keeps myRank 9999 and myScore 0; only
                // the current week goes on to counting.
                if (argData.getWeeklyRanking.nowData == false)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }


            // Counts the schools this week whose counter is strictly higher than this school's
            // cached weekly value, so tied schools share a rank. Example: 312 schools ahead gives
            // rank 313.
            NCMBQuery<NCMBObject> query3 = new NCMBQuery<NCMBObject>("WeeklyData");

            query3.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);

            if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
            {
                query3.OrderByDescending(FIELD_WEEKLY_WIN);
                query3.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
                query3.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
                query3.WhereGreaterThan(FIELD_WEEKLY_WIN, myWeeklyData.weeklyWin);
                // A score of zero has no rank, since zero counts are excluded from the ranking;
                // myRank stays 9999.
                if (myWeeklyData.weeklyWin == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            else if (argData.getWeeklyRanking.kind == RANKING_KIND.HOMERUN)
            {
                query3.OrderByDescending(FIELD_WEEKLY_HOMERUN);
                query3.WhereNotEqualTo(FIELD_WEEKLY_HOMERUN, 0);
                query3.AddAscendingOrder(FIELD_WEEKLY_HOMERUN_TIME);
                query3.WhereGreaterThan(FIELD_WEEKLY_HOMERUN, myWeeklyData.weeklyHomerun);
                if (myWeeklyData.weeklyHomerun == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            else if (argData.getWeeklyRanking.kind == RANKING_KIND.HIT)
            {
                query3.OrderByDescending(FIELD_WEEKLY_HIT);
                query3.WhereNotEqualTo(FIELD_WEEKLY_HIT, 0);
                query3.AddAscendingOrder(FIELD_WEEKLY_HIT_TIME);
                query3.WhereGreaterThan(FIELD_WEEKLY_HIT, myWeeklyData.weeklyHit);
                if (myWeeklyData.weeklyHit == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            else if (argData.getWeeklyRanking.kind == RANKING_KIND.STRUCK_OUT)
            {
                query3.OrderByDescending(FIELD_WEEKLY_STRUCK_OUT);
                query3.WhereNotEqualTo(FIELD_WEEKLY_STRUCK_OUT, 0);
                query3.AddAscendingOrder(FIELD_WEEKLY_STRUCK_OUT_TIME);
                query3.WhereGreaterThan(FIELD_WEEKLY_STRUCK_OUT, myWeeklyData.weeklyStruckOut);
                if (myWeeklyData.weeklyStruckOut == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            query3.Limit = 999;
            query3.CountAsync((int count, NCMBException e3) =>
                        {
                            if (e3 != null)
                            {
                                AccessEnd(RESULT.FALSE);
                            }
                            else
                            {
                                // The score reported is the cached myWeeklyData value, not one
                                // read from the server.
                                this.returnData.dailyRanking.myRank = (count + 1);
                                if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                                {
                                    this.returnData.dailyRanking.myScore = this.myWeeklyData.weeklyWin;
                                }
                                else if (argData.getWeeklyRanking.kind == RANKING_KIND.HOMERUN)
                                {
                                    this.returnData.dailyRanking.myScore = this.myWeeklyData.weeklyHomerun;
                                }
                                else if (argData.getWeeklyRanking.kind == RANKING_KIND.HIT)
                                {
                                    this.returnData.dailyRanking.myScore = this.myWeeklyData.weeklyHit;
                                }
                                else if (argData.getWeeklyRanking.kind == RANKING_KIND.STRUCK_OUT)
                                {
                                    this.returnData.dailyRanking.myScore = this.myWeeklyData.weeklyStruckOut;
                                }
                                AccessEnd(RESULT.SUCCESS);
                            }
                        });
        });
    }

    /// <summary>
    /// Finds this school's place in last week's win, home run, hit and strikeout rankings, running
    /// the queries one after another. Each fetches up to 300 rows, sorted as in
    /// GetWeeklyRankingAsync. A place is the position plus one; where the school is absent, the
    /// value from the last reward.Init remains, which is 9999.
    /// </summary>
    private void RewardCheckAsync()
    {
        int beforeWeeklyNum = this.CheckWeeklyNum();
        beforeWeeklyNum--;
        // Set before any query runs.
        returnData.reward.changeWeekly = true;
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
        query.OrderByDescending(FIELD_WEEKLY_WIN);
        query.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
        query.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);

        query.Limit = 300;
        query.FindAsync((List<NCMBObject> winObject, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            for ( int i = 0 ; i < winObject.Count ; i++ )
            {
                // School ids are compared as strings against the device's own id.
                if( this.schoolId == System.Convert.ToString( winObject[ i ][ FIELD_SCHOOL_ID ] ) )
                {
                    returnData.reward.winNum = (i + 1);
                }
            }
            query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
            query.OrderByDescending(FIELD_WEEKLY_HOMERUN);
            query.WhereNotEqualTo(FIELD_WEEKLY_HOMERUN, 0);
            query.AddAscendingOrder(FIELD_WEEKLY_HOMERUN_TIME);

            query.Limit = 300;
            query.FindAsync((List<NCMBObject> homerunObject, NCMBException e2) =>
            {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                for (int i = 0; i < homerunObject.Count; i++)
                {
                    if (this.schoolId == System.Convert.ToString(homerunObject[i][FIELD_SCHOOL_ID]))
                    {
                        returnData.reward.homerunNum = (i + 1);
                    }
                }
                query = new NCMBQuery<NCMBObject>("WeeklyData");
                query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
                query.OrderByDescending(FIELD_WEEKLY_HIT);
                query.WhereNotEqualTo(FIELD_WEEKLY_HIT, 0);
                query.AddAscendingOrder(FIELD_WEEKLY_HIT_TIME);

                query.Limit = 300;
                query.FindAsync((List<NCMBObject> hitObject, NCMBException e3) =>
                {
                    if (e3 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    for (int i = 0; i < hitObject.Count; i++)
                    {
                        if (this.schoolId == System.Convert.ToString(hitObject[i][FIELD_SCHOOL_ID]))
                        {
                            returnData.reward.hitNum = (i + 1);
                        }
                    }
                    query = new NCMBQuery<NCMBObject>("WeeklyData");
                    query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
                    query.OrderByDescending(FIELD_WEEKLY_STRUCK_OUT);
                    query.WhereNotEqualTo(FIELD_WEEKLY_STRUCK_OUT, 0);
                    query.AddAscendingOrder(FIELD_WEEKLY_STRUCK_OUT_TIME);

                    query.Limit = 300;
                    query.FindAsync((List<NCMBObject> strucOutObject, NCMBException e4) =>
                    {
                        if (e4 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        for (int i = 0; i < strucOutObject.Count; i++)
                        {
                            if (this.schoolId == System.Convert.ToString(strucOutObject[i][FIELD_SCHOOL_ID]))
                            {
                                returnData.reward.struckOutNum = (i + 1);
                            }
                        }
                        // Storing the current week stops LoginAsync from queuing this check again
                        // until the week changes.
                        PlayerPrefs.SetInt( DEFINE_WEEK_NUM, CheckWeeklyNum() );
                        AccessEnd(RESULT.SUCCESS);
                    });
                });
            });
        });
    }

    //------------------------------------------
    // クロック
    //------------------------------------------

    private void StartClock( NCMBObject obj )
    {
        // UpdateDate is the record's last server write, and Value throws if the record has none,
        // so the record must be a saved or fetched one. The nine-hour shift and debugAddHour are
        // applied before the clock restarts from this time.
        this.serverTime = obj.UpdateDate.Value.AddHours(9);
        serverTime = serverTime.AddHours(debugAddHour);
        //この数値を元に情報を更新()
        this.clock.startClockFlg = true;
        this.clock.startClockTime = this.serverTime;
        this.clock.clockTime = this.serverTime;
        // Pairs the server time with the current Time.time so FixedUpdate can advance the clock
        // from here.
        this.clock.startRealTime = Time.time;
        // Every sync also restarts stamina tracking from the stored heal time.
        this.StaminaDown();
    }

    public int StaminaHeal()
    {
        // Returns the number of whole heal intervals elapsed since startHealTime, truncated. The
        // result is 0 while healing is off or when the clock is behind the start. Example: 25
        // minutes elapsed with ten-minute intervals gives 2.
        if( this.clock.staminaClock.startHealFlg == false )
        {
            return 0;
        }
        int heal = 0;
        System.TimeSpan span = this.clock.clockTime - this.clock.staminaClock.startHealTime;
        double div = span.TotalSeconds / this.clock.staminaClock.healTimeSpan.TotalSeconds;
        heal = (int)div;
        if( heal < 0 )
        {
            heal = 0;
        }
        return heal;
    }

    public void StaminaHealed( int _heal, bool _maxFlg )
    {
        // Moves the start forward by the intervals applied, keeping partial progress: after 25
        // minutes and _heal 2, the start moves 20 minutes and the remaining 5 minutes count toward
        // the next point.
        if( this.clock.staminaClock.startHealFlg == false )
        {
            return;
        }
        this.clock.staminaClock.startHealTime = this.clock.staminaClock.startHealTime.AddSeconds( this.clock.staminaClock.healTimeSpan.TotalSeconds * _heal );
        // With _maxFlg, healing stops and the default DateTime is stored, which StaminaDown reads
        // as no heal in progress.
        if( _maxFlg )
        {
            this.clock.staminaClock.startHealFlg = false;
            PlayerPrefs.SetString( NiftyNetwork.DEFINE_START_HEAL_TIME, new System.DateTime().ToString() );
        }
        else
        {
            PlayerPrefs.SetString( NiftyNetwork.DEFINE_START_HEAL_TIME, this.clock.staminaClock.startHealTime.ToString() );
        }
    }

    public void StaminaDown()
    {
        // Turns healing on. A stored default DateTime string means no heal was in progress, so a
        // new interval starts now and is saved. Otherwise the stored start is parsed, so time that
        // passed between sessions still counts toward healing.
        this.clock.staminaClock.startHealFlg = true;
        if (PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()) == new System.DateTime().ToString())
        {
            this.clock.staminaClock.startHealTime = this.clock.clockTime;
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, this.clock.staminaClock.startHealTime.ToString());
        }
        else
        {
            // DateTime.Parse reads the text written by DateTime.ToString, and both use the current
            // culture.
            this.clock.staminaClock.startHealTime = System.DateTime.Parse(PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()));
        }
    }

    public string StaminaWaitingTime()
    {
        // Time left until the next heal, formatted as mm:ss; for example, 3 min 20 s elapsed gives
        // 06:40. The result is 00:00 while healing is off, and only the minutes and seconds parts
        // of the span are shown.
        Debug.Log("---StaminaWaitingTime:");
        System.TimeSpan span = new System.TimeSpan();
        if( this.clock.staminaClock.startHealFlg )
        {
            span = this.clock.staminaClock.healTimeSpan - (this.clock.clockTime - this.clock.staminaClock.startHealTime);
        }
        return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds );
    }
    //マッチング戦用
    public void SetRivalDataCompetition(int _index)
    {
        // Copies the struct at _index, from 0 to 7, into rivalData; later changes to that slot do
        // not affect it.
        rivalData = rivalDataList[_index];
    }
    //ゲーム内から呼び出そうと思って
    public string GetSchoolId()
    {
        return schoolId;
    }
    //----------------------------------------------------------------------
    // UserId作る用
    //----------------------------------------------------------------------

    private static string GenerateId(int length)
    {
        //紛らわしい「0」「o」「l」「I」「O」以外
        const string chars = "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ";

        // Each character comes from four cryptographic random bytes read as a uint and taken
        // modulo the 57-character alphabet. Example: a value of 100 picks index 43.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(length);
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < length; i++)
            {
                rng.GetBytes(buffer);
                var index = (int)(System.BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length);
                var c = chars[index];
                builder.Append(c);
            }
        }
        return builder.ToString();
    }
    public bool GetAccessFlg()
    {
        // True while a request is running, until its callback is invoked or the timeout fires.
        return accessFlg;
    }

    // ------------------------------------------- //
    //  YYYY/MM
    // ------------------------------------------- //
    private string MonthToString(System.DateTime dateTime, bool today = true)
    {
        // Passing today as false shifts the date back one day first, so the first day of a month
        // gives the previous month.
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM");
    }

    // ------------------------------------------- //
    //  DD
    // ------------------------------------------- //
    private int DayToString(System.DateTime dateTime, bool today = true)
    {
        // Same one-day shift: the 1st with today false returns the previous month's last day.
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.Day;
    }

    // ------------------------------------------- //
    //  YYYY/MM/DD
    // ------------------------------------------- //
    private string DateToString(System.DateTime dateTime, bool today = true)
    {
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM/dd");
    }

    // ------------------------------------------- //
    //  SplitString
    // ------------------------------------------- //
    private string[] SplitString(string text)
    {
        // Splits a comma-separated list into its ids, in order.
        return text.Split(','); 
    }

    // ------------------------------------------- //
    //  ConvertToString
    // ------------------------------------------- //
    private string JoinString(string[] array)
    {
        return string.Join(",", array);
    }

    // ------------------------------------------- //
    //  AddString
    // ------------------------------------------- //
    private string AddString(string text, string id)
    {
        // Builds a comma-separated list: empty text becomes the id alone, otherwise a comma and
        // the id are appended, so a plus b gives a,b.
        if (text == string.Empty)
        {
            text = id;
        }
        else
        {
            text += ',' + id;
        }
        return text;
    }
    
    // ------------------------------------------- //
    //  RemoveString
    // ------------------------------------------- //
    private string RemoveString(string text, string id)
    {
        // Empty text stays empty. Otherwise the list is split, one id is removed and the rest are
        // joined again.
        if (text == string.Empty)
        {
            text = string.Empty;
        }
        else
        {
            // SplitStringで配列にする
            string[] array = SplitString(text);
            // Listに変換
            List<string> idList = new List<string>();
            idList.AddRange(array);
            // List.Remove drops only the first matching id, so removing a from a,b,a gives b,a; an
            // absent id leaves the text as it was.
            idList.Remove(id);
            array = idList.ToArray();
            text = JoinString(array);
        }
        return text;
    }

    // ------------------------------------------- //
    //  GetClock
    // ------------------------------------------- //
    public System.DateTime GetClock()
    {
        return this.clock.clockTime;
    }
    /// <summary>
    /// Adopts a school id, generates a new 10-character takeover id and marks sign-up as done in
    /// PlayerPrefs. TakeOverAsync calls it after the taken-over record is saved.
    /// </summary>
    public void ChangeId(string _id)
    {
        schoolId = _id;
        takeoverId = GenerateId(10);
        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        PlayerPrefs.SetString(DEFINE_TAKEOVER_ID, takeoverId);
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns a random point anywhere on the globe, uniform in latitude and longitude. Sign-up
    /// stores it on both records.
    /// </summary>
    private NCMBGeoPoint GetGetPoint()
    {
        var latitude = UnityEngine.Random.Range(-90f, 90f);
        var longitude = UnityEngine.Random.Range(-180f, 180f);

        NCMBGeoPoint geo = new NCMBGeoPoint();
        geo.Latitude = latitude;
        geo.Longitude = longitude;

        return geo;
    }
    private int CheckWeeklyNum()
    {
        // Counts whole weeks from the base date to the clock: whole days are floored, then divided
        // by 7 and floored again. Example: 20.5 days gives 20 days and week 2. Before the first
        // sync, the clock is device time.
        System.TimeSpan span = clock.clockTime - weeklyDefaultDate;
        double returnVal = System.Math.Floor(System.Math.Floor(span.TotalDays) / 7);
        weeklyNum = (int)returnVal;
        //週ナンバー保存
        PlayerPrefs.SetInt(DEFINE_WEEKLY_NUM, weeklyNum);
        PlayerPrefs.Save();
        return (int)returnVal;
    }

    //---------------------------------------------------------
    // 適当対象チームデータ
    //---------------------------------------------------------
    private TeamData DummySchoolData(int _address)
    {
        // Builds a team from the tournament school that SchoolData generates for the address.
        // schoolId and any other field not set here stay at their defaults.
        TeamData teamData = new TeamData();
        SchoolData.CreateTournamentDamySchoolData(_address);
        teamData.schoolName = SchoolData.GetTournamentDamySchoolData().schoolName;
        teamData.address = SchoolData.GetTournamentDamySchoolData().prefectures;
        teamData.foundationDay = SchoolData.GetTournamentDamySchoolData().foundingYear;
        teamData.teamData = SchoolData.ConvertServerHumanDatas(SchoolData.GetTournamentDamySchoolData());
        teamData.tactics = SchoolData.GetTournamentDamySchoolData().tacticsType;
        teamData.uniformNo = SchoolData.GetTournamentDamySchoolData().uniformNo;
        teamData.totalWin = SchoolData.GetTournamentDamySchoolData().gameRecordWin;
        teamData.totalLose = SchoolData.GetTournamentDamySchoolData().gameRecordLose;
        teamData.totalDraw = SchoolData.GetTournamentDamySchoolData().gameRecordDraw;
        return teamData;
    }
    /// <summary>
    /// Generates teams until one has a name that matches no slot of rivalDataList, including the
    /// slot about to be replaced.
    /// </summary>
    private TeamData DummyData(int _address)
    {
        TeamData teamData = new TeamData();
        while (true)
        {
            teamData = DummySchoolData(_address);
            bool sameFlg = false;
            for (int j = 0; j < rivalDataList.Length; j++)
            {
                if (rivalDataList[j].schoolName == teamData.schoolName)
                {
                    sameFlg = true;
                }
            }
            if (sameFlg == false)
            {
                break;
            }
        }
        return teamData;
    }
        
}
