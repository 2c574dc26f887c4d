// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite): state holders for the
// sprite shown (collection and id, so its name), vertex colour, scale, dimensions and clip rect; Build() draws nothing.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    private tk2dSpriteCollectionData mCollection;
    private int mSpriteId;
    private Color mColor = Color.white;
    private Vector3 mScale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get { if (mCollection == null) mCollection = tk2dSpriteCollectionData.Blank; return mCollection; }
        set { mCollection = value; mSpriteId = Mathf.Clamp(mSpriteId, 0, Collection.Count - 1); }
    }
    public int spriteId
    {
        get { return mSpriteId; }
        set { mSpriteId = Mathf.Clamp(value, 0, Collection.Count - 1); }
    }
    /// <summary>The name of the sprite shown (what the player's dump prints).</summary>
    public string CurrentSpriteName { get { return Collection.inst.spriteDefinitions[spriteId].name; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public Vector3 scale { get { return mScale; } set { mScale = value; } }

    public int GetSpriteIdByName(string name) { return Collection.GetSpriteIdByName(name); }
    public bool SetSprite(string spriteName) { spriteId = GetSpriteIdByName(spriteName); return true; }
    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId) { Collection = newCollection; spriteId = newSpriteId; }

    /// <summary>Local bounds of the mesh: the sprite's size times its scale.</summary>
    public virtual Bounds GetBounds()
    {
        Vector3[] b = Collection.inst.spriteDefinitions[spriteId].boundsData;
        return new Bounds(Vector3.Scale(b[0], scale), Vector3.Scale(b[1], scale));
    }

    /// <summary>Rebuilds the mesh (nothing is drawn here).</summary>
    public void Build() { }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    /// <summary>Size in pixels (one pixel is one world unit).</summary>
    public Vector2 dimensions { get; set; } = new Vector2(50f, 50f);
    public float borderLeft { get; set; } = 0.2f;
    public float borderRight { get; set; } = 0.2f;
    public float borderTop { get; set; } = 0.2f;
    public float borderBottom { get; set; } = 0.2f;

    public override Bounds GetBounds()
    {
        Vector3 size = Vector3.Scale(new Vector3(dimensions.x, dimensions.y, 0f), scale);
        return new Bounds(Vector3.zero, size);
    }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    /// <summary>The part of the sprite shown, in fractions of it (0..1).</summary>
    public Rect ClipRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
