// Stand-in for the device's local notifications: it keeps the scheduled notifications in a list the host and
// tests can read; nothing is shown.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Notification
	{
		public string message;
		public DateTime fireDateUTC;
	}

	public static readonly List<Notification> scheduled = new List<Notification>();

	public static void Schedule(string iMessage, DateTime iFireDateUTC)
	{
		Notification notification = new Notification();
		notification.message = iMessage;
		notification.fireDateUTC = iFireDateUTC;
		scheduled.Add(notification);
	}

	public static void CancelAll()
	{
		scheduled.Clear();
	}
}
