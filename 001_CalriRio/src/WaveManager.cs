using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the waves of a battle. Each wave's enemies come from DifficultyGenerator at
/// DifficultyController's budget for that wave and leave the spawn points spread over the wave's
/// duration. The battle is won once the last wave has no enemy left, with stars from the house's
/// hit points, and lost with 0 stars when the house falls.
/// </summary>
public class WaveManager : MonoBehaviour
{
	#region Properties
	private const float WAVE_BREAK = 2f;

	public static WaveManager instance { get; set; }
	public static int currentWave { get; private set; }
	public static int maxWaves { get; set; }

	/// <summary>
	/// (wave, maxWaves), raised as each wave starts.
	/// </summary>
	public static event UnityAction<int, int> waveChangedEvent;

	[SerializeField] protected float _waveDuration = 10f;
	[SerializeField] private int _maxWaves = 5;
	#endregion

	#region Methods
	public static void SetInstance(WaveManager waveManager)
	{
		instance = waveManager;
	}

	/// <summary>
	/// Enemies of the current map's waves, each once.
	/// </summary>
	public static List<EnemyData> DoGetMapEnemyDataList()
	{
		List<EnemyData> enemyDataList = new List<EnemyData>();
		for (int wave = 1; wave <= maxWaves; wave++) {
			foreach (EnemyWaveData ewData in GetWaveEnemies(wave)) {
				if (ewData.enemyData != null && !enemyDataList.Contains(ewData.enemyData)) {
					enemyDataList.Add(ewData.enemyData);
				}
			}
		}
		return enemyDataList;
	}

	/// <summary>
	/// Waves cycle through 1, 2 and 3 enemy kinds.
	/// </summary>
	private static List<EnemyWaveData> GetWaveEnemies(int wave)
	{
		return DifficultyGenerator.GetWaveEnemies(DifficultyController.GetWaveDifficulty(wave), (wave - 1) % 3 + 1);
	}

	/// <summary>
	/// The air manager keeps the wave count SetMaxWave gave it.
	/// </summary>
	protected virtual void OnEnable()
	{
		maxWaves = _maxWaves;
	}

	private void OnDisable()
	{
		StopGenerating();
	}

	public void StartGenerating()
	{
		StopGenerating();
		currentWave = 0;
		BuffManager.ResetBuff();
		House.houseHPUpdateEvent += OnHouseHPUpdated;
		StartCoroutine(GenerateCoroutine());
	}

	public void StopGenerating()
	{
		StopAllCoroutines();
		House.houseHPUpdateEvent -= OnHouseHPUpdated;
	}

	/// <summary>
	/// A wave lasts its duration plus a short break, so its last enemy is out before the next wave
	/// or the end check.
	/// </summary>
	private IEnumerator GenerateCoroutine()
	{
		while (GenerateNewWave()) {
			GenerateWave(DifficultyController.GetWaveDifficulty(currentWave));
			yield return new WaitForSeconds(_waveDuration + WAVE_BREAK);
		}

		yield return new WaitWhile(() => EnemyGenerator.aliveCount > 0);
		EndBattle(House.GetStarCount());
	}

	/// <summary>
	/// False once the last wave has started.
	/// </summary>
	protected virtual bool GenerateNewWave()
	{
		if (currentWave >= maxWaves) {
			return false;
		}

		currentWave++;
		Debug.LogFormat("WaveManager:GenerateNewWave - wave {0}/{1}", currentWave, maxWaves);
		if (waveChangedEvent != null) {
			waveChangedEvent(currentWave, maxWaves);
		}
		return true;
	}

	public virtual void GenerateWave(int difficulty)
	{
		BuffManager.UpdateBuff(difficulty);
		foreach (EnemyWaveData ewData in GetWaveEnemies(currentWave)) {
			StartCoroutine(GenerateWaveCoroutine(ewData));
		}
	}

	/// <summary>
	/// Every second enemy takes the secondary path when the map has one.
	/// </summary>
	protected virtual IEnumerator GenerateWaveCoroutine(EnemyWaveData ewData)
	{
		bool hasSecondRoute = WaypointManager.GetWaypoints(1).Count > 0;
		for (int i = 0; i < ewData.enemyCount; i++) {
			yield return new WaitForSeconds(_waveDuration / ewData.enemyCount);
			if (hasSecondRoute && i % 2 == 1) {
				EnemyGenerator.SpawnEnemy(ewData.enemyData, EnemySecondarySpawnPoint.position, 1);
			} else {
				EnemyGenerator.SpawnEnemy(ewData.enemyData, EnemySpawnPoint.position, 0);
			}
		}
	}

	private void OnHouseHPUpdated(int hp, int maxHp)
	{
		if (hp <= 0) {
			EndBattle(0);
		}
	}

	private void EndBattle(int stars)
	{
		StopGenerating();
		EnemyGenerator.DespawnAll();
		Debug.LogFormat("WaveManager:EndBattle - battle {0} at wave {1}/{2}, {3} stars", stars > 0 ? "won" : "lost", currentWave, maxWaves, stars);
		if (WorldManager.currentWorldController != null) {
			WorldManager.currentWorldController.SetStarCount(stars);
		}
		GameManager.EndGame();
	}
	#endregion
}
