// Stand-in for 2D Toolkit's tk2dSpriteCollectionData and tk2dSpriteDefinition: a collection is a list of sprite names (no
// art); a name asked for that is not there yet is added, so every sprite name gets an id.
using System;
using UnityEngine;
using UnityEngine.StandIn;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    /// <summary>Centre and size of the sprite in local units (blank art: nothing).</summary>
    public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    /// <summary>Id 0 is there from the start: a sprite always shows some definition.</summary>
    public tk2dSpriteDefinition[] spriteDefinitions = { new tk2dSpriteDefinition() };

    public tk2dSpriteCollectionData inst { get { return this; } }
    public int Count { get { return spriteDefinitions.Length; } }

    /// <summary>The id of the sprite of that name; a name not in the collection yet is added to it.</summary>
    public int GetSpriteIdByName(string name)
    {
        name = name ?? "";
        for (int i = 0; i < spriteDefinitions.Length; i++)
            if (spriteDefinitions[i].name == name) return i;
        Array.Resize(ref spriteDefinitions, spriteDefinitions.Length + 1);
        spriteDefinitions[spriteDefinitions.Length - 1] = new tk2dSpriteDefinition { name = name };
        return spriteDefinitions.Length - 1;
    }

    private static tk2dSpriteCollectionData sBlank;
    /// <summary>The collection of the sprites that were placed without one (a blank placeholder).</summary>
    internal static tk2dSpriteCollectionData Blank
    {
        get
        {
            if (sBlank == null) sBlank = Engine.CreatePrefab("Blank Sprite Collection").AddComponent<tk2dSpriteCollectionData>();
            return sBlank;
        }
    }
}
