/*
 * Asks the player to rate the app at set call counts. Show adds one to a stored count and opens a
 * two-button dialog in the player's language on the third call and on every tenth. Choosing to
 * rate sets a stored flag that stops all later prompts. isOpen stays true from opening until
 * either button's callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReviewDialog : MonoBehaviour
{
	const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";
	const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";

	const string APPLI_NAME_JP = "机で野球";
	const string APPLI_NAME_EN = "BaseBall on Desk";

	const int FIRST_INTERVAL = 3;
	const int SECOND_INTERVAL = 10;

	public static void Show()
	{
		// Does nothing while another dialog is open, and that call is not counted.
		if(SingletonCustom<DM>.Instance.IsOpen())
		{
			return;
		}

		// Keys get a trailing "0", so the stored keys are "SAVE_REVIEW_FLG0" and
		// "SAVE_REVIEW_COUNT0".
		if(PlayerPrefs.GetInt(SAVE_REVIEW_FLG + 0, 0) != 0)
		{
			return;
		}

		// The count is raised and saved before the check, so it carries across sessions.
		PlayerPrefs.SetInt(
							SAVE_REVIEW_COUNT + 0,
							PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0) + 1
						  );
		PlayerPrefs.Save();

		// For example, counts 3, 10, 20 and 30 show the dialog, while 1, 2 and 4 to 9 do not.
		if(PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0, 0) == FIRST_INTERVAL
			|| (PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0, 0) % SECOND_INTERVAL == 0))
		{
			ShowDialog();
		}
	}

	static void ShowDialog()
	{
		string showMessageText, yesText, noText;

		if (Define.IsEnglishLanguage())
		{
			// 英語
			showMessageText =  "If you enjoy playing BaseBall on Desk," + System.Environment.NewLine
							 + "please take a moment" + System.Environment.NewLine
			                 + "to rate the app." + System.Environment.NewLine
							 + "Thank you for your support!";
			yesText = "Rate now";
			noText = "Not now";
		}
		else
		{
			// 日本語
			showMessageText = "<color=#FFFF00FF>" + APPLI_NAME_JP + "をプレイしていただき" + System.Environment.NewLine + "ありがとうございます！</color>" + System.Environment.NewLine + System.Environment.NewLine
			                 + "アプリを楽しいと思って" + System.Environment.NewLine 
			                 + "いただけましたら、" + System.Environment.NewLine
			                 + "評価にて☆5を付けて" + System.Environment.NewLine 
			                 + "もらえると光栄です！";
			yesText = "今すぐ評価";
			noText = "あとで";
		}

		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT, showMessageText,
			DM.PARAM_LIST.CHAR_SIZE, 7.0f,
			DM.PARAM_LIST.BUTTON_TEXT, DM.List(yesText, noText),
			DM.PARAM_LIST.CALL_BACK, DM.List((System.Action)OpenStore, (System.Action)ReviewLater),
			DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.0f,
			DM.PARAM_LIST.SHOW_BACK_FADE, true,
			DM.PARAM_LIST.DIALOG_SIZE_W, 630.0f,
			DM.PARAM_LIST.DIALOG_SIZE_H, 500.0f
		);
		// Set after OpenDialog so IsOpen reports true until a button callback runs.
		isOpen = true;
	}

	/// <summary>
	/// ストアを開く
	/// </summary>
	static void OpenStore()
	{
		Application.OpenURL(Define.URL_ANDROID_STORE);
		// The flag is set only here, so "not now" keeps the count running and the prompt comes
		// back at the next multiple of 10.
		PlayerPrefs.SetInt(SAVE_REVIEW_FLG + 0, 1);
		PlayerPrefs.Save();
		// ↑の処理完了時にPlayerPrefsの値で判定する為、ダイアログ用フラグを切り替える
		isOpen = false;
	}

	/// <summary>
	/// 何もしない（日を置いて再度表示される）
	/// </summary>
	static void ReviewLater()
	{
		isOpen = false;
	}

	/// <summary>
	/// Reports this dialog's own flag, which is separate from DM's IsOpen.
	/// </summary>
	public static bool IsOpen()
	{
		return isOpen;
	}

	static bool isOpen = false;
}
