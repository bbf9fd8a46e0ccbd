/// <summary>
/// The gold rush mode: on while the GoldRush world is current, with a cap on towers built per game.
/// </summary>
public static class GoldRushManager {
    #region Variables
    public const int MAX_TOWER_COUNT = 8;
    #endregion //Variables

    #region Properties
    public static bool isOn { get { return WorldManager.currentWorldType == WorldType.GoldRush; } }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// True when this game has built as many towers as gold rush allows.
    /// </summary>
    public static bool CheckMaxTower() {
        return TowerConstructor.builtTowerCount >= MAX_TOWER_COUNT;
    }
    #endregion //Methods
} //GoldRushManager
