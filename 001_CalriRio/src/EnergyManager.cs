/*
 * Tracks a regenerating energy count that is saved in PlayerPrefs together with a timestamp that
 * anchors regeneration. Awake restores the count, adds whole regen intervals that passed while the
 * app was closed, builds the energy shop items and subscribes to notification scheduling. While
 * the game runs, energy regenerates only when regenTimeSpan is read. The static members forward to
 * the one instance stored by Awake. Every change goes through AddEnergy, which raises
 * energyChangedEvent and saves the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class EnergyManager : MonoBehaviour
{
    private const string PREF_ENERGY_COUNT = "EnergyCount";
    private const string PREF_LAST_SAVED_DATE_TIME = "EnergyLastSavedDateTime";

    public static event UnityAction<int, int> energyChangedEvent;
	public static event UnityAction<bool, List<BaseItem>> energyShopToggledEvent;
	public static event UnityAction<BaseItem> energyAskFriendEvent;

    /// <summary>
    /// Maximum energy points
    /// </summary>
    [Tooltip("Maximum energy points")]
    [SerializeField]
    int maxEnergies = 10;
    /// <summary>
    /// Maximum energy points (with buff)
    /// </summary>
    public static int maxEnergy
    {
        // This reads _instance, so it throws if used before Awake has run.
        get { return _instance.maxEnergies + GadgetManager.GetBuffEnergy(); }
    }

    /// <summary>
    /// Seconds to regen ONE energy point
    /// </summary>
    [Tooltip("Seconds to regen ONE energy point")]
    [SerializeField]
    private int _regenSeconds = 600;

    private static EnergyManager _instance;
    private int _energyCount;
    private DateTime _regenDateTime;

    public static int energyCount
    {
        get { return _instance._energyCount; }
    }

    private void Awake()
    {
        _instance = this;
        // With no saved value the player starts full.
        _energyCount = PlayerPrefs.GetInt(PREF_ENERGY_COUNT, maxEnergy);
        if (_energyCount < maxEnergy)
        {
            if (PlayerPrefs.HasKey(PREF_LAST_SAVED_DATE_TIME) == true)
            {
                DateTime lastSavedDateTime = DateTimeUtils.GetPlayerPrefs(PREF_LAST_SAVED_DATE_TIME);
                double diffSeconds = DateTimeUtils.GetSecondsToNow(lastSavedDateTime);

                // Worked example: regen is 600 s and 1750 s have passed, so 2 energies are added
                // and 550 s are left over.
                int numRecoveredEnergy = (int)(diffSeconds / _regenSeconds);
                _energyCount += numRecoveredEnergy;
                if (_energyCount >= maxEnergy)
                {
                    _energyCount = maxEnergy;
                    PlayerPrefs.DeleteKey(PREF_LAST_SAVED_DATE_TIME);
                }
                else
                {
                    // The anchor moves forward by the credited 1200 s only, so the leftover 550 s
                    // still counts and the next point is due 50 s from now.
                    lastSavedDateTime = lastSavedDateTime.AddSeconds(numRecoveredEnergy * _regenSeconds);
                    _regenDateTime = lastSavedDateTime.AddSeconds(_regenSeconds);


                    WriteLastSavedDateTime(lastSavedDateTime);
                }
                WriteEnergy();
            }
            else
                _energyCount = maxEnergy;
        }

		// The list is static and outlives instances, so clearing it stops a new Awake from adding
		// duplicate items.
		_energyShopItemList.Clear ();

		ShopData shopVideoRewardEnergyData = new ShopData();
		shopVideoRewardEnergyData.FeedData("VideoRewardEnergy", ItemType.Energy, new Currency(ItemType.RewardedVideo, 1f), enumAssetsCategory.SHOP, 2);
		_energyShopItemList.Add(new ShopItem(shopVideoRewardEnergyData));


		ShopData shopData = new ShopData();
		// The item name is built as "6Energies".
		shopData.FeedData(string.Format("{0}Energies", 6), ItemType.Energy, Constants.TWO_ENERGY_COST, enumAssetsCategory.SHOP, 6);
		_energyShopItemList.Add(new ShopItem(shopData));

		ShopData shopFullEnergyData = new ShopData();
		// maxEnergy includes the gadget buff as it stands during Awake, and this value is not
		// updated later.
		shopFullEnergyData.FeedData("FullEnergy", ItemType.Energy, Constants.FULL_ENERGY_COST, enumAssetsCategory.SHOP, maxEnergy);
		_energyShopItemList.Add(new ShopItem(shopFullEnergyData));

        // The subscription is removed in OnDestroy, so the static event does not call a destroyed
        // instance.
        NotificationLocalManager.scheduleNotificationsStartedEvent += ScheduleNotification;
	}

    private void OnDestroy()
    {
        NotificationLocalManager.scheduleNotificationsStartedEvent -= ScheduleNotification;
    }

    void ScheduleNotification()
    {
        if (energyCount < maxEnergy)
        {
            // Worked example: the next point is due in 200 s, max is 10 and the count is 7, so 200
            // + (10-7-1)*600 = 1400 s until full. Only waits longer than 900 s are scheduled.
            float secondsUntilFull = DateTimeUtils.GetSecondsFromNow(_regenDateTime) + (maxEnergy - energyCount - 1) * _regenSeconds;
            if (secondsUntilFull > 900f)
                NotificationLocalManager.ScheduleDelayedNotification("Energy refilled, come back for battles!", (long)secondsUntilFull, "notification.wav");
        }
    }

	/// <summary>
	/// Check if enough energy to consume
	/// </summary>
	/// <param name="consumingEnergy">Energy</param>
	public static bool CheckEnergy (int consumingEnergy = 1)
	{
		// NOTE: here we assume background map could never run out of energy
		if (_instance == null || _instance._energyCount >= consumingEnergy || HometownManager.currentMapId == 0)
			return true;
		// With no instance the check always passes.
		return false;
	}

	/// <summary>
	/// Decrease energy.
	/// </summary>
	/// <param name="consumingEnergy">Consuming energy</param>
	public static bool ConsumeEnergy (int consumingEnergy = 1)
	{
		if (CheckEnergy (consumingEnergy) == true) {
			if (_instance != null) {
				// With an instance, energy is subtracted even when the check passed only because
				// the map id is 0.
				_instance.AddEnergy (-consumingEnergy);
			}
			return true;
		}

		return false;
	}

    public static void Init()
    {
		// Sends the current count and max again so listeners can sync their display.
		OnEnergyChanged();
    }

    private static void OnEnergyChanged()
    {
		if (_instance != null && energyChangedEvent != null)
			energyChangedEvent (_instance._energyCount, maxEnergy);
    }

    void ResetRegenDateTime()
    {
        _regenDateTime = DateTimeUtils.Now().AddSeconds(_regenSeconds);
        // The anchor is saved as now, so the next Awake counts offline regen from this moment.
        WriteLastSavedDateTime(DateTimeUtils.Now());
    }

	/// <summary>
	/// Gets the time span from now to next regen time
	/// </summary>
	public static TimeSpan regenTimeSpan
	{
		get
		{
			if (_instance == null)
			{
				return TimeSpan.Zero;
			}
			return _instance.GetEnergyRegenTimeSpan();
		}
	}

	TimeSpan GetEnergyRegenTimeSpan()
	{
		if (_energyCount >= maxEnergy)
		{
			return TimeSpan.Zero;
		}

		// A default value means no timer has been started, so a fresh full interval begins.
		if (_regenDateTime == default(DateTime))
		{
			_regenDateTime = DateTimeUtils.Now().AddSeconds(_regenSeconds);  
		}

		if (_regenDateTime <= DateTimeUtils.Now())
		{
			// Only one point is added per call, and the reset below measures the next interval
			// from now, so any extra overdue time is dropped.
			AddEnergy(1);
			ResetRegenDateTime();
		}
		
		return DateTimeUtils.GetTimeSpanFromNow(_regenDateTime);
	}

    /// <summary>
	/// Add or reduce energy count.
	/// </summary>
	/// <param name="numEnergiesDiff">Number energies diff.</param>
    public static void DoAddEnergy(int numEnergiesDiff)
    {
        if (_instance != null)
            _instance.AddEnergy(numEnergiesDiff);
    }

    public void AddEnergy(int numEnergiesDiff)
    {
        int lastEnergyCount = _energyCount;
        _energyCount += numEnergiesDiff;

        // The regen clock restarts when a gain goes above max, or when spending takes a full count
        // below max. Example: 10 of 10, spend 1, and the next point is due in 600 s. The count
        // itself is not clamped here.
        if ((numEnergiesDiff > 0 && _energyCount > maxEnergy)
            || (numEnergiesDiff < 0 && lastEnergyCount >= maxEnergy && _energyCount < maxEnergy))
        {
            ResetRegenDateTime();
        }

		OnEnergyChanged();
        WriteEnergy();
    }

    void WriteEnergy()
    {
        PlayerPrefs.SetInt(PREF_ENERGY_COUNT, _energyCount);
    }

    void WriteLastSavedDateTime(DateTime lastSavedDateTime)
    {
        DateTimeUtils.SetPlayerPrefs(PREF_LAST_SAVED_DATE_TIME, lastSavedDateTime);
    }

	public static void ToggleShopUI (bool doShow)
	{
		if (energyShopToggledEvent != null)
			energyShopToggledEvent (doShow, _energyShopItemList);
	}
    
	static List<BaseItem> _energyShopItemList = new List<BaseItem> ();

	public static void HideShopUI ()
	{
		ToggleShopUI (false);
	}

	public static void AskFriendForEnergy ()
	{
		GameFacebookManager.ShowSelectFriendsAskForRequestUI ();
	}
}
