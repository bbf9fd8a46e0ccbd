using System.Collections.Generic;

/// <summary>
/// Build-cost buffs per card group, as a percentage of the price (0 or less: no buff).
/// </summary>
public static class MasterCardManager
{
	private static Dictionary<int, float> _buffs = new Dictionary<int, float> ();

	public static void SetBuff (int group, float percentage)
	{
		_buffs [group] = percentage;
	}

	public static float GetBuffAmount (int group)
	{
		float buff;
		return _buffs.TryGetValue (group, out buff) ? buff : 0f;
	}
}
