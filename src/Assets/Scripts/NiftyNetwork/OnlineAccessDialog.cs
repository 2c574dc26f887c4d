/*
 * Shows or hides a busy indicator made of two child objects, and showFlg mirrors its state so
 * callers can poll IsShow. It starts hidden from Awake.
 */
using UnityEngine;

/// <summary>
/// 通信中ダイアログ
/// </summary>
public class OnlineAccessDialog : MonoBehaviour
{
    // 背景（画面を暗くして操作を止める）
    [SerializeField]
    private GameObject Frame;

    // 「通信中」の表示
    [SerializeField]
    private GameObject dialog;

    private bool showFlg = false;

    // 通信するまでは出さない
    private void Awake()
    {
        Hide();
    }

    public bool IsShow()
    {
        return showFlg;
    }

    /// <summary>
    /// 表示（_simpleFlg : 背景を出さずに「通信中」だけ表示する。ライバル検索の演出中など）
    /// </summary>
    public void Show( bool _simpleFlg )
    {
        showFlg = true;
        // In simple mode the dimming background stays off, so only the label appears.
        Frame.SetActive( !_simpleFlg );
        dialog.SetActive( true );
    }

    public void Hide()
    {
        showFlg = false;
        Frame.SetActive( false );
        dialog.SetActive( false );
    }
}
