using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Data for one notification. Apart from Sound, Vibrate and Light, fields start at their type
    /// defaults: Id is 0, Delay is zero and strings are null unless set.
    /// </summary>
    public class NotificationParams
    {
        //notification id, identifies notification, use same value to cancel notification
        public int Id;

        //when should notification be delivered
        public TimeSpan Delay;

        //notification title (notification text)
        public string Title;

        //notification message (notification description)
        public string Message;

        //ticker text (here you may use short version of text which will blink as ticker in status bar and push notification text will contain long version)
        public string Ticker;

        //small icon, can not be smart-sized, always use max size of your asset
        public NotificationIcon SmallIcon;

        //smallIcon tint
        public Color SmallIconColor;

        //big icon with support of smart sizing. Use default units to work with is dp(density pixel)
        public string LargeIcon;

        //should sound be used by notification or not, works only for os api version < 26, for os api version >= 26 notification channel settings are preferable
        public bool Sound = true;

        //should vibro pattern be used by notification or not, works only for os api version < 26, for os api version >= 26 notification channel settings are preferable
        public bool Vibrate = true;

        //should light be used by notification or not, works only for os api version < 26, for os api version >= 26 notification channel settings are preferable
        public bool Light = true;
    }
}
