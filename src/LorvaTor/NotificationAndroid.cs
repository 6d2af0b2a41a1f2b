/*
 * Schedules and cancels local Android notifications by calling static methods of a Java plugin
 * class through AndroidJavaClass. Schedule builds NotificationParams with a random id, a delay
 * given in minutes, and sound, vibration and light switched on. SendCustom flattens those params
 * into primitive arguments: delay in milliseconds, flags as 0 or 1, the icon enum as a resource
 * name and the colour as a packed RGB int. The returned id is the handle that Cancel takes.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace LorvaTor
{
    public class NotificationAndroid : NotificationPlatform
    {
        // Need to point to our plugin controller class
        private const string FullClassName = "com.hippogames.simpleandroidnotifications.Controller";
        private const string MainActivityClassName = "com.unity3d.player.UnityPlayerActivity";

        public override int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor,
            string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var notificationParams = new NotificationParams
            {
                Id = Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromMinutes(i_Delay),
                Title = i_Title,
                Message = i_Body,
                Ticker = i_Body,
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = LargeIcon
            };

            return SendCustom(notificationParams);
        }

        private int SendCustom(NotificationParams notificationParams)
        {
            var p = notificationParams;

            // The cast drops any fractional millisecond.
            var delay = (long) p.Delay.TotalMilliseconds;

            var clazz = new AndroidJavaClass(FullClassName);

            // The argument order and types must match the Java method's parameter list.
            clazz.CallStatic("SetNotification",
                p.Id, delay, p.Title, p.Message, p.Ticker, (p.Sound ? 1 : 0), (p.Vibrate ? 1 : 0),
                (p.Light ? 1 : 0), p.LargeIcon, GetSmallIconName(p.SmallIcon),
                ColotToInt(p.SmallIconColor), MainActivityClassName);

            return notificationParams.Id;
        }

        private int ColotToInt(Color color)
        {
            var color32 = (Color32) color;
            // Alpha is dropped and each channel is shifted into its byte: Color.blue gives Color32
            // (0, 0, 255), which packs to 255.
            return color32.r * 0x10000 + color32.g * 0x100 + color32.b;
        }

        private string GetSmallIconName(NotificationIcon icon)
        {
            // For example, NotificationIcon.Bell becomes "anp_bell".
            return "anp_" + icon.ToString().ToLower();
        }

        public override void Cancel(int i_ID)
        {
            var clazz = new AndroidJavaClass(FullClassName);
            clazz.CallStatic("CancelScheduledNotification", i_ID);
        }

        public override void CancelAll()
        {
            var clazz = new AndroidJavaClass(FullClassName);
            clazz.CallStatic("CancelAllScheduledNotifications");
        }
    }
}
