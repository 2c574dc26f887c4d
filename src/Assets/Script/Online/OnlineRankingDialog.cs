/*
 * A pop-up whose panels are the GameObjects in dialog, one per DIALOG_TYPE, selected by
 * dialogType. ShowInvoke scales the selected panel up from zero. Hide scales it down and turns off
 * Frame, and 0.3 seconds later HideInvoke deactivates every panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingDialog : MonoBehaviour {

	public enum DIALOG_TYPE{

		RANKING_OPEN,

	};

	public DIALOG_TYPE dialogType;

	[SerializeField]
	private GameObject[] dialog;

	[SerializeField]
	private Text message;

	[SerializeField]
	private GameObject Frame;

	// Use this for initialization
	void Start () {
	
	}

	public void Show (DIALOG_TYPE type) {

	}

	public void ShowInvoke(){

		// dialogType is used as an index into dialog, so dialog needs an element for each enum
		// value.
		dialog[(int)dialogType].SetActive( true );
		dialog[(int)dialogType].transform.localScale = new Vector3( 0, 0, dialog[(int)dialogType].transform.localScale.z );
		iTween.ScaleTo( dialog[(int)dialogType], iTween.Hash( "x", 1, "y", 1, "time", 0.2f,
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
	}

	public void ClickHide () {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        Hide();
	}

	public void Hide () {
		iTween.ScaleTo( dialog[(int)dialogType], iTween.Hash( "x", 0, "y", 0, "time", 0.2f,
			"islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

		Frame.SetActive( false );

		Invoke( "HideInvoke", 0.3f );
	}

	public void HideInvoke(){

		// Deactivates every panel, not only the one selected by dialogType.
		for( int i = 0; i < dialog.Length; i++ ){
			dialog[i].SetActive( false );
		}
	}
}
