/*
 * Plays the tournament victory sequence as one coroutine started by Play. It hides the overlays
 * and sets the winning school's name, then after the given delay fades them in, lowers the BGM and
 * starts fireworks chosen by tournament type. The victory effect, navigator speech, two tap waits,
 * the reward dialog, the point effect and the review dialog follow in that order. Finally
 * everything fades out, the BGM volume is restored, and the callback stored by Play is invoked.
 * The shared colorTemp field is scratch space for every fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class VictoryProduction : MonoBehaviour
{
	private Color colorTemp;

    [SerializeField]
    [Header("花火")]
    FireWorksManager fireWorksManager;
    [SerializeField]
    [Header("花火フェード")]
    tk2dSpriteController fireWorksManagerFade;
    [SerializeField]
    [Header("優勝エフェクト")]
    ParticleController victoryEffect;

    [SerializeField]
    [Header("優勝高校名背景")]
    tk2dSlicedController victorySchoolNameBack;
    [SerializeField]
    [Header("優勝高校名")]
    TextMeshPro victorySchoolName;

    [SerializeField]
    [Header("ナビゲーターアンカー")]
    Transform navigatorAnchor;
    [SerializeField]
    [Header("キャラ背景")]
    tk2dSpriteController navigatorBack;

    [SerializeField]
    [Header("報酬ダイアログ")]
    TournamentRewardDialog tournamentRewardDialog;

    /// <summary>
    /// Callback invoked once the whole sequence has finished; it is only called if not null.
    /// </summary>
    System.Action OnFinishProduction;

    /// <summary>
    /// Stores the callback before starting the coroutine, which reads it at the very end; calling
    /// Play again replaces the stored callback.
    /// </summary>
    public void Play(float _delay, string _tournamentName, System.Action _OnFinishProduction)
    {
        // メモ
        OnFinishProduction = _OnFinishProduction;

        StartCoroutine(_TournamentVictory(_delay, _tournamentName));
    }

    private IEnumerator _TournamentVictory(float _time, string _tournamentName)
    {
        // Each overlay has any running tween stopped and its alpha set to 0 before being enabled,
        // so a replay starts from invisible.
        iTween.Stop(fireWorksManagerFade.gameObject);
        fireWorksManagerFade.ColorA = 0f;
        fireWorksManagerFade.gameObject.SetActive(true);

        iTween.Stop(navigatorBack.gameObject);
        navigatorBack.ColorA = 0f;
        navigatorBack.gameObject.SetActive(true);

        iTween.Stop(victorySchoolNameBack.gameObject);
        victorySchoolNameBack.ColorA = 0f;
        victorySchoolNameBack.gameObject.SetActive(true);

        iTween.Stop(victorySchoolName.gameObject);
        colorTemp = victorySchoolName.color;
        colorTemp.a = 0f;
        victorySchoolName.color = colorTemp;
        victorySchoolName.gameObject.SetActive(true);
        victorySchoolName.text = SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX), SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT);

        yield return new WaitForSeconds(_time);

        Fade(fireWorksManagerFade, 0.5f, 0.5f);
        Fade(victorySchoolNameBack, 1f, 0.5f);
        Fade(victorySchoolName, 1f, 0.5f);
        // Halves the volume to 0.85 × 0.5 = 0.425 during the celebration; it is restored to 0.85
        // near the end.
        SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.85f * 0.5f);

        // 花火
        fireWorksManager.Clear();
        SettingCreateFireworksType();
        fireWorksManager.IsPlay = true;

        yield return new WaitForSeconds(1.5f);

        // 優勝エフェクト
        victoryEffect.Reset();
        victoryEffect.IsSimulateActive = true;
        victoryEffect.Particle.Play();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TOURNAMENT_VICTORY);

        // 歓声
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER);

        yield return new WaitForSeconds(3.0f);

        // ナビゲーター
        SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position, CharacterManager.FaceType.SP_1, 1f, true, 0.5f, SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
        // Picks a random victory line, passing whether this is the national tournament, then shows
        // its text and plays its voice.
        TournamentManagerWordList.GetRandomVictory(GameSaveData.CheckNowTournamentType(GameSaveData.TournamentType.NATIONAL_COMPE));
        SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word);
        SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice);
        Fade(navigatorBack, 0.5f, 0.5f);

        yield return new WaitForSeconds(2.5f);

        // タップ待ち
        while (SingletonCustom<TouchManager>.Instance.CheckHitObject(fireWorksManagerFade.gameObject) == false)
        {
            yield return null;
        }

        // ナビゲーターを戻す
        SingletonCustom<CharacterManager>.Instance.Hide();
        SingletonCustom<CharacterManager>.Instance.HideWord();
        Fade(navigatorBack, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        navigatorBack.gameObject.SetActive(false);

        // 報酬ダイアログを出す
        tournamentRewardDialog.Open(GameSaveData.GetNowTournamentType(), false);

        // レスポンスを待つ
        while (tournamentRewardDialog.IsOpen())
        {
            yield return null;
        }

		// 獲得減数増加エフェクト
		SingletonCustom<PointGetProduction>.Instance.Start(TournamentRewardDialog.REWARD_POINT[(int)GameSaveData.GetNowTournamentType()], false, null);

		yield return new WaitForSeconds(1.0f);

		// レビュー
		ReviewDialog.Show();

		if (ReviewDialog.IsOpen())
		{
			// レスポンスを待つ
			while (ReviewDialog.IsOpen())
			{
				yield return null;
			}
		}

		// タップ待ち
		while (SingletonCustom<TouchManager>.Instance.CheckHitObject(fireWorksManagerFade.gameObject) == false)
        {
            yield return null;
        }

        // Fireworks stop spawning and fade over 5 seconds, while the overlays fade in 0.5 seconds.
        fireWorksManager.IsPlay = false;
        fireWorksManager.FadeOut(5f);
        victoryEffect.Particle.Play(false);

        colorTemp = fireWorksManagerFade.Color;
        colorTemp.a = 0f;
        iTween.Stop(fireWorksManagerFade.gameObject);
        iTween.ColorTo(fireWorksManagerFade.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

        colorTemp = victorySchoolNameBack.Color;
        colorTemp.a = 0f;
        iTween.Stop(victorySchoolNameBack.gameObject);
        iTween.ColorTo(victorySchoolNameBack.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

        colorTemp = victorySchoolName.color;
        colorTemp.a = 0f;
        iTween.Stop(victorySchoolName.gameObject);
        iTween.ColorTo(victorySchoolName.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, 0.5f));

        SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.85f);

        // Waits for the 0.5-second fades to finish before disabling the fade sprite and calling
        // back.
        yield return new WaitForSeconds(0.5f);

        fireWorksManagerFade.gameObject.SetActive(false);

        if (OnFinishProduction != null)
        {
            OnFinishProduction();
        }
    }

    /// <summary>
    /// Prefectural enables only type 0 at rate 5, regional types 0 to 2 at rate 10, and national
    /// all types at rate 10. Any other type leaves the previous settings unchanged.
    /// </summary>
    private void SettingCreateFireworksType()
    {
        switch (GameSaveData.GetNowTournamentType())
        {
            case GameSaveData.TournamentType.PREFECTURAL_COMPE:
                for (int i = 0; i < fireWorksManager.FireworksTypeNum; ++i)
                {
                    fireWorksManager.SetIsCreateEffective(i == 0, i);//自分の生成するタイプ
                }
                fireWorksManager.createRate = 5f;
                break;
            case GameSaveData.TournamentType.REGIONAL_COMPE:
                for (int i = 0; i < fireWorksManager.FireworksTypeNum; ++i)
                {
                    fireWorksManager.SetIsCreateEffective(i <= 2, i);//自分の生成するタイプ
                }
                fireWorksManager.createRate = 10f;
                break;
            case GameSaveData.TournamentType.NATIONAL_COMPE:
                for (int i = 0; i < fireWorksManager.FireworksTypeNum; ++i)
                {
                    fireWorksManager.SetIsCreateEffective(true, i);//自分の生成するタイプ
                }
                fireWorksManager.createRate = 10f;
                break;
        }
    }

    /// <summary>
    /// A negative time means the 0.5-second default. The running tween is stopped first so two
    /// colour tweens never fight over the same object. The other two overloads do the same for
    /// sliced sprites and text.
    /// </summary>
    void Fade(tk2dSpriteController _sprite, float _alpha, float _time = -1f)
    {
        if (_time < 0f)
        {
            _time = 0.5f;
        }

        colorTemp = _sprite.Color;
        colorTemp.a = _alpha;
        iTween.Stop(_sprite.gameObject);
       iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }

    void Fade(tk2dSlicedController _sprite, float _alpha, float _time = -1f)
    {
        if (_time < 0f)
        {
            _time = 0.5f;
        }

        colorTemp = _sprite.Color;
        colorTemp.a = _alpha;
        iTween.Stop(_sprite.gameObject);
        iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }

    void Fade(TextMeshPro _text, float _alpha, float _time = -1f)
    {
        if (_time < 0f)
        {
            _time = 0.5f;
        }

        colorTemp = _text.color;
        colorTemp.a = _alpha;
        iTween.Stop(_text.gameObject);
        iTween.ColorTo(_text.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }
}
