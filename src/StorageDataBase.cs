/*
 * Holds the player's saved game state: launch and attempt counts, ad counters with their
 * timestamps, scores and level, coins and diamonds, and notification and audio settings. Each
 * public property reads its private backing field and writes through SetValue, which stores the
 * value and then raises onDataValueChanged, so one subscriber can watch every change. The two
 * timestamps and IsHighScoreRound are plain fields and raise no event. HighScore and CurrentScore
 * also drive the IsHighScoreRound flag, and setting HighScore saves the storage at once.
 */
using System;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;


[System.Serializable]
public class StorageDataBase
{
    /// <summary>
    /// Writes through ref so one helper serves every backing field; it does not compare the old and
    /// new values, so assigning the same value still raises the event.
    /// </summary>
    protected void SetValue<T>(ref T i_Variable, T i_Value)
    {
        i_Variable = i_Value;
        onDataValueChanged();
    }

    /// <summary>
    /// Starts as an empty lambda so SetValue can invoke it without a null check; setting it to null
    /// would make every property setter throw.
    /// </summary>
    [HideInInspector]
    public Action onDataValueChanged = () =>
    {
    };

    #region General Settings
    /// <summary>
    /// Marked NonSerialized, so this count is not stored and is zero in each newly created or
    /// loaded instance.
    /// </summary>
    [NonSerialized]
    [ShowInInspector, BoxGroup("Game Loop")]
    public int TotalLevelCompletedInSession;
    private int m_GameLaunch = 0;
    private bool m_IsTutorialFinished = false;
    private int m_SessionAttempts;
    private int m_TotalSessionAttempts;

    private int m_TotalVideosWatched = 0;
    private int m_TotalVideosWatchedInDay = 0;
    /// <summary>
    /// Unity's own serializer cannot store DateTime, so OdinSerialize is what lets these timestamps
    /// be saved.
    /// </summary>
    [OdinSerialize]
    [SerializeField] public DateTime RewardVideoTimeStamp;
    private int m_TotalInterstitialViewedInDay = 0;
    [OdinSerialize]
    [SerializeField] public DateTime InterstitialTimeStamp;
    private bool m_RemoveAds;
    #endregion

    #region Level Settings
    private int m_HighScore = 0;
    private int m_CurrentScore = 0;
    /// <summary>
    /// Written directly rather than through SetValue, so its changes raise no event; whichever of
    /// HighScore or CurrentScore was set last decides its value.
    /// </summary>
    [ShowInInspector, ReadOnly]
    [BoxGroup("Level")] public bool IsHighScoreRound = false;
    private int m_CurrentLevel;
    #endregion

    #region User Account
    /// <summary>
    /// Defaults to the local time at construction.
    /// </summary>
    private DateTime m_GiftTime = DateTime.Now;
    private bool m_IsNotificationAllowed = true;
    private int m_Coins;
    private int m_Diamonds;
    #endregion

    #region Settings
    private bool m_IsMusicMuted = false;
    private bool m_IsSFXMuted = false;
    private bool m_IsVibrationOn = true;
    #endregion

    #region Property
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Game Loop")]
    public int GameLaunch { get { return m_GameLaunch; } set { SetValue(ref m_GameLaunch, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Game Loop")]
    public bool IsTutorialFinished { get { return m_IsTutorialFinished; } set { SetValue(ref m_IsTutorialFinished, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Game Loop")]
    public int SessionAttempts { get { return m_SessionAttempts; } set { SetValue(ref m_SessionAttempts, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Game Loop")]
    public int TotalSessionAttempts { get { return m_TotalSessionAttempts; } set { SetValue(ref m_TotalSessionAttempts, value); } }

    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Ads")]
    public int TotalVideosWatched { get { return m_TotalVideosWatched; } set { SetValue(ref m_TotalVideosWatched, value); } }
    [OdinSerialize, SerializeField, ShowInInspector, BoxGroup("Ads")]
    public int TotalVideosWatchedInDay { get { return m_TotalVideosWatchedInDay; } set { SetValue(ref m_TotalVideosWatchedInDay, value); } }
    [OdinSerialize, SerializeField, ShowInInspector, BoxGroup("Ads")]
    public int TotalInterstitialViewedInDay { get { return m_TotalInterstitialViewedInDay; } set { SetValue(ref m_TotalInterstitialViewedInDay, value); } }
    [OdinSerialize, SerializeField, ShowInInspector, BoxGroup("Ads")]
    public bool RemoveAds { get { return m_RemoveAds; } set { SetValue(ref m_RemoveAds, value); } }

    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Level")]
    public int HighScore
    {
        get { return m_HighScore; }
        // Order matters: the value and change event come first, then the flag, then the save, so
        // the saved data holds both. Nothing checks that the new score is higher, and every
        // assignment saves, even an unchanged one.
        set
        {
            SetValue(ref m_HighScore, value);
            IsHighScoreRound = true;
            LorvaTor.Managers.Instance.Global.Storage.Save();
        }
    }
    /// <summary>
    /// Clears IsHighScoreRound; when both scores change in one round, setting HighScore after
    /// CurrentScore leaves the flag true, while the reverse order leaves it false.
    /// </summary>
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Level")]
    public int CurrentScore { get { return m_CurrentScore; } set { SetValue(ref m_CurrentScore, value); IsHighScoreRound = false; } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Level")]
    public int CurrentLevel { get { return m_CurrentLevel; } set { SetValue(ref m_CurrentLevel, value); } }

    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Notifications")]
    public DateTime GiftTime { get { return m_GiftTime; } set { SetValue(ref m_GiftTime, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Notifications")]
    public bool IsNotificationAllowed { get { return m_IsNotificationAllowed; } set { SetValue(ref m_IsNotificationAllowed, value); } }
    /// <summary>
    /// No range check, so a negative balance is stored as given; the same holds for Diamonds.
    /// </summary>
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Store")]
    public int Coins
    {
        get { return m_Coins; }
        set { SetValue(ref m_Coins, value); }
    }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Store")]
    public int Diamonds { get { return m_Diamonds; } set { SetValue(ref m_Diamonds, value); } }

    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Settings")]
    public bool IsMusicMuted { get { return m_IsMusicMuted; } set { SetValue(ref m_IsMusicMuted, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Settings")]
    public bool IsSFXMuted { get { return m_IsSFXMuted; } set { SetValue(ref m_IsSFXMuted, value); } }
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Settings")]
    public bool IsVibrationOn { get { return m_IsVibrationOn; } set { SetValue(ref m_IsVibrationOn, value); } }
    #endregion
}
