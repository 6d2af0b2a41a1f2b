/*
 * Front for local notifications. When IsEnabled is set, Init creates the Android backend, and
 * Schedule, Cancel and CancelAll forward to it. Schedule returns -1 when disabled and calls Init
 * itself if it has not yet run. Cancel and CancelAll only log an error while no backend exists,
 * which is the case until Init succeeds. ScheduleGift replaces every pending notification with
 * three timed reminders.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

namespace LorvaTor
{
    public class NotificationsManagerBase : LifeCycleAttacher, INotification, IInitializationEvents
    {
        public bool IsEnabled;
        private bool m_IsInit;
        private NotificationPlatform NotificationPlatform;

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_NotificationsManager;

        public virtual void Init()
        {
            if (!IsEnabled)
            {
                Debug.LogError(name + "-Init() Notifications are disabled");
                return;
            }

            // The backend is always NotificationAndroid, whatever the runtime platform.
            NotificationPlatform = new NotificationAndroid();
            NotificationPlatform.Init();
            m_IsInit = true;
            Debug.Log(name + "-Init() Notifications are Initialized");
        }

        public virtual int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor,
            string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            if (!IsEnabled)
            {
                Debug.LogError(name + "-Schedule() Notifications are disabled");
                // -1 sets the disabled case apart from backend ids, which are 0 or higher.
                return -1;
            }

            if (!m_IsInit)
            {
                Debug.LogError(name + "-Schedule() Notifications Initialized");
                // IsEnabled was checked above, so this Init always creates the backend before the
                // call below.
                Init();
            }

            return NotificationPlatform.Schedule(i_Delay, i_Title, i_Body, smallIconColor, LargeIcon, smallIcon);
        }

        public virtual void Cancel(int i_ID)
        {
            if (NotificationPlatform != null)
            {
                NotificationPlatform.Cancel(i_ID);
            }
            else
            {
                Debug.LogError("Can't cancel notification. Notification platform is null (probably disabled)");
            }
        }

        public virtual void CancelAll()
        {
            if (NotificationPlatform != null)
            {
                NotificationPlatform.CancelAll();
            }
            else
            {
                Debug.LogError("Can't cancel all notifications. Notification platform is null (probably disabled)");
            }
        }

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
        }

        public virtual void ScheduleGift(float i_Delay)
        {
            // Clearing first means repeated calls replace the reminders instead of stacking them,
            // though it also removes notifications scheduled elsewhere.
            CancelAll();
            Schedule(i_Delay, "It's Gift Time", "Time to get your gift!", Color.blue);
            // Offsets are in minutes, and 720 is 12 hours: with i_Delay 60 the three reminders
            // fire after 1, 13 and 49 hours.
            Schedule(i_Delay + 720, "Let's get to the #1 Rank!", "Time to show off your skills!", Color.blue);
            Schedule(i_Delay + 720 * 4, "Rank #1", "Not yet? time to play!", Color.blue);
        }
    }
}
