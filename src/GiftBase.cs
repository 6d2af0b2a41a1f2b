/*
 * Runs a gift countdown whose target time is held in StorageManager.StorageData.GiftTime. Each
 * update subtracts the current time from that target. While time remains, it refreshes the
 * remaining-time text and the progress fraction. Once the target has passed, it marks the gift
 * ready a single time. ClaimGift grants only when the gift is ready and the tutorial is finished.
 * Granting sets a new target MinutesToAdd from now, schedules a notification when allowed, and
 * clears the ready flag.
 */
using System;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class GiftBase : LifeCycleAttacher, ICoreLoopEvents, IUpdateEvents
{
    [BoxGroup("Time")]
    public float MinutesToAdd = 60f;

    [BoxGroup("Time")]
    [ShowInInspector, PropertyOrder(-10), ReadOnly]
    private DateTime GiftTime
    {
        get { return StorageManager.StorageData.GiftTime; }
        set { StorageManager.StorageData.GiftTime = value; }
    }

    [PropertyOrder(-20), ReadOnly]
    public bool IsGiftEnabled;
    protected TimeSpan deltaTime;
    
    [Tooltip("Percentage from 0 - 1")]
    [BoxGroup("Time")]
    [ShowInInspector, Header("Progress"), ReadOnly]
    protected float m_ProgressPercentage;
    
    [BoxGroup("Time")]
    [ShowInInspector, ReadOnly]
    protected string m_TimeRemainingText;

    #region Core
    public virtual void OnCoreLoop_Awake() {}
    public virtual void OnCoreLoop_Start () {}
    public virtual void OnCoreLoop_End() {}
    public virtual void OnCoreLoop_Reset() {}

    public virtual void OnUpdate_Update()
    {
        // Goes to zero or below once GiftTime has passed.
        deltaTime = GiftTime - DateTime.Now;
        if (deltaTime.TotalMinutes > 0)
        {
            WaitingForGift();
        }
        else
        {
            // The flag makes GiftReady run once per cycle, until ResetGiftTime clears it.
            if(!IsGiftEnabled)
                GiftReady();
        }
    }
    #endregion

    #region GiftLogic
    protected virtual void WaitingForGift()
    {
        // Minutes come from the whole total rather than the hour-wrapped part, so 75.5 minutes
        // left shows as 75:30.
        m_TimeRemainingText = string.Format("{0}:{1}", ((int)deltaTime.TotalMinutes).ToString("00"), deltaTime.Seconds.ToString("00"));
        // Example: with MinutesToAdd at 60 and 15 minutes left, this gives (60 - 15) / 60 = 0.75.
        m_ProgressPercentage = (float)((MinutesToAdd - deltaTime.TotalMinutes) / MinutesToAdd);
    }
    
    protected virtual void GiftReady()
    {
        IsGiftEnabled = true;
        m_TimeRemainingText = "CLAIM!";
        m_ProgressPercentage = 1;
    }

    public void ClaimGift()
    {
        if (IsGiftEnabled && StorageManager.StorageData.IsTutorialFinished)
        {
            GrantGift();
        }
        else Debug.LogError("GIFT NOT READY");
    }
    
    public void GrantGift()
    {
        ResetGiftTime();
    }
    #endregion

    public virtual void ResetGiftTime()
    {
        GiftTime = DateTime.Now.AddMinutes(MinutesToAdd);
        SetNotification();
        IsGiftEnabled = false;
    }
    
    void SetNotification()
    {
        if (StorageManager.StorageData.IsNotificationAllowed)
        {
            Debug.Log("Set Notification Allowed and Scheduling");
            StorageManager.StorageData.IsNotificationAllowed = true;
            // The notification is timed a quarter of a minute after the new gift time.
            NotificationsManager.ScheduleGift(MinutesToAdd + .25f);
        }
    }

    #region Debug
    [BoxGroup("Debug")]
    void Grant()
    {
        GrantGift();
    }
    
    [BoxGroup("Debug")]
    void SetHalfTime()
    {
        GiftTime = DateTime.Now.AddMinutes(MinutesToAdd * .5f);
    }

    [BoxGroup("Debug")]
    void ResetTimer()
    {
        GiftTime =  DateTime.Now;
    }
    #endregion
}
