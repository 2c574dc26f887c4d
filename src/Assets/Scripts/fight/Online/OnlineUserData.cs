/*
 * Holds one player's profile as a serializable record, along with static lookup tables for
 * prefectures, clubs, subjects, tactics, linking particles and all 152 titles. Unlock state lives
 * in PlayerPrefs as one int key per title number. Titles newly unlocked with the new flag gather
 * in the static newAchieveList, which SaveNewAchieve persists, LoadNewAchieve restores and
 * DeleteNewAchieve clears in both memory and storage. OpenAchieveType turns a condition type and a
 * level into a title number through ACHIEVE_TYPE_START_NO. The AchiveTag arrays are tab-sized
 * copies of slices of AchiveList, built during static initialisation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全国遠征のプロフィールデータ（画面表示用）と、プロフィール・称号の一覧
/// </summary>
[System.Serializable]
public class OnlineUserData
{
	/// <summary>
	/// 称号の獲得条件の種類
	/// </summary>
	public enum ACHIEVE_TYPE
	{
		/// <summary>
		/// ACHIEVE_TYPE_START_NO is read by the position of these members, so inserting or
		/// reordering them changes which title every type unlocks. Their order is not the table
		/// order: OPEN_BAT starts at 74, while ONLINE_BATTLE_WIN starts at 47.
		/// </summary>
		OPEN_BAT = 0,
		OPEN_UNIFORM,
		ONLINE_BATTLE_WIN,
		ONLINE_BATTLE_LOSE,
		ONLINE_BATTLE_NUM,
		TOURNAMENT_PREFECTURES_CHAMPION,
		TOURNAMENT_NATIONAL_CHAMPION,
		TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY,
		ONLINE_WEEKLY_WIN,
		ONLINE_WEEKLY_HIT,
		ONLINE_WEEKLY_HOMERUN,
		ONLINE_WEEKLY_STRUCKOUT
	}

	// 称号の解放記録（+称号番号）
	private const string PREF_OPEN_ACHIEVE = "PREF_OPEN_ACHIEVE_";

	// 新しく解放した称号の記録
	private const string PREF_NEW_ACHIEVE = "PREF_NEW_ACHIEVE";

	// はじめから使える称号の数（0:なし 〜 46）
	private const int DEFAULT_ACHIEVE_NUM = 47;

	// 獲得条件ごとの称号の開始番号（ACHIEVE_TYPE順）
	private static readonly int[] ACHIEVE_TYPE_START_NO = { 74, 78, 47, 58, 65, 82, 83, 89, 140, 143, 146, 149 };

	public string name;

	public string teamData;

	public int address;

	public int foundationDay;

	public int tactics;

	public int uniformNo;

	public int achieve1;

	public int achieve2;

	public int achieveLink;

	public int noBattle;

	public int totalWin;

	public int totalLose;

	public int totalDraw;

	public int weeklyWin;

	public int weeklyLose;

	// 出身地（番号 = address）
	public static string[] AddressList =
	{
		"北海道",
		"青森県",
		"岩手県",
		"宮城県",
		"秋田県",
		"山形県",
		"福島県",
		"茨城県",
		"栃木県",
		"群馬県",
		"埼玉県",
		"千葉県",
		"東京都",
		"神奈川県",
		"新潟県",
		"富山県",
		"石川県",
		"福井県",
		"山梨県",
		"長野県",
		"岐阜県",
		"静岡県",
		"愛知県",
		"三重県",
		"滋賀県",
		"京都府",
		"大阪府",
		"兵庫県",
		"奈良県",
		"和歌山県",
		"鳥取県",
		"島根県",
		"岡山県",
		"広島県",
		"山口県",
		"徳島県",
		"香川県",
		"愛媛県",
		"高知県",
		"福岡県",
		"佐賀県",
		"長崎県",
		"熊本県",
		"大分県",
		"宮崎県",
		"鹿児島県",
		"沖縄県",
		"その他"
	};

	// 部活
	public static string[] ClubList =
	{
		"野球部",
		"サッカー部",
		"テニス部",
		"卓球部",
		"陸上部",
		"柔道部",
		"水泳部",
		"バレー部",
		"バスケ部",
		"吹奏楽部",
		"美術部",
		"演劇部",
		"書道部",
		"帰宅部",
		"生徒会",
		"漫画研究部",
		"情報部",
		"軽音部",
		"剣道部"
	};

	// 得意科目
	public static string[] SubjectList =
	{
		"国語",
		"数学",
		"社会",
		"英語",
		"理科",
		"音楽",
		"美術",
		"体育",
		"技術",
		"家庭科",
		"道徳"
	};

	// 作戦（GameDataParams.AiTacticsType順）
	public static string[] TacticsList =
	{
		"バランス",
		"天真爛漫",
		"堅実",
		"技巧派"
	};

	// 称号をつなぐ助詞
	public static string[] AchiveLinkList =
	{
		"",
		"の",
		"な",
		"と",
		"で",
		"に",
		"が",
		"は",
		"も",
		"を",
		"や",
		"から",
		"より",
		"こそ"
	};

	// 称号 [番号, 0:称号 1:獲得条件]
	public static string[,] AchiveList =
	{
		// 0〜46 : はじめから使える称号
		{ "", "" },
		{ "新人", "はじめから使える称号" },
		{ "熱血", "はじめから使える称号" },
		{ "エース", "はじめから使える称号" },
		{ "四番", "はじめから使える称号" },
		{ "キャプテン", "はじめから使える称号" },
		{ "監督", "はじめから使える称号" },
		{ "マネージャー", "はじめから使える称号" },
		{ "補欠", "はじめから使える称号" },
		{ "応援団", "はじめから使える称号" },
		{ "野球部", "はじめから使える称号" },
		{ "期待の星", "はじめから使える称号" },
		{ "努力家", "はじめから使える称号" },
		{ "天才", "はじめから使える称号" },
		{ "秀才", "はじめから使える称号" },
		{ "根性", "はじめから使える称号" },
		{ "友情", "はじめから使える称号" },
		{ "青春", "はじめから使える称号" },
		{ "情熱", "はじめから使える称号" },
		{ "全力", "はじめから使える称号" },
		{ "快速", "はじめから使える称号" },
		{ "豪腕", "はじめから使える称号" },
		{ "強肩", "はじめから使える称号" },
		{ "俊足", "はじめから使える称号" },
		{ "巧打", "はじめから使える称号" },
		{ "長打", "はじめから使える称号" },
		{ "守備職人", "はじめから使える称号" },
		{ "代打", "はじめから使える称号" },
		{ "代走", "はじめから使える称号" },
		{ "抑え", "はじめから使える称号" },
		{ "先発", "はじめから使える称号" },
		{ "捕手", "はじめから使える称号" },
		{ "一塁手", "はじめから使える称号" },
		{ "二塁手", "はじめから使える称号" },
		{ "三塁手", "はじめから使える称号" },
		{ "遊撃手", "はじめから使える称号" },
		{ "外野手", "はじめから使える称号" },
		{ "消しゴム", "はじめから使える称号" },
		{ "文房具", "はじめから使える称号" },
		{ "教室", "はじめから使える称号" },
		{ "放課後", "はじめから使える称号" },
		{ "夏", "はじめから使える称号" },
		{ "グラウンド", "はじめから使える称号" },
		{ "夢", "はじめから使える称号" },
		{ "ライバル", "はじめから使える称号" },
		{ "ヒーロー", "はじめから使える称号" },
		{ "伝説", "はじめから使える称号" },
		// 47〜57 : 全国遠征の勝利数
		{ "勝者", "全国遠征で10勝する" },
		{ "常勝", "全国遠征で30勝する" },
		{ "勝負師", "全国遠征で60勝する" },
		{ "百勝", "全国遠征で100勝する" },
		{ "勝利の鬼", "全国遠征で300勝する" },
		{ "強豪", "全国遠征で600勝する" },
		{ "ラッキーセブン", "全国遠征で777勝する" },
		{ "千勝", "全国遠征で1000勝する" },
		{ "無敵", "全国遠征で1500勝する" },
		{ "覇者", "全国遠征で3000勝する" },
		{ "野球の神", "全国遠征で5000勝する" },
		// 58〜64 : 全国遠征の敗北数
		{ "くじけない", "全国遠征で10敗する" },
		{ "七転び八起き", "全国遠征で30敗する" },
		{ "不屈", "全国遠征で60敗する" },
		{ "雑草魂", "全国遠征で100敗する" },
		{ "挑戦者", "全国遠征で300敗する" },
		{ "諦めない心", "全国遠征で600敗する" },
		{ "負けても笑顔", "全国遠征で1000敗する" },
		// 65〜73 : 全国遠征の対戦数
		{ "遠征初心者", "全国遠征で10回対戦する" },
		{ "遠征好き", "全国遠征で20回対戦する" },
		{ "旅人", "全国遠征で50回対戦する" },
		{ "遠征の常連", "全国遠征で100回対戦する" },
		{ "冒険家", "全国遠征で200回対戦する" },
		{ "全国行脚", "全国遠征で500回対戦する" },
		{ "遠征の達人", "全国遠征で1000回対戦する" },
		{ "さすらい", "全国遠征で3000回対戦する" },
		{ "遠征の鉄人", "全国遠征で5000回対戦する" },
		// 74〜77 : バットの解放数
		{ "バット好き", "バットを10本解放する" },
		{ "バット収集家", "バットを30本解放する" },
		{ "バット職人", "バットを50本解放する" },
		{ "バットマスター", "バットを70本解放する" },
		// 78〜81 : ユニフォームの解放数
		{ "おしゃれ", "ユニフォームを5着解放する" },
		{ "衣装持ち", "ユニフォームを10着解放する" },
		{ "流行の先端", "ユニフォームを15着解放する" },
		{ "ユニフォームマスター", "ユニフォームを20着解放する" },
		// 82 : 県大会優勝
		{ "県王者", "県大会で優勝する" },
		// 83〜88 : 全国大会の優勝数
		{ "日本一", "全国大会で1回優勝する" },
		{ "全国の強豪", "全国大会で5回優勝する" },
		{ "全国の覇者", "全国大会で10回優勝する" },
		{ "名門", "全国大会で15回優勝する" },
		{ "黄金時代", "全国大会で20回優勝する" },
		{ "不滅の王者", "全国大会で50回優勝する" },
		// 89〜91 : 全国大会の連続優勝数
		{ "連覇", "全国大会で2連覇する" },
		{ "三連覇", "全国大会で3連覇する" },
		{ "四連覇", "全国大会で4連覇する" },
		// 92〜139 : 出身地（92 + address）
		{ "北海道", "出身地を北海道にする" },
		{ "青森県", "出身地を青森県にする" },
		{ "岩手県", "出身地を岩手県にする" },
		{ "宮城県", "出身地を宮城県にする" },
		{ "秋田県", "出身地を秋田県にする" },
		{ "山形県", "出身地を山形県にする" },
		{ "福島県", "出身地を福島県にする" },
		{ "茨城県", "出身地を茨城県にする" },
		{ "栃木県", "出身地を栃木県にする" },
		{ "群馬県", "出身地を群馬県にする" },
		{ "埼玉県", "出身地を埼玉県にする" },
		{ "千葉県", "出身地を千葉県にする" },
		{ "東京都", "出身地を東京都にする" },
		{ "神奈川県", "出身地を神奈川県にする" },
		{ "新潟県", "出身地を新潟県にする" },
		{ "富山県", "出身地を富山県にする" },
		{ "石川県", "出身地を石川県にする" },
		{ "福井県", "出身地を福井県にする" },
		{ "山梨県", "出身地を山梨県にする" },
		{ "長野県", "出身地を長野県にする" },
		{ "岐阜県", "出身地を岐阜県にする" },
		{ "静岡県", "出身地を静岡県にする" },
		{ "愛知県", "出身地を愛知県にする" },
		{ "三重県", "出身地を三重県にする" },
		{ "滋賀県", "出身地を滋賀県にする" },
		{ "京都府", "出身地を京都府にする" },
		{ "大阪府", "出身地を大阪府にする" },
		{ "兵庫県", "出身地を兵庫県にする" },
		{ "奈良県", "出身地を奈良県にする" },
		{ "和歌山県", "出身地を和歌山県にする" },
		{ "鳥取県", "出身地を鳥取県にする" },
		{ "島根県", "出身地を島根県にする" },
		{ "岡山県", "出身地を岡山県にする" },
		{ "広島県", "出身地を広島県にする" },
		{ "山口県", "出身地を山口県にする" },
		{ "徳島県", "出身地を徳島県にする" },
		{ "香川県", "出身地を香川県にする" },
		{ "愛媛県", "出身地を愛媛県にする" },
		{ "高知県", "出身地を高知県にする" },
		{ "福岡県", "出身地を福岡県にする" },
		{ "佐賀県", "出身地を佐賀県にする" },
		{ "長崎県", "出身地を長崎県にする" },
		{ "熊本県", "出身地を熊本県にする" },
		{ "大分県", "出身地を大分県にする" },
		{ "宮崎県", "出身地を宮崎県にする" },
		{ "鹿児島県", "出身地を鹿児島県にする" },
		{ "沖縄県", "出身地を沖縄県にする" },
		{ "遠方", "出身地をその他にする" },
		// 140〜151 : 週間ランキング報酬（RANKING_KIND * 3 + 順位段階）
		{ "勝利王", "週間勝利数ランキング報酬" },
		{ "勝利の達人", "週間勝利数ランキング報酬" },
		{ "勝利の常連", "週間勝利数ランキング報酬" },
		{ "安打王", "週間ヒットランキング報酬" },
		{ "安打の達人", "週間ヒットランキング報酬" },
		{ "安打の常連", "週間ヒットランキング報酬" },
		{ "本塁打王", "週間ホームランランキング報酬" },
		{ "本塁打の達人", "週間ホームランランキング報酬" },
		{ "本塁打の常連", "週間ホームランランキング報酬" },
		{ "奪三振王", "週間奪三振ランキング報酬" },
		{ "奪三振の達人", "週間奪三振ランキング報酬" },
		{ "奪三振の常連", "週間奪三振ランキング報酬" }
	};

	// 称号一覧のタブ（行は AchiveList と同じ文字列）
	public static string[,] AchiveTag0 = AchiveRange(0, 47);		// はじめから

	/// <summary>
	/// Static fields initialise in textual order, so AchiveList must stay declared above these
	/// ranges. The five ranges cover every row with no gap: 0+47=47, 47+27=74, 74+18=92, 92+48=140,
	/// 140+12=152, which is the table's row count. For example, tab 2 holds 4 bat rows, 4 uniform
	/// rows, 1 prefecture row, 6 national rows and 3 streak rows, for 18 in all.
	/// </summary>
	public static string[,] AchiveTag1 = AchiveRange(47, 27);		// 全国遠征

	public static string[,] AchiveTag2 = AchiveRange(74, 18);		// コレクション・大会

	public static string[,] AchiveTag3 = AchiveRange(92, 48);		// 出身地

	public static string[,] AchiveTag4 = AchiveRange(140, 12);		// 週間ランキング

	// 色を変えて表示する称号（週間ランキング1位の報酬）
	public static int[] rankingRewardDifferentColorNo = { 140, 143, 146, 149 };

	// 新しく解放した称号の番号
	public static List<int> newAchieveList = new List<int>();

	/// <summary>
	/// Copies both columns of rows _start to _start+_num-1. A range that runs past row 151 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static string[,] AchiveRange(int _start, int _num)
	{
		string[,] list = new string[_num, 2];
		for (int i = 0; i < _num; i++)
		{
			list[i, 0] = AchiveList[_start + i, 0];
			list[i, 1] = AchiveList[_start + i, 1];
		}
		return list;
	}

	/// <summary>
	/// はじめから使える称号を解放
	/// </summary>
	public static void DefaultOpenAchieve()
	{
		// Passes false so the 47 starting titles are never listed as new. Titles already open are
		// skipped inside OpenAchieve.
		for (int i = 0; i < DEFAULT_ACHIEVE_NUM; i++)
		{
			OpenAchieve(i, false);
		}
	}

	/// <summary>
	/// 獲得条件の種類と段階から称号を解放
	/// </summary>
	public static void OpenAchieveType(ACHIEVE_TYPE _type, int _level)
	{
		// The title number is the group's start plus the level. For example, ONLINE_BATTLE_WIN at
		// level 2 gives 47+2=49. The level is not range-checked, so it must stay below the group's
		// size; OPEN_BAT at level 4 would give 78, the first uniform title.
		OpenAchieve(ACHIEVE_TYPE_START_NO[(int)_type] + _level, true);
	}

	/// <summary>
	/// 称号を解放（_newFlg : 初めての解放なら新着に記録する）
	/// </summary>
	public static void OpenAchieve(int _no, bool _newFlg)
	{
		// Returning early for an open title means that unlocking it again never adds a duplicate
		// to newAchieveList.
		if (IsOpenAchieve(_no))
		{
			return;
		}
		// This sets the key without calling PlayerPrefs.Save; a later Save, such as the one in
		// SaveNewAchieve, writes it to disk.
		PlayerPrefs.SetInt(PREF_OPEN_ACHIEVE + _no, 1);
		if (_newFlg)
		{
			newAchieveList.Add(_no);
		}
	}

	/// <summary>
	/// 称号が解放済みか
	/// </summary>
	public static bool IsOpenAchieve(int _no)
	{
		// Only the stored value 1 counts as open. A missing key reads as 0, so the title is
		// locked.
		return PlayerPrefs.GetInt(PREF_OPEN_ACHIEVE + _no, 0) == 1;
	}

	/// <summary>
	/// 新しく解放した称号があるか
	/// </summary>
	public static bool CheckNewAchieve()
	{
		// Looks only at the in-memory list, so after startup LoadNewAchieve must run before this
		// reports saved entries.
		return newAchieveList.Count > 0;
	}

	public static void LoadNewAchieve()
	{
		// Assigns a new list, so any numbers added before loading and not yet saved are dropped
		// rather than merged.
		newAchieveList = PlayerPrefsUtility.LoadList<int>(PREF_NEW_ACHIEVE);
	}

	public static void SaveNewAchieve()
	{
		// The Save that follows also writes any unlock keys that OpenAchieve has set since the
		// last save.
		PlayerPrefsUtility.SaveList<int>(PREF_NEW_ACHIEVE, newAchieveList);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 新着の記録を消す（称号一覧を閉じた時）
	/// </summary>
	public static void DeleteNewAchieve()
	{
		// Clears the in-memory list and deletes the stored copy, so a later LoadNewAchieve also
		// returns no entries.
		newAchieveList.Clear();
		PlayerPrefs.DeleteKey(PREF_NEW_ACHIEVE);
		PlayerPrefs.Save();
	}
}
