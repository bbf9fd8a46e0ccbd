// Stand-in for the game's own server (cloud save and score boards): kept in memory, no network.
using System.Collections.Generic;

namespace GameServer
{
	public static class GameServerClient
	{
		static readonly Dictionary<string, Dictionary<string, string>> _saves = new Dictionary<string, Dictionary<string, string>> ();
		static readonly Dictionary<string, List<GameServerScore>> _boards = new Dictionary<string, List<GameServerScore>> ();

		/// <summary>Merges the given values into the user's saved copy.</summary>
		public static void UploadSave (string userId, string key, string value)
		{
			if (!_saves.ContainsKey (userId))
				_saves [userId] = new Dictionary<string, string> ();
			_saves [userId] [key] = value;
		}

		/// <summary>A copy of the user's saved values (empty when nothing was uploaded).</summary>
		public static Dictionary<string, string> DownloadSave (string userId)
		{
			Dictionary<string, string> save;
			return _saves.TryGetValue (userId, out save) ? new Dictionary<string, string> (save) : new Dictionary<string, string> ();
		}

		/// <summary>Keeps each user's best entry on a board (score first, then subScore).</summary>
		public static void SubmitScore (string board, string userId, int score, int subScore)
		{
			if (!_boards.ContainsKey (board))
				_boards [board] = new List<GameServerScore> ();
			List<GameServerScore> scores = _boards [board];
			GameServerScore old = scores.Find (s => s.userId == userId);
			if (old != null && (old.score > score || (old.score == score && old.subScore >= subScore)))
				return;
			scores.Remove (old);
			scores.Add (new GameServerScore (userId, score, subScore));
			scores.Sort ((a, b) => a.score != b.score ? b.score.CompareTo (a.score) : b.subScore.CompareTo (a.subScore));
		}

		/// <summary>The board's entries, best first.</summary>
		public static List<GameServerScore> GetScores (string board)
		{
			List<GameServerScore> scores;
			return _boards.TryGetValue (board, out scores) ? new List<GameServerScore> (scores) : new List<GameServerScore> ();
		}
	}
}
