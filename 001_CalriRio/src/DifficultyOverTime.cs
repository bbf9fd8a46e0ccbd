using UnityEngine;

/// <summary>
/// Difficulty budget of a wave from a level (a difficulty setting or a map id) and a step (the
/// wave): it grows with both. Levels below 0 count as 0.
/// </summary>
public static class DifficultyOverTime
{
	private const int BASE_DIFFICULTY = 100;
	private const int DIFFICULTY_PER_LEVEL = 10;
	private const int DIFFICULTY_PER_STEP = 40;

	/// <summary>
	/// Level 5 at step 3 gives 100 + 50 + 120 = 270.
	/// </summary>
	public static int GetDifficulty(int level, int step)
	{
		return BASE_DIFFICULTY + Mathf.Max(0, level) * DIFFICULTY_PER_LEVEL + step * DIFFICULTY_PER_STEP;
	}
}
