/*
 * Builds enemy waves for a difficulty. The difficulty is wrapped at DIFFICULTY_CAP and floored at
 * 100, then split into numType shares; for each share, an Air enemy whose level fits the share is
 * picked and given a count. RandomUtils is reseeded from the raw difficulty at the start of each
 * call. Enemy data comes from DatabaseManager into a static list that ChooseEnemy searches.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhaleDifficulty
{
	/// <summary>
	/// Difficulties wrap modulo this value, so 3500 plays as 500.
	/// </summary>
	public const int DIFFICULTY_CAP = 3000;
	
	/// <summary>
	/// Scales each enemy level in the count formula: a higher value gives fewer enemies per share.
	/// </summary>
	const float LEVEL_MULTIPLIER = 1.5f;
	
	static List<EnemyData> _datas = new List<EnemyData>();
	static bool _inited = false;
	
	public static List<EnemyWaveData> GetWaveEnemies(int difficulty, int numType = 1)
	{
		if (!_inited) _datas = DatabaseManager.GetDatas<EnemyData>();
		
		// Taken before wrapping and flooring, so 500 and 3500 get different seeds.
		int seed = difficulty;
		
		RandomUtils.InitState(seed);
		
		var enemies = new List<EnemyWaveData>();
		
		var debugString = difficulty + " : s=>" + BuffManager.GetSpeedBuff() + "||h=>" + BuffManager.GetHpBuff() + "||a=>" + BuffManager.GetAttackBuff() + "\n";
		
		difficulty %= DIFFICULTY_CAP;
		// Example: 0 becomes 100, 3100 wraps to 100, and 3500 wraps to 500.
		if (difficulty < 100) difficulty = 100;
		
		for (int i = 0; i < numType; i++)
		{
			// Check how much amount of difficulty should be assigned for this enemy
			int currentDif = difficulty;
			// Every type but the last takes difficulty times 0.2 plus 0.6 times a random value,
			// and the last takes what remains; e.g. 1000 remaining and a value of 0.5 gives 500
			// and leaves 500.
			if (i != numType - 1)
			{
				// If only 1 type, don't need to decrease it
				currentDif = (int) (difficulty * (0.2f + RandomUtils.Value(seed) * 0.6f));
				difficulty -= currentDif;
			}
		
			// Choose enemy to generate
			var enemyData = ChooseEnemy(seed, currentDif);
			// A share with no Air enemy in its level window adds no wave.
			if (enemyData == null) continue;
			
			// Set data
			var enemyWave = new EnemyWaveData();
			enemyWave.enemyData = enemyData;
			// Example: share 300, level 20, spawnRate 1 gives 300 / 30 = 10, plus 1, so 11
			// enemies.
			enemyWave.enemyCount = (int) ((currentDif / (enemyData.level * LEVEL_MULTIPLIER) + 1) * enemyData.spawnRate);
			
			enemies.Add(enemyWave);
		
			debugString += difficulty + " :" + enemyWave.enemyData.name + " : x" + enemyWave.enemyCount + "\n";
		}
		
        return enemies;
	}
	
	static EnemyData ChooseEnemy(int difficultySeed, int difficulty)
	{
		List<EnemyData> enemyDataList = new List<EnemyData>();
		
		// Shares below 80 are raised to 80 before the level window is computed.
		if (difficulty < 80) difficulty = 80;
		
		for (int i = 0; i < _datas.Count; ++i)
		{
			// Integer bounds: a share of 300 accepts levels 31 to 149, and a share of 80 accepts
			// levels 9 to 39.
			if (_datas[i].level > difficulty/10 && _datas[i].level < difficulty/2)
			{
				if (_datas[i].enemyType == EnemyData.EnemyType.Air)
					enemyDataList.Add(_datas[i]);
			}
		}
		
		if (enemyDataList.Count > 0)
			return enemyDataList[RandomUtils.Range(difficultySeed, 0, enemyDataList.Count)];
		else
		{
			Debug.LogError("no enemy generated : " + difficulty);
			return null;
		}
	}
	
	/// <summary>
	/// Calls the generator over a spread of difficulties and type counts; nothing is checked or
	/// returned.
	/// </summary>
	void TestThis()
	{
		GetWaveEnemies(0);
		GetWaveEnemies(0, 2);
		GetWaveEnemies(0, 3);
		
		GetWaveEnemies(100);
		GetWaveEnemies(100, 2);
		GetWaveEnemies(100, 3);
		
		GetWaveEnemies(150);
		GetWaveEnemies(150, 2);
		GetWaveEnemies(150, 3);
		
		GetWaveEnemies(200);
		GetWaveEnemies(300, 2);
		GetWaveEnemies(400, 3);
		
		GetWaveEnemies(400);
		
		GetWaveEnemies(1500);
		GetWaveEnemies(1500, 2);
		GetWaveEnemies(1500, 3);
		
		GetWaveEnemies(2500);
		GetWaveEnemies(2500, 2);
		GetWaveEnemies(2500, 3);
		
		GetWaveEnemies(3500);
		GetWaveEnemies(3500, 2);
		GetWaveEnemies(3500, 3);

		GetWaveEnemies(4500);
		GetWaveEnemies(4500, 2);
		GetWaveEnemies(4500, 3);
		
		GetWaveEnemies(15000);
		GetWaveEnemies(15000, 2);
		GetWaveEnemies(15000, 3);
		
		GetWaveEnemies(25500);
		GetWaveEnemies(25500, 2);
		GetWaveEnemies(25500, 3);
		
		GetWaveEnemies(35500);
		GetWaveEnemies(35500, 2);
		GetWaveEnemies(35500, 3);
		
		GetWaveEnemies(42500);
		GetWaveEnemies(42500, 2);
		GetWaveEnemies(42500, 3);
	}
}
