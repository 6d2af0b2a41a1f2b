/*
 * Base notification backend whose virtual methods all do nothing, with Schedule returning 0;
 * NotificationsManagerBase holds one instance and forwards calls to it.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace LorvaTor
{
    public class NotificationPlatform : INotification
    {
        public virtual void Init()
        {
        }

        public virtual int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor,
            string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            return 0;
        }

        public virtual void Cancel(int i_ID)
        {
        }

        public virtual void CancelAll()
        {
        }
    }
}
