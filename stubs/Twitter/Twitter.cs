// Stand-in for the Twitter share plugin: there is no app to hand the post to; it only logs it.
public class Twitter
{
    public static void Post(string text, string url, string imagePath)
    {
        UnityEngine.Debug.Log("Twitter.Post: " + text + " " + url + " " + imagePath);
    }
}
