/*
 * Plays the pre-match intro. Play fills in the round label and both school names, gives the
 * player's plate a different underlay texture, stores a finish callback and starts the coroutine.
 * The coroutine fades in the background, shows the navigator with a random match-start line and
 * voice, and waits for a touch on the background. It then slides the two school plates in from
 * opposite sides, fades in the labels, plays the VS particles, fades in the cover sprite and
 * invokes the callback. OnEnable records each plate's resting X and calls Reset, which stops
 * tweens and makes every element transparent so the sequence can run again.
 */
using System.Collections;
using UnityEngine;
using System;

public class BattleStartProduction : MonoBehaviour
{
	#region 初期化データ
	[Header("試合情報背景")]
	[SerializeField]
	private tk2dSlicedController battleDataTextBack = null;
	[Header("試合情報文字")]
	[SerializeField]
	private TMPro.TextMeshPro battleDataText = null;
	[Header("背景")]
	[SerializeField]
	private tk2dSpriteController back = null;
	[Header("フェード")]
	[SerializeField]
	private tk2dSpriteController fade = null;
	[Header("VS演出")]
	[SerializeField]
	private UnityEngine.ParticleSystem vsProduction = null;
	[Header("VS文字エフェクト")]
	[SerializeField]
	private ParticleController[] vsEffect = null;

	[Header("学校名背景")]
	[SerializeField]
	private tk2dSlicedController[] schoolNameBack = null;
	/// <summary>
	/// Resting local X of each school plate. The slide-in starts 500 units off this value and moves
	/// back to it.
	/// </summary>
	float[] schoolNameBackDefPosX = null;
	[Header("学校名")]
	[SerializeField]
	private TMPro.TextMeshPro[] schoolNameText = null;

	[Header("ナビゲーターアンカー")]
	[SerializeField]
	private Transform navigatorAnchor = null;


	Color colorTemp;
	Action OnFinishProduction = null;
	#endregion

	#region 初期化
	void OnEnable()
	{
		// Allocated once, sized to schoolNameBack. It must be filled before Reset runs, because
		// Reset reads it to place the plates.
		if(schoolNameBackDefPosX == null) {
			schoolNameBackDefPosX = new float[schoolNameBack.Length];
		}
		for(int i = 0; i < schoolNameBack.Length; i++) {
			schoolNameBackDefPosX[i] = schoolNameBack[i].transform.localPosition.x;
		}
		Reset();
	}
	#endregion

	#region プレイ処理
	public void Play(int _battleNum, int _battleNo, string _firstSchoolName, string _secondSchoolName, int _playerBenchNo, float _delay, Action _OnFinishProduction)
	{
		// Round 3 is labelled as the final. Any other round builds a "round N, match M" label,
		// with both numbers passed through StringExtension.ConvStrEm.
		if(_battleNum == 3) {
			battleDataText.text = "決勝戦";
		}
		else {
			battleDataText.text = StringExtension.ConvStrEm(_battleNum.ToString(), true) + "回戦 第" + StringExtension.ConvStrEm(_battleNo.ToString(), true) + "試合";
		}

		OnFinishProduction = _OnFinishProduction;

		// Index 0 gets the first school and every other index gets the second. Only the plate
		// whose index equals _playerBenchNo gets "underlay16"; the rest get "underlay00". A bench
		// number outside the array marks no plate.
		for(int i = 0; i < schoolNameText.Length; i++) {
			if(i == 0) {
				schoolNameText[i].text = _firstSchoolName;
			}
			else {
				schoolNameText[i].text = _secondSchoolName;
			}

			if(i == _playerBenchNo) {
				schoolNameBack[i].TextureName = "underlay16";
			}
			else {
				schoolNameBack[i].TextureName = "underlay00";
			}
		}

		StartCoroutine(_BattleStartProduction(_delay));
	}

	/// <summary>
	/// The background is activated at alpha 0 before the delay, so it is already in place when it
	/// fades in.
	/// </summary>
	IEnumerator _BattleStartProduction(float _time)
	{
		back.ColorA = 0;
		back.gameObject.SetActive(true);

		yield return new WaitForSeconds(_time);

		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.425f);

		// Fade returns its tween time of 0.5, so this wait ends when the background reaches full
		// opacity.
		yield return new WaitForSeconds(Fade(back, 0.5f));
		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_1, 1.0f, true, 0.5f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
		TournamentManagerWordList.GetRandomMatchStart();
		SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word, 0.75f);
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice, false, 0, 1, 1, 0.75f);
		// After 1.5 s the coroutine polls every frame and only continues once the background
		// object is touched.
		yield return new WaitForSeconds(1.5f);
		while(!SingletonCustom<TouchManager>.Instance.CheckHitObject(back.gameObject)) {
			yield return null;
		}

		SingletonCustom<CharacterManager>.Instance.Hide(0, true, 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();

		yield return new WaitForSeconds(0.5f);

		// Dims the background to 0.8 without waiting, so the dimming overlaps the plate slide-in.
		Fade(back, 0.8f);



		for(int i = 0; i < schoolNameBack.Length; i++) {
			Fade(schoolNameBack[i], 1.0f);
			// MoveFrom starts plate 0 at rest X minus 500 and the other plates at rest X plus 500,
			// then moves each back over 1 s. For example, a rest X of 120 means plate 0 starts at
			// -380.
			iTween.MoveFrom(schoolNameBack[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, schoolNameBackDefPosX[i] + (i == 0 ? -500.0f : 500.0f), iTween.PARAM_LIST.TIME, 1.0f));
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SLIDE_IN, false, 0.0f, 1.0f, 1.0f, 0.0f);

		for(int i = 0; i < schoolNameText.Length; i++) {
			Fade(schoolNameText[i], 1.0f);
		}

		Fade(battleDataTextBack, 1.0f);
		Fade(battleDataText, 1.0f);

		yield return new WaitForSeconds(1.0f);

		// Each effect has its tweens halted and Z zeroed. It then spins three full turns (1080°)
		// in 0.4 s, starting after its own particle start delay so the spin lines up with its
		// emission.
		vsProduction.Play();
		for(int i = 0; i < vsEffect.Length; i++) {
			iTween.Stop(vsEffect[i].gameObject);
			vsEffect[i].transform.SetLocalPositionZ(0);
			iTween.RotateTo(vsEffect[i].gameObject, iTween.Hash(iTween.PARAM_LIST.Z, 360.0f * 3, iTween.PARAM_LIST.TIME, 0.4f, iTween.PARAM_LIST.DELAY, vsEffect[i].Main.startDelay.constant, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuad));
		}
		// The explosion sound is scheduled 0.3 s after vsEffect[1]'s start delay, so vsEffect
		// needs at least two entries.
		StartCoroutine(_SePlay(AudioManager.SE_INDEX.EXPLOSION, vsEffect[1].Main.startDelay.constant + 0.3f));

		yield return new WaitForSeconds(4.0f);

		// The cover sprite fades to opaque. After 0.5 s the background is hidden and the callback
		// runs. The cover's alpha only returns to 0 in Reset.
		Fade(fade, 1.0f);

		yield return new WaitForSeconds(0.5f);

		back.gameObject.SetActive(false);
		if(OnFinishProduction != null) {
			OnFinishProduction();
		}
	}

	/// <summary>
	/// Waits _delay seconds, then plays the given sound effect once.
	/// </summary>
	public IEnumerator _SePlay(AudioManager.SE_INDEX _index, float _delay)
	{
		yield return new WaitForSeconds(_delay);

		SingletonCustom<AudioManager>.Instance.SePlay(_index, false, 0.0f, 1.0f, 1.0f, 0.0f);

	}
	#endregion

	#region リセット処理
	/// <summary>
	/// Stops every tween and sets alpha to 0. The background is deactivated, while the plates and
	/// labels stay active but invisible so a later Fade can reveal them.
	/// </summary>
	public void Reset()
	{
		iTween.Stop(back.gameObject);
		back.ColorA = 0;
		back.gameObject.SetActive(false);

		iTween.Stop(fade.gameObject);
		fade.ColorA = 0;

		// Re-reads each resting X from the current position before the plates are placed at it.
		for(int i = 0; i < schoolNameBack.Length; i++) {
			schoolNameBackDefPosX[i] = schoolNameBack[i].transform.localPosition.x;
		}
		for(int i = 0; i < schoolNameBack.Length; i++) {
			iTween.Stop(schoolNameBack[i].gameObject);
			schoolNameBack[i].ColorA = 0;
			schoolNameBack[i].transform.SetLocalPositionX(schoolNameBackDefPosX[i]);
			schoolNameBack[i].gameObject.SetActive(true);
		}
		for(int i = 0; i < schoolNameText.Length; i++) {
			iTween.Stop(schoolNameText[i].gameObject);
			colorTemp = schoolNameText[i].color;
			colorTemp.a = 0;
			schoolNameText[i].color = colorTemp;
			schoolNameText[i].gameObject.SetActive(true);
		}
		iTween.Stop(battleDataTextBack.gameObject);
		battleDataTextBack.ColorA = 0;
		battleDataTextBack.gameObject.SetActive(true);
		iTween.Stop(battleDataText.gameObject);
		colorTemp = battleDataText.color;
		colorTemp.a = 0;
		battleDataText.color = colorTemp;
		battleDataText.gameObject.SetActive(true);
		// Clears the VS particles before stopping them, so no leftover particles stay on screen
		// between runs.
		vsProduction.Clear();
		vsProduction.Stop();
		for(int i = 0; i < vsEffect.Length; i++) {
			vsEffect[i].Reset();
		}
	}
	#endregion

	#region 補助
	/// <summary>
	/// アルファ値でフェードイン/アウトさせる汎用処理
	/// </summary>
	/// <param name="_sprite">tk2dSprite</param>
	/// <param name="_alpha">0～1までで指定</param>
	private float Fade(tk2dSpriteController _sprite, float _alpha)
	{
		// Keeps the RGB and changes only the alpha. Stopping earlier tweens first prevents an
		// older fade from overriding this one. Returns 0.5, the tween length, so callers can wait
		// on it.
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

		return 0.5f;
	}

	private float Fade(tk2dSlicedController _sprite, float _alpha)
	{
		// Same as the tk2dSpriteController overload, for sliced sprites.
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

		return 0.5f;
	}

	private float Fade(TMPro.TextMeshPro _text, float _alpha)
	{
		// Same as the sprite overloads, for TextMeshPro text colour.
		colorTemp = _text.color;
		colorTemp.a = _alpha;
		iTween.Stop(_text.gameObject);
		iTween.ColorTo(_text.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

		return 0.5f;
	}
	#endregion
}
