// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications): keeps and prints local notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

// Local notifications are kept in NotificationManager.scheduled (what the phone would show later) and printed
// ("[notification] scheduled <title> in <delay>", "[notification] cancel all"); nothing is shown.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        // The notifications scheduled and not cancelled, in the order they were sent.
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            scheduled.Add(notificationParams);
            Debug.Log("[notification] scheduled " + notificationParams.Title + " in " + notificationParams.Delay.ToString(@"d\.hh\:mm\:ss"));
        }

        public static void Cancel(int id)
        {
            if (scheduled.RemoveAll(n => n.Id == id) > 0) Debug.Log("[notification] cancel " + id);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("[notification] cancel all");
        }
    }
}
