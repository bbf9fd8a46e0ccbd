public class WorldData : Data
{
	public WorldType worldType;
	public int maxLevel;
	/// <summary>
	/// Stars a map needs before the next one opens.
	/// </summary>
	public int requiredStars;
}
