/*
 * Wraps ironSource interstitials. Init subscribes handlers to the SDK's interstitial events,
 * LoadInterstitial asks the SDK to load, and ShowInterstitial shows on the placement only if the
 * SDK reports an ad ready. Most handlers only log. The show-succeeded handler is the only code in
 * these files that raises the stored daily interstitial count, which AdsMediationManagerBase
 * compares against its cap.
 */
using UnityEngine;

namespace LorvaTor
{
    public class IronSourceInterstitial
    {
        [SerializeField] public string AndroidPlacementId = "PMG_interstitial_android";
        [SerializeField] public string IOSPlacementId = "PMG_interstitial_ios";
        /// <summary>
        /// Resolves to AndroidPlacementId, the placement passed to showInterstitial.
        /// </summary>
        public string PlatformPlacementId => AndroidPlacementId;

        public void Init()
        {
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
            IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
        }

        public void LoadInterstitial()
        {
            IronSource.Agent.loadInterstitial();
        }

        /// <summary>
        /// Checks readiness itself, so a direct call, as the Test methods make, logs instead of
        /// showing when nothing is loaded.
        /// </summary>
        public void ShowInterstitial()
        {

            if (IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.showInterstitial(PlatformPlacementId);
            }
            else
            {
                Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName() + ": Interstitial is not available");
            }
        }

        public bool IsInterstitialAvailable()
        {
            return IronSource.Agent.isInterstitialReady();
        }

        #region Callbacks

        /// <summary>
        /// AdsMediationManagerBase may add a second handler to this same event for the launch
        /// interstitial; this one only logs the time since startup.
        /// </summary>
        void InterstitialAdReadyEvent()
        {
            Debug.Log(string.Format("{0}-{1},  Time From Startup: {2} seconds", nameof(IronSourceInterstitial), Utils.GetFuncName(), Time.realtimeSinceStartup));
        }

        /// <summary>
        /// Only logs. No reload is requested here, so the next load waits for a caller to call
        /// LoadInterstitial.
        /// </summary>
        void InterstitialAdLoadFailedEvent(IronSourceError i_Error)
        {
            Debug.Log(string.Format("{0}-{1}: Interstitial failed to load, Code: {2}  Description: {3}", nameof(IronSourceInterstitial),
                Utils.GetFuncName(),
                i_Error.getCode(), i_Error.getDescription()));
        }

        /// <summary>
        /// Counting on show success rather than on the show request means failed shows do not use
        /// up the daily cap. The count is stored through the storage data of the Managers
        /// singleton.
        /// </summary>
        void InterstitialAdShowSucceededEvent()
        {
            Singleton<Managers>.Instance.Global.Storage.StorageData.TotalInterstitialViewedInDay++;
            Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName());
        }

        void InterstitialAdShowFailedEvent(IronSourceError i_Error)
        {
            Debug.Log(string.Format("{0}-{1}: Interstitial failed to show, Code: {2}  Description: {3}", nameof(IronSourceInterstitial), Utils.GetFuncName(),
                i_Error.getCode(), i_Error.getDescription()));
        }

        void InterstitialAdClickedEvent()
        {
            Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName());
        }

        void InterstitialAdOpenedEvent()
        {
            Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName());
        }

        void InterstitialAdClosedEvent()
        {
            Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName());
        }

        void InterstitialAdRewardedEvent()
        {
            Debug.Log("IronSourceInterstitial-" + Utils.GetFuncName());
        }
        #endregion
    }
}
