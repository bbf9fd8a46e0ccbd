using UnityEngine;

/// <summary>
/// Game time of the player's last in-game action (building a tower), from which idle time is told.
/// </summary>
public static class InGameNoActionChecker
{
	public static float lastActionTime { get; private set; }

	public static void OnBuildTower()
	{
		lastActionTime = Time.time;
	}
}
