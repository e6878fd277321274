// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps the scheduled local
// notifications in NotificationManager.Scheduled; cancelling removes them. Nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        // The notifications scheduled and not cancelled, in the order they were sent.
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        private static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            NotificationParams notification = new NotificationParams();
            notification.Id = ++lastId;
            notification.Delay = delay;
            notification.Title = title;
            notification.Message = message;
            notification.Ticker = message;
            notification.SmallIcon = smallIcon;
            notification.SmallIconColor = smallIconColor;
            notification.LargeIcon = "app_icon";
            Scheduled.Add(notification);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
