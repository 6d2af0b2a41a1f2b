/*
 * Sends game events to analytics. Level start, complete and fail events carry the score, the high
 * score and a signed level number. Level-complete milestones and successful ad views are also sent
 * to AppsFlyer. When remote config arrives, it records the device identifier, starts an
 * asynchronous fetch of the Firebase instance ID, and stores the remote levels order as numbered
 * user properties.
 */
using System;
using System.Threading.Tasks;
using Firebase.Analytics;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using static LorvaTor.Utils;

[ExecutionOrder(Constants.ExecutionOrder_AnalyticsManager)]
public class AnalyticsManager : AnalyticsManagerBase
{
    public string AppsFlyerKey;
    
    private const string k_AppLaunch = "app_launch";
    private const string k_LevelStart = "level_start";
    private const string k_LevelComplete = "level_complete";
    private const string k_LevelFail = "level_fail";
    private const string k_LevelCompleteAppsFlyerFormat = "af_level_{0}";
    private const string k_AdRewardVideo = "ad_reward";
    private const string k_AdInterstitial = "ad_intersititial";

    /// <summary>
    /// Returns the stored level on normal fields and its negative on bonus fields, so level 7
    /// played on a bonus field reports -7.
    /// </summary>
    private int m_NormalizedCurrentLevel
    {
        get
        {
            if (!GameManager.Refs.FieldSwitch.m_IsBonusField)
            {
                return StorageManager.StorageData.CurrentLevel;
            }
            return -StorageManager.StorageData.CurrentLevel;
        }
    }
    
    public override void InitAnalyticServices()
    {
        base.InitAnalyticServices();

        AppsFlyer.setAppsFlyerKey(AppsFlyerKey);
        AppsFlyer.setAppID(GlobalConfig<GameSettings>.Instance.About.GooglePlayId);
        // The same key is passed again to init, together with the name of the callback object.
        AppsFlyer.init(AppsFlyerKey, "AppsFlyerTrackerCallbacks");

        Fabric.Crashlytics.Crashlytics.SetUserIdentifier(SystemInfo.deviceUniqueIdentifier);
    }
    
    public override void OnLevel_Start(LevelData i_Level = null)
    {
        // Without level data nothing is logged; complete and fail use the same guard.
        if (i_Level == null) { return; }

        Debug.LogFormat("{0}:{1}() Level:{2}", name, nameof(OnLevel_Start), i_Level.Name);
        Debug.Log("Current Level " + m_NormalizedCurrentLevel);
        LogEvent(k_LevelStart, "LevelId", i_Level.Name, 0,
            kv("CurrentScore", StorageManager.StorageData.CurrentScore),
            kv("HighScore", StorageManager.StorageData.HighScore),
            kv("CurrentLevel", m_NormalizedCurrentLevel));
    }

    public override void OnLevel_Complete(LevelData i_Level = null)
    {
        if (i_Level == null)
        {
            return;
        }

        Debug.LogFormat("{0}:{1}() Level:{2}", name, nameof(OnLevel_Complete), i_Level.Name);
        Debug.Log("Current Level " + m_NormalizedCurrentLevel);
        LogEvent(k_LevelComplete, "LevelId", i_Level.Name, 0,
            kv("CurrentScore", StorageManager.StorageData.CurrentScore),
            kv("HighScore", StorageManager.StorageData.HighScore),
            kv("CurrentLevel", m_NormalizedCurrentLevel));

        // The milestone test uses the raw stored level, but the event name uses the signed value.
        // A normal level 10 sends af_level_10, level 10 on a bonus field sends af_level_-10, and
        // level 55 sends nothing.
        if ((StorageManager.StorageData.CurrentLevel % 5 == 0) && StorageManager.StorageData.CurrentLevel <= 50)
        {
            Debug.Log("AppsFlyer-LevelComplete: " + string.Format(k_LevelCompleteAppsFlyerFormat, m_NormalizedCurrentLevel));
            AppsFlyer.trackRichEvent(string.Format(k_LevelCompleteAppsFlyerFormat, m_NormalizedCurrentLevel),
                                     new System.Collections.Generic.Dictionary<string, string>()
                                     {
                                                { "LevelId", m_NormalizedCurrentLevel.ToString() }
                                     });
        }
    }

    public override void OnLevel_Fail(LevelData i_Level = null)
    {
        if (i_Level == null) { return; }

        Debug.LogFormat("{0}:{1}() Level:{2}", name, nameof(OnLevel_Fail), i_Level.Name);
        Debug.Log("Current Level " + m_NormalizedCurrentLevel);
        LogEvent(k_LevelFail, "LevelId", i_Level.Name, 0,
            kv("CurrentScore", StorageManager.StorageData.CurrentScore),
            kv("HighScore", StorageManager.StorageData.HighScore),
            kv("CurrentLevel", m_NormalizedCurrentLevel));
    }
    
    public override void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success)
    {
        Debug.LogFormat("{0} : {1} - Network: {2} Success: {3}", this, GetFuncName(), i_AdNetwork, i_Success);
        
        // The analytics event is logged for both outcomes, with the success flag as text;
        // AppsFlyer hears only about successful views.
        LogEvent(k_AdRewardVideo, i_AdNetwork, i_Success.ToString(), 0);
        if (i_Success)
        {
            Debug.Log($"AppsFlyer-Ad_Reward: Network: {i_AdNetwork} Success: {i_Success}");
            AppsFlyer.trackRichEvent(k_AdRewardVideo, new System.Collections.Generic.Dictionary<string, string>() { { "Network", i_AdNetwork } });
        }
    }
    
    public override void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success)
    {        
        Debug.LogFormat("{0} : {1} - Network: {2} Success: {3}", this, GetFuncName(), i_AdNetwork, i_Success);
        
        LogEvent(k_AdInterstitial, i_AdNetwork, i_Success.ToString(), 0);
        if (i_Success)
        {
            Debug.Log($"AppsFlyer-Ad_Interstitial: Network: {i_AdNetwork} Success: {i_Success}");
            AppsFlyer.trackRichEvent(k_AdInterstitial, new System.Collections.Generic.Dictionary<string, string>() { { "Network", i_AdNetwork } });
        }
    }

    public override void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
    {
        base.OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult);

        Singleton<Managers>.Instance.Global.Analytics.SetProperty("UDID", SystemInfo.deviceUniqueIdentifier);
        
        // The returned task is not awaited, so the InstanceId property may be set after this
        // method returns.
        SetUserAnalyticsInstanceIdProperty();

        try
        {
            // A null LevelsOrder throws here and ends up in the catch below, so the error is not
            // passed on.
            string levelsOrder = i_FirebaseRemoteSettings.LevelsOrder;

            int cycle = 1;
            int offset = 36;
            // Each pass stores the first 36 characters as LevelsOrder_{cycle} and then drops them.
            // The loop stops when fewer than 36 characters remain or cycle reaches 6. An
            // 80-character string gives LevelsOrder_1 and LevelsOrder_2 of 36 characters each.
            for (int i = offset; levelsOrder.Length >= offset && cycle < 6; cycle++, levelsOrder = levelsOrder.Substring(offset))
            {
                Singleton<Managers>.Instance.Global.Analytics.SetProperty($"LevelsOrder_{cycle}", levelsOrder.Substring(0, offset));
            }
            // The remainder fills the next property: 8 characters in LevelsOrder_3 for the
            // 80-character case. It is empty for exact multiples of 36 below 216. After five full
            // pieces, whatever is left, of any length, goes to LevelsOrder_6.
            Singleton<Managers>.Instance.Global.Analytics.SetProperty($"LevelsOrder_{cycle}", levelsOrder.Substring(0, levelsOrder.Length));
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to Set Property for LevelsOrder, Reason: " + e.Message);
        }
    }

    public Task<string> SetUserAnalyticsInstanceIdProperty()
    {
        // Unwrap flattens the continuation's nested task into one that ends like the fetch itself,
        // so callers see its result, fault or cancellation.
        return FirebaseAnalytics.GetAnalyticsInstanceIdAsync().ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                Singleton<Managers>.Instance.Global.Analytics.SetProperty("InstanceId", "App instance ID fetch was canceled.");
                Debug.Log("Firebase InstanceId: " + "App instance ID fetch was canceled.");
            }
            else if (task.IsFaulted)
            {
                Singleton<Managers>.Instance.Global.Analytics.SetProperty("InstanceId", "Encounted an error fetching app instance ID " + task.Exception.ToString());
                Debug.Log("Firebase InstanceId: " + "Encounted an error fetching app instance ID " + task.Exception.ToString());
            }
            else if (task.IsCompleted)
            {
                Singleton<Managers>.Instance.Global.Analytics.SetProperty("InstanceId", task.Result);
                Debug.Log("Firebase InstanceId: " + task.Result);
            }
            return task;
        }).Unwrap();
    }
}
