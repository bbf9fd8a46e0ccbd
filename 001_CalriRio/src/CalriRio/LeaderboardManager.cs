using GameCenter;

namespace CalriRio {
    /// <summary>
    /// Reports scores to Game Center / Play Games leaderboards.
    /// </summary>
    public static class LeaderboardManager {
        #region Methods
        public static void Report(Leaderboard leaderboard, int score) {
            GameCenterClient.ReportScore("leaderboard_" + leaderboard.ToString().ToLower(), score);
        }
        #endregion //Methods
    } //LeaderboardManager
}
