/*
 * Owns the list of firework effects and applies one shared size factor to every particle system in
 * them at Start. Afterwards it lets callers recolor an effect, or look one up by index or by its
 * first particle system's GameObject.
 */
using UnityEngine;

public class FireWorksList : MonoBehaviour
{
    [SerializeField, Header("花火エフェクトリスト")]
    private FireWorksEffect[] fireWorksList;

    [SerializeField, Header("花火の大きさ")]
	public float effectScale = 1.0f;

	void Start()
    {
        for(int i = 0; i < fireWorksList.Length;i++)
        {
            // Init is run again here so that the main-module array exists before it is written
            // below.
            fireWorksList[i].Init();

            for (int j = 0; j < fireWorksList[i].GetParticleNum(); j++)
            {
                // With effectScale 2, each system's transform doubles in size and its gravity
                // multiplier doubles too, so a bigger burst also falls harder.
                fireWorksList[i].GetParticle()[j].transform.localScale *= effectScale;
                fireWorksList[i].GetData()[j].gravityModifierMultiplier *= effectScale;
            }
        }
    }

    /// <summary>
    /// 花火の切り替え
    /// </summary>
    /// <param name="no"></param>
    /// <param name="startColor"></param>
    public void FireWorksChange(int no,Vector4 startColor)
    {
        int i = no;
        for(int j = 0; j < fireWorksList[i].GetParticleNum();j++)
            fireWorksList[i].GetData()[j].startColor = new Color(startColor.x,startColor.y,startColor.z,startColor.w);

    }

    /// <summary>
    /// 花火の種類を取得
    /// </summary>
    /// <returns>花火の種類</returns>
    public int FireworksTypeNum
    {
        get { return fireWorksList.Length; }
    }
    /// <summary>
    /// 花火を取得
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public FireWorksEffect GetFireworks(int _index)
    {
        return fireWorksList[_index];
    }
    /// <summary>
    /// ゲームオブジェクトから花火を取得
    /// </summary>
    /// <param name="_obj"></param>
    /// <returns></returns>
    public FireWorksEffect GetFireworks(GameObject _obj)
    {
        for(int i = 0;i < fireWorksList.Length;i++)
        {
            // Only element 0 of each effect is compared. With no match, the first effect is
            // returned rather than null.
            if (fireWorksList[i].GetParticle()[0].gameObject == _obj)
            {
                return fireWorksList[i];
            }
        }

        return fireWorksList[0];
    }
}
