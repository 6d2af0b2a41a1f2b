using System;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using Firebase.Extensions;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Starts the analytics services on app launch and sends events and user properties to
    /// Firebase Analytics. The level, ads and remote hooks are empty here; the game's
    /// AnalyticsManager overrides the ones it reports.
    /// </summary>
    public class AnalyticsManagerBase : LifeCycleAttacher, IInitializationEvents, ILevelEvents, IAdsEvents, IRemoteSettingsEvents
    {
        private const string k_AppLaunch = "app_launch";

        /// <summary>
        /// Raised on the main thread once Firebase reports its dependencies available; remote
        /// config fetches only after it.
        /// </summary>
        public static event Action OnFirebaseInitializedEvent;

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_AnalyticsManager;

        #region Initialization
        public virtual void OnInit_Init()
        {
        }

        public virtual void OnInit_AppLaunch()
        {
            InitAnalyticServices();
        }

        /// <summary>
        /// Checks Firebase's dependencies; when they are available, raises
        /// OnFirebaseInitializedEvent and logs the app launch with the launch count.
        /// </summary>
        public virtual void InitAnalyticServices()
        {
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted || task.IsCanceled || task.Result != DependencyStatus.Available)
                {
                    Debug.LogErrorFormat("{0}-{1}: Firebase is not available: {2}", name, nameof(InitAnalyticServices),
                        task.IsFaulted || task.IsCanceled ? "check failed" : task.Result.ToString());
                    return;
                }

                Debug.LogFormat("{0}-{1}: Firebase initialized", name, nameof(InitAnalyticServices));
                OnFirebaseInitializedEvent.InvokeSafe();
                FirebaseAnalytics.LogEvent(k_AppLaunch, nameof(StorageData.GameLaunch), StorageManager.StorageData.GameLaunch);
            });
        }
        #endregion

        #region Events & Properties
        /// <summary>
        /// One event with i_ParameterName = i_Value, then every kv as a parameter of its own type;
        /// i_NumericValue goes along as "value" unless it is 0.
        /// </summary>
        public void LogEvent(string i_EventName, string i_ParameterName, string i_Value, int i_NumericValue, params kv[] i_Parameters)
        {
            List<Parameter> l_Parameters = new List<Parameter> { new Parameter(i_ParameterName, i_Value) };
            foreach (kv l_Kv in i_Parameters)
            {
                if (l_Kv.IsLong)
                    l_Parameters.Add(new Parameter(l_Kv.key, l_Kv.valueLong));
                else if (l_Kv.IsDouble)
                    l_Parameters.Add(new Parameter(l_Kv.key, l_Kv.valueDouble));
                else
                    l_Parameters.Add(new Parameter(l_Kv.key, l_Kv.valueString ?? string.Empty));
            }

            if (i_NumericValue != 0)
            {
                l_Parameters.Add(new Parameter("value", i_NumericValue));
            }

            FirebaseAnalytics.LogEvent(i_EventName, l_Parameters.ToArray());
        }

        /// <summary>
        /// An event whose only parameter carries no value.
        /// </summary>
        public void LogEvent(string i_EventName, string i_ParameterName)
        {
            LogEvent(i_EventName, i_ParameterName, string.Empty);
        }

        public void LogEvent(string i_EventName, string i_ParameterName, string i_Value)
        {
            FirebaseAnalytics.LogEvent(i_EventName, i_ParameterName, i_Value);
        }

        /// <summary>
        /// For failures that break the game: logged as an error on the console and sent as an
        /// event.
        /// </summary>
        public void LogEventCritical(string i_EventName, string i_ParameterName)
        {
            Debug.LogErrorFormat("{0}-{1}: {2} ({3})", name, nameof(LogEventCritical), i_EventName, i_ParameterName);
            LogEvent(i_EventName, i_ParameterName);
        }

        /// <summary>
        /// Sets a user property, which Firebase attaches to every later event.
        /// </summary>
        public void SetProperty(string i_Name, string i_Value)
        {
            FirebaseAnalytics.SetUserProperty(i_Name, i_Value);
        }
        #endregion

        #region Level, Ads & Remote Hooks
        public virtual void OnLevel_Start(LevelData i_Level = null)
        {
        }

        public virtual void OnLevel_Complete(LevelData i_Level = null)
        {
        }

        public virtual void OnLevel_Fail(LevelData i_Level = null)
        {
        }

        public virtual void OnAds_BannerShown(string i_AdNetwork, bool i_Success)
        {
        }

        public virtual void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success)
        {
        }

        public virtual void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success)
        {
        }

        public virtual void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState)
        {
        }

        public virtual void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
        {
        }
        #endregion
    }
}
