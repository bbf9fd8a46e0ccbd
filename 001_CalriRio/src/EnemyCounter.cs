/*
 * Counts kills for the current game; every change, including a reset to 0, raises
 * killCountChangedEvent with the new count.
 */
using UnityEngine.Events;

/// <summary>
/// Enemies killed in the current game.
/// </summary>
public static class EnemyCounter
{
	public static int killCount { get; private set; }

	public static event UnityAction<int> killCountChangedEvent;

	public static void AddKill ()
	{
		SetKillCount (killCount + 1);
	}

	public static void ResetKillCount ()
	{
		SetKillCount (0);
	}

	private static void SetKillCount (int count)
	{
		killCount = count;
		if (killCountChangedEvent != null) {
			killCountChangedEvent (count);
		}
	}
}
