// Stand-in for the Unity engine: Social, its front to Game Center / Google Play Games. No account is signed in on this host.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser ();

		/// <summary>Answers the callback at once: refused while nobody is signed in.</summary>
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback (localUser.authenticated);
		}

		/// <summary>Answers the callback at once: refused while nobody is signed in.</summary>
		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			if (callback != null) callback (localUser.authenticated);
		}

		class LocalUser : ILocalUser
		{
			public string id { get { return null; } }
			public bool authenticated { get { return false; } }

			/// <summary>Answers at once: there is no account on the device.</summary>
			public void Authenticate (Action<bool> callback)
			{
				callback (authenticated);
			}
		}
	}
}
