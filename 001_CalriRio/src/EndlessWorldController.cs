/// <summary>
/// Runs endless mode on one map whose id comes from EndlessManager.Init when the environment is
/// set. Every map reports as unlocked, and generation uses a fixed maximum height of 4. At game end
/// the star count and reached wave are submitted, the server leaderboard is shown, and the same map
/// is rebuilt.
/// </summary>
public class EndlessWorldController : WorldController {
    protected override void SetEnvironment() {
        base.SetEnvironment();
        mapId = EndlessManager.Init();
    }

    protected override void ChangeMap(int i) {
        ChangeMap(i, 1f);
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        House.ResetInstance();

        ObjectsGenerator.DespawnAllLots();
        Tower.DespawnAll(true);
        RandomUtils.InitState(i);
        MapGenerator.SetInstanceMaxHeight(4);
        MapGenerator.StartGenerate(i, percentage);
    }

#region Map
    public override bool IsMapUnlocked(int mapId) {
        return true;
    }
#endregion //Map

#region Game
    public override void OnPreEndGame() {
        EndlessManager.SubmitScores((int)starCount, WaveManager.currentWave);
    }

    public override void OnPostEndGame() {
        CalriRio.ServerLeaderboardManager.Toggle(true);
        ChangeMap(mapId);
    }
#endregion //Game
} //EndlessWorldController
