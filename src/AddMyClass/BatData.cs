/*
 * Holds the settings kept on one bat prefab: display name, description, sound type, rarity,
 * preview pose, power, speed, and a per-color table (three entries by default). Each
 * color-dependent getter reads basicParam at the color number. The enum overloads cast the color
 * to int and the int overloads use it as is, so both reach the same entry. Mesh filter, renderer
 * and collider are looked up on first use and then cached. ChangeColor puts the chosen entry's
 * material on the renderer.
 */
using UnityEngine;

public class BatData : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited Object.name, so GetName returns this value and not the GameObject's
    /// name.
    /// </summary>
    public string name;

    public string batDesc;

    [SerializeField]
    public GameDataParams.ReceiveSeType seType;

    [SerializeField]
    public GameDataParams.Rarity rarity;

    public Vector3 previewEulerAngles;
    public Vector3 previewPosOffset;

    /// <summary>
    /// These are filled lazily by the matching getters. If the component is absent, the field stays
    /// null and the lookup runs again on the next call.
    /// </summary>
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private CapsuleCollider collider;

    public float power = 100;

    public float speed = 100;


    /// <summary>
    /// Indexed by color number, so entries 0, 1 and 2 answer for colors 0, 1 and 2, and a number
    /// outside the array length throws. Materials and hit effects are null in these defaults and
    /// come from the serialized prefab values.
    /// </summary>
    [SerializeField]
    public BasicParam[] basicParam = new BasicParam[3]{
        new BasicParam( GameDataParams.BattingType.RIGHT_HANDED , GameDataParams.BatMainColorType.RED, null, null),
        new BasicParam( GameDataParams.BattingType.LEFT_HANDED, GameDataParams.BatMainColorType.BLUE, null, null),
        new BasicParam( GameDataParams.BattingType.SWITCH_HITTER, GameDataParams.BatMainColorType.YELLOW, null, null)
    };

    [System.Serializable]
    public struct BasicParam
    {
        [SerializeField]
        public GameDataParams.BattingType battingType;

        [SerializeField]
        // 打った際に軌跡などで表示される色
        public GameDataParams.BatMainColorType ballTrailColor;

        // バットのマテリアル
        [SerializeField]
        public Material material;

        // バットをスイングした際に当たるエフェクト
        [SerializeField]
        public ParticleSystem hitEffect;

        public BasicParam(GameDataParams.BattingType _battingType, GameDataParams.BatMainColorType _ballTrailColor, Material _material, ParticleSystem _hitEffect)
        {
            ballTrailColor = _ballTrailColor;
            material = _material;
            hitEffect = _hitEffect;
            battingType = _battingType;
        }
    }

    public float GetPower(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return power;
    }

    public float GetPower(int _colorType)
    {
        return power;
    }

    // Public用の特殊なGetter
    public float GetSpeed(int _colorType, bool _percentConvert = false)
    {
        // Maps speed onto a fraction where 100 gives 0 and 300 gives 1. For example, 200 gives
        // (200 - 100) / 200 = 0.5, and values below 100 go negative.
        if (_percentConvert)
        {
            return (speed - 100f) / 200f;
        }
        else
        {
            return speed;
        }
    }

    public GameDataParams.BattingType GetBattingType(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].battingType;
    }

    public GameDataParams.BattingType GetBattingType(int _colorType)
    {
        return basicParam[_colorType].battingType;
    }

    public GameDataParams.BatMainColorType GetBallTrailColor(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].ballTrailColor;
    }

    public GameDataParams.BatMainColorType GetBallTrailColor(int _colorType)
    {
        return basicParam[_colorType].ballTrailColor;
    }

    public GameDataParams.ReceiveSeType GetSeType()
    {
        return seType;
    }

    public GameDataParams.Rarity GetRarity()
    {
        return rarity;
    }

    public string GetName()
    {
        return name;
    }

    public string GetBatDesc()
    {
        return batDesc;
    }

    public ParticleSystem GetHitEffect(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].hitEffect;
    }

    public ParticleSystem GetHitEffect(int _colorType)
    {
        return basicParam[_colorType].hitEffect;
    }

    public Vector3 GetPreviewEulerAngles()
    {
        return previewEulerAngles;
    }

    public Vector3 GetPreviewPosOffset()
    {
        return previewPosOffset;
    }

    public float GetBatLength()
    {
        // The capsule height, in the collider's local units, serves as the bat length.
        return GetCollider().height; ;
    }

    public CapsuleCollider GetCollider()
    {
        if (collider == null)
        {
            collider = GetComponent<CapsuleCollider>();
        }

        return collider;
    }

    public Material GetMaterial(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].material;
    }

    public Material GetMaterial(int _colorType)
    {
        return basicParam[_colorType].material;
    }

    public MeshFilter GetMeshFilter()
    {
        if (meshFilter == null)
        {
            meshFilter = GetComponent<MeshFilter>();
        }

        return meshFilter;
    }

    public MeshRenderer GetMeshRenderer()
    {
        if (meshRenderer == null)
        {
            meshRenderer = GetComponent<MeshRenderer>();
        }

        return meshRenderer;
    }

    //色の変更
    public void ChangeColor(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        GetMeshRenderer().material = GetMaterial(_colorType);
    }
    public void ChangeColor(int _colorType)
    {
        // The int is cast to the enum only to pick the overload; GetMaterial casts it back, so the
        // same entry is used.
        GetMeshRenderer().material = GetMaterial((GameSaveData.BAT_COLOR_TYPE)_colorType);
    }
}
