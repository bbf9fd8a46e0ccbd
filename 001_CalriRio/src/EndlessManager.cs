using UnityEngine;

/// <summary>
/// The endless mode: one shared map per day, and each run's stars and wave go to that day's
/// server leaderboard.
/// </summary>
public static class EndlessManager {
    #region Properties
    public static int mapId { get; private set; }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// Returns today's map id (year * 1000 + day of year), the seed every player gets today.
    /// </summary>
    public static int Init() {
        System.DateTime today = DateTimeUtils.Now();
        mapId = today.Year * 1000 + today.DayOfYear;
        return mapId;
    }

    public static void SubmitScores(int starCount, int wave) {
        Debug.LogFormat("EndlessManager:SubmitScores - mapId={0}, stars={1}, wave={2}", mapId, starCount, wave);
        CalriRio.ServerLeaderboardManager.SubmitScore(mapId, starCount, wave);
    }
    #endregion //Methods
} //EndlessManager
