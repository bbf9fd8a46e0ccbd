// Stand-in for the device's local notifications: one scheduled reminder.
using System;

namespace LocalNotifications
{
	public class LocalNotification
	{
		public string alertBody;
		public DateTime fireDate;
		public string soundName;
		public int badgeNumber;
	}
}
