/*
 * Drives a loading screen with a native ad. LoadStart picks a random duration and gauge curve,
 * greys the start button and shows the loading text; Update fills the gauge along the curve and,
 * at the end, restores the button colour, pulses its scale and swaps to the done text. ClickStart
 * runs the stored callback only when that done text is visible and this screen owns the current
 * layer close callback. Ad clicks run either an event set by SetAdClickEvent or, for house ads,
 * open a URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NativeAdManager : MonoBehaviour
{
	//--- 説明黒枠
	[Header("タイトル")]
	public Text adTitle;

	[Header("説明")]
	public Text adDescription;

	[Header("画像")]
	public RawImage adTex;

	//--- ゲージ
	float LOAD_TIME;
	private float loadTime = 0.0f;
	private bool  isLoad   = false;
	private System.Action callBack  = null;

	[SerializeField, Header("ゲージ画像")]
	public Image gaugeTex = null;

	int animetionCarveNo = 0;
	[SerializeField]
	private List<AnimationCurve> animetionCarve = new List<AnimationCurve>();

	//--- 広告ボタン
	[Header("広告ボタン")]
	public Image adButton;

	//--- 表示ボタン
	[SerializeField, Header("スタートボタン")]
	private Image		startButton = null;

	[SerializeField, Header("スタートボタンテキスト")]
	private Text		startButtonText = null;

	[SerializeField, Header("ロードテキスト(読込中)")]
	private Image		loadingTextNow = null;

	[SerializeField, Header("ロードテキスト(読込完了)")]
	private Image		loadingTextEnd = null;

	//--- 自社広告用の変数
	int houseAdNo = 0;
	System.Action	adClickEvent;

	Color colorTemp;

	[SerializeField, Header("先行後攻ルーレット")]
	TurnOrderRouletteManager	rouletteManager;


	void OnDisable()
	{
		CancelInvoke();
	}

	//--------------------------------------------------------------------
	//
	// アニメーション関連
	//
	//--------------------------------------------------------------------
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{

	}
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	private bool IsActive()
	{
		// Counts as active only when the current layer's close callback is a delegate to this
		// object's LayerEnd; delegate equality compares target and method.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()==new SceneManager.LayerClose( LayerEnd );
	}

	//--------------------------------------------------------------------
	//
	// ローディング処理
	//
	//--------------------------------------------------------------------
	void Update()
	{
		if( isLoad )
		{
			loadTime += Time.deltaTime;
			if( loadTime >= LOAD_TIME )
			{
				// Clamping holds the progress ratio at exactly 1, and clearing isLoad stops
				// updates until the next LoadStart.
				loadTime = LOAD_TIME;
				isLoad = false;

				//--- スタート出す
				if( startButton != null )
				{
					colorTemp	  = ColorPalet.white;
					startButton.color = colorTemp;
					startButtonText.color = colorTemp;

					iTween.ScaleTo(startButton.gameObject,
						iTween.Hash("x", 0.9, "y", 0.9, "time", 0.5f, "islocal", true,
							"EaseType", iTween.EaseType.linear,
							"looptype", iTween.LoopType.pingPong
						));
				}

				if( loadingTextNow != null )
				{
					loadingTextNow.gameObject.SetActive(false);
				}
				if( loadingTextEnd != null )
				{
					loadingTextEnd.gameObject.SetActive(true);
				}

				if( gaugeTex != null )
				{
					gaugeTex.fillAmount = 1.0f;
				}
	
			}
			else if( gaugeTex != null )
			{
				// Samples the chosen curve at normalised time, e.g. LOAD_TIME 6 and loadTime 3
				// evaluate it at 0.5.
				gaugeTex.fillAmount = animetionCarve[animetionCarveNo].Evaluate(loadTime/LOAD_TIME);
			}
		}
	}

	public void LoadStart( System.Action _callBack = null )
	{
		callBack = _callBack;
		loadTime = 0.0f;
		isLoad   = true;

		LOAD_TIME = Random.Range( 5.0f, 7.0f );
		// Integer Random.Range excludes the upper bound, so the index falls from 0 to Count-1.
		animetionCarveNo = Random.Range( 0, animetionCarve.Count );

		// Stops the ping-pong scale tween left from a previous load before the scale is reset to
		// one.
		iTween.Stop(startButton.gameObject, "scale");

		colorTemp = ColorPalet.gray;
		startButton.color = colorTemp;
		startButtonText.color = colorTemp;

		startButton.transform.localScale  = Vector3.one;

		// ローディングテキスト切り替え
		loadingTextEnd.gameObject.SetActive (false);
		loadingTextNow.gameObject.SetActive (true);

		// 先行後攻ルーレット処理（なければ何もしない）
		if( rouletteManager != null )
		{
			rouletteManager.StartRoulette(LOAD_TIME);
		}
	}

	//--------------------------------------------------------------------
	//
	// 表示処理
	//
	//--------------------------------------------------------------------
	public void Show( bool _flg = true, bool _openLayer = false )
	{
		// SP用ゲージ
		if (gaugeTex != null) {
			gaugeTex.fillAmount = 0.0f;
		}

		// PC用ローディングテキスト切り替え
		if (loadingTextNow != null) {
			loadingTextNow.gameObject.SetActive(true);
		}
		if (loadingTextEnd != null) {
			loadingTextEnd.gameObject.SetActive(false);
		}

		gameObject.SetActive( _flg );

		if( _openLayer )
			OpenLayer();
	}

	//--------------------------------------------------------------------
	//
	// ボタン処理
	//
	//--------------------------------------------------------------------
	// スタートボタン
	public void ClickStart()
	{
		if( !IsActive() )
			return;
		
		// The done text is activated only when loading finishes and hidden by Show and LoadStart,
		// so it serves as the ready flag here.
		if( !loadingTextEnd.gameObject.activeSelf )
			return;

		if( callBack != null )
			callBack();
	}

	// 広告ボタン
	public void ClickCheck()
	{
		if( !IsActive() )
			return;


		StartCoroutine( _ClickCheck());
	}

	/// <summary>
	/// Waits 0.4 s for the button tap effect, then runs whatever adClickEvent holds at that moment.
	/// </summary>
	IEnumerator _ClickCheck()
	{
		// ボタンタップ演出待ち
		yield return new WaitForSeconds(0.4f);

		// 広告ボタンが押されたときの処理
		if( adClickEvent != null )
		{
			adClickEvent();
		}
	}

	// ボタンのイベント設定
	public void SetAdClickEvent(System.Action _event)
	{
		adClickEvent = _event;

		// Clearing listeners first leaves a single handler, so repeated calls do not stack clicks.
		adButton.GetComponent<Button>().onClick.RemoveAllListeners();
		adButton.GetComponent<Button>().onClick.AddListener(() => {
			ClickCheck();
		});
	}


	//=================================================================
	//
	//		自社広告用
	//
	//=================================================================
	public void SetHouseAdClickListener(string _url )
	{
		Debug.Log ("自社広告用クリックイベント設定");

		// 広告のクリック設定
		if( adTex != null )
		{
			// The ad image and ad button both open the same URL; replacing the button's listeners
			// also drops any ClickCheck handler set by SetAdClickEvent.
			adTex.GetComponent<Button>().onClick.RemoveAllListeners();
			adTex.GetComponent<Button>().onClick.AddListener(() => {
				Debug.Log ("クリック");
				Application.OpenURL (_url);
			});
		}

		// ボタンクリックイベント設定
		if( adButton != null )
		{
			adButton.GetComponent<Button>().onClick.RemoveAllListeners();
			adButton.GetComponent<Button>().onClick.AddListener(() => {
				Debug.Log ("クリック");
				Application.OpenURL (_url);
			});
		}

	}
}
