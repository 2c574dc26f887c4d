/*
 * Gives each graffiti sprite a different random image from the collection, so no two sprites share
 * one.
 */
using UnityEngine;

public class GraffitiScript : MonoBehaviour {
    [SerializeField, Header("落書きオブジェクト")]
    private tk2dSprite[] graffitiSprite;

    [SerializeField, Header("落書きスプライトコレクション")]
    private tk2dSpriteCollectionData graffitiSpriteCollection;

    private void Start() {
        int k = 0;
        int[] rand = new int[graffitiSpriteCollection.Count];
        // Fills rand with sprite numbers 1 to Count, so a Count of 3 gives [1, 2, 3].
        for (int i = 1; i < graffitiSpriteCollection.Count + 1; i++) {
            rand[k] = i;
            k++;
        }

        k = rand.Length;
        // Fisher–Yates shuffle. Random.Range with int arguments excludes the maximum, so k + 1
        // allows index k itself.
        while (k > 1) {
            k--;
            int tmp_ran_num = UnityEngine.Random.Range(0, k + 1);
            int tmp_val = rand[tmp_ran_num];
            rand[tmp_ran_num] = rand[k];
            rand[k] = tmp_val;
        }

        for (int i = 0; i < graffitiSprite.Length; i++) {
            // The name uses a zero-padded two-digit number, so 3 gives "graffiti_03".
            // graffitiSprite.Length must not exceed the collection's Count.
            graffitiSprite[i].SetSprite("graffiti_" + string.Format("{0:D2}", rand[i]));
        }
    }
}
