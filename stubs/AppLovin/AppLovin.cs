// Stand-in for the legacy AppLovin Unity plugin (pre-MAX): loads nothing, so no rewarded video is ever ready.
public class AppLovin
{
    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) { }
    public static void LoadRewardedInterstitial() { }
    public static bool IsIncentInterstitialReady() { return false; }
    public static bool IsPreloadedInterstitialVideo() { return false; }
    public static void ShowRewardedInterstitial() { }
}
