/// <summary>
/// Drives the main campaign map by map and leaves unlocks, stars and navigation to HometownManager.
/// ChangeMap picks an environment for the id, clears the previous map, seeds randomness and sets
/// difficulty. It then either places the hand-built static map matching the id or generates one
/// from a seed that remote settings may override. Finally it lets the base class refresh the start
/// button. At game end, stars are recorded before the next-map check runs.
/// </summary>
public class HometownWorldController : WorldController {
#region Variables
    public const int CHANGE_HABITAT_MAP_COUNT = 25;

    [UnityEngine.SerializeField] private UnityEngine.Vector2 _orbitCameraDefaultView 
            = new UnityEngine.Vector2(402f, 34f);
#endregion //Variables

#region Constructors
    public override int savedStarCount
    {
        get
        {
            return HometownManager.GetStarCount(mapId);
        }
    }

    protected override void SetEnvironment() {
        worldItem = HometownManager.worldItem;

        if (_mapControllers.Length > 1) {
            // The environment changes every 25 maps and wraps around the controllers. With 4
            // controllers, map 60 gives 59/25 = 2, and map 110 gives 109/25 = 4, which wraps by 4
            // % 4 to 0.
            int envNum = (mapId - 1) / CHANGE_HABITAT_MAP_COUNT;
            envNum %= _mapControllers.Length;
            EnvironmentManager.SetEnvironment(_mapControllers[envNum]);
        }
    }

    private void Start() {
        GE_OrbitCamera.SetOrbit(_orbitCameraDefaultView, 70f);
    }
#endregion //Constructors

#region Methods
    public static string GetHabitatName(int id) {
        string[] names = new string[] {
                "Summer",
                "Lonely Island",
                "Snowy Mountain",
                "Lava Land",
                "Graveyard",
                "Candy Kingdom",
                "North Pole",
                "Hidden Dragon"
        };
        // Names cycle through the 8 habitats, and from the second pass on a level is appended. For
        // example, id 10 gives names[2] with level 10/8+1 = 2, shown as " 2.0".
        int envLevel = id / names.Length + 1;

        return LocalizeUtils.Localize(TermCategory.World, names[id % names.Length])
                + (envLevel > 1 ? string.Format(" {0:0.0}", envLevel) : string.Empty);
    }

    public override void NextMap() {
        HometownManager.GoToMap(mapId + 1);
    }

    public override void PrevMap() {
        HometownManager.GoToMap(mapId - 1);
    }

    public override void GoToCurrentMap() {
        HometownManager.GoToCurrentMap();
    }

    public override void ChangeMap(int i, float percentage = 1f) {
        mapId = i;
        SetEnvironment();
        ObjectsGenerator.DespawnAllLots();
        Tower.DespawnAll(true);
        RandomUtils.InitState(mapId);

        // Maps below 21 are always easy; later maps get a difficulty derived from the id.
        if (mapId < 21) {
            DifficultyController.SetEasy();
        } else {
            DifficultyController.SetRandomDifficulty(mapId);
        }

        if (isStaticMap) {
            MapGenerator.CleanUp();
            UnityEngine.GameObject lots = ObjectsGenerator.SpawnLots(GetCurrentStaticMapPrefab().transform).gameObject;
            PathGenerator.hasSecondPath = false;

            StaticMap staticMap = lots.GetComponent<StaticMap>();
            if (staticMap != null) {
                MapGenerator.SetInstancePathStartPosition(staticMap.startPos);
                MapGenerator.SetInstanceSize(staticMap.width, staticMap.length);
                PathGenerator.step = staticMap.totalStep;
                lots.transform.SetParent(MapGeneratorController.containerTF);
            }
        } else {
            int randomSeed = mapId;
            // The map id is the default seed, and a remote value under the key "level_seed_" plus
            // the id replaces it. This lets a level's layout change while its id stays the same.
            randomSeed = ABTestingWrapper.GetInt("level_seed_" + mapId, randomSeed);
            if (randomSeed != mapId) {
                UnityEngine.Debug.LogFormat("HometownWorldController:ChangeMap - Using Remote Settings value, mapId={0}, randomSeed={1}",
                        mapId, randomSeed);
            }
            MapGenerator.SetInstanceMaxHeight(4);
            MapGenerator.StartGenerate(randomSeed, percentage);
        }

        base.ChangeMap(i);
    }

#region Map
    public override bool IsMapUnlocked(int mapId) {
        return HometownManager.IsMapUnlocked(mapId);
    }

    public override int GetStarCount(int mapId) {
        return HometownManager.GetStarCount(mapId);
    }
#endregion //Map

#region Game
    public override void OnPreEndGame() {
        HometownManager.CheckStarCount(starCount);
    }

    public override void OnPostEndGame() {
        HometownManager.CheckUnlockNextMap();
    }
#endregion //Game
#endregion //Methods
} //HometownWorldController
