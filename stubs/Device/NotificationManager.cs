// Stands in for the Simple Android Notifications plugin's NotificationManager (its NotificationIcon enum is in
// src/): local notifications are recorded and logged, not shown; CancelAll records and drops the scheduled ones.
using System;
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		public static readonly List<string> Scheduled = new List<string>();
		public static readonly List<string> Cancelled = new List<string>();
		static int s_lastId;

		public static int Send(TimeSpan delay, string title, string message, UnityEngine.Color smallIconColor, Enum smallIcon)
		{
			Scheduled.Add(string.Format("{0} | {1} | in {2} | {3}", title, message, delay, smallIcon));
			Console.WriteLine("Notification scheduled: " + Scheduled[Scheduled.Count - 1]);
			return ++s_lastId;
		}

		public static void CancelAll()
		{
			Cancelled.AddRange(Scheduled);
			Console.WriteLine("Notifications cancelled: " + Scheduled.Count);
			Scheduled.Clear();
		}
	}
}
