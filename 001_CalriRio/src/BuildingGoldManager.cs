/*
 * Holds one static, obscured gold count for the whole game and raises goldChangedEvent after every
 * change made through its methods. ResetGold seeds the count from the gadget starting-coin buff
 * and falls back to 200. AddGold and SpendGold stop changing the count once it sits at or above
 * their caps.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public static class BuildingGoldManager {
    #region Properties

    public const int UNLIMITED_GOLDS_AMOUNT = 99999;
    private const int START_GOLDS_DEFAULT = 200;
    private const int UNLIMITED_GOLDS_EVERY_MAP = 17;

    /// <summary>
    /// The getter is constant false, so ResetGold always takes the gadget branch.
    /// </summary>
    private static bool _isUnlimitedGoldMap {
        get {
            return false;
        }
    }

    #endregion

    #region Gold Count

    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount { get; private set; }

    #endregion

    #region Gold Management

    public static void AddGold(int c) {
        // Once the count has reached 99999, further gains are ignored. Below that cap the full
        // amount is added, so 99990 plus 20 gives 100010.
        if(goldCount >= UNLIMITED_GOLDS_AMOUNT) {
            return;
        }

        goldCount += c;
        OnGoldChanged();
    }

    public static void SpendGold(int c) {
        if(goldCount >= 999999) {   // In Builing Mode we allow unlimited gold
            return;
        }

        goldCount += c;
        OnGoldChanged();
    }

    public static void ResetGold() {
        if(_isUnlimitedGoldMap) {
            goldCount = UNLIMITED_GOLDS_AMOUNT;
        } else {
            goldCount = GadgetManager.GetBuffStartingCoin();    // Apply gadget first
            // A buff of zero or less falls back to 200.
            if(goldCount <= 0) {
                goldCount = START_GOLDS_DEFAULT;
            }
        }
        OnGoldChanged();
    }

    public static void EmptyGold() {
        goldCount = 0;
        OnGoldChanged();
    }

    private static void OnGoldChanged() {
        // Listeners are called in the same call that changed the count.
        if(goldChangedEvent != null) {
            goldChangedEvent();
        }
    }

    #endregion

    #region Event

    public static event UnityAction goldChangedEvent;

    #endregion
}
