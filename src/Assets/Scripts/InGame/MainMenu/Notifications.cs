/*
 * Wraps the Android notification plugin so callers can schedule, cancel one, or cancel all local
 * notifications.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class Notifications {

	public Notifications() {
		
	}

	public void createNotification(int time, String title, String body)
	{
		// The id is drawn at random from 0 up to but not including Int32.MaxValue and is not
		// returned. Delay is seconds from now.
		NotificationParams notificationParams = new NotificationParams
		{
			Id = UnityEngine.Random.Range (0, Int32.MaxValue),
			Delay = TimeSpan.FromSeconds(time),
			Title = title,
			Message = body,
			Ticker = body,
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Message,
			SmallIconColor = new Color(0f, 0.5f, 0.0f),
			LargeIcon = "worchy_notif"
		};
		NotificationManager.SendCustom(notificationParams);
	}

	public void cancelLocalNotification(int notificationID)
	{
		NotificationManager.Cancel(notificationID);
	}

	public void cancelAllLocalNotifications()
	{
		NotificationManager.CancelAll();
	}

}
