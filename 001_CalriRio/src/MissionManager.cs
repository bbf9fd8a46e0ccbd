/*
 * Keeps the dungeon entries shown in the mission list and saves them to PlayerPrefs as mission ids
 * and expiry times. Each entry is either an available mission or an upcoming placeholder that
 * becomes a random mission once its time passes. Init loads the entries and tops them up to two,
 * and ClearMissionItem swaps a cleared entry for one of the other kind. Selecting or clearing the
 * active mission changes the WorldManager scene and raises the panel toggle events.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public static class MissionManager
{
	public static UnityAction<List<BaseItem>, bool> missionInitializedEvent;
	public static UnityAction<BaseItem> newItemCreatedEvent;
	public static UnityAction<bool> missionToggledEvent;
	public static UnityAction<bool> missionDetailToggleEvent;

	public static UnityAction<MissionItem> missionSelectEvent;
	public static UnityAction<MissionItem> missionClearedEvent;

	public static MissionItem selectedMission { get; private set; }
	public static bool onMission { get { return selectedMission != null; } }

	/// <summary>
	/// Only GenerateMission adds here, so every element is a MissionItem; WriteActiveMission relies
	/// on that when it casts.
	/// </summary>
	private static List<BaseItem> _availableMissionList = new List<BaseItem>();
	private static List<BaseItem> _upcomingMissionList = new List<BaseItem>();

	private const string PREF_AVAILABLE_MISSIONS = "AvailableMissions";
	private const string PREF_UPCOMING_MISSION_DATE_TIMES = "UpcomingMissionsDateTime";

	/// <summary>
	/// A static constructor runs on first use of the class, so notification scheduling is hooked up
	/// only once something has touched MissionManager.
	/// </summary>
	static MissionManager()
	{
		NotificationLocalManager.scheduleNotificationsStartedEvent += ScheduleNotification;
	}

	/// <summary>
	/// Schedules one notification per upcoming entry, due when that entry expires; the seconds from
	/// now are truncated to a long.
	/// </summary>
	private static void ScheduleNotification()
	{
		foreach(BaseItem item in _upcomingMissionList)
		{
			UpcomingMissionItem upcomingMission = item as UpcomingMissionItem;

			if(upcomingMission != null)
			{
				float time = DateTimeUtils.GetSecondsFromNow(upcomingMission.expirationDateTime);

				NotificationLocalManager.ScheduleDelayedNotification("A new dungeon is available to challenge!", (long) time, "notification.wav", 3);
			}
		}
	}

	public static void Init()
	{
		List<BaseItem> initializeItems = new List<BaseItem>();

		int[] missionIds = PlayerPrefsX.GetIntArray(PREF_AVAILABLE_MISSIONS);

		_availableMissionList.Clear();

		if(missionIds != null && missionIds.Length > 0)
		{
			foreach(int missionId in missionIds)
			{
				// Caps available missions at two. An unknown id logs an error and adds nothing, so
				// it doesn't count toward the cap.
				if(_availableMissionList.Count >= 2)
				{
					break;
				}

				GenerateMission(missionId);
			}
		}

		initializeItems.AddRange(_availableMissionList);

		bool isMissionDirty = false;
		bool isUpcomingDirty = false;

		_upcomingMissionList.Clear();

		if(PlayerPrefs.HasKey(PREF_UPCOMING_MISSION_DATE_TIMES))
		{
			DateTime[] upcomingDateTimeValues = DateTimeUtils.GetPlayerPrefsX(PREF_UPCOMING_MISSION_DATE_TIMES);

			foreach(DateTime upcomingDateTime in upcomingDateTimeValues)
			{
				// Example: stored ids [5] and stored times [past, future]. Mission 5 gives one
				// available entry, and the past time adds a random mission, making two. The future
				// time then hits this cap and is dropped, and the later write saves an empty
				// upcoming list.
				if(_upcomingMissionList.Count + _availableMissionList.Count >= 2)
				{
					break;
				}

				if(DateTimeUtils.IsPast(upcomingDateTime))
				{
					GenerateRandomMission();
					
					isMissionDirty = true;
				}
				else
				{
					GenerateUpcomingMission(upcomingDateTime);
				}

				isUpcomingDirty = true;
			}
		}

		// Appends only the missions made from expired times. initializeItems already holds the
		// stored missions, so the range starts at that count: with one stored mission and one
		// converted time, this is GetRange(1, 1).
		initializeItems.AddRange(_availableMissionList.GetRange(initializeItems.Count, _availableMissionList.Count - initializeItems.Count));
		initializeItems.AddRange(_upcomingMissionList);

		// Generate a new dungeon entry immediately if the result dungeon entry count is less than minimum dungeon entry count
		// This can be happened when a player first downloaded the game or cleared a dungeon.
		if(initializeItems.Count < 2)
		{
			// Adds one upcoming entry per missing slot; with nothing stored, two entries are made,
			// expiring six and twelve hours from now.
			for(int i = 2 - initializeItems.Count; i > 0; i--)
			{
				UpcomingMissionItem upcomingMission = GenerateUpcomingMission();
				
				if(upcomingMission == null)
				{
					continue;
				}
				
				initializeItems.Add(upcomingMission);
				isUpcomingDirty = true;
			}
		}

		if(isMissionDirty)
		{
			WriteActiveMission();
		}
		
		if(isUpcomingDirty)
		{
			WriteUpcomingMission();
		}

		if(missionInitializedEvent != null && initializeItems.Count > 0)
		{
			missionInitializedEvent(initializeItems, true);
		}
	}

	/// <summary>
	/// When the database returns nothing, this logs an error and adds no entry. Only
	/// ClearMissionItem passes fireEvent, so Init raises no per-item events.
	/// </summary>
	private static void GenerateRandomMission(bool fireEvent = false)
	{
		MissionData data = MissionDatabase.GetRandomData();

		if(data == null)
		{
			Debug.LogError("MissionManager:GenerateMission - Failed to generate mission!");
			return;
		}

		MissionItem mission = GenerateMission(data);

		if(fireEvent && mission != null)
		{
			FireNewItemCreatedEvent(mission);
		}
	}

	private static MissionItem GenerateMission(int missionId)
	{
		MissionData data = MissionDatabase.GetDataById(missionId);

		if(data == null)
		{
			Debug.LogErrorFormat("MissionManager:GenerateMission - Failed to generate mission because missionId:{0} is not valid!", missionId);
			return null;
		}

		return GenerateMission(data);
	}

	private static MissionItem GenerateMission(MissionData data)
	{
		MissionItem result = new MissionItem(data);
		
		_availableMissionList.Add(result);

		return result;
	}

	private static UpcomingMissionItem GenerateUpcomingMission(bool fireEvent = false)
	{
		double secsInSixHours = 21600d;
		// Spaces expiries six hours apart by list position: with one upcoming entry already
		// listed, the new one expires twelve hours from now.
		DateTime dateTime = DateTimeUtils.Now().AddSeconds(secsInSixHours * (_upcomingMissionList.Count + 1));
		UpcomingMissionItem result = GenerateUpcomingMission(dateTime);

		if(fireEvent && result != null)
		{
			FireNewItemCreatedEvent(result);
		}

		return result;
	}

	private static UpcomingMissionItem GenerateUpcomingMission(DateTime expirationDateTime)
	{
		UpcomingMissionItem result = new UpcomingMissionItem(expirationDateTime);
		
		_upcomingMissionList.Add(result);

		return result;
	}

	private static void FireNewItemCreatedEvent(BaseItem item)
	{
		if(item != null && newItemCreatedEvent != null)
		{
			newItemCreatedEvent(item);
		}
	}

	private static void WriteActiveMission()
	{
		int[] missionIds = new int[_availableMissionList.Count];

		for(int i = 0, count = _availableMissionList.Count; i < count; ++i)
		{
			MissionItem m = _availableMissionList[i] as MissionItem;
			missionIds[i] = m.data.id;
		}

		PlayerPrefsX.SetIntArray(PREF_AVAILABLE_MISSIONS, missionIds);
	}

	private static void WriteUpcomingMission()
	{
		DateTime[] upcomingDateTimeValues = new DateTime[_upcomingMissionList.Count];

		for(int i = 0, count = _upcomingMissionList.Count; i < count; ++i)
		{
			UpcomingMissionItem m = _upcomingMissionList[i] as UpcomingMissionItem;
			upcomingDateTimeValues[i] = m.expirationDateTime;
		}

		DateTimeUtils.SetPlayerPrefsX(PREF_UPCOMING_MISSION_DATE_TIMES, upcomingDateTimeValues);
	}

	public static void SetMissionComplete(bool isSuccess = true)
	{
		if(selectedMission != null)
		{
			// Progress is 3 on success and 0 on failure. Without an active mission, nothing is
			// recorded or sent to analytics.
			selectedMission.SetProgress(isSuccess == true ? 3 : 0);

			GameAnalyticsManager.CompleteDungeonEvent(selectedMission.data.name, isSuccess, HometownManager.currentMapId);
		}
	}

	/// <summary>
	/// Listeners of missionSelectEvent, such as the detail panel, are filled before the scene
	/// change and before the detail panel is shown.
	/// </summary>
	public static void SetActiveMission(MissionItem mission)
	{
		selectedMission = mission;

		if(missionSelectEvent != null)
		{
			missionSelectEvent(selectedMission);
		}

		WorldManager.GoToDungeon();
		ToggleSelectMission(false);
		ToggleMissionDetail();
	}

	public static void ClearMissionToHome()
	{
		ClearMission();
		WorldManager.GoHome();
	}

	public static void ClearMissionToGoldRush()
	{
		ClearMission();
		WorldManager.GoToGoldRush();
	}

	/// <summary>
	/// selectedMission is nulled only after ClearMissionItem, so missionClearedEvent still receives
	/// the finished mission.
	/// </summary>
	private static void ClearMission()
	{
		ToggleMissionDetail(false);
		ClearMissionItem(selectedMission);
		selectedMission = null;
	}

	/// <summary>
	/// Swaps a cleared entry for one of the other kind: a finished mission becomes an upcoming
	/// entry, and an expired upcoming entry becomes a random mission, announced by
	/// newItemCreatedEvent. Both lists are written afterwards in every case, even for a null item.
	/// </summary>
	public static void ClearMissionItem(BaseItem item)
	{
		if(item is MissionItem)
		{
			if(_availableMissionList.Contains(item))
			{
				_availableMissionList.Remove(item);
			}

			if(missionClearedEvent != null)
			{
				missionClearedEvent(item as MissionItem);
			}

			GenerateUpcomingMission(true);
		}
		else if(item is UpcomingMissionItem)
		{
			if(_upcomingMissionList.Contains(item))
			{
				_upcomingMissionList.Remove(item);
			}

			GenerateRandomMission(true);
		}

		WriteActiveMission();
		WriteUpcomingMission();
	}

	// Call this method instead of calling the StateManager.Set() for UIMissions
	public static void ToggleSelectMission(bool isShown = true)
	{
		StateManager.Set(isShown == true ? State.MissionSelect : State.Lobby);
		
		if(missionToggledEvent != null)
		{
			missionToggledEvent(isShown);
		}

		UIMainMenu.HideSidePanel();
	}

	public static void ToggleMissionDetail(bool isShown = true)
	{
		if(isShown)
		{
			HometownManager.ToggleMapUnlocking(false, false);
		}

		if(missionDetailToggleEvent != null)
		{
			missionDetailToggleEvent(isShown);
		}
	}
}
