/*
 * Spawns air enemy waves from one of four points on the axes around the map centre. When the base
 * class allows a new wave, GenerateNewWave picks a random side for the whole wave. GenerateWave
 * then recomputes difficulty from the map and wave numbers, gets the enemy groups and starts one
 * coroutine for each group in the first half of the list. Each coroutine spreads its group's
 * spawns evenly over the wave duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class AirWaveManager : WaveManager
{
	#region Public Properties

	[FormerlySerializedAs("spawnRadius")]
	[SerializeField] protected float _spawnRadius = 30.0f;

	#endregion

	#region Private Properties


	private Vector3 _waveSpawnPos;
	#endregion


	protected override void OnEnable ()
	{
	}

	/// <summary>
	/// Sets the max wave.
	/// </summary>
	/// <param name="w">Max wave count.</param>
	public void SetMaxWave(int w)
	{
		WaveManager.maxWaves = w;
	}

	protected override bool GenerateNewWave ()
	{
		if (!base.GenerateNewWave())
		{
			return false;
		}

		// The roll falls into four bands of a quarter each; for example, 0.6 lands in (0.5, 0.75]
		// and gives the -Z side.
		float v = Random.value;
		if (v > 0.75f) {
			_waveSpawnPos = new Vector3(0, 0, _spawnRadius);
		} else if (v > 0.5f) {
			_waveSpawnPos = new Vector3(0, 0, -_spawnRadius);
		} else if (v > 0.25f) {
			_waveSpawnPos = new Vector3(_spawnRadius, 0, 0);
		} else {
			_waveSpawnPos = new Vector3(-_spawnRadius, 0, 0);
		}

		return true;
	}

	public override void GenerateWave(int difficulty)
	{
		// The passed difficulty is overwritten. Map ids are offset by 200 and the wave number is
		// halved by integer division, so waves 4 and 5 both use step 2.
		difficulty = DifficultyOverTime.GetDifficulty(HometownManager.currentMapId - 200, WaveManager.currentWave / 2);

		// (currentWave - 1) % 3 + 1 cycles through 1, 2, 3; wave 4 gives 1 and wave 5 gives 2.
		List<EnemyWaveData> list = WhaleDifficulty.GetWaveEnemies(difficulty, (WaveManager.currentWave -1) % 3 + 1);

		// Integer halving: with 5 groups, only indexes 0 and 1 start.
		for (int i = 0; i < list.Count / 2; i++) {
			StartCoroutine(GenerateWaveCoroutine(list[i]));
		}
	}

	protected override IEnumerator GenerateWaveCoroutine (EnemyWaveData ewData)
	{
		for (int i = 0; i < ewData.enemyCount; i++) {
			// Each spawn waits waveDuration / enemyCount, so 10 s and 4 enemies gives one spawn
			// every 2.5 s. A count of zero skips the loop and never divides.
			yield return new WaitForSeconds(_waveDuration / ewData.enemyCount);
			SpawnEnemy(ewData.enemyData);
		}
	}

	void SpawnEnemy (EnemyData ed)
	{
		Vector3 pos = Random.insideUnitCircle * 4f;
		// insideUnitCircle gives X/Y, so Y is moved into Z to lay the 4-unit scatter flat, and
		// then the height is fixed at -5.
		pos.z = pos.y;
		pos.y = -5;

		pos += _waveSpawnPos;
		EnemyGenerator.SpawnEnemy(ed, pos, 0, 0);
	}

}
