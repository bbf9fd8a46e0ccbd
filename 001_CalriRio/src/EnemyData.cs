using UnityEngine;

public class EnemyData : Data
{
	public enum EnemyType
	{
		Ground,
		Air
	}

	public EnemyType enemyType;
	public int level;
	public float spawnRate;
	public int maxHP;
	public int attackPower;
	/// <summary>
	/// Seconds to walk one waypoint step: below 1 reads Fast, above 1.25 Slow.
	/// </summary>
	public float moveSeconds;
	public bool visibleInAlmanc;
	public string feature;
	public string description;
	public Texture iconTexture;
	public GameObject prefab;
}
