/*
 * Builds a share message from Define.SHARE_TEXT, an optional extra line and the store URL. It
 * sends the message either to LINE through a message URL or to Twitter.Post with an optional image
 * path.
 */
using UnityEngine;
using System.Text;

public class PostShare
{
    public static void ToLINE(string _addText = "")
    {
        string linkData = string.Empty;

        // A newline is added only when extra text is given; otherwise the share text runs straight
        // into the URL.
        if (_addText != string.Empty)
        {
            _addText += System.Environment.NewLine;
        }

        linkData = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;

        // The message is UTF-8 URL-escaped so that Japanese text and newlines survive in the query
        // string.
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(linkData, Encoding.UTF8));
    }

    public static void ToTwitter(string _addText = "", string _img_path = "")
    {
        string linkData = string.Empty;

        if (_addText != string.Empty)
        {
            _addText += System.Environment.NewLine;
        }

        linkData = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;

        Twitter.Post(
            linkData,
            string.Empty,
            _img_path);
    }
}
