/*
 * Turns a seed into a block-built level: an integer height per grid cell, a 2 by 2 house platform
 * at the highest clamped spot, a path from PathGenerator with stepped heights, enemy waypoints,
 * and spawned land, path, stair and prop objects. One instance at a time is reachable through the
 * static _instance set by Init, and the static setters and accessors fall back to defaults when it
 * is missing. GenerateCoroutine fixes the order: terrain must exist before platform and path
 * heights are written into it, and paths must be set before lands so that path tops are skipped.
 * Subclasses supply SetupSize and RandomizeTerrain and may override most other steps.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public abstract class MapGenerator : MonoBehaviour {
    #region Properties

    #region Editables

    [SerializeField] protected Vector2 _houseHeightRange = new Vector2(5, 10);
    [SerializeField] protected float _houseHeightOffset = 0.5f;

    [SerializeField] protected Vector2 _propsDensityRange = new Vector2(0.6f, 1f);
    [Tooltip("Not props around house distance")]
    [SerializeField] protected float _noPropsDistance = 4;

    #endregion

    #region Cached
    /// <summary>
    /// Set only by Init, from the controller's generator field, and read by every static member.
    /// </summary>
    protected static MapGenerator _instance;
    protected int _randomSeed;
    /// <summary>
    /// Fraction of the map to build. Below 1 it trims path blocks, below 0.8 it also trims land
    /// blocks, and any value below 1 adds a 0.1 second wait before PostGenerate.
    /// </summary>
    protected float _percent;
    protected WorldMapController _worldMapController;

    protected List<PathPoint> _pathPoints = new List<PathPoint>();
    /// <summary>
    /// Height in blocks of each grid column, indexed [x, z]; a column of height h gets blocks at
    /// levels 0 to h - 1.
    /// </summary>
    protected int[,] _terrain;
    /// <summary>
    /// Subtracted from every grid position when spawning, so the map is centred on the origin. A 20
    /// by 20 map gives (10, 0, 10), and grid (0, h, 0) lands at (-10, h, -10).
    /// </summary>
    protected Vector3 _terrainOffset;
    protected int _width;
    protected int _length;
    protected int _maxHeight;

    protected Vector3 _housePlatformPosition;
    protected Vector3 _housePosition;
    protected GameObject _houseGO;
    protected PathGenerator _pathGenerator;
    protected Vector3 _pathStartPosition;


    protected int _blockCount;
    #endregion

    #region Accessors

    /// <summary>
    /// Without an instance, these accessors return 0, a zero vector, Forest or null.
    /// </summary>
    public static float currentWidth {
        get {
            if(_instance != null) {
                return _instance._width;
            }
            return 0;
        }
    }

    public static float currentLength {
        get {
            if(_instance != null) {
                return _instance._length;
            }
            return 0;
        }
    }

    public static float currentMaxHeight {
        get {
            if(_instance != null) {
                // Never below House.yPosition, with or without an instance.
                return Mathf.Max(_instance._maxHeight, House.yPosition);
            }
            return House.yPosition;
        }
    }

    public static Vector3 currentPathStartPosition {
        get {
            if(_instance != null) {
                return _instance._pathStartPosition;
            }
            return Vector3.zero;
        }
    }

    public static Habitat currentHabitat {
        get {
            if(_instance != null && _instance._worldMapController != null) {
                return _instance._worldMapController.habitat;
            }
            return Habitat.Forest;
        }
    }

    public static Transform currentWorldBlockTopTF {
        get {
            if(_instance != null && _instance._worldMapController != null && _instance._worldMapController.blockTopPrefab != null) {
                return _instance._worldMapController.blockTopPrefab.transform;
            }
            return null;
        }
    }

    #endregion

    #endregion

    #region Setup

    public static void Init(WorldMapController worldMapController) {
        // Replaces any earlier instance. A null generator leaves _instance null, and every static
        // setter then does nothing.
        _instance = worldMapController.generator;
        if(_instance != null) {
            _instance.SetMapController(worldMapController);
        }
    }

    public static void SetInstanceWidth(int wid) {
        if(_instance != null) {
            _instance._width = wid;
        }
    }

    public static void SetInstanceLength(int len) {
        if(_instance != null) {
            _instance._length = len;
        }
    }

    public static void SetInstanceMaxHeight(int height) {
        if(_instance != null) {
            _instance._maxHeight = height;
        }
    }

    public static void SetInstancePathStartPosition(Vector3 pos) {
        if(_instance != null) {
            _instance._pathStartPosition = pos;
        }
    }

    public static void CleanUp() {    // When switch map
        // GenerateCoroutine calls this before every build, so each new map starts after these
        // resets. The last two calls turn off the secondary spawn and intersection markers until
        // SetupWaypoints positions them again.
        MapContainer.SetToDefaultSetting();
        ObjectsGenerator.DespawnAllLots();
        MapGeneratorController.DestroyAllContainerItems();
        EnemySecondarySpawnPoint.ToggleInstance(false);
        IntersectionPoint.ToggleInstance(false);
    }

    protected abstract void SetupSize();

    protected abstract void RandomizeTerrain();

    public static void SetInstanceSize(int width, int length) {
        SetInstanceWidth(width);
        SetInstanceLength(length);

        if(_instance != null) {
            // Resizing also rescales the water, which depends on width and length.
            _instance.SetupWaterLayer();
        }
    }
    #endregion

    #region Generate Methods

    public static void StartGenerate(int randomSeed, float percent = 1.0f) {
        if(_instance != null) {
            _instance.Generate(randomSeed, percent);
        }
    }

    public void SetMapController(WorldMapController worldMapController) {
        _worldMapController = worldMapController;
    }

    public void Generate(int randomSeed, float percent = 1.0f) {
        _randomSeed = randomSeed;
        _percent = percent;

        // Runs as a coroutine so the optional 0.1 second wait before PostGenerate does not block.
        // All earlier steps run within this call, up to the first yield.
        StartCoroutine(GenerateCoroutine());
    }

    IEnumerator GenerateCoroutine() {
        if(!CheckCanGenerate()) {
            yield break;
        }
        
        CleanUp();

        // Size comes first, then the terrain array that depends on it, then water, then heights.
        // The platform is found from those heights before the house is spawned on it.
        SetupSize();
        SetupTerrain();
        SetupWaterLayer();
        RandomizeTerrain();
        SetupHousePlatform();
        SpawnHouse();

        // Reset so block names count from 000 across both lands and paths for this build.
        _blockCount = 0;
        SetupPaths();
        SetupWaypoints();
        GenerateLands();
        GeneratePaths();

        // The house stays inactive from SpawnHouse until here, after GeneratePaths may have set
        // its facing.
        _houseGO.SetActive(true);
        
        if(_percent < 1.0f) {
            yield return new WaitForSeconds(0.1f);
        }

        PostGenerate();
    }

    public static event UnityAction<Vector3> startingPathGeneratedEvent;
    protected void OnStartingPathGenerated() {
        if(startingPathGeneratedEvent != null) {
            startingPathGeneratedEvent(_pathStartPosition);
        }
    }

    protected virtual bool CheckCanGenerate() {
        return true;
    }

    protected virtual void SetupTerrain() {
        _terrain = new int[_width, _length];
        // Uses floating-point halves, so an odd width such as 15 gives an offset of 7.5.
        _terrainOffset = new Vector3(_width / 2.0f, 0, _length / 2.0f);
    }

    protected void SetTerrain(int x, int z, int height) {
        _terrain[x, z] = height;
    }

    protected void SetTerrain(float x, float z, float height) {
        // Casts truncate toward zero, so a height of 4.9 becomes 4.
        SetTerrain((int)x, (int)z, (int)height);
    }

    protected void SetTerrain(Vector3 position) {
        // The vector's y is used as the height.
        SetTerrain(position.x, position.z, position.y);
    }

    protected virtual void SetupWaterLayer() {
        // The sea volume is scaled 5 larger than the map in x and z.
        SeaEnemySpawner.SetPosition(-0.5f, -1.2f, -0.5f);
        SeaEnemySpawner.SetScale(_width + 5, 2, _length + 5);
    }

    protected virtual void SetupHousePlatform() {
        FindHousePlatformPosition();
        SetHousePlatformTerrain();
    }

    protected virtual void FindHousePlatformPosition(Vector3 defaultPosition = default(Vector3)) {
        // The default is a zero vector, so y starts at 0 and any window with a clamped average
        // above it replaces it.
        _housePlatformPosition = defaultPosition;

        // Slides a 2 by 2 window over the grid and keeps the first window with the highest
        // average, clamped to the house height range. Heights 3, 4, 6 and 7 average 5, which stays
        // 5 under the default range 5 to 10.
        for(int i = 0; i < _width - 1; i++) {
            for(int j = 0; j < _length - 1; j++) {
                int h1 = _terrain[i, j];
                int h2 = _terrain[i + 1, j];
                int h3 = _terrain[i, j + 1];
                int h4 = _terrain[i + 1, j + 1];

                int avgH = (h1 + h2 + h3 + h4) / 4;
                avgH = Mathf.Clamp(avgH, (int)_houseHeightRange.x, (int)_houseHeightRange.y);

                if(_housePlatformPosition.y < avgH) {
                    _housePlatformPosition = new Vector3(i, avgH, j);
                }
            }
        }
    }

    protected virtual void SetHousePlatformTerrain() {
        // Flattens the four cells under the house to the platform height, raising or lowering them
        // as needed.
        for(int i = 0; i <= 1; i++) {
            for(int j = 0; j <= 1; j++) {
                SetTerrain(_housePlatformPosition.x + i, _housePlatformPosition.z + j, _housePlatformPosition.y);
            }
        }
    }

    protected virtual void SpawnHouse() {
        // The +0.5 offsets place the house over the centre of the 2 by 2 platform, and
        // _houseHeightOffset lifts it above the platform top.
        _housePosition = new Vector3(_housePlatformPosition.x + 0.5f, _housePlatformPosition.y + _houseHeightOffset, _housePlatformPosition.z + 0.5f);

        // Parented under the props holder rather than the land holder, so PostGenerate does not
        // batch it.
        _houseGO = Instantiate(_worldMapController.housePrefab, MapGeneratorController.propsHolderTF);
        _houseGO.transform.position = _housePosition - _terrainOffset;
        _houseGO.SetActive(false);
    }

    protected virtual void SetupPaths() {
        // Generate a path to a random position
        _pathGenerator = new PathGenerator(_randomSeed, _width, _length, _housePosition);
        // The last point is taken as the house end. The loop below walks from it back to the path
        // start, carrying lastHeight outward from the platform height.
        _pathPoints = _pathGenerator.pathPoints;

        // First,... set the height to surrounding
        PathPoint housePathPoint = _pathPoints[_pathPoints.Count-1];
        SetTerrain(housePathPoint.x, housePathPoint.z, _housePlatformPosition.y);

        int lastHeight = (int)_housePlatformPosition.y;
        int lastSecondaryHeight = -1;
        int stepsBeforeNextElevatedTime = 1;

        int pathCount = _pathPoints.Count;

        for(int i = pathCount - 1; i >= 0; i--) {
            PathPoint pathPoint = _pathPoints[i];

            bool hasStepHeight = false;
            // Both ends are caught here first, so the corner test below only runs where both i - 1
            // and i + 1 exist.
            if(i == 0 || i == pathCount-1) {
                hasStepHeight = true;
            } else if(PathGenerator.hasSecondPath && i <= pathCount - _pathGenerator.splitStep + 3 && i >= pathCount - _pathGenerator.splitStep - 3) {
                // Before and after the intersection point
                hasStepHeight = true;
                // Records the height at the split, which points on the secondary branch reuse.
                lastSecondaryHeight = lastHeight;
            } else if(_pathPoints[i + 1].x != _pathPoints[i - 1].x) {
                if(_pathPoints[i + 1].z != _pathPoints[i - 1].z) {
                    hasStepHeight = true;
                }
            }

            // After finalize height, we convert it
            if(hasStepHeight) {
                SetTerrain(pathPoint.x, pathPoint.z, lastHeight);
            } else {
                // Check if the current path is secondary
                if(PathGenerator.hasSecondPath && i > pathCount - _pathGenerator.secondaryStartStep - 3 && i <= pathCount - _pathGenerator.secondaryStartStep + 3) {
                    // Points within three steps of the secondary branch start take the height
                    // recorded at the split.
                    lastHeight = lastSecondaryHeight;
                    SetTerrain(pathPoint.x, pathPoint.z, lastHeight);
                }else if(stepsBeforeNextElevatedTime > 0) { // If still remain steps (just make the elevate less steep)
                    SetTerrain(pathPoint.x, pathPoint.z, lastHeight);
                } else {
                    stepsBeforeNextElevatedTime = GetNextElevated(pathPoint, ref lastHeight);
                }
                stepsBeforeNextElevatedTime--;
            }
        }
    }

    protected virtual int GetNextElevated(PathPoint pathPoint, ref int lastHeight) {
        // Moves lastHeight up or down by one, or leaves it unchanged, and writes it to this point.
        // It then returns how many points to hold that height, which is 0 when the height was left
        // unchanged.
        float rd = RandomUtils.Value(_randomSeed);

        // We make the tend to go higher if the ending point is quite high
        float riseChance = _housePlatformPosition.y > 4 ? 0.03f : 0.15f;

        // More chance to goes up if it is quite low in the range
        riseChance += lastHeight <= 2 ? 0.4f : 0;
        // Example: a platform at 6, lastHeight 2 and no second path give 0.03 + 0.4 + 0.05 = 0.48.
        // With a second path the same inputs give 0.13.
        riseChance -= PathGenerator.hasSecondPath ? 0.3f : -0.05f;

        // Adjust the height a bit
        if(rd < riseChance && lastHeight < _maxHeight) {
            SetTerrain(pathPoint.x, pathPoint.z, ++lastHeight);
        } else if(rd > riseChance && lastHeight > 1) {
            SetTerrain(pathPoint.x, pathPoint.z, --lastHeight);
        } else if(_currentMapIndex > 10) {
            // The && pairs bind before ||, so the height drops only when it equals the platform
            // height and either rd exceeds 0.1 or the height exceeds 2. Otherwise it rises.
            if(lastHeight == (int)_housePlatformPosition.y && rd > 0.1f || lastHeight == (int)_housePlatformPosition.y && lastHeight > 2) {
                SetTerrain(pathPoint.x, pathPoint.z, --lastHeight);
            } else {
                SetTerrain(pathPoint.x, pathPoint.z, ++lastHeight);
            }
        } else {
            SetTerrain(pathPoint.x, pathPoint.z, lastHeight);
            return 0;
        }
        // The hold count's upper bound is 10 on maps with more than 70 cells and 3 on smaller
        // ones.
        return RandomUtils.Range(_randomSeed, 0, _width *_length > 70 ? 10 : 3);
    }

    /// <summary>
    /// Virtual, so subclasses can take the map index from somewhere other than HometownManager.
    /// </summary>
    protected virtual int _currentMapIndex {
        get {
            return HometownManager.currentMapId;
        }
    }

    protected virtual void SetupWaypoints() {
        // Runs at the start of each call, before any waypoint is added.
        WaypointManager.Init();

        int pathCount = _pathPoints.Count;

        // Walks forward from the path start to the house end, the reverse of SetupPaths.
        for(int k = 0; k < pathCount; k++) {
            int x = _pathPoints[k].x;
            int z = _pathPoints[k].z;

            float height = _terrain[x, z];
            if(k < pathCount - 1) {
                // Elevate the y pos if it is below
                int nextX = _pathPoints[k + 1].x;
                int nextZ = _pathPoints[k + 1].z;
                // Sets the waypoint midway between this column's height and the next one's:
                // heights 4 then 6 give 4 - (4 - 6) * 0.5 = 5. The last point keeps its own column
                // height.
                height -= (_terrain[x, z] - _terrain[nextX, nextZ]) * 0.5f;
            }

            Vector3 waypointPosition = new Vector3(_pathPoints[k].x, height, _pathPoints[k].z) - _terrainOffset;
            bool isSecondary = false;

            if(k == 0) {
                // The first point becomes the start position, and startingPathGeneratedEvent fires
                // with it.
                _pathStartPosition = waypointPosition;
                OnStartingPathGenerated();
            }

            if(PathGenerator.hasSecondPath) {
                // Converts PathGenerator's step numbers into indices of _pathPoints. Points from
                // secondaryStep up to intersectionStep - 1 form the secondary branch.
                int secondaryStep = pathCount - _pathGenerator.secondaryStartStep - 1;
                int intersectionStep = pathCount - _pathGenerator.splitStep;

                if(k == secondaryStep) {
                    EnemySecondarySpawnPoint.SetPosition(waypointPosition);
                } else if(k == intersectionStep) {
                    IntersectionPoint.SetPosition(waypointPosition);
                }

                if(k >= secondaryStep && k < intersectionStep) {
                    isSecondary = true;
                }

                // Secondary-branch points go only to list 1. Points from the intersection onward
                // go to both list 1 and list 0, and earlier points go only to list 0.
                if(isSecondary || k >= intersectionStep) {
                    WaypointManager.AddWaypoint(1, waypointPosition);
                }
            } else {
                // Without a second path, the markers are turned off again at every point, and
                // every point goes to list 0.
                IntersectionPoint.ToggleInstance(false);
                EnemySecondarySpawnPoint.ToggleInstance(false);
            }

            if(!isSecondary) {
                WaypointManager.AddWaypoint(0, waypointPosition);
            }
        }
    }

    protected void GenerateLands() {
        // Integer budget for partial builds. A 10 by 10 map with max height 6 gives 300, so a
        // _percent of 0.5 stops land after 151 blocks.
        int blockCount = _width * _length * _maxHeight / 2;
        int spawnedBlockCount = 0;

        float propsDensity = _propsDensityRange.x;
        if(_propsDensityRange.x != _propsDensityRange.y) {
            propsDensity = _propsDensityRange.x + RandomUtils.Value(_randomSeed) * (_propsDensityRange.y - _propsDensityRange.x);
        }

        for(int x = 0; x < _width; x++) {
            for(int z = 0; z < _length; z++) {
                for(int height = 0; height < _terrain[x, z]; height++) {
                    // Skips the top block of path columns, because GeneratePaths places a path or
                    // stair block at that level instead.
                    if(ShouldSkipBlock(x, height, z)) {
                        continue;
                    }

                    // Only the highest block of each column uses the top prefab.
                    GameObject blockPrefab = height == _terrain[x, z] - 1 ? _worldMapController.blockTopPrefab : _worldMapController.blockSidePrefab;

                    Vector3 position = new Vector3(x, height, z);
                    GameObject landBlock = SpawnObject(blockPrefab, position);
                    landBlock.name = blockPrefab.name + (_blockCount++).ToString("D3");
                    // Land blocks go on layer 12 and path blocks on layer 13.
                    landBlock.layer = 12;

                    spawnedBlockCount++;
                    if(_percent < 0.8f && spawnedBlockCount > blockCount * _percent) {
                        return;
                    }

                    if(height == _terrain[x, z] - 1) {
                        // Props sit only on top blocks. They appear at a seeded chance of
                        // propsDensity, only farther than _noPropsDistance from the house (both
                        // positions in grid space, before the offset), and only when
                        // CanGenerateProps allows.
                        if(RandomUtils.Value(_randomSeed) < propsDensity && Vector3.Distance(position, _housePosition) > _noPropsDistance && CanGenerateProps(position)) {
                            GameObject props = SpawnObject(_worldMapController.decorationPrefabTFs[RandomUtils.Range(_randomSeed, 0, _worldMapController.decorationPrefabTFs.Length)].gameObject, position + Vector3.up * 0.5f, true);
                            // The rotation is 0, 90, 180 or 270 degrees, drawn from
                            // UnityEngine.Random rather than the seeded RandomUtils.
                            props.transform.localEulerAngles = Vector3.up * (new int[] { 0, 90, 180, 270 })[UnityEngine.Random.Range(0, 4)];

                            Rigidbody rb = props.GetComponent<Rigidbody>();
                            if(rb != null) {
                                // Made kinematic so physics does not move props placed on the
                                // blocks.
                                rb.isKinematic = true;
                            }
                        }
                    }
                }
            }
        }
    }

    protected virtual bool ShouldSkipBlock(int x, int y, int z) {
        // The top level of a column is skipped when its (x, z) is on the path. IsOnPath scans the
        // whole path list for each block tested.
        return y == _terrain[x, z] - 1 && IsOnPath(x, z);
    }

    protected virtual void GeneratePaths() {
        // Walks from the house end back to the start, keeping preHeight, the previous column's
        // height, to decide where stairs go.
        int spawnedBlockCount = 0;

        PathPoint pathEndPoint = new PathPoint((int)_housePosition.x, (int)_housePosition.z);
        int preHeight = -1;

        for(int i = _pathPoints.Count - 1; i >= 0; i--) {
            PathPoint pathPoint = _pathPoints[i];
            int x = _pathPoints[i].x;
            int z = _pathPoints[i].z;

            int height = _terrain[x, z];

            bool isCorner = false;

            // Partial builds place only Count * (_percent - 0.8) * 5 path blocks: 40 points at 0.9
            // give about 20. Any _percent below 0.8 gives a negative limit, so no path blocks are
            // placed.
            if(spawnedBlockCount >= _pathPoints.Count * (_percent - 0.8f) * 5 && _percent < 1) {
                return;
            }
            spawnedBlockCount++;

            // Get direction based on height
            PathPoint direction = PathPoint.right;
            // direction is the step from the previous point to this one, along travel from the
            // path start toward the house.
            if(i > 0) {
                direction = pathPoint - _pathPoints[i - 1];

                if(i < _pathPoints.Count - 1) {
                    // Interior points are corners when their two neighbours differ in both x and
                    // z.
                    isCorner = _pathPoints[i - 1].z != _pathPoints[i + 1].z && _pathPoints[i - 1].x != _pathPoints[i + 1].x;
                } else {
                    // At the house end, PathGenerator's grid is searched for an adjacent "S" cell.
                    // The path is treated as continuing into that cell, and the house is turned to
                    // face along the same offset.
                    string[,] imArray = _pathGenerator.getIm();
                    if(z < _length && imArray[x, z + 1] == "S") {
                        pathEndPoint = pathPoint + PathPoint.forward;
                        _houseGO.transform.forward = Vector3.forward;
                    } else if(z > 0 && imArray[x, z - 1] == "S") {
                        pathEndPoint = pathPoint + PathPoint.back;
                        _houseGO.transform.forward = Vector3.back;
                    } else if(x > 0 && imArray[x - 1, z] == "S") {
                        pathEndPoint = pathPoint + PathPoint.left;
                        _houseGO.transform.forward = Vector3.left;
                    } else if(x < _width && imArray[x + 1, z] == "S") {
                        pathEndPoint = pathPoint + PathPoint.right;
                        _houseGO.transform.forward = Vector3.right;
                    }
                    isCorner = _pathPoints[i - 1].z != pathEndPoint.z && _pathPoints[i - 1].x != pathEndPoint.x;
                }
            } else {
                // The first point takes its direction into the map from the edge it lies on.
                if(x == 0) {
                    direction = PathPoint.right;
                } else if(x == _width - 1) {
                    direction = PathPoint.left;
                } else if(z == 0) {
                    direction = PathPoint.forward;
                } else {
                    direction = PathPoint.back;
                }
                PathPoint endPosition = pathPoint + direction;
                // The first point is a corner when the next point and the cell one step inward
                // differ in both axes.
                isCorner = _pathPoints[i + 1].z != endPosition.z && _pathPoints[i + 1].x != endPosition.x;
            }
            
            // Decide which type to spawn
            GameObject prefabToSpawn = isCorner ? _worldMapController.blockPathCornerPrefab : _worldMapController.blockPathPrefab;
            // The prefab has already been chosen, so forcing isCorner here only affects the
            // rotation step.
            if(i <= 0) {
                isCorner = true;
            }

            // Spawn staircase if needed
            float spawnHeight = height - 1;
            // A rise from a previous height above 0 uses a stair lowered half a block, so height 5
            // after 4 places it at 3.5. The house end never gets stairs, because preHeight starts
            // at -1.
            if(preHeight > 0 && height > preHeight) {
                prefabToSpawn = _worldMapController.stairsPrefab;
                spawnHeight -= 0.5f;
            } else if(height < preHeight) {
                // A drop uses a stair raised half a block with a side block under it. Height 3
                // after 4 places the stair at 2.5 and the side block at 2.
                prefabToSpawn = _worldMapController.stairsPrefab;
                spawnHeight += 0.5f;
                SpawnObject(_worldMapController.blockSidePrefab, pathPoint.x, spawnHeight - 0.5f, pathPoint.z);
            }

            GameObject landBlock = SpawnObject(prefabToSpawn, new Vector3(pathPoint.x, spawnHeight, pathPoint.z));
            landBlock.name = prefabToSpawn.name + (_blockCount++).ToString("D3");
            landBlock.layer = 13;

            // On rises the direction is reversed, except at the house end, so the stair is turned
            // the other way.
            if(height > preHeight) {
                if(i < _pathPoints.Count - 1) {
                    direction *= -1;
                }
            }

            // Maps the direction to a yaw: +z gives 0, -z gives 180, +x gives 90 and -x gives 270.
            float rotY = 0;
            if(direction.x == 0) {
                rotY = direction.z == 1 ? 0 : 180;
            } else {
                rotY = direction.x == 1 ? 90 : 270;
            }
            
            if(isCorner) {
                PathPoint preDirection = PathPoint.right;
                if(i < _pathPoints.Count - 1) {
                    // preDirection is the step from the neighbour nearer the house to this point,
                    // or from the cell past the house end when at that end.
                    preDirection = pathPoint - _pathPoints[i + 1];
                } else {
                    preDirection = pathPoint - pathEndPoint;
                }
                
                // These four combinations of incoming and outgoing steps add 90 degrees to a
                // corner; other turns keep the straight yaw.
                if(preDirection.z == 1 && direction.x == -1
                    || preDirection.x == 1 && direction.z == 1
                    || preDirection.x == -1 && direction.z == -1
                    || preDirection.z == -1 && direction.x == 1
                ) {
                    rotY += 90;
                }
            }

            landBlock.transform.localEulerAngles = Vector3.up * rotY;

            // Stored after spawning, so the next point, one step further from the house, compares
            // against this one.
            preHeight = height;
        }
    }

    protected virtual bool CanGenerateProps(Vector3 position) {
        // Props need a controller with at least one decoration prefab; subclasses can add position
        // rules.
        return _worldMapController != null && _worldMapController.decorationPrefabTFs.Length > 0;
    }

    protected virtual void PostGenerate() {
        if(MapGeneratorController.landHolderTF != null) {
            // Combines everything under the land holder for static batching. Props and the house
            // sit under the props holder and are left out.
            StaticBatchingUtility.Combine(MapGeneratorController.landHolderTF.gameObject);
        }
    }
    #endregion

    #region Utility Methods 

    protected GameObject SpawnObject(GameObject prefab, float x, float y, float z) {
        return SpawnObject(prefab, new Vector3(x, y, z));
    }

    protected GameObject SpawnObject(GameObject prefab, Vector3 position, bool isProp = false) {
        // Props go under the props holder, and everything else goes under the land holder.
        Transform spawnedTF = Instantiate(prefab, isProp ? MapGeneratorController.propsHolderTF : MapGeneratorController.landHolderTF).transform;

        // Positions arrive in grid space and are shifted by _terrainOffset here.
        spawnedTF.position = position - _terrainOffset;

        return (spawnedTF.gameObject);
    }

    protected GameObject SpawnPath(Vector3 position, bool isStair, int rotation, bool isDownStair, bool isCorner) {
        if(isStair) {
            // Down stairs keep the given rotation, and up stairs are turned 180 degrees.
            return SpawnStair(position, isDownStair ? rotation : rotation + 180, isDownStair);
        }
        return SpawnPath(position, rotation, isCorner);
    }

    protected GameObject SpawnPath(Vector3 position, int rotation, bool isCorner) {
        GameObject path = SpawnObject(isCorner ? _worldMapController.blockPathCornerPrefab : _worldMapController.blockPathPrefab, position);
        path.transform.localEulerAngles = Vector3.up * rotation;
        return path;
    }

    protected GameObject SpawnStair(Vector3 position, int rotation, bool isDownstair, bool spawnBlockUnderneath = true) {
        // Down stairs are raised and up stairs lowered by half a block. A down stair also gets a
        // side block at the given position unless spawnBlockUnderneath is false.
        GameObject stairs = SpawnObject(_worldMapController.stairsPrefab, position + (isDownstair ? Vector3.up * 0.5f : Vector3.down * 0.5f));
        stairs.transform.localEulerAngles = Vector3.up * rotation;

        if(isDownstair && spawnBlockUnderneath) {
            SpawnObject(_worldMapController.blockSidePrefab, position);
        }

        return stairs;
    }

    protected bool IsOnPath(int x, int z) {
        // A linear scan over all path points.
        foreach(PathPoint pathPoint in _pathPoints) {
            if(pathPoint.x == x && pathPoint.z == z) {
                return true;
            }
        }

        return false;
    }


    protected Vector3 PositionToWaypoint(Vector3 position, bool isDownstair, bool isUpstair) {
        // A waypoint sits one unit above the block position. It is raised half a unit for a down
        // stair or lowered half a unit for an up stair, then shifted to world space.
        Vector3 result = position + Vector3.up - _terrainOffset;
        if(isDownstair) {
            result += Vector3.up * 0.5f;
        } else if(isUpstair) {
            result += Vector3.down * 0.5f;
        }

        return result;
    }
    #endregion
}
