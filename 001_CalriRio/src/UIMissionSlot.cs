/*
 * Shows one entry in the mission list. InitSlot fills the name, the icon and one reward slot per
 * reward under the grid. Clicking accepts the mission through MissionManager, asking first if
 * another dungeon is running. The slot destroys itself when MissionManager reports its mission
 * cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMissionSlot : UIBaseSlot
{
	private static UIMissionSlot _lastSlotSelected = null;

	[SerializeField] protected GameObject _prefabSlotGO;
	[SerializeField] protected UIGrid _grid;
	[SerializeField] protected UISprite _iconSprite;
	[SerializeField] protected UILabel _missionNameLabel;
	[SerializeField] protected Vector3 _slotScale = Vector3.one;

	protected UITexture _iconTexture;
	protected List<UIBaseSlot> _itemSlots = new List<UIBaseSlot>();
	protected bool _isExpanded = false;

	private MissionItem _mission;

	void Awake()
	{
		MissionManager.missionClearedEvent += CompletedCheck;
	}

	void OnDestroy()
	{
		MissionManager.missionClearedEvent -= CompletedCheck;
	}

	/// <summary>
	/// Compares by reference, so only the slot built from the cleared MissionItem instance is
	/// removed.
	/// </summary>
	private void CompletedCheck(MissionItem mission)
	{
		if(_mission == mission)
		{
			Destroy(gameObject);
		}
	}

	public override void InitSlot(BaseItem item)
	{
		DestroySlots();

		// Returns before base.InitSlot, so a non-mission item leaves _item unset and AcceptMission
		// then does nothing.
		if(!(item is MissionItem))
		{
			return;
		}

		base.InitSlot(item);

		transform.localScale = _slotScale;

		_mission = item as MissionItem;
		MissionData data = _mission.data;

		_missionNameLabel.text	= LocalizeUtils.Localize(TermCategory.Mission, data.name);
		
		SetIcon(data);

		GameObject parentGameObject = _grid.gameObject;

		// Spawns a child slot for each reward. A failed spawn, a prefab without UIBaseSlot or a
		// null reward is skipped without stopping the loop.
		for(int i = 0; i < _mission.rewards.Count; ++i)
		{
			GameObject go = NGUITools.AddChild(parentGameObject, _prefabSlotGO);

			if(go == null)
			{
				continue;
			}

			UIBaseSlot slot = go.GetComponent<UIBaseSlot>();

			if(slot == null)
			{
				continue;
			}

			BaseItem reward = _mission.rewards[i];

			if(reward == null)
			{
				continue;
			}

			slot.InitSlot(reward);
		}
	}

	private void DestroySlots()
	{
		for(int i = _itemSlots.Count - 1; i >= 0; --i)
		{
			UIBaseSlot slot = _itemSlots[i];

			_itemSlots.Remove(slot);

			if(slot == null)
			{
				continue;
			}

			Destroy(slot.gameObject);
		}
	}

	/// <summary>
	/// Prefers the atlas sprite and falls back to the UITexture on the same GameObject when the
	/// atlas has no sprite of that name. Null data hides both, and an empty iconName leaves them as
	/// they were.
	/// </summary>
	protected void SetIcon(MissionData missionData)
	{
		if(_iconSprite == null)
		{
			return;
		}

		if(_iconTexture == null)
		{
			_iconTexture = _iconSprite.GetComponent<UITexture>();
		}

		if(missionData == null)
		{
			_iconTexture.enabled = false;
			_iconSprite.enabled = false;
		}
		else if(!string.IsNullOrEmpty(missionData.iconName))
		{
			if(_iconSprite.atlas.GetSprite(missionData.iconName) != null)
			{
				_iconTexture.enabled = false;
				_iconSprite.enabled = true;

				_iconSprite.spriteName = missionData.iconName;
			}
			else
			{
				_iconTexture.enabled = true;
				_iconSprite.enabled = false;

				_iconTexture.mainTexture = missionData.iconTexture;
			}
		}
	}

	private void OnClick()
	{
		_lastSlotSelected = this;
		OnAcceptMissionClick();
	}

	public void OnAcceptMissionClick()
	{
		if(MissionManager.onMission == true)
		{
			Message message = new Message();
			message.title = LocalizeUtils.Localize(TermCategory.Message, "Abort Dungeon");
			message.content = LocalizeUtils.Localize(TermCategory.Message, "Are you sure to abort current dungeon?");
			message.confirmCallback = SwitchMission;
			message.confirmButtonText = I2.Loc.ScriptLocalization.Button.Abort;
			message.Show();
		}
		else
		{
			AcceptMission();
		}
	}

	/// <summary>
	/// Clearing first fires missionClearedEvent for the old mission and sends the player home; only
	/// then is the new mission set active.
	/// </summary>
	private void SwitchMission()
	{
		MissionManager.ClearMissionToHome();
		AcceptMission();
	}

	private void AcceptMission()
	{
		if(_item == null)
		{
			return;
		}

		MissionItem mission = _item as MissionItem;

		if(mission == null)
		{
			return;
		}

		MissionManager.SetActiveMission(mission);
	}
}
