/*
 * Drives the gacha result screen. Show registers a layer-close callback, fades the backdrop in and
 * starts the _Show coroutine. _Show hides every result widget, waits 2.6 seconds, plays the
 * rarity's effect, builds either the bat or the uniform preview, then scales or slides the titles,
 * text and buttons into place, and for bats pops in one to three stars by rarity. waitFlg stays
 * true until the coroutine ends, so the title, retry and point buttons ignore taps during the
 * animation, and isRotWait keeps FixedUpdate from spinning the preview until the widgets start
 * appearing. GachaSetting holds static id groups and a name/comment table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;

public class GachaResult : MonoBehaviour
{
	/// <summary>
	/// ガチャシーン
	/// </summary>
	[SerializeField]
	Scene_Gacha sceneGacha;

	/// <summary>
	/// オブジェクト
	/// </summary>
	[SerializeField]
	GameObject	active;
	/// <summary>
	/// バット
	/// </summary>
	GameObject batObj;
	/// <summary>
	/// ユニフォーム
	/// </summary>
	[SerializeField]
	[Header("ユニフォームオブジェクト")]
	MeshRenderer uniformObj;

	/// <summary>
	/// バット・ユニフォームオブジェクト
	/// </summary>
	[SerializeField]
	[Header("オブジェクト回転操作ルート")]
	Transform[] rootObjOperation;
	/// <summary>
	/// 演出オブジェクト
	/// </summary>
	[SerializeField]
	[Header("エフェクト")]
	ParticleSystem[] openEffect;
	/// <summary>
	/// タイトル(バット)
	/// </summary>
	[SerializeField]
	[Header("タイトル(バット)")]
	GameObject titleBatGet;
	/// <summary>
	/// タイトル(ユニフォーム)
	/// </summary>
	[SerializeField]
	[Header("タイトル(ユニフォーム)")]
	GameObject titleUniformGet;

	/// <summary>
	/// 色オブジェクト
	/// </summary>
	[SerializeField]
	[Header("色")]
	GameObject color;
	/// <summary>
	/// バット名オブジェクト
	/// </summary>
	[SerializeField]
	[Header("バット名")]
	GameObject batName;
	/// <summary>
	/// バット名テキスト
	/// </summary>
	[SerializeField]
	[Header("バット名テキスト")]
	TextMeshPro batNameText;
	/// <summary>
	/// レア度オブジェクト
	/// </summary>
	[SerializeField]
	[Header("レア度")]
	GameObject batRare;
	/// <summary>
	/// レア度(星)テキスト
	/// </summary>
	[SerializeField]
	[Header("レア度(星)")]
	TextMeshPro [] rareStar;
	/// <summary>
	/// バット説明オブジェクト
	/// </summary>
	[SerializeField]
	[Header("バット説明")]
	GameObject batDesc;
	/// <summary>
	/// バット説明テキスト
	/// </summary>
	[SerializeField]
	[Header("バット説明テキスト")]
	TextMeshPro batDescText;
	/// <summary>
	/// タイトルボタン
	/// </summary>
	[SerializeField]
	[Header("タイトルボタン")]
	GameObject titleBt;
	/// <summary>
	/// リトライボタン
	/// </summary>
	[SerializeField]
	[Header("リトライボタン")]
	GameObject retryBt;

	/// <summary>
	/// ポイント獲得ボタン
	/// </summary>
	[SerializeField]
	[Header("ポイント獲得ボタン")]
	ObjectStress pointGetBt;

	/// <summary>
	/// 背景フェード
	/// </summary>
	[SerializeField]
	[Header("背景フェード")]
	tk2dSprite backFade;

	/// <summary>
	/// 所持ポイント
	/// </summary>
	[SerializeField]
	[Header("所持ポイント")]
    HavePointDisplay havePointDisplay;

    [SerializeField]
    [Header("ポイント獲得ボタン")]
    private tk2dButtonController getPointBtn;
    /// <summary>
    /// Seconds left until Update next asks whether a video ad can play; it is reset to 0.5 after
    /// each check, so the button tint is refreshed about twice a second instead of every frame.
    /// </summary>
    private float getPointBtnUpdateTime = 0f;

    /// <summary>
    /// True while the result animation runs, and every click handler returns early while it is set;
    /// it starts true, so taps before the first Show are ignored as well.
    /// </summary>
    bool	waitFlg = true;
	/// <summary>
	/// Blocks the preview rotation in FixedUpdate; _Show sets it on reset and clears it once the
	/// widgets begin scaling in.
	/// </summary>
	bool	isRotWait = true;
	
	/// <summary>
	/// Scale each star jumps to before shrinking back to 1, so it appears to drop in from 20 times
	/// its size.
	/// </summary>
	float STAR_EXPAND_SACLE = 20f;

	/// <summary>
	/// Scratch colour reused as the fade target for each star in turn.
	/// </summary>
	Color colorTemp;


	/// <summary>
	/// Close callback registered by OpenLayer; whatever the close type, closing this layer sends
	/// the player back to the title scene.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	/// <summary>
	/// レイヤーを開いた時に呼ばれる
	/// </summary>
	private void OpenLayer()
	{
		// Registering LayerEnd here is what later makes IsActive return true for this screen.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// レイヤーに設定されているか
	/// </summary>
	public bool IsActive()
	{
		// Delegate comparison: true only while the current layer's close callback is this
		// instance's LayerEnd (same method on the same object).
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// シーン返還
	/// </summary>
	private void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
	}

	//------------------------------------------------------------
	void Start()
	{
        // The texture is set once at startup; after that Update only changes the button's tint.
        this.getPointBtn.TextureName = "btn_pointget";
	}

	//------------------------------------------------------------
	/// <summary>
	/// タイトルボタンが押されたとき
	/// </summary>
	public void ClickTitleBtn()
	{
		// Ignores the tap unless this screen owns the current layer and the result animation has
		// finished.
		if (!IsActive() || waitFlg == true)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
	}

	//------------------------------------------------------------
	/// <summary>
	/// リトライボタンが押されたとき
	/// </summary>
	public void ClickRetryBtn()
	{
		if (!IsActive() || waitFlg == true)
		{
			return;
		}

		// ポイントが足りている場合
		if (sceneGacha.PLAY_POINT <= GameSaveData.GetHavePoint())
		{
			// Holdings equal to the cost also pass, e.g. cost 100 and 100 points held: the gacha
			// scene is loaded again for another draw.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		}
		else
		{
			// Short on points: the dialog gets CompleteVideoAd to credit an ad reward and
			// UpdateHavePoint to refresh the total.
			sceneGacha.OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
		}
		// The button sound plays in both branches.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	//------------------------------------------------------------
	/// <summary>
	/// ポイント獲得ボタンが押されたとき
	/// </summary>
	public void ClickGetPointBtn()
	{
		if (!IsActive() || waitFlg == true)
		{
			return;
		}
		// The gacha scene decides how points are earned; the reward itself is credited in
		// CompleteVideoAd.
		sceneGacha.GetPoint(CompleteVideoAd, UpdateHavePoint);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void UpdateHavePoint()
	{
		// Only refreshes the shown total; the saved points are not changed here.
		this.havePointDisplay.UpdateDisplay();
	}

	private void CompleteVideoAd(bool _success)
	{
		// Success credits a fixed 100 points, refreshes the display and starts the point-gain
		// animation with the same 100; failure only logs.
		if (_success)
		{
			GameSaveData.AddHavePoint(100, true);
			havePointDisplay.UpdateDisplay();
			SingletonCustom<PointGetProduction>.Instance.Start(100);
			Debug.Log("視聴成功");
		}
		else
		{
			Debug.Log("視聴失敗");
		}
	}

	//------------------------------------------------------------
	/// <summary>
	/// オブジェクト表示
	/// </summary>
	public void Show()
	{
		// Registered first, so IsActive is already true when the coroutine later unlocks input.
		OpenLayer();
		havePointDisplay.UpdateDisplay();
		if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
		{
			// For uniforms the effect is moved to the uniform's height; openEffect is indexed by
			// the numeric rarity, so it needs one entry per rarity value.
			openEffect[(int)sceneGacha.GetRarity()].transform.SetPositionY(uniformObj.transform.parent.position.y);
		}
		else
		{
			
		}
		// Stopped and hidden now; _Show reactivates and plays it after its 2.6-second delay.
		openEffect[(int)sceneGacha.GetRarity()].Stop();
		openEffect[(int)sceneGacha.GetRarity()].gameObject.SetActive(false);
		active.SetActive(true);

		// The backdrop starts fully transparent and reaches 60% opacity over 2 seconds, covering
		// the coroutine's first wait.
		backFade.color = new Color(1, 1, 1, 0);
		iTween.ColorTo(backFade.gameObject, iTween.Hash(
									        "color", new Color(1, 1, 1, 0.6f),	//	色
									        "time", 2.0f,	//	時間
									        "easetype", iTween.EaseType.easeOutQuart		//	移動タイプ
									        ));
		// Input stays locked until this coroutine sets waitFlg to false at its end.
		StartCoroutine(_Show());
	}

	//------------------------------------------------------------
	/// <summary>
	/// オブジェクト非表示
	/// </summary>
	public void Hide()
	{
		// Tells the scene manager that closing finished, then hides the root object.
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		active.SetActive(false);
	}

	//------------------------------------------------------------
	/// <summary>
	/// オブジェクト表示
	/// </summary>
	/// <returns></returns>
	IEnumerator _Show()
	{
		//----------
		//	最初を非表示
		//----------
		waitFlg = true;
		isRotWait = true;
		// Reset: titles, description, buttons and point display shrink to zero, while the colour
		// label and bat name and rarity rows move offscreen to x = ±800 so the tweens below can
		// bring them in.
		titleBatGet.transform.SetLocalScale(0, 0, 1);
		titleUniformGet.transform.SetLocalScale(0, 0, 1);
		color.transform.SetLocalPositionX(800);
		batName.transform.SetLocalPositionX(-800);
		batRare.transform.SetLocalPositionX(-800);
		batDesc.transform.SetLocalScale(0, 0, 1);
		titleBt.transform.SetLocalScale(0, 0, 1);
		retryBt.transform.SetLocalScale(0, 0, 1);
		pointGetBt.transform.SetLocalScale(0, 0, 1);
        havePointDisplay.transform.SetLocalScale(0, 0, 1);

		// Scaled to zero on all axes; only the uniform branch scales it back up, so after a bat
		// result the uniform stays hidden.
		uniformObj.transform.parent.SetLocalScale(0, 0, 0);
		// CreateBat only instantiates when batObj is null, so the previous bat is destroyed here
		// to get a fresh model for the new number.
		if (batObj != null)
		{
			// 以前のバットがあれば削除
			Destroy(batObj);
			batObj = null;
		}

		//	少し待つ
		yield return new WaitForSeconds(2);

		//	少し待つ
		yield return new WaitForSeconds(0.6f);

		//----------
		//	オブジェクト設定
		//----------
		openEffect[(int)sceneGacha.GetRarity()].gameObject.SetActive(true);

		//	パーティクル再生
		openEffect[(int)sceneGacha.GetRarity()].Play();
		// バットを入手したか
		if (sceneGacha.CheckGetItemType( Scene_Gacha.GetItemType.BAT))
		{
			// CreateBat also fills the description text, so only the name is set here.
			CreateBat(sceneGacha.getBatDataNo, sceneGacha.getBatDataColor);

			//	バットの名前を設定
			batNameText.text = SingletonCustom<BatListManager>.Instance.GetBatData(sceneGacha.getBatDataNo).name;
		}
		// ユニフォームを入手した
		else
		{
			// ユニフォーム設定
			uniformObj.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(sceneGacha.getUniformNo);

			// 表示
			uniformObj.gameObject.SetActive(true);
			// Turns the uniform 180 degrees around Y before rotation is unlocked.
			uniformObj.transform.SetLocalEulerAnglesY(180);

			// テキスト設定
			batDescText.text = "新しいユニフォームを" + Environment.NewLine + "手に入れたよ！";
			// Moves the text left by half its preferred width, e.g. a 300-wide text goes to x =
			// -150, centring it if its origin is its left edge.
			batDescText.transform.SetLocalPositionX(-batDescText.preferredWidth * 0.5f);

			// 背景出現
			iTween.ScaleTo(uniformObj.transform.parent.gameObject, iTween.Hash(
											        "x", 1,	//	移動座標
											        "y", 1,	//	移動座標
											        "z", 1,	//	移動座標
											        "time", 0.2f,	//	時間
											        "easetype", iTween.EaseType.linear		//	移動タイプ
											        ));
		}

		// All four sound effects start in the same frame.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_0, false, 0, 0.5f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1, false, 0, 0.5f);

		//	少し待つ
		yield return new WaitForSeconds(0.2f);
		// Only the title matching the item type grows in; the other one stays at zero scale.
		iTween.ScaleTo(sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.BAT) ? titleBatGet : titleUniformGet, iTween.Hash(
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.2f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.easeOutBounce		//	移動タイプ
										        ));
		// The colour label slides in only when the drawn bat colour is not COLOR_0; the check
		// reads getBatDataColor for uniform results too.
		if (sceneGacha.getBatDataColor != GameSaveData.BAT_COLOR_TYPE.COLOR_0)
		{

			iTween.MoveTo(color, iTween.Hash(
											        "x", 215.4f,	//	移動座標
											        "time", 0.2f,	//	時間
											        "islocal", true,	//	ローカル座標
											        "easetype", iTween.EaseType.linear		//	移動タイプ
											        ));
		}
		// Bat results only; for uniforms the name row stays offscreen at x = -800.
		if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.BAT))
		{
			iTween.MoveTo(batName, iTween.Hash(
											        "islocal", true,	//	ローカル座標
											        "x", -178f,	//	移動座標
											        "time", 0.2f,	//	時間
											        "easetype", iTween.EaseType.linear	//	移動タイプ
											        ));
		}

		// Description, both buttons, the point button and the point display all scale in together
		// over 0.2 seconds.
		iTween.ScaleTo(batDesc, iTween.Hash(
										        "islocal", true,	//	ローカル座標
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.2f,	//	時間
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
		iTween.ScaleTo(titleBt, iTween.Hash(
										        "islocal", true,	//	ローカル座標
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.2f,	//	時間
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
		iTween.ScaleTo(retryBt, iTween.Hash(
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.2f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
		iTween.ScaleTo(pointGetBt.gameObject, iTween.Hash(
												"x", 1f,	//	移動座標
												"y", 1f,	//	移動座標
												"time", 0.2f,	//	時間
												"islocal", true,	//	ローカル座標
												"easetype", iTween.EaseType.linear		//	移動タイプ
                                                ));

        iTween.ScaleTo(havePointDisplay.gameObject, iTween.Hash(
                                                "x", 1f,	//	移動座標
                                                "y", 1f,	//	移動座標
                                                "time", 0.2f,	//	時間
                                                "islocal", true,	//	ローカル座標
                                                "easetype", iTween.EaseType.linear		//	移動タイプ
                                                ));
        // Rotation starts while these widgets are still scaling in.
        isRotWait = false;

		//	少し待つ
		yield return new WaitForSeconds(0.2f);
		pointGetBt.enabled = true;
		// The title then pulses between scale 1 and 1.15, one second each way, with no end set.
		iTween.ScaleTo(sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.BAT) ? titleBatGet : titleUniformGet, iTween.Hash(
								        "x", 1.15f,	//	サイズ
								        "y", 1.15f,	//	サイズ
								        "time", 1.0f,	//	時間
								        "islocal", true,	//	ローカル座標
                                        "loopType", iTween.LoopType.pingPong,		//	ループタイプ
								        "easetype", iTween.EaseType.easeInOutQuad		//	移動タイプ
								        ));
		if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.BAT))
		{
			// The rarity row slides in for bats only.
			iTween.MoveTo(batRare, iTween.Hash(
													        "x", -310f,	//	移動座標
													        "time", 0.2f,	//	時間
													        "islocal", true,	//	ローカル座標
													        "easetype", iTween.EaseType.linear		//	移動タイプ
													        ));


			// Every star is zeroed first, so stars the rarity checks skip stay invisible.
			for (int i = 0; i < rareStar.Length; i++)
			{
				rareStar[i].transform.localScale = new Vector3(0, 0, 1);
			}

			//	少し待つ
			yield return new WaitForSeconds(0.4f);

			// Fade target is the star's own colour at full alpha.
			colorTemp = rareStar[0].color;
			colorTemp.a = 0;
            colorTemp = rareStar[0].color;
			colorTemp.a = 1;
			iTween.ScaleTo(rareStar[0].gameObject, iTween.Hash(
									        iTween.PARAM_LIST.COLOR, colorTemp,	// 色
									        "time", 0.4f,	//	時間
									        "islocal", true,	//	ローカル座標
									        "easetype", iTween.EaseType.linear		//	移動タイプ
									        ));
			// Jumps to 20 times size, then shrinks to 1 over 0.4 seconds; each further star starts
			// 0.2 seconds after the previous one.
			rareStar[0].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
			iTween.ScaleTo(rareStar[0].gameObject, iTween.Hash(
									        "x", 1f,	//	移動座標
									        "y", 1f,	//	移動座標
									        "time", 0.4f,	//	時間
									        "islocal", true,	//	ローカル座標
									        "easetype", iTween.EaseType.linear		//	移動タイプ
									        ));
			yield return new WaitForSeconds(0.2f);


			// Second star only for RARE or higher, third only for SUPER_RARE or higher, going by
			// enum order; a RARE bat shows two stars.
			if (SingletonCustom<BatListManager>.Instance.GetBatData(sceneGacha.getBatDataNo).rarity >= GameDataParams.Rarity.RARE)
			{
				colorTemp = rareStar[1].color;
				colorTemp.a = 0;
				colorTemp = rareStar[1].color;
				colorTemp.a = 1;
				iTween.ScaleTo(rareStar[1].gameObject, iTween.Hash(
										        iTween.PARAM_LIST.COLOR, colorTemp,	// 色
										        "time", 0.4f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
				rareStar[1].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
				iTween.ScaleTo(rareStar[1].gameObject, iTween.Hash(
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.4f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
			}
			// This wait runs even when the star is skipped, so the timing is the same for every
			// rarity.
			yield return new WaitForSeconds(0.2f);

			if (SingletonCustom<BatListManager>.Instance.GetBatData(sceneGacha.getBatDataNo).rarity >= GameDataParams.Rarity.SUPER_RARE)
			{
				colorTemp = rareStar[2].color;
				colorTemp.a = 0;
				colorTemp = rareStar[2].color;
				colorTemp.a = 1;
				iTween.ScaleTo(rareStar[2].gameObject, iTween.Hash(
										        iTween.PARAM_LIST.COLOR, colorTemp,	// 色
										        "time", 0.4f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
				rareStar[2].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
				iTween.ScaleTo(rareStar[2].gameObject, iTween.Hash(
										        "x", 1f,	//	移動座標
										        "y", 1f,	//	移動座標
										        "time", 0.4f,	//	時間
										        "islocal", true,	//	ローカル座標
										        "easetype", iTween.EaseType.linear		//	移動タイプ
										        ));
			}
			yield return new WaitForSeconds(0.2f);
		}
		// For bats this happens 1.0 second later than for uniforms (waits of 0.4, 0.2, 0.2 and 0.2
		// for the stars).
		waitFlg = false;
	}

	//------------------------------------------------------------
	/// <summary>
	/// バット生成
	/// </summary>
	public void CreateBat(int _no, GameSaveData.BAT_COLOR_TYPE _color)
	{
		// オブジェクト回転
		rootObjOperation[(int)Scene_Gacha.GetItemType.BAT].transform.SetEulerAngles(10, -10, 35);

		int no = _no;
		GameSaveData.BAT_COLOR_TYPE color = _color;
		// Scale applied to the bat model under the root.
		float SIZE = 500;

		// When batObj is already set, the old model is kept and only its angles, colour and
		// description change.
		if (batObj == null)
		{
			// Created at the root's position, then parented and moved to the root's local origin.
			batObj = SingletonCustom<BatListManager>.Instance.InstantiateObj<GameObject>(no, rootObjOperation[(int)Scene_Gacha.GetItemType.BAT].transform.position, Quaternion.identity);
			batObj.transform.parent = rootObjOperation[(int)Scene_Gacha.GetItemType.BAT].transform;
			batObj.transform.SetLocalPosition(0,0,0);
			batObj.transform.SetLocalScale(SIZE, SIZE, SIZE);
		}
		// World-space rotation, so the bat starts at its preview angles whatever the root's tilt;
		// the root's later spin still turns it.
		batObj.transform.eulerAngles = SingletonCustom<BatListManager>.Instance.GetBatData(no).previewEulerAngles;
		batObj.GetComponent<BatData>().ChangeColor((int)color);
		// The root is collapsed to zero and grows back to full size over 0.2 seconds.
		rootObjOperation[(int)Scene_Gacha.GetItemType.BAT].transform.localScale = Vector3.zero;
		iTween.ScaleTo(rootObjOperation[(int)Scene_Gacha.GetItemType.BAT].gameObject, iTween.Hash(
								        "x", 1,	//	移動座標
								        "y", 1,	//	移動座標
								        "z", 1,	//	移動座標
								        "time", 0.2f,	//	時間
								        "easetype", iTween.EaseType.linear		//	移動タイプ
								        ));

		// バット説明設定
		batDescText.text = SingletonCustom<BatListManager>.Instance.GetBatData(no).batDesc;
		// Same centring as the uniform text: half the preferred width to the left.
		batDescText.transform.SetLocalPositionX(-batDescText.preferredWidth * 0.5f);
	}

    void Update()
    {

        // On Android the button tint is left unchanged; other platforms poll ad availability.
        if (AdManager.Instance.IsAndroid())
        {
        }
        else
        {
            if (getPointBtnUpdateTime <= 0.0f)
            {
                // White when a video ad can play, gray otherwise.
                if (AdManager.Instance.IsCanPlayVideoAds())
                {
                    getPointBtn.Color = ColorPalet.white;
                }
                else
                {
                    getPointBtn.Color = ColorPalet.gray;
                }
                getPointBtnUpdateTime = 0.5f;
            }
            else
            {
                getPointBtnUpdateTime -= Time.deltaTime;
            }
        }
    }

	void FixedUpdate()
	{
		// 回転待機しているか
		if (isRotWait == true)
		{
			return;
		}

        // Spins the root chosen by the item type at 40 degrees per second around its own Y axis;
        // the enum value indexes rootObjOperation, so their order must match.
        rootObjOperation[(int)sceneGacha.GetGetItemType()].Rotate(Vector3.up * 40 * Time.deltaTime, Space.Self);
	}

	public MeshRenderer GetUniformObj()
	{
		// Returns the uniform renderer so other code can reach its material and transform.
		return uniformObj;
	}
}

/// <summary>
/// Static data only: four id groups and a table of names with comments.
/// </summary>
public class GachaSetting : MonoBehaviour {

	// Rare0は8種類
	public static int[] Rare_0 = new int[] {0,1,2,3,4,5,6,7};
	// Rare1は7種類
	public static int[] Rare_1 = new int[] {8,9,10,13,14,15,16 };
	// Rare2は4種類
	public static int[] Rare_2 = new int[] { 11,12,17,18 };
    /// <summary>
    /// The four groups together hold each id from 0 to 21 exactly once; Rare_1 skips 11 and 12,
    /// which sit in Rare_2.
    /// </summary>
    public static int[] Rare_3 = new int[] { 19,20,21};

	/// <summary>
	/// Pairs a display name with a comment text that uses \n for line breaks.
	/// </summary>
	public struct ERASER_SETTING
	{
		public string name;
		public string comment;

		public ERASER_SETTING(string name, string comment)
		{
			this.name = name;
			this.comment = comment;
		}
	}

	/// <summary>
	/// Holds 22 entries, the same count as the ids in the four groups above.
	/// </summary>
	public static ERASER_SETTING[] EraserTable = new ERASER_SETTING[]
	{
		new ERASER_SETTING("ボールペン", "ボールペンデビュー！\nでもやっぱり鉛筆の方が\n書きやすいかも？"),
		new ERASER_SETTING("サインペン","サインの練習中！\n夢は大きく！"),
		new ERASER_SETTING("色ペン","カチッ...カチッ...\nなんとなく押したくなる"),
		new ERASER_SETTING("3色ペン","3色使えるすごいやつ\n赤ばかりが減っていく..."),
		new ERASER_SETTING("蛍光ペン","赤の蛍光ペンに" +
										 "緑の下じき\nを被せてみよう！\n" +
										 "...文字が消えた！"),
		new ERASER_SETTING("インクペン","気がつくと転がって\nどこかにいってる"),
		new ERASER_SETTING("サインペン（太）","ごくぶと！\nこれで名前は書けるかな？"),
		new ERASER_SETTING("10色ペン", "これさえあれば\nなんでも描ける気がする\n...気がするだけ"),

		new ERASER_SETTING("水玉ペン","雨の日はなんとなく\nこのペンを使ってる"),
		new ERASER_SETTING("かわいいペン","女の子の可愛いは\nペンから始まる"),
		new ERASER_SETTING("かっこいいペン", "これさえあれば\n今日からモテモテ！"),
		new ERASER_SETTING("高級っぽいペン", "値段なんて関係ない\n高級っぽければいいのだ"),
		new ERASER_SETTING("フェルトペン", "油性でラクガキは\nやめよう！"),
		new ERASER_SETTING("サッカーペン", "これさえあれば\nキミもサッカー好き！"),
		new ERASER_SETTING("ひよこペン", "ピヨピヨ\nピヨピヨ\nピヨピ・・・"),
		new ERASER_SETTING("ケーキペン", "今日のおやつは何だろう？\nきっとケーキだ！"),

		new ERASER_SETTING("ラーペン", "ラーメン好きのあなたに\n送るペン"),
		new ERASER_SETTING("カラフルペン", "こいつがあれば\n色鉛筆を忘れても\n大丈夫さ！"),
		new ERASER_SETTING("万年筆", "ひとあし先に\n大人の仲間入り！"),

		new ERASER_SETTING("ドライバー", "全力でかっとばせ！"),
		new ERASER_SETTING("アイアン", "なんでもこなす秀才くん"),
		new ERASER_SETTING("パター", "最後はやさしくホールイン")
	};
}
