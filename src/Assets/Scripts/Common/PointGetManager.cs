/*
 * Two singleton components handle awarding points. PointGetProduction plays the award animation:
 * it sets the point text, slides the anchor in, holds it, then slides it out, while playing a
 * particle effect and an optional sound. It can also add the points to the save data and calls
 * back when the slide-in ends. PointGetManager runs the point dialog, which scales open and
 * registers a layer-close callback; once a second, Update polls AdManager for reward points, which
 * UpdatePoint saves and shows. Closing and the button handlers act only while that callback is the
 * current layer's. A successful video ad awards 100 points and then restores the scene's BGM.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//--------------------------
//  ポイント獲得演出
//--------------------------
[DisallowMultipleComponent]
public class PointGetProduction : SingletonCustom<PointGetProduction>
{
    //-----------------------------
    //  定数
    //-----------------------------
    //  アニメーション時間
    [SerializeField, Header( "アニメーション時間" )]
    float ANI_TIME = 1.0f;

    //-----------------------------
    //  シリアライズ変数
    //-----------------------------
    //  ポイントアンカー
    [SerializeField, Header( "ポイントアンカー" )]
    Transform pointAnchor;
    //  獲得ポイント
    [SerializeField, Header( "獲得ポイント" )]
    TextMesh getPoint;
    //  テキストアンカー
    [SerializeField, Header( "テキストアンカー" )]
    Transform textAnchor;
	/// <summary>
	/// Taken from getPoint in Start; its bounds measure the rendered text width.
	/// </summary>
	Renderer textRenderer;
    //  獲得エフェクト
    [SerializeField, Header( "獲得エフェクト" )]
    ParticleSystem getEffect;

	/// <summary>
	/// Width of the text at startup, used as the baseline for centring later texts.
	/// </summary>
	float wSizeDef;

    /// <summary>
    /// Inspector local position of the anchor: the slide-out goes to -posDef.x, mirroring the start
    /// side, and a reset returns to posDef.x.
    /// </summary>
    Vector3 posDef;

    //  完了時コールバック
    Action finishCallBack;

    //--------------------------
    //  開始処理
    //--------------------------
    void Start()
    {
        // The overloaded Start(int, ...) relies on these three fields, so it fails if it is called
        // before Unity has run this Start.
        textRenderer = getPoint.GetComponent<Renderer>();

        wSizeDef = textRenderer.bounds.size.x;

        posDef = pointAnchor.localPosition;
    }

    //--------------------------
    //  開始
    //  _getPoint:獲得ポイント
    //  _addPoint:最後にポイントを足すか
    //--------------------------
    public void Start( int _getPoint, bool _addPoint = false, Action _action = null, float _posY = 0.0f, bool _isPlaySe = true )
    {
        getPoint.text = _getPoint.ToString() + "P";
		// Shifts the text by half its width change so it stays centred, e.g. default width 2 and
		// new width 3 give x = (3 - 2) * 0.5 = 0.5.
		textAnchor.transform.SetLocalPositionX(( textRenderer.bounds.size.x - wSizeDef ) * 0.5f);

		// 演出リセット
		ResetProduction();

        // 座標の設定
        pointAnchor.SetLocalPositionY(posDef.y + _posY);

		// 移動開始
		iTween.MoveTo( pointAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 0,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.TIME, ANI_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
			iTween.PARAM_LIST.CALL_END_METHOD, "CallBackAnim",
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject ) );
		// The slide-out is delayed by ANI_TIME * 2, so with ANI_TIME 1 the text arrives at 1s,
		// holds until 2s and leaves by 3s. Only the first tween calls CallBackAnim, so the
		// callback fires on arrival.
		iTween.MoveTo( pointAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.X, -posDef.x,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.TIME, ANI_TIME,
            iTween.PARAM_LIST.DELAY, ANI_TIME * 2.0f ) );

		// エフェクトを再生
		getEffect.Play();

        //  ポイント加算
		if( _addPoint )
		{
            // CompleteVideoAd leaves this false and adds points through UpdatePoint instead, so
            // the points are added only once.
            GameSaveData.AddHavePoint( _getPoint, true );
		}

        // SE再生
        if( _isPlaySe )
        {
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);
        }

        // Each call replaces the previous callback, so a still-pending earlier callback is never
        // invoked. It is set here after the tweens start, which is still before the first tween
        // ends.
        finishCallBack = _action;
    }

    //-------------------------
    //  アニメーションコールバック
    //  iTween用コールバック
    //-------------------------
    void CallBackAnim()
    {
        // Null when Start was called without _action.
        if( finishCallBack != null )
        {
            finishCallBack();
        }
    }

    //-------------------------
    //  演出リセット
    //  所持ポイントを増やした後演出が
    //  終了する前にResetする必要あり
    //-------------------------
    public void ResetProduction()
    {
        // Stops both tweens, including the delayed slide-out, before the anchor snaps back to its
        // default x.
        iTween.Stop(pointAnchor.gameObject);
		pointAnchor.SetLocalPositionX(posDef.x);
		// Clear also removes particles already emitted, so a restart shows no leftover burst.
		getEffect.Stop();
        getEffect.Clear();
	}

    //-------------------------
    //  アニメーション終了
    //-------------------------
    void AniFinish()
    {
        Debug.Log( "ポイント獲得演出" );
    }


    //-------------------------
    //  更新処理 
    //-------------------------
    void Update()
    {

    }
}

//----------------------------
// ポイント獲得報酬
//----------------------------
public class PointGetManager : SingletonCustom<PointGetManager>
{
    [SerializeField] private GameObject				mDialogAnchor; //< ダイアログアンカー
    [SerializeField] private HavePointDisplay		mHavePointText; //< 所持ポイント表示テキスト
    [SerializeField] private GameObject				mTouchBlock; //< タッチブロック
								    
    /// <summary>
    /// Becomes true 0.5s after opening, when the scale-in ends, and false as soon as closing
    /// starts. It gates the display refresh and the in-dialog polling.
    /// </summary>
    private bool			mDialogShowFlg; //< ダイアログが表示されているか
	[SerializeField] private GameObject offerWallButton;
    [SerializeField] private tk2dSprite videoAdButton;
    /// <summary>
    /// Starts at 0, so the first Update polls at once.
    /// </summary>
    float mPointCheckInterval; //< ポイントチェック間隔
	/// <summary>
	/// Set on each OpenDialog and invoked after every point refresh while the dialog is shown.
	/// </summary>
	public Action updatePoint;

    /// <summary>
    /// Registered as the layer's close callback, so closing the layer from SceneManager contracts
    /// the dialog.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        DialogContract();
    }//-- LayerEnd --//

    private void OpenLayer()
    {
        SceneManager.Instance.AddNowLayerCloseCallBack( LayerEnd );
    }//-- OpenLayer --//

    /// <summary>
    /// Delegate equality holds when the target and method match, so this is true only while this
    /// instance's LayerEnd is the current layer's close callback.
    /// </summary>
    private bool IsActive()
    {
        return ( SceneManager.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( LayerEnd ) );
    }

    /// <summary>
    /// The points are always saved, but the display and updatePoint run only while the dialog is
    /// fully shown.
    /// </summary>
    public void UpdatePoint( int _value )
    {
        GameSaveData.AddHavePoint(_value, true);
        if( mDialogShowFlg )
        {
            mHavePointText.UpdateDisplay();
            if( updatePoint != null )
            {
                updatePoint();
            }
        }
    }

    //-------------------------
    //  更新
    //------------------------- 
    private void Update()
    {
        mPointCheckInterval -= Time.deltaTime;

        if( mPointCheckInterval <= 0.0f )
        {
            // ダイアログ表示中のみ更新
            if( mDialogShowFlg )
            {
				// Video button alpha is 1.0 when an ad can play and 0.6 otherwise.
				AdManager.Instance.GetRewardPoint(UpdatePoint);
                
                if( AdManager.Instance.IsCanPlayVideoAds( false ) )
                {
                    videoAdButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
                else
                {
                    videoAdButton.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
                }
            }


            // While the dialog is hidden, polling runs only in these four scenes. During the 0.5s
            // opening the anchor is active but the flag is still false, so neither branch polls.
            if( !mDialogAnchor.activeSelf )
            {
                if ( SceneManager.Instance.CheckNowScene( SceneManager.SceneType.TITLE )      ||
                     SceneManager.Instance.CheckNowScene( SceneManager.SceneType.MAIN_GAME )  ||
                     SceneManager.Instance.CheckNowScene( SceneManager.SceneType.AREA_SELECT )||
                     SceneManager.Instance.CheckNowScene( SceneManager.SceneType.GACHA ))
                {
                    AdManager.Instance.GetRewardPoint(UpdatePoint);
                }
            }

            // Reset rather than accumulated, so a long frame causes one poll, not several catch-up
            // polls.
            mPointCheckInterval = 1.0f;
        }
    }

    public bool IsOpenDialog()
    {
        return mDialogAnchor.activeSelf;
    }

    public void OpenDialog( Action _updatePoint = null )
    {
        // activeSelf stays true during the 0.5s close, so opening during a close is ignored.
        if( IsOpenDialog() )
        {
            return;
        }

        OpenLayer();

        // タッチブロックセット
        mTouchBlock.SetActive(true);

        mDialogAnchor.SetActive( true );
        // CalcManager.mCalcVector3 is a shared scratch vector; the dialog is at full scale while
        // the display refreshes.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = CalcManager.mCalcVector3.z = 1.0f;
        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;

        // 所持ポイントの更新
        mHavePointText.UpdateDisplay();

        // Scale (0,0,1): the dialog collapses in x and y but keeps z, then the tween grows it to 1
        // over 0.5s.
        CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
        CalcManager.mCalcVector3.z = 1.0f;
        if( AdManager.Instance.IsCanPlayVideoAds( false ) )
        {
            videoAdButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            videoAdButton.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
        }
        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
        iTween.ScaleTo(
            mDialogAnchor,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.0f,
                iTween.PARAM_LIST.Y, 0.0f,
                iTween.PARAM_LIST.TIME, 0.0f ) );

        iTween.ScaleTo( mDialogAnchor,
                        iTween.Hash( iTween.PARAM_LIST.X,           1.0f,
                                     iTween.PARAM_LIST.Y,           1.0f,
                                     iTween.PARAM_LIST.TIME,        0.5f,
                                     iTween.PARAM_LIST.EASE_TYPE,   iTween.EaseType.easeOutBack ) );
        updatePoint = _updatePoint;

        // Marks the dialog shown only after the 0.5s scale-in.
        StartCoroutine(_OpenDialogFinish());
    }

    public IEnumerator _OpenDialogFinish()
    {
        // 多少時間を置いて切っている
        yield return new WaitForSeconds(0.5f);

        mDialogShowFlg = true;
    }

    public void DialogContract()
    {
        // Ignored when another layer's close callback is current, which also stops a repeat close.
        if (IsActive() == false)
        {
            return;
        }

        iTween.ScaleTo(
            mDialogAnchor,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.0f,
                iTween.PARAM_LIST.Y, 0.0f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack ) );

        // Cleared at once so the polling refresh stops during the scale-out.
        mDialogShowFlg = false;

        StartCoroutine( DialogClose() );

        // SE
        AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

    public IEnumerator DialogClose()
    {
        // 多少時間を置いて切っている
        yield return new WaitForSeconds(0.5f);

        // ダイアログとタッチブロック
        mDialogAnchor.SetActive( false );
        mTouchBlock.SetActive( false );

        // Reported only after the anchor and touch block are deactivated.
        SceneManager.Instance.CloseComplete();
    }

    public void ClickRewardButton()
    {
        if(IsActive() == false)
        {
            return;
        }

        Debug.Log("AdManager.Instance.ShowTapjoyOfferWall()");
		AdManager.Instance.ShowTapjoyOfferWall();

        // SE
        AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

    public void ClickMovieAdButton()
    {
        if( IsActive() == false )
        {
            return;
        }

        // With no ad available the button does nothing and plays no SE.
        if( AdManager.Instance.IsCanPlayVideoAds( false ) )
        {
            // BGMの一時停止
            if( AudioManager.Instance != null )
            {
                // BGM is stopped for the ad; CompleteVideoAd restarts it.
                AudioManager.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
            }

            // 動画広告再生
			AdManager.Instance.PlayVideoAds(CompleteVideoAd, false);

            Debug.Log("ClickMovieAdButton");

            // SE
            AudioManager.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
        }
    }

    //-------------------------
    //  広告終了
    //  _success:成功したか
    //-------------------------
    private void CompleteVideoAd( bool _success )
    {
		// The production is started with _addPoint false, so UpdatePoint(100) is the only place
		// these points are added.
		if(_success)
		{
			// 報酬獲得
			PointGetProduction.Instance.Start(100);

			// 報酬加算
			this.UpdatePoint(100);
		}
		else
		{
			
		}

        // BGM再生
        if( ( AudioManager.Instance != null ) && AudioManager.Instance.IsSound() )
        {
            // The BGM is restored whether or not the ad succeeded, but only if sound is enabled;
            // the track depends on the current scene.
            if( SceneManager.Instance.CheckNowScene( SceneManager.SceneType.GACHA ) )
            {
                AudioManager.Instance.BgmPlay( AudioManager.BGM_INDEX.GACHA, true, 0.0f, 0.85f );
            }
			else if( SceneManager.Instance.CheckNowScene( SceneManager.SceneType.ONLINE_BATTLE ) )
			{
				AudioManager.Instance.BgmPlay( AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, 0.85f );
			}
            else
            {
                AudioManager.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, true, 0.0f, 0.85f );
            }
        }
    }
}
