/// <summary>
/// Leaderboards reported through CalriRio.LeaderboardManager.
/// </summary>
public enum Leaderboard {
    Maps,
}
