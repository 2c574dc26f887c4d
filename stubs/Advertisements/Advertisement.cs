// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy 3.x API): no video is ever ready, except the one placement a test names.
using System;
using UnityEngine.StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>For tests only: the placement that has a video ready and plays it to the end. Nothing else sets it.</summary>
        public static string TestReadyPlacement;

        public static bool IsReady(string placementId)
        {
            return placementId != null && placementId == TestReadyPlacement;
        }

        /// <summary>Reports the result on the main loop, as the SDK does once the video closes.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Engine.Post(() => { if (options.resultCallback != null) options.resultCallback(result); });
        }
    }
}
