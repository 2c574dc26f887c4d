/*
 * Shows one character made of a body, face, hands and the selected outfit's sprites, tints the
 * outfit from a color table, and fades it in or out with iTween value tweens that call
 * SetFadeAlpha, CompleteFadeIn, FadeOutStart and CompleteFadeOut by name. Start caches each outfit
 * sprite's scene alpha, and fades and instant shows scale or restore toward that cached alpha.
 * Show stores charaType and faceType, and Hide, SetVisible and the fade callbacks use them to pick
 * which outfit array to touch (outfit 0 before any Show). While the face is NORMAL a coroutine
 * blinks through open, closed and half-closed face sprites; other faces stop it and set a fixed
 * sprite. A text bubble is sized from line count and text width, then scaled in after an optional
 * delay.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>キャラ表示管理クラス</summary>
public class CharacterManager : SingletonCustom<CharacterManager>{
	

	#region 定数・列挙体

	/// <summary>まばたき状態</summary>	
	private enum Status
	{
		/// <summary>
		/// RandomChangeBlink steps these in the order Open, Close, HalfClose and back to Open.
		/// </summary>
		Close,
		HalfClose,
		Open,
	}

	/// <summary>顔タイプ</summary>
	public enum FaceType
	{
		/// <summary>
		/// Show casts SP values to int to build the face sprite suffix, so SP_0 to SP_3 become "00"
		/// to "03"; NORMAL uses the blink sprites instead.
		/// </summary>
		SP_0,    
		SP_1,    
		SP_2,    
		SP_3,    
		NORMAL,
		MAX,
	}

	/// <summary>服構造体</summary>
	[System.Serializable]
	public struct CharaClothes
	{
		/// <summary>
		/// One entry per outfit, indexed by charaType; parts at indices below ColorPattern's column
		/// count (4) take their color from the table.
		/// </summary>
		public tk2dSprite[] sprite;
	}

	#endregion


	#region シリアライズ変数

	/// <summary>キャラ</summary>
	[SerializeField]
	private tk2dSprite charaSprite;
	/// <summary>キャラ服</summary>
	[SerializeField]
	private CharaClothes[] charaClothesSprite;
	/// <summary>顔</summary>
	[SerializeField]
	private tk2dSprite faceSprite;
	/// <summary>女性の手</summary>
	[SerializeField]
	private tk2dSprite[] girlHandSprite;
	/// <summary>男性の手</summary>
	[SerializeField]
	private tk2dSprite boyHandSprite;
	/// <summary>煌めきエフェクト</summary>
	[SerializeField]
	private GameObject shineEffect;
	/// <summary>びっくりマークエフェクト</summary>
	[SerializeField]
	private GameObject exclamationEffect;
	/// <summary>びっくりマーク配列</summary>
	[SerializeField]
	private GameObject[] exclamationSprite;
	/// <summary>もやもやエフェクト</summary>
	[SerializeField]
	private GameObject foggyEffect;
	/// <summary>キャラ単体で表示テキストのオブジェクト</summary>
	[SerializeField]
	private tk2dSlicedSprite wordObj;
	/// <summary>キャラ単体で表示テキスト</summary>
	[SerializeField]
	private TextMeshPro wordText;

	#endregion	


	#region メンバ変数

	/// <summary>顔タイプ</summary>
	private FaceType faceType = FaceType.NORMAL;
	/// <summary>キャラ服アルフア配列</summary>
	private List<float[]> charaClothesSpriteAlpha = new List<float[]>();
	/// <summary>キャラタイプ</summary>
	private int charaType = 0;
	/// <summary>びっくりマーク出現回数</summary>
	private int exclamationNum = 1;
	/// <summary>プロット表示倍率</summary>
	private float scale = 1f;
	/// <summary>ランダムキャラ</summary>
	private int randomChara = 0;
	/// <summary>まばたきの速さ</summary>
	private float timeBlink = 0.15f;
	/// <summary>半目になる割合</summary>
	private float halfOpenRate = 0.05f;
	/// <summary>まばたきの速さにどのくらい誤差を付けるのか</summary>
	private float fluctuation = 0.05f;
	/// <summary>まばたきをするかどうかの閾値</summary>
	private float threshold = 0.3f;
	/// <summary>まばたきをする間隔</summary>
	private float interval = 2f;
	/// <summary>エフェクト表示フラグ</summary>
	private bool isPlayEffect = false;
	/// <summary>まばたきしているかどうか</summary>
	private bool isBlink = false;
	/// <summary>まばたきの状態</summary>
	private Status eyeStatus = Status.Open;
	/// <summary>ズレ時間</summary>
	private float fluctTime;
	/// <summary>色の一時保存</summary>
	private Color colorTemp;
	/// <summary>ColorPattern</summary>
	private Color[,] ColorPattern = new Color[,]
	{
		{ new Color32(255, 255, 255, 255), new Color32(12, 106, 105, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(119, 72, 165, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(191, 27, 39, 255), new Color32(255, 116, 165,255), new Color32(255, 116, 165,255) },
		{ new Color32(115, 194, 249,255), new Color32(41, 81, 174, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(255, 115, 13,255), new Color32(255, 66, 66, 255), new Color32(255, 115, 13, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(39, 126, 45,255), new Color32(95, 231, 104, 255), new Color32(39, 126, 45, 255) },
		{ new Color32(212, 41, 41, 255), new Color32(42, 60, 98, 255), new Color32(255, 57, 49, 255), new Color32(212, 41, 41, 255) },
		{ new Color32(255, 188, 235, 255), new Color32(130, 26, 92, 255), new Color32(231, 90, 179, 255), new Color32(231, 90, 179, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(47, 47, 47, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{ new Color32(249, 248, 141, 255), new Color32(149, 59, 19, 255), new Color32(233,121,22,255), new Color32(233, 121, 22, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(255, 103, 0, 255), new Color32(252, 214, 60 ,255), new Color32(255, 103, 0, 255) },
		{ new Color32(255, 255, 255, 255), new Color32(236, 17, 17, 255), new Color32(66, 112, 255,255), new Color32(190, 23, 23,255) },
		{ new Color32(147, 70, 191, 255), new Color32(70, 40, 103, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{ new Color32(53, 205, 255, 255), new Color32(38, 92, 221, 255), new Color32(255, 255, 255, 255), new Color32(63, 89, 225, 255) },
		{ new Color32(38, 107, 69, 255), new Color32(23, 68, 52, 255), new Color32(255, 24, 24, 255), new Color32(212, 37, 37, 255) },
		{new Color32(148, 148, 148, 255), new Color32(38, 35, 35, 255), new Color32(255, 255, 255, 255), new Color32(38, 35, 35, 255) },
		{new Color32(255, 255 ,255 ,255), new Color32(0, 75, 212, 255), new Color32(18, 98, 244, 255), new Color32(18, 98, 244, 255) },
		{new Color32(204, 60, 73, 255), new Color32(113, 36, 43, 255), new Color32(255, 255, 255, 255), new Color32(223, 33, 49, 255) },
		{new Color32(14, 55, 112, 255), new Color32(35, 45, 71, 255), new Color32(74, 210, 255, 255), new Color32(74, 210, 255, 255) },
		{new Color32(255, 56, 162, 255), new Color32(225, 36, 76, 255), new Color32(255, 171, 255, 255), new Color32(255, 120, 240, 255) },
		{new Color32(255,225,56,255), new Color32(38,38,38,255), new Color32(255,101,0,255), new Color32(248, 124, 43, 255) },
		{new Color32(153, 213, 25, 255), new Color32(7,33,87, 255), new Color32(252, 214, 60, 255), new Color32(252, 214, 60, 255) },
		{new Color32(255, 142, 0, 255), new Color32(65, 81, 184, 255), new Color32(255, 211, 34, 255), new Color32(255, 211, 34, 255) },
		{new Color32(51, 51, 51, 255), new Color32(35, 35, 35, 255), new Color32(167, 167, 167, 255), new Color32(167, 167, 167, 255) },
	};

	#endregion


	#region パブリックメソッド

	/// <summary>秘匿フィールドの初期化</summary>
	private void Start()
	{
		// Builds a list parallel to charaClothesSprite holding each part's authored alpha, so
		// later fades can multiply against it instead of assuming 1.
		for (int i = 0; i < charaClothesSprite.Length; i++)
		{
			charaClothesSpriteAlpha.Add(new float[charaClothesSprite[i].sprite.Length]);
			for (int j = 0; j < charaClothesSprite[i].sprite.Length; j++)
			{
				charaClothesSpriteAlpha[i][j] = charaClothesSprite[i].sprite[j].color.a;
			}
		}
		// The character stays hidden until Show or SetVisible activates it.
		charaSprite.gameObject.SetActive(false);
	}

	/// <summary>キャラクター表示</summary>
	/// <param name="_charaType">キャラ番号</param>
	/// <param name="_pos">表示位置</param>
	/// <param name="_faceType">表情</param>
	/// <param name="_scale">表示スケール</param>
	/// <param name="_isFade">フェードフラグ</param>
	/// <param name="_fadeTime">フェード時間</param>
	/// <param name="_colorNo">カラーパターン</param>
	/// <param name="_rot">角度</param>
	public void
   Show(int _charaType, Vector3 _pos, FaceType _faceType = FaceType.NORMAL, float _scale = 1f, bool _isFade = false, float _fadeTime = 0.5f, int _colorNo = 0, Vector3? _rot = null)
	{
		// Vector3 can't be a compile-time default, so rotation arrives nullable and null means no
		// rotation.
		Vector3 rot = _rot ?? Vector3.zero;
		faceType = _faceType;
		scale = _scale;
		charaType = _charaType;
		// Type 2 is replaced by the value SetRandomChara picked (0 or 1); without that call it is
		// 0.
		if (charaType == 2)
		{
			charaType = randomChara;
		}

		// Set before ShowEffect can run, because ShowEffect returns immediately while this flag is
		// false.
		isPlayEffect = true;
		if (_isFade)
		{
			// The fade path starts every part at alpha 0 so SetFadeAlpha can raise them together.
			charaSprite.color = new Color(1, 1, 1, 0);
			faceSprite.color = new Color(1, 1, 1, 0);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].color = new Color(1, 1, 1, 0);
			}
			boyHandSprite.color = new Color(1, 1, 1, 0);

			for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
			{
				// Only the first four parts get table colors; _colorNo picks a row and must be
				// within the table's 24 rows. Extra parts keep their current color.
				if (i < ColorPattern.GetLength(1))
				{
					colorTemp = ColorPattern[_colorNo, i];
				}
				else
				{
					colorTemp = charaClothesSprite[charaType].sprite[i].color;
				}
				// Alpha is zeroed here; SetFadeAlpha later sets it to the cached alpha times the
				// tween value.
				colorTemp.a = 0f;
				charaClothesSprite[charaType].sprite[i].color = colorTemp;
				charaClothesSprite[charaType].sprite[i].gameObject.SetActive(true);
			}

			// Stops any fade already running on this object so two ValueTo tweens don't both drive
			// SetFadeAlpha.
			iTween.Stop(gameObject);
			// Tweens 0 to 1 linearly, calling SetFadeAlpha each update, then CompleteFadeIn, which
			// starts the face effect only after the fade ends.
			iTween.ValueTo(gameObject, iTween.Hash(
						"from", 0f,
						"to", 1f,
						"time", _fadeTime,
						"easetype", iTween.EaseType.linear,
						"onupdate", "SetFadeAlpha",
						"oncomplete", "CompleteFadeIn"));
		}
		else
		{
			iTween.Stop(gameObject);
			charaSprite.color = new Color(1, 1, 1, 1);
			faceSprite.color = new Color(1, 1, 1, 1);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].color = new Color(1, 1, 1, 1);
			}
			boyHandSprite.color = new Color(1, 1, 1, 1);
			for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
			{
				if (i < ColorPattern.GetLength(1))
				{
					// The table color is applied first, then the cached alpha is put back, because
					// every table entry has full alpha.
					charaClothesSprite[charaType].sprite[i].color = ColorPattern[_colorNo, i];
					colorTemp = charaClothesSprite[charaType].sprite[i].color;
					colorTemp.a = charaClothesSpriteAlpha[charaType][i];
					charaClothesSprite[charaType].sprite[i].color = colorTemp;
				}
				else
				{
					colorTemp = charaClothesSprite[charaType].sprite[i].color;
					colorTemp.a = charaClothesSpriteAlpha[charaType][i];
					charaClothesSprite[charaType].sprite[i].color = colorTemp;
				}
				charaClothesSprite[charaType].sprite[i].gameObject.SetActive(true);
			}

			// The instant path starts the face effect now; the fade path leaves it to
			// CompleteFadeIn.
			ShowEffect(_faceType);
		}
		// Builds the body sprite name from a two-digit type, e.g. type 1 gives "chara01_body".
		charaSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_body");
		charaSprite.transform.position = _pos;
		charaSprite.transform.localEulerAngles = rot;
		// Only types 0 and 1 get a face offset; any other type keeps the face's current local
		// position.
		if (charaType == 0)
		{
			faceSprite.transform.SetLocalPosition(41.2f, 7.3f, -0.1f);
		}
		else if(charaType == 1)
		{
			faceSprite.transform.SetLocalPosition(-9.8f, 4.2f, -0.1f);
		}
		// NORMAL starts the blink loop; any other face stops it and shows a fixed sprite, e.g.
		// type 0 with SP_2 gives "chara00_face_sp_02".
		if (_faceType == FaceType.NORMAL)
		{
			StartBlink();
		}
		else
		{
			// Stopped first so a running blink step can't replace the fixed face sprite on its
			// next tick.
			StopCoroutine("RandomChangeBlink");
			faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_sp_" + ((int)_faceType).ToString().PadLeft(2, '0'));
		}
		// Uses the remapped charaType, so a random character gets the matching hands.
		SetHand(charaType, _faceType);
		// Only X and Y are scaled; Z keeps its current value.
		charaSprite.transform.SetLocalScaleX(_scale);
		charaSprite.transform.SetLocalScaleY(_scale);
		// Activated last, after sprite, position, face and hands are set.
		charaSprite.gameObject.SetActive(true);
	}

	/// <summary>タイトルようのキャラに差し替え</summary>
	public void ChangeTitleVer(){
		//前のキャラ服非表示
		for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
		{
			// Hides the current outfit parts before the title body is applied.
			charaClothesSprite[charaType].sprite[i].gameObject.SetActive(false);
		}

		// Only type 0 has a title body; for it, only the first girl hand gets the title sprite.
		if (charaType == 0)
		{
			charaSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_body_title");
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				if (i == 0)
				{
					girlHandSprite[i].SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_hand_title");
				}
			}
		}
	}

	/// <summary>キャラクター非表示</summary>
	/// <param name="_delay">遅延</param>
	/// <param name="_isFade">フェードフラグ</param>
	/// <param name="_fadeTime">フェード時間</param>
	public void Hide(float _delay = 0f, bool _isFade = false, float _fadeTime = 0.5f)
	{
		// Blinking stops at once, even when the fade-out is delayed.
		StopCoroutine("RandomChangeBlink");

		if (_isFade)
		{
			// FadeOutStart runs when the delay ends, resetting alpha to 1 and hiding effects;
			// SetFadeAlpha then lowers alpha, and CompleteFadeOut deactivates the body and outfit.
			iTween.ValueTo(gameObject, iTween.Hash(
						"from", 1f,
						"to", 0f,
						"time", _fadeTime,
						"delay", _delay,
						"easetype", iTween.EaseType.linear,
						"onstart", "FadeOutStart",
						"onupdate", "SetFadeAlpha",
						"oncomplete", "CompleteFadeOut"));
		}
		else
		{
			// Stops both the fade tween on this object and any MoveTo tween on the body before
			// hiding.
			iTween.Stop(gameObject);
			iTween.Stop(charaSprite.gameObject);
			charaSprite.gameObject.SetActive(false);
			// Alphas go back to 1 so a later instant show or SetVisible starts fully opaque.
			charaSprite.color = new Color(1, 1, 1, 1);
			faceSprite.color = new Color(1, 1, 1, 1);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].color = new Color(1, 1, 1, 1);
			}
			boyHandSprite.color = new Color(1, 1, 1, 1);
			HideEffect();
			exclamationNum = 1;
			// Hides the outfit of the current charaType; parts of other outfits are left as they
			// are.
			for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
			{
				charaClothesSprite[charaType].sprite[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>キャラクター移動</summary>
	/// <param name="_pos">表示位置</param>
	/// <param name="_time">掛かる時間</param>
	/// <param name="_delay">遅延</param>
	/// <param name="_easeType">イージング</param>
	/// <param name="_isFade">フェードフラグ</param>
	/// <param name="_fadeTime">フェード時間</param>
	/// <param name="_fadeFrom">フェード開始位置</param>
	/// <param name="_fadeTo">フェード終了位置</param>
	public void MoveTo(Vector3 _pos, float _time, float _delay = 0f, iTween.EaseType _easeType = iTween.EaseType.linear, bool _isFade = false, float _fadeFrom = 0f, float _fadeTo = 1f, float _fadeTime = 0.5f)
	{
		// Moves the body only; the face, hands and bubble are not moved by this call.
		iTween.MoveTo(charaSprite.gameObject, iTween.Hash(
					"position", _pos,
					"time", _time,
					"delay", _delay,
					"easetype", _easeType));

		// This fade has no complete callback, so fading to 0 leaves the body active but
		// transparent, and no effect is started when fading in.
		if (_isFade)
		{
			iTween.ValueTo(gameObject, iTween.Hash(
						"from", _fadeFrom,
						"to", _fadeTo,
						"time", _fadeTime,
						"delay", _delay,
						"onupdate", "SetFadeAlpha"));
		}
	}

	/// <summary>キャラクター表示位置を設定</summary>
	/// <param name="_pos">表示位置</param>
	public void SetPosition(Vector3 _pos)
	{
		charaSprite.transform.position = _pos;
	}

	/// <summary>びっくりマーク表示回数を設定</summary>
	/// <param name="_num">表示回数</param>
	public void SetExclamationNum(int _num)
	{
		// Accepts 1 to 3; anything else becomes 1, e.g. 5 gives 1, not 3.
		if (_num >= 1 && _num <= 3)
		{
			exclamationNum = _num;
		}
		else
		{
			exclamationNum = 1;
		}
	}

	/// <summary>ラインダム男女設定</summary>
	public void SetRandomChara()
	{
		// The integer Random.Range excludes its maximum, so the result is 0 or 1.
		randomChara = Random.Range(0, 2);	
	}

	/// <summary>瞬き開始</summary>
	private void StartBlink()
	{
		// Resetting first means each blink cycle begins from open eyes.
		ResetBlink();
		// Stopped before starting so repeated Show calls don't run two blink loops; both calls use
		// the string form, which StopCoroutine by name needs.
		StopCoroutine("RandomChangeBlink");
		StartCoroutine("RandomChangeBlink");
	}

	/// <summary>瞬きリセット</summary>
	private void ResetBlink()
	{
		SetOpenEyes();
		isBlink = false;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	/// <summary>かったり目</summary>
	private void SetCloseEyes()
	{
		eyeStatus = Status.Close;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_02");
	}

	/// <summary>半目</summary>
	private void SetHalfCloseEyes()
	{
		eyeStatus = Status.HalfClose;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_01");
	}

	/// <summary>通常目</summary>
	private void SetOpenEyes()
	{
		eyeStatus = Status.Open;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	/// <summary>まばたき処理</summary>
	private IEnumerator RandomChangeBlink()
	{
		// Loops until stopped by name from Show, Hide or SetVisible.
		while (true)
		{
			//瞬きしているかどうか。
			if (isBlink)
			{
				switch (eyeStatus)
				{
					//開いている場合は、目を閉じる
					case Status.Open:
						SetCloseEyes();
						// Closed phase, e.g. fluctTime 0.02 gives (0.15 + 0.02) × 0.95 = 0.1615
						// seconds.
						yield return new WaitForSeconds((timeBlink + fluctTime) * (1 - halfOpenRate));
						break;
					//閉じている場合は、半目にする
					case Status.Close:
						SetHalfCloseEyes();
						// Half-closed phase, e.g. 0.17 × 0.05 = 0.0085 seconds, so closed plus
						// half-closed lasts 0.17 seconds in total.
						yield return new WaitForSeconds((timeBlink + fluctTime) * halfOpenRate);
						break;
					//半目の場合は、瞬きを終了する
					case Status.HalfClose:
						SetOpenEyes();
						isBlink = false;
						// After one frame the next pass takes the idle branch and waits again.
						yield return null;
						break;
				}
			}
			else
			{
				// Each idle pass rolls once; values above 0.3 (about 70%) queue a blink, which
				// starts after the 2-second wait below.
				if (Random.Range(0f, 1f) > threshold)
				{
					isBlink = true;
					// Each blink gets its own timing offset between -0.05 and 0.05 seconds.
					fluctTime = Random.Range(-fluctuation, fluctuation);
				}
				yield return new WaitForSeconds(interval);
			}
		}
	}

	#endregion

	#region iTween

	/// <summary>アルファ値を設定</summary>
	/// <param name="_value">アルファ値</param>
	private void SetFadeAlpha(float _value)
	{
		// Body, face and hands are set to white at this alpha, so any tint on them is replaced
		// during a fade.
		charaSprite.color = new Color(1, 1, 1, _value);
		faceSprite.color = new Color(1, 1, 1, _value);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1, 1, 1, _value);
		}
		boyHandSprite.color = new Color(1, 1, 1, _value);
		// Outfit parts keep their RGB tint and scale the cached alpha, e.g. cached 0.8 at value
		// 0.5 gives 0.4.
		for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
		{
			colorTemp = charaClothesSprite[charaType].sprite[i].color;
			colorTemp.a = charaClothesSpriteAlpha[charaType][i] * _value;
			charaClothesSprite[charaType].sprite[i].color = colorTemp;
		}
	}

	/// <summary>フェードイン完了</summary>
	private void CompleteFadeIn()
	{
		// Uses the faceType stored by Show.
		ShowEffect(faceType);
	}

	/// <summary>フェードアウト開始</summary>
	private void FadeOutStart()
	{
		// Runs after the tween delay, so the character is still shown normally during the delay
		// and the fade starts from full opacity.
		charaSprite.gameObject.SetActive(true);
		charaSprite.color = new Color(1, 1, 1, 1);
		faceSprite.color = new Color(1, 1, 1, 1);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1, 1, 1, 1);
		}
		boyHandSprite.color = new Color(1, 1, 1, 1);
		HideEffect();
		exclamationNum = 1;
	}

	/// <summary>フェードアウト完了</summary>
	private void CompleteFadeOut()
	{
		// Only the body and the current outfit are deactivated here.
		charaSprite.gameObject.SetActive(false);

		for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
		{
			charaClothesSprite[charaType].sprite[i].gameObject.SetActive(false);
		}
	}

	#endregion

	#region

	/// <summary>表情エフェクトを表示</summary>
	/// <param name="_faceType">表情</param>
	private void ShowEffect(FaceType _faceType)
	{
		// Callers set isPlayEffect to true first; otherwise no effect appears.
		if (!isPlayEffect)
		{
			return;
		}
		// HideEffect clears every effect and the flag, so the next line sets the flag again.
		HideEffect();
		isPlayEffect = true;
		//煌めき
		if (_faceType == 0)
		{
			// Reached when _faceType is 0, which is SP_0.
			shineEffect.SetActive(true);
		}
		//もやもや
		if (_faceType == FaceType.SP_3)
		{
			// Resets the particle start size to 90, then passes the Show scale to ParticleScaler
			// before activating.
			foggyEffect.transform.FindChild("Foggy").GetComponent<ParticleSystem>().startSize = 90;
			foggyEffect.transform.FindChild("Foggy").GetComponent<ParticleScaler>().SetStartSize(scale);
			foggyEffect.SetActive(true);
		}
		exclamationNum = 1;
	}

	/// <summary>表情エフェクト非表示</summary>
	private void HideEffect()
	{
		// Clears the flag, so a later SetVisible(true) without fade won't restart the effect.
		isPlayEffect = false;
		shineEffect.SetActive(false);
		exclamationEffect.SetActive(false);
		foggyEffect.SetActive(false);
	}

	/// <summary>手の表示設定</summary>
	private void SetHand(int _charaNo, FaceType _faceType)
	{
		// Type 0 uses the girl hands and hides the boy hand; SP_2 and SP_3 hide the hands. Other
		// types leave hands unchanged.
		if (_charaNo == 0)
		{
			bool visible = false;
			switch (_faceType)
			{
				case FaceType.NORMAL:
					visible = true;
					break;
				case FaceType.SP_0:
					visible = true;
					break;
				case FaceType.SP_1:
					visible = true;
					break;
				case FaceType.SP_2:
					visible = false;
					break;
				case FaceType.SP_3:
					visible = false;
					break;
				default:
					visible = true;
					break;
			}
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].gameObject.SetActive(visible);
			}
			boyHandSprite.gameObject.SetActive(false);
		}
		else if (_charaNo == 1)
		{
			bool visible = false;
			switch (_faceType)
			{
				case FaceType.NORMAL:
					visible = true;
					break;
				case FaceType.SP_0:
					visible = true;
					break;
				case FaceType.SP_1:
					visible = true;
					break;
				case FaceType.SP_2:
					visible = false;
					break;
				case FaceType.SP_3:
					visible = false;
					break;
				default:
					visible = true;
					break;
			}
			boyHandSprite.gameObject.SetActive(visible);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>キャラ単体で表示されテキスト</summary>
	/// <param name="_wordText">表示するテキスト</param>
	/// <param name="_delay">遅延</param>
	public void ShowWord(string _wordText, float _delay = 0f)
	{
		// Cancels any AnimationWord still pending from an earlier call, and any other Invoke on
		// this component.
		CancelInvoke();
		iTween.Stop(wordObj.gameObject);
		wordObj.gameObject.SetActive(false);
		wordText.text = _wordText;
		// The line count drives the bubble size below.
		string[] st = wordText.text.Split('\n');
		// Collapsed to zero height while hidden; AnimationWord resets the scale before showing.
		wordObj.transform.SetLocalScale(1f,0f,1f);
		// dimensions.x is 40 per line plus 35, capped at 236.51 (2 lines gives 115; 6 lines would
		// be 275, so it is capped). dimensions.y is text width plus 60, capped at 360.01.
		wordObj.dimensions = new Vector2(((st.Length * 40) + 35) > 236.51f ? 236.51f : (st.Length * 40) + 35, (wordText.preferredWidth + 60) > 360.01f ? 360.01f : wordText.preferredWidth + 60);
		// Centers the text in x; y is the text width capped at 300, minus 114, e.g. width 200
		// gives 86.
		wordText.transform.SetLocalPosition(wordObj.dimensions.x / 2f, (wordText.preferredWidth > 300 ? 300 : wordText.preferredWidth) - 120f + 6f, -0.1f);
		// The bubble appears after _delay seconds, unless HideWord or another ShowWord cancels it
		// first.
		Invoke("AnimationWord", _delay);
	}

	/// <summary>キャラ単体で表示テキストのアニメーション</summary>
	private void AnimationWord()
	{
		// Places the bubble 120 units left of and 50 below the body's current position, read when
		// the bubble appears.
		wordObj.transform.SetPositionX(charaSprite.transform.position.x - 120f);
		wordObj.transform.SetPositionY(charaSprite.transform.position.y - 50f);
		wordObj.gameObject.SetActive(true);
		// Starts with zero width and grows to full width over 0.3 seconds.
		wordObj.transform.SetLocalScale(0f, 1f, 1f);
		iTween.ScaleTo(wordObj.gameObject, iTween.Hash(
			"x", 1f,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>キャラ単体で表示テキストを非表示</summary>
	public void HideWord()
	{
		// Also cancels a pending AnimationWord so a delayed bubble can't reappear.
		wordObj.gameObject.SetActive(false);
		CancelInvoke();
		iTween.Stop(wordObj.gameObject);
	}

	/// <summary>キャラクター表示非表示</summary>
	/// <param name="_isVisible">表示フラグ</param>
	/// <param name="_isFade">フェードアウトフラグ</param>
	/// <param name="_fadeTime">フェードアウト時間</param>
	public void SetVisible(bool _isVisible, bool _isFade = false, float _fadeTime = 0.5f)
	{
		// Reuses the current charaType, faceType and outfit colors; ColorPattern is not reapplied
		// and blinking is not restarted here.
		if (_isVisible)
		{
			if (_isFade)
			{
				// Activated before the fade so the tween is visible, unlike Show, which activates
				// at the end.
				charaSprite.gameObject.SetActive(true);
				charaSprite.color = new Color(1, 1, 1, 0);
				faceSprite.color = new Color(1, 1, 1, 0);
				for (int i = 0; i < girlHandSprite.Length; i++)
				{
					girlHandSprite[i].color = new Color(1, 1, 1, 0);
				}
				boyHandSprite.color = new Color(1, 1, 1, 0);
				for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
				{
					colorTemp = charaClothesSprite[charaType].sprite[i].color;
					colorTemp.a = 0f;
					charaClothesSprite[charaType].sprite[i].color = colorTemp;
					charaClothesSprite[charaType].sprite[i].gameObject.SetActive(true);
				}

				iTween.Stop(gameObject);
				iTween.ValueTo(gameObject, iTween.Hash(
							"from", 0f,
							"to", 1f,
							"time", _fadeTime,
							"easetype", iTween.EaseType.linear,
							"onupdate", "SetFadeAlpha",
							"oncomplete", "CompleteFadeIn"));
			}
			else
			{
				charaSprite.color = new Color(1, 1, 1, 1);
				faceSprite.color = new Color(1, 1, 1, 1);
				for (int i = 0; i < girlHandSprite.Length; i++)
				{
					girlHandSprite[i].color = new Color(1, 1, 1, 1);
				}
				boyHandSprite.color = new Color(1, 1, 1, 1);
				// Effects only come back when the flag is still set, so after an instant hide,
				// which clears it, they stay off.
				if (isPlayEffect)
				{
					ShowEffect(faceType);
				}
				for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
				{
					charaClothesSprite[charaType].sprite[i].gameObject.SetActive(true);
				}
				// Activated last, after colors and outfit are ready.
				charaSprite.gameObject.SetActive(true);
			}
		}
		else
		{
			// Hiding always stops blinking; showing again through this method does not restart it.
			StopCoroutine("RandomChangeBlink");
			if (_isFade)
			{
				// Same delayed-free fade-out as Hide, with FadeOutStart and CompleteFadeOut doing
				// the reset and deactivation.
				iTween.ValueTo(gameObject, iTween.Hash(
							"from", 1f,
							"to", 0f,
							"time", _fadeTime,
							"easetype", iTween.EaseType.linear,
							"onstart", "FadeOutStart",
							"onupdate", "SetFadeAlpha",
							"oncomplete", "CompleteFadeOut"));
			}
			else
			{
				// Stops both the fade and any MoveTo tween before hiding at once.
				iTween.Stop(gameObject);
				iTween.Stop(charaSprite.gameObject);
				charaSprite.gameObject.SetActive(false);
				charaSprite.color = new Color(1, 1, 1, 1);
				faceSprite.color = new Color(1, 1, 1, 1);
				for (int i = 0; i < girlHandSprite.Length; i++)
				{
					girlHandSprite[i].color = new Color(1, 1, 1, 1);
				}
				boyHandSprite.color = new Color(1, 1, 1, 1);
				for (int i = 0; i < charaClothesSprite[charaType].sprite.Length; i++)
				{
					charaClothesSprite[charaType].sprite[i].gameObject.SetActive(false);
				}
				HideEffect();
			}
		}
	}

	/// <summary>エフェクトを設定</summary>
	/// <param name="_value">表示非表示</param>
	public void SetEffectVisible(bool _value)
	{
		if (_value)
		{
			// The flag is set first because ShowEffect returns immediately when it is false.
			isPlayEffect = true;
			ShowEffect(faceType);
		}
		else
		{
			isPlayEffect = false;
			HideEffect();
		}
	}

	/// <summary>非表示判定</summary>
	/// <returns>非表示かどうか</returns>
	public bool IsActiveChara()
	{
		// Reads the body's own active flag; during a fade-out it stays true until CompleteFadeOut
		// runs.
		return charaSprite.gameObject.activeSelf;
	}

	/// <summary>エフェクト表示判定</summary>
	/// <returns>エフェクトが表示されているか</returns>
	public bool IsActiveEffect()
	{
		// Returns the flag, not whether any effect object is active.
		return isPlayEffect;
	}

	#endregion
}
