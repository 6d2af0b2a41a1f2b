/*
 * Wraps the ironSource banner. Init subscribes logging handlers to the SDK's banner events.
 * ShowBanner loads a bottom banner on the first request and only redisplays it on later requests.
 * m_IsBannerRequested holds that state, and DestroyBanner or a failed load clears it so the next
 * ShowBanner loads again.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
    public class IronSourceBanner
    {
        [SerializeField] public string AndroidPlacementId = "PMG_banner_android";
        [SerializeField] public string IOSPlacementId = "PMG_banner_ios";
        
        /// <summary>
        /// Resolves to AndroidPlacementId; this is the placement passed to loadBanner.
        /// </summary>
        public string PlatformPlacementId => AndroidPlacementId;

        /// <summary>
        /// True from the first load request until DestroyBanner or a load failure; it decides
        /// between loading and redisplaying.
        /// </summary>
        private bool m_IsBannerRequested;

        public void Init()
        {
            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
            IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
            IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
            IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
            IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
        }

        public void ShowBanner()
        {
            if (!m_IsBannerRequested)
            {
                m_IsBannerRequested = true;
                // destroyBanner runs before loadBanner so each load starts with no banner left
                // from an earlier one.
                IronSource.Agent.destroyBanner();
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM, PlatformPlacementId);
            }
            else
            {
                IronSource.Agent.displayBanner();
            }
        }

        public void HideBanner()
        {
            IronSource.Agent.hideBanner();
        }

        /// <summary>
        /// Clearing the flag makes the next ShowBanner do a fresh load instead of calling
        /// displayBanner.
        /// </summary>
        public void DestroyBanner()
        {
            IronSource.Agent.destroyBanner();
            m_IsBannerRequested = false;
        }

        #region Callbacks

        void BannerAdLoadedEvent()
        {
            Debug.Log("IronSourceBanner-" + Utils.GetFuncName());
        }

        void BannerAdLoadFailedEvent(IronSourceError i_Error)
        {
            Debug.Log(string.Format("{0}-{1}: Failed to load banner, Code: {2}  Description: {3}", nameof(IronSourceBanner),
                Utils.GetFuncName(),
                i_Error.getCode(), i_Error.getDescription()));
            // The next ShowBanner loads again instead of displaying a banner never loaded.
            m_IsBannerRequested = false;
        }

        void BannerAdClickedEvent()
        {
            Debug.Log("IronSourceBanner-" + Utils.GetFuncName());
        }

        void BannerAdScreenPresentedEvent()
        {
            Debug.Log("IronSourceBanner-" + Utils.GetFuncName());
        }

        void BannerAdScreenDismissedEvent()
        {
            Debug.Log("IronSourceBanner-" + Utils.GetFuncName());
        }

        void BannerAdLeftApplicationEvent()
        {
            Debug.Log("IronSourceBanner-" + Utils.GetFuncName());
        }

        void OnApplicationPause(bool isPaused)
        {
            IronSource.Agent.onApplicationPause(isPaused);
        }
        #endregion
    }
}
