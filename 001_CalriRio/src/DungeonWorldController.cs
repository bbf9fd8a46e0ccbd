public class DungeonWorldController : WorldController {
    public override void GoToCurrentMap() {
        // Does nothing outside a dungeon or when the selected item has no dungeon data.
        if (DungeonManager.isInDungeon) {
            DungeonData dungeonData = DungeonManager.selectedDungeonItem.dungeonData;
            if (dungeonData != null) {
                ChangeMap(dungeonData.mapId, 1f);
            }
        }
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        // The passed id is not used. Each call picks a fresh id from RandomUtils.Range(0, 1000)
        // and seeds with it, so the layout changes on every build.
        mapId = RandomUtils.Range(0, 1000);

        ObjectsGenerator.DespawnAllLots();
        Tower.DespawnAll(true);
        RandomUtils.InitState(mapId);
        DifficultyController.SetHard();
        MapGenerator.StartGenerate(mapId, percentage);
    }

    public override void OnPostEndGame() {
        DungeonManager.ClearDungeonToHome();
    }
} //DungeonWorldController
