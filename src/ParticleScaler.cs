/*
 * Multiplies the attached particle system's start size by a factor.
 */
using UnityEngine;

/// <summary>
/// パーティクルの大きさを倍率で変更する
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ParticleScaler : MonoBehaviour
{
	/// <summary>
	/// 開始サイズに倍率をかける
	/// </summary>
	public void SetStartSize( float _scale )
	{
		ParticleSystem particle = GetComponent<ParticleSystem>();
		// Scales the current value, not a stored original, so calling twice with 2 gives four
		// times the starting size.
		particle.startSize = particle.startSize * _scale;
	}
}
