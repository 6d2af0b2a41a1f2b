namespace LorvaTor
{
    /// <summary>
    /// The methods a debug button can pick from; DebugButton lists them by reflection, so every
    /// member here becomes one choice.
    /// </summary>
    public interface IAdDebugButton
    {
        void RequestBanner();
        void ShowBanner();
        void HideBanner();
        void RequestInterstital();
        void ShowInterstitial();
        void ShowRewardVideo();
        void ShowRewardVideo(System.Action<string> i_RewardCallback);
        void ShowTestSuite();
        bool IsInterstitialLoaded();
        bool IsRewardVideoLoaded();
        void ToggleFPS();
    }
}
