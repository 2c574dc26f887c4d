/*
 * Central ad controller that picks the per-platform IDs, starts the ad SDKs when the device has a
 * network, and routes banner, interstitial, native and rewarded-video requests to them. One
 * instance survives scene loads, and almost every entry point first checks IsAdActive, which needs
 * both the reachability check in Awake and the setup in Start. Rewarded video tries maio,
 * AppLovin, Tapjoy and Unity Ads in that order. Each SDK's completion event ends in
 * CompleteVideoAd, which records the watch time for a 60-second cooldown and fires the caller's
 * stored callback once. Native slots show rotating house ads until an i-mobile native ad has
 * loaded, and a positive Tapjoy balance is turned into points and then spent back to zero.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using TapjoyUnity;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System.Text;

/// <summary>
/// 広告管理
/// </summary>
public class AdManager : MonoBehaviour
{

	/// <summary>
	/// Set by the first Awake. Every later copy destroys its own GameObject, so this holds the only
	/// live manager.
	/// </summary>
	private static AdManager instance = null;

	/// <summary>
	/// Becomes true only inside Start's network branch. Together with IsCanNetwork it gates every
	/// call through IsAdActive, so nothing works before Start has run.
	/// </summary>
	private bool isAdInit = false;					// ローカルでの広告可能フラグのセット

	// バナーの表示位置
	public enum BANNER_POS
	{
		/// <summary>
		/// ShowBanner sends BOTTOM to the AdMob banner and every other position to the i-mobile
		/// banner code.
		/// </summary>
		BOTTOM ,
		MIDDLE ,
		TOP
	}
	// 表示タイミング(インタースティシャル・ネイティブ広告の番号)
	public enum INTERSTITIAL_ID { START }
	public enum NATIVE_ID { GAMESTART }
	public static class AD_TIMING { public const int SCHOOL_EDIT = 0; }

	/// <summary>
	/// Active IDs for the running platform, copied from the public _ANDROID or _iOS fields by
	/// SetID. Start reads these, so SetID must run first.
	/// </summary>
	private string IM_MEDIA_ID;							// imobileメディアID
	private string IM_INTERSTITIAL_ID_0;				// スポットID インタースティシャル
	private string IM_INTERSTITIAL_ID_1;				// スポットID インタースティシャル
	private string IM_FULLSCREEN_ID_0;					// スポットID フルスクリーン
	private string IM_FULLSCREEN_ID_1;					// スポットID フルスクリーン
	private string IM_BANNER_TOP_ID;					// スポットID バナー
	private string IM_BANNER_BOTTOM_ID;					// スポットID バナー
	/// <summary>
	/// Indexes into IM_VIEW_POS_H: 0 is left, 1 is center, 2 is right. Any other value makes the
	/// first banner show throw an index error.
	/// </summary>
	private int IM_BANNER_POS_H_TOP;
	private int IM_BANNER_POS_H_BOTTOM;
	private string IM_TEXTPOPUP_ID;						// ソットID テキスト
	private string IM_NATIVE_ID_0;						// スポットID ネイティブ
	private string IM_NATIVE_ID_1;						// スポットID ネイティブ
	private string IM_NATIVE_ID_2;						// スポットID ネイティブ
	/// <summary>
	/// Inspector-set Android IDs. They are read only by SetID on the Android platform; every other
	/// platform uses the _iOS set.
	/// </summary>
	public string IM_MEDIA_ID_ANDROID;					// imobileメディアID
	public string IM_INTERSTITIAL_ID_0_ANDROID;			// スポットID インタースティシャル
	public string IM_INTERSTITIAL_ID_1_ANDROID;			// スポットID インタースティシャル
	public string IM_FULLSCREEN_ID_0_ANDROID;			// スポットID フルスクリーン
	public string IM_FULLSCREEN_ID_1_ANDROID;			// スポットID フルスクリーン
	public string IM_BANNER_TOP_ID_ANDROID;				// スポットID バナー
	public string IM_BANNER_BOTTOM_ID_ANDROID;			// スポットID バナー
	public int IM_BANNER_POS_H_TOP_ANDROID;
	public int IM_BANNER_POS_H_BOTTOM_ANDROID;
	public string IM_TEXTPOPUP_ID_ANDROID;				// ソットID テキスト
	public string IM_NATIVE_ID_0_ANDROID;				// スポットID ネイティブ
	public string IM_NATIVE_ID_1_ANDROID;				// スポットID ネイティブ
	public string IM_NATIVE_ID_2_ANDROID;				// スポットID ネイティブ
	public string IM_MEDIA_ID_iOS;						// imobileメディアID
	public string IM_INTERSTITIAL_ID_0_iOS;				// スポットID インタースティシャル
	public string IM_INTERSTITIAL_ID_1_iOS;				// スポットID インタースティシャル
	public string IM_FULLSCREEN_ID_0_iOS;				// スポットID フルスクリーン
	public string IM_FULLSCREEN_ID_1_iOS;				// スポットID フルスクリーン
	public string IM_BANNER_TOP_ID_iOS;					// スポットID バナー
	public string IM_BANNER_BOTTOM_ID_iOS;				// スポットID バナー
	public int IM_BANNER_POS_H_TOP_iOS;
	public int IM_BANNER_POS_H_BOTTOM_iOS;
	public string IM_TEXTPOPUP_ID_iOS;					// ソットID テキスト
	public string IM_NATIVE_ID_0_iOS;					// スポットID ネイティブ
	public string IM_NATIVE_ID_1_iOS;					// スポットID ネイティブ
	public string IM_NATIVE_ID_2_iOS;					// スポットID ネイティブ
	/// <summary>
	/// Passed unchanged to every i-mobile register call for both platforms.
	/// </summary>
	public string IM_PUBLISHER_ID = "YOUR_IM_PUBLISHER_ID";	// パブリッシャーID:どの端末でも同値

	/// <summary>
	/// View handles returned by the SDK when a banner is first shown. Later show and hide calls
	/// pass these to setVisibility.
	/// </summary>
	private int imBannerViewIdTop = 1;					// バナー表示のID TOP
	private int imBannerViewIdBottom = 1;				// バナー表示のID BOTTOM
	/// <summary>
	/// Horizontal alignments picked by IM_BANNER_POS_H_TOP and IM_BANNER_POS_H_BOTTOM when a banner
	/// view is created.
	/// </summary>
	private IMobileSdkAdsUnityPlugin.AdAlignPosition[] IM_VIEW_POS_H = new IMobileSdkAdsUnityPlugin.AdAlignPosition[]
	{
		IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT ,
		IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER ,
		IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT
	};

	/// <summary>
	/// Set once, on the first request to show an i-mobile banner. Until then ShowImBanner ignores
	/// hide requests and delays the first show by one second.
	/// </summary>
	private bool imShowBanner = false;					// バナーの初回表示処理を行ったか
	/// <summary>
	/// Starts false, so the first ShowInterstitial or ShowFullScreen call shows the text popup
	/// instead. Nothing in this class resets it, so every later call goes to the real interstitial.
	/// </summary>
	private bool isShowTextPopUp = false;				// 現在表示しているテキストポップアップが有効か

	/// <summary>
	/// Per-slot state for native slots 0 to 2. These are structs held in fields, so the request
	/// callbacks write through this object; copying one into a local would drop those writes.
	/// </summary>
	public NATIVE_AD_PARAM imNativeAdParam_0;			// ネイティブ広告0のパラメータ
	public NATIVE_AD_PARAM imNativeAdParam_1;			// ネイティブ広告1のパラメータ
	public NATIVE_AD_PARAM imNativeAdParam_2;			// ネイティブ広告2のパラメータ
	/// <summary>
	/// Holds whichever native ad loaded last. It is overwritten by each slot's callback before that
	/// slot's click listeners are attached.
	/// </summary>
	private IMobileNativeAdObject mCurrentResultNativeAdDataForGameObject;	// ネイティブ広告情報群

	/// <summary>
	/// Replacement images for house ads. The English set is used only when IsEnglishLanguage is
	/// true, and each array's length sets how far the rotation index runs before wrapping.
	/// </summary>
	public Texture2D[] imNativeHouseAd;					// 自社広告差し替え用テクスチャ(日本語)
	public Texture2D[] imNativeHouseAdEn;				// 自社広告差し替え用テクスチャ(英語)
	/// <summary>
	/// Rotation index shared by all three native slots. Each house-ad show advances it, so two
	/// slots shown in a row get different games.
	/// </summary>
	private int imNativeHouseAdNo = 0;					// 差し替えている広告の番号

	/// <summary>
	/// One row per house-ad game. Column 0 is read when IsEnglishLanguage is true and column 1
	/// otherwise; the row is chosen by imNativeHouseAdNo.
	/// </summary>
	private string[,] IM_NATIVE_HOUSE_AD_TITLE = new string[,]
	{
		{"消しゴム落とし","消しゴム落とし"} ,
		{"消しゴムパーティ","消しゴムパーティ"} ,
		{"定規バトル","定規バトル"} ,
		{"机でGOLF","机でGOLF"} ,
		{"机で卓球","机で卓球"} ,
		{"チョークダッシュDX","チョークダッシュDX"} ,
		{"ねぇ、かして。","ねぇ、かして。"} ,
		{"世界の中心で回る","世界の中心で回る"}
	};
	/// <summary>
	/// Descriptions laid out like IM_NATIVE_HOUSE_AD_TITLE, with rows in the same game order so a
	/// title and its text stay paired.
	/// </summary>
	private string[,] IM_NATIVE_HOUSE_AD_DESC = new string[,]
	{
		{"弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！",
		 "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！"} ,
		{"あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！ 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！",
		 "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！ 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！"} ,
		{"消しゴム落としのスピンオフ企画！ 定規戦争や定規落としがアプリに！ 今度は定規でハチャメチャバトル！！",
		 "消しゴム落としのスピンオフ企画！ 定規戦争や定規落としがアプリに！ 今度は定規でハチャメチャバトル！！"} ,
		{"懐かしい学校の机でのゴルフ遊びがスマホアプリになって登場！！",
		 "懐かしい学校の机でのゴルフ遊びがスマホアプリになって登場！！"} ,
		{"学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。 まったく新しい卓球アプリが新登場！！",
		 "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。 まったく新しい卓球アプリが新登場！！"} ,
		{"あのチョークダッシュがデラックスになって帰ってきた！ チョークで道を作る直感アクション！",
		 "あのチョークダッシュがデラックスになって帰ってきた！ チョークで道を作る直感アクション！"} ,
		{"定規を弾いて、跳ばして、彼女の元へ定規を届けよう！",
		 "定規を弾いて、跳ばして、彼女の元へ定規を届けよう！"} ,
		{"スイッチを押すとクリア！ 手軽に簡単に誰でもできるアクションパズルが登場！！",
		 "スイッチを押すとクリア！ 手軽に簡単に誰でもできるアクションパズルが登場！！"}
	};
	/// <summary>
	/// Store targets in the same row order as the title and description tables. Each one becomes
	/// the house ad's click target through SetHouseAdClickListener.
	/// </summary>
	private string[] IM_NATIVE_HOUSE_AD_URL = new string[]
	{
		"market://details?id=com.example.droperaser&hl=ja" ,
		"market://details?id=com.example.eraserparty&hl=ja" ,
		"market://details?id=com.example.rulerbattle&hl=jp" ,
		"market://details?id=com.example.golfondesk&hl=jp" ,
		"market://details?id=com.example.tabletennisondesk&hl=jp" ,
		"market://details?id=com.example.chalkdashdx&hl=jp" ,
		"market://details?id=com.example.pleaselendtome&hl=ja" ,
		"market://details?id=com.example.turnworldcenter&hl=ja"
	};

	/// <summary>
	/// Whether the top or bottom i-mobile banner view has been created. Before that, showing
	/// creates the view; after that, show and hide only toggle its visibility.
	/// </summary>
	private bool isBannerTopInit = false;
	private bool isBannerBottomInit = false;
	/// <summary>
	/// PlayerPrefs keys: the flag is 1 after a successful watch, and the time holds
	/// DateTime.ToBinary as a string.
	/// </summary>
	private string VIDEO_AD_FLG = "MOVIE_AD_FLG";						// 動画広告を見たかどうかの状態を保存するキー
	private string VIDEO_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";			// 動画広告を見た時間を保存するキー
	/// <summary>
	/// Cooldown in seconds, measured from the last successful rewarded video, before the next one
	/// may play unless the caller passes _limitless.
	/// </summary>
	private double VIDEO_TIME_SPAN = 60f;								// 動画広告を見れるかどうかを行う時間
	/// <summary>
	/// Name used both to create the Tapjoy placement and to recognise its events in the placement
	/// handlers.
	/// </summary>
	private string TAPJOY_OFFERWALL_PLACEMENT_NAME = "OfferWall";		// オファーウォールのプレースメント名

	/// <summary>
	/// Decided once in Awake from Application.internetReachability. If the device starts offline,
	/// IsAdActive stays false for the rest of the run.
	/// </summary>
	private bool IsCanNetwork = true;

	//動画をいつでも見れるポイント
	public const int POINT_VIDEO_AD = 100;

	// 完全動画広告の視聴完了コールバック
	public delegate void CompleteVideoAdCallBack( bool _success );
	/// <summary>
	/// Caller's handler for the current video. CompleteVideoAd calls it once and clears it.
	/// </summary>
	private CompleteVideoAdCallBack completeVideoAdCallBack = null;

	// maio
	private string MAIO_ID;
	/// <summary>
	/// maio media IDs per platform. SetID copies one of them into MAIO_ID, which Start passes to
	/// InitMaio.
	/// </summary>
	public string MAIO_ID_ANDROID;									// maioメディアID
	public string MAIO_ID_iOS;										// maioメディアID
	/// <summary>
	/// Sent to the maio bridge through SetMaioAdTestMode right after InitMaio.
	/// </summary>
	public bool MAIO_TEST_MODE;										// maioテストユニットID

	// tapjoy
	public delegate void TapjoyCallMethod( int _point );
	/// <summary>
	/// Set by HandleConnectSuccess. GetRewardPoint and the balance handler return early until it is
	/// true.
	/// </summary>
	private bool tapjoyConnected = false;
	private TJPlacement tapjoyOfferWall = null;
	private TapjoyCallMethod tapjoyCallMethod = null;	// タップジョイポイントの獲得終了時に呼ぶ関数
	/// <summary>
	/// True from a positive balance until HandleSpendCurrencyResponse. While it is set,
	/// GetRewardPoint sends no new balance request. If the spend fails, nothing in this class
	/// clears it.
	/// </summary>
	private bool taojoyRewardPointRequestWait  = false;

	// applovin
	private AppLovin myApplovin;
	/// <summary>
	/// Set by the reward-approved event and consumed, then reset, when the rewarded ad is hidden.
	/// This lets a video closed without approval report failure.
	/// </summary>
	private bool appLovinRewardApproved = false;		// 報酬が承認されたか

	// admob
	public string FDP_UNIT_ID_ANDROID;					// マネタイズポイント
	/// <summary>
	/// Only the Android unit IDs are read by the AdMob request methods below.
	/// </summary>
	public string FDP_UNIT_ID_IOS;						// マネタイズポイント
	private BannerView adMobBannerView;
	private InterstitialAd adMobInterstitialAd;
	public string FDP_UNIT_INST_ID_ANDROID;				// マネタイズポイント
	public string FDP_UNIT_INST_ID_IOS;					// マネタイズポイント


	// アプリケーションが終了する前のダイアログ表示関連
	public AppQuitDialog appQuitDialog;



	/// <summary> 常にアタッチされている状態とする </summary>
	public static AdManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Runs before Start on every copy. The duplicate check comes last, so a copy that is about to
	/// be destroyed still runs SetID and the network check.
	/// </summary>
	void Awake()
	{
		// Must come before Start, which registers spots with the IDs chosen here.
		SetID();

		// ネットワークの状況を調べる
		// ネットワークには到達不可
		// キャリアデータネットワーク経由で到達可能
		// Wifiまたはケーブル経由で到達可能
		switch( Application.internetReachability )
		{
		// Unreachable at launch makes IsAdActive false, so Start skips all SDK setup and every ad
		// call returns early.
		case NetworkReachability.NotReachable :
			Debug.Log( "ネットワークには到達不可" );
			IsCanNetwork = false;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork :
			Debug.Log( "キャリアデータネットワーク経由で到達可能" );
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork :
			Debug.Log( "Wifiまたはケーブル経由で到達可能" );
			break;
		}

		// First manager wins and is kept across scene loads.
		if (null == instance) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);			// 常にアタッチされている状態とする
		} else {
			// A copy placed in a later scene removes its whole GameObject. Its OnDestroy then
			// skips cleanup because it is not the instance.
			if (this != instance) {
				Destroy (this.gameObject);
			}
		}
	}

	/// <summary>
	/// 広告IDのセット
	/// </summary>
	private void SetID()
	{
		// Any platform other than Android, including the editor, gets the iOS IDs.
		if ( Application.platform == RuntimePlatform.Android )
		{
			IM_MEDIA_ID				= IM_MEDIA_ID_ANDROID;
			IM_INTERSTITIAL_ID_0	= IM_INTERSTITIAL_ID_0_ANDROID;
			IM_INTERSTITIAL_ID_1	= IM_INTERSTITIAL_ID_1_ANDROID;
			IM_FULLSCREEN_ID_0		= IM_FULLSCREEN_ID_0_ANDROID;
			IM_FULLSCREEN_ID_1		= IM_FULLSCREEN_ID_1_ANDROID;
			IM_BANNER_TOP_ID		= IM_BANNER_TOP_ID_ANDROID;
			IM_BANNER_BOTTOM_ID		= IM_BANNER_BOTTOM_ID_ANDROID;
			IM_BANNER_POS_H_TOP		= IM_BANNER_POS_H_TOP_ANDROID;
			IM_BANNER_POS_H_BOTTOM	= IM_BANNER_POS_H_BOTTOM_ANDROID;
			IM_TEXTPOPUP_ID			= IM_TEXTPOPUP_ID_ANDROID;
			IM_NATIVE_ID_0			= IM_NATIVE_ID_0_ANDROID;
			IM_NATIVE_ID_1			= IM_NATIVE_ID_1_ANDROID;
			IM_NATIVE_ID_2			= IM_NATIVE_ID_2_ANDROID;
			MAIO_ID					= MAIO_ID_ANDROID;
		}
		else
		{
			IM_MEDIA_ID				= IM_MEDIA_ID_iOS;
			IM_INTERSTITIAL_ID_0	= IM_INTERSTITIAL_ID_0_iOS;
			IM_INTERSTITIAL_ID_1	= IM_INTERSTITIAL_ID_1_iOS;
			IM_FULLSCREEN_ID_0		= IM_FULLSCREEN_ID_0_iOS;
			IM_FULLSCREEN_ID_1		= IM_FULLSCREEN_ID_1_iOS;
			IM_BANNER_TOP_ID		= IM_BANNER_TOP_ID_iOS;
			IM_BANNER_BOTTOM_ID		= IM_BANNER_BOTTOM_ID_iOS;
			IM_BANNER_POS_H_TOP		= IM_BANNER_POS_H_TOP_iOS;
			IM_BANNER_POS_H_BOTTOM	= IM_BANNER_POS_H_BOTTOM_iOS;
			IM_TEXTPOPUP_ID			= IM_TEXTPOPUP_ID_iOS;
			IM_NATIVE_ID_0			= IM_NATIVE_ID_0_iOS;
			IM_NATIVE_ID_1			= IM_NATIVE_ID_1_iOS;
			IM_NATIVE_ID_2			= IM_NATIVE_ID_2_iOS;
			MAIO_ID					= MAIO_ID_iOS;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// SDK setup happens only if the device had a network in Awake, and Start runs once on the
		// kept instance.
		if ( IsCanNetwork )
		{

			// Each spot ID must be registered with the publisher and media IDs before start or
			// show is called for it.
			IMobileSdkAdsUnityPlugin.register(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_INTERSTITIAL_ID_0);

			IMobileSdkAdsUnityPlugin.register(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_INTERSTITIAL_ID_1);

			IMobileSdkAdsUnityPlugin.registerInline(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_BANNER_TOP_ID);

			IMobileSdkAdsUnityPlugin.registerInline(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_BANNER_BOTTOM_ID);

			IMobileSdkAdsUnityPlugin.registerFullScreen(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_FULLSCREEN_ID_0);

			IMobileSdkAdsUnityPlugin.registerFullScreen(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_FULLSCREEN_ID_1);

			IMobileSdkAdsUnityPlugin.registerFullScreen(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_TEXTPOPUP_ID);
			
			IMobileSdkAdsUnityPlugin.registerInline(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_NATIVE_ID_0);

			IMobileSdkAdsUnityPlugin.registerInline(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_NATIVE_ID_1);

			IMobileSdkAdsUnityPlugin.registerInline(
									IM_PUBLISHER_ID,
									IM_MEDIA_ID,
									IM_NATIVE_ID_2);

			// Gives the SDK this GameObject's name so that spot events can reach the imobileSdkAds
			// handler methods here.
			IMobileSdkAdsUnityPlugin.addObserver( gameObject.name );

			// Begins loading each registered spot. The two full-screen spots are registered above
			// but not listed here.
			IMobileSdkAdsUnityPlugin.start( IM_INTERSTITIAL_ID_0 );
			IMobileSdkAdsUnityPlugin.start( IM_INTERSTITIAL_ID_1 );
			IMobileSdkAdsUnityPlugin.start( IM_BANNER_TOP_ID );
			IMobileSdkAdsUnityPlugin.start( IM_BANNER_BOTTOM_ID );
			IMobileSdkAdsUnityPlugin.start( IM_TEXTPOPUP_ID );
			IMobileSdkAdsUnityPlugin.start( IM_NATIVE_ID_0 );
			IMobileSdkAdsUnityPlugin.start( IM_NATIVE_ID_1 );
			IMobileSdkAdsUnityPlugin.start( IM_NATIVE_ID_2 );

			// maio
			isAdInit = true;
			// isAdInit is set just before this, because InitMaio returns early through IsAdActive
			// while the flag is still false.
			InitMaio ( MAIO_ID , gameObject.name );
			SetMaioAdTestMode ( MAIO_TEST_MODE );

			// tapjoy
			Tapjoy.OnConnectSuccess += HandleConnectSuccess;
			// These subscriptions are removed in OnDestroy under the same instance and isAdInit
			// condition, so they are not left attached to a destroyed manager.
			Tapjoy.OnConnectFailure += HandleConnectFailure;
			TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
			TJPlacement.OnContentReady += HandlePlacementContentReady;
			TJPlacement.OnContentShow += HandlePlacementContentShow;
			TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
			TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest += HandleOnRewardRequest;
			// Set up the other Tapjoy delegates
			Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
			Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
			Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
			Tapjoy.OnVideoStart += HandleVideoStart;
			Tapjoy.OnVideoError += HandleVideoError;
			Tapjoy.OnVideoComplete += HandleVideoComplete;

			// applovin
			AppLovin.InitializeSdk ();
			// Events for this name are handled by onAppLovinEventReceived. The first rewarded ad
			// is preloaded here, and each later one is loaded after the previous is hidden.
			AppLovin.SetUnityAdListener( gameObject.name );
			AppLovin.LoadRewardedInterstitial();

			// admob
			AdMobRequestBanner ();
			// Creates and loads the AdMob bottom banner and interstitial at start, so
			// ShowAdMobBanner and ShowAdMobInterstitial have objects to work with.
			AdMobRequestInterstitial ();

			isAdInit = true;
		}

		// Sits outside the network branch, so the quit dialog receives the Japanese house-ad
		// images and targets even when offline.
		appQuitDialog.SetHouseAdData ( imNativeHouseAd , IM_NATIVE_HOUSE_AD_URL );
	}

	/// <summary>
	/// ゲーム終了時
	/// </summary>
	void OnDestroy()
	{
		// Only the kept instance that completed SDK setup unsubscribes, which matches the
		// subscriptions made in Start.
		if ( this == instance && isAdInit )
		{
			// tapjoy
			Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
			Tapjoy.OnConnectFailure -= HandleConnectFailure;
			TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
			TJPlacement.OnContentReady -= HandlePlacementContentReady;
			TJPlacement.OnContentShow -= HandlePlacementContentShow;
			TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
			TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
			// Set up the other Tapjoy delegates
			Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
			Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
			Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
			Tapjoy.OnVideoStart -= HandleVideoStart;
			Tapjoy.OnVideoError -= HandleVideoError;
			Tapjoy.OnVideoComplete -= HandleVideoComplete;

			// admob
			if ( adMobBannerView != null ) {
				// Releases the AdMob banner and interstitial created in Start.
				adMobBannerView.Destroy();
			}
			if ( adMobInterstitialAd != null ) {
				adMobInterstitialAd.Destroy();
			}
		}
	}

	/// <summary>
	/// //バナー広告
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_show"></param>
	public void ShowBanner( BANNER_POS _pos , bool _show = true )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// TOP and MIDDLE go to the i-mobile banner code; BOTTOM toggles the AdMob banner.
		if (BANNER_POS.BOTTOM != _pos)
		{
			ShowImBanner ( _pos , _show );
		}
		else
		{
			if ( _show )
			{
				ShowAdMobBanner();
				Debug.Log( "バナー表示 ==============" );
			}
			else
			{
				HideAdMobBanner();
				Debug.Log( "============== バナー非表示" );
			}
		}
	}

	/// <summary>
	/// インタースティシャル
	/// </summary>
	/// <param name="_no"></param>
	public void ShowInterstitial( int _no )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// The first call of the session shows the text popup instead of an interstitial, and it
		// also sets the flag. So call 1 shows the popup, and calls 2 and later show interstitial
		// _no.
		if ( !isShowTextPopUp )
		{
			ShowiMobileTextPopUp ();
		}
		else
		{
			ShowImInterstitial ( _no );
		}
	}

	/// <summary>
	/// フルスクリーン広告
	/// </summary>
	/// <param name="_no"></param>
	public void ShowFullScreen( int _no = 0 )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// Uses the same popup gate as ShowInterstitial. After the first call it goes to the
		// counted AdMob interstitial, and _no is not read.
		if ( !isShowTextPopUp )
		{
			ShowiMobileTextPopUp ();
		}
		else
		{
			ShowAdMobInterstitial();
		}
	}

	/// <summary>
	/// インタースティシャル
	/// </summary>
	/// <param name="_no"></param>
	public void ShowImInterstitial( int _no = 0 )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// Any number other than 1 shows spot 0. For example, _no = 5 shows interstitial 0.
		switch( _no )
		{
			case 0 :
				IMobileSdkAdsUnityPlugin.show( IM_INTERSTITIAL_ID_0 );
				break;
			case 1 :
				IMobileSdkAdsUnityPlugin.show( IM_INTERSTITIAL_ID_1 );
				break;
			default :
				IMobileSdkAdsUnityPlugin.show( IM_INTERSTITIAL_ID_0 );
				break;
		}
	}

	/// <summary>
	/// フルスクリーン広告
	/// </summary>
	/// <param name="_no"></param>
	public void ShowImFullScreen( int _no = 0 )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		switch( _no )
		{
			case 0 :
				IMobileSdkAdsUnityPlugin.show( IM_FULLSCREEN_ID_0 );
				break;
			case 1 :
				IMobileSdkAdsUnityPlugin.show( IM_FULLSCREEN_ID_1 );
				break;
			default :
				IMobileSdkAdsUnityPlugin.show( IM_FULLSCREEN_ID_0 );
				break;
		}
	}

	/// <summary>
	/// バナー広告
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_show"></param>
	public void ShowImBanner( BANNER_POS _pos , bool _show = true )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// Before any banner has been shown, hide requests are ignored. The first show request is
		// handed to a coroutine that waits one second.
		if ( !imShowBanner )
		{
			if ( _show )
			{
				// The flag is set before the coroutine starts, so when the coroutine calls back in
				// it skips this gate and reaches the per-position code.
				imShowBanner = true;
				StartCoroutine ( _ShowImBanner ( _pos , _show ) );
			}
			return;
		}

		// Only TOP and BOTTOM are handled below. A MIDDLE request passes the gate but matches
		// neither branch, so nothing is shown.
		if ( _pos == BANNER_POS.TOP )
		{
			if (isBannerTopInit == false)
			{
				if (_show == true)
				{
					// The first show creates the view and returns its handle.
					// IsVerticallyLongAspectRatio(5,8) is passed as the last argument.
					imBannerViewIdTop = IMobileSdkAdsUnityPlugin.show(
						IM_BANNER_TOP_ID ,
						IMobileSdkAdsUnityPlugin.AdType.MEDIATION ,
						IM_VIEW_POS_H[ IM_BANNER_POS_H_TOP ],
						IMobileSdkAdsUnityPlugin.AdValignPosition.TOP,
						IsVerticallyLongAspectRatio(5,8)
			               );
					isBannerTopInit = true;
				}
			}
			else
			{
				// Once the view exists, both show and hide become visibility changes on the stored
				// handle.
				IMobileSdkAdsUnityPlugin.setVisibility(imBannerViewIdTop, _show);
			}
		}
		else if ( _pos == BANNER_POS.BOTTOM )
		{
			if (isBannerBottomInit == false)
			{
				if (_show == true)
				{
					imBannerViewIdBottom = IMobileSdkAdsUnityPlugin.show(
						IM_BANNER_BOTTOM_ID ,
						IMobileSdkAdsUnityPlugin.AdType.MEDIATION ,
						IM_VIEW_POS_H[ IM_BANNER_POS_H_BOTTOM ],
						IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM,
						IsVerticallyLongAspectRatio(5,8)
					);
					isBannerBottomInit = true;
				}
			}
			else
			{
				IMobileSdkAdsUnityPlugin.setVisibility(imBannerViewIdBottom, _show);
			}
		}
	}

	// バナー広告を遅延処理を挟んで表示
	public IEnumerator _ShowImBanner ( BANNER_POS _pos , bool _show = true )
	{
		// バナーを表示する前に遅延させて起動途中の非同期通信とバナー表示が重ならない様にする
		yield return new WaitForSeconds( 1.0f );
		// Re-enters ShowImBanner with imShowBanner already true, so this call does the real show.
		ShowImBanner ( _pos , _show );
	}

	/// <summary>
	/// imobileのテキストポップアップ広告を表示
	/// </summary>
	public void ShowiMobileTextPopUp()
	{
		if ( !IsAdActive () )
		{
			return;
		}

		IMobileSdkAdsUnityPlugin.show( IM_TEXTPOPUP_ID );
		// Set after the show call, so every later ShowInterstitial and ShowFullScreen call skips
		// the popup.
		isShowTextPopUp = true;
	}

	/// <summary>
	/// imobileネイティブ広告を表示
	/// </summary>
	/// <param name="_no"></param>
	/// <param name="_show"></param>
	public void ShowNativeAd( int _no = 0 , bool _show = true )
	{
		// A slot whose i-mobile ad has loaded shows that ad. Otherwise, a show request fills the
		// slot with the next house ad first; a hide request skips the fill and just hides.
		switch( _no )
		{
		case 0 :
			if ( imNativeAdParam_0.isAdInit )
			{
				imNativeAdParam_0.adObj.Show ( _show , true );
			}
			else
			{
				// 自社広告の表示
				if ( _show )
				{
					if ( imNativeAdParam_0.adObj.adTitle != null )
					{
						// The same house-ad index picks the title, description, image and click
						// target, so all four describe one game.
						imNativeAdParam_0.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ];
					}
					if ( imNativeAdParam_0.adObj.adDescription != null )
					{
						imNativeAdParam_0.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ];
					}
					if ( IsEnglishLanguage () )
					{
						if ( imNativeAdParam_0.adObj.adTex != null )
						{
							imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAdEn[ imNativeHouseAdNo ];
						}
						imNativeAdParam_0.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						// Example with 8 images: index 7 advances to (7+1) % 8 = 0, and the
						// rotation starts over.
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAdEn.Length;
					}
					else
					{
						if ( imNativeAdParam_0.adObj.adTex != null )
						{
							imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAd[ imNativeHouseAdNo ];
						}
						imNativeAdParam_0.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAd.Length;
					}
				}
				// Runs for both show and hide in the house-ad path. The second argument is true
				// only for slot 0.
				imNativeAdParam_0.adObj.Show ( _show , true );
			}
			break;
		case 1 :
			if ( imNativeAdParam_1.isAdInit )
			{
				imNativeAdParam_1.adObj.Show ( _show , false );
			}
			else
			{
				// 自社広告の表示
				if ( _show )
				{
					if ( imNativeAdParam_1.adObj.adTitle != null )
					{
						imNativeAdParam_1.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ];
					}
					if ( imNativeAdParam_1.adObj.adDescription != null )
					{
						imNativeAdParam_1.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ];
					}
					if ( IsEnglishLanguage () )
					{
						if ( imNativeAdParam_1.adObj.adTex != null )
						{
							imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAdEn[ imNativeHouseAdNo ];
						}
						imNativeAdParam_1.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAdEn.Length;
					}
					else
					{
						if ( imNativeAdParam_1.adObj.adTex != null )
						{
							imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAd[ imNativeHouseAdNo ];
						}
						imNativeAdParam_1.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAd.Length;
					}
				}
				imNativeAdParam_1.adObj.Show ( _show , false );
			}
			break;
		case 2 :
			if ( imNativeAdParam_2.isAdInit )
			{
				imNativeAdParam_2.adObj.Show ( _show , false );
			}
			else
			{
				// 自社広告の表示
				if ( _show )
				{
					if ( imNativeAdParam_2.adObj.adTitle != null )
					{
						// Slot 2 has no separate title line: the title is put inside 【】 at the
						// front of the description instead.
						imNativeAdParam_2.adObj.adTitle.text = string.Empty;
					}
					if ( imNativeAdParam_2.adObj.adDescription != null )
					{
						imNativeAdParam_2.adObj.adDescription.text = "【" + IM_NATIVE_HOUSE_AD_TITLE[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ] + "】" + IM_NATIVE_HOUSE_AD_DESC[ imNativeHouseAdNo , IsEnglishLanguage()?0:1 ];
					}
					if ( IsEnglishLanguage () )
					{
						if ( imNativeAdParam_2.adObj.adTex != null )
						{
							imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAdEn[ imNativeHouseAdNo ];
						}
						imNativeAdParam_2.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAdEn.Length;
					}
					else
					{
						if ( imNativeAdParam_2.adObj.adTex != null )
						{
							imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAd[ imNativeHouseAdNo ];
						}
						imNativeAdParam_2.adObj.SetHouseAdClickListener ( IM_NATIVE_HOUSE_AD_URL[ imNativeHouseAdNo ] );
						imNativeHouseAdNo = ( imNativeHouseAdNo + 1 ) % imNativeHouseAd.Length;
					}
				}
				imNativeAdParam_2.adObj.Show ( _show , false );
			}
			break;
		}
	}

	/// <summary>
	/// ネイティブ広告の情報をリクエスト
	/// </summary>
	/// <param name="_no"></param>
	public void RequestNativeAd( int _no )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// Each slot requests data only once, guarded by isAdRequest. Repeat calls do nothing, and
		// retries happen only through imobileSdkAdsSpotDidFail.
		switch( _no )
		{
		case 0 :
			if ( imNativeAdParam_0.isAdRequest == false )
			{
				// The callback is stored in the slot struct so that imobileSdkAdsSpotDidFail can
				// reuse it when it requests the ad again.
				imNativeAdParam_0.imAdCallBack = delegate( IMobileNativeAdObject[] adArray )
				{
					// The first result is stored even when it is null. A null first entry leaves
					// isAdInit false, so the slot keeps showing house ads.
					imNativeAdParam_0.adData = adArray[0];
					if ( adArray[0] != null )
					{
						// 広告あり
						if ( imNativeAdParam_0.adObj.adTitle != null )
						{
							// Titles longer than 18 characters are cut to 15 plus " …". For
							// example, a 20-character title becomes its first 15 characters plus "
							// …", while an 18-character title is kept whole.
							imNativeAdParam_0.adObj.adTitle.text = (imNativeAdParam_0.adData.AdTitle.Length>18)?
								imNativeAdParam_0.adData.AdTitle.Remove(15,(imNativeAdParam_0.adData.AdTitle.Length-15)) + " …" :
								imNativeAdParam_0.adData.AdTitle;
						}
						if ( imNativeAdParam_0.adObj.adDescription != null )
						{
							imNativeAdParam_0.adObj.adDescription.text = imNativeAdParam_0.adData.AdDescription;
						}
						if ( imNativeAdParam_0.adObj.adTex != null )
						{
							imNativeAdParam_0.adObj.adTex.texture = imNativeAdParam_0.adData.AdImage;
						}
						
						// ImobileのNative広告でのみ記載
						mCurrentResultNativeAdDataForGameObject = imNativeAdParam_0.adData;
						// Slot 0 makes both its button and its image clickable; slots 1 and 2
						// attach only the image.
						mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adButton.gameObject);
						mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adTex.gameObject);
						
						// Set last, after the UI is filled, so ShowNativeAd switches from house
						// ads to this ad only once the content is in place.
						imNativeAdParam_0.isAdInit = true;
					}
				};
				IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_0, imNativeAdParam_0.imAdCallBack , false );
				// Marked as requested right after the call, so a second RequestNativeAd does not
				// start another request.
				imNativeAdParam_0.isAdRequest = true;
			}
			break;
		case 1 :
			if ( imNativeAdParam_1.isAdRequest == false )
			{
				imNativeAdParam_1.imAdCallBack = delegate( IMobileNativeAdObject[] adArray )
				{
					imNativeAdParam_1.adData = adArray[0];
					if ( adArray[0] != null )
					{
						// 広告あり
						if ( imNativeAdParam_1.adObj.adTitle != null )
						{
							imNativeAdParam_1.adObj.adTitle.text = (imNativeAdParam_1.adData.AdTitle.Length>18)?
								imNativeAdParam_1.adData.AdTitle.Remove(15,(imNativeAdParam_1.adData.AdTitle.Length-15)) + " …" :
								imNativeAdParam_1.adData.AdTitle;
						}
						if ( imNativeAdParam_1.adObj.adDescription != null )
						{
							imNativeAdParam_1.adObj.adDescription.text = imNativeAdParam_1.adData.AdDescription;
						}
						if ( imNativeAdParam_1.adObj.adTex != null )
						{
							imNativeAdParam_1.adObj.adTex.texture = imNativeAdParam_1.adData.AdImage;
						}

						// ImobileのNative広告でのみ記載
						mCurrentResultNativeAdDataForGameObject = imNativeAdParam_1.adData;
						mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_1.adObj.adTex.gameObject);

						imNativeAdParam_1.isAdInit = true;
					}
				};
				IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_1, imNativeAdParam_1.imAdCallBack , false );
				imNativeAdParam_1.isAdRequest = true;
			}
			break;
		case 2 :
			if ( imNativeAdParam_2.isAdRequest == false )
			{
				imNativeAdParam_2.imAdCallBack = delegate( IMobileNativeAdObject[] adArray )
				{
					imNativeAdParam_2.adData = adArray[0];
					if ( adArray[0] != null )
					{
						// 広告あり
						if ( imNativeAdParam_2.adObj.adTitle != null )
						{
							// Slot 2 truncates more tightly: titles over 10 characters keep 7 plus
							// " ・・・". For example, 12 characters become 7 plus " ・・・".
							imNativeAdParam_2.adObj.adTitle.text = (imNativeAdParam_2.adData.AdTitle.Length>10)?
								imNativeAdParam_2.adData.AdTitle.Remove(7,(imNativeAdParam_2.adData.AdTitle.Length-7)) + " ・・・" :
								imNativeAdParam_2.adData.AdTitle;
						}
						if ( imNativeAdParam_2.adObj.adDescription != null )
						{
							imNativeAdParam_2.adObj.adDescription.text = imNativeAdParam_2.adData.AdDescription;
						}
						if ( imNativeAdParam_2.adObj.adTex != null )
						{
							imNativeAdParam_2.adObj.adTex.texture = imNativeAdParam_2.adData.AdImage;
						}

						// ImobileのNative広告でのみ記載
						mCurrentResultNativeAdDataForGameObject = imNativeAdParam_2.adData;
						mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_2.adObj.adTex.gameObject);

						imNativeAdParam_2.isAdInit = true;
					}
				};
				IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_2, imNativeAdParam_2.imAdCallBack , false );
				imNativeAdParam_2.isAdRequest = true;
			}
			break;
		}
	}

	/// <summary>
	/// ネイティブ広告を表示しているか
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public bool IsShowNativeAd( int _no )
	{
		// Reports whether the slot's GameObject is active, whether it is showing a real ad or a
		// house ad. Unknown slot numbers give false.
		switch( _no )
		{
		case 0 :
			return imNativeAdParam_0.adObj.gameObject.activeSelf;
		case 1 :
			return imNativeAdParam_1.adObj.gameObject.activeSelf;
		case 2 :
			return imNativeAdParam_2.adObj.gameObject.activeSelf;
		}
		return false;
	}

	/// <summary>
	/// True only after the slot's request callback received a non-null ad. Unknown slot numbers
	/// give false.
	/// </summary>
	public bool IsLoadNativeAd( int _no )
	{
		switch( _no )
		{
		case 0 :
			return imNativeAdParam_0.isAdInit;
		case 1 :
			return imNativeAdParam_1.isAdInit;
		case 2 :
			return imNativeAdParam_2.isAdInit;
		}
		return false;
	}

	/// <summary>
	/// Hands the callback to slot 0's NativeAdManager. NativeLoadStart2 and NativeLoadStart3 do the
	/// same for slots 1 and 2.
	/// </summary>
	public void NativeLoadStart( System.Action _callBack )
	{
		imNativeAdParam_0.adObj.LoadStart ( _callBack );
	}

	public void NativeLoadStart2( System.Action _callBack )
	{
		imNativeAdParam_1.adObj.LoadStart ( _callBack );
	}

	public void NativeLoadStart3( System.Action _callBack )
	{
		imNativeAdParam_2.adObj.LoadStart ( _callBack );
	}

	// imobile Spot Callback
	// SpotをReadyにした際に呼ばれます。
	private void imobileSdkAdsSpotDidReady(String value) {
	}
	// Spotの取得エラーの際に呼ばれます。
	private void imobileSdkAdsSpotDidFail(String value) {
		// 取得に失敗したネイティブ広告を再リクエスト
		if ( !imNativeAdParam_0.isAdInit && value.IndexOf ( IM_NATIVE_ID_0 ) >= 0)
		{
			// The failure value is matched by substring against each native spot ID, and only
			// slots still without an ad are retried. The else-if chain retries at most one slot
			// per event, reusing the callback stored by RequestNativeAd.
			IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_0, imNativeAdParam_0.imAdCallBack , false );
		}
		else if ( !imNativeAdParam_1.isAdInit && value.IndexOf ( IM_NATIVE_ID_1 ) >= 0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_1, imNativeAdParam_1.imAdCallBack , false );
		}
		else if ( !imNativeAdParam_2.isAdInit && value.IndexOf ( IM_NATIVE_ID_2 ) >= 0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData( IM_NATIVE_ID_2, imNativeAdParam_2.imAdCallBack , false );
		}
	}
	// Spotが表示された際に呼ばれます。
	private void imobileSdkAdsSpotDidShow(String value) {
	}
	// Spotがクリックされた際に呼ばれます。
	private void imobileSdkAdsSpotDidClick(String value) {
	}
	// Spotが閉じられた際に呼ばれます。
	private void imobileSdkAdsSpotDidClose(String value) {
	}

	//=====================================================

	/// <summary>
	/// 一定時間待ち時間をおいているか
	/// </summary>
	/// <returns></returns>
	private bool IsCanPlayElapsedTime()
	{
		// This also writes state: once the cooldown has passed it clears the saved flag. A plain
		// IsCanPlayVideoAds check can therefore reset the cooldown record.
		if ( !IsAdActive () )
		{
			return false;
		}

		// With no recorded watch (flag 0 or unset), playback is allowed at once and the saved time
		// is never read.
		if ( PlayerPrefs.GetInt( VIDEO_AD_FLG , 0 ) == 1 )
		{
			// Reads back the Int64 that CompleteVideoAd stored with ToBinary.
			DateTime saveDataTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(VIDEO_AD_SAVE_TIME)));
			
			// Example: a watch saved 30 seconds ago returns false; at 61 seconds the flag is
			// cleared and true is returned.
			if ( (DateTime.Now - saveDataTime).TotalSeconds >= VIDEO_TIME_SPAN )
			{
				PlayerPrefs.SetInt( VIDEO_AD_FLG , 0 );
				PlayerPrefs.Save ();
				return true;
			}
			
			return false;
		}

		return true;
	}

	/// <summary>
	/// 動画広告がみれるか
	/// </summary>
	public bool IsCanPlayVideoAds( bool _limitless = false )
	{
		if ( !IsAdActive () )
		{
			return false;
		}

		// _limitless skips only the cooldown. At least one network must still report a ready
		// video.
		return ( IsCanPlayElapsedTime () || _limitless ) && (
			IsCanPlayMaioVideoAd () || 
			IsCanPlayAppLovinVideoAd () || 
			IsCanPlayTapjoyVideoAd () || 
			IsCanPlayUnityAdsVideoAd ());
	}

	/// <summary>
	/// 動画広告をみる
	/// </summary>
	public void PlayVideoAds( CompleteVideoAdCallBack _callBack , bool _limitless = false )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// The callback is stored before the readiness checks. If nothing plays, it stays set and
		// fires on the next completion event from any network.
		completeVideoAdCallBack = _callBack;

		if ( IsCanPlayElapsedTime () || _limitless )
		{
			// The first ready network wins, in the order maio, AppLovin, Tapjoy, Unity Ads.
			// Tapjoy's check returns false, so it is never chosen.
			if ( IsCanPlayMaioVideoAd () )
			{
				PlayMaioVideoAd ();
			}
			else if ( IsCanPlayAppLovinVideoAd () )
			{
				PlayAppLovinVideoAd ();
			}
			else if ( IsCanPlayTapjoyVideoAd () )
			{
				PlayTapjoyVideoAd ();
			}
			else if ( IsCanPlayUnityAdsVideoAd () )
			{
				PlayUnityAdsVideoAd ();
			}
			else
			{
				Debug.Log ( "視聴できる動画がない" );
			}
		}
	}

	/// <summary>
	/// 動画広告視聴完了
	/// </summary>
	private void CompleteVideoAd( bool _success )
	{
		// Shared end point for the maio, Unity Ads and AppLovin result events.
		Debug.Log ( "動画視聴 : " + _success );
		if ( _success )
		{
			// Only a successful watch starts the cooldown. Skips and failures leave the previous
			// record as it was.
			PlayerPrefs.SetInt( VIDEO_AD_FLG , 1 );
			DateTime saveDataTime = DateTime.Now;
			PlayerPrefs.SetString( VIDEO_AD_SAVE_TIME , saveDataTime.ToBinary().ToString() );
			PlayerPrefs.Save ();
		}
		else
		{

		}

		// 視聴成功の直後に使用するコールバック
		if ( completeVideoAdCallBack != null )
		{
			completeVideoAdCallBack ( _success );
			// Cleared after the call, so each stored callback runs at most once per video.
			completeVideoAdCallBack = null;
		}
	}

	/// <summary>
	/// 視聴成功の直後に使用するコールバックをセットする
	/// </summary>
	public void SetCompleteVideoAdCallBack( CompleteVideoAdCallBack _callBack )
	{
		completeVideoAdCallBack = _callBack;
	}

	/// <summary>
	/// =========maio=========
	/// 動画広告の実行が可能かどうかの判定
	/// </summary>
	/// <returns><c>true</c> if this instance is can show; otherwise, <c>false</c>.</returns>
	public bool IsCanPlayMaioVideoAd() 
	{
		if ( !IsAdActive () )
		{
			return false;
		}

		// The maio calls in this class go through the Android Java bridge class, reached with
		// AndroidJavaClass.
		AndroidJavaClass jb0 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		return jb0.CallStatic<bool>("canShow");
	}

	/// <summary>
	/// 動画広告を再生（プラグインから使う）
	/// </summary>
	public void PlayMaioVideoAd()
	{
		if ( !IsAdActive () )
		{
			return;
		}
		
		// ShowMaioAd checks the bridge's canShow again before calling ShowMaio.
		ShowMaioAd();
	}

	/// <summary>
	/// 広告を表示(プラグインの仕様確認から使う）
	/// </summary>
	public void ShowMaio()
	{
		if ( !IsAdActive () )
		{
			return;
		}

		AndroidJavaClass jb1 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		jb1.CallStatic("show");
	}

	/// <summary>
	/// 広告を表示
	/// </summary>
	public void ShowMaioAd()
	{
		if ( !IsAdActive () )
		{
			return;
		}

		AndroidJavaClass jb2 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		if (jb2.CallStatic<bool>("canShow")) {
			ShowMaio();
		}
	}

	/// <summary>
	/// SdkVersionの取得
	/// </summary>
	/// <returns>The sdk version.</returns>
	public string GetMaioSdkVersion(){
		AndroidJavaClass jb3 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		return jb3.CallStatic<string>("getSdkVersion");
	}

	/// <summary>
	/// テストモードの設定
	/// </summary>
	/// <param name="adTestMode">If set to <c>true</c> ad test mode.</param>
	public void SetMaioAdTestMode(bool adTestMode)
	{
		AndroidJavaClass jb4 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		jb4.CallStatic("setAdTestMode", adTestMode); 
	}

	/// <summary>
	/// maio 動画の初期設定
	/// </summary>
	/// <param name="mediaId">Media identifier.</param>
	/// <param name="gameName">Game name.</param>
	public void InitMaio ( string mediaId, string gameName )
	{
		if ( !IsAdActive () )
		{
			return;
		}

		// Also receives this GameObject's name, from Start, together with the media ID.
		AndroidJavaClass jb5 = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		jb5.CallStatic("init", mediaId, gameName);
	}

	/// <summary>
	/// Raises the changed can show event handler.
	/// </summary>
	/// <param name="newValue">New value.</param>
	public void OnChangedCanShowEventHandler(String newValue){
		Debug.Log("OnChangedCanShowEventHandler has been called " + newValue);
	}
	/// <summary>
	/// Raises the open ad event handler.
	/// </summary>
	/// <param name="zoneEid">Zone eid.</param>
	public void OnOpenAdEventHandler(String zoneEid){
		Debug.Log("OnOpenAdEventHandler has been called");
	}
	/// <summary>
	/// Raises the start ad event handler.
	/// </summary>
	/// <param name="zoneEid">Zone eid.</param>
	public void OnStartAdEventHandler(String zoneEid){
		Debug.Log("OnStartAdEventHandler has been called");
	}
	/// <summary>
	/// Raises the closed ad event handler.
	/// </summary>
	/// <param name="zoneEid">Zone eid.</param>
	public void OnClosedAdEventHandler(String zoneEid){
		Debug.Log("OnClosedAdEventHandler has been called");
	}
	/// <summary>
	/// Raises the clicked ad event handler.
	/// </summary>
	/// <param name="zoneEid">Zone eid.</param>
	public void OnClickedAdEventHandler(String zoneEid){
		Debug.Log("OnClickedAdEventHandler has been called");
	}
	/// <summary>
	/// Raises the failed event handler.
	/// </summary>
	/// <param name="reason">Reason.</param>
	public void OnFailedEventHandler(String reason){
		Debug.Log("OnFailedEventHandler has been called");
		// A maio failure reports an unsuccessful watch, so the cooldown is not started.
		CompleteVideoAd ( false );
	}
	/// <summary>
	/// Raises the finished ad event handler.
	/// </summary>
	/// <param name="skippedstr">Skippedstr.</param>
	public void OnFinishedAdEventHandler(String skippedstr){
		Debug.Log("OnFinishedAdEventHandler has been called " + skippedstr);
		// Any finish counts as success here. The skip text is only logged.
		CompleteVideoAd ( true );
	}
	
	// =====tapjoy=====

	/// <summary>
	/// 動画広告の実行が可能かどうかの判定
	/// </summary>
	/// <returns><c>true</c> if this instance is can show; otherwise, <c>false</c>.</returns>
	public bool IsCanPlayTapjoyVideoAd()
	{
		if ( !IsAdActive () )
		{
			return false;
		}

		// Returns false after the active check, so PlayVideoAds never picks Tapjoy.
		return false;
	}

	/// <summary>
	/// 動画広告を再生（プラグインから使う）
	/// </summary>
	public void PlayTapjoyVideoAd()
	{
	}

	/// <summary>
	/// オファーウォール
	/// </summary>
	public void ShowTapjoyOfferWall()
	{
		// Shows the offer wall only when its content has already loaded. Otherwise it just logs.
		if (tapjoyOfferWall != null && tapjoyOfferWall.IsContentReady())
		{
			Debug.Log( "offerwall_redy" );
			tapjoyOfferWall.ShowContent();
		}
		else
		{
			Debug.Log( "offerwall_not_redy" );
		}
	}

	/// <summary>
	/// タップジョイの報酬マネタイズポイントの取得
	/// </summary>
	/// <param name="_method"></param>
	public void GetRewardPoint( TapjoyCallMethod _method )
	{
		// Returns early before a connection exists, so no balance request is sent to the SDK.
		if (tapjoyConnected == false)	// Tapjoyに未接続ならJavaのエラーを回避する
		{
			return;
		}

		// While a previous balance is still being spent, new requests are dropped, including their
		// callback.
		if ( taojoyRewardPointRequestWait == false )
		{
			tapjoyCallMethod = _method;
			Tapjoy.GetCurrencyBalance();
		}
	}

	// Tapjoy SDK Callbacks

	public void HandleConnectSuccess()
	{
		Debug.Log("C#: Handle Connect Success");
		// The offer-wall placement is created once, on the first successful connect, and its
		// content is requested immediately.
		tapjoyConnected = true;
		
		if (tapjoyOfferWall == null)
		{
			tapjoyOfferWall = TJPlacement.CreatePlacement(TAPJOY_OFFERWALL_PLACEMENT_NAME);
			if (tapjoyOfferWall != null)
			{
				tapjoyOfferWall.RequestContent();
			}
		}
	}

	public void HandleConnectFailure()
	{
		Debug.Log("C#: Handle Connect Failure");
		// Retries the connection on every failure, with no limit or delay.
		Tapjoy.Connect();
	}
	
	public void HandleViewWillOpen(int viewType)
	{
		Debug.Log("C#: HandleViewWillOpen, viewType: " + viewType);
	}
	
	public void HandleViewDidOpen(int viewType)
	{
		Debug.Log("C#: HandleViewDidOpen, viewType: " + viewType);
	}

	public void HandleViewWillClose(int viewType)
	{
	}
	
	public void HandleViewDidClose(int viewType)
	{
		Debug.Log("C#: HandleViewDidClose, viewType: " + viewType);
	}
	
	public void HandlePlacementRequestSuccess (TJPlacement placement)
	{
	}

	public void HandlePlacementRequestFailure (TJPlacement placement, string error)
	{
		// Re-requests only for the offer-wall placement, and only when the SDK reports content
		// available.
		if (placement.IsContentAvailable () && placement.GetName () == TAPJOY_OFFERWALL_PLACEMENT_NAME )
		{
			tapjoyOfferWall.RequestContent ();
		}
	}

	public void HandlePlacementContentReady (TJPlacement placement)
	{
	}
	
	public void HandlePlacementContentShow (TJPlacement placement)
	{
		Debug.Log ("C#: HandlePlacementContentShow");
	}
	
	public void HandlePlacementContentDismiss (TJPlacement placement)
	{
		// Requests fresh offer-wall content after each dismissal so the next ShowTapjoyOfferWall
		// finds it ready.
		if (placement.GetName() == TAPJOY_OFFERWALL_PLACEMENT_NAME) {
			tapjoyOfferWall.RequestContent();
		}
	}

    private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
    {
        Debug.Log("C#: HandleOnPurchaseRequest");
        // Completes purchase and reward requests without acting on them, so the SDK is not left
        // waiting.
        request.Completed();
    }

    private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log("C#: HandleOnRewardRequest");
        request.Completed();
    }

	public void HandleGetCurrencyBalanceResponse (string currencyName, int balance)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

		// Responses that arrive before a connection is recorded are ignored.
		if ( tapjoyConnected == false )
		{
			return;
		}

		// Zero balances and responses with no pending caller do nothing, so no spend is sent for
		// them.
		if ( balance > 0 && tapjoyCallMethod != null )
		{
			taojoyRewardPointRequestWait = true;

			// 視聴前にダウンロード完了のポイントを獲得済みになる現象が確認されたため
			// 起動してから１回目は何もしない様にスルーする
			if ( PlayerPrefs.GetInt( "PREF_TAPJOY_POINT_IGNORE" , 0 ) == 1 )
			{
				// The caller receives the whole balance. The point-gain effect is then started
				// with the same amount.
				tapjoyCallMethod( balance );
				Debug.Log( "balance = " + balance + ", HavePoint = " + GameSaveData.GetHavePoint() );
				SingletonCustom<PointGetProduction>.Instance.Start ( balance , false , null , 0f , true );
			}
			else
			{
				// The first positive balance ever seen on a device is not awarded, only recorded
				// in PlayerPrefs. The key stays 1, so every later balance is paid out.
				PlayerPrefs.SetInt( "PREF_TAPJOY_POINT_IGNORE" , 1 );
			}

			// Cleared in both branches, so a single GetRewardPoint call can award at most once.
			tapjoyCallMethod = null;
			

			// Spends the entire balance, whether or not it was awarded, so the same points are not
			// reported again. The spend response clears the wait flag.
			Tapjoy.SpendCurrency( balance );
		}
	}
	
	public void HandleGetCurrencyBalanceResponseFailure (string error)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}
	
	public void HandleSpendCurrencyResponse (string currencyName, int balance)
	{
		Debug.Log ("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		taojoyRewardPointRequestWait = false;
	}
	
	public void HandleSpendCurrencyResponseFailure (string error)
	{
		Debug.Log ("C#: HandleSpendCurrencyResponseFailure: " + error);
	}

	public void HandleAwardCurrencyResponse (string currencyName, int balance)
	{
	}
	
	public void HandleAwardCurrencyResponseFailure (string error)
	{
	}
	
	public void HandleEarnedCurrency (string currencyName, int amount)
	{
	}
	
	public void HandleVideoStart ()
	{
		Debug.Log ("C#: HandleVideoStarted");
	}

	public void HandleVideoError (string status)
	{
		Debug.Log ("C#: HandleVideoError, status: " + status);
	}

	public void HandleVideoComplete ()
	{
	}

	// ===Unity ads================

	/// <summary>
	/// 動画広告の実行が可能かどうかの判定
	/// </summary>
	/// <returns><c>true</c> if this instance is can show; otherwise, <c>false</c>.</returns>
	public bool IsCanPlayUnityAdsVideoAd()
	{
		if ( !IsAdActive () )
		{
			return false;
		}
		
		// Unity Ads readiness is checked on the "rewardedVideo" placement, the same ID
		// PlayUnityAdsVideoAd shows.
		return Advertisement.IsReady( "rewardedVideo" );
	}
	
	/// <summary>
	/// 動画広告を再生（プラグインから使う）
	/// </summary>
	public void PlayUnityAdsVideoAd()
	{
		if ( !IsAdActive () )
		{
			return;
		}

		if ( Advertisement.IsReady ( "rewardedVideo" ) )
		{
			// HandleShowResult receives the outcome and turns it into a CompleteVideoAd call.
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ( "rewardedVideo" , options);
		}
	}
	
	private void HandleShowResult( ShowResult result )
	{
		// Only Finished counts as a successful watch. Skipped and Failed both report false.
		switch ( result )
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			CompleteVideoAd ( true );
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			CompleteVideoAd ( false );
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			CompleteVideoAd ( false );
			break;
		}
	}

	// ========applovin==========

	/// <summary>
	/// 動画広告の実行が可能かどうかの判定
	/// </summary>
	/// <returns><c>true</c> if this instance is can show; otherwise, <c>false</c>.</returns>
	public bool IsCanPlayAppLovinVideoAd()	// AppLovin
	{
		if ( !IsAdActive () )
		{
			return false;
		}
		
		// Either an incentivized interstitial or a preloaded video counts as ready.
		// PlayAppLovinVideoAd repeats the same check before showing.
		if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 動画広告を再生（プラグインから使う）
	/// </summary>
	public void PlayAppLovinVideoAd()	// AppLovin
	{
		if ( !IsAdActive () )
		{
			return;
		}

		if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
		{
			AppLovin.ShowRewardedInterstitial();
		}
	}
	
	private void onAppLovinEventReceived(string ev) 
	{
		// Events are told apart by substring. Only reward approval and hiding change state; load
		// results are only logged.
		if(ev.Contains("REWARDAPPROVEDINFO"))
		{
			Debug.Log( "AppLovin REWARDAPPROVEDINFO" );
			appLovinRewardApproved = true;
		}
		else if(ev.Contains("LOADEDREWARDED"))
		{
			Debug.Log( "AppLovin LOADEDREWARDED" );
			// An ad was successfully loaded from the server
		}
		else if(ev.Contains("LOADREWARDEDFAILED"))
		{
			Debug.Log( "AppLovin LOADREWARDEDFAILED" );
			// No ads were loaded.
		}
		else if(ev.Contains("HIDDENREWARDED"))
		{
			Debug.Log( "AppLovin HIDDENREWARDED" );
			// 次の広告を読み込む
			AppLovin.LoadRewardedInterstitial();
			// The flag is read and reset before completion is reported. A close without a prior
			// approval event therefore reports false, and one approval never carries over to the
			// next video.
			bool approved = appLovinRewardApproved;
			appLovinRewardApproved = false;
			CompleteVideoAd ( approved );
		}
	}

	// ========アプリケめシょん終了時のダイアログ関係============

	public bool ShowAppQuitDialog()
	{
		// Always returns true after asking the dialog to show.
		appQuitDialog.Show ( true );
		return true;
	}

	// ========AdMob==============

	private void AdMobRequestBanner()
	{
		// The Android unit ID is used here regardless of platform. The banner is anchored to the
		// bottom and loads right away; ShowBanner with BOTTOM only shows or hides it.
		string adUnitId = FDP_UNIT_ID_ANDROID;

		// admobのバナーを作成する
		this.adMobBannerView = new BannerView(
			adUnitId ,
			AdSize.Banner ,
			AdPosition.Bottom
		);

		AdRequest request = new AdRequest.Builder().Build();
		this.adMobBannerView.LoadAd(request);
	}

	// バナーを表示
	public void ShowAdMobBanner()
	{
		if ( this.adMobBannerView != null )
		{
			this.adMobBannerView.Show();
		}
	}

	// バナーを非表示
	public void HideAdMobBanner()
	{
		if ( this.adMobBannerView != null )
		{
			this.adMobBannerView.Hide();
		}
	}

	// インタースティシャル広告を作成し、リクエストする
	private void AdMobRequestInterstitial()
	{
		string adUnitId = FDP_UNIT_INST_ID_ANDROID;

		// google admob
		this.adMobInterstitialAd = new InterstitialAd(adUnitId);

		AdRequest request = new AdRequest.Builder().Build();
		this.adMobInterstitialAd.LoadAd ( request );
	}

	// インタースティシャル広告を表示
	public void ShowAdMobInterstitial()
	{
		// An interstitial that exists but has not loaded is replaced by a new one with a new
		// request, before the counter is checked.
		if ( this.adMobInterstitialAd != null && this.adMobInterstitialAd.IsLoaded() == false )
		{
			string adUnitId = FDP_UNIT_INST_ID_ANDROID;
			// インタースティシャル広告を作成し、リクエストする
			this.adMobInterstitialAd = new InterstitialAd(adUnitId);
			AdRequest request = new AdRequest.Builder().Build();
			this.adMobInterstitialAd.LoadAd ( request );
		}

		// Shows an interstitial only after 5 counted calls. Calls 1 to 5 raise the saved count
		// from 0 to 5, and call 6 shows the ad and resets the count to 0. If the ad is not loaded
		// on call 6, the count stays at 5 and the next call tries again.
		int limit = 5;
		string key = "DEFINE_SKIP_AD";
		int pageViewCount = PlayerPrefs.GetInt ( key , 0 );
		if (pageViewCount >= limit)
		{
			if ( this.adMobInterstitialAd != null && this.adMobInterstitialAd.IsLoaded() )
			{
				this.adMobInterstitialAd.Show();
				pageViewCount = 0;
				PlayerPrefs.SetInt (key, pageViewCount);
			}
		} 
		else
		{
			pageViewCount = pageViewCount+1;
			PlayerPrefs.SetInt (key, pageViewCount);
		}
	}

	/// <summary>
	/// Compares the screen's density-independent width to height ratio with width/height. It
	/// returns true when the screen is as tall as that shape or taller.
	/// </summary>
	private bool IsVerticallyLongAspectRatio(float width = 4.0f,float height = 3.0f)
	{
		// 縦横の画面サイズを取得
		float lWidth = 0.0f;
		float lHeight = 0.0f;
		lWidth = getDensitySize(Screen.width);		
		lHeight = getDensitySize(Screen.height);
		// 縦横比を算出
		float rate = width / height;
		// Example with (5,8): 1080x1920 at density 3 gives 360x640. rate2 = 0.5625 and rate =
		// 0.625, so rate3 = 0.9, which is at most 1, and the result is true.
		float rate2 = lWidth *1f/ lHeight;
		// 端末画面の縦横比を算出(指定比率より縦長か算出する)
		float rate3 = rate2 / rate;
		if( rate3 <= 1 )
		{
			return true;
		}
		return false;
	}
	
	private static int getDensitySize(int size)
	{
		// Asks the current Android activity's display for its DisplayMetrics density on each call.
		AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
		// UnityPlayerの初期化
		AndroidJavaClass Unityplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = Unityplayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		defaultDisplay.Call("getMetrics",metrics);
		float density = metrics.Get<float>("density");
		
		// Converts pixels to density-independent units, rounded to nearest. Example: 1080 pixels
		// at density 3 gives (int)(360 + 0.5) = 360.
		return (int)( size / density + 0.5f);
	}

	public bool IsAdActive()
	{
		// Both the start-up network check and Start's SDK setup must have succeeded.
		return isAdInit && IsCanNetwork;
	}

	public bool IsEnglishLanguage()
	{
		// Returns false, so every house ad uses column 1 of the text tables and the Japanese image
		// set.
		return false;
	}

	public bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	// ネイティブ広告のパラメータ
	[Serializable]
	public struct NATIVE_AD_PARAM
	{
		/// <summary>
		/// Per-slot native state. isAdRequest stops duplicate requests, and isAdInit switches
		/// showing from house ads to the loaded adData. imAdCallBack is kept so failed spots can be
		/// requested again.
		/// </summary>
		public NativeAdManager adObj;
		public bool isAdInit;
		public IMobileNativeAdObject adData;
		public Action<IMobileNativeAdObject[]> imAdCallBack;
		public bool isAdRequest;
	}
}
