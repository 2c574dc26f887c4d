/*
 * Wraps the attached particle system so it can be advanced by hand with unscaled time, keeping it
 * playing while Time.timeScale is zero.
 */
using UnityEngine;

/// <summary>
/// パーティクル制御(自前でシミュレートすると時間停止中でも再生できる)
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ParticleController : MonoBehaviour
{
	// パーティクル
	private ParticleSystem mParticle;

	// 自前でシミュレートするか
	public bool IsSimulateActive { get; set; }

	// パーティクル
	public ParticleSystem Particle
	{
		get
		{
			if( mParticle == null )
			{
				mParticle = GetComponent<ParticleSystem>();
			}
			return mParticle;
		}
	}

	// メインモジュール
	public ParticleSystem.MainModule Main
	{
		get { return Particle.main; }
	}

	// 停止して最初の状態に戻す
	public void Reset()
	{
		// The flag is cleared first so Update stops advancing before Stop and Clear remove live
		// particles; Unity also calls a method of this name in the editor when the component is
		// reset.
		IsSimulateActive = false;
		Particle.Stop();
		Particle.Clear();
	}

	void Update()
	{
		// タイムスケールに関係なく進める
		if( IsSimulateActive )
		{
			// Children are advanced too, and restart false continues from the current state.
			Particle.Simulate( Time.unscaledDeltaTime, true, false );
		}
	}
}
