/// <summary>
/// Pairs an enemy's data with an unlocked flag so the enemy can fill an almanac slot as an Item;
/// ToggleUnlocked sets the flag.
/// </summary>
public class AlmanacEntry : Item
{
    public EnemyData data;

    public bool isUnlocked { get; private set; }

    public AlmanacEntry(EnemyData data, bool isUnlocked)
    {
        this.data = data;
        ToggleUnlocked(isUnlocked);
    }

    public void ToggleUnlocked(bool isUnlocked)
    {
        this.isUnlocked = isUnlocked;
    }
}
