/*
 * Positions the in-game HUD for the selected main game mode and for whichever player is attacking
 * or defending, and starts or stops the win celebration. Start applies AdjustUI once, except in
 * mini-game mode. AdjustUI reads the mode from GameSaveData and the current player number from
 * MainGameManager. It then moves the pause button, the BallCountManager and RunnerDisplay
 * singletons, and the score display. SetActiveWhenHomerunUI shows or hides the ball-count board,
 * the runner base object and the score display together.
 */
using UnityEngine;

public class LayoutManager : SingletonCustom<LayoutManager>
{
	[SerializeField, Header("ポーズボタン")]
	private GameObject pauseButton;		//	ポーズボタン
	[SerializeField, Header("スコア表示")]
	private GameObject scoreDisplay;		//	スコア表示
	[SerializeField, Header("紙吹雪エフェクト")]
	private ParticleSystem confettiEffect;      //	紙吹雪エフェクト
	[SerializeField, Header("クラッカーエフェクト")]
	private ParticleSystem crackerEffect;       //	クラッカーエフェクト

	private void Start()
	{
		// Mini-game mode skips the layout here; AdjustUI is public, so callers outside Start can
		// apply it.
		if( !GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.MINI_GAME ) )
		{
			AdjustUI();
		}
	}

	public void AdjustUI()
	{
		// Single, network and tournament share one upright layout with the pause button at the top
		// left. When player 0 attacks, the ball count and runners sit low (y -475.1 and -376.6)
		// and the score sits at y 0; otherwise they move up to y 552 and the score to y 1020.
		if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ||
			 GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.NETWORK ) ||
			 GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) )
		{
			pauseButton.SetActive(true);
			pauseButton.transform.SetLocalPosition(-324f,629.5f,0);
			pauseButton.transform.SetLocalEulerAnglesZ(0);

			if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0)
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(-303f,-475.1f,0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(-303f,-376.6f,0);
				scoreDisplay.transform.SetLocalPositionY(0);
			}
			else
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(-303f,552f,0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(-181f,552f,0);
				scoreDisplay.transform.SetLocalPositionY(1020f);
			}
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			pauseButton.SetActive(true);
			pauseButton.transform.SetLocalPosition(-341f, 65, 0);
			pauseButton.transform.SetLocalEulerAnglesZ(90);

			if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(303, -505, 0);
				SingletonCustom<BallCountManager>.Instance.transform.SetEulerAnglesZ(180);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(303, -603, 0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetEulerAnglesZ(180);
				scoreDisplay.transform.transform.SetLocalPosition(0, -997, 0);
				scoreDisplay.transform.transform.SetEulerAnglesZ(180);
			}
			else
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(-303, 505, 0);
				SingletonCustom<BallCountManager>.Instance.transform.SetEulerAnglesZ(0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(-303, 603, 0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetEulerAnglesZ(0);
				scoreDisplay.transform.transform.SetLocalPosition(0, 997, 0);
				scoreDisplay.transform.transform.SetEulerAnglesZ(0);
			}
		}
		else
		{
			pauseButton.SetActive(false);

			if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0)
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(-303f,-475.1f,0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(-303f,-376.6f,0);
				scoreDisplay.transform.SetLocalPositionY(0);
			}
			else
			{
				SingletonCustom<BallCountManager>.Instance.transform.SetLocalPosition(-303f,606f,0);
				SingletonCustom<RunnerDisplay>.Instance.transform.SetLocalPosition(-181f,606f,0);
				scoreDisplay.transform.SetLocalPositionY(1020f);
			}
		}

	}

    /// <summary>
    /// Starts both particle effects and the cracker sound twice, the second call with extra
    /// arguments; StopWinEffect stops only the particles, not the sound.
    /// </summary>
    public void PlayWinEffect()
    {
        confettiEffect.Play();
        crackerEffect.Play();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER, false, 0, 1.0f, 1.0f, 0.425f);
    }

    public void StopWinEffect()
    {
        confettiEffect.Stop();
        crackerEffect.Stop();
    }

	/// <summary>
	/// ホームラン時にUIの描画を行うか決めるメソッド
	/// <para> プレイヤー用,敵用、すべて混合 </para>
	/// </summary>
	public void SetActiveWhenHomerunUI(bool _value)
    {
        // オブジェクトのセット
        SingletonCustom<BallCountManager>.Instance.GetBoard().SetActive(_value);
        SingletonCustom<RunnerDisplay>.Instance.GetBaseObj().SetActive(_value);
        scoreDisplay.SetActive(_value);
    }
}
