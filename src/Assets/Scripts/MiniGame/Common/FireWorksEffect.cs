/*
 * Holds the particle systems that make up one firework and exposes their main modules, so callers
 * can recolor or rescale them. Awake caches each system's main module. Once FadeOut is called,
 * every frame shortens the remaining lifetime of all live particles, so the firework dies out
 * early.
 */
using UnityEngine;

public class FireWorksEffect : MonoBehaviour
{
    [SerializeField, Header("パーティクルリスト")]
    private ParticleSystem[] particleList;

    /// <summary>
    /// Parallel to particleList by index. A MainModule is a handle, so writes through these copies
    /// change the live systems.
    /// </summary>
    private ParticleSystem.MainModule[] data;

    private ParticleSystem.MinMaxGradient colorTemp;

    private ParticleSystem.Particle[] particles;	// 親パーティクルの情報

    private bool isFadeOut;
    private float fadeOutSpeed;

    void Awake()
    {
        Init();
    }

    void Update()
    {
        // Nothing in this class clears isFadeOut, so once started the fade keeps running on every
        // later frame, including particles emitted after it began.
        if (isFadeOut)
        {
            for (int i = 0; i < data.Length; i++)
            {
                particles = new ParticleSystem.Particle[particleList[i].particleCount];
                particleList[i].GetParticles(particles);

                for (int j = 0; j < particles.Length; j++)
                {
                    // Lifetime already drops by one second per second. With _speed 2 it loses
                    // three per second, so a particle with 1.5 s left disappears after 0.5 s.
                    particles[j].remainingLifetime -= fadeOutSpeed * Time.deltaTime;

                }
                particleList[i].SetParticles(particles, particles.Length);
            }
        }
    }

    public void Init()
    {
        data = new ParticleSystem.MainModule[particleList.Length];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = particleList[i].main;
        }
    }

    /// <summary>
    /// 花火データの取得
    /// </summary>
    /// <returns>花火ゲームオブジェクトデータ</returns>
    public ParticleSystem.MainModule[] GetData()
    {
        return data;
    }

    public ParticleSystem[] GetParticle()
    {
        return particleList;
    }

    public int GetParticleNum()
    {
        return particleList.Length;
    }

    /// <summary>
    /// 花火の色変更
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_startColor"></param>
    public void SetColor(int _index, UnityEngine.Color _startColor)
    {
        data[_index].startColor = _startColor;
    }
    public UnityEngine.Color GetColor(int _index)
    {
        return data[_index].startColor.color;
    }

    /// <summary>
    /// 花火を消す
    /// </summary>
    public void FadeOut(float _speed)
    {
        isFadeOut = true;
        fadeOutSpeed = _speed;
    }

}
