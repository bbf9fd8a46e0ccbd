// Stand-in for the Unity engine: an iOS local notification (UnityEngine.iOS).
using System;

namespace UnityEngine.iOS
{
	public sealed class LocalNotification
	{
		public string alertBody;
		public DateTime fireDate;
		public string soundName;
		public int applicationIconBadgeNumber;
	}
}
