/*
 * Holds paired text and voice tables for tournament moments and hands out one random pick at a
 * time. Each GetRandom method draws an index, builds a WordData from the text and voice arrays at
 * that same index, stores it in a static field and returns only the text. The caller then uses
 * GetWordData to get the matching voice, so a GetRandom call must come first. The state is static
 * and shared by every caller, so any later GetRandom call replaces the earlier pick.
 */
using System;

public class TournamentManagerWordList {
    /// <summary>
    /// Pairs a display line with the voice clip played alongside it; as a struct, GetWordData hands
    /// back a copy.
    /// </summary>
    public struct WordData
    {
        public string word;
        public AudioManager.VOICE_GIRL_INDEX voice;

        public WordData(string _word, AudioManager.VOICE_GIRL_INDEX _voice) {
            word = _word;
            voice = _voice;
        }
    }

    /// <summary>
    /// Each text table is read in step with the voice table after it: entry i of one goes with
    /// entry i of the other. Both must keep the same length and order, or a pick can throw an index
    /// error or pair the wrong voice.
    /// </summary>
    static readonly string[] TOURNAMENT_START = new string[]{
        "大会が始まったね！" + Environment.NewLine + "優勝目指して頑張ろう！",
        "大会開始！" + Environment.NewLine + "しまっていこー！",
        "大丈夫、自分を信じて！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] TOURNAMENT_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_2,
    };

    static readonly string[] MATCH_START = new string[]{
        "強そうだけど" + Environment.NewLine + "油断しないでね！",
        "最後まで気を抜かずに" + Environment.NewLine + "頑張ろう！",
        "いままでの練習を" + Environment.NewLine + "信じて頑張ろう！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] MATCH_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_2,
    };

    static readonly string[] WIN = new string[]{
        "なんとか勝てたね！",
        "絶好調だね" + Environment.NewLine + "このまま目指せ優勝！",
        "この調子で頑張ろう！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] WIN_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_2,
    };

    static readonly string[] LOSE_REGRET = new string[]{
        "負けちゃった・・・",
        "残念だったね・・・",
        "やられちゃった・・・",
        "うぅ、悔しい！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_REGRET_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_2,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_3,
    };

    static readonly string[] LOSE_ENCOURAGE = new string[]{
        "また頑張ろうね！",
        "次は期待してるよ！",
        "みんなかっこよかったよ！" + Environment.NewLine + "お疲れ様でした！",
        "もっと練習して、次は" + Environment.NewLine + "優勝目指して頑張ろ！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_ENCOURAGE_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_2,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_3,
    };

    static readonly string[] VICTORY = new string[] {
        "大会優勝おめでとう！" + Environment.NewLine + "明日も頑張ろう！",
        "やったね！おめでとう！",
    };

    /// <summary>
    /// Voice entries need not be consecutive: this table uses clips 0 and 2, and the national table
    /// below uses 1 and 2, so the two tables share the second voice.
    /// </summary>
    static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_0,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2,
    };

    static readonly string[] VICTORY_NATIONAL_COMPE = new string[] {
        "全国大会優勝" + Environment.NewLine + "おめでとう！",
        "やったね！おめでとう！",
    };

    static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_NATIONAL_COMPE_VOICE = new AudioManager.VOICE_GIRL_INDEX[]{
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_1,
        AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2,
    };

    /// <summary>
    /// Holds the last pick from any GetRandom method; until one runs, it is the default struct with
    /// a null word.
    /// </summary>
    private static WordData wordData;
    private static int wordIndex;

    public static string GetRandomTournamentStart() {
        // Range with int bounds excludes the upper bound, so with three entries the index is 0, 1
        // or 2, which is valid for both arrays.
        wordIndex = UnityEngine.Random.Range(0, TOURNAMENT_START.Length);
        wordData = new WordData(TOURNAMENT_START[wordIndex], TOURNAMENT_START_VOICE[wordIndex]);

        return wordData.word;
    }

    public static string GetRandomMatchStart() {
        wordIndex = UnityEngine.Random.Range(0, MATCH_START.Length);
        wordData = new WordData(MATCH_START[wordIndex], MATCH_START_VOICE[wordIndex]);

        return wordData.word;
    }

    public static string GetRandomWin() {
        wordIndex = UnityEngine.Random.Range(0, WIN.Length);
        wordData = new WordData(WIN[wordIndex], WIN_VOICE[wordIndex]);

        return wordData.word;
    }

    public static string GetRandomLoseRegret() {
        wordIndex = UnityEngine.Random.Range(0, LOSE_REGRET.Length);
        wordData = new WordData(LOSE_REGRET[wordIndex], LOSE_REGRET_VOICE[wordIndex]);

        return wordData.word;
    }

    public static string GetRandomLoseEncourage() {
        wordIndex = UnityEngine.Random.Range(0, LOSE_ENCOURAGE.Length);
        wordData = new WordData(LOSE_ENCOURAGE[wordIndex], LOSE_ENCOURAGE_VOICE[wordIndex]);

        return wordData.word;
    }

    /// <summary>
    /// The flag only chooses which pair of tables to draw from; the rest works like the other
    /// pickers.
    /// </summary>
    public static string GetRandomVictory(bool _nationalCompe) {
        if(_nationalCompe) {
            wordIndex = UnityEngine.Random.Range(0, VICTORY_NATIONAL_COMPE.Length);
            wordData = new WordData(VICTORY_NATIONAL_COMPE[wordIndex],VICTORY_NATIONAL_COMPE_VOICE[wordIndex]);
        } else {
            wordIndex = UnityEngine.Random.Range(0, VICTORY.Length);
            wordData = new WordData(VICTORY[wordIndex], VICTORY_VOICE[wordIndex]);
        }
        
        return wordData.word;
    }

    /// <summary>
    /// Returns whatever the most recent GetRandom call stored, so read it right after the call
    /// whose voice you want.
    /// </summary>
    public static WordData GetWordData() {
        return wordData;
    }
}
