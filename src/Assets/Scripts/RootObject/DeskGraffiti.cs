/*
 * Tints every graffiti sprite on a desk after passing the desk position and colliders on to
 * UpdateGraffiti.
 */
using UnityEngine;
using TMPro;

public class DeskGraffiti : MonoBehaviour {
    [SerializeField, Header("スプライトコレクション")]
    private tk2dSpriteCollectionData[] arrayCollectionData;

    [SerializeField, Header("画像配列")]
    private tk2dSprite[] arraySprite;

    private readonly float WORLD_SIZE = 2.8f;
    private readonly float SPRITE_SIZE = 286.0f;

    public void SetColor(int _desk_idx, Vector3 _pos_desk, BoxCollider[] _array_col_desk) {
        UpdateGraffiti(_pos_desk, _array_col_desk);

        // Desk index 3 gets plain white sprites. Every other index gets the darker Color32(107,
        // 90, 80) tint.
        if (_desk_idx == 3) {
            for (int i = 0; i < this.arraySprite.Length; i++) {
                this.arraySprite[i].color = Color.white;
            }
        }
        else {
            for (int i = 0; i < this.arraySprite.Length; i++) {
                this.arraySprite[i].color = new Color32(107, 90, 80, 255);
            }
        }
    }

    public void UpdateGraffiti(Vector3 _pos_desk, BoxCollider[] _array_col_desk) {
    }
}
