/*
 * Builds a wave of enemy groups from a difficulty value by splitting a difficulty budget among a
 * number of enemy types. For each share, ChooseEnemy draws an enemy whose level fits that share,
 * and an enemy count is derived from the share and the enemy's level. Enemy data is cached in a
 * static list, and the same seed drives every random draw in a call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DifficultyGenerator {
	public const int DIFFICULTY_CAP = 3000;
	private const float LEVEL_MULTIPLIER = 1.5f;
    private static List<EnemyData> _datas = new List<EnemyData>();
    private static bool _inited = false;


	public DifficultyGenerator() {
	}
	
    public static List<EnemyWaveData> GetWaveEnemies(int difficulty, int numType = 1)
    {
        // Loads the enemy table whenever _inited is false.
        if (!_inited)
        {
            _datas = DatabaseManager.GetDatas<EnemyData>();
        }

        int diffSeed = difficulty;
        // The seed uses the full difficulty before it is reduced, so values that wrap to the same
        // budget still draw differently.
        RandomUtils.InitState(diffSeed);

        List<EnemyWaveData> enemiesList = new List<EnemyWaveData>();

        string ret = difficulty + " : s=>" + BuffManager.GetSpeedBuff() + "||h=>" + BuffManager.GetHpBuff() + "||a=>" + BuffManager.GetAttackBuff() + "\n";

        // The budget wraps at 3000 with a floor of 100: 4500 becomes 1500, and 3000 becomes 0 and
        // then 100.
        difficulty %= DIFFICULTY_CAP;

        if (difficulty < 100) {
			difficulty = 100;
		}

        for (int i = 0; i < numType; i++)
        {
            int dif = difficulty;
            if(i != numType-1)
            {
                // Every type except the last takes 20–80% of what remains, and the last takes the
                // rest. For example, a budget of 1500, 2 types and a draw of 0.5 give 750 and 750.
                dif = (int)(difficulty * (0.2f + RandomUtils.Value(diffSeed) * 0.6f));
                difficulty -= dif;
            }

            EnemyData selectedEnemyData = ChooseEnemy(diffSeed, dif);
            // A share with no fitting enemy is dropped, so the list can hold fewer than numType
            // groups or none.
            if (selectedEnemyData == null) continue;

            EnemyWaveData enemies = new EnemyWaveData();
            enemies.enemyData = selectedEnemyData;
            // Count is (share / (level × 1.5) + 1) × spawnRate, truncated. For example, a share of
            // 750, level 50 and spawnRate 1 give 750/75 + 1 = 11.
            enemies.enemyCount = (int)(((float)dif / (float)(selectedEnemyData.level * LEVEL_MULTIPLIER) + 1) * selectedEnemyData.spawnRate);
            enemiesList.Add(enemies);

            ret += difficulty + " :"+ enemies.enemyData.name + " : x" + enemies.enemyCount + "\n";
        }

        return enemiesList;
    }


    private static EnemyData ChooseEnemy(int difficultySeed, int difficulty)
    {
        List<EnemyData> filter = new List<EnemyData>();
        // The share is raised to at least 80, so the level window never collapses.
        if(difficulty < 80) {
        	difficulty = 80;
        }

        for (int i = 0; i < _datas.Count; i++)
        {
            // Keeps non-air enemies whose level lies strictly between difficulty/10 and
            // difficulty/2, using integer division. For example, difficulty 100 allows levels 11
            // to 49.
            if ((_datas[i].level > difficulty / 10) && (_datas[i].level < difficulty / 2) && _datas[i].enemyType != EnemyData.EnemyType.Air)
            {
                filter.Add(_datas[i]);
            }
        }


        if(filter.Count > 0){
            return filter[RandomUtils.Range(difficultySeed, 0, filter.Count)];
        }else{
            Debug.LogError("no enemy generated : " + difficulty);
            return null;
        }
    }

    private void TestThis()
    {
        // Calls include 0 and values far above DIFFICULTY_CAP, which exercise the floor of 100 and
        // the wrap-around.
        GetWaveEnemies(0, 1);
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
