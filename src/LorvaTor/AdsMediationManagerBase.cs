/*
 * Banner, interstitial and reward video requests pass through checks on remote config flags and,
 * for interstitials and reward videos, daily caps before they reach the IronSourceMediation field.
 * Banners and interstitials are also blocked by the player's remove-ads purchase. Setup starts
 * only when the Firebase remote config update arrives through OnRemote_FirebaseUpdate.
 * InitMediation then runs once, may hook the interstitial-ready event for a launch interstitial,
 * and schedules LateStart 1.5 seconds later to show the banner and preload an interstitial. Reward
 * video requests mute the audio that is playing and unmute it when the ad ends; in the editor the
 * whole flow is simulated at once.
 */
using System;
using Sirenix.OdinInspector;
using System.Linq;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Holds the one-time init flag and the tap counter for the hidden debug panel, and exposes
    /// virtual hooks that subclasses can override.
    /// </summary>
    public class AdsMediationManagerBase : LifeCycleAttacher, IRemoteSettingsEvents
    {
        [Title("Mediation Networks")] 
        public IronSourceMediation IronSourceMediation = new IronSourceMediation();

        [Title("Debug")]
        public GameObject DebugButtons;

        /// <summary>
        /// Set before IronSourceMediation.Init runs, so a later remote config update only logs
        /// instead of initializing and subscribing handlers again.
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// Counts taps toward the five needed to reveal DebugButtons. It is reset only when the
        /// panel is actually shown, so while debugging is disabled every further tap logs the error
        /// again.
        /// </summary>
        private int m_TestSuiteDebugCounterClick = 0;

        #region LifeCycle

        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_AdsMediationManager;
        }

        protected virtual void OnAdsMediationInitialized()
        {
        }

        /// <summary>
        /// Runs on every Firebase remote config update, whatever i_UpdateResult is; the init flag
        /// turns repeats into a log line.
        /// </summary>
        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
        {
            InitMediation();
        }
        
        public virtual void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState)
        {
        }

        #endregion


        #region Init

        /// <summary>
        /// Reads the remote IsAdsEnabled flag on each call, so a config change takes effect on the
        /// next request. It logs a warning when ads are off.
        /// </summary>
        public bool IsAdsMediationEnabled()
        {
            if (!RemoteSettingsManager.FirebaseRemoteConfig.IsAdsEnabled)
            {
                Debug.LogWarningFormat("{0}-{1}: Ads are not enabled by remote", this.name, Utils.GetFuncName());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the stored remove-ads purchase flag and warns when it is set. Banners and
        /// interstitials check it; ShowRewardVideo does not.
        /// </summary>
        public bool IsRemovedAds()
        {
            if (StorageManager.StorageData.RemoveAds)
            {
                Debug.LogWarningFormat("{0}-{1}: Player purchased Removed Ads, won't show ads", this.name,
                    Utils.GetFuncName());
            }

            return StorageManager.StorageData.RemoveAds;
        }

        public void InitMediation()
        {
            // When ads are disabled remotely the init flag stays false, so a later update that
            // enables ads can still initialize.
            if (!IsAdsMediationEnabled())
            {
                return;
            }
            
            if (m_IsInit == false)
            {
                m_IsInit = true;
                IronSourceMediation.Init();

                // The launch handler stays subscribed and runs on every interstitial-ready event;
                // the startup time check in showInterstitialOnLaunch limits it to the configured
                // window.
                if (RemoteSettingsManager.FirebaseRemoteConfig.InterstitalSessionStartEnabled)
                {
                    IronSourceEvents.onInterstitialAdReadyEvent += showInterstitialOnLaunch;
                }

                // Banner and first interstitial load wait 1.5 seconds after init; the method name
                // string must match LateStart.
                Invoke("LateStart", 1.5f);
            }
            else
            {
                Debug.LogFormat("{0}-InitMediation() already initialized", this.name);
            }
        }

        /// <summary>
        /// Shows an interstitial only while real time since startup is within the allowed seconds.
        /// With an allowance of 20, a ready event at 12.3 s shows one and one at 25 s does not.
        /// ShowInterstitial still applies its own enable, purchase and cap checks.
        /// </summary>
        private void showInterstitialOnLaunch() 
        {
            Debug.Log(string.Format("Show Interstitial On Launch, Time From Startup: {0} seconds  Allowed: {1}", Time.realtimeSinceStartup,RemoteSettingsManager.FirebaseRemoteConfig.InterstitalSessionStartEnabledSecondsAllowed));
            if (Time.realtimeSinceStartup <= RemoteSettingsManager.FirebaseRemoteConfig.InterstitalSessionStartEnabledSecondsAllowed)
            {
                ShowInterstitial();
            }
        }

        /// <summary>
        /// Called by name from InitMediation. ShowBanner and LoadInterstitial repeat their enable
        /// checks, so the flags here only decide whether to call them.
        /// </summary>
        private void LateStart()
        {
            if (RemoteSettingsManager.FirebaseRemoteConfig.IsBannerEnabled)
            {
                ShowBanner();
            }

            if (RemoteSettingsManager.FirebaseRemoteConfig.IsInterstitialEnabled)
            {
                LoadInterstitial();
            }

            Debug.LogFormat("{0}-LateStart()", this.name);
        }

        /// <summary>
        /// After five or more taps, reveals DebugButtons if remote ads debugging is on or the game
        /// runs in the editor. Taps one to four only count; the fifth shows the panel and resets
        /// the counter to zero.
        /// </summary>
        public void ShowTestSuiteDebugClick()
        {
            m_TestSuiteDebugCounterClick++;
            if (m_TestSuiteDebugCounterClick >= 5)
            {
                if (RemoteSettingsManager.FirebaseRemoteConfig.IsAdsDebugEnabled ||
                    Application.isEditor)
                {
                    DebugButtons.SetActive(true);
                    m_TestSuiteDebugCounterClick = 0;
                    AnalyticsManager.LogEvent("Test", "ShowingAdsDebugButtons");
                }
                else
                {
                    Debug.LogErrorFormat("{0}:{1}(), Disabled by RemoteSettings", name, nameof(ShowTestSuiteDebugClick));
                }
            }
        }

        #endregion

        #region UI

        public void ShowBanner()
        {
            // The remote kill switch is checked first, then the purchase flag, then the banner
            // flag.
            if (!IsAdsMediationEnabled()
                || IsRemovedAds())
            {
                return;
            }
            if (RemoteSettingsManager.FirebaseRemoteConfig.IsBannerEnabled)
            {                
                IronSourceMediation.ShowBanner();
            }
            else
            {
                Debug.LogWarningFormat("{0}: Banner is disabled by RemoteSettings", this.name);
            }
        }

        /// <summary>
        /// Not gated, so a banner can still be hidden after ads are disabled or removed.
        /// </summary>
        public void HideBanner()
        {
            IronSourceMediation.HideBanner();
        }
        #endregion


        #region RewardVideo

        /// <summary>
        /// When ads are disabled remotely, the success callback fires at once with "None" and no ad
        /// is shown. A reached daily cap, a no-fill or a disabled reward flag returns without
        /// calling any callback.
        /// </summary>
        public void ShowRewardVideo(

            Action<string> i_RewardVideoSuccess,
            string i_PlacementId = "",
            Action i_RewardVideoStart = null,
            Action i_RewardVideoEnd = null)
        {
            if (!IsAdsMediationEnabled())
            {
                i_RewardVideoSuccess.InvokeSafe("None");
                return;
            }

            // With TotalRewardVideosPerDay of 5 and five videos already watched today, 5 >= 5
            // stops the request and logs the cap event.
            if (StorageManager.StorageData.TotalVideosWatchedInDay >= RemoteSettingsManager.FirebaseRemoteConfig.TotalRewardVideosPerDay)
            {
                Debug.LogFormat("{0}-{1}(): Reward Video Cap reached, VideosWatchedInSession: {2}  Cap: {3}", this.name,
                    nameof(ShowRewardVideo), StorageManager.StorageData.TotalVideosWatchedInDay,
                    RemoteSettingsManager.FirebaseRemoteConfig.TotalRewardVideosPerDay);
                AnalyticsManager.LogEvent("AdRewardVideo_CapReach", "Cap",
                    RemoteSettingsManager.FirebaseRemoteConfig.TotalRewardVideosPerDay.ToString());
                return;
            }

            // Only sources that are playing and unmuted at request time are captured. Sounds the
            // game muted beforehand therefore stay muted after the ad.
            var audioSources = FindObjectsOfType<AudioSource>()
                .Where(audioSource => audioSource.isPlaying && !audioSource.mute).ToArray();

            // The caller's start and end callbacks are wrapped so the mute and unmute go with them
            // into IronSourceRewardVideo. That class calls start just before showing and end on
            // close or on show failure.
            Action RewardVideoStartCallback = () =>
            {
                foreach (var audioSource in audioSources)
                {
                    audioSource.mute = true;
                }

                i_RewardVideoStart.InvokeSafe();
            };

            Action RewardVideoEndCallback = () =>
            {
                foreach (var audioSource in audioSources)
                {
                    audioSource.mute = false;
                }

                i_RewardVideoEnd.InvokeSafe();
            };

            // Simulates a full view in one pass: both counters go up, the shown event is reported,
            // then start, success and end run in that order.
            if (Application.isEditor)
            {
                Debug.LogFormat("{0}-{1}(): Showing a reward video...", this.name, nameof(ShowRewardVideo));
                Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatched++;
                Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatchedInDay++;
                Singleton<LifeCycleManager>.Instance.OnAds_RewardVideoShown("EditorAds", true);
                RewardVideoStartCallback.InvokeSafe();
                i_RewardVideoSuccess.InvokeSafe("None");
                RewardVideoEndCallback.InvokeSafe();
                return;
            }

            if (RemoteSettingsManager.FirebaseRemoteConfig.IsRewardVideosEnabled)
            {
                // On no-fill the request is logged to analytics and returns; no callback runs.
                if (IronSourceMediation.IsRewardVideoAvailable())
                {
                    Debug.LogErrorFormat("{0}-{1}(): Showing an ironSource reward video...", this.name, nameof(ShowRewardVideo));
                    IronSourceMediation.ShowRewardVideo(i_RewardVideoSuccess, i_PlacementId, RewardVideoStartCallback, RewardVideoEndCallback);
                    return;
                }

                Debug.LogErrorFormat("{0}-{1}(): ironSource no-fill", "AdsMediationManager", nameof(ShowRewardVideo));
                AnalyticsManager.LogEvent("Ads_NoFill", "ironSource RewardVideo NoFill");
                return;
            }

            Debug.LogErrorFormat("{0}-{1}(): RewardVideo is disabled by RemoteSettings", this.name,
                nameof(ShowRewardVideo));
        }


        #endregion


        #region Interstitial

        public bool IsInterstitialLoaded()
        {
            return IronSourceMediation.IsInterstitialAvailable();
        }

        /// <summary>
        /// Only asks the SDK to load; readiness arrives later through the interstitial-ready event.
        /// </summary>
        public void LoadInterstitial()
        {
            if (!IsAdsMediationEnabled()
                || IsRemovedAds())
            {
                return;
            }
            if (RemoteSettingsManager.FirebaseRemoteConfig.IsInterstitialEnabled)
            {   
                IronSourceMediation.LoadInterstitial();
            }
            else
            {
                Debug.LogFormat("{0}: Interstitial is disabled by RemoteSettings", this.name);
            }
        }

        /// <summary>
        /// Checks run in this order: remote kill switch, remove-ads purchase, daily cap,
        /// interstitial flag, loaded state. The daily count is raised in IronSourceInterstitial
        /// when the SDK reports a successful show, not here.
        /// </summary>
        public void ShowInterstitial()
        {
            if (!IsAdsMediationEnabled()
                || IsRemovedAds())
            {
                return;
            }

            // With TotalInterstitialsPerDay of 3 and three viewed today, 3 >= 3 returns and logs
            // the cap event.
            if (StorageManager.StorageData.TotalInterstitialViewedInDay >= RemoteSettingsManager.FirebaseRemoteConfig.TotalInterstitialsPerDay)
            {
                Debug.LogFormat("{0}-{1}(): Interstitial Cap reached, InterstitialsViewedInSession: {2}  Cap: {3}", this.name,
                    nameof(ShowInterstitial), StorageManager.StorageData.TotalInterstitialViewedInDay,
                    RemoteSettingsManager.FirebaseRemoteConfig.TotalInterstitialsPerDay);
                AnalyticsManager.LogEvent("AdInterstitial_CapReach", "Cap",
                    RemoteSettingsManager.FirebaseRemoteConfig.TotalInterstitialsPerDay.ToString());
                return;
            }

            if (RemoteSettingsManager.FirebaseRemoteConfig.IsInterstitialEnabled)
            {
                if (IsInterstitialLoaded())
                {
                    IronSourceMediation.ShowInterstitial();
                }
                else
                {
                    Debug.LogFormat("{0}: ShowInterstitial: Interstitial is not available", this.name);
                }
            }
            else
            {
                Debug.LogFormat("{0}: Interstitial is disabled by RemoteSettings", this.name);
            }
        }

        #endregion

        #region Debug

        /// <summary>
        /// The Test methods call the wrappers directly, so none of the remote, purchase or cap
        /// checks apply to them.
        /// </summary>
        public void TestShowBanner()
        {
            IronSourceMediation.Banner.ShowBanner();
        }

        public void TestHideBanner()
        {
            IronSourceMediation.Banner.HideBanner();
        }

        public void TestDestroyBanner()
        {
            IronSourceMediation.Banner.DestroyBanner();
        }

        public void TestLoadInterstitial()
        {
            IronSourceMediation.Interstitial.LoadInterstitial();
        }

        public void TestShowInterstitial()
        {
            IronSourceMediation.Interstitial.ShowInterstitial();
        }

        public void TestShowRewardVideo()
        {
            IronSourceMediation.RewardVideo.ShowRewardVideo(null, "", null, null);
        }

        #endregion
    }
}
