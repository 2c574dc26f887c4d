/*
 * Plays the elimination sequence after a lost match. SetData fills in the round label and school
 * name and arms the component. Play stores the callback and starts the coroutine only when the
 * component is armed. Reset runs on every enable and disarms it, so SetData must come after
 * enabling and before Play; if it doesn't, nothing plays and the callback is never called. The
 * coroutine fades in the panel, stops the BGM, opens the spotlights and drops the spinning lose
 * text. It then shows the navigator's regret line, an encouragement line after one touch, hides
 * the navigator after another, and on a third touch fades everything out, restarts the tournament
 * BGM and calls the callback.
 */
using System.Collections;
using UnityEngine;
using System;

public class LoseProduction : MonoBehaviour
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
	[Header("キャラ背景")]
	[SerializeField]
	private tk2dSpriteController navigatorBack = null;
	[Header("敗退演出")]
	[SerializeField]
	private UnityEngine.ParticleSystem vsProduction = null;
	[Header("敗退文字アンカー")]
	[SerializeField]
	private Transform[] vsTextAnchor = null;
	[Header("敗退文字")]
	[SerializeField]
	private ParticleController[] vsText = null; 

	[Header("学校名背景")]
	[SerializeField]
	private tk2dSlicedController schoolNameBack = null;
	[Header("学校名")]
	[SerializeField]
	private TMPro.TextMeshPro schoolNameText = null;

	Color colorTemp;
	[Header("スポットライト表示")]
	[SerializeField]
	private Transform[] spotLight = null;
	[Header("ボール")]
	[SerializeField]
	private tk2dSpriteController ball = null;
	[Header("ナビゲーターアンカー")]
	[SerializeField]
	private Transform navigatorAnchor = null;
	Action OnFinishProduction = null;
	/// <summary>
	/// Set by SetData and cleared by Reset. Play checks it before starting anything.
	/// </summary>
	bool isActive = false;
	#endregion

	#region 初期化
	void OnEnable()
	{
		Reset();
	}

	public void SetData(int _battleNum, int _battleNo, string _schoolName)
	{
		// Round 3 is the final; any other round builds the round/match label with ConvStrEm, as in
		// the intro.
		if(_battleNum == 3) {
			battleDataText.text = "決勝戦";
		}
		else {
			battleDataText.text = StringExtension.ConvStrEm(_battleNum.ToString(), true) + "回戦 第" + StringExtension.ConvStrEm(_battleNo.ToString(), true) + "試合";
		}
		schoolNameText.text = _schoolName;

		isActive = true;

	}
	#endregion

	#region プレイ処理
	public void Play(float _delay, Action _OnFinishProduction)
	{
		OnFinishProduction = _OnFinishProduction;

		if(isActive) {
			StartCoroutine(_BattleStartProduction(_delay));
		}
	}

	IEnumerator _BattleStartProduction(float _time)
	{
		yield return new WaitForSeconds(_time);

		// The background dims to 0.8 while the plates and labels go fully opaque, each over the
		// default 0.5 s.
		Fade(back, 0.8f);
		back.gameObject.SetActive(true);
		Fade(schoolNameBack, 1.0f);
		Fade(schoolNameText, 1.0f);
		Fade(battleDataTextBack, 1.0f);
		Fade(battleDataText, 1.0f);
		SingletonCustom<AudioManager>.Instance.BgmStop();

		yield return new WaitForSeconds(0.5f);
		// Each spotlight snaps to zero X scale and opens to 1 in 0.2 s with easeOutExpo. The ball
		// fades to 0.8 over the same 0.2 s.
		for(int i = 0; i < spotLight.Length; i++) {
			iTween.Stop(spotLight[i].gameObject);
			spotLight[i].SetLocalScaleX(0);
			iTween.ScaleTo(spotLight[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.TIME, 0.2f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutExpo));
		}
		Fade(ball, 0.8f, 0.2f);

		yield return new WaitForSeconds(0.5f);

		vsProduction.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE, false, 0.0f, 1.0f, 1.0f, 0.0f);
		// For each lose text, tweens are stopped, its Z and its anchor's Y are zeroed, and the
		// particle is reset and replayed. After its own start delay, it spins five turns (1800°)
		// in 2 s while its anchor falls from Y 400 to 0 with a bounce. vsTextAnchor is indexed
		// with the same i, so it must be at least as long as vsText.
		for(int i = 0; i < vsText.Length; i++) {
			iTween.Stop(vsText[i].gameObject);
			vsText[i].transform.SetLocalPositionZ(0);
			vsTextAnchor[i].transform.SetLocalPositionY(0);
			vsText[i].Reset();
			vsText[i].IsSimulateActive = true;
			vsText[i].Particle.Play();
			iTween.RotateTo(vsText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.Z, 360.0f * 5, iTween.PARAM_LIST.TIME, 2.0f, iTween.PARAM_LIST.DELAY, vsText[i].Main.startDelay.constant, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart));
			iTween.MoveFrom(vsTextAnchor[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, 400.0f, iTween.PARAM_LIST.TIME, 2.0f, iTween.PARAM_LIST.DELAY, vsText[i].Main.startDelay.constant, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));
		}



		yield return new WaitForSeconds(3.0f);

		// After 3 s the navigator appears with the regret line, and its backdrop fades to half
		// alpha over 0.5 s.
		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_3, 1.0f, true, 0.5f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
        SingletonCustom<CharacterManager>.Instance.SetEffectVisible(false);
		TournamentManagerWordList.GetRandomLoseRegret();
		SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word, 0.75f);
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice, false, 0, 1, 1, 0.75f);
		Fade(navigatorBack, 0.5f, 0.5f);
		navigatorBack.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.0f);
		// Each touch gate first waits out its delay, then polls every frame for a touch on the
		// background.
		while(!SingletonCustom<TouchManager>.Instance.CheckHitObject(back.gameObject)) {
			yield return null;
		}

		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_0, 1.0f, false, 0.0f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
        SingletonCustom<CharacterManager>.Instance.SetEffectVisible(false);
        // The voice is stopped before GetRandomLoseEncourage runs, because at that point
        // GetWordData still refers to the regret entry.
        SingletonCustom<AudioManager>.Instance.VoiceStop(TournamentManagerWordList.GetWordData().voice);
		TournamentManagerWordList.GetRandomLoseEncourage();
		SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word, 0.0f);
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice, false, 0);

		yield return new WaitForSeconds(1.5f);

		while(!SingletonCustom<TouchManager>.Instance.CheckHitObject(back.gameObject)) {
			yield return null;
		}

		// Hides the navigator and its line, and fades the backdrop to 0 over 0.5 s before the last
		// touch gate.
		SingletonCustom<CharacterManager>.Instance.Hide(0, true, 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();
		Fade(navigatorBack, 0.0f, 0.5f);

		yield return new WaitForSeconds(0.5f);

		navigatorBack.gameObject.SetActive(true);
		while(!SingletonCustom<TouchManager>.Instance.CheckHitObject(back.gameObject)) {
			yield return null;
		}

		for(int i = 0; i < vsText.Length; i++) {
			vsText[i].Particle.Play();
		}

		// Everything fades out: the panel elements go to 0 over 0.5 s, the spotlights close in 0.1
		// s, and the ball clears with a zero-length tween.
		Fade(back, 0.0f);
		Fade(schoolNameBack, 0.0f);
		Fade(schoolNameText, 0.0f);
		Fade(battleDataTextBack, 0.0f);
		Fade(battleDataText, 0.0f);
		for(int i = 0; i < spotLight.Length; i++) {
			iTween.Stop(spotLight[i].gameObject);
			iTween.ScaleTo(spotLight[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.TIME, 0.1f));
		}
		Fade(ball, 0.0f, 0.0f);
		// Tournament BGM resumes before the final 0.5 s wait. After that wait the background is
		// hidden and the callback runs.
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT);

		yield return new WaitForSeconds(0.5f);



		back.gameObject.SetActive(false);
		if(OnFinishProduction != null) {
			OnFinishProduction();
		}
	}
	#endregion

	#region リセット処理
	/// <summary>
	/// Stops tweens, zeroes alpha, collapses the spotlights to zero width and clears isActive, so
	/// Play does nothing until SetData is called again.
	/// </summary>
	public void Reset()
	{
		iTween.Stop(back.gameObject);
		back.ColorA = 0;
		back.gameObject.SetActive(false);

		iTween.Stop(schoolNameBack.gameObject);
		schoolNameBack.ColorA = 0;
		schoolNameBack.gameObject.SetActive(true);
		iTween.Stop(schoolNameText.gameObject);
		colorTemp = schoolNameText.color;
		colorTemp.a = 0;
		schoolNameText.color = colorTemp;
		schoolNameText.gameObject.SetActive(true);
		iTween.Stop(battleDataTextBack.gameObject);
		battleDataTextBack.ColorA = 0;
		battleDataTextBack.gameObject.SetActive(true);
		iTween.Stop(battleDataText.gameObject);
		colorTemp = battleDataText.color;
		colorTemp.a = 0;
		battleDataText.color = colorTemp;
		battleDataText.gameObject.SetActive(true);
		vsProduction.Clear();
		vsProduction.Stop();
		for(int i = 0; i < vsText.Length; i++) {
			vsText[i].Reset();
		}
		for(int i = 0; i < spotLight.Length; i++) {
			iTween.Stop(spotLight[i].gameObject);
			spotLight[i].SetLocalScaleX(0);
		}
		iTween.Stop(ball.gameObject);
		ball.ColorA = 0;

		isActive = false;
	}
	#endregion

	#region 補助
	/// <summary>
	/// アルファ値でフェードイン/アウトさせる汎用処理
	/// </summary>
	/// <param name="_sprite">tk2dSprite</param>
	/// <param name="_alpha">0～1までで指定</param>
	private void Fade(tk2dSpriteController _sprite, float _alpha, float _time = -1)
	{
		// A negative _time (the default -1) means 0.5 s. A _time of 0 is kept, which makes the
		// change immediate. Unlike the intro's helpers, these return nothing.
		if(_time < 0) {
			_time = 0.5f;
		}
		// Only the alpha is replaced. Earlier tweens on the object are stopped first so they
		// cannot override this fade.
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
	}

	private void Fade(tk2dSlicedController _sprite, float _alpha, float _time = -1)
	{
		// Same default rule as the sprite overload, for sliced sprites.
		if(_time < 0) {
			_time = 0.5f;
		}
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
	}

	private void Fade(TMPro.TextMeshPro _text, float _alpha, float _time = -1)
	{
		// Same default rule, for TextMeshPro text colour.
		if(_time < 0) {
			_time = 0.5f;
		}
		colorTemp = _text.color;
		colorTemp.a = _alpha;
		iTween.Stop(_text.gameObject);
		iTween.ColorTo(_text.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
	}
	#endregion
}
