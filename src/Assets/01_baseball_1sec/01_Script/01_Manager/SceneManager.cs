/*
 * Switches between game screens that are prefabs loaded from Resources, each kept as a child
 * instance indexed by SceneType. NextScene records the target and starts a fade in the
 * LoadingManager. LoadScene tears down dialogs, ads, characters, sounds and tweens, shifts the
 * scene history, and activates the cached instance or instantiates a new one. DestroyScene
 * destroys the current instance for four heavy scenes and reclaims memory, and only hides the
 * others for reuse. A stack of layer-close callbacks is also kept: Escape calls the top one,
 * CloseComplete pops it and LoadScene clears it.
 */
using UnityEngine;

public class SceneManager : SingletonCustom<SceneManager> {

	/// <summary>
	/// Close handler registered by an open layer; it is told why it is being closed.
	/// </summary>
	public delegate void LayerClose( LayerCloseType _closeType );

	public enum LayerCloseType
	{
		NORMAL,			//通常:戻るボタン等
		CHANGE_SCENE,	//別のレイヤーが開いて閉じた時の復元用
		BACK_KEY,		//バックキー用
	}

	public enum SceneType {
		TITLE,
		AREA_SELECT,
		SCHOOL_EDIT,
		BAT_SELECT,
		MAIN_GAME,
		ONLINE_BATTLE,
		GACHA,
		TUTORIAL,
		SCHOOL_SERIES,
		MINI_GAME,
		INNING_SELECT,
		UNIFORM_SELECT,
		SCHOOL_EDIT_SELECT,
		TOURNAMENT,
		EVENT_SELECT,
		
		
		/// <summary>
		/// Count entry used to size the per-scene arrays, not a real scene.
		/// </summary>
		MAX,
	}

	// ローディング画面
	public LoadingManager mLoadingManager = null;
	// ローディング画面用のフェードCanvas
	[SerializeField,HeaderAttribute("Canvas式フェード")]
	private GameObject mFadeCanvas = null;
	// 最後にロードしたシーン
	private SceneType mPrevScene;
	// 現在のシーン
	private SceneType mNowScene;
	// 次のシーン
	private SceneType mNextScene;
	// 前の最後のシーン
	private SceneType mBeforLastScene;
	// シーン配列
	private GameObject[] mSceneObject;
	/// <summary>
	/// Loaded prefabs per scene; cleared again right after instantiating unless the scene being
	/// left is online battle, main game, mini game or gacha.
	/// </summary>
	private GameObject[] mSceneObjectPref;
	// ロードシーン名 添字はSceneTypeと併用
	[SerializeField,HeaderAttribute("開始シーン")]
	private SceneType START_SCENE = SceneType.TITLE;
	/// <summary>
	/// Indexed by (int)SceneType, so entries must stay in the enum's order with exactly one per
	/// scene before MAX.
	/// </summary>
	private string[] LOAD_SCENE_NAME = {
		"Scene_Title",
		"Scene_AreaSelect",
		"Scene_SchoolEdit",
		"Scene_BatSelect",
		"Scene_MainGame",
		"Scene_OnlineBattle",
		"Scene_Gacha",
		"Scene_Tutorial",
		"Scene_SchoolSeries",
		"Scene_MiniGame",
		"Scene_InningSelect",
		"Scene_UniformSelect",
		"Scene_SchoolEditSelect",
		"Scene_Tournament",
		"Scene_EventSelect",
	};

	//閉じる動作登録(連続で設定してLayerCloseのあるシーンが閉じる場合それ用のレイヤー対応必要)
	private System.Collections.Generic.List< LayerClose > mLayerCloseList = new System.Collections.Generic.List< LayerClose >();

	// Use this for initialization
	void Awake()
	{
	}
	void Start () {
		mFadeCanvas.SetActive( true );
		mLoadingManager.gameObject.SetActive( true );

		mSceneObject = new GameObject[ (int)SceneType.MAX ];
		mSceneObjectPref = new GameObject[ (int)SceneType.MAX ];

		// All history fields start equal, so the Check and Get calls report the start scene before
		// any transition.
		mBeforLastScene = mPrevScene = mNowScene = mNextScene = START_SCENE;
		NextScene( mNextScene , LoadingManager.FADE_TYPE.IN_INIT );
		
		// vSync is turned off so the Application.targetFrameRate set in NextScene takes effect.
		QualitySettings.vSyncCount = 0;
		Debug.logger.logEnabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		if( Input.GetKeyDown( KeyCode.Escape ) && mLayerCloseList.Count > 0 )
		{
			//一番上のLayerClose呼び出す
			SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
			// Only the most recently registered layer gets the back key; it is not removed here,
			// so the layer must call CloseComplete itself.
			mLayerCloseList[ mLayerCloseList.Count-1 ]( LayerCloseType.BACK_KEY );
		}
	}

    /// <summary>
    /// ローディングテキストを非表示にする
    /// </summary>
    public void HideLoadingText()
    {
        mLoadingManager.HideLoadingText();
    }

	// シーン遷移
	public void NextScene( SceneType _scene , LoadingManager.FADE_TYPE _type = LoadingManager.FADE_TYPE.OUT , bool _NonLoadingScene = false , float _loadingDelay = 0f )
	{
		// A fade already running makes the call a no-op, so the first request wins.
		if( mLoadingManager.GetFadeFlg() )
		{
			return;
		}
		mNextScene = _scene;

		// 45 fps for main game, mini game, gacha and title; 30 for every other scene.
		if( mNextScene == SceneType.MAIN_GAME || mNextScene == SceneType.MINI_GAME || mNextScene == SceneType.GACHA || mNextScene == SceneType.TITLE )
		{
			Application.targetFrameRate = 45;
		}
		else
		{
			Application.targetFrameRate = 30;
		}

		// A cached instance or _NonLoadingScene passes 0 instead of 0.5 as the third fade
		// argument.
		if( mSceneObject[ (int)_scene ] || _NonLoadingScene )
		{
			mLoadingManager.STATE_FADE( _type , true , 0f , _loadingDelay );
		}
		else
		{
			mLoadingManager.STATE_FADE( _type , true , 0.5f , _loadingDelay );
		}
		
		StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.GAME );
	}
	
	public void DestroyScene( SceneType _scene = SceneType.MAX )
	{
		// Heavy scenes are destroyed and their memory reclaimed; any other scene is only
		// deactivated, so LoadScene can reactivate it without loading again.
		if( mSceneObject[ (int)mNowScene ] != null )
		{
			if( mNowScene == SceneType.ONLINE_BATTLE || mNowScene == SceneType.MAIN_GAME || mNowScene == SceneType.MINI_GAME || mNowScene == SceneType.GACHA )
			{
				GameObject.Destroy( mSceneObject[ (int)mNowScene ] );
				mSceneObject[ (int)mNowScene ] = null;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
			else
			{
				mSceneObject[ (int)mNowScene ].SetActive( false );
			}
		}
	}

	public void LoadScene( SceneType _scene = SceneType.MAX )
	{
		// MAX, the default, means the scene chosen by the last NextScene.
		if( _scene == SceneType.MAX )
		{
			_scene = mNextScene;
		}

		if( Scene_Help.Instance != null )
		{
			Scene_Help.Instance.CloseComplete();
		}
		DM.Instance.DialogClose( LayerCloseType.CHANGE_SCENE );
		PointGetProduction.Instance.ResetProduction();
		// Callbacks belonging to the outgoing scene's layers are dropped so the back key cannot
		// reach them.
		mLayerCloseList.Clear();

		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP , false );
		AdManager.Instance.RequestNativeAd( 0 );
		AdManager.Instance.RequestNativeAd( 1 );
		AdManager.Instance.RequestNativeAd( 2 );
		AdManager.Instance.ShowNativeAd( 0 , false );
		AdManager.Instance.ShowNativeAd( 1 , false );
		AdManager.Instance.ShowNativeAd( 2 , false );

		CharacterManager.Instance.Hide();
		SingletonCustom<CharacterManager>.Instance.HideWord();
		AudioManager.Instance.SeStop( AudioManager.SE_INDEX.MAX_NUM );

		CancelInvoke();
		iTween.Stop();
		// History shifts one step, e.g. starting at TITLE, loading AREA_SELECT then SCHOOL_EDIT
		// leaves before-last TITLE, prev AREA_SELECT and now SCHOOL_EDIT.
		mBeforLastScene = mPrevScene;
		mPrevScene = mNowScene;
		if( mSceneObject[ (int)_scene ] != null )
		{
			mSceneObject[ (int)_scene ].SetActive( true );
		}
		else
		{
			if( mSceneObjectPref[ (int)_scene ] == null )
			{
				mSceneObjectPref[ (int)_scene ] = Resources.Load( LOAD_SCENE_NAME[ (int)_scene ] ) as GameObject;
			}
			mSceneObject[ (int)_scene ] = GameObject.Instantiate( mSceneObjectPref[ (int)_scene ] , transform.position , Quaternion.identity ) as GameObject;
			// The new instance is placed at this manager's position and parented under its
			// transform.
			mSceneObject[ (int)_scene ].transform.parent = transform;

			//安定重視
			if( mNowScene != SceneType.ONLINE_BATTLE && mNowScene != SceneType.MAIN_GAME && mNowScene != SceneType.MINI_GAME && mNowScene != SceneType.GACHA )
			{
				if( mSceneObjectPref[ (int)_scene ] != null )
				{
					mSceneObjectPref[ (int)_scene ] = null;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
			}
		}

		mNowScene = mNextScene;
	}

	// フェード中か
	public bool GetFadeFlg()
	{
		return mLoadingManager.GetFadeFlg();
	}

	//現在のシーンがここのシーンか
	public bool CheckNowScene( SceneType _scene )
	{
		return mNowScene == _scene;
	}

	//最後に呼んだシーンがここのシーンか
	public bool CheckPrevScene( SceneType _scene )
	{
		return mPrevScene == _scene;
	}

	//次のシーンがここのシーンか
	public bool CheckNextScene( SceneType _scene )
	{
		return mNextScene == _scene;
	}
	
	//前の最後のシーンがここのシーンか
	public bool CheckBeforePrevScene( SceneType _scene )
	{
		return mBeforLastScene == _scene;
	}

	//現在のシーンタイプを返すだけ
	public SceneType GetNowScene()
	{
		return mNowScene;
	}

	//最後に呼んだシーンタイプを返すだけ
	public SceneType GetPrevScene()
	{
		return mPrevScene;
	}

	//次のシーンタイプを返すだけ
	public SceneType GetNextScene()
	{
		return mNextScene;
	}

	//前の最後のシーンタイプを返すだけ
	public SceneType GetBeforePrevScene()
	{
		return mBeforLastScene;
	}

	//レイヤーの閉じる終了時に呼び出す必要
	public void CloseComplete()
	{
		// Pops the top callback and must follow a matching AddNowLayerCloseCallBack, since
		// RemoveAt on an empty list throws ArgumentOutOfRangeException.
		mLayerCloseList.RemoveAt( mLayerCloseList.Count-1 );
	}

	//Layerを開いた時に戻るクリック時の動作をセットする コンポーネントが外部にあることも考えて
	public void AddNowLayerCloseCallBack( LayerClose _callBack )
	{
		mLayerCloseList.Add( _callBack );
	}

	//LayerCloseの取得
	public LayerClose GetNowLayerCloseCallBack()
	{
		// Null when no layer is registered.
		if( mLayerCloseList.Count == 0 )
		{
			return null;
		}
		return mLayerCloseList[ mLayerCloseList.Count-1 ];
	}
}
