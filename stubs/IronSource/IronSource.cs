// Stands in for the IronSource ad mediation SDK (IronSource.Agent): a plain ad network. After
// init the rewarded video is available; loads fill at once and raise their ready events; a show
// raises the events a real show raises, in order, synchronously inside the call; a show without
// a fill raises its ShowFailed event. Every call is printed through UnityEngine.Debug.Log.
// Network state clears on EngineHost.Resetting.
using UnityEngine;

public class IronSource
{
    private const string k_Prefix = "[IronSource] ";

    public static IronSource Agent { get; } = new IronSource();

    private static bool s_IsInitialized;
    private static bool s_IsInterstitialReady;

    static IronSource()
    {
        EngineHost.Resetting += () =>
        {
            s_IsInitialized = false;
            s_IsInterstitialReady = false;
        };
    }

    #region Setup

    public void setConsent(bool i_Consent) => Print("setConsent " + i_Consent);

    public void setAdaptersDebug(bool i_Enabled) => Print("setAdaptersDebug " + i_Enabled);

    public void validateIntegration() => Print("validateIntegration");

    public string getAdvertiserId()
    {
        Print("getAdvertiserId");
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void setUserId(string i_UserId) => Print("setUserId " + i_UserId);

    public void init(string i_AppKey)
    {
        Print("init " + i_AppKey);
        s_IsInitialized = true;
        IronSourceEvents.RewardedVideoAvailabilityChanged(true);
    }

    public void onApplicationPause(bool i_IsPaused) => Print("onApplicationPause " + i_IsPaused);

    #endregion

    #region Banner

    public void loadBanner(IronSourceBannerSize i_Size, IronSourceBannerPosition i_Position, string i_PlacementName)
    {
        Print("loadBanner " + i_Size + " " + i_Position + " " + i_PlacementName);
        if (!s_IsInitialized)
        {
            IronSourceEvents.BannerAdLoadFailed(NotInitialized());
            return;
        }
        IronSourceEvents.BannerAdLoaded();
    }

    public void displayBanner() => Print("displayBanner");

    public void hideBanner() => Print("hideBanner");

    public void destroyBanner() => Print("destroyBanner");

    #endregion

    #region Interstitial

    public void loadInterstitial()
    {
        Print("loadInterstitial");
        if (!s_IsInitialized)
        {
            IronSourceEvents.InterstitialAdLoadFailed(NotInitialized());
            return;
        }
        s_IsInterstitialReady = true;
        IronSourceEvents.InterstitialAdReady();
    }

    public bool isInterstitialReady()
    {
        Print("isInterstitialReady " + s_IsInterstitialReady);
        return s_IsInterstitialReady;
    }

    public void showInterstitial(string i_PlacementName)
    {
        Print("showInterstitial " + i_PlacementName);
        if (!s_IsInterstitialReady)
        {
            IronSourceEvents.InterstitialAdShowFailed(NoFill());
            return;
        }

        // Used up before the events, so a load from a handler fills the next one.
        s_IsInterstitialReady = false;
        IronSourceEvents.InterstitialAdOpened();
        IronSourceEvents.InterstitialAdShowSucceeded();
        IronSourceEvents.InterstitialAdClosed();
    }

    #endregion

    #region Rewarded video

    public bool isRewardedVideoAvailable()
    {
        Print("isRewardedVideoAvailable " + s_IsInitialized);
        return s_IsInitialized;
    }

    public void showRewardedVideo()
    {
        Print("showRewardedVideo");
        ShowRewardedVideo();
    }

    public void showRewardedVideo(string i_PlacementName)
    {
        Print("showRewardedVideo " + i_PlacementName);
        ShowRewardedVideo();
    }

    private static void ShowRewardedVideo()
    {
        if (!s_IsInitialized)
        {
            IronSourceEvents.RewardedVideoAdShowFailed(NoFill());
            return;
        }

        IronSourceEvents.RewardedVideoAdOpened();
        IronSourceEvents.RewardedVideoAdStarted();
        IronSourceEvents.RewardedVideoAdEnded();
        IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement("Virtual Item", 1));
        IronSourceEvents.RewardedVideoAdClosed();
    }

    #endregion

    private static IronSourceError NoFill() => new IronSourceError(509, "Show Fail - No ads to show");

    private static IronSourceError NotInitialized() => new IronSourceError(508, "Init failure - load called before init");

    private static void Print(string i_Call) => Debug.Log(k_Prefix + i_Call);
}
