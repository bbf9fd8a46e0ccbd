using UnityEngine;

public static class GameSpeedManager
{
	public const float NORMAL_SPEED = 1f;

	/// <summary>
	/// Back to normal speed, e.g. after a sped-up battle.
	/// </summary>
	public static void ResetGameSpeed()
	{
		Time.timeScale = NORMAL_SPEED;
	}
}
