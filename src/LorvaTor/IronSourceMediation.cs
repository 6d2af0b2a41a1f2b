/*
 * Owns one banner, one interstitial and one reward video wrapper, and starts the ironSource SDK.
 * Init must run before any ad call. It recreates any wrapper that is null, sets consent and SDK
 * options, subscribes each wrapper to its events, and calls IronSource.Agent.init last. The other
 * methods forward to the wrappers or ask the SDK directly.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace LorvaTor
{
    public class IronSourceMediation
    {
        /// <summary>
        /// Read only inside Init, where it is passed to setConsent.
        /// </summary>
        public bool GDPRConsent = true;

        /// <summary>
        /// The app ids are read from GameSettings each time they are accessed, not cached.
        /// </summary>
        [ShowInInspector]
        public string AndroidAppId => GameSettings.Instance.AdsMediation.IronSourceAndroidID;

        [ShowInInspector]
        public string AppleAppId => GameSettings.Instance.AdsMediation.IronSourceAppleID;

        /// <summary>
        /// Resolves to AndroidAppId, the id passed to IronSource.Agent.init.
        /// </summary>
        public string IronSourcePlatformAppId => AndroidAppId;

        [ShowInInspector]
        public IronSourceBanner Banner = new IronSourceBanner();

        [ShowInInspector]
        public IronSourceInterstitial Interstitial = new IronSourceInterstitial();


        [ShowInInspector]
        public IronSourceRewardVideo RewardVideo = new IronSourceRewardVideo();

        /// <summary>
        /// Null wrappers are recreated so the Init calls below and the forwarding methods have an
        /// object to call.
        /// </summary>
        public void Init()
        {
            if (Banner == null)
            {
                Banner = new IronSourceBanner();
            }

            if (Interstitial == null)
            {
                Interstitial = new IronSourceInterstitial();
            }

            if (RewardVideo == null)
            {
                RewardVideo = new IronSourceRewardVideo();
            }


            IronSource.Agent.setConsent(GDPRConsent);
            IronSourceConfig.Instance.setClientSideCallbacks(true);
            IronSource.Agent.setAdaptersDebug(true);


            Debug.Log("IronSource: IronSource.Agent.validateIntegration");
            IronSource.Agent.validateIntegration();

            // Handlers are subscribed before IronSource.Agent.init, so events raised once the SDK
            // starts already have receivers.
            Banner.Init();
            Interstitial.Init();
            RewardVideo.Init();

            Debug.Log("IronSource: AdsMediation Initialization...");
            Debug.Log("IronSource-AppId, Android: " + AndroidAppId + " IOS: " + AppleAppId);

            IronSource.Agent.getAdvertiserId();
            // The Unity device identifier becomes the SDK user id.
            IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
            IronSource.Agent.init(IronSourcePlatformAppId);
        }

        #region Banner

        public void HideBanner()
        {
            Debug.Log("HideBanner");
            Banner?.HideBanner();
        }

        public void ShowBanner()
        {
            Debug.Log("ShowBanner");
            Banner?.ShowBanner();
        }

        #endregion

        #region Interstitial

        public void LoadInterstitial()
        {
            Interstitial?.LoadInterstitial();
        }

        public void ShowInterstitial()
        {
            Debug.LogFormat("Is Interstitial Ready: {0}", Interstitial.IsInterstitialAvailable());
            Interstitial?.ShowInterstitial();
        }


        public bool IsInterstitialAvailable()
        {
            return Interstitial.IsInterstitialAvailable();
        }
        #endregion

        #region RewardVideo
        public void ShowRewardVideo(

            Action<string> i_RewardVideoSuccess,
            string i_PlacementId = "",
            Action i_RewardVideoStart = null,
            Action i_RewardVideoEnd = null)
        {
            RewardVideo?.ShowRewardVideo(i_RewardVideoSuccess, i_PlacementId, i_RewardVideoStart, i_RewardVideoEnd);
        }

        /// <summary>
        /// Asks the SDK directly; RewardVideo.IsRewardVideoAvailable makes the same call.
        /// </summary>
        public bool IsRewardVideoAvailable()
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }
        #endregion
    }
}
