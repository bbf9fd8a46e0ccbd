/// <summary>
/// Builds the AR mode's maps procedurally. ChangeMap stores the id, clears lots and towers, seeds
/// the random generator with the id and forces hard difficulty. It then sizes and starts the
/// generator, and the random height and length come from that seeded stream.
/// </summary>
public class ARWorldController : WorldController {
    #region Functions
    public override void GoToCurrentMap() {
        ChangeMap(mapId, 1f);
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        if (!gameObject.activeInHierarchy) return;
        mapId = i;

        ObjectsGenerator.DespawnAllLots();
        Tower.DespawnAll(true);
        RandomUtils.InitState(mapId);
        DifficultyController.SetHard();
        UpdateGenerator();
        MapGenerator.StartGenerate(mapId, percentage);
    }

    private void UpdateGenerator() {
        MapGenerator.SetInstanceMaxHeight(RandomUtils.Range(3, 13));

        float ratio = MapContainer.GetRatio();
        int additionalLength = 0;
        // A container ratio below 1 adds 5 to the length. For example, a random length of 8 at
        // ratio 0.5 becomes 13, and the width becomes half the current width.
        if (ratio < 1f) additionalLength = 5;
        MapGenerator.SetInstanceLength(RandomUtils.Range(6, 10) + additionalLength);
        MapGenerator.SetInstanceWidth((int)(MapGenerator.currentWidth * ratio));
    }

    public override void NextMap() {
        ChangeMap(mapId + 1, 1f);
    }

    public override void PrevMap() {
        ChangeMap(mapId - 1, 1f);
    }

    public override void OnPostEndGame() {
        RealityMapper.ResetGeneratedMap();
        House.ResetInstance();
    }
    #endregion //Functions
} //ARWorldController
