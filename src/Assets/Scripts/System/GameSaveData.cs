/*
 * Holds two kinds of state behind static accessors. Plain static fields keep choices that only
 * need to survive scene changes: mode, CPU settings, picked bats and school-edit counts.
 * PlayerPrefs entries keep points, owned items and tournament progress, and the Get methods read
 * them fresh on each call. Persisted setters write to PlayerPrefs and then call Save, which
 * flushes only when the caller passes true; the point setters default to true, and the reset
 * methods always flush. Tournament accessors first turn MAX into the current stage, round -1 into
 * the current round and match -1 into the own school's match, then ignore any match outside the
 * 4-2-1 bracket.
 */
using System;
using UnityEngine;

/// <summary>
/// セーブデータ（PlayerPrefsに保存）と、シーンをまたいで使う選択状態
/// 保存するデータはSet時にPlayerPrefsへ書き込み、_saveがtrueならPlayerPrefs.Save()まで行う
/// </summary>
public static class GameSaveData
{
	//=========================================================
	// 列挙
	//=========================================================

	// ゲームモード
	public enum MainGameMode
	{
		NONE,			// 未選択（SchoolDataの引数では「現在のモード」）
		SINGLE,			// 一人で対戦
		MULTI,			// 二人で対戦
		SCHOOL_EDIT,	// 学校編集
		MINI_GAME,		// ミニゲーム
		TUTORIAL,		// チュートリアル
		NETWORK,		// 全国遠征
		TOURNAMENT		// トーナメント
	}

	// 大会の種類（MAXは引数では「現在の大会」、戻り値では「なし」）
	public enum TournamentType
	{
		/// <summary>
		/// Values 0 to 2 are also each stage's day offset from the open day, which
		/// CheckNextTournamentOpenDay relies on by comparing elapsed days with the cast value.
		/// </summary>
		PREFECTURAL_COMPE,	// 県大会
		REGIONAL_COMPE,		// 地方大会
		NATIONAL_COMPE,		// 全国大会
		/// <summary>
		/// MAX (3) is both the loop bound over stages in ResetTournamentData and the current-stage
		/// sentinel that CheckTournamentType resolves.
		/// </summary>
		MAX
	}

	// バットのカラー
	public enum BAT_COLOR_TYPE
	{
		/// <summary>
		/// Cast to int, these 0 to 2 values are the second index of BatUseNum.useNum and part of
		/// the bat ownership key.
		/// </summary>
		COLOR_0,		// 基本色
		COLOR_1,
		COLOR_2
	}

	// 学校ごとのバット使用数（[バットNo, カラー]）
	public class BatUseNum
	{
		/// <summary>
		/// Defaults to BAT_NUM rows by 3 colors; GetBatUseNum indexes it by bat number and color
		/// with no bounds check.
		/// </summary>
		public int[,] useNum = new int[ GameDataParams.BAT_NUM, 3 ];

		public void Init( int _batNum )
		{
			// Replaces the array, which drops any counts already recorded.
			useNum = new int[ _batNum, 3 ];
		}
	}

	//=========================================================
	// 定数
	//=========================================================

	// 自分の学校の数
	private const int OWN_SCHOOL_NUM = 4;
	// 1チームの選手数
	private const int CHARACTER_NUM = 9;
	// 最初から持っているユニフォーム（自分の学校の初期ユニフォーム 0〜3）
	private const int DEFAULT_UNIFORM_NUM = 4;
	// 最初から持っているバット（初期選手全員が使うバット0の基本色）
	private const int DEFAULT_BAT_NO = 0;
	/// <summary>
	/// 4 schools × 9 players gives 36 copies of bat 0 in the base color, one for every starting
	/// player.
	/// </summary>
	private const int DEFAULT_BAT_HAVE_NUM = OWN_SCHOOL_NUM * CHARACTER_NUM;
	// 最初の球種ポイント
	private const int DEFAULT_PITCH_TYPE_POINT = 10;
	// 選べるイニング数
	private static readonly int[] INNING_NUM_LIST = { 3, 5, 9 };
	// トーナメントの回戦数（1回戦・準決勝・決勝）
	private const int TOURNAMENT_BATTLE_NUM = 3;
	// 1大会の日数（県大会→地方大会→全国大会を1日ずつ）。この日数が経つと次の大会が始まる
	private const int TOURNAMENT_OPEN_DAYS = 3;

	// PlayerPrefsのキー
	private const string PREF_HAVE_POINT = "PREF_HAVE_POINT";
	private const string PREF_PITCH_TYPE_POINT = "PREF_PITCH_TYPE_POINT";
	private const string PREF_SELECT_AREA = "PREF_SELECT_AREA";
	/// <summary>
	/// The suffix is the player index after -1 is mapped to 0, as in PREF_SELECT_UNIFORM_NO_1.
	/// </summary>
	private const string PREF_SELECT_UNIFORM_NO = "PREF_SELECT_UNIFORM_NO_";			// + プレイヤーNo
	/// <summary>
	/// Full key example: bat 5 in COLOR_2 is stored under PREF_BAT_HAVE_NUM_5_2.
	/// </summary>
	private const string PREF_BAT_HAVE_NUM = "PREF_BAT_HAVE_NUM_";					// + バットNo_カラー
	private const string PREF_UNIFORM_HAVE_NUM = "PREF_UNIFORM_HAVE_NUM_";			// + ユニフォームNo
	/// <summary>
	/// Only read in this class, through GetNetworkResult.
	/// </summary>
	private const string PREF_NETWORK_RESULT = "DEFINE_BATTLE_RESULT";				// 全国遠征の結果（0:勝ち 1:負け 2:引き分け）
	private const string PREF_TOURNAMENT_NOW_TYPE = "PREF_TOURNAMENT_NOW_TYPE";
	private const string PREF_TOURNAMENT_PT = "PREF_TOURNAMENT_PT";
	private const string PREF_TOURNAMENT_LOSE = "PREF_TOURNAMENT_LOSE";
	private const string PREF_TOURNAMENT_OPEN_DAY = "PREF_TOURNAMENT_OPEN_DAY";
	private const string PREF_TOURNAMENT_BENCH_NO = "PREF_TOURNAMENT_BENCH_NO";
	private const string PREF_TOURNAMENT_LOAD_OPPONENT = "PREF_TOURNAMENT_LOAD_OPPONENT_";	// + 大会
	private const string PREF_TOURNAMENT_PT_NO = "PREF_TOURNAMENT_PT_NO_";					// + 大会
	private const string PREF_TOURNAMENT_BATTLE_NUM = "PREF_TOURNAMENT_BATTLE_NUM_";		// + 大会
	/// <summary>
	/// Match keys come from TournamentMatchKey; stage 1, round 0, match 3 gives
	/// PREF_TOURNAMENT_RESULT_1_0_3.
	/// </summary>
	private const string PREF_TOURNAMENT_RESULT = "PREF_TOURNAMENT_RESULT_";				// + 大会_回戦_試合
	/// <summary>
	/// Each match has two entries, ending in _0 for the upper side and _1 for the lower side.
	/// </summary>
	private const string PREF_TOURNAMENT_POINT = "PREF_TOURNAMENT_POINT_";					// + 大会_回戦_試合_組
	private const string PREF_TOURNAMENT_BATTLED = "PREF_TOURNAMENT_BATTLED_";				// + 大会_回戦_試合
	private const string PREF_TOURNAMENT_VICTORY_NUM = "PREF_TOURNAMENT_VICTORY_NUM_";		// + 大会
	private const string PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM = "PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM_";			// + 大会
	private const string PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM = "PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM_";	// + 大会

	//=========================================================
	// シーンをまたいで使う選択状態（保存しない）
	//=========================================================

	private static MainGameMode mSelectMainGameMode = MainGameMode.NONE;
	/// <summary>
	/// Only GetPlayerNum reads this directly; true means one human and one CPU.
	/// </summary>
	private static bool mIsVsCpu = true;
	private static GameDataParams.AiStrength mCpuStrength = GameDataParams.AiStrength.COMMON;
	private static GameDataParams.AiTacticsType mCpuTacticsType = GameDataParams.AiTacticsType.BALANCE;
	private static bool mIsFirstPlayerFirstAttack = true;
	/// <summary>
	/// Index into INNING_NUM_LIST; 0 selects 3 innings.
	/// </summary>
	private static int mSelectInningIndex = 0;
	/// <summary>
	/// Two slots, one per player; slot 0 also serves single play through PlayerIndex.
	/// </summary>
	private static int[] mSelectBatNo = new int[ 2 ];
	private static BAT_COLOR_TYPE[] mSelectBatColor = new BAT_COLOR_TYPE[ 2 ];
	private static int mUniformSelectPlayerNo = 0;
	private static bool mIsEditSchoolData = false;
	private static int mSchoolEditSelectBatNo = 0;
	private static BAT_COLOR_TYPE mSchoolEditSelectBatColor = BAT_COLOR_TYPE.COLOR_0;
	private static int mSchoolEditSelectUniformNo = 0;

	// 学校編集中、自分の学校ごとに使用しているバットの数
	public static BatUseNum[] batUseNumList = { new BatUseNum(), new BatUseNum(), new BatUseNum(), new BatUseNum() };

	// 学校編集中、自分の学校ごとに使用しているユニフォームNo（-1:なし）
	private static int[] mUniformUseNumList = { -1, -1, -1, -1 };

	//=========================================================
	// ポイント
	//=========================================================

	/// <summary>
	/// 所持ポイント
	/// </summary>
	public static int GetHavePoint()
	{
		return PlayerPrefs.GetInt( PREF_HAVE_POINT, 0 );
	}

	/// <summary>
	/// 所持ポイントを加算（通貨なので省略時も保存する）
	/// </summary>
	public static void AddHavePoint( int _point, bool _save = true )
	{
		PlayerPrefs.SetInt( PREF_HAVE_POINT, GetHavePoint() + _point );
		Save( _save );
	}

	/// <summary>
	/// 所持ポイントを減算（通貨なので省略時も保存する）
	/// </summary>
	public static void ReduceHavePoint( int _point, bool _save = true )
	{
		PlayerPrefs.SetInt( PREF_HAVE_POINT, GetHavePoint() - _point );
		Save( _save );
	}

	/// <summary>
	/// 球種に割り振れるポイント
	/// </summary>
	public static int GetPitchTypePoint()
	{
		// Before anything is saved, the player has 10 points to assign.
		return PlayerPrefs.GetInt( PREF_PITCH_TYPE_POINT, DEFAULT_PITCH_TYPE_POINT );
	}

	/// <summary>
	/// Unlike the currency methods, this one makes the caller decide whether to flush.
	/// </summary>
	public static void AddPitchTypePoint( int _point, bool _save )
	{
		PlayerPrefs.SetInt( PREF_PITCH_TYPE_POINT, GetPitchTypePoint() + _point );
		Save( _save );
	}

	//=========================================================
	// ゲームモード・対戦設定
	//=========================================================

	public static void SetSelectMainGameMode( MainGameMode _mode )
	{
		mSelectMainGameMode = _mode;
	}

	public static MainGameMode GetSelectMainGameMode()
	{
		return mSelectMainGameMode;
	}

	public static bool CheckSelectMainGameMode( MainGameMode _mode )
	{
		return mSelectMainGameMode == _mode;
	}

	/// <summary>
	/// CPUと対戦するか（falseなら二人で対戦）
	/// </summary>
	public static void SetIsVsCpu( bool _isVsCpu )
	{
		mIsVsCpu = _isVsCpu;
	}

	/// <summary>
	/// 人が操作するプレイヤーの数
	/// </summary>
	public static int GetPlayerNum()
	{
		return mIsVsCpu ? 1 : 2;
	}

	/// <summary>
	/// CPUの数
	/// </summary>
	public static int GetCpuNum()
	{
		// Always 2 minus the human count: 1 CPU in a game against the CPU, 0 in two-player play.
		return 2 - GetPlayerNum();
	}

	public static void SetCpuStrength( GameDataParams.AiStrength _strength )
	{
		mCpuStrength = _strength;
	}

	public static GameDataParams.AiStrength GetCpuStrength()
	{
		return mCpuStrength;
	}

	public static void SetCpuTacticsType( GameDataParams.AiTacticsType _tacticsType )
	{
		mCpuTacticsType = _tacticsType;
	}

	/// <summary>
	/// 作戦を番号で設定（サーバーの学校データの作戦）
	/// </summary>
	public static void SetCpuTacticsType( int _tacticsType )
	{
		// The int is cast directly, so 0 to 3 map to BALANCE through TECHNIC.
		mCpuTacticsType = (GameDataParams.AiTacticsType)_tacticsType;
	}

	public static GameDataParams.AiTacticsType GetCpuTacticsType()
	{
		return mCpuTacticsType;
	}

	/// <summary>
	/// プレイヤー0が先攻か
	/// </summary>
	public static bool IsFirstPlayerFirstAttack()
	{
		return mIsFirstPlayerFirstAttack;
	}

	public static void SetFirstPlayerFirstAttack( bool _isFirstAttack )
	{
		mIsFirstPlayerFirstAttack = _isFirstAttack;
	}

	/// <summary>
	/// 試合をするステージ番号
	/// </summary>
	public static void SetSelectArea( int _areaNo, bool _save )
	{
		PlayerPrefs.SetInt( PREF_SELECT_AREA, _areaNo );
		Save( _save );
	}

	public static int GetSelectArea()
	{
		// Returns stage 0 until a stage has been saved.
		return PlayerPrefs.GetInt( PREF_SELECT_AREA, 0 );
	}

	/// <summary>
	/// イニング数を番号で選択（0:3回 1:5回 2:9回）
	/// </summary>
	public static void SetSelectInningIndex( int _index )
	{
		mSelectInningIndex = _index;
	}

	/// <summary>
	/// 選択したイニング数（引数はどちらでも選択した回数を返す）
	/// </summary>
	public static int GetSelectInningNum( bool _flag = true )
	{
		// Maps index 0, 1 and 2 to 3, 5 and 9 innings; the stored index must stay within 0 to 2.
		return INNING_NUM_LIST[ mSelectInningIndex ];
	}

	/// <summary>
	/// ナビゲーターのキャラ番号（0:女の子 1:男の子）
	/// </summary>
	public static int GetSelectCharacter()
	{
		// Reads a key declared in Scene_Title, defaulting to character 0.
		return PlayerPrefs.GetInt( Scene_Title.PREF_SELECT_CHARA_NO, 0 );
	}

	/// <summary>
	/// 最後の全国遠征の試合結果（0:勝ち 1:負け 2:引き分け）
	/// </summary>
	public static int GetNetworkResult()
	{
		return PlayerPrefs.GetInt( PREF_NETWORK_RESULT, 0 );
	}

	//=========================================================
	// バット・ユニフォームの選択（プレイヤーNo -1 は一人プレイ = プレイヤー0）
	//=========================================================

	public static void SetSelectBatNo( int _batNo, BAT_COLOR_TYPE _color, int _playerNo )
	{
		// PlayerIndex maps -1 to 0, so only 0 and 1 fit these two-slot arrays.
		mSelectBatNo[ PlayerIndex( _playerNo ) ] = _batNo;
		mSelectBatColor[ PlayerIndex( _playerNo ) ] = _color;
	}

	public static int GetSelectBatNo( int _playerNo )
	{
		return mSelectBatNo[ PlayerIndex( _playerNo ) ];
	}

	public static BAT_COLOR_TYPE GetSelectBatColor( int _playerNo )
	{
		return mSelectBatColor[ PlayerIndex( _playerNo ) ];
	}

	public static void SetSelectUniformNo( int _uniformNo, int _playerNo = -1, bool _save = false )
	{
		// Unlike the bat pick, the uniform pick is persisted, under a separate key for each
		// player.
		PlayerPrefs.SetInt( PREF_SELECT_UNIFORM_NO + PlayerIndex( _playerNo ), _uniformNo );
		Save( _save );
	}

	public static int GetSelectUniformNo( int _playerNo = -1 )
	{
		// The default uniform equals the player index, so player 0 starts with uniform 0 and
		// player 1 with uniform 1, both among the four owned from the start.
		return PlayerPrefs.GetInt( PREF_SELECT_UNIFORM_NO + PlayerIndex( _playerNo ), PlayerIndex( _playerNo ) );
	}

	/// <summary>
	/// ユニフォームを選んでいるプレイヤー（二人対戦）
	/// </summary>
	public static void SetUniformSelectPlayrNo( int _playerNo )
	{
		mUniformSelectPlayerNo = _playerNo;
	}

	public static int GetUniformSelectPlayrNo()
	{
		return mUniformSelectPlayerNo;
	}

	//=========================================================
	// 学校編集
	//=========================================================

	/// <summary>
	/// 学校編集中か（バット・ユニフォーム選択は編集中なら編集中の選手・学校のデータを扱う）
	/// </summary>
	public static void SetEditSchoolData( bool _isEdit )
	{
		mIsEditSchoolData = _isEdit;
	}

	public static bool IsEditSchoolData()
	{
		return mIsEditSchoolData;
	}

	public static void SetSchoolEditSelectBatData( int _batNo, BAT_COLOR_TYPE _color )
	{
		mSchoolEditSelectBatNo = _batNo;
		mSchoolEditSelectBatColor = _color;
	}

	public static int GetSchoolEditSelectBatNo()
	{
		return mSchoolEditSelectBatNo;
	}

	public static BAT_COLOR_TYPE GetSchoolEditSelectBatColor()
	{
		return mSchoolEditSelectBatColor;
	}

	public static void SetSchoolEditSelectUniformNo( int _uniformNo )
	{
		mSchoolEditSelectUniformNo = _uniformNo;
	}

	public static int GetSchoolEditSelectUniformNo()
	{
		return mSchoolEditSelectUniformNo;
	}

	/// <summary>
	/// 使用しているバットの数を全て0にする
	/// </summary>
	public static void ResetBatUseNumList()
	{
		for( int i = 0; i < batUseNumList.Length; i++ )
		{
			// Zeroes the counts in place and keeps each array's current size.
			Array.Clear( batUseNumList[ i ].useNum, 0, batUseNumList[ i ].useNum.Length );
		}
	}

	/// <summary>
	/// 学校の選手1人が使っているバットを数える
	/// </summary>
	public static void SetBatUseNumList( int _schoolNo, int _batNo, int _batColor )
	{
		// Called once per player; schoolNo 0 to 3 picks the school, and batColor is the color
		// index.
		batUseNumList[ _schoolNo ].useNum[ _batNo, _batColor ]++;
	}

	/// <summary>
	/// 自分の学校全体でそのバットを使っている選手の数
	/// </summary>
	public static int GetBatUseNum( int _batNo, BAT_COLOR_TYPE _color )
	{
		int num = 0;
		for( int i = 0; i < batUseNumList.Length; i++ )
		{
			// Sums one bat-and-color cell across all four own schools; 3 players at school 0 and 2
			// at school 2 give 5.
			num += batUseNumList[ i ].useNum[ _batNo, (int)_color ];
		}
		return num;
	}

	/// <summary>
	/// 使用しているユニフォームを全て無しにする
	/// </summary>
	public static void ResetUniformUseNumList()
	{
		for( int i = 0; i < mUniformUseNumList.Length; i++ )
		{
			// -1 marks a school with no uniform registered, so it matches no uniform number of 0
			// or above.
			mUniformUseNumList[ i ] = -1;
		}
	}

	/// <summary>
	/// 学校が使っているユニフォームを登録
	/// </summary>
	public static void AddUniformUseNumList( int _schoolNo, int _uniformNo )
	{
		// Overwrites the school's single slot, because each school holds exactly one uniform.
		mUniformUseNumList[ _schoolNo ] = _uniformNo;
	}

	/// <summary>
	/// そのユニフォームを使っている自分の学校の数
	/// </summary>
	public static int GetUniformUseNum( int _uniformNo )
	{
		int num = 0;
		for( int i = 0; i < mUniformUseNumList.Length; i++ )
		{
			// Counts schools, not players: two schools using uniform 5 give 2.
			if( mUniformUseNumList[ i ] == _uniformNo ) num++;
		}
		return num;
	}

	//=========================================================
	// 所持バット・ユニフォーム（所持数が1以上なら解放済み）
	//=========================================================

	/// <summary>
	/// バットの所持数
	/// </summary>
	public static int GetBatHaveNum( int _batNo, BAT_COLOR_TYPE _color )
	{
		// With no saved entry, bat 0 in the base color defaults to 36 and every other bat and
		// color to 0, so the starting bat reads as owned.
		return PlayerPrefs.GetInt( PREF_BAT_HAVE_NUM + _batNo + "_" + (int)_color, ( _batNo == DEFAULT_BAT_NO && _color == BAT_COLOR_TYPE.COLOR_0 ) ? DEFAULT_BAT_HAVE_NUM : 0 );
	}

	public static void AddBatHaveNum( int _batNo, int _num, bool _save, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0 )
	{
		// Adds to the current value, defaults included, so the first add to bat 0 in the base
		// color starts from 36.
		PlayerPrefs.SetInt( PREF_BAT_HAVE_NUM + _batNo + "_" + (int)_color, GetBatHaveNum( _batNo, _color ) + _num );
		Save( _save );
	}

	public static bool IsUnlockBat( int _batNo, BAT_COLOR_TYPE _color )
	{
		// Owned means a count above 0; a count brought down to 0 or below reads as locked again.
		return GetBatHaveNum( _batNo, _color ) > 0;
	}

	/// <summary>
	/// 基本色以外に解放しているカラーの数（0〜2）
	/// </summary>
	public static int GetUnlockBatOtherColorNum( int _batNo )
	{
		int num = 0;
		if( IsUnlockBat( _batNo, BAT_COLOR_TYPE.COLOR_1 ) ) num++;
		if( IsUnlockBat( _batNo, BAT_COLOR_TYPE.COLOR_2 ) ) num++;
		return num;
	}

	/// <summary>
	/// 解放しているバットの数（カラー違いも1本と数える）
	/// </summary>
	public static int GetNumUnlockBat()
	{
		int num = 0;
		for( int i = 0; i < GameDataParams.BAT_NUM; i++ )
		{
			// Each color counts separately here, so one bat with three unlocked colors adds 3.
			// With nothing saved, the total is 1.
			for( int j = 0; j < 3; j++ )
			{
				if( IsUnlockBat( i, (BAT_COLOR_TYPE)j ) ) num++;
			}
		}
		return num;
	}

	/// <summary>
	/// ユニフォームの所持数
	/// </summary>
	public static int GetUniformHaveNum( int _uniformNo )
	{
		// Uniforms 0 to 3 default to 1 owned; all others default to 0.
		return PlayerPrefs.GetInt( PREF_UNIFORM_HAVE_NUM + _uniformNo, _uniformNo < DEFAULT_UNIFORM_NUM ? 1 : 0 );
	}

	public static void AddUniformHaveNum( int _uniformNo, int _num, bool _save )
	{
		PlayerPrefs.SetInt( PREF_UNIFORM_HAVE_NUM + _uniformNo, GetUniformHaveNum( _uniformNo ) + _num );
		Save( _save );
	}

	public static bool IsUnlockUniform( int _uniformNo )
	{
		return GetUniformHaveNum( _uniformNo ) > 0;
	}

	/// <summary>
	/// 解放しているユニフォームの数
	/// </summary>
	public static int GetNumUnlockUniform()
	{
		int num = 0;
		for( int i = 0; i < GameDataParams.UNIFORM_NUM; i++ )
		{
			// Loops over uniforms 0 to 23; with nothing saved, this returns 4.
			if( IsUnlockUniform( i ) ) num++;
		}
		return num;
	}

	//=========================================================
	// トーナメント
	// 8校の山（参加番号 0〜7）を3回戦（回戦 0〜2、試合数 4・2・1）で戦う
	// 試合結果 -1:未試合 0:上側（先に並ぶ学校）の勝ち 1:下側の勝ち 2:引き分け（再試合）
	// 回戦 -1 は現在の回戦、試合 -1 は自分の学校の試合、大会 MAX は現在の大会
	// 1大会目の日が県大会、次の日が地方大会、その次の日が全国大会。開催日から3日経つと新しい大会
	//=========================================================

	public static TournamentType GetNowTournamentType()
	{
		// Stored as an int and cast back; defaults to the prefectural stage.
		return (TournamentType)PlayerPrefs.GetInt( PREF_TOURNAMENT_NOW_TYPE, (int)TournamentType.PREFECTURAL_COMPE );
	}

	public static void SetNowTournamentType( TournamentType _type, bool _save )
	{
		// MAX, or anything above NATIONAL_COMPE, is stored as NATIONAL_COMPE, so MAX is never
		// saved as the current stage here.
		if( _type > TournamentType.NATIONAL_COMPE )
		{
			_type = TournamentType.NATIONAL_COMPE;
		}
		PlayerPrefs.SetInt( PREF_TOURNAMENT_NOW_TYPE, (int)_type );
		Save( _save );
	}

	public static bool CheckNowTournamentType( TournamentType _type )
	{
		return GetNowTournamentType() == _type;
	}

	/// <summary>
	/// 今回の大会に参加中か
	/// </summary>
	public static bool IsTournamentPt()
	{
		// Stored as 1 or 0; any other stored int reads as false.
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_PT, 0 ) == 1;
	}

	public static void SetTournamentPt( bool _isPt, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_PT, _isPt ? 1 : 0 );
		Save( _save );
	}

	/// <summary>
	/// 今回の大会で敗退したか
	/// </summary>
	public static bool IsTournamentLose()
	{
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_LOSE, 0 ) == 1;
	}

	public static void SetTournamentLose( bool _isLose, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_LOSE, _isLose ? 1 : 0 );
		Save( _save );
	}

	/// <summary>
	/// 大会の組み合わせを決めたか
	/// </summary>
	public static bool IsLoadTournamentOpponent( TournamentType _type )
	{
		// Resolved per stage, so each of the three stages has its own flag.
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_LOAD_OPPONENT + (int)CheckTournamentType( _type ), 0 ) == 1;
	}

	public static void SetLoadTournamentOpponent( bool _isLoad, TournamentType _type, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_LOAD_OPPONENT + (int)CheckTournamentType( _type ), _isLoad ? 1 : 0 );
		Save( _save );
	}

	/// <summary>
	/// 自分の学校の参加番号（0〜7、8は組み合わせ前に敗退）
	/// </summary>
	public static int GetTournamentPtNo( TournamentType _type = TournamentType.MAX )
	{
		// Defaults to 0 when no number has been saved for the stage.
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_PT_NO + (int)CheckTournamentType( _type ), 0 );
	}

	public static void SetTournamentPtNo( int _ptNo, TournamentType _type, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_PT_NO + (int)CheckTournamentType( _type ), _ptNo );
		Save( _save );
	}

	/// <summary>
	/// 自分の学校が勝ち進んだ試合数（= 現在の回戦 0〜2）
	/// </summary>
	public static int GetTournamentBattleNum( TournamentType _type )
	{
		// Every round -1 argument in this class resolves through this count.
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_BATTLE_NUM + (int)CheckTournamentType( _type ), 0 );
	}

	public static void AddTournamentBattleNum( TournamentType _type, int _add, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_BATTLE_NUM + (int)CheckTournamentType( _type ), GetTournamentBattleNum( _type ) + _add );
		Save( _save );
	}

	/// <summary>
	/// 試合をする自分の学校の組（0:上側 1:下側）
	/// </summary>
	public static void SetTournamentBenchNo( int _benchNo )
	{
		// There is no Save call here, so the value reaches disk only with a later flush.
		PlayerPrefs.SetInt( PREF_TOURNAMENT_BENCH_NO, _benchNo );
	}

	/// <summary>
	/// 参加番号の学校がその回戦の試合で上側(0)か下側(1)か
	/// </summary>
	public static int ConvertPtNoToBenchNo( int _ptNo, int _round, TournamentType _type )
	{
		// -1 stands for the own school's entry number and for that stage's current round.
		if( _ptNo < 0 ) _ptNo = GetTournamentPtNo( _type );
		if( _round < 0 ) _round = GetTournamentBattleNum( _type );

		// Bit number round of the entry number gives the side: entry 5 (binary 101) is the lower
		// side in round 0, the upper side in round 1 and the lower side again in round 2.
		return ( _ptNo >> _round ) & 1;
	}

	/// <summary>
	/// 参加番号の学校がその回戦で戦う試合の番号
	/// </summary>
	public static int ConvertPtNoToBattleNo( int _ptNo, int _round, TournamentType _type )
	{
		if( _ptNo < 0 ) _ptNo = GetTournamentPtNo( _type );
		if( _round < 0 ) _round = GetTournamentBattleNum( _type );

		// Dropping round+1 low bits gives the match number: entry 5 plays match 2 in round 0,
		// match 1 in round 1 and match 0 in the final.
		return _ptNo >> ( _round + 1 );
	}

	/// <summary>
	/// 試合結果（-1:未試合 0:上側の勝ち 1:下側の勝ち 2:引き分け）。範囲外の試合は -1
	/// </summary>
	public static int GetTournamentBattleResult( int _round, int _match, TournamentType _type = TournamentType.MAX )
	{
		// The stage is resolved first, because the round and match defaults depend on it.
		_type = CheckTournamentType( _type );
		CheckTournamentBattle( ref _round, ref _match, _type );

		// Checked after the -1 defaults are replaced, so a resolved round of 3 or more, or a match
		// beyond the bracket, reads as not played.
		if( !IsTournamentMatch( _round, _match ) )
		{
			return -1;
		}

		return PlayerPrefs.GetInt( PREF_TOURNAMENT_RESULT + TournamentMatchKey( _type, _round, _match ), -1 );
	}

	/// <summary>
	/// 試合結果を設定
	/// _playerSide が true なら _point0 が自分の学校、_point1 が相手の得点（自分が下側なら入れ替えて記録）
	/// false なら組み合わせ順（上側, 下側）の得点。得点がマイナスなのは不戦敗
	/// </summary>
	public static void SetTournamentBattleResult( int _point0, int _point1, int _round, int _match, TournamentType _type, bool _playerSide, bool _save )
	{
		_type = CheckTournamentType( _type );
		CheckTournamentBattle( ref _round, ref _match, _type );

		if( !IsTournamentMatch( _round, _match ) )
		{
			return;
		}

		// Scores are swapped only when the own school is the lower side, so stored points keep the
		// upper, lower order. Example: own school lower, winning 3 to 1, becomes point0=1 and
		// point1=3, and the result is 1.
		if( _playerSide && ConvertPtNoToBenchNo( -1, _round, _type ) == 1 )
		{
			int temp = _point0;
			_point0 = _point1;
			_point1 = temp;
		}

		string key = TournamentMatchKey( _type, _round, _match );
		PlayerPrefs.SetInt( PREF_TOURNAMENT_POINT + key + "_0", _point0 );
		PlayerPrefs.SetInt( PREF_TOURNAMENT_POINT + key + "_1", _point1 );
		// The result is 0 if the upper side scored more, 1 if the lower side did, and 2 on equal
		// scores. A forfeit of -1 against 0 counts as a loss for the -1 side.
		PlayerPrefs.SetInt( PREF_TOURNAMENT_RESULT + key, _point0 > _point1 ? 0 : ( _point0 < _point1 ? 1 : 2 ) );
		Save( _save );
	}

	/// <summary>
	/// 試合の得点（_side 0:上側 1:下側）。未試合は -1
	/// </summary>
	public static int GetTournamentResultPoint( int _side, int _round, int _match, TournamentType _type )
	{
		_type = CheckTournamentType( _type );
		CheckTournamentBattle( ref _round, ref _match, _type );

		if( !IsTournamentMatch( _round, _match ) )
		{
			return -1;
		}

		// Side 0 or 1 picks the _0 or _1 suffix; a missing entry reads as -1.
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_POINT + TournamentMatchKey( _type, _round, _match ) + "_" + _side, -1 );
	}

	/// <summary>
	/// 試合結果を組み合わせ表に反映済みか
	/// </summary>
	public static bool IsTournamentBattled( int _round, int _match, TournamentType _type )
	{
		_type = CheckTournamentType( _type );
		CheckTournamentBattle( ref _round, ref _match, _type );

		if( !IsTournamentMatch( _round, _match ) )
		{
			return false;
		}

		return PlayerPrefs.GetInt( PREF_TOURNAMENT_BATTLED + TournamentMatchKey( _type, _round, _match ), 0 ) == 1;
	}

	public static void SetTournamentBattled( bool _isBattled, int _round, int _match, TournamentType _type, bool _save )
	{
		_type = CheckTournamentType( _type );
		CheckTournamentBattle( ref _round, ref _match, _type );

		if( !IsTournamentMatch( _round, _match ) )
		{
			return;
		}

		PlayerPrefs.SetInt( PREF_TOURNAMENT_BATTLED + TournamentMatchKey( _type, _round, _match ), _isBattled ? 1 : 0 );
		Save( _save );
	}

	/// <summary>
	/// 大会データをリセットして保存
	/// MAX : 全大会の組み合わせ・結果を消し、県大会から・敗退なしにする（参加中フラグ・開催日・優勝記録は残す）
	/// それ以外 : その大会の組み合わせ・結果だけを消す
	/// </summary>
	public static void ResetTournamentData( TournamentType _type )
	{
		if( _type == TournamentType.MAX )
		{
			for( int i = 0; i < (int)TournamentType.MAX; i++ )
			{
				ResetTournamentStageData( (TournamentType)i );
			}
			PlayerPrefs.SetInt( PREF_TOURNAMENT_NOW_TYPE, (int)TournamentType.PREFECTURAL_COMPE );
			PlayerPrefs.SetInt( PREF_TOURNAMENT_LOSE, 0 );
		}
		else
		{
			ResetTournamentStageData( _type );
		}

		// Flushes unconditionally, unlike the setters that take _save.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 今回の大会の開催日（未開催なら DateTime.MinValue）
	/// </summary>
	public static DateTime GetTournamentOpenDay()
	{
		// With no saved day the result is DateTime.MinValue, which makes the elapsed-day count
		// very large, so a new tournament can start.
		if( !PlayerPrefs.HasKey( PREF_TOURNAMENT_OPEN_DAY ) )
		{
			return DateTime.MinValue;
		}

		// Parsed back from the ToBinary number that SetTournamentOpenDay writes, which restores
		// both ticks and kind.
		return DateTime.FromBinary( Convert.ToInt64( PlayerPrefs.GetString( PREF_TOURNAMENT_OPEN_DAY ) ) );
	}

	public static void SetTournamentOpenDay( DateTime _date, bool _save )
	{
		PlayerPrefs.SetString( PREF_TOURNAMENT_OPEN_DAY, _date.ToBinary().ToString() );
		Save( _save );
	}

	/// <summary>
	/// 開催日から何日経ったか（日付で数える）
	/// </summary>
	public static int CheckTournamentOpenElapsedDay( DateTime _now )
	{
		// Compares calendar dates, not times: a tournament opened at 23:00 and checked at 01:00
		// the next day gives 1.
		return ( _now.Date - GetTournamentOpenDay().Date ).Days;
	}

	/// <summary>
	/// 現在の大会の開催日が過ぎたか（県大会は開催日、地方大会は1日後、全国大会は2日後）
	/// </summary>
	public static bool CheckNextTournamentOpenDay( DateTime _now )
	{
		// The stage index doubles as its day offset: the prefectural stage (0) is over from
		// elapsed day 1, the regional stage (1) from day 2, and the national stage (2) from day 3.
		return CheckTournamentOpenElapsedDay( _now ) > (int)GetNowTournamentType();
	}

	/// <summary>
	/// 新しい大会が始まるまでの日数（0以下なら開催中、1なら明日）
	/// </summary>
	public static int CheckNextTournamentOpenDays( DateTime _now )
	{
		// 3 minus the elapsed days: a tournament opened two days ago gives 1, and one opened three
		// days ago gives 0.
		return TOURNAMENT_OPEN_DAYS - CheckTournamentOpenElapsedDay( _now );
	}

	/// <summary>
	/// 新しい大会を始められるか
	/// </summary>
	public static bool CheckStartTournamentOpenDay( DateTime _now )
	{
		return CheckNextTournamentOpenDays( _now ) <= 0;
	}

	/// <summary>
	/// 今回トーナメント画面を開いたときに組み合わせを決める大会（対戦相手が必要な大会）。必要なければMAX
	/// Scene_Tournamentの日付の判定と同じ順に調べる
	/// </summary>
	public static TournamentType CheckNeedTournamentOpponent( DateTime _now )
	{
		// Starts from the saved stage. When that stage's day has not yet passed, the result is
		// this stage, unless its pairings are already loaded.
		TournamentType type = GetNowTournamentType();

		if( CheckNextTournamentOpenDay( _now ) )
		{
			// Only a decided final counts; a draw (2) or an unplayed final (-1) does not.
			bool isFinalResult = GetTournamentBattleResult( 2, 0, type ) == 0 || GetTournamentBattleResult( 2, 0, type ) == 1;

			// In these first two cases, type stays the current stage.
			if( IsTournamentPt() && !IsTournamentLose() && !isFinalResult )
			{
				// 大会の途中で日をまたいだので不戦敗
			}
			else if( IsTournamentPt() && isFinalResult && !IsTournamentBattled( 2, 0, type ) )
			{
				// 決勝戦の結果が未反映
			}
			else if( CheckStartTournamentOpenDay( _now ) )
			{
				// When the school is out of the run or never entered, a fresh run begins at the
				// prefectural stage, which is returned without checking its loaded flag.
				if( !IsTournamentPt() || IsTournamentLose() )
				{
					// 新しい大会
					return TournamentType.PREFECTURAL_COMPE;
				}

				// 次の大会へ（既に終わっている）
				type++;
			}
			else if( !IsTournamentLose() )
			{
				// 次の大会へ
				type++;
			}

			// Stepping past the national stage, as happens from day 3 after a national run, is
			// held at NATIONAL_COMPE.
			if( type > TournamentType.NATIONAL_COMPE )
			{
				type = TournamentType.NATIONAL_COMPE;
			}
		}

		// If pairings are already set for that stage, there is nothing to prepare, and MAX signals
		// this. Example: saved stage prefectural, elapsed day 1, still in the run and the final
		// already reflected; the fourth branch gives regional, which is returned if its pairings
		// are not loaded.
		return IsLoadTournamentOpponent( type ) ? TournamentType.MAX : type;
	}

	/// <summary>
	/// 優勝回数
	/// </summary>
	public static int GetTournamentVictoryNum( TournamentType _type )
	{
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_VICTORY_NUM + (int)CheckTournamentType( _type ), 0 );
	}

	public static void AddTournamentVictoryNum( int _add, TournamentType _type, bool _save )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_VICTORY_NUM + (int)CheckTournamentType( _type ), GetTournamentVictoryNum( _type ) + _add );
		Save( _save );
	}

	/// <summary>
	/// 連続優勝数を加算（最高記録も更新）
	/// </summary>
	public static void AddTournamentContinuityVictoryNum( int _add, TournamentType _type, bool _save )
	{
		_type = CheckTournamentType( _type );
		// Adds to the stored streak, and the best record is raised only when the new streak
		// exceeds it; a streak of 3 over a best of 2 sets the best to 3.
		int num = PlayerPrefs.GetInt( PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM + (int)_type, 0 ) + _add;
		PlayerPrefs.SetInt( PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM + (int)_type, num );
		if( num > GetTournamentContinuityVictoryBestNum( _type ) )
		{
			PlayerPrefs.SetInt( PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM + (int)_type, num );
		}
		Save( _save );
	}

	/// <summary>
	/// 連続優勝数を0にして保存
	/// </summary>
	public static void ResetTournamentContinuityVictoryNum( TournamentType _type )
	{
		PlayerPrefs.SetInt( PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM + (int)CheckTournamentType( _type ), 0 );
		// The best record is kept; only the current streak goes back to 0, and the write is
		// flushed.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 連続優勝数の最高記録
	/// </summary>
	public static int GetTournamentContinuityVictoryBestNum( TournamentType _type )
	{
		return PlayerPrefs.GetInt( PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM + (int)CheckTournamentType( _type ), 0 );
	}

	//=========================================================
	// 内部処理
	//=========================================================

	private static void Save( bool _save )
	{
		// Central flush switch: every setter with a _save flag routes through here.
		if( _save )
		{
			PlayerPrefs.Save();
		}
	}

	// プレイヤーNo（-1は一人プレイ = プレイヤー0）
	private static int PlayerIndex( int _playerNo )
	{
		// Any negative number, not just -1, maps to player 0.
		return _playerNo < 0 ? 0 : _playerNo;
	}

	// MAXなら現在の大会
	private static TournamentType CheckTournamentType( TournamentType _type )
	{
		return _type == TournamentType.MAX ? GetNowTournamentType() : _type;
	}

	// 回戦 -1 は現在の回戦、試合 -1 は自分の学校の試合
	private static void CheckTournamentBattle( ref int _round, ref int _match, TournamentType _type )
	{
		// The round is resolved before the match, because the own school's match number depends on
		// the round.
		if( _round < 0 ) _round = GetTournamentBattleNum( _type );
		if( _match < 0 ) _match = ConvertPtNoToBattleNo( -1, _round, _type );
	}

	// 組み合わせ表にある試合か（回戦 0〜2、試合 4・2・1）
	private static bool IsTournamentMatch( int _round, int _match )
	{
		// 4 >> round gives the match count per round: 4, 2 and 1. For example, round 1 match 2 is
		// rejected.
		return _round >= 0 && _round < TOURNAMENT_BATTLE_NUM && _match >= 0 && _match < ( 4 >> _round );
	}

	private static string TournamentMatchKey( TournamentType _type, int _round, int _match )
	{
		// Joins stage, round and match with underscores; the national semifinal's first match
		// gives 2_1_0.
		return (int)_type + "_" + _round + "_" + _match;
	}

	// 大会1つ分の組み合わせ・結果を消す
	private static void ResetTournamentStageData( TournamentType _type )
	{
		// Also deletes the per-stage flags, so the loaded flag, entry number and round fall back
		// to their defaults of false, 0 and 0.
		PlayerPrefs.DeleteKey( PREF_TOURNAMENT_LOAD_OPPONENT + (int)_type );
		PlayerPrefs.DeleteKey( PREF_TOURNAMENT_PT_NO + (int)_type );
		PlayerPrefs.DeleteKey( PREF_TOURNAMENT_BATTLE_NUM + (int)_type );

		for( int round = 0; round < TOURNAMENT_BATTLE_NUM; round++ )
		{
			// Walks the same 4-2-1 bracket as IsTournamentMatch and deletes all four keys of each
			// of the 7 matches.
			for( int match = 0; match < ( 4 >> round ); match++ )
			{
				string key = TournamentMatchKey( _type, round, match );
				PlayerPrefs.DeleteKey( PREF_TOURNAMENT_RESULT + key );
				PlayerPrefs.DeleteKey( PREF_TOURNAMENT_POINT + key + "_0" );
				PlayerPrefs.DeleteKey( PREF_TOURNAMENT_POINT + key + "_1" );
				PlayerPrefs.DeleteKey( PREF_TOURNAMENT_BATTLED + key );
			}
		}
	}
}
