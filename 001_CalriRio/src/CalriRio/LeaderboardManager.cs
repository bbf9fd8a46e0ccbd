using UnityEngine;

namespace CalriRio {
    /// <summary>
    /// Reports scores to Game Center / Play Games leaderboards.
    /// </summary>
    public static class LeaderboardManager {
        #region Methods
        public static void Report(Leaderboard leaderboard, int score) {
            Social.ReportScore(score, "leaderboard_" + leaderboard.ToString().ToLower(), null);
        }
        #endregion //Methods
    } //LeaderboardManager
}
