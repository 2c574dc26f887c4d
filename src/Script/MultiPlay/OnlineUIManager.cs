/*
 * Drives the overlays of an online match: a turn cut-in, two name panels, one speech bubble per
 * player, and a round cut-in frame. Start caches the bubble objects and the round sprites by child
 * name, and Update fades out each bubble that ShowWord has raised once its hold time ends.
 * SetActivePlayerName reads both players' names from PlayerPrefs, aligns each panel's two lines,
 * and slides the panels into place with iTween. ShowRoundCutIn keeps a counter, so its first call
 * only advances the counter, its second shows round 2, and every later call shows the final round.
 * Start must run before the bubble, turn cut-in and round methods, because it fills the arrays and
 * references they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineUIManager : MonoBehaviour {
	[SerializeField]
	GameObject turnCutInObj;
	[SerializeField]
	GameObject enemyNameObj;
	[SerializeField]
	GameObject myNameObj;
	[SerializeField]
	GameObject wordObj;
	[SerializeField]
	GameObject roundCutInObj;
	[SerializeField]
	GameObject finalRoundObj;
	tk2dSpriteController turnCutInSprite;
	/// <summary>
	/// The bubble objects and the three arrays below run in parallel and are indexed by player
	/// number, so only 0 or 1 is valid.
	/// </summary>
	GameObject[] wordSprite;
	bool[] wordFlg;
	/// <summary>
	/// Seconds each bubble stays fully opaque before its fade begins.
	/// </summary>
	float[] wordIntervalTime;
	const float WORD_INTERVAL_TIME = 1.0f;
	float[] wordAlpha;
	/// <summary>
	/// Alpha lost per second, so a fade from 1 to 0 lasts 0.2 s and a bubble is gone about 1.2 s
	/// after it is shown.
	/// </summary>
	const float WORD_ALPHA_SPEED = 5.0f;
	tk2dSpriteController roundFrameSprite;
	tk2dSpriteController roundValueSprite;
	tk2dSpriteController roundTextSprite;
	tk2dSpriteController roundFinalSprite;
	TextMesh enemyNameText;
	TextMesh enemyAchieveNameText;
	TextMesh myNameText;
	TextMesh myAchieveNameText;

	void Start () {
		turnCutInSprite = turnCutInObj.transform.FindChild("CutIn").GetComponent<tk2dSpriteController>();
		wordSprite = new GameObject[2];
		wordFlg = new bool[wordSprite.Length];
		wordIntervalTime = new float[wordSprite.Length];
		wordAlpha = new float[wordSprite.Length];
		for (int i = 0; i < wordSprite.Length; i++) {
			// Each bubble must be a child named WordBubble_0 or WordBubble_1 under wordObj.
			wordSprite[i] = wordObj.transform.FindChild("WordBubble_" + i).gameObject;
		}
		roundFrameSprite = roundCutInObj.transform.FindChild("RoundFrame").GetComponent<tk2dSpriteController>();
		roundValueSprite = roundFrameSprite.transform.FindChild("RoundValue").GetComponent<tk2dSpriteController>();
		roundTextSprite = roundFrameSprite.transform.FindChild("RoundText").GetComponent<tk2dSpriteController>();
		roundFinalSprite = roundFrameSprite.transform.FindChild("RoundFinal").GetComponent<tk2dSpriteController>();
	}

	void Update () {
		for (int i = 0; i < wordSprite.Length; i++) {
			// Only bubbles flagged by ShowWord are updated; the countdown runs first, and alpha
			// drops only after it passes zero.
			if (wordFlg[i]) {
				wordIntervalTime[i] -= Time.deltaTime;
				if (wordIntervalTime[i] < 0) {
					wordAlpha[i] -= ( Time.deltaTime * WORD_ALPHA_SPEED );
					if (wordAlpha[i] < 0) {
						wordFlg[i] = false;
						wordSprite[i].SetActive(false);
					}
				}
				// The bubble is tinted white and its text black, both with the same alpha, so
				// every child of a bubble needs a TextMesh.
				wordSprite[i].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, wordAlpha[i]);
				foreach (Transform t in wordSprite[i].transform) {
					t.gameObject.GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, wordAlpha[i]);
				}
			}
		}
	}

	public void SetActiveTurnCutIn(bool _value, int _playerNo = 0) {
		if (_value) {
			// The texture is chosen by player number, so player 1 loads "turn_cutin_1".
			turnCutInSprite.TextureName = "turn_cutin_" + _playerNo;
			turnCutInObj.SetActive(true);
		} else {
			turnCutInObj.SetActive(false);
		}
	}

	public void SetTurnCutInAlpha(float _alpha) {
		turnCutInSprite.ColorA = _alpha;
	}

	public void SetActivePlayerName(bool _value) {
		if (_value) {
			// These text references are looked up again on every show call rather than cached in
			// Start.
			enemyNameText = enemyNameObj.transform.FindChild("RivalName").GetComponent<TextMesh>();
			enemyAchieveNameText = enemyNameObj.transform.FindChild("Achieve").GetComponent<TextMesh>();
			myNameText = myNameObj.transform.FindChild("MyName").GetComponent<TextMesh>();
			myAchieveNameText = myNameObj.transform.FindChild("Achieve").GetComponent<TextMesh>();
			string rivalName = PlayerPrefs.GetString("PREF_RIVAL_NAME");
			string rivalAchieveName = PlayerPrefs.GetString("PREF_RIVAL_ACHIEVE");
			string myName = PlayerPrefs.GetString("PREF_MY_NAME");
			string myAchieveName = PlayerPrefs.GetString("PREF_MY_ACHIEVE");
			enemyNameText.text = rivalName;
			enemyAchieveNameText.text = rivalAchieveName;
			enemyNameObj.SetActive(true);
			myNameText.text = myName;
			myAchieveNameText.text = myAchieveName;
			myNameObj.SetActive(true);
			int maxFontSize = 7;
			// The end X is estimated at 260/7, about 37.1 units per character: a 5-character name
			// gives 260 - 185.7 = 74.3, and names under 2 characters stay at 260.
			float enemyEndPosX = 260.0f / maxFontSize;
			if (rivalName.Length >= 2) {
				enemyEndPosX = 260.0f - (rivalName.Length * enemyEndPosX);
			} else {
				enemyEndPosX = 260.0f;
			}
			// The shared float holds the name-based estimate while the achievement estimate reuses
			// the same local variable.
			CalcManager.mCalcFloat = enemyEndPosX;
			maxFontSize = 12;
			// Achievement text uses 260/12, about 21.7 units per character.
			enemyEndPosX = 260.0f / maxFontSize;
			if (rivalAchieveName.Length >= 2) {
				enemyEndPosX = 260.0f - (rivalAchieveName.Length * enemyEndPosX);
			} else {
				enemyEndPosX = 260.0f;
			}
			// The wider line decides the panel's end X, and the narrower line is recentred on the
			// wider line's renderer centre with a MiddleCenter anchor.
			if (GetTextMeshWidth(enemyNameText) > GetTextMeshWidth(enemyAchieveNameText)) {
				enemyEndPosX = CalcManager.mCalcFloat;
				enemyAchieveNameText.anchor = TextAnchor.MiddleCenter;
				enemyAchieveNameText.transform.SetPositionX(enemyNameText.GetComponent<Renderer>().bounds.center.x);
			} else {
				enemyNameText.anchor = TextAnchor.MiddleCenter;
				enemyNameText.transform.SetPositionX(enemyAchieveNameText.GetComponent<Renderer>().bounds.center.x);
			}
			maxFontSize = 7;
			// The own panel mirrors the rival's from -250: subtracting a negative step moves
			// right, so a 5-character name gives -250 + 178.6 = -71.4.
			float myEndPosX = -250.0f / maxFontSize;
			if (myName.Length >= 2) {
				myEndPosX = -250.0f - (myName.Length * myEndPosX);
			} else {
				myEndPosX = -250.0f;
			}
			CalcManager.mCalcFloat = myEndPosX;
			maxFontSize = 12;
			myEndPosX = -250.0f / maxFontSize;
			if (myAchieveName.Length >= 2) {
				myEndPosX = -250.0f - (myAchieveName.Length * myEndPosX);
			} else {
				myEndPosX = -250.0f;
			}
			if (GetTextMeshWidth(myNameText) > GetTextMeshWidth(myAchieveNameText)) {
				myEndPosX = CalcManager.mCalcFloat;
				myAchieveNameText.anchor = TextAnchor.MiddleCenter;
				myAchieveNameText.transform.SetPositionX(myNameText.GetComponent<Renderer>().bounds.center.x);
			} else {
				myNameText.anchor = TextAnchor.MiddleCenter;
				myNameText.transform.SetPositionX(myAchieveNameText.GetComponent<Renderer>().bounds.center.x);
			}
			// The estimate is clamped to 0..260; a 10-character rival name gives 260 - 371.4 =
			// -111.4, which becomes 0.
			enemyEndPosX = (enemyEndPosX > 260.0f) ? 260.0f : enemyEndPosX;
			enemyEndPosX = (enemyEndPosX < 0.0f) ? 0.0f : enemyEndPosX;
			iTween.MoveTo(enemyNameObj,
				iTween.Hash(
					iTween.PARAM_LIST.X, enemyEndPosX,//260.0f ~ 0.0f
					iTween.PARAM_LIST.TIME, 1.5f,
					iTween.PARAM_LIST.IS_LOCAL, true
				)
			);
			// The own panel is clamped to -250..-20.
			myEndPosX = (myEndPosX < -250.0f) ? -250.0f : myEndPosX;
			myEndPosX = (myEndPosX > -20.0f) ? -20.0f : myEndPosX;
			iTween.MoveTo(myNameObj,
				iTween.Hash(
					iTween.PARAM_LIST.X, myEndPosX,//-250.0f ~ -20.0f
					iTween.PARAM_LIST.TIME, 1.5f,
					iTween.PARAM_LIST.IS_LOCAL, true
				)
			);
		} else {
			enemyNameObj.SetActive(false);
			myNameObj.SetActive(false);
		}
	}

	/// <summary>
	/// The font's glyph width is summed for each character it has; any other character adds
	/// nothing. The sum is scaled by character size, 0.1 and world X scale, and the result serves
	/// only to compare two texts.
	/// </summary>
	public static float GetTextMeshWidth (TextMesh mesh) {
		float res = 0;
		foreach (var charBlock in mesh.text) {
			CharacterInfo info;
			if ( mesh.font.GetCharacterInfo ( charBlock, out info ) ) {
				res += info.width;
			}
		}
		return res * mesh.characterSize * 0.1f * mesh.transform.lossyScale.x;
	}

	public void ShowWord(int _playerNo) {
		// Resetting the flag, hold time and alpha means a second call during a fade restarts the
		// bubble at full opacity.
		wordFlg[_playerNo] = true;
		wordIntervalTime[_playerNo] = WORD_INTERVAL_TIME;
		wordSprite[_playerNo].SetActive(true);
		wordAlpha[_playerNo] = 1.0f;
		foreach (Transform t in wordSprite[_playerNo].transform) {
			// Each text child draws its own random entry; the int Range excludes its upper bound,
			// so any index from 0 to 13 can come up.
			CalcManager.mCalcInt = UnityEngine.Random.Range(0, WordData.Length);
			if (!Define.IsEnglishLanguage()) {
				t.GetComponent<TextMesh>().text = WordData[CalcManager.mCalcInt].word_jp;
			} else {
				t.GetComponent<TextMesh>().text = WordData[CalcManager.mCalcInt].word_en;
			}
		}
		// The bubble is flattened to zero height, then pops open to full height over 0.5 s with an
		// overshooting ease.
		wordSprite[_playerNo].transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		iTween.ScaleTo(wordSprite[_playerNo].gameObject,
			iTween.Hash(
				"y", 1,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutBack
			)
		);
	}

	/// <summary>
	/// Hides both bubbles at once without a fade; ShowWord resets the alpha left behind.
	/// </summary>
	public void HideWord() {
		for (int i = 0; i < wordSprite.Length; i++) {
			wordFlg[i] = false;
			wordSprite[i].SetActive(false);
		}
	}

	/// <summary>
	/// The counter starts at 1 and stops at 3, so every call from the third onward takes the
	/// final-round branch.
	/// </summary>
	int roundCount = 1;
	public void ShowRoundCutIn(bool _startFlg) {
		if (roundCount != 1) {
			if (roundCount == 2) {
				roundValueSprite.TextureName = "round_" + 2;
				roundValueSprite.gameObject.SetActive(true);
				roundFinalSprite.gameObject.SetActive(false);
				roundTextSprite.gameObject.SetActive(true);
				finalRoundObj.SetActive(false);
			} else if (roundCount == 3) {
				roundValueSprite.gameObject.SetActive(false);
				roundFinalSprite.gameObject.SetActive(true);
				roundTextSprite.gameObject.SetActive(false);
				finalRoundObj.SetActive(true);
			}
			// Both values of the flag recentre the frame, start the grow tween at once and start
			// the shrink one second later.
			if (_startFlg) {
				roundFrameSprite.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
				StartCoroutine(ShowStartCutIn(0.0f));
				StartCoroutine(HideStartCutIn(1.0f));
			} else {
				roundFrameSprite.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
				StartCoroutine(ShowStartCutIn(0.0f));
				StartCoroutine(HideStartCutIn(1.0f));
			}
		}
		if (roundCount < 3) roundCount++;
	}

	/// <summary>
	/// After the wait, this coroutine snaps the frame to full height and slides it to local X 1000
	/// over 1.5 s at constant speed.
	/// </summary>
	IEnumerator MoveRoundCutIn0(float _waitTime) {
		yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.Y, 1.0f,
				iTween.PARAM_LIST.TIME, 0.0f,
				iTween.PARAM_LIST.IS_LOCAL, true
			)
		);
		iTween.MoveTo(roundFrameSprite.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.X, 1000.0f,
				iTween.PARAM_LIST.TIME, 1.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
				iTween.PARAM_LIST.IS_LOCAL, true
			)
		);
	}
	/// <summary>
	/// Both tweens start in the same frame: the first snaps the height to 0, then the second grows
	/// it to 1 over 0.3 s with overshoot.
	/// </summary>
	IEnumerator ShowStartCutIn(float _waitTime) {
		yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.Y, 0.0f,
				iTween.PARAM_LIST.TIME, 0.0f,
				iTween.PARAM_LIST.IS_LOCAL, true
			)
		);
		iTween.ScaleTo(roundFrameSprite.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.Y, 1.0f,
				iTween.PARAM_LIST.TIME, 0.3f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
			)
		);
	}
	/// <summary>
	/// Shrinks the frame's height to 0 over 0.3 s; after the 1.0 s wait from ShowRoundCutIn, it
	/// stays visible for about 1.3 s in all.
	/// </summary>
	IEnumerator HideStartCutIn(float _waitTime) {
		yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.Y, 0.0f,
				iTween.PARAM_LIST.TIME, 0.3f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
			)
		);
	}

	/// <summary>
	/// Phrase pairs that ShowWord picks at random; the English side holds only two distinct
	/// phrases.
	/// </summary>
	public static WORD_DATA[] WordData = {
		new WORD_DATA("よろしく！", "Hi"),
		new WORD_DATA("勝負！", "Hi"),
		new WORD_DATA("ハロー！", "Hi"),
		new WORD_DATA("わくわく", "Hi"),
		new WORD_DATA("おはよう！", "Hi"),
		new WORD_DATA("勝負だぁ！", "Hi"),
		new WORD_DATA("おはー！", "Hi"),
		new WORD_DATA("(^v^)/", "Hi"),
		new WORD_DATA("こんにちは！", "Hello!"),
		new WORD_DATA("負けないぞ！", "Hello!"),
		new WORD_DATA("お手柔らかに！", "Hello!"),
		new WORD_DATA("勝てるかな？", "Hello!"),
		new WORD_DATA("絶対勝つ！", "Hello!"),
		new WORD_DATA("連戦連勝中！", "Hello!")
	};
	/// <summary>
	/// One phrase pair; ShowWord reads word_en when the language is English and word_jp otherwise.
	/// </summary>
	public struct WORD_DATA
  {
    public string word_jp;
    public string word_en;

    public WORD_DATA(string _wordJP, string _wordEN)
    {
			this.word_jp = _wordJP;
			this.word_en = _wordEN;
		}
	};
}
