/*
 * Spawns randomly chosen, randomly coloured firework prefabs at a fixed interval, at points inside
 * the object's BoxCollider2D. Start sets up the spawn timer and enables every firework type.
 * Update spawns while playing until createTime runs out, unless looping. Spawned effects are kept
 * in createEffectList, which FadeOut and Clear act on and Update prunes of destroyed entries.
 */
using System; using System.Collections; using System.Collections.Generic; using UnityEngine;

public class FireWorksManager : MonoBehaviour
{
    #region
    [Header("再生")]
    [SerializeField]
    bool isPlay = false;
    [Header("ループ")]
    [SerializeField]
    bool isLoop = false;
    [Header("花火の生成する時間")]
    [SerializeField]
    public float createTime = 1;
    [Header("花火の生成頻度")]
    [SerializeField]
    public float createRate = 1;
    [Header("花火リスト")]
    [SerializeField]
    FireWorksList fireWorksList = null;
    [Header("生成先")]
    [SerializeField]
    GameObject fireWorksCreate = null;

    List<FireWorksEffect> createEffectList = new List<FireWorksEffect>();
    float height = 0;
    float width = 0;
    float nowTime = 0;
    [Header("花火が爆発するまでの時間")]
    [SerializeField]
    public float ExplosionRangeMin = 0.8f;
    public float ExplosionRangeMax = 1.2f;
    [Header("赤色の範囲")]
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float redColorMin = 0.5f;
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float redColorMax = 1.0f;
    [Header("緑色の範囲")]
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float greenColorMin = 0.5f;
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float greenColorMax = 1.0f;
    [Header("青色の範囲")]
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float blueColorMin = 0.5f;
    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float blueColorMax = 1.0f;
    ParticleSystem.MainModule effectData;
    Quaternion rotate;
    Color startColor;
    [Header("BoxColliderで花火の出現範囲を指定できます")]
    [SerializeField]
    public string hint = string.Empty;
    int createFirworksType = 0;
    bool[] isCreateEffective;
    #endregion

    // Use this for initialization
    void Start()
    {
        // The spawn interval is 1 / (createRate * 0.1) seconds, so createRate 1 gives 10 s and 5
        // gives 2 s. Starting at the interval value, the strict check in Update fails on the first
        // frame but passes on the second.
        nowTime = 1.0f / (createRate * 0.1f);
        isCreateEffective = new bool[fireWorksList.FireworksTypeNum];
        for(int i = 0; i < isCreateEffective.Length; ++i) {
            isCreateEffective[i] = true;
        }
    }

    void OnDisable()
    {
        Clear();
    }

    // Update is called once per frame
    void Update()
    {
        if(!isPlay) {
            return;
        }

        createTime -= Time.deltaTime; 
        if(!isLoop && createTime <= 0) {
            return;
        }

        // Spawn x spans plus or minus half the collider width around the transform, and y spans
        // from the transform up to the full collider height.
        width = GetComponent<BoxCollider2D>().size.x / 2.0f;
        height = GetComponent<BoxCollider2D>().size.y;

        // The Array.Exists check keeps the do/while below from looping forever when every type is
        // disabled.
        if(nowTime > 1.0f / (createRate * 0.1f) && Array.Exists(isCreateEffective, e => e)) {
            do {
                createFirworksType = UnityEngine.Random.Range(0, fireWorksList.FireworksTypeNum); 
            } while(!isCreateEffective[createFirworksType]);
            createEffectList.Add(Instantiate(fireWorksList.GetFireworks(createFirworksType).gameObject, transform.position + new Vector3(UnityEngine.Random.Range(-width, width), UnityEngine.Random.Range(0, height), 0), rotate).GetComponent<FireWorksEffect>());
            createEffectList[createEffectList.Count - 1].Init();
            createEffectList[createEffectList.Count - 1].transform.parent = fireWorksCreate.transform;
            effectData = createEffectList[createEffectList.Count - 1].GetData()[0];
            // MainModule is a struct, but it writes through to its particle system, so this scales
            // the live lifetime by a random factor in the explosion range.
            effectData.startLifetimeMultiplier *= UnityEngine.Random.Range(ExplosionRangeMin, ExplosionRangeMax);
            startColor = new Color(UnityEngine.Random.Range(redColorMin, redColorMax), UnityEngine.Random.Range(greenColorMin, greenColorMax), UnityEngine.Random.Range(blueColorMin, blueColorMax));
            // Particle 0 always takes the first random colour. A later particle whose current
            // colour is not pure white gets a fresh random colour. A white one reuses the most
            // recent colour.
            for(int i = 0; i < createEffectList[createEffectList.Count - 1].GetParticleNum(); i++) {
                if(i != 0) {
                    if(createEffectList[createEffectList.Count - 1].GetColor(i).r != 1 || createEffectList[createEffectList.Count - 1].GetColor(i).g != 1 || createEffectList[createEffectList.Count - 1].GetColor(i).b != 1) {
                        startColor = new Color(UnityEngine.Random.Range(redColorMin, redColorMax), UnityEngine.Random.Range(greenColorMin, greenColorMax), UnityEngine.Random.Range(blueColorMin, blueColorMax));
                    }
                }
                createEffectList[createEffectList.Count - 1].SetColor(i, startColor);
            }
            createEffectList[createEffectList.Count - 1].gameObject.SetActive(true);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FIREWORKS_SHOOT_UP, false, 0.0f, 0.25f, 1.0f, 0.0f);
            // The explosion sound receives the randomized lifetime, tying it to that firework's
            // burst.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FIREWORKS_EXPLO, false, 0.0f, 1.0f, 1.0f, effectData.startLifetimeMultiplier);

            nowTime = 0.0f;
        }
        nowTime += Time.deltaTime;

        // Destroyed Unity objects compare equal to null, so finished effects are dropped here.
        // Iterating backward keeps RemoveAt from skipping entries.
        for(int i = createEffectList.Count - 1; i >= 0; --i) {
            if(createEffectList[i] == null) {
                createEffectList.RemoveAt(i);
            }
        }
    }

    #region プロパティ
    public bool IsPlay
    {
        get
        {
            return isPlay;
        }
        set
        {
            // Only on a false-to-true transition is the list emptied. Earlier instances are not
            // destroyed, but FadeOut and Clear can no longer reach them.
            if(isPlay == false && value == true) {
                createEffectList.Clear();
            }
            isPlay = value;
        }
    }

    public bool IsLoop
    {
        get
        {
            return isLoop;
        }
        set
        {
            isLoop = value;
        }
    }
    #endregion

    public void FadeOut(float _speed)
    {
        for(int i = createEffectList.Count - 1; i >= 0; --i) {
            if(createEffectList[i] != null) {
                createEffectList[i].FadeOut(_speed);
            }
        }
    }

    public void Clear()
    {
        // Every entry is removed, and any that still exist are destroyed first. This also runs
        // from OnDisable.
        for(int i = createEffectList.Count - 1; i >= 0; --i) {
            if(createEffectList[i] != null) {
                Destroy(createEffectList[i].gameObject);
            }
            createEffectList.RemoveAt(i);
        }
    }

    public int FireworksTypeNum
    {
        get
        {
            return fireWorksList.FireworksTypeNum;
        }
    }

    public void SetIsCreateEffective(bool _effective, int _index)
    {
        // An out-of-range index is only logged and is then clamped. For example, with four types,
        // -1 sets index 0 and 10 sets index 3.
        if(!CalcManager.CheckRange(_index, 0, isCreateEffective.Length - 1)) {
            Debug.Log("index is out of range : " + _index);
        }
        isCreateEffective[Mathf.Max(Mathf.Min(_index, isCreateEffective.Length-1), 0)] = _effective;
    }
}
