/// <summary>
/// Screen states held by StateManager.
/// </summary>
public enum State {
    MainMenu,
    PreGame,
    Game,
    Shop,
    CardMachine,
    EnemyAlmanac,
    Lobby,
    MissionSelect,
}
