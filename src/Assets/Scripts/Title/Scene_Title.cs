/*
 * Runs the title screen. At Start it records tutorial state, grants a one-time point bonus and
 * shows the login bonus dialog, whose close callback opens the help popup and releases the
 * character's title call. Each OnEnable registers LayerEnd as the current layer's close callback,
 * syncs the menu BGM and shows ads. It also replays the button and character animations and
 * updates the school-series badge and the mini-game icon. Every menu button except the debug
 * tutorial one acts only while IsActive holds, then stores mode settings in GameSaveData or
 * PlayerPrefs and moves to the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene_Title.
/// </summary>
public class Scene_Title : MonoBehaviour
{
	[SerializeField, Header("サウンドマネージャー")]
	private SoundManager soundManager;

	private float delayTime = 0.0f;
	private	bool init = false;

	public static readonly string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";

	[SerializeField, Header("アニメーションさせるボタン")]
	private GameObject[] animBtn;
	[SerializeField, Header("キャラ座標アンカー")]
	private Transform charaAnchor;

	private  const string	PREF_YOYAKU_POINT_PRESENT	= "PREF_YOYAKU_POINT_PRESENT";
	private const int		YOYAKU_POINT_ANDROID		= 1000;
	private const int		YOYAKU_POINT_IOS			= 1000;

	[SerializeField, Header("学校シリーズボタン")]
	private GameObject schoolSeriesBtn;
	[SerializeField, Header("学校シリーズチェック")]
	private tk2dSpriteController schoolSeriesCheck;
	private bool isImmediatelyStartup = true;
	private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";

	[SerializeField, Header("お楽しみ可能アイコン")]
	private tk2dSprite miniGameIcon;

	/// <summary>
	/// Runs when SceneManager closes the title layer, and shows the app-quit dialog.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		AdManager.Instance.ShowAppQuitDialog();
	}

	private void OpenLayer()
	{
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		// Delegate equality compares target and method, so this holds only while this instance's
		// LayerEnd is the current layer's close callback. While any other callback is current, the
		// button handlers return early.
		return SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	void QuitGame()
	{
		Application.Quit();
		Debug.Log("ゲーム終了");
	}

	void Start()
	{
		PlayerPrefs.SetInt("ALREADY_PLAYED_TUTORIAL", 1);
		PlayerPrefs.SetInt("PLAYING_TUTORIAL", 0);
		PlayerPrefs.Save();

		// The pref flag is set before the YOYAKU_POINT_ANDROID points are added, so the grant
		// happens only once for as long as PlayerPrefs keep that flag.
		if ( PlayerPrefs.GetInt( PREF_YOYAKU_POINT_PRESENT, 0 ) == 0 ) {
			PlayerPrefs.SetInt( PREF_YOYAKU_POINT_PRESENT, 1 );
			GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID, true);
		}
		// The dialog prefab is loaded from Resources, parented to this object and placed at local
		// z -300. Its end callback continues the title flow.
		RoginBonus roginBonus = (Instantiate(Resources.Load("RoginBonusDialog"), this.transform.position, Quaternion.identity) as GameObject).GetComponent<RoginBonus>();
		roginBonus.gameObject.transform.parent = this.gameObject.transform;
		roginBonus.gameObject.transform.SetLocalPosition(0, 0, -300);

		roginBonus.SetCallBackEndProcess(CallBackRoginBonusClose);
	}

	private void CallBackRoginBonusClose()
	{
		OpenLayer();
		Scene_Help.Instance.ShowHelp( Scene_Help.HelpType.MODE_DESC, null, true );
		Invoke( nameof( ShowEraserPartyCollaboDialog ), 0.4f );
		// This flag releases _PlayTitleCall, so the title voice never plays before the login bonus
		// dialog has closed.
		isfinishLoginBonusDialog = true;
	}

	private void OnEnable()
	{
		OpenLayer();

		if (AudioManager.Instance.IsSound())
		{
			if (!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
			{
				AudioManager.Instance.BgmStop();
				AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
			}
		}
		else
		{
			AudioManager.Instance.BgmStop();
		}

		// The first enable waits one second before showing ads; later enables show them at once.
		if(isImmediatelyStartup)
		{
			isImmediatelyStartup = false;
			Invoke( nameof( ShowAd ), 1.0f );
		}
		else
		{
			ShowAd();
		}
		TitleAnimation();
		// Both flags are reset each time the title is enabled. ClickRankingBtn sets
		// DEFINE_OPEN_RANKING to 1 just before leaving.
		PlayerPrefs.SetInt("DEFINE_BATTLE", 0);
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);

		SettingsSchoolSeries();
		miniGameIcon.gameObject.SetActive( MiniGameCheckTime() );

		init = true;
	}

	private bool MiniGameCheckTime()
	{
		var nowTime = DateTime.Now;
		// True once at least PREF_MINIGAME_TIME_SPAN seconds have passed since the saved time.
		// With no saved time, the fixed default lies far in the past, so the icon shows.
		if( (DateTime.Now - MiniGameGetSaveTime()).TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN )
		{
			return true;
		}
		return false;
	}

	private DateTime MiniGameGetSaveTime()
	{
		string defaultTimeString = new DateTime(2000, 1, 1, 16, 32, 0, DateTimeKind.Local).ToBinary().ToString();
		// The time is stored as the string form of DateTime.ToBinary, so it round-trips through
		// Convert.ToInt64 and FromBinary. A non-numeric string would make Convert.ToInt64 throw.
		return DateTime.FromBinary(Convert.ToInt64( PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, defaultTimeString)));
	}

	private void SettingsSchoolSeries()
	{
		iTween.Stop( schoolSeriesBtn );
		schoolSeriesBtn.transform.SetLocalEulerAnglesZ( 0.0f );
		// Shakes the button up to 5 degrees for 1 s after a 3 s delay, looping, and each loop end
		// resets its rotation to 0.
		iTween.ShakeRotation( schoolSeriesBtn, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Z, 5.0f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.DELAY, 3.0f,
			iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop,
			iTween.PARAM_LIST.CALL_END_METHOD, nameof( SchoolSeriesBtnShakeEnd ),
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject
		) );

		// The badge shows when the counter is 0, and the counter then advances modulo 5. Counts go
		// 0,1,2,3,4,0, so the badge appears on the 1st, 6th and 11th enable, and so on.
		schoolSeriesCheck.gameObject.SetActive( PlayerPrefs.GetInt( SCHOOL_SERIES_CHECK_CNT, 0 ) == 0 );
		PlayerPrefs.SetInt( SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt( SCHOOL_SERIES_CHECK_CNT, 0 ) + 1) % 5 );
		if( schoolSeriesCheck.gameObject.activeSelf )
		{
			iTween.Stop( schoolSeriesCheck.gameObject );
			schoolSeriesCheck.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
			schoolSeriesCheck.ColorA = 1.0f;
			iTween.ScaleTo( schoolSeriesCheck.gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, 1.0f,
				iTween.PARAM_LIST.Y, 1.0f,
				iTween.PARAM_LIST.TIME, 1.0f,
				iTween.PARAM_LIST.DELAY, 0.0f
			) );

			// The pop-in from scale 0 to 1 takes 1 s, so the 1.1 ping-pong pulse starting after
			// 1.25 s begins once the pop-in has ended.
			StartCoroutine( _LinesObjScaling( 1.25f ) );
		}
	}

	private const string PREF_ERASER_PARTY_COLLABO = "PREF_ERASER_PARTY_COLLABO";
	private bool isfinishLoginBonusDialog = false;
	private void ShowEraserPartyCollaboDialog()
	{
	}

	private void SchoolSeriesBtnShakeEnd()
	{
		schoolSeriesBtn.transform.SetLocalEulerAnglesZ( 0.0f );
	}

	private IEnumerator _LinesObjScaling( float _delay )
	{
		yield return new WaitForSeconds( _delay );
		iTween.ScaleTo( schoolSeriesCheck.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, 1.1f,
			iTween.PARAM_LIST.Y, 1.1f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine,
			iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
		) );
	}

	private void TitleAnimation()
	{
		Invoke( nameof( AnimationChara ), 0.0f );
		PlayBtnAnim();
	}

	private void PlayBtnAnim()
	{
		float[] startSpeeds = new float[animBtn.Length];

		for (int i = 0; i < startSpeeds.Length;i++)
		{
			// Staggers the pop-ins: button 0 starts at 0.4 s, button 1 at 0.5 s and button 2 at
			// 0.6 s. Each grows from 0 to 1 over 0.5 s with an overshooting easeOutBack.
			startSpeeds[i] = 0.4f + (i * 0.1f);
		}

		for (int i = 0; i < animBtn.Length; i++)
		{
			iTween.Stop(animBtn[i]);

			animBtn[i].transform.SetLocalScale(0.0f, 0.0f, 1.0f);
			iTween.ScaleTo(animBtn[i], iTween.Hash(
				"x", 1.0f,
				"y", 1.0f,
				"delay", startSpeeds[i],
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutBack
			));
		}
	}

	private void AnimationChara()
	{
		CharacterManager.Instance.SetRandomChara();
		// Random.Range with int bounds excludes the upper one, so no is 0 or 1. _PlayTitleCall
		// maps 0 to the girl voice and 1 to the boy voice.
		int no = UnityEngine.Random.Range(0, 2);
		CharacterManager.Instance.Show(no, charaAnchor.position, CharacterManager.FaceType.SP_1, 1.0f, true, 0.4f);
		CharacterManager.Instance.ChangeTitleVer();
		StartCoroutine(_PlayTitleCall(no, 0.25f));
	}

	public IEnumerator _PlayTitleCall(int _no, float _delay)
	{
		// Waits, checking once per frame, for the login bonus to close and then for the help popup
		// to be dismissed. Only then do the 0.25 s delay and the voice follow.
		do { yield return null; } while( !isfinishLoginBonusDialog );
		do { yield return null; } while( Scene_Help.Instance.IsOpen() );
		yield return new WaitForSeconds(_delay);
		if (_no == 0)
		{
			AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL);
		}
		else
		{
			AudioManager.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL);
		}
		// After 2.5 s the character is shown again with the NORMAL face, ending the title-call
		// pose.
		yield return new WaitForSeconds(2.5f);
		CharacterManager.Instance.Show(_no, charaAnchor.position, CharacterManager.FaceType.NORMAL, 1.0f, false, 0.5f);
		CharacterManager.Instance.ChangeTitleVer();
	}

	public void ClickSoundBtn()
	{
		if (!IsActive())
			return;

		soundManager.ClickConfigBtn();

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	
	public void ClickHelpBtn()
	{
		if (!IsActive())
			return;

		Scene_Help.Instance.ShowHelp(Scene_Help.HelpType.ALL, null, false );

		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickSchoolSeriesBtn()
	{
		if( !IsActive() )
			return;

		SceneManager.Instance.NextScene( SceneManager.SceneType.SCHOOL_SERIES, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickSingleBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack().Target);
			return;
		}

		// Single play is stored as a CPU match at COMMON strength with BALANCE tactics. It then
		// goes to inning select, which multi play also uses, with IsVsCpu false.
		GameSaveData.SetIsVsCpu(true);
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.BALANCE);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);

		SceneManager.Instance.NextScene( SceneManager.SceneType.INNING_SELECT, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickEventBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SceneManager.Instance.NextScene( SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	public void ClickSchoolEditBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT);

		SceneManager.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	public void ClickMultiBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetIsVsCpu(false);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

		SceneManager.Instance.NextScene( SceneManager.SceneType.INNING_SELECT, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickRankingBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}

		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 1);

		SceneManager.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickGachaBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SceneManager.Instance.NextScene( SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickPleasureBtn()
	{
		if (!IsActive())
		{
			Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME);
		SceneManager.Instance.NextScene( SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false );
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Unlike the other handlers, this one does not check IsActive.
	/// </summary>
	public void ClickDebugTutorial()
	{
		SceneManager.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT, false);
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	void ShowAd()
	{
		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
	}
}
