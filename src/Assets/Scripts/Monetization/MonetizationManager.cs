using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;


public class MonetizationManager : MonoBehaviour {

    public bool ActivateAds;
    public bool TestMode;
    public string TestDeviceId;

    [Header("Unity Ads")]
    public bool OverrideWithUnityAds;
    public string UnityAds_PlacementRewarded;
    public string UnityAds_PlacementIntestitial;

	public static MonetizationManager Instance;

    [Header("AdMob")]
    public string AdMobAppIdAndroid;
    public string AdMobInterstitialIdAndroid;
    public string AdMobRewardedIdAndroid;

    public string AdMobAppIdIos;
    public string AdMobInterstitialIdIos;
    public string AdMobRewardedIdIos;

    public RewardBasedVideoAd AdmobRewarded;
    private bool hasCompletedLastRewarded;

    [Header("Ad Settings")]
    public float AdShowingFrequency;
    private float lastTimeAnAdShowed;
    private string lastRewardTypeShowing;

    public static System.Collections.Generic.List<RewardedButton> rewardedButtons = new System.Collections.Generic.List<RewardedButton>();

    [Header("Tenjin")]
    public string TenjinApiKey;
    private BaseTenjin TenjinInstance;

    public bool isRewardedAdAvailable {
        get {
            if (OverrideWithUnityAds)
                return Advertisement.IsReady();
            return AdmobRewarded != null && AdmobRewarded.IsLoaded();
        }

    }

    public bool isRewardedLoaded;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            ResetTime();
            InitializeAds();
            TenjinInstance = Tenjin.getInstance(TenjinApiKey);
            TenjinInstance.Connect();
        }
        else
            Destroy(gameObject);
    }


    void Start()
    {
        foreach (RewardedButton rewardButton in rewardedButtons)
        {
            rewardButton.Initialize();
        }

        CancelInvoke("UpdateAllRewardedButtonStates");

        InvokeRepeating("UpdateAllRewardedButtonStates", 1f, 1f);

    }

    private bool scheduledShow;
    private void Update()
    {
        if (scheduledShow)
        {
            scheduledShow = false;
            ShowAllRewardedButtons();
        }

        if (callbackToRun != null)
        {
            callbackToRun();
            callbackToRun = null;
        }
    }

    public void ResetTime()
    {
        lastTimeAnAdShowed = Time.time;
    }

    public GoogleMobileAds.Api.InterstitialAd AdmobInterstitial;
    private string interstitialUnitId;
    private string rewardedUnitId;

    public System.Action callbackToRun;

    string AdMobAppId;

    void InitializeAds()
	{
        if (!ActivateAds)
            return;

        if (TestMode)
            Debug.LogError("Ad Test Mode enabled");

        // UNITY ADS
        if (OverrideWithUnityAds)
            return;

        // ADMOB
#if UNITY_IOS
        interstitialUnitId = AdMobInterstitialIdIos;
        rewardedUnitId = AdMobRewardedIdIos;
        AdMobAppId = AdMobAppIdIos;
#else
        interstitialUnitId = AdMobInterstitialIdAndroid;
        rewardedUnitId = AdMobRewardedIdAndroid;
        AdMobAppId = AdMobAppIdAndroid;
#endif

        if (TestMode)
        {
            interstitialUnitId = "ca-app-pub-3940256099942544/8691691433";
            rewardedUnitId = "ca-app-pub-3940256099942544/5224354917";
        }

#if UNITY_IOS
        AdMobAppId = AdMobAppIdIos;
#else
        AdMobAppId = AdMobAppIdAndroid;
#endif

        AdmobRewarded = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

        RequestAdMobInterstitial();
        RequestRewardBasedVideo();
        Debug.LogError("Inited rewarded");
    }

    private void RequestAdMobInterstitial()
    {
        if(AdmobInterstitial != null)
        {
            AdmobInterstitial.Destroy();
        }
        AdmobInterstitial = new InterstitialAd(interstitialUnitId);
        AdmobInterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        AdmobInterstitial.OnAdClosed += HandleOnAdClosed;

        AdRequest request;
        if (TestMode)
        {
            request = new AdRequest.Builder().Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }

        // Load the interstitial with the request.
        AdmobInterstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        HideAllRewardedButtons();

        isRewardedLoaded = false;
        
        AdmobRewarded.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        AdmobRewarded.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        AdmobRewarded.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        AdmobRewarded.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        AdmobRewarded.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        AdmobRewarded.OnAdClosed += this.HandleRewardBasedVideoClosed;
        AdmobRewarded.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        AdmobRewarded.OnAdLoaded += this.HandleRewardBasedVideoLoaded;

        AdRequest request;
        if (TestMode)
        {
            request = new AdRequest.Builder().Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        AdmobRewarded.LoadAd(request, rewardedUnitId);

    }

    // SHOW ADS

    public void ShowInterstitial()
	{
		if(!ActivateAds)
			return;

		if(Time.time - lastTimeAnAdShowed < AdShowingFrequency)
			return;

		if(OverrideWithUnityAds)
		{
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Interstitial:Displayed");
            TenjinInstance.SendEvent("Interstitial:Displayed");
			Advertisement.Show(UnityAds_PlacementIntestitial);
			ResetTime();
			return;
		}

		Debug.Log("Try to show an ad");
		if(AdmobInterstitial.IsLoaded())
		{
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Interstitial:Displayed");
            TenjinInstance.SendEvent("Interstitial:Displayed");
			AdmobInterstitial.Show();
			ResetTime();
		}
		else
        {
            Debug.Log("No Interstitial to display");
        }
	}

	public void ShowRewarded(string type, RewardedButton buttonClicked)
	{
        if (!ActivateAds)
            return;

        Time.timeScale = 0;

        lastRewardTypeShowing = type;
        lastRewardedButtonClicked = buttonClicked;
        
        if (OverrideWithUnityAds)
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(UnityAds_PlacementRewarded, options);
            return;
        }

        if (AdmobRewarded.IsLoaded())
        {
            AdmobRewarded.Show();
            hasCompletedLastRewarded = false;

            if (lastRewardTypeShowing == "gameoverreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:Revive");
                TenjinInstance.SendEvent("Rewarded:Displayed:Revive");
            }
            else if (lastRewardTypeShowing == "levelsuccessreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:LevelSuccess");
                TenjinInstance.SendEvent("Rewarded:Displayed:LevelSuccess");
            }
            else if (lastRewardTypeShowing == "startreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:StartCashBonus");
                TenjinInstance.SendEvent("Rewarded:Displayed:StartCashBonus");
            }
            else if (lastRewardTypeShowing == "offlinereward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:OfflineReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:OfflineReward");
            }
            else if (lastRewardTypeShowing == "shopreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:ShopReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:ShopReward");
            }
            else if (lastRewardTypeShowing == "upgradereward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:UpgradeReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:UpgradeReward");
            }
            else if (lastRewardTypeShowing == "limitedreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:LimitedOfferReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:LimitedOfferReward");
            }

            else if (lastRewardTypeShowing == "boostreward")
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Displayed:BoostReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:BoostReward");
            }
            else
            {
                GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, "Rewarded:Displayed:CodeError");
                TenjinInstance.SendEvent("Rewarded:Displayed:CodeError");
            }
        }
        else
        {
            Debug.LogWarning("No rewarded loaded to display");
            Time.timeScale = 1;
            RequestRewardBasedVideo();
        }


    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ValidateRewarded(); 
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                Time.timeScale = 1;
                CloseRewardedBeforeValidation();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                Time.timeScale = 1;
                CloseRewardedBeforeValidation();
                break;
        }
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogWarning("HandleAdFailedEvent received");
        CancelInvoke("RequestAdMobInterstitial");
        Invoke("RequestAdMobInterstitial", 10f);
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Debug.LogWarning("HandleAdClosed event received");
        RequestAdMobInterstitial();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogWarning("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        isRewardedLoaded = false;
        CancelInvoke("RequestRewardBasedVideo");
        Invoke("RequestRewardBasedVideo", 10f);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("HandleRewardBasedVideoRewarded event received for "
                              + amount.ToString() + " " + type);
        hasCompletedLastRewarded = true;
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        callbackToRun = callbackRewardBasedVideoClosed;
    }

    public void callbackRewardBasedVideoClosed()
    {
        Time.timeScale = 1;

        // GARDER POUR DETECTER LA FIN DE LA VIDEO
        if(hasCompletedLastRewarded)
        {
            ValidateRewarded();
        }
        else
        {
            CloseRewardedBeforeValidation();
        }


        RequestRewardBasedVideo();
    }

    private void ValidateRewarded()
    {
        Time.timeScale = 1;

        if (lastRewardedButtonClicked != null)
        {
            lastRewardedButtonClicked.CollectReward();
        }

        if (lastRewardTypeShowing == "gameoverreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:Revive");
            TenjinInstance.SendEvent("Rewarded:Watched:Revive");
        }
        else if (lastRewardTypeShowing == "levelsuccessreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:LevelSuccess");
            TenjinInstance.SendEvent("Rewarded:Watched:LevelSuccess");
        }
        else if (lastRewardTypeShowing == "startreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:StartCashBonus");
            TenjinInstance.SendEvent("Rewarded:Watched:StartCashBonus");
        }
        else if (lastRewardTypeShowing == "offlinereward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:OfflineReward");
            TenjinInstance.SendEvent("Rewarded:Watched:OfflineReward");
        }
        else if (lastRewardTypeShowing == "shopreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:ShopReward");
            TenjinInstance.SendEvent("Rewarded:Watched:ShopReward");
        }
        else if (lastRewardTypeShowing == "upgradereward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:UpgradeReward");
            TenjinInstance.SendEvent("Rewarded:Watched:UpgradeReward");
        }
        else if (lastRewardTypeShowing == "limitedreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:LimitedOfferReward");
            TenjinInstance.SendEvent("Rewarded:Watched:LimitedOfferReward");
        }

        else if (lastRewardTypeShowing == "boostreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Watched:BoostReward");
            TenjinInstance.SendEvent("Rewarded:Watched:BoostReward");
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, "Rewarded:Watched:CodeError");
            TenjinInstance.SendEvent("Rewarded:Watched:CodeError");
        }

        VibrationManager.Instance.VibrateSuccess();
        ResetTime();
        hasCompletedLastRewarded = false;
    }

    private void CloseRewardedBeforeValidation()
    {
        if (lastRewardedButtonClicked != null)
        {
            lastRewardedButtonClicked.RewardedClosed();
        }

        if (lastRewardTypeShowing == "gameoverreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:Revive");
            TenjinInstance.SendEvent("Rewarded:Closed:Revive");
        }
        else if (lastRewardTypeShowing == "levelsuccessreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:LevelSuccess");
            TenjinInstance.SendEvent("Rewarded:Closed:LevelSuccess");
        }
        else if (lastRewardTypeShowing == "startreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:StartCashBonus");
            TenjinInstance.SendEvent("Rewarded:Closed:StartCashBonus");
        }
        else if (lastRewardTypeShowing == "offlinereward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:OfflineReward");
            TenjinInstance.SendEvent("Rewarded:Closed:OfflineReward");
        }
        else if (lastRewardTypeShowing == "shopreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:ShopReward");
            TenjinInstance.SendEvent("Rewarded:Closed:ShopReward");
        }
        else if (lastRewardTypeShowing == "upgradereward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:UpgradeReward");
            TenjinInstance.SendEvent("Rewarded:Closed:UpgradeReward");
        }
        else if (lastRewardTypeShowing == "limitedreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:LimitedOfferReward");
            TenjinInstance.SendEvent("Rewarded:Closed:LimitedOfferReward");
        }
        else if (lastRewardTypeShowing == "boostreward")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded:Closed:BoostReward");
            TenjinInstance.SendEvent("Rewarded:Closed:BoostReward");
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, "Rewarded:Closed:CodeError");
            TenjinInstance.SendEvent("Rewarded:Closed:CodeError");
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("REWARDED LOADED");
        isRewardedLoaded = true;

        scheduledShow = true;
    }

    public void UpdateAllRewardedButtonStates()
    {
        if (isRewardedAdAvailable)
        {
            ShowAllRewardedButtons();
        }
        else
            HideAllRewardedButtons();
    }

    public void HideAllRewardedButtons()
    {
        foreach (RewardedButton rewardButton in rewardedButtons.ToArray())
        {
            if (rewardButton == null)
            {
                rewardedButtons.Remove(rewardButton);
                continue;
            }
            rewardButton.SetStatus(false);
        }
    }


    public void ShowAllRewardedButtons()
    {
        foreach (RewardedButton rewardButton in rewardedButtons.ToArray())
        {
            if (rewardButton == null)
            {
                rewardedButtons.Remove(rewardButton);
                continue;
            }
            rewardButton.SetStatus(true);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
       if(!pauseStatus)
            TenjinInstance.Connect();
    }

    public RewardedButton lastRewardedButtonClicked;
}
