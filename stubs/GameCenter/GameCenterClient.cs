// Stand-in for Game Center / Google Play Games: sign-in, achievements and leaderboards, in memory.
using System;
using System.Collections.Generic;

namespace GameCenter
{
	public static class GameCenterClient
	{
		static readonly Dictionary<string, int> _achievements = new Dictionary<string, int> ();
		static readonly Dictionary<string, long> _scores = new Dictionary<string, long> ();

		/// <summary>
		/// Stand-in only: the account signed in on the device (none by default). Set it before
		/// Authenticate to have the sign-in succeed.
		/// </summary>
		public static string deviceAccountId;

		public static string localPlayerId { get; private set; }

		/// <summary>Answers at once: true with an account on the device, false without.</summary>
		public static void Authenticate (Action<bool> onDone)
		{
			localPlayerId = deviceAccountId;
			onDone (localPlayerId != null);
		}

		public static void ReportProgress (string achievementId, int value)
		{
			if (localPlayerId != null)
				_achievements [achievementId] = value;
		}

		public static void ReportScore (string leaderboardId, long score)
		{
			if (localPlayerId != null)
				_scores [leaderboardId] = score;
		}

		public static int GetProgress (string achievementId)
		{
			int value;
			return _achievements.TryGetValue (achievementId, out value) ? value : 0;
		}

		public static long GetScore (string leaderboardId)
		{
			long score;
			return _scores.TryGetValue (leaderboardId, out score) ? score : 0;
		}
	}
}
