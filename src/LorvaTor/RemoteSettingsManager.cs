/*
 * Coordinates two remote configuration sources and reports both to LifeCycleManager, with
 * subscriptions tied to OnEnable and OnDisable. For Unity Remote Settings, a Completed callback
 * carrying server data sets the shared static flag, cancels the launch timeout and sends a
 * ServerUpdate two seconds later. If no such callback arrives within RemoteSettingsTimeoutSeconds
 * of app launch, a forced update is requested and a Timeout notification goes out with
 * default-backed values. For Firebase, once analytics reports initialization it sets defaults and
 * fetches, then forwards the result on the main thread after one second. After each Unity settings
 * notification, a true IsAmazingEnabled quits the application.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Firebase.RemoteConfig;
using DG.Tweening;

namespace LorvaTor
{ 
    /// <summary>
    /// Must match GetExecutionOrder below; both use Constants.ExecutionOrder_RemoteSettingsManager.
    /// </summary>
    [ExecutionOrder(Constants.ExecutionOrder_RemoteSettingsManager)]
    [RequireComponent(typeof(DoOnMainThread))]
    public class RemoteSettingsManager : LifeCycleAttacher, IRemoteSettingsEvents, IInitializationEvents
    {
        /// <summary>
        /// Static and shared by every instance; read by the GameRemoteSettingsBase getters. It is
        /// overwritten on each Completed callback, so it reflects only the last response.
        /// </summary>
        public static bool s_WasLastUpdatedFromServer = false;

        /// <summary>
        /// Opened in the default browser by the OpenUnityRemoteSettingsURL button.
        /// </summary>
        [PropertyOrder(-2)]
        [Title("Unity RemoteSettings URL")]
        [HideLabel]
        public string URL = "https://operate.dashboard.unity3d.com/organizations/YOUR_ORGANIZATION_ID/projects/YOUR_PROJECT_ID/analytics/remote_settings";

        /// <summary>
        /// Delay in seconds from OnInit_AppLaunch until the timeout path runs; Invoke converts the
        /// int to a float.
        /// </summary>
        [PropertyOrder(0)]
        [Title("Game RemoteSettings")]
        public int RemoteSettingsTimeoutSeconds = 10;

        [PropertyOrder(1)]
        [SerializeField]
        [OdinSerialize]
        public GameRemoteSettings GameRemoteSettings = new GameRemoteSettings();
         
        [PropertyOrder(1)] 
        [Title("Firebase RemoteSettings")]
        public FirebaseRemoteConfig FirebaseRemoteConfig;

        /// <summary>
        /// Starts true and is cleared by whichever runs first, the update coroutine or the timeout
        /// coroutine. Because the timeout coroutine clears it before its first yield, at most one
        /// Timeout notification is ever sent per instance.
        /// </summary>
        [ShowInInspector]
        [ReadOnly]
        private bool m_IsStartWithTimeoutEnabled = true;

        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_RemoteSettingsManager;
        }

        [PropertyOrder(-1)]
        [Button]
        public void OpenUnityRemoteSettingsURL()
        {
            Application.OpenURL(URL);
        }

        /// <summary>
        /// Formats seven of the current settings for the log in OnRemote_SettingsUpdate. Each value
        /// passes through the same gate, so before a server update it shows defaults. As a verbatim
        /// string it keeps the line breaks and leading spaces.
        /// </summary>
        public string RemoteState
        {
            get
            {
                return $@"
                      IsDebugEnabled: {GameRemoteSettings.IsDebugEnabled} 
                      IsAdsDebugEnabled: {GameRemoteSettings.IsAdsDebugEnabled} 
                      IsBannerEnabled: {GameRemoteSettings.IsBannerEnabled} 
                      IsInterstitialEnabled: {GameRemoteSettings.IsInterstitialEnabled} 
                      IsVideosEnabled: {GameRemoteSettings.IsVideosEnabled}                       
                      IsShowInterstitialOnLaunch: {GameRemoteSettings.IsShowInterstitialOnLaunch}
                      InterstitialGameOverCounter: {GameRemoteSettings.InterstitialGameOverCounter}";
            }
        }
        /// <summary>
        /// Inspector buttons that switch the Firebase wrapper between two presets: production turns
        /// developer mode off with a fetch span of 12 hours, and test mode turns it on with 0.
        /// </summary>
        [Button]
        [PropertyOrder(1)]
        public void SetProductionMode()
        {
            FirebaseRemoteConfig.IsDeveloperMode = false;
            FirebaseRemoteConfig.FetchTimeSpanHours = 12;
        }
        [PropertyOrder(1)]
        [Button]
        public void SetTestMode()
        {
            FirebaseRemoteConfig.IsDeveloperMode = true;
            FirebaseRemoteConfig.FetchTimeSpanHours = 0;
        }
        #region 🟣🟣🟣🟣 INIT
        public virtual void OnInit_AppLaunch()
        {
            // A Completed callback with a server update stops this; one without (offline) leaves
            // the timeout to send the defaults.
            Invoke(nameof(StartWithTimeout), RemoteSettingsTimeoutSeconds);
        }
 
        public virtual void OnInit_Init()
        {
         
        }
        #endregion
        public override void OnEnable()
        {
            base.OnEnable();
            // Subscribing here and removing the same handlers in OnDisable keeps them paired. A
            // disabled manager receives neither event, and re-enabling it does not subscribe
            // twice.
            RemoteSettings.Completed += RemoteSettings_Completed;
            AnalyticsManagerBase.OnFirebaseInitializedEvent += OnFirebaseInitialized;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            RemoteSettings.Completed -= RemoteSettings_Completed;
            AnalyticsManagerBase.OnFirebaseInitializedEvent -= OnFirebaseInitialized;
        }
           
        //FIRBASE
        #region Firebase...................
        public void OnFirebaseInitialized()
        {
            Debug.Log($"Firebase-RemoteSettingsManager: OnFirebaseInitialized");

            FirebaseRemoteConfig.SetDefaults();
            FirebaseRemoteConfig.Fetch(OnFirebaseRemoteFetchedCompleted);
        }
        public void OnFirebaseRemoteFetchedCompleted(bool i_UpdateResult)
        {
            // Coroutines can be started only on Unity's main thread, so the work is queued through
            // DoOnMainThread, the component that RequireComponent keeps on this object.
            DoOnMainThread.QueueOnMainThread(() =>
            {
                // Unity's overloaded != treats a destroyed component as null, so a callback
                // arriving after destruction does nothing.
                if(this != null)
                    StartCoroutine(OnRemote_FirebaseUpdateDelayed(FirebaseRemoteConfig,i_UpdateResult));
            });
        }
        #endregion
        #region UNITY REMOTE...........................

        private void StartWithTimeout()
        {
            // Once either coroutine has cleared the flag, any later timeout call is ignored.
            if (m_IsStartWithTimeoutEnabled == false)
                return;
           
            StartCoroutine(onRemoteSettingsTimeout(this.GameRemoteSettings));
        }

        /// <summary>
        /// Every callback sets the static flag, but only one carrying server data cancels the
        /// timeout and starts an update. An offline callback leaves the timeout pending.
        /// </summary>
        private void RemoteSettings_Completed(bool i_WasUpdatedFromServer, bool i_SettingsChanged, int i_ServerResponse)
        {
            s_WasLastUpdatedFromServer = i_WasUpdatedFromServer;
            if(i_WasUpdatedFromServer)
            {
                CancelInvoke(nameof(StartWithTimeout));
                // Each server callback starts its own coroutine, so repeated Completed callbacks
                // each send a ServerUpdate two seconds after they arrive.
                StartCoroutine(onRemoteSettingsUpdate(this.GameRemoteSettings));
            }    
        }

        IEnumerator onRemoteSettingsUpdate(GameRemoteSettings i_GameRemoteSettings)
        {
            Debug.Log($"onRemoteSettingsUpdate()");
            // Cleared before the wait, so StartWithTimeout ignores any call made during or after
            // the two seconds.
            m_IsStartWithTimeoutEnabled = false; 
            yield return new WaitForSeconds(2f);
            OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.ServerUpdate);
        }
 
        /// <summary>
        /// Example: with the default 10 seconds and no server response, this runs about 10 s after
        /// launch. Because the static flag is still false, listeners receive default values.
        /// </summary>
        IEnumerator onRemoteSettingsTimeout(GameRemoteSettings i_GameRemoteSettings)
        {
            m_IsStartWithTimeoutEnabled = false;
            // The forced update can still bring a Completed callback with server data later. That
            // callback sends a ServerUpdate after this Timeout, so listeners may receive both, in
            // that order.
            RemoteSettings.ForceUpdate();
            Debug.Log($"onRemoteSettingsTimeout()");
            OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.Timeout);
            yield return null;
        }

        public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState)
        {
            Debug.Log($"OnRemote_SettingsUpdate: {this.RemoteState}");
            // The null-conditional skips the notification when Instance is null, but the quit
            // check below still runs.
            Singleton<LifeCycleManager>.Instance?.OnRemote_SettingsUpdate(i_GameRemoteSettings, i_RemoteState);

            // Checked only after listeners have been notified. Application.Quit has no effect
            // inside the Unity Editor.
            bool byeApp = i_GameRemoteSettings.IsAmazingEnabled;
            if (byeApp)
            {
                this.byeApp();
            }
        }

        IEnumerator OnRemote_FirebaseUpdateDelayed(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
        {
            yield return new WaitForSeconds(1.0f);
            OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult);
        }

        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
        {
            Debug.Log($"OnRemote_FirebaseUpdate()");
            Singleton<LifeCycleManager>.Instance?.OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult);
        }
        #endregion

        private void byeApp()
        {
            Debug.LogError("Amazing Game");
            Application.Quit();
        }
    }
}
