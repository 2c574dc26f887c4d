// Stand-in for UnityEngine.WWW: only its URL escaping is called.
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>Percent-encodes a string for a URL (a space as '+') in the given encoding.</summary>
        public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
    }
}
