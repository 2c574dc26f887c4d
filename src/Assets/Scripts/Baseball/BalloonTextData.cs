/*
 * Holds the pools of balloon lines, one static array for each Balloon.Scene. Balloon.Show picks
 * one entry at random, and the line's length sets the balloon width.
 */
using UnityEngine;

/// <summary>
/// Each array is indexed with Random.Range(0, Length), so every pool must keep at least one entry.
/// Entries can be added without any other change.
/// </summary>
public class BalloonTextData
{
    /// <summary>
    /// ------------自分が点を獲得した時------------
    /// </summary>
    public static readonly string[] PointGet = new string[]
    {
        "どうだ！",
        "狙い通り！",
        "決まった！",
        "よし！",
        "計画通り…！",
        "本気でいく！",
        "ここはゆずれない！",
        "全力だっ！",
        "ついてこれるかな？",
        "いっただきィ！",
        "絶好調だ",
        "サー！！！",
        "この調子！",
        "良いリズムだ"
    };

    /// <summary>
    /// ------------自分が点を失った時------------
    /// </summary>
    public static readonly string[] PointLoss = new string[]
    {
        "しまった…",
        "油断した…",
        "やられた…",
        "なん…だと…",
        "み、見えなかった…",
        "なにぃ！",
        "良い腕だ",
        "くそー",
        "只者じゃない…",
        "ちくしょう",
        "読み違えた…！",
        "はやい…",
        "す、すごい…",
        "なんてパワーだ",
        "そ、そんな…",
        "運も実力…"
    };

    /// <summary>
    /// ------------勝利時------------
    /// </summary>
    public static readonly string[] Win = new string[]
    {
        "勝ったぁ！",
        "勝利！",
        "よぉし！",
        "いえーい！",
        "やったーー！",
        "ナイス！",
        "いい勝負だった",
    };

    /// <summary>
    /// ------------敗北時------------
    /// </summary>
    public static readonly string[] Lose = new string[]
    {
        "あーあ…",
        "まさか…",
        "次こそは負けない！",
        "うそだ…",
        "つ…つよい…",
        "まけたぁ",
    };

    /// <summary>
    /// ------------相手の返球失敗時------------
    /// </summary>
    public static readonly string[] MissReceive = new string[]
    {
        "！",
        "しまった！",
    };
}
