// Stand-in for the Unity engine: iOS NotificationServices; scheduled local notifications are kept in a list, no device shows them.
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public static class NotificationServices
	{
		static readonly List<LocalNotification> _scheduled = new List<LocalNotification> ();

		public static void ScheduleLocalNotification (LocalNotification notification)
		{
			_scheduled.Add (notification);
		}

		public static void CancelAllLocalNotifications ()
		{
			_scheduled.Clear ();
		}
	}
}
