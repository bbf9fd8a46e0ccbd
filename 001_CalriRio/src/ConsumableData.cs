/// <summary>
/// A consumable table row; type is its key in ConsumableDatabase.
/// </summary>
public class ConsumableData : Data
{
	public ConsumableType type;
}
