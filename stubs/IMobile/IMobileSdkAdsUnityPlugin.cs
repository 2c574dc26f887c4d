// Stand-in for the i-mobile ads Unity plugin (IMobileSdkAdsUnityPlugin, IMobileNativeAdObject): registers spots, loads
// nothing and shows nothing; no native ad data ever arrives.
using System;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
    public enum AdType { MEDIATION }
    public enum AdAlignPosition { LEFT, CENTER, RIGHT }
    public enum AdValignPosition { TOP, BOTTOM }

    private static int sLastViewId;

    public static void register(string publisherId, string mediaId, string spotId) { }
    public static void registerInline(string publisherId, string mediaId, string spotId) { }
    public static void registerFullScreen(string publisherId, string mediaId, string spotId) { }
    public static void addObserver(string gameObjectName) { }
    public static void start(string spotId) { }
    public static void show(string spotId) { }

    /// <summary>Places an (empty) inline ad view and returns its id for setVisibility.</summary>
    public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition, bool sizeAdjust)
    {
        return ++sLastViewId;
    }

    public static void setVisibility(int adViewId, bool visible) { }

    /// <summary>No ad data arrives, so the callback is never called.</summary>
    public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> onCompleted, bool withImage) { }
}

public class IMobileNativeAdObject
{
    public string AdTitle { get; }
    public string AdDescription { get; }
    public Texture2D AdImage { get; }
    public void setClickListener(GameObject gameObject) { }
}
