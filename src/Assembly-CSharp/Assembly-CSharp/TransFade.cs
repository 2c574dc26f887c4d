/*
 * Builds at Awake a full-screen overlay canvas holding a radially filled Image with a randomly
 * chosen transition material, then animates that Image with two coroutines. FadeIn starts from a
 * full fill and ramps both the image alpha and the material's _TransValue from 0 to 1, with
 * touchObj active meanwhile. FadeOut shrinks fillAmount from 1 to 0 and then resets _TransValue to
 * 0. Both advance on unscaled time, so they keep moving while Time.timeScale is 0. Both write the
 * same Image each frame, so running them together makes them overwrite each other.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TransFade : MonoBehaviour {
	//タッチ判定用オブジェクト
	[SerializeField, Header("タッチ判定用オブジェクト")]
	private GameObject touchObj;
	//フェード演出用のマテリアル配列
	[SerializeField, Header("フェード時演出用マテリアル")]
	private Material[] matTransition;
	//フェード時の描画位置に使用するオブジェクト用RectTransform
 	private RectTransform transImageRectTransfrm;
 	private GameObject transImageObj;
 	private Texture2D transTexture;
 	private Sprite transSprite;
 	private Image transImage;
 	private CanvasScaler fadeCancasScaler;
 	private Canvas fadeCanvas;

	//フェードカラー
	[SerializeField, Header("フェードカラー設定")] 
	private Color transitionColor = Color.black;

#region FadeIn
	public void FadeIn(float _time)
	{
		// Each call starts a new coroutine; an earlier one still running is not stopped.
		StartCoroutine(_TransFadeIn(_time));
	}

	//フェードイン　点滅でいうPauseの状態から始まりFadeIN
	IEnumerator _TransFadeIn(float _trans_time)
	{
		//時間制御，フェードが完了した時のColorのα値
		float timeCnt = 0.0f;
		float lerp = 0;

		//タッチ判定用オブジェクトをアクティブに
		touchObj.SetActive(true);

		//フェードのマテリアルにColor変更用変数セット
		transImage.material.SetFloat("_TransValue", lerp);

		//Fill値を１（真っ暗）スタート
		transImage.fillAmount = 1.0f;

		// lerp is computed before timeCnt advances, so the last step can stop short of 1, and the
		// SetFloat after the loop completes the fade. For example, with _trans_time 0.5 and
		// timeCnt 0.25, lerp is 0.5.
		while(timeCnt <= _trans_time)
		{
			//処理時間でα値を変更、演出に必要な数値へ置き換え
			lerp = Mathf.Clamp(timeCnt/_trans_time, 0.0f, 1.0f);

			//α値のみ変更
			transImage.color = new Color(transitionColor.r,
										transitionColor.g,
										transitionColor.b,
										lerp);

			timeCnt += Time.unscaledDeltaTime;

			//α値を変更したのでマテリアルに再セット
			transImage.material.SetFloat("_TransValue", lerp);

			yield return new WaitForEndOfFrame();
		}
		//最後にマテリアルのα値を1 で完全フェード
		transImage.material.SetFloat("_TransValue", 1);

		//フェードが消えたらタッチ判定用オブジェクトをinActiveに
		touchObj.SetActive(false);
	}
#endregion

#region FadeOut
	public void FadeOut(float _time)
	{
		StartCoroutine(_TransFadeOut(_time));
	}
	//フェードアウト フェードイン処理と逆 点滅でいうShowの状態からPauseへ
	IEnumerator _TransFadeOut(float _trans_time)
	{
		//時間制御，フェードが完了した時のColorのα値
		float timeCnt = 0.0f;
		float lerp = 1.0f;

		//Fill値を１（見えてない）スタート
		transImage.fillAmount = 1.0f;

		// fillAmount falls from 1 toward 0 as time passes; at 0.3 s of a 1 s fade it is 0.7. The
		// loop can end above 0, so fillAmount is forced to 0 afterwards.
		while(timeCnt <= _trans_time)
		{
			//処理時間でα値を変更、演出に必要な数値へ置き換え
			lerp = 1.0f - Mathf.Clamp(timeCnt/_trans_time, 0.0f, 1.0f);

			timeCnt += Time.unscaledDeltaTime;

			//α値のみ変更
			transImage.fillAmount = lerp;

			yield return new WaitForEndOfFrame();
		}
		//最後にFill値を0で完全フェードアウト
		transImage.fillAmount = 0.0f;

		//Materialのα値を0にして終わり
		transImage.material.SetFloat("_TransValue", 0);

		//フェードが消えたらタッチ判定用オブジェクトをinActiveに
		touchObj.SetActive(false);
	}
#endregion

	void Awake()
	{
		//フェードオブジェクトのCanvas Componentをセット	
		if(gameObject.GetComponent<Canvas>()!=null)
		{
			fadeCanvas = gameObject.GetComponent<Canvas>();
		}
		else
		{
			fadeCanvas = gameObject.AddComponent<Canvas>();
		}

		//Canvasのソートオーダーをデフォルトより高く設定し最前面に表示
		fadeCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		// 999 draws this canvas above overlay canvases with a lower sorting order.
		fadeCanvas.sortingOrder = 999;
		fadeCanvas.pixelPerfect = false;

		//解像度対応のためのCanvasScalerをセット
		if(gameObject.GetComponent<CanvasScaler>() != null)
		{
			fadeCancasScaler = gameObject.GetComponent<CanvasScaler>();
		}
		else
		{
			fadeCancasScaler = gameObject.AddComponent<CanvasScaler>();
		}

		//Inspecter　CanvasScalerComponentにあるやつとおなじように設定
		fadeCancasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		// The reference resolution is the screen size at Awake, so with Shrink the scale factor is
		// 1 at that size.
		fadeCancasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
		fadeCancasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Shrink;
		fadeCancasScaler.referencePixelsPerUnit = 100.0f;

		//フェード演出処理に使用するImage表示用のオブジェクトを生成
		transImageObj = new GameObject("Transition Image");
		transImageObj.transform.SetParent(gameObject.transform);
		transImageObj.transform.position = Vector3.zero;
		transImageObj.transform.localPosition = Vector3.zero;
		transImageObj.transform.localScale = Vector3.one;
		transImageObj.transform.rotation = Quaternion.identity;

		//transImageObjにImage Component をセットして演出用の画像を設定
		transImage = transImageObj.AddComponent<Image>();

		//フェードの色調をセット
		transImage.color = transitionColor;
		
		//フェード演出時は使われないので　nullで存在しないSprite(画像)へ参照を入れる
		transImage.sprite = null;

		//画面が縦長か横長か　比率をとる
		float screenAspectRatio = (float)(Screen.height)/(float)(Screen.width);
		// Height is divided by width. Landscape screens (ratio below 1) are clamped to 1, while
		// portrait screens scale the image up; for example, 1080x1920 gives about 1.78.
		if(screenAspectRatio < 1)
		{
			//画面縦が画面横を下回っていたらスケールの値が足りないので
			//3:2の時 スケール値 1.5　に合わせるために最小値を1.0にしておく
			screenAspectRatio = 1.0f;
		}
		
		//transImageObjにあるRectTransformにフェードのImageを描画したい設定を追加
		transImageRectTransfrm = transImageObj.GetComponent<RectTransform>();

		//AnchorをCanvas全体に広げて設定
		transImageRectTransfrm.anchorMin = Vector2.zero;
		transImageRectTransfrm.anchorMax = Vector2.one;

		//RectTransformのpivotとはオブジェクトの中心位置の事
		//pivotを0.5 (オブジェクトの中心)に置いている
		transImageRectTransfrm.pivot = new Vector2(0.5f, 0.5f);

		//位置を原点にセット
		transImageRectTransfrm.localPosition = Vector3.zero;

		//anchorを分けているのでsizeDeltaは基本的に使わないけど念のためにセンターにセットを書いておく
		transImageRectTransfrm.sizeDelta = Vector3.zero;

		//画面比率を調整して最初に生成した画面比率にあった数値へスケールを固定
		transImageRectTransfrm.localScale = new Vector3(screenAspectRatio, screenAspectRatio, 1.0f);

		//フェードで使用する画像のテクスチャを作成
		//ゲームの解像度に依存しないようTextureは32ｘ56と小さいテクスチャセットにしてメモリ削減
		transTexture = new Texture2D(32, 56, TextureFormat.RGB24, false);

		//型を変えて
		transSprite = Sprite.Create(transTexture, new Rect(0, 0, 32, 56), Vector2.zero);
		// The sprite covers the whole 32x56 texture with its pivot at the origin. This component
		// never writes the texture's pixels, so what shows comes from the Image color and the
		// chosen material.
		transSprite.name = "TranstionName";

		//フェードオブジェクトのImageComponentに作成したSpriteを割り当てる
		transImage.sprite = transSprite;

		//Fillで表示量を調整できるように設定
		transImage.type = Image.Type.Filled;

		//0で非表示状態
		transImage.fillAmount = 1.0f;

		//フェード状態の際に時計回りでpauseから始まりshowになるように設定
		transImage.fillMethod = Image.FillMethod.Radial90;

		//フェードオブジェクトのImageComponentにあるマテリアル設定欄にフェード演出用マテリアルをセット
		transImage.material = matTransition[Random.Range(0, matTransition.Length)];
		
		//フェードはランダムの為わかりやすいように真ん中に白い線ははいらないように
		transImage.preserveAspect = true;
	}
}
