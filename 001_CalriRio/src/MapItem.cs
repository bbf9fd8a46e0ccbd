using System;
using System.Collections.Generic;

/// <summary>
/// A batch of home maps under construction until unlockEndDateTime; the wait can be skipped for
/// gems.
/// </summary>
public class MapItem {
    #region Variables
    public const int UNLOCK_SECONDS = 1200;
    /// <summary>
    /// Gems asked per started minute still to wait.
    /// </summary>
    private const int GEMS_PER_MINUTE = 1;

    public DateTime unlockEndDateTime { get; private set; }
    public List<int> mapIdUnlockingList { get; private set; }
    #endregion //Variables

    #region Properties
    public TimeSpan unlockRemainingTimeSpan {
        get {
            TimeSpan remaining = unlockEndDateTime - DateTimeUtils.Now();
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }
    }

    public bool isUnlocked { get { return DateTimeUtils.IsPast(unlockEndDateTime); } }

    /// <summary>
    /// Share of the construction time already passed, 0 to 1.
    /// </summary>
    public double unlockProgress {
        get { return Math.Min(1d, Math.Max(0d, 1d - unlockRemainingTimeSpan.TotalSeconds / UNLOCK_SECONDS)); }
    }

    public CurrencyItem unlockCost {
        get { return new CurrencyItem(ItemType.Gem, GEMS_PER_MINUTE * (float)Math.Ceiling(unlockRemainingTimeSpan.TotalMinutes)); }
    }
    #endregion //Properties

    #region Constructors
    public MapItem(DateTime unlockEndDateTime, List<int> mapIdUnlockingList) {
        this.unlockEndDateTime = unlockEndDateTime;
        this.mapIdUnlockingList = mapIdUnlockingList;
    }
    #endregion //Constructors

    #region Methods
    public bool IsMapUnlocking(int mapId) {
        return mapIdUnlockingList.Contains(mapId);
    }
    #endregion //Methods
} //MapItem
