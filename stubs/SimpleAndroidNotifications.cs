// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): no device. A reminder
// is kept as scheduled and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public static class NotificationManager
    {
        static List<string> scheduled = new List<string>();

        /// <summary>
        /// Ignores the color and icon, which the plug-in displays.
        /// </summary>
        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            scheduled.Add(title + " " + message);
            Console.WriteLine("[notification] in " + delay + ": " + title + " " + message);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Console.WriteLine("[notification] cancel all");
        }
    }
}
