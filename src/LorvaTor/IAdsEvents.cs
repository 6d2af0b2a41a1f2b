namespace LorvaTor
{
    /// <summary>
    /// Each callback names the ad network and tells whether the ad was shown.
    /// </summary>
    public interface IAdsEvents
    {
        void OnAds_BannerShown(string i_AdNetwork, bool i_Success);
        void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success);
        void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success);
    }
}
