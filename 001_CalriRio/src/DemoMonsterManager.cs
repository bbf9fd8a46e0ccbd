/*
 * Adds extra enemies to waves via the wave-change event, subscribed from Awake to OnDestroy: one
 * plane each wave above 10, and dragons at waves 14 and 18.
 */
using UnityEngine;

public class DemoMonsterManager: MonoBehaviour {
	
	private const int DRAGON_ID = 18;
	private const int PLANE_ID = 16;

	private void Awake() {
		WaveManager.waveChangedEvent += CheckWave;
	}

	private void OnDestroy() {
		WaveManager.waveChangedEvent -= CheckWave;
	}

	private static void CheckWave(int waveNum, int maxWaves) {
		if ( waveNum > 10 ) {
			EnemyGenerator.SpawnEnemy(EnemyDatabase.GetData(PLANE_ID), new Vector3(10f, 10.5f, 15f));	
		}

		if ( waveNum == 14 ) {
			EnemyGenerator.SpawnEnemy(EnemyDatabase.GetData(DRAGON_ID), new Vector3(0f, 8.5f, -20f));
		}

		// The dragon id, 18, is used here as a wave number.
		if ( waveNum == DRAGON_ID ) {
			EnemyGenerator.SpawnEnemy(EnemyDatabase.GetData(DRAGON_ID), new Vector3(0f, 12.5f, 15f));
		}
	}
}
