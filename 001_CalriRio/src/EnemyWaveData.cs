/// <summary>
/// One enemy kind of a wave and how many of it spawn.
/// </summary>
public class EnemyWaveData
{
	public EnemyData enemyData;
	public int enemyCount;
}
