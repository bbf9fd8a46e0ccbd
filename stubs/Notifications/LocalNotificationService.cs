// Stand-in for the device's local notifications (iOS / Android): scheduled ones are kept in a list.
using System;
using System.Collections.Generic;

namespace LocalNotifications
{
	public static class LocalNotificationService
	{
		static readonly List<LocalNotification> _scheduled = new List<LocalNotification> ();

		public static IList<LocalNotification> scheduled { get { return _scheduled.AsReadOnly (); } }

		public static void Schedule (LocalNotification notification)
		{
			_scheduled.Add (notification);
		}

		public static void CancelAll ()
		{
			_scheduled.Clear ();
		}
	}
}
