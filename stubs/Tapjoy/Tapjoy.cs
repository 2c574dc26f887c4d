// Stand-in for the Tapjoy Unity SDK (namespace TapjoyUnity, the version with the video, purchase and reward events):
// it connects (there is no server to reach), never has content ready and holds a currency balance of 0.
using System;
using UnityEngine.StandIn;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        private static Action sConnectSuccess;

        /// <summary>The SDK connects by itself when the app starts (the app never calls Connect) and tells its listener on the main loop.</summary>
        public static event Action OnConnectSuccess
        {
            add { sConnectSuccess += value; Connect(); }
            remove { sConnectSuccess -= value; }
        }
        public static event Action OnConnectFailure;
        public static event Action<string, int> OnAwardCurrencyResponse;
        public static event Action<string> OnAwardCurrencyResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnEarnedCurrency;
        public static event Action OnVideoStart;
        public static event Action<string> OnVideoError;
        public static event Action OnVideoComplete;

        public static void Connect()
        {
            Engine.Post(() => { if (sConnectSuccess != null) sConnectSuccess(); });
        }

        /// <summary>The balance is always 0: nothing is ever earned.</summary>
        public static void GetCurrencyBalance()
        {
            Engine.Post(() => { if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("", 0); });
        }

        /// <summary>A balance of 0 has nothing to spend.</summary>
        public static void SpendCurrency(int amount)
        {
            Engine.Post(() => { if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low"); });
        }
    }

    /// <summary>A placement (offer wall, video) whose content never arrives.</summary>
    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        private readonly string mName;

        private TJPlacement(string name) { mName = name; }

        public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }
        public void RequestContent() { }
        public bool IsContentReady() { return false; }
        public bool IsContentAvailable() { return false; }
        public void ShowContent() { }
        public string GetName() { return mName; }
    }

    public class TJActionRequest
    {
        public void Completed() { }
    }
}
