// Plain stand-ins of the ad SDKs (Unity Ads: UnityEngine.Advertisements; Google Mobile Ads: GoogleMobileAds.Api).
// There is no ad server here: no ad ever fills. Only a test's own call (LoadForTest, FinishForTest) loads or plays a rewarded video.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        public static void Show(string placementId) { }
        /// <summary>
        /// Reports Failed at once and shows nothing; the Unity Ads method shows the ad and calls
        /// back with its result when the ad ends.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions) { showOptions.resultCallback?.Invoke(ShowResult.Failed); }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        /// <summary>
        /// The failure event fires inside LoadAd, before it returns; in Google Mobile Ads loading
        /// is asynchronous and its events come later.
        /// </summary>
        public void LoadAd(AdRequest request) { OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }); }
        public bool IsLoaded() { return false; }
        public void Show() { }
        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded, showing;

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = false;
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            showing = true;
        }

        // Test-only: an ad fills.
        public void LoadForTest()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // Test-only: the shown ad plays to its reward, then closes.
        public void FinishForTest(string type, double amount)
        {
            if (!showing) return;
            showing = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = type, Amount = amount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
