/*
 * Stores school and team data in PlayerPrefs, one comma-separated string per slot key, and works
 * out which team each player uses during a match. Getters and setters go through Load, which
 * decodes the stored string (or builds default data) and caches the object by key. Setters change
 * that cached object and pass it to Store, which encodes it, writes the key and refreshes the
 * cache. The team part of the string is the text exchanged with the server, so Encode and
 * RestoreServerDatas share ConvertServerHumanDatas and SetHumanDatas. The Create methods fill
 * slots with random schools, and the tournament filler school is kept only in memory.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 学校・選手データ
/// 1校分のデータを1つのPlayerPrefsキー（"PREF_SCHOOL_DATA_" + DataType + "_" + 番号）に文字列で保存する
/// 保存する文字列はカンマ区切りで
///   学校名, ユニフォームNo, 都道府県, 創立年, 作戦, 勝ち数, 負け数, 引き分け数, 全国遠征参加中(0/1), トーナメント参加中(0/1), チームデータ
/// チームデータ（サーバーの teamData と同じ形式）はカンマ区切りで
///   選手名, バットNo, バットカラー, 守備位置(PositionType) を打順1〜9番の順に9人分、続けて球種パラメータ5つ（PitchType順 0〜5）
///   例 "佐藤,0,0,5,鈴木,0,0,3, … ,2,2,3,2,1"
/// 名前の中の "%" と "," は "%25" と "%2C" に置き換える
/// 保存されていない枠は初期データ（自分の学校は番号ごとの初期校名・初期選手）を返す
/// </summary>
public static class SchoolData
{
	//=========================================================
	// 列挙
	//=========================================================

	// データの種類
	public enum DataType
	{
		OWN,				// 自分の学校（4校）
		ENEMY,				// 一人対戦・ミニゲームの対戦相手
		NETWORK_PROFILE,	// 全国遠征に登録した学校
		BATTLE_OPPONENT,	// 全国遠征・トーナメントで対戦する相手
		TOURNAMENT,			// トーナメント参加校（0〜7:組み合わせ順 8:県大会決勝の相手）
		TOURNAMENT_OWN,		// トーナメントに登録した自分の学校
		LEAVE				// 二人対戦の「おまかせ」チーム（プレイヤーごと）
	}

	// 学校名の種類
	public enum SchoolNameType
	{
		NORMAL,			// 学校名（"桜丘高校"）
		INPUT_NAME,		// 入力する部分（"桜丘"）
		SCHOOL_TYPE		// 学校の種類（"高校"）
	}

	// 学校選択の保存先（0,1:二人対戦の各プレイヤー 2:それ以外のシーン）
	public enum OTHER_SCENE_NUM
	{
		ONLINE_PROFILE = 2
	}

	// 学校の種類の選択肢
	public static string[] schoolNameTypeList = { "高校", "学園", "学院", "高等学校" };

	//=========================================================
	// データ
	//=========================================================

	// 選手データ
	public class CharacterData
	{
		public string name = "";
		public int batNo;
		public int batColor;
		public GameDataParams.PositionType positionType;

		/// <summary>
		/// Copies field by field, so the two objects share nothing afterwards.
		/// </summary>
		public void Copy( CharacterData _data )
		{
			name = _data.name;
			batNo = _data.batNo;
			batColor = _data.batColor;
			positionType = _data.positionType;
		}

		public bool EqualsValue( CharacterData _data )
		{
			return name == _data.name && batNo == _data.batNo && batColor == _data.batColor && positionType == _data.positionType;
		}
	}

	// 投手データ
	public class PitcherData
	{
		/// <summary>
		/// The length comes from PitchType.MAX, and Copy, EqualsValue, SetHumanDatas and the
		/// encoder all walk this length. Two PitcherData objects therefore always line up index for
		/// index.
		/// </summary>
		public int[] pitchTypeParams = new int[ (int)GameDataParams.PitchType.MAX ];
	}

	// 学校データ
	public class SchoolTeamData
	{
		public string schoolName = "";
		public int uniformNo;
		public int prefectures;
		public int foundingYear;
		public int tacticsType;
		public int gameRecordWin;
		public int gameRecordLose;
		public int gameRecordDraw;
		public bool isUseNationalExpedition;
		public bool isUseTournament;
		/// <summary>
		/// The constructor fills all nine entries, so Copy, EqualsValue and SetHumanDatas can
		/// dereference every element without null checks.
		/// </summary>
		public CharacterData[] characters = new CharacterData[ CHARACTER_NUM ];
		public PitcherData pitcher = new PitcherData();

		public SchoolTeamData()
		{
			for( int i = 0; i < characters.Length; i++ )
			{
				characters[ i ] = new CharacterData();
			}
		}

		/// <summary>
		/// コピー（_all が false なら学校名・ユニフォーム・選手・球種だけ）
		/// </summary>
		public void Copy( SchoolTeamData _data, bool _all )
		{
			// Copies character and pitch values into this object's existing arrays rather than
			// taking the source's arrays, so later edits to either object do not leak into the
			// other.
			schoolName = _data.schoolName;
			uniformNo = _data.uniformNo;
			for( int i = 0; i < characters.Length; i++ )
			{
				characters[ i ].Copy( _data.characters[ i ] );
			}
			_data.pitcher.pitchTypeParams.CopyTo( pitcher.pitchTypeParams, 0 );

			// With _all false, the target keeps its own prefecture, founding year, tactics, record
			// and participation flags.
			if( _all )
			{
				prefectures = _data.prefectures;
				foundingYear = _data.foundingYear;
				tacticsType = _data.tacticsType;
				gameRecordWin = _data.gameRecordWin;
				gameRecordLose = _data.gameRecordLose;
				gameRecordDraw = _data.gameRecordDraw;
				isUseNationalExpedition = _data.isUseNationalExpedition;
				isUseTournament = _data.isUseTournament;
			}
		}

		/// <summary>
		/// 同じ内容か（_all が false なら学校名・ユニフォーム・選手・球種だけ比べる）
		/// </summary>
		public bool EqualsValue( SchoolTeamData _data, bool _all )
		{
			// The check order is name and uniform, then the nine players, then the pitch values.
			// It returns false at the first difference, and the remaining fields are compared only
			// when _all is true.
			if( schoolName != _data.schoolName || uniformNo != _data.uniformNo )
			{
				return false;
			}
			for( int i = 0; i < characters.Length; i++ )
			{
				if( !characters[ i ].EqualsValue( _data.characters[ i ] ) )
				{
					return false;
				}
			}
			for( int i = 0; i < pitcher.pitchTypeParams.Length; i++ )
			{
				if( pitcher.pitchTypeParams[ i ] != _data.pitcher.pitchTypeParams[ i ] )
				{
					return false;
				}
			}

			if( _all )
			{
				return prefectures == _data.prefectures && foundingYear == _data.foundingYear && tacticsType == _data.tacticsType
					&& gameRecordWin == _data.gameRecordWin && gameRecordLose == _data.gameRecordLose && gameRecordDraw == _data.gameRecordDraw
					&& isUseNationalExpedition == _data.isUseNationalExpedition && isUseTournament == _data.isUseTournament;
			}

			return true;
		}
	}

	//=========================================================
	// 定数
	//=========================================================

	// 1チームの選手数
	private const int CHARACTER_NUM = 9;
	// DataTypeごとの枠の数（超えた番号は最後の枠）
	private static readonly int[] SLOT_NUM = { 4, 1, 1, 1, 9, 1, 2 };
	// 学校選択の「おまかせ」ボタンの番号
	private const int LEAVE_SCHOOL_NO = 4;
	// 保存文字列のチームデータより前の項目数
	private const int HEADER_NUM = 10;
	// 球種ポイントの初期値（GameSaveDataの初期値と同じ）
	private const int DEFAULT_PITCH_TYPE_POINT = 10;

	/// <summary>
	/// Key builds the full key, for example "PREF_SCHOOL_DATA_OWN_2", because concatenating the
	/// enum gives its name.
	/// </summary>
	private const string PREF_SCHOOL_DATA = "PREF_SCHOOL_DATA_";			// + DataType_番号
	/// <summary>
	/// The slot number is appended directly, giving keys such as "PREF_SELECT_SCHOOL_NO_2".
	/// </summary>
	private const string PREF_SELECT_SCHOOL_NO = "PREF_SELECT_SCHOOL_NO_";	// + 保存先

	// 自分の学校の初期校名
	private static readonly string[] DEFAULT_SCHOOL_NAME = { "桜丘高校", "青葉学園", "若葉学院", "白浜高等学校" };
	// 初期の都道府県（東京都）・創立年
	private const int DEFAULT_PREFECTURES = 12;
	private const int DEFAULT_FOUNDING_YEAR = 1950;
	// 初期の守備位置（打順順）
	private static readonly GameDataParams.PositionType[] DEFAULT_POSITION =
	{
		GameDataParams.PositionType.SHORT,
		GameDataParams.PositionType.SECOND,
		GameDataParams.PositionType.CENTER,
		GameDataParams.PositionType.FIRST,
		GameDataParams.PositionType.THIRD,
		GameDataParams.PositionType.LEFT,
		GameDataParams.PositionType.RIGHT,
		GameDataParams.PositionType.CATCHER,
		GameDataParams.PositionType.PITCHER
	};
	// 初期の球種パラメータ（カーブ, スライダー, ストレート, シュート, シンカー）
	private static readonly int[] DEFAULT_PITCH_TYPE_PARAMS = { 2, 2, 3, 2, 1 };

	// 選手名（自分の学校 i の選手 j は [i * 9 + j]、ランダムのチームはここから選ぶ）
	private static readonly string[] CHARACTER_NAME_LIST =
	{
		"佐藤", "鈴木", "高橋", "田中", "伊藤", "渡辺", "山本", "中村", "小林",
		"加藤", "吉田", "山田", "佐々木", "山口", "松本", "井上", "木村", "林",
		"斎藤", "清水", "山崎", "森", "池田", "橋本", "阿部", "石川", "山下",
		"中島", "石井", "小川", "前田", "岡田", "長谷川", "藤田", "後藤", "近藤"
	};

	// ランダムのチームの校名（+ 学校の種類）
	private static readonly string[] RANDOM_SCHOOL_NAME =
	{
		"明星", "青空", "朝日", "北斗", "光陵", "東雲", "白鷹", "星ヶ丘", "緑丘", "大和",
		"紅葉", "清流", "翔陽", "豊山", "平和", "旭", "富士見", "海星", "聖光", "鳳",
		"錦", "松風", "白樺", "春日", "常盤", "昴", "飛鳥", "桐生", "稲穂", "若竹"
	};

	//=========================================================
	// 内部データ
	//=========================================================

	// 読み込んだ学校データ（保存文字列が変わっていなければ使い回す）
	private static Dictionary<string, string> mCacheText = new Dictionary<string, string>();
	/// <summary>
	/// Both dictionaries are keyed by the PlayerPrefs key. The text dictionary holds the string a
	/// cached object was built from, which lets Load detect when PlayerPrefs has changed and
	/// rebuild the object.
	/// </summary>
	private static Dictionary<string, SchoolTeamData> mCacheData = new Dictionary<string, SchoolTeamData>();

	// 最後に作ったトーナメントのダミー校
	private static SchoolTeamData mTournamentDamySchoolData = new SchoolTeamData();

	//=========================================================
	// 学校選択
	//=========================================================

	/// <summary>
	/// 選択した学校No（保存先 0,1:二人対戦の各プレイヤー 2:それ以外）
	/// </summary>
	public static int GetSelectSchoolNo( int _slot )
	{
		// Returns 0 when nothing has been saved for this slot.
		return PlayerPrefs.GetInt( PREF_SELECT_SCHOOL_NO + _slot, 0 );
	}

	public static int GetSelectSchoolNo( OTHER_SCENE_NUM _slot )
	{
		return GetSelectSchoolNo( (int)_slot );
	}

	public static void SetSelectSchoolNo( int _schoolNo, int _slot, bool _save )
	{
		PlayerPrefs.SetInt( PREF_SELECT_SCHOOL_NO + _slot, _schoolNo );
		// The value is always set in PlayerPrefs, but it is only flushed to disk when _save is
		// true.
		Save( _save );
	}

	public static void SetSelectSchoolNo( int _schoolNo, OTHER_SCENE_NUM _slot, bool _save )
	{
		SetSelectSchoolNo( _schoolNo, (int)_slot, _save );
	}

	//=========================================================
	// 学校データ
	//=========================================================

	public static SchoolTeamData GetSchoolData( int _no, DataType _dataType )
	{
		// Returns the cached instance, not a copy, so changes made to it are visible to every
		// later Load of the same key.
		return Load( _no, _dataType );
	}

	/// <summary>
	/// 学校データをコピーして保存
	/// </summary>
	public static void SetSchoolData( SchoolTeamData _data, int _no, DataType _dataType, bool _save )
	{
		// Copying first keeps the caller's object out of the cache, since Store caches the exact
		// object it receives.
		SchoolTeamData data = new SchoolTeamData();
		data.Copy( _data, true );
		Store( _no, _dataType, data, _save );
	}

	public static void SetSchoolData( int _fromNo, DataType _fromDataType, int _toNo, DataType _toDataType, bool _save )
	{
		// Load returns the cached source object, and the overload above copies it before storing,
		// so source and destination slots do not share one instance.
		SetSchoolData( Load( _fromNo, _fromDataType ), _toNo, _toDataType, _save );
	}

	public static string GetSchoolName( int _no, SchoolNameType _nameType = SchoolNameType.NORMAL, DataType _dataType = DataType.OWN )
	{
		// Reads the stored full name and trims it according to _nameType in the private overload.
		return GetSchoolName( Load( _no, _dataType ).schoolName, _nameType );
	}

	/// <summary>
	/// 学校名を設定（学校の種類まで含めた名前）
	/// </summary>
	public static void SetSchoolName( int _no, string _schoolName, DataType _dataType, bool _save )
	{
		// Every single-field setter here follows the same pattern: load the cached object, change
		// one field, then Store re-encodes the whole school.
		SchoolTeamData data = Load( _no, _dataType );
		data.schoolName = _schoolName;
		Store( _no, _dataType, data, _save );
	}

	public static int GetUniformNo( int _no, DataType _dataType = DataType.OWN )
	{
		return Load( _no, _dataType ).uniformNo;
	}

	public static void SetUniformNo( int _no, int _uniformNo, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.uniformNo = _uniformNo;
		Store( _no, _dataType, data, _save );
	}

	/// <summary>
	/// 都道府県（OnlineRankingField.AddressList順）
	/// </summary>
	public static int GetPrefectures( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).prefectures;
	}

	public static void SetPrefectures( int _no, int _prefectures, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.prefectures = _prefectures;
		Store( _no, _dataType, data, _save );
	}

	public static void SetFoundingYear( int _no, int _foundingYear, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.foundingYear = _foundingYear;
		Store( _no, _dataType, data, _save );
	}

	/// <summary>
	/// 作戦（GameDataParams.AiTacticsType順）
	/// </summary>
	public static int GetTacticsType( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).tacticsType;
	}

	public static void SetTacticsType( int _no, int _tacticsType, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.tacticsType = _tacticsType;
		Store( _no, _dataType, data, _save );
	}

	/// <summary>
	/// 勝率（0〜1）。試合をしていなければ -1
	/// </summary>
	public static float GetWinningPercentage( int _no, DataType _dataType )
	{
		// Draws count toward the denominator. For example, 6 wins, 3 losses and 1 draw give 0.6.
		return GetWinningPercentage( Load( _no, _dataType ) );
	}

	/// <summary>
	/// 全国遠征に参加中か
	/// </summary>
	public static bool IsUseNationalExpedition( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).isUseNationalExpedition;
	}

	public static void SetIsUseNationalExpedition( int _no, bool _isUse, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.isUseNationalExpedition = _isUse;
		Store( _no, _dataType, data, _save );
	}

	/// <summary>
	/// トーナメントに参加中か
	/// </summary>
	public static bool IsUseTournament( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).isUseTournament;
	}

	public static void SetIsUseTournament( int _no, bool _isUse, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		data.isUseTournament = _isUse;
		Store( _no, _dataType, data, _save );
	}

	//=========================================================
	// 選手・投手データ
	//=========================================================

	public static CharacterData[] GetCharacters( int _no, DataType _dataType )
	{
		// Returns the cached array itself, so writing to it changes what later Loads return
		// without updating PlayerPrefs.
		return Load( _no, _dataType ).characters;
	}

	public static string GetCharacterName( int _no, int _characterNo, DataType _dataType )
	{
		return Load( _no, _dataType ).characters[ _characterNo ].name;
	}

	public static int GetCharacterBatNo( int _no, int _characterNo, DataType _dataType )
	{
		return Load( _no, _dataType ).characters[ _characterNo ].batNo;
	}

	public static int GetCharacterBatColor( int _no, int _characterNo, DataType _dataType )
	{
		return Load( _no, _dataType ).characters[ _characterNo ].batColor;
	}

	public static GameDataParams.PositionType GetCharacterPositionType( int _no, int _characterNo, DataType _dataType )
	{
		return Load( _no, _dataType ).characters[ _characterNo ].positionType;
	}

	/// <summary>
	/// 選手データを設定（_characterNo は打順 0〜8）
	/// </summary>
	public static void SetCharacterData( int _no, int _characterNo, string _name, int _batNo, int _batColor, GameDataParams.PositionType _positionType, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		// A _characterNo outside 0 to 8 throws IndexOutOfRangeException before anything is stored.
		data.characters[ _characterNo ].name = _name;
		data.characters[ _characterNo ].batNo = _batNo;
		data.characters[ _characterNo ].batColor = _batColor;
		data.characters[ _characterNo ].positionType = _positionType;
		Store( _no, _dataType, data, _save );
	}

	public static PitcherData GetPitcher( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).pitcher;
	}

	/// <summary>
	/// 球種パラメータ（PitchType順 0〜5、0は投げられない）
	/// </summary>
	public static int[] GetPitchTypeParams( int _no, DataType _dataType )
	{
		return Load( _no, _dataType ).pitcher.pitchTypeParams;
	}

	public static void SetPitchTypeParams( int _no, int[] _pitchTypeParams, DataType _dataType, bool _save )
	{
		SchoolTeamData data = Load( _no, _dataType );
		// CopyTo writes a shorter array into the leading entries and leaves the rest unchanged. A
		// longer array throws.
		_pitchTypeParams.CopyTo( data.pitcher.pitchTypeParams, 0 );
		Store( _no, _dataType, data, _save );
	}

	//=========================================================
	// 試合中のチーム（プレイヤー 0:自分 1:相手、モード NONE は現在のモード）
	// 一人対戦・チュートリアル : 0 = 選択した自分の学校, 1 = 対戦相手(ENEMY)
	// 二人対戦 : 各プレイヤーが選択した自分の学校（おまかせならLEAVE）
	// 全国遠征 : 0 = NETWORK_PROFILE, 1 = BATTLE_OPPONENT
	// トーナメント : 0 = TOURNAMENT_OWN, 1 = BATTLE_OPPONENT
	//=========================================================

	public static int GetCommonUniformNo( int _playerNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE )
	{
		// A _mode of NONE is replaced with the currently selected main game mode inside
		// GetCommonSchoolData.
		return GetCommonSchoolData( _playerNo, _mode ).uniformNo;
	}

	public static string GetCommonSchoolName( int _playerNo, bool _isFullName )
	{
		return GetSchoolName( GetCommonSchoolData( _playerNo, GameSaveData.MainGameMode.NONE ).schoolName, _isFullName ? SchoolNameType.NORMAL : SchoolNameType.INPUT_NAME );
	}

	public static string GetCommonCharacterName( int _playerNo, int _characterNo )
	{
		return GetCommonSchoolData( _playerNo, GameSaveData.MainGameMode.NONE ).characters[ _characterNo ].name;
	}

	public static GameDataParams.PositionType GetCommonCharacterPositionType( int _playerNo, int _characterNo )
	{
		return GetCommonSchoolData( _playerNo, GameSaveData.MainGameMode.NONE ).characters[ _characterNo ].positionType;
	}

	public static int GetCommonCharacterBatNo( int _playerNo, int _characterNo )
	{
		return GetCommonSchoolData( _playerNo, GameSaveData.MainGameMode.NONE ).characters[ _characterNo ].batNo;
	}

	public static int GetCommonCharacterBatColor( int _playerNo, int _characterNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE )
	{
		return GetCommonSchoolData( _playerNo, _mode ).characters[ _characterNo ].batColor;
	}

	public static int GetCommonPitchTypeParam( int _playerNo, int _pitchType, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE )
	{
		return GetCommonSchoolData( _playerNo, _mode ).pitcher.pitchTypeParams[ _pitchType ];
	}

	public static float GetCommonWinningPercentage( int _playerNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE )
	{
		return GetWinningPercentage( GetCommonSchoolData( _playerNo, _mode ) );
	}

	/// <summary>
	/// 対戦相手(ENEMY)の球種パラメータ
	/// </summary>
	public static int GetEnemyPitchTypeParam( int _pitchType )
	{
		// Always reads slot 0, the only ENEMY slot.
		return Load( 0, DataType.ENEMY ).pitcher.pitchTypeParams[ _pitchType ];
	}

	//=========================================================
	// チーム作成
	//=========================================================

	/// <summary>
	/// 一人対戦・ミニゲームの対戦相手をランダムに作る（-1 = ランダム、呼び出しは -1 のみ）
	/// ユニフォームは自分の学校と別のもの
	/// </summary>
	public static void CreateEnemyData( int _no )
	{
		// Random.Range with int arguments excludes the upper bound, so the prefecture index is 0
		// to 46.
		SchoolTeamData data = CreateRandomSchool( Random.Range( 0, 47 ), null );

		// Rerolls the uniform until it differs from the school selected in slot 2. This loop ends
		// only if UNIFORM_NUM is greater than 1.
		while( data.uniformNo == GetUniformNo( GetSelectSchoolNo( 2 ), DataType.OWN ) )
		{
			data.uniformNo = Random.Range( 0, GameDataParams.UNIFORM_NUM );
		}

		// Written to PlayerPrefs without a flush, so the opponent lasts until the next save or
		// overwrite.
		Store( 0, DataType.ENEMY, data, false );
	}

	/// <summary>
	/// 二人対戦の「おまかせ」チームをプレイヤーの数（_playerNum）だけランダムに作る
	/// </summary>
	public static void CreateLeaveData( int _playerNum )
	{
		for( int i = 0; i < _playerNum; i++ )
		{
			// Player i gets LEAVE slot i. Since LEAVE has two slots, any i above 1 is clamped by
			// Key and overwrites slot 1.
			Store( i, DataType.LEAVE, CreateRandomSchool( Random.Range( 0, 47 ), null ), false );
		}
	}

	/// <summary>
	/// トーナメントの空き枠に入れるダミー校を作る（_address -1 なら都道府県もランダム）
	/// 校名はトーナメントの参加校と重ならないようにする
	/// </summary>
	public static void CreateTournamentDamySchoolData( int _address )
	{
		List<string> useNameList = new List<string>();
		// Loads all nine tournament slots, including slot 8 for the prefectural final. Unsaved
		// slots yield default names, and those are excluded too.
		for( int i = 0; i < SLOT_NUM[ (int)DataType.TOURNAMENT ]; i++ )
		{
			useNameList.Add( Load( i, DataType.TOURNAMENT ).schoolName );
		}
		useNameList.Add( Load( 0, DataType.TOURNAMENT_OWN ).schoolName );

		// A negative _address picks a random prefecture index from 0 to 46.
		mTournamentDamySchoolData = CreateRandomSchool( _address < 0 ? Random.Range( 0, 47 ) : _address, useNameList );
		// The record values are random: wins and losses 0 to 50, draws 0 to 10.
		mTournamentDamySchoolData.gameRecordWin = Random.Range( 0, 51 );
		mTournamentDamySchoolData.gameRecordLose = Random.Range( 0, 51 );
		mTournamentDamySchoolData.gameRecordDraw = Random.Range( 0, 11 );
	}

	public static SchoolTeamData GetTournamentDamySchoolData()
	{
		// Returns the same instance until the next CreateTournamentDamySchoolData call, so callers
		// share and can modify it.
		return mTournamentDamySchoolData;
	}

	//=========================================================
	// サーバー用データ
	//=========================================================

	/// <summary>
	/// 選手・球種をサーバーのチームデータ文字列にする
	/// </summary>
	public static string ConvertServerHumanDatas( int _no, DataType _dataType )
	{
		return ConvertServerHumanDatas( Load( _no, _dataType ) );
	}

	public static string ConvertServerHumanDatas( SchoolTeamData _data )
	{
		StringBuilder text = new StringBuilder();

		// Each player writes name, bat number, bat color and position, each followed by a comma.
		// That comma also separates the last player from the pitch values, so nine players give 36
		// fields.
		for( int i = 0; i < _data.characters.Length; i++ )
		{
			text.Append( EscapeName( _data.characters[ i ].name ) ).Append( ',' );
			text.Append( _data.characters[ i ].batNo ).Append( ',' );
			text.Append( _data.characters[ i ].batColor ).Append( ',' );
			text.Append( (int)_data.characters[ i ].positionType ).Append( ',' );
		}
		// The pitch values are joined without a trailing comma, so the result has exactly 36 plus
		// PitchType.MAX fields. Encode relies on this when it appends the text after the header.
		for( int i = 0; i < _data.pitcher.pitchTypeParams.Length; i++ )
		{
			if( i > 0 ) text.Append( ',' );
			text.Append( _data.pitcher.pitchTypeParams[ i ] );
		}

		return text.ToString();
	}

	/// <summary>
	/// サーバーの学校データを枠に入れる（チームデータが形式どおりでなければ選手・球種は初期データ）
	/// </summary>
	public static void RestoreServerDatas( int _no, string _schoolName, int _uniformNo, string _teamData, int _foundationDay, int _address, int _tactics, int _win, int _lose, int _draw, DataType _dataType )
	{
		// Starting from the default school for _no means a malformed _teamData leaves that
		// number's default players and pitches in place.
		SchoolTeamData data = CreateDefaultSchool( _no );
		data.schoolName = _schoolName;
		data.uniformNo = _uniformNo;
		data.foundingYear = _foundationDay;
		data.prefectures = _address;
		data.tacticsType = _tactics;
		data.gameRecordWin = _win;
		data.gameRecordLose = _lose;
		data.gameRecordDraw = _draw;
		// Participation flags are cleared because the server does not supply them.
		data.isUseNationalExpedition = false;
		data.isUseTournament = false;
		// A null or empty _teamData splits into a single empty field, which is too short for
		// SetHumanDatas, so the defaults stay.
		SetHumanDatas( data, ( _teamData ?? "" ).Split( ',' ), 0 );

		Store( _no, _dataType, data, false );
	}

	//=========================================================
	// 内部処理
	//=========================================================

	private static void Save( bool _save )
	{
		if( _save )
		{
			PlayerPrefs.Save();
		}
	}

	private static string Key( int _no, DataType _dataType )
	{
		// The slot number is clamped into this type's range. For example, OWN with 7 maps to
		// "PREF_SCHOOL_DATA_OWN_3", and any negative number maps to slot 0.
		return PREF_SCHOOL_DATA + _dataType + "_" + Mathf.Clamp( _no, 0, SLOT_NUM[ (int)_dataType ] - 1 );
	}

	// 学校データ読み込み
	private static SchoolTeamData Load( int _no, DataType _dataType )
	{
		string key = Key( _no, _dataType );
		// Unsaved keys return the given fallback.
		string text = PlayerPrefs.GetString( key, "" );
		string cacheText;

		// The object is rebuilt only when this key has never been loaded or its stored text no
		// longer matches the text the cached object came from.
		if( !mCacheText.TryGetValue( key, out cacheText ) || cacheText != text )
		{
			// Defaults and decoding use the unclamped _no. Decode fails if the text has fewer than
			// ten fields, and int.Parse throws FormatException on a non-numeric field.
			mCacheData[ key ] = text == "" ? CreateDefaultSchool( _no ) : Decode( text, _no );
			mCacheText[ key ] = text;
		}

		return mCacheData[ key ];
	}

	// 学校データ書き込み
	private static void Store( int _no, DataType _dataType, SchoolTeamData _data, bool _save )
	{
		string key = Key( _no, _dataType );
		string text = Encode( _data );

		PlayerPrefs.SetString( key, text );
		// Recording the just-written text means the next Load finds a match and returns this
		// object without decoding it again.
		mCacheText[ key ] = text;
		mCacheData[ key ] = _data;

		Save( _save );
	}

	private static string Encode( SchoolTeamData _data )
	{
		// School names are escaped so a comma in a name cannot shift the ten header fields.
		return EscapeName( _data.schoolName ) + "," + _data.uniformNo + "," + _data.prefectures + "," + _data.foundingYear + "," + _data.tacticsType + ","
			+ _data.gameRecordWin + "," + _data.gameRecordLose + "," + _data.gameRecordDraw + ","
			+ ( _data.isUseNationalExpedition ? 1 : 0 ) + "," + ( _data.isUseTournament ? 1 : 0 ) + ","
			+ ConvertServerHumanDatas( _data );
	}

	private static SchoolTeamData Decode( string _text, int _no )
	{
		// Starts from defaults so the players and pitches survive when the team part of the text
		// is too short.
		SchoolTeamData data = CreateDefaultSchool( _no );
		string[] values = _text.Split( ',' );

		data.schoolName = UnescapeName( values[ 0 ] );
		data.uniformNo = int.Parse( values[ 1 ] );
		data.prefectures = int.Parse( values[ 2 ] );
		data.foundingYear = int.Parse( values[ 3 ] );
		data.tacticsType = int.Parse( values[ 4 ] );
		data.gameRecordWin = int.Parse( values[ 5 ] );
		data.gameRecordLose = int.Parse( values[ 6 ] );
		data.gameRecordDraw = int.Parse( values[ 7 ] );
		// Any value other than "1" reads as false.
		data.isUseNationalExpedition = values[ 8 ] == "1";
		data.isUseTournament = values[ 9 ] == "1";
		SetHumanDatas( data, values, HEADER_NUM );

		return data;
	}

	// チームデータ（_start番目から）を選手・球種に入れる。項目数が足りなければそのまま
	private static void SetHumanDatas( SchoolTeamData _data, string[] _values, int _start )
	{
		int pitchTypeNum = _data.pitcher.pitchTypeParams.Length;

		// Fewer values than 36 plus the pitch-array length, counted from _start, leaves _data
		// untouched. Extra trailing values are ignored.
		if( _values.Length - _start < CHARACTER_NUM * 4 + pitchTypeNum )
		{
			return;
		}

		for( int i = 0; i < CHARACTER_NUM; i++ )
		{
			// Each player takes four consecutive fields. For example, with _start 10, player 2
			// reads indexes 18 to 21.
			int index = _start + i * 4;
			_data.characters[ i ].name = UnescapeName( _values[ index ] );
			_data.characters[ i ].batNo = int.Parse( _values[ index + 1 ] );
			_data.characters[ i ].batColor = int.Parse( _values[ index + 2 ] );
			// The number is cast without range checks, so out-of-range values become undefined
			// PositionType values.
			_data.characters[ i ].positionType = (GameDataParams.PositionType)int.Parse( _values[ index + 3 ] );
		}
		for( int i = 0; i < pitchTypeNum; i++ )
		{
			// Pitch values follow the 36 player fields, so with _start 10 the first one is at
			// index 46.
			_data.pitcher.pitchTypeParams[ i ] = int.Parse( _values[ _start + CHARACTER_NUM * 4 + i ] );
		}
	}

	private static string EscapeName( string _name )
	{
		// "%" is replaced first so the "%" added by the comma escape is not escaped again. For
		// example, a name "a,b" becomes "a%2Cb".
		return _name.Replace( "%", "%25" ).Replace( ",", "%2C" );
	}

	private static string UnescapeName( string _name )
	{
		// Reverses EscapeName. For example, a literal "%2C" in a name was saved as "%252C" and
		// comes back as "%2C".
		return _name.Replace( "%2C", "," ).Replace( "%25", "%" );
	}

	// 学校名から学校の種類の部分を取り出す
	private static string GetSchoolName( string _schoolName, SchoolNameType _nameType )
	{
		string schoolType = "";
		for( int i = 0; i < schoolNameTypeList.Length; i++ )
		{
			// Keeps the longest listed suffix the name ends with. For example, "桜丘高校" gives the
			// type "高校".
			if( _schoolName.EndsWith( schoolNameTypeList[ i ] ) && schoolNameTypeList[ i ].Length > schoolType.Length )
			{
				schoolType = schoolNameTypeList[ i ];
			}
		}

		switch( _nameType )
		{
			case SchoolNameType.INPUT_NAME:
				// Removes the type suffix, for example "桜丘高校" becomes "桜丘". A name with no listed
				// suffix has an empty type and comes back whole.
				return _schoolName.Substring( 0, _schoolName.Length - schoolType.Length );
			case SchoolNameType.SCHOOL_TYPE:
				return schoolType;
			default:
				return _schoolName;
		}
	}

	private static float GetWinningPercentage( SchoolTeamData _data )
	{
		int gameNum = _data.gameRecordWin + _data.gameRecordLose + _data.gameRecordDraw;
		if( gameNum == 0 )
		{
			// -1 marks a school with no games, which keeps it separate from a real 0 percent.
			return -1.0f;
		}

		return (float)_data.gameRecordWin / gameNum;
	}

	// 試合中のプレイヤーのチーム
	private static SchoolTeamData GetCommonSchoolData( int _playerNo, GameSaveData.MainGameMode _mode )
	{
		if( _mode == GameSaveData.MainGameMode.NONE )
		{
			// NONE means the mode currently selected in GameSaveData.
			_mode = GameSaveData.GetSelectMainGameMode();
		}

		switch( _mode )
		{
			case GameSaveData.MainGameMode.MULTI:
				// Selection number 4 is the "leave it to us" button, so the player's LEAVE slot is
				// used instead of an OWN slot.
				if( GetSelectSchoolNo( _playerNo ) == LEAVE_SCHOOL_NO )
				{
					return Load( _playerNo, DataType.LEAVE );
				}
				return Load( GetSelectSchoolNo( _playerNo ), DataType.OWN );

			case GameSaveData.MainGameMode.NETWORK:
				// Only player 0 gets the registered profile. Any other player number gets the
				// battle opponent.
				return _playerNo == 0 ? Load( 0, DataType.NETWORK_PROFILE ) : Load( 0, DataType.BATTLE_OPPONENT );

			case GameSaveData.MainGameMode.TOURNAMENT:
				return _playerNo == 0 ? Load( 0, DataType.TOURNAMENT_OWN ) : Load( 0, DataType.BATTLE_OPPONENT );

			default:
				// Every other mode, including single-player and tutorial, uses the school selected
				// in slot 2 for player 0 and the ENEMY slot for the other side.
				return _playerNo == 0 ? Load( GetSelectSchoolNo( 2 ), DataType.OWN ) : Load( 0, DataType.ENEMY );
		}
	}

	// 初期データ（自分の学校 _no の初期校名・初期選手）
	private static SchoolTeamData CreateDefaultSchool( int _no )
	{
		SchoolTeamData data = new SchoolTeamData();
		// The number is wrapped into 0 to 3, so non-OWN slots also get one of the four default
		// schools. For example, TOURNAMENT slot 5 gets the school at index 1.
		int no = Mathf.Abs( _no ) % DEFAULT_SCHOOL_NAME.Length;

		data.schoolName = DEFAULT_SCHOOL_NAME[ no ];
		data.uniformNo = no;
		data.prefectures = DEFAULT_PREFECTURES;
		data.foundingYear = DEFAULT_FOUNDING_YEAR;
		data.tacticsType = (int)GameDataParams.AiTacticsType.BALANCE;

		for( int i = 0; i < CHARACTER_NUM; i++ )
		{
			// School no's players are names no*9 to no*9+8. For example, school 1 gets "加藤" to
			// "小林".
			data.characters[ i ].name = CHARACTER_NAME_LIST[ no * CHARACTER_NUM + i ];
			data.characters[ i ].batNo = 0;
			data.characters[ i ].batColor = (int)GameSaveData.BAT_COLOR_TYPE.COLOR_0;
			data.characters[ i ].positionType = DEFAULT_POSITION[ i ];
		}
		DEFAULT_PITCH_TYPE_PARAMS.CopyTo( data.pitcher.pitchTypeParams, 0 );

		return data;
	}

	// ランダムのチーム（校名は _useNameList にないもの）
	private static SchoolTeamData CreateRandomSchool( int _prefectures, List<string> _useNameList )
	{
		SchoolTeamData data = new SchoolTeamData();

		do
		{
			// Rolls a name plus a school type from 30 × 4 = 120 combinations until one is not in
			// _useNameList. A null list accepts the first roll.
			data.schoolName = RANDOM_SCHOOL_NAME[ Random.Range( 0, RANDOM_SCHOOL_NAME.Length ) ] + schoolNameTypeList[ Random.Range( 0, schoolNameTypeList.Length ) ];
		} while( _useNameList != null && _useNameList.Contains( data.schoolName ) );

		data.uniformNo = Random.Range( 0, GameDataParams.UNIFORM_NUM );
		data.prefectures = _prefectures;
		// The founding year is 1900 to 2000 and the tactics value is 0 to 3, because the int upper
		// bound is exclusive.
		data.foundingYear = Random.Range( 1900, 2001 );
		data.tacticsType = Random.Range( 0, 4 );

		// 選手名は重ならないように選ぶ
		List<string> nameList = new List<string>( CHARACTER_NAME_LIST );
		// Each picked name is removed from a copy of the list, so no entry is used twice within
		// one team.
		for( int i = 0; i < CHARACTER_NUM; i++ )
		{
			int index = Random.Range( 0, nameList.Count );
			data.characters[ i ].name = nameList[ index ];
			nameList.RemoveAt( index );
			data.characters[ i ].batNo = Random.Range( 0, GameDataParams.BAT_NUM );
			data.characters[ i ].batColor = (int)GameSaveData.BAT_COLOR_TYPE.COLOR_0;
			data.characters[ i ].positionType = DEFAULT_POSITION[ i ];
		}

		// 球種ポイントを割り振る（ストレートは必ず1以上、各球種5まで）
		int[] param = data.pitcher.pitchTypeParams;
		// Straight gets its point first, and the loop hands out the other 9 one at a time, giving
		// a total of DEFAULT_PITCH_TYPE_POINT (10).
		param[ (int)GameDataParams.PitchType.STRAIGHT ] = 1;
		// A type that has reached 5 is rerolled, so no type goes above 5.
		for( int point = 1; point < DEFAULT_PITCH_TYPE_POINT; point++ )
		{
			int type;
			do
			{
				type = Random.Range( 0, param.Length );
			} while( param[ type ] >= 5 );
			param[ type ]++;
		}

		return data;
	}
}
