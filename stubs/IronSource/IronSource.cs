// Stands in for the IronSource ad mediation SDK (IronSource.Agent): a plain ad network. After
// init the rewarded video is available; loads fill at once and raise their ready events; a show
// raises the events a real show raises, in order, synchronously inside the call; a show without
// a fill raises its ShowFailed event. A shown rewarded video is used up and the next one is loaded
// a frame later; a banner is shown only while one is loaded and not destroyed. Every call is
// printed through UnityEngine.Debug.Log.
// Network state clears on EngineHost.Resetting.
using UnityEngine;

public class IronSource
{
    private const string k_Prefix = "[IronSource] ";
    private const string k_DefaultPlacement = "Default";

    public static IronSource Agent { get; } = new IronSource();

    private static bool s_IsInitialized;
    private static bool s_IsInterstitialReady;
    private static bool s_IsRewardedVideoReady;
    private static bool s_IsBannerLoaded;

    static IronSource()
    {
        EngineHost.Resetting += () =>
        {
            s_IsInitialized = false;
            s_IsInterstitialReady = false;
            s_IsRewardedVideoReady = false;
            s_IsBannerLoaded = false;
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
        s_IsRewardedVideoReady = true;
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
        s_IsBannerLoaded = true;
        IronSourceEvents.BannerAdLoaded();
    }

    public void displayBanner() => Print(s_IsBannerLoaded ? "displayBanner" : "displayBanner: no loaded banner, nothing shown");

    public void hideBanner() => Print("hideBanner");

    public void destroyBanner()
    {
        Print("destroyBanner");
        s_IsBannerLoaded = false;
    }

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
        Print("isRewardedVideoAvailable " + s_IsRewardedVideoReady);
        return s_IsRewardedVideoReady;
    }

    public void showRewardedVideo()
    {
        Print("showRewardedVideo");
        ShowRewardedVideo(k_DefaultPlacement);
    }

    public void showRewardedVideo(string i_PlacementName)
    {
        Print("showRewardedVideo " + i_PlacementName);
        ShowRewardedVideo(i_PlacementName);
    }

    private static void ShowRewardedVideo(string i_PlacementName)
    {
        if (!s_IsRewardedVideoReady)
        {
            IronSourceEvents.RewardedVideoAdShowFailed(NoFill());
            return;
        }

        // Used up by the show; the next one is loaded at the next frame.
        s_IsRewardedVideoReady = false;
        IronSourceEvents.RewardedVideoAvailabilityChanged(false);
        Engine.Post(() =>
        {
            s_IsRewardedVideoReady = true;
            IronSourceEvents.RewardedVideoAvailabilityChanged(true);
        });
        IronSourceEvents.RewardedVideoAdOpened();
        IronSourceEvents.RewardedVideoAdStarted();
        IronSourceEvents.RewardedVideoAdEnded();
        IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement(i_PlacementName, 1));
        IronSourceEvents.RewardedVideoAdClosed();
    }

    #endregion

    private static IronSourceError NoFill() => new IronSourceError(1, "nothing loaded to show");

    private static IronSourceError NotInitialized() => new IronSourceError(2, "load asked for before init");

    private static void Print(string i_Call) => Debug.Log(k_Prefix + i_Call);
}
