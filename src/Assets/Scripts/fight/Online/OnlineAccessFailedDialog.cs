/*
 * Shows a network-failure popup whose message depends on the failure type. The Frame appears at
 * once and the dialog scales in shortly after. OK returns to the title through Scene_Online for
 * TITLE, and every type then shrinks and hides.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通信失敗ダイアログ
/// </summary>
public class OnlineAccessFailedDialog : MonoBehaviour
{
	public enum FAILED_TYPE
	{
		NONE = 0,		// 閉じるだけ
		TITLE,			// タイトルへ戻る
		DISCONNECT		// 通信が切れた
	}

	public FAILED_TYPE failedType;

	[SerializeField]
	private Scene_Online sceneOnline;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private Text message;

	[SerializeField]
	private GameObject Frame;

	/// <summary>
	/// Indexed by the numeric FAILED_TYPE in Show, so the order must stay NONE, TITLE, DISCONNECT.
	/// </summary>
	private string[] messageList = new string[3]
	{
		"通信に失敗しました",
		"通信に失敗しました\nタイトルに戻ります",
		"通信が切断されました"
	};

	/// <summary>
	/// 表示
	/// </summary>
	public void Show(FAILED_TYPE type)
	{
		failedType = type;
		message.text = messageList[(int)failedType];
		Frame.SetActive(true);
		// The dialog activates 0.3 s later and grows from 0 to 1 over 0.2 s. Invoke finds the
		// method by its string name, so renaming ShowInvoke stops the dialog from appearing.
		Invoke("ShowInvoke", 0.3f);
	}

	public void ShowInvoke()
	{
		dialog.SetActive(true);
		dialog.transform.localScale = new Vector3(0f, 0f, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// OKボタン（TITLE はタイトルへ、それ以外は閉じる）
	/// </summary>
	public void ClickOk()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		if (failedType == FAILED_TYPE.TITLE)
		{
			sceneOnline.ToTitle();
		}
		Hide();
	}

	public void Hide()
	{
		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// The 0.3 s wait is longer than the 0.2 s shrink, so the dialog is deactivated only after
		// it has reached zero scale.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
	}
}
