/*
 * Runs the mission list panel. It builds a slot for each entry from missionInitializedEvent and
 * newItemCreatedEvent, using the mission prefab for a MissionItem and the upcoming prefab for
 * anything else.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using EC;
using I2.Loc;

public class UIMissions : UIGroupItemSlot
{
	[SerializeField] private GameObject _upcomingMissionPrefab;

	private void Awake()
	{
		MissionManager.missionInitializedEvent += Init;
		MissionManager.missionToggledEvent		 += Toggle;
		MissionManager.newItemCreatedEvent		+= AddNewSlot;
	}

	private void Start()
	{
		// Awake has already subscribed, so the initial list raised by MissionManager.Init reaches
		// this panel.
		MissionManager.Init();
	}

	private void OnDestroy()
	{
		MissionManager.missionInitializedEvent -= Init;
		MissionManager.missionToggledEvent		 -= Toggle;
		MissionManager.newItemCreatedEvent		-= AddNewSlot;
	}

	protected override void Init(List<BaseItem> items, bool resetView)
	{
		for(int i = 0, len = items.Count; i < len; ++i)
		{
			AddNewSlot(items[i]);
		}

		RepositionGrid();
		ResetScrollViewPosition();
	}

	private void AddNewSlot(BaseItem item)
	{
		UIBaseSlot slot = null;

		MissionItem mission = item as MissionItem;

		if(mission != null)
		{
			slot = GenerateMissionSlot();
		}
		else
		{
			slot = GenerateUpcomingMissionSlot();
		}

		if(slot == null)
		{
			return;
		}
		
		slot.InitSlot(item);
		slot.Toggle();

		RepositionGrid();
	}

	/// <summary>
	/// Repositions one frame later so newly added children are included. Each call starts its own
	/// coroutine, so Init's loop can queue several repositions.
	/// </summary>
	protected override void RepositionGrid()
	{
		StartCoroutine(ResetGridCoroutine());
	}

	private IEnumerator ResetGridCoroutine()
	{
		yield return null;
		
		_grid.Reposition();
	}

	private UIBaseSlot GenerateMissionSlot()
	{
		GameObject go = NGUITools.AddChild(_grid.gameObject, _slotPrefab);
		UIBaseSlot slot = go.GetComponent<UIBaseSlot>();

		return slot;
	}
	
	private UIBaseSlot GenerateUpcomingMissionSlot()
	{
		GameObject go = NGUITools.AddChild(_grid.gameObject, _upcomingMissionPrefab);
		UIBaseSlot slot = go.GetComponent<UIBaseSlot>();

		return slot;
	}

	protected override void Toggle(bool isShown = true)
	{
		base.Toggle(isShown);

		if(isShown)
		{
			RepositionGrid();
			ResetScrollViewPosition();
		}
	}

	// Override, no using of StateManager
	public override void OnBackClick()
	{
		// Hides the list through MissionManager, which sets the Lobby state and raises
		// missionToggledEvent.
		MissionManager.ToggleSelectMission(false);
	}
}
