/*
 * Fulfils the NotificationPlatform contract with empty methods: Schedule returns 0 as the id, and
 * Cancel and CancelAll do nothing.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

namespace LorvaTor
{
    public class NotificationIOS : NotificationPlatform
    {
        public override void Init()
        {
        }

        public override int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor,
            string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            return 0;
        }

        public override void Cancel(int i_ID)
        {
        }

        public override void CancelAll()
        {
        }
    }
}
