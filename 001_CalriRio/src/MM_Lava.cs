/*
 * Map model for lava missions. GoToCurrentMap acts only during a mission. ChangeMap ignores the
 * requested id: it draws a seed from 0 to 999, clears lots and towers, seeds the random state,
 * sets hard difficulty and generates the map from that seed.
 */
using System;
using UnityEngine;

public class MM_Lava : MapModel { 
    public WorldController worldInfo;
    public WaveManager myWaveManager;


    public override void Init() {

        if (myWaveManager != null) {
            WaveManager.instance = myWaveManager;
        }

        base.Init();
    }

    #region OVERRIDE

	private void OnEnable() {
		instance = this;
	}

    public override void GoToCurrentMap() {
        if (!MissionManager.onMission) return;
        MissionData data = MissionManager.selectedMission.data;
        ChangeMap (data.mapId, 1f);
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        mapNum = RandomUtils.Range (0, 1000);

        ObjectsGenerator.DespawnAllLots();
        TowerGenerator.DespawnAllTowers();

        RandomUtils.InitState(mapNum);

        DifficultyController.SetHard();

		StartCoroutine(Generator.instance.GenerateCoroutine(mapNum, percentage));
    }

    public override void SetEnvironment() {
        EnvironmentManager.SetEnvironment( worldInfo );
    }

    #endregion
}
