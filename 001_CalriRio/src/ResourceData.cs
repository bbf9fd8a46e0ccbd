public class ResourceData : Data
{
	public enum ResourceType
	{
		Wood,
		Metal,
		Stone
	}

	public ResourceType type;
	/// <summary>
	/// Price of one unit.
	/// </summary>
	public Currency cost;
}
