/*
 * Shows the name, icon and localized description of the selected mission, reusing UIMissionSlot's
 * label and icon handling. It fills itself on missionSelectEvent and shows or hides on
 * missionDetailToggleEvent.
 */
using UnityEngine;

public class UIMissionDetails : UIMissionSlot
{
	[SerializeField] private GameObject _panelGO;
	[SerializeField] private UILabel _descriptionLabel;

	private void Awake()
	{
		MissionManager.missionSelectEvent += Init;
		MissionManager.missionDetailToggleEvent += Toggle;
	}

	private void OnDestroy()
	{
		MissionManager.missionSelectEvent -= Init;
		MissionManager.missionDetailToggleEvent -= Toggle;
	}

	private void Init(MissionItem mission)
	{
		if(mission == null)
		{
			return;
		}

		MissionData data = mission.data;

		_missionNameLabel.text	= LocalizeUtils.Localize(TermCategory.Mission, data.name);
		
		SetIcon(data);

		if(_descriptionLabel != null)
		{
			_descriptionLabel.text = LocalizeUtils.Localize(TermCategory.Mission, mission.data.description);
		}
	}

	private void Toggle(bool doShow = true)
	{
		// Falls back to this component's own GameObject when no panel is assigned.
		if(_panelGO == null)
		{
			_panelGO = gameObject;
		}

		_panelGO.SetActive(doShow);
	}

	/// <summary>
	/// With a dungeon running, asks for confirmation before clearing it and going home; otherwise
	/// clears straight away.
	/// </summary>
	public void OnAbortMissionClick()
	{
		if(MissionManager.onMission == true)
		{
			Message message = new Message();
			message.title = LocalizeUtils.Localize(TermCategory.Message, "Abort Dungeon");
			message.content = LocalizeUtils.Localize(TermCategory.Message, "Are you sure to abort current dungeon?");
			message.confirmCallback = MissionManager.ClearMissionToHome;
			message.confirmButtonText = I2.Loc.ScriptLocalization.Button.Abort;
			message.Show();
		}
		else
		{
			MissionManager.ClearMissionToHome();
		}
	}
}
