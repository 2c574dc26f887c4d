/*
 * Modal dialog for server notices. Show records the type, fills the message or error text,
 * activates Frame, and 0.3 s later scales the dialog for that type up from zero. Hide shrinks the
 * dialog, deactivates Frame immediately, and 0.3 s later deactivates every dialog object. The
 * button handlers play a sound, then call Scene_Online or open a store page for the running
 * platform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// オンラインサーバーダイアログクラス.
/// </summary>
public class OnlineServerDialog : MonoBehaviour {

	/// <summary>
	/// These values are cast to int to index the dialog array, so the array order must follow this
	/// enum.
	/// </summary>
	public enum DIALOG_TYPE{
		SERVER_VERSION = 0,
		SERVER_MESSAGE,
		SERVER_ERROR
	}
	
	public DIALOG_TYPE dialogType;

	[SerializeField]
	private Scene_Online sceneOnline;

	[SerializeField]
	private GameObject[] dialog;

	[SerializeField]
	private Text message;
	
	[SerializeField]
	private Text error;

	[SerializeField]
	private GameObject Frame;

	void Start(){
	}
	
	/// <summary>
	/// 表示.
	/// </summary>
	public void Show(DIALOG_TYPE type, string text = ""){
		dialogType = type;

		// Only SERVER_MESSAGE and SERVER_ERROR use text. SERVER_VERSION ignores it.
		if(dialogType == DIALOG_TYPE.SERVER_MESSAGE){
			message.text = text;
		}
		if(dialogType == DIALOG_TYPE.SERVER_ERROR){
			error.text = text;
		}

		Frame.SetActive(true);
		Invoke("ShowInvoke", 0.3f);
	}

	/// <summary>
	/// 表示遅延呼び出し.
	/// </summary>
	public void ShowInvoke(){
		dialog[(int)dialogType].SetActive(true);
		// The dialog starts at zero x and y scale and keeps its z, so the 0.2 s ScaleTo grows it
		// from nothing.
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f, 0.0f, dialog[(int)dialogType].transform.localScale.z);

		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, 
		                                       "time", 0.2f,
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void ClickHide() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide ();
	}

	public void Hide (){
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, 
		                                       "time", 0.2f,
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		
		// Frame is deactivated right away, before the 0.2 s shrink has run.
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke(){
		// Every dialog is hidden, not only the current type.
		for(int i = 0; i < dialog.Length; i++){
			dialog[i].SetActive(false);
		}
	}

	public void ToStart(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		sceneOnline.ToStart();
		Hide();
	}

	public void ToTitle(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		sceneOnline.ToTitle();
		Hide();
	}

	public void ToMarket(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		Debug.Log("マーケットへ");
		
		// The iPhone player opens the iOS store URL. Every other platform, including the editor,
		// opens the Android one.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// iOS
			Application.OpenURL(Define.URL_IOS_STORE);
		} else {
			// Android
			Application.OpenURL(Define.URL_ANDROID_STORE);
		}
	}
}
