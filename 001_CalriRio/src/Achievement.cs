/// <summary>
/// Achievements reported through CalriRio.AchievementManager.
/// </summary>
public enum Achievement {
    Maps,
    Towers,
}
