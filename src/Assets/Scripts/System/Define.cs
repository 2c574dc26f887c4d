/*
 * Holds app-wide constants for English texture names, share text and store pages. Its language
 * check treats every system language other than Japanese as English, Unknown included.
 */
using UnityEngine;

/// <summary>
/// アプリ共通の定義
/// </summary>
public static class Define
{
	// 英語版の画像名に付ける文字
	public const string TEXTURE_ENGLISH_NAME = "_en";

	// シェアする文章（この後に追加の文章とストアのURLが続く）
	public static readonly string SHARE_TEXT = "#机で野球" + System.Environment.NewLine;

	// ストアのURL
	public const string URL_ANDROID_STORE = "https://play.google.com/store/apps/details?id=com.example.baseballondesk";
	public const string URL_IOS_STORE = "https://apps.apple.com/app/id0000000000";

	/// <summary>
	/// 端末の言語が日本語以外なら英語で表示する
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		return Application.systemLanguage != SystemLanguage.Japanese;
	}
}
