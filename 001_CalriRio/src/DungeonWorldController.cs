/// <summary>
/// Runs mission dungeons. GoToCurrentMap acts only while a mission with data is active. ChangeMap
/// ignores the requested id and draws a new id between 0 and 1000 to seed generation. After the
/// game ends, the mission is cleared back to home.
/// </summary>
public class DungeonWorldController : WorldController {
    public override void GoToCurrentMap() {
        if (MissionManager.onMission) {
            MissionData dungeonData = MissionManager.selectedMission.data;
            if (dungeonData != null) {
                ChangeMap(dungeonData.mapId, 1f);
            }
        }
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        mapId = RandomUtils.Range(0, 1000);

        ObjectsGenerator.DespawnAllLots();
        Tower.DespawnAll(true);
        RandomUtils.InitState(mapId);
        DifficultyController.SetHard();
        MapGenerator.StartGenerate(mapId, percentage);
    }

    /// <summary>
    /// Records the run: any star is a success, which pays the mission's rewards.
    /// </summary>
    public override void OnPreEndGame() {
        MissionManager.SetMissionComplete(starCount > 0);
    }

    public override void OnPostEndGame() {
        MissionManager.ClearMissionToHome();
    }
} //DungeonWorldController
