/*
 * Wraps the ad SDK for the game. Init starts the SDK, registers a listener for rewarded-video
 * results, and shows a bottom banner and a cross-promotion interstitial unless the remove-ad
 * purchase is owned. ShowVideoAd records in the type field which reward a video is for, and the
 * listener later reads that field to grant 50 coins or a revive. CheckToShowFullScreenAd counts
 * its calls and shows an interstitial every few calls or at a high score. CheckToRemoveAd hides
 * the banner and the remove-ad button once that purchase exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdService : MonoBehaviour
{
    public static AdService Instance;

    const string HZ_ID = "YOUR_HZ_ID";

    int MAX_COUNT_TO_SHOW_FULLSCREEN_AD = 4;
    int CURRENT_COUNT = 2;
    int MIN_SCORE_TO_SHOW_AD = 2;

    VideoType type;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// PurchaseManager calls this from its store-initialized handler, so the remove-ad checks here
    /// read store state once the store is ready.
    /// </summary>
    public void Init()
    {
        Heyzap.HeyzapAds.Start(HZ_ID, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

        RegisterIncentiveAdEvent();
        ShowBanner();

        if (!StoreManager.IsPurchasedRemoveAd())
        {
            // The cross-promotion interstitial appears only if the download callback reports
            // success.
            CrossPromotion.DownloadContents(
                (downloaded) =>
                {
                    if (downloaded)
                    {
                        CrossPromotion.ShowInterstitial();
                    }
                }
            );
        }
    }

    void ShowBanner()
    {
        if (!StoreManager.IsPurchasedRemoveAd())
        {
            Heyzap.HZBannerShowOptions opts = new Heyzap.HZBannerShowOptions();
            opts.Position = Heyzap.HZBannerAd.POSITION_BOTTOM;
            Heyzap.HZBannerAd.ShowWithOptions(opts);
        }
    }

    static void HideBanner()
    {
        Heyzap.HZBannerAd.Hide();
    }

    void ShowInterstitialAd()
    {
        if (!StoreManager.IsPurchasedRemoveAd())
        {
            Heyzap.HZInterstitialAd.Show();
        }
    }

    public void ShowVideoAd(VideoType type)
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
            // Fetch right after Show requests the next rewarded video for later calls.
            Heyzap.HZIncentivizedAd.Fetch();

            // The display listener reads this field when it reports a result, so it must hold the
            // reward for the video now showing.
            this.type = type;
        }
    }

    void RegisterIncentiveAdEvent()
    {
        // Only the complete state leads to a reward. The incomplete state reaches
        // VideoFinishedFully with false, which does nothing, and any other state is ignored.
        Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                // The user has watched the entire video and should be given a reward.
                VideoFinishedFully(true);
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // The user did not watch the complete video and should not be rewarded.
                VideoFinishedFully(false);
            }
        };

        Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
    }

    public static bool IsVideoAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }

    /// <summary>
    /// Uses the type stored by the last ShowVideoAd call. COINS grants 50 of the currency and opens
    /// a popup whose button callback does nothing. REVIVAL hands off to GameManager.DoRevive.
    /// </summary>
    private void VideoFinishedFully(bool isFinished)
    {
        if (isFinished == true)
        {
            if (type == VideoType.COINS)
            {
                StoreManager.GiveProduct("VIRTUAL_CURRENCY", 50);

                IncentivePopUp.Instance.Open("50 COINS!", "OK", false,
                    (isButtonClicked) =>
                    {
                    });
            }
            else if (type == VideoType.REVIVAL)
            {
                GameManager.Instance.DoRevive();
            }
        }
    }

    public void CheckToShowFullScreenAd()
    {
        // CURRENT_COUNT starts at 2 and the threshold is 4. The first call makes it 3 and shows
        // nothing; the second makes it 4 and shows an ad if one is loaded. After the reset to 0 it
        // takes four more calls. If no interstitial is loaded, the count keeps rising, and the
        // next call with one loaded shows it.
        CURRENT_COUNT++;
        
        // A score of 200 or more bypasses both the count and the availability check.
        if ((Heyzap.HZInterstitialAd.IsAvailable() && CURRENT_COUNT >= MAX_COUNT_TO_SHOW_FULLSCREEN_AD) || ScoreManager.score >= 200)
        {
            Debug.Log("Show Ad");
            // Remove-ad owners still get the count reset here, because the purchase check sits
            // inside ShowInterstitialAd.
            CURRENT_COUNT = 0;
            ShowInterstitialAd();
        }
    }

    /// <summary>
    /// Static so purchase callbacks can call it; it runs at store start and after each completed
    /// purchase.
    /// </summary>
    public static void CheckToRemoveAd()
    {
        if (StoreManager.IsPurchasedRemoveAd())
        {
            HideBanner();
            UIRemoveAd.RemoveButton();
        }
        else
        {
            UIRemoveAd.ShowButton();
        }
    }
}
