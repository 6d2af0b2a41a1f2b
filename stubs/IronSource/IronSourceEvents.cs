// Stands in for the IronSource ad mediation SDK's callbacks: the static events the game
// subscribes to, raised by the stand-in network (IronSource.Agent). Handlers clear on
// EngineHost.Resetting.
using System;
using UnityEngine;

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    /// <summary>
    /// No method in this stub invokes the banner click, screen-presented, screen-dismissed or
    /// left-application events, so their handlers never run, unlike the SDK, which raises them as
    /// the user interacts with a shown banner.
    /// </summary>
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    /// <summary>
    /// The interstitial and rewarded-video click events are never invoked here either, though the
    /// SDK raises them when the user taps a shown ad.
    /// </summary>
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    static IronSourceEvents()
    {
        EngineHost.Resetting += ClearHandlers;
    }

    private static void ClearHandlers()
    {
        onBannerAdLoadedEvent = null;
        onBannerAdLoadFailedEvent = null;
        onBannerAdClickedEvent = null;
        onBannerAdScreenPresentedEvent = null;
        onBannerAdScreenDismissedEvent = null;
        onBannerAdLeftApplicationEvent = null;

        onInterstitialAdReadyEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdShowFailedEvent = null;
        onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = null;
        onInterstitialAdClosedEvent = null;
        onInterstitialAdRewardedEvent = null;

        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
        onRewardedVideoAdClickedEvent = null;
    }

    // Raised by the stand-in network, synchronously inside the Agent call.
    internal static void BannerAdLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void BannerAdLoadFailed(IronSourceError i_Error) => onBannerAdLoadFailedEvent?.Invoke(i_Error);

    internal static void InterstitialAdReady() => onInterstitialAdReadyEvent?.Invoke();
    internal static void InterstitialAdLoadFailed(IronSourceError i_Error) => onInterstitialAdLoadFailedEvent?.Invoke(i_Error);
    internal static void InterstitialAdOpened() => onInterstitialAdOpenedEvent?.Invoke();
    internal static void InterstitialAdShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
    internal static void InterstitialAdShowFailed(IronSourceError i_Error) => onInterstitialAdShowFailedEvent?.Invoke(i_Error);
    internal static void InterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();

    internal static void RewardedVideoAvailabilityChanged(bool i_Available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(i_Available);
    internal static void RewardedVideoAdOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void RewardedVideoAdStarted() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void RewardedVideoAdEnded() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void RewardedVideoAdRewarded(IronSourcePlacement i_Placement) => onRewardedVideoAdRewardedEvent?.Invoke(i_Placement);
    internal static void RewardedVideoAdShowFailed(IronSourceError i_Error) => onRewardedVideoAdShowFailedEvent?.Invoke(i_Error);
    internal static void RewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
}
