// Stand-in for the KTPlay SDK: the community service's delegates; the host or a test plays the service's side.
using UnityEngine;

public static class KTPlay
{
	public delegate void KTPlayAvailabilityChangedDelegate(bool isEnabled);
	public delegate void KTPlayActivityStatusDelegate(bool hasNewActivities);
	public delegate void KTPlayDelegate();
	public delegate void KTPlayRewardsDelegate(KTPlayReward reward);

	static bool _isEnabled;
	static KTPlayAvailabilityChangedDelegate _availabilityChanged;
	static KTPlayActivityStatusDelegate _activityStatusChanged;
	static KTPlayDelegate _viewDidAppear, _viewDidDisappear, _soundStart, _soundStop;
	static KTPlayRewardsDelegate _didDispatchRewards;

	public static string preferredLanguage { get; private set; }
	public static string alternateLanguage { get; private set; }

	public static bool IsEnabled() => _isEnabled;

	public static void SetAvailabilityChangedDelegate(KTPlayAvailabilityChangedDelegate d) { _availabilityChanged = d; }
	public static void SetActivityStatusChangedDelegate(KTPlayActivityStatusDelegate d) { _activityStatusChanged = d; }
	public static void SetViewDidAppearDelegate(KTPlayDelegate d) { _viewDidAppear = d; }
	public static void SetViewDidDisappearDelegate(KTPlayDelegate d) { _viewDidDisappear = d; }
	public static void SetSoundStartDelegate(KTPlayDelegate d) { _soundStart = d; }
	public static void SetSoundStopDelegate(KTPlayDelegate d) { _soundStop = d; }
	public static void SetDidDispatchRewardsDelegate(KTPlayRewardsDelegate d) { _didDispatchRewards = d; }

	public static void SetLanguage(string preferredLanguage, string alternateLanguage)
	{
		KTPlay.preferredLanguage = preferredLanguage;
		KTPlay.alternateLanguage = alternateLanguage;
		Debug.LogFormat("KTPlay:SetLanguage - {0} ({1})", preferredLanguage, alternateLanguage);
	}

	#region The service's side (stand-in only)
	public static void SetAvailability(bool isEnabled)
	{
		_isEnabled = isEnabled;
		if (_availabilityChanged != null) _availabilityChanged(isEnabled);
	}

	// Opens or closes the community view; sound plays while it is open.
	public static void SetViewShown(bool shown)
	{
		KTPlayDelegate view = shown ? _viewDidAppear : _viewDidDisappear, sound = shown ? _soundStart : _soundStop;
		if (view != null) view();
		if (sound != null) sound();
	}

	public static void DispatchRewards(KTPlayReward reward)
	{
		if (_didDispatchRewards != null) _didDispatchRewards(reward);
	}
	#endregion
}
