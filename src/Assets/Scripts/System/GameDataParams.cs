/*
 * Central game constants: item counts, enums whose order other tables rely on, and lookup tables
 * for names, colors, unlock texts and ranking rewards, plus a few helpers. The prefecture names
 * and region groups are private and reached only through index-based getters. The CPU bat picker
 * and the bat list data read from the BatListManager singleton, so that singleton must exist when
 * they are called; GetRacketNum returns the constant directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体で使う定数・列挙・テーブル
/// </summary>
public static class GameDataParams
{
	//=========================================================
	// 個数
	//=========================================================

	// バットの種類数（BatListManagerのバット名リストの数）
	public const int BAT_NUM = 30;

	// ユニフォームの種類数（UniformListManagerのマテリアル数・CharacterManagerのカラーパターン数）
	public const int UNIFORM_NUM = 24;

	//=========================================================
	// 列挙
	//=========================================================

	// CPUの強さ
	public enum AiStrength
	{
		/// <summary>
		/// Cast to int these run from 0 to 4, and GetRandomCpuBat uses that number to size the bat
		/// pool.
		/// </summary>
		NOOB,
		WEAK,
		COMMON,
		STRONG,
		VERY_STRONG
	}

	// CPUの作戦
	public enum AiTacticsType
	{
		BALANCE,		// バランス
		OFFENSIVE,		// 天真爛漫
		PRUDENCE,		// 堅実
		TECHNIC			// 技巧派
	}

	// 守備位置（StageData.defenseAnchorの並び）
	public enum PositionType
	{
		/// <summary>
		/// Values 0 to 8 also index POSITION_TYPE_NAME.
		/// </summary>
		PITCHER,
		CATCHER,
		FIRST,
		SECOND,
		THIRD,
		SHORT,
		LEFT,
		CENTER,
		RIGHT
	}

	// 球種（カーブ→シンカーの順に左から並ぶ。2番がストレート）
	public enum PitchType
	{
		CURVE,
		SLIDER,
		STRAIGHT,
		SHOOT,
		SINKER,
		/// <summary>
		/// MAX equals 5, the count of real pitch types, so it can serve as an array size or loop
		/// bound.
		/// </summary>
		MAX
	}

	// レア度
	public enum Rarity
	{
		NORMAL,
		RARE,
		SUPER_RARE
	}

	// 打席
	public enum BattingType
	{
		RIGHT_HANDED,
		LEFT_HANDED,
		SWITCH_HITTER
	}

	// バットのメインカラー（打球の軌跡の色）
	public enum BatMainColorType
	{
		RED,
		BLUE,
		YELLOW
	}

	// 打球音の種類
	public enum ReceiveSeType
	{
		NORMAL
	}

	// 机の種類
	public enum DeskType
	{
		NORMAL
	}

	//=========================================================
	// テーブル
	//=========================================================

	// 守備位置名（PositionType順）
	public static readonly string[] POSITION_TYPE_NAME =
	{
		"投手",
		"捕手",
		"一塁手",
		"二塁手",
		"三塁手",
		"遊撃手",
		"左翼手",
		"中堅手",
		"右翼手"
	};

	// バットのメインカラーの色（BatMainColorType順）
	public static readonly Color[] BAT_MAIN_COLOR =
	{
		new Color(1.0f, 0.2f, 0.2f),
		new Color(0.2f, 0.4f, 1.0f),
		new Color(1.0f, 0.9f, 0.2f)
	};

	// 全国遠征で解放されるバット（バットNo, 解放条件）
	public static readonly Dictionary<int, string> BAT_UNLOCK_DESC = new Dictionary<int, string>()
	{
		{ 27, "全国遠征の週間ランキングで" + System.Environment.NewLine + "10位以内に入ると" + System.Environment.NewLine + "解放されます" },
		{ 28, "全国遠征の週間ランキングで" + System.Environment.NewLine + "3位以内に入ると" + System.Environment.NewLine + "解放されます" }
	};

	// 報酬で解放されるバット（先頭はトーナメントの全国大会優勝の報酬）
	public static readonly Dictionary<int, string> BAT_REWORD_UNLOCK_DESC = new Dictionary<int, string>()
	{
		{ 29, "トーナメントの全国大会で" + System.Environment.NewLine + "優勝すると" + System.Environment.NewLine + "解放されます" }
	};

	// 全国遠征で解放されるユニフォーム（ユニフォームNo, 解放条件）
	public static readonly Dictionary<int, string> UNIFORM_UNLOCK_DESC = new Dictionary<int, string>()
	{
		{ 20, "全国遠征で10勝すると" + System.Environment.NewLine + "解放されます" },
		{ 21, "全国遠征で30勝すると" + System.Environment.NewLine + "解放されます" },
		{ 22, "全国遠征で50勝すると" + System.Environment.NewLine + "解放されます" },
		{ 23, "全国遠征で100勝すると" + System.Environment.NewLine + "解放されます" }
	};

	// 全国遠征の勝利数報酬のユニフォーム（ユニフォームNo, 必要勝利数）
	public static readonly Dictionary<int, int> UNIFORM_UNLOCK_NEED_NUM = new Dictionary<int, int>()
	{
		{ 20, 10 },
		{ 21, 30 },
		{ 22, 50 },
		{ 23, 100 }
	};

	// 週間ランキング報酬ポイント（この順位以内, ポイント）※順位の昇順
	public static readonly Dictionary<int, int> RANKING_REWARD_POINT_RANK = new Dictionary<int, int>()
	{
		{ 1, 3000 },
		{ 3, 2000 },
		{ 10, 1000 },
		{ 30, 500 },
		{ 100, 300 },
		{ 300, 100 }
	};

	// 週間ランキング報酬称号（この順位以内, 称号の段階）※順位の昇順・3段階
	public static readonly Dictionary<int, int> RANKING_REWARD_ACHIEVE_RANK = new Dictionary<int, int>()
	{
		{ 1, 0 },
		{ 10, 1 },
		{ 100, 2 }
	};

	// 週間ランキング報酬バット（この順位以内, バットNo）※順位の昇順
	public static readonly Dictionary<int, int> RANKING_REWARD_BAT_RANK = new Dictionary<int, int>()
	{
		{ 3, 28 },
		{ 10, 27 }
	};

	// 都道府県名（OnlineRankingField.AddressList順）
	private static readonly string[] PREFECTURAL_FULL_NAME =
	{
		"北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県",
		"茨城県", "栃木県", "群馬県", "埼玉県", "千葉県", "東京都", "神奈川県",
		"新潟県", "富山県", "石川県", "福井県", "山梨県", "長野県",
		"岐阜県", "静岡県", "愛知県", "三重県",
		"滋賀県", "京都府", "大阪府", "兵庫県", "奈良県", "和歌山県",
		"鳥取県", "島根県", "岡山県", "広島県", "山口県",
		"徳島県", "香川県", "愛媛県", "高知県",
		"福岡県", "佐賀県", "長崎県", "熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県",
		"その他"
	};

	// 地方名と所属する都道府県（NiftyNetworkの地区分けと同じ）
	private static readonly string[] REGIONAL_NAME = { "北海道東北", "関東", "北信越", "東海", "近畿", "中国", "四国", "九州" };
	/// <summary>
	/// Each inner array lists PREFECTURAL_FULL_NAME indices for the REGIONAL_NAME entry at the same
	/// position. Index 18 sits in the second group rather than the third, and index 47 belongs to
	/// no group.
	/// </summary>
	private static readonly int[][] REGIONAL_PREFECTURES =
	{
		new int[] { 0, 1, 2, 3, 4, 5, 6 },
		new int[] { 7, 8, 9, 10, 11, 12, 13, 18 },
		new int[] { 14, 15, 16, 17, 19 },
		new int[] { 20, 21, 22, 23 },
		new int[] { 24, 25, 26, 27, 28, 29 },
		new int[] { 30, 31, 32, 33, 34 },
		new int[] { 35, 36, 37, 38 },
		new int[] { 39, 40, 41, 42, 43, 44, 45, 46 }
	};

	// 全国遠征のバット一覧用データ
	public class RacketData
	{
		/// <summary>
		/// Filled by GetRacketData: name and rarity come from the bat's data, and the rest are
		/// fixed layout values.
		/// </summary>
		public string name;
		public Rarity rarity;
		public Vector3 selectScale;
		public Vector3 eulerAngles;
		public Vector3 buttonOffset;
		public Vector3 buttonSize;
	}

	//=========================================================
	// 取得
	//=========================================================

	/// <summary>
	/// 都道府県名を取得（"東京都" など）
	/// </summary>
	public static string GetPrefecturalFullName( int _prefectures )
	{
		// There is no bounds check; valid indices are 0 to 47, and 47 is その他.
		return PREFECTURAL_FULL_NAME[ _prefectures ];
	}

	/// <summary>
	/// 都道府県が所属する地方名を取得（"関東" など）
	/// </summary>
	public static string GetRegionalName( int _prefectures )
	{
		// Scans the regions in order and returns the first whose list contains the index; for
		// example, 12 is found in group 1 and gives 関東.
		for( int i = 0; i < REGIONAL_PREFECTURES.Length; i++ )
		{
			if( System.Array.IndexOf( REGIONAL_PREFECTURES[ i ], _prefectures ) >= 0 )
			{
				return REGIONAL_NAME[ i ];
			}
		}

		// Reached for 47 and for any index in no group, including out-of-range values.
		return "その他";
	}

	/// <summary>
	/// CPUのバットをランダムで決める（[CPU番号, 0] = バットNo, [CPU番号, 1] = カラー）
	/// 強いCPUほど多くの種類から選ぶ
	/// </summary>
	public static int[,] GetRandomCpuBat( int _cpuNum, AiStrength _strength )
	{
		// One row per CPU: column 0 holds the bat number and column 1 the color index. A _cpuNum
		// of 0 gives an empty table.
		int[,] batData = new int[ _cpuNum, 2 ];
		// Strength widens the pool in fifths of BAT_NUM: NOOB gives 30*1/5=6, WEAK 12, COMMON 18,
		// STRONG 24 and VERY_STRONG 30. The Max keeps at least one bat.
		int batRange = Mathf.Max( 1, BAT_NUM * ( (int)_strength + 1 ) / 5 );

		for( int i = 0; i < _cpuNum; i++ )
		{
			// The upper bound is exclusive, so the pick runs from 0 to batRange-1; COMMON picks
			// from 0..17.
			batData[ i, 0 ] = Random.Range( 0, batRange );

			// Bats this check accepts get only the base color; every other bat gets one of the
			// three colors 0 to 2.
			if( SingletonCustom<BatListManager>.Instance.CheckSingleColorBatNo( batData[ i, 0 ] ) )
			{
				batData[ i, 1 ] = (int)GameSaveData.BAT_COLOR_TYPE.COLOR_0;
			}
			else
			{
				batData[ i, 1 ] = Random.Range( 0, 3 );
			}
		}

		return batData;
	}

	/// <summary>
	/// 一覧に並べるバットの数(フィールド初期化子から呼ばれるのでシングルトンを探さない)
	/// </summary>
	public static int GetRacketNum()
	{
		return BAT_NUM;
	}

	/// <summary>
	/// 一覧に並べるバットの表示データ
	/// </summary>
	public static RacketData GetRacketData( int _no )
	{
		// Needs the BatListManager instance. Only name and rarity come from the bat; the scale,
		// 45-degree tilt, offset and button size are the same for every bat.
		BatData bat = SingletonCustom<BatListManager>.Instance.GetBatData( _no );
		RacketData data = new RacketData();
		data.name = bat.GetName();
		data.rarity = bat.GetRarity();
		data.selectScale = new Vector3( 500.0f, 500.0f, 500.0f );
		data.eulerAngles = new Vector3( 0.0f, 0.0f, 45.0f );
		data.buttonOffset = Vector3.zero;
		data.buttonSize = new Vector3( 120.0f, 120.0f, 120.0f );
		return data;
	}
}
