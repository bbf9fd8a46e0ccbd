/// <summary>
/// A gadget the home campaign gives once unlockMapCount maps are open; name names its prefab.
/// </summary>
public class GadgetData : Data
{
	public int unlockMapCount;
	public int energy;
	public int startingCoin;
}
