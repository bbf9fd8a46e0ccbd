/*
 * Shows the countdown for an upcoming entry and refreshes its label every second while enabled.
 */
using UnityEngine;
using I2.Loc;

public class UIUpcomingMissionSlot : UIBaseSlot
{
	[SerializeField] private UILabel _timerLabel;

	void OnEnable()
	{
		InvokeRepeating("UpdateTimer", 0, 1);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	public override void InitSlot(BaseItem item)
	{
		base.InitSlot(item);

		gameObject.name = gameObject.name + Random.Range(0, 1000);
	}

	private void UpdateTimer()
	{
		UpcomingMissionItem mission = _item as UpcomingMissionItem;

		if(mission == null)
		{
			return;
		}

		// Once expired, the slot removes itself, and MissionManager replaces the entry with a
		// random mission announced as a new item.
		if(mission.hasExpired == true)
		{
			Destroy(gameObject);
			MissionManager.ClearMissionItem(_item);
		}
		else
		{
			_timerLabel.text = LocalizeUtils.LocalizeFormat(TermCategory.Mission, "New Dungeon in {0}", DateTimeUtils.TimeSpanToString(mission.timeSpan));
		}
	}
}
