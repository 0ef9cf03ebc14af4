// Stand-in for the Heyzap ads SDK: every ad is available once started and showing one logs it; a rewarded video's result reaches the listener on a later frame.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int flags)
        {
            started = true;
            Debug.Log("Ads: started");
        }
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public const string POSITION_BOTTOM = "bottom";
        public static bool shown;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            shown = true;
            Debug.Log("Ads: banner at the " + options.Position);
        }

        public static void Hide()
        {
            shown = false;
            Debug.Log("Ads: banner hidden");
        }
    }

    public static class HZInterstitialAd
    {
        public static bool IsAvailable() => HeyzapAds.started;
        public static void Show() => Debug.Log("Ads: interstitial");
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        /// <summary>The viewer closes the next videos before their end.</summary>
        public static bool closedEarly;
        static AdDisplayListener listener;

        public static bool IsAvailable() => HeyzapAds.started;
        public static void Fetch() { }
        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            Debug.Log("Ads: rewarded video");
            string result = closedEarly ? "incentivized_result_incomplete" : "incentivized_result_complete";
            Engine.Later(() => listener?.Invoke(result, null));
        }
    }
}
