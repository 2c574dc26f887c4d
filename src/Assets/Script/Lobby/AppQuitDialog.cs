/*
 * Shows and hides a quit-confirmation dialog with a randomly chosen house ad, and handles its ad,
 * cancel and quit buttons. SetHouseAdData must supply texture and URL arrays of matching length
 * before the first Show, since each state change picks one index into both. A 0.1 s cooldown in
 * pushInterval ignores toggles right after a change; Escape, Hide, the cancel button and OnDisable
 * all go through Show(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class AppQuitDialog : MonoBehaviour {

	[SerializeField, Header("ダイアログアンカー")]
	private GameObject dialogAnchor = null;

	// バナー広告用
	[SerializeField, Header("広告画像")]
	RawImage adImage = null;
	int showAdNo = 0;
	string showAdUrl;
	bool isShow = false;


	//--- 自社広告データ
	Texture[] adTex = null;
	string[] adUrl = null;

	[SerializeField, Header("ボタン")]
	Button[] btnTex = null;

	[SerializeField, Header("ボタンテキスト")]
	Text[] btnText = null;

	private float	pushInterval = 0.1f;
	// Update is called once per frame
	void Update () {
		pushInterval -= Time.deltaTime;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Show(false);
		}
	}

	public void Show(bool _show)
	{
		if (pushInterval > 0)
			return;
		
		// Acts only when the requested state differs from the current one, so repeated Show(true)
		// calls do not reroll the ad or restart the cooldown.
		if (isShow == !_show) {
			dialogAnchor.SetActive (_show);
			isShow = _show;

			showAdNo = Random.Range(0, adTex.Length);
			adImage.texture = adTex[showAdNo];
			showAdUrl = adUrl [showAdNo];

			pushInterval = 0.1f;
		}

	}



	/// <summary>無効(破棄に限らない、次呼び出しまでOnEnableされない)になったら</summary>
	void OnDisable()
	{
		Show (false);
	}

	public void Hide()
	{
		Show (false);
	}

	// 自社広告データセット
	public void SetHouseAdData(Texture[] _tex ,string[] _url)
	{
		adTex = _tex;
		adUrl = _url;
	}




	//--------------------------------------------------------------------
	//
	// ボタン処理
	//
	//--------------------------------------------------------------------
	// 公式広告ボタン
	public void ClickAdBtn()
	{
		Debug.Log ("ClickAdBtn");

		Application.OpenURL (showAdUrl);
	}

	// キャンセルボタン
	public void ClickCancelBtn()
	{
		Debug.Log ("ClickCancelBtn");

		Hide ();
	}

	// アプリ終了ボタン
	public void ClickAppQuitBtn()
	{
		Debug.Log ("ClickAppQuitBtn");

		Application.Quit ();
	}
}
