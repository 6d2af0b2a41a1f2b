/*
 * Contract for scheduling local notifications after a float delay; Schedule returns an int ID of
 * the kind that Cancel takes.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

namespace LorvaTor
{
    public interface INotification
    {
        void Init();
        int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor, string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell);
        void Cancel(int i_ID);
        void CancelAll();
    }
}
