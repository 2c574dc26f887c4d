/*
 * Sets a name label's text and widens its sliced background to fit it.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// キャラの名前を持つオブジェクトに貼り付ける処理
/// </summary>
public class CharaNameScript : MonoBehaviour
{
    [SerializeField, Header("名前テキスト")]
    private TextMeshPro nameText;
    [SerializeField, Header("名前背景")]
    private tk2dSlicedSprite nameBack;

    /// <summary>
    /// 名前のテキスト設定
    /// </summary>
    /// <param name="_name">名前</param>
    public void SetName(string _name)
    {
        nameText.text = _name;
        // Width becomes the text's preferred width plus 28 padding; height stays unchanged.
        nameBack.dimensions = new Vector2(nameText.preferredWidth + 28f, nameBack.dimensions.y);
    }
}
