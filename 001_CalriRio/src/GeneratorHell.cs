/*
 * Builds a canyon level as a coroutine. Some home-town ids are handed to GeneratorOriginal or
 * GeneratorIce. Otherwise it fills a mirror-symmetric height grid, leaves a two-column trench down
 * the middle with the home pad at its far end, and spawns blocks and props. CreatePaths then lays
 * paired path tiles along the trench toward z = 0, climbing with stairs, and registers one
 * waypoint route per column. A percent below 0.8 can end the run during the terrain stage, before
 * the paths and the house appear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneratorHell : Generator
{
    [SerializeField] private GeneratorOriginal _generatorOriginal;
    [SerializeField] private GeneratorIce _generatorIce;
    /// <summary>
    /// Re-rolled on each run: _skipper picks the rows that mode 2 zeroes, and _gap sets the spacing
    /// between stairs and how fast the base height falls.
    /// </summary>
    int _skipper = 0;
    int _gap = 5;

    public override IEnumerator GenerateCoroutine(int randomSeed, float percent = 1)
    {
        // Id 9 matches this test first, so it goes to the original generator, not the ice one.
        if (MapManager.homeTownCurrentMapId % 4 == 1)
        {
            MapGenerator.hasSecondPath = false;
            _generatorOriginal.SetGenerator(currentWorld);
            StartCoroutine(_generatorOriginal.GenerateCoroutine(randomSeed, percent));
            pathStartPosition = _generatorOriginal.pathStartPosition;
            yield break;
        }

        if (MapManager.homeTownCurrentMapId % 3 == 0)
        {
            MapGenerator.hasSecondPath = false;
            _generatorIce.SetGenerator(currentWorld);
            StartCoroutine(_generatorIce.GenerateCoroutine(randomSeed, percent));
            pathStartPosition = _generatorIce.pathStartPosition;
            yield break;
        }

        CleanOldMap();
        int currentMapIndex = GoldRushManager.onGoldRush ? 0 : MapManager.homeTownCurrentMapId;

        if (MissionManager.onMission)
        {
            length = 25;
            width = 3;
        }
        else if (GoldRushManager.onGoldRush)
        {
            width = 7;
            length = 7;
        }
        else
        {
            length = 20 + (int)(10 * RandomUtils.Value(randomSeed));
            // Width is always even (6, 8 or 10 when the value is below 1), so the grid splits into
            // two mirrored halves.
            width = (3 + (int)(3 * RandomUtils.Value(randomSeed))) * 2;
        }
        maxHeight = 5;

        terrain = new int[width, length];
        _terrainOffset = new Vector3(terrain.GetLength(0) / 2.0f, 0, terrain.GetLength(1) / 2.0f);
        SetDesertWaterLayer(width, length);

        float waveLength = 0.5f * RandomUtils.Value(randomSeed);
        float amplitute = 1f + 3f * RandomUtils.Value(randomSeed);
        bool decay = RandomUtils.Value(randomSeed) > 0.3f;
        _gap = (int)(RandomUtils.Value(randomSeed) * 10);
        _skipper = 3 + (int)(RandomUtils.Value(randomSeed) * 3);
        int mode = (int)(RandomUtils.Value(randomSeed) * 3);
        // Only the left half is computed; each value is copied to column width - 1 - j.
        for (int j = 0; j < width / 2; j++)
        {
            for (int i = 0; i < length; i++)
            {
                int height = 0;
                if (i < length - 3)
                    height = (length - i) / (1 + _gap) +
                             (int)(amplitute * Mathf.Sin((length - i - 2) * 3.1415927f * waveLength));
                // Modes 0 and 1 replace the base height with a random 0–4. Mode 2 keeps the
                // sine-based height, zeroes every _skipper-th row and adds width / amplitute - j.
                if (mode == 2 && i % _skipper == 0)
                    height = 0;
                else if (mode != 2)
                    height = (int)(RandomUtils.Value(randomSeed) * maxHeight);
                else
                    height += (int)(width / amplitute - j);
                if (i >= length - 3)
                    height = 1;
                // decay lowers a column by its distance from the centre minus 3; otherwise the
                // column is raised by that distance. Example: width 8 with decay gives j = 0 a
                // loss of 1 and j = 3 a gain of 2. Heights of zero or less spawn no blocks.
                if (decay)
                    height -= Mathf.Abs(width / 2 - j) - 3;
                else
                    height += Mathf.Abs(width / 2 - j);
                if (height > 15)
                    height = 15;

                terrain[j, i] = height;
                terrain[width - 1 - j, i] = height;
            }
        }

        // The home pad covers the two centre columns in the last two rows, at height 2.
        int highestX = width / 2 - 1;
        int highestZ = length - 2;
        int highest = 1;
        for (int i = 0; i <= 1; i++)
        {
            for (int j = 0; j <= 1; j++)
            {
                terrain[i + highestX, j + highestZ] = 2;
            }
        }

        int count = 0;
        Vector3 housePos = new Vector3(highestX + 0.5f, highest + 1.5f, highestZ + 0.5f);
        var house = SpawnObject(_home, housePos);
        house.SetActive(false);

        int minHeight = -1;
        int totalBlock = width * length * maxHeight / 2;
        int builtBlock = 0;
        // Props here are far sparser: 0.5% of top blocks, and only beyond 4 units from the house.
        float propDensity = 0.005f;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                for (int h = 0; h < terrain[j, i]; h++)
                {
                    // The centre columns stay empty except under the pad, forming the trench that
                    // the paths follow.
                    if (((j == width / 2 || j == width / 2 - 1)) && i < length - 2)
                    {
                        continue;
                    }

                    var prefabBlock = h == terrain[j, i] - 1 ? currentWorld.blockTop : currentWorld.blockSide;
                    var position = new Vector3(j, h, i);
                    var blockGO = SpawnObject(prefabBlock, position);
                    blockGO.name = prefabBlock.name + (count++).ToString("D3");
                    builtBlock++;
                    if (percent < 0.8f && builtBlock > totalBlock * percent)
                    {
                        yield break;
                    }

                    // Randomly add prop
                    if (prefabBlock == currentWorld.blockTop
                        && RandomUtils.Value(randomSeed) < propDensity
                        && Vector3.Distance(position, housePos) > 4
                        && currentWorld != null
                        && currentWorld.decorations.Length > 0)
                    {
                        var randomPropIndex = RandomUtils.Range(randomSeed, 0, currentWorld.decorations.Length);
                        var propGO = SpawnObject(currentWorld.decorations[randomPropIndex].gameObject,
                            position + Vector3.up * 0.5f);
                        Rigidbody rb = propGO.GetComponent<Rigidbody>();
                        if (rb != null)
                            rb.isKinematic = true;
                    }

                    blockGO.layer = 12;
                }

                if (minHeight == -1 || minHeight > terrain[j, i])
                {
                    minHeight = terrain[j, i];
                }
            }
        }

        // Set before CreatePaths registers route 1.
        MapGenerator.hasSecondPath = true;
        _intersectionGO.SetActive(false);
        SecondarySpawnPoint.instance.TogglePortal(true);

        CreatePaths();

        builtBlock = 0;
        Vector2 lastSpot = housePos;
        house.SetActive(true);
        CheckLoadingNewMap();
        if (percent < 1)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void CreatePaths()
    {
        int count = 0;
        int step = 1;
        // Starts in the left centre column, on the row just before the pad. Each pass lays tiles
        // in both centre columns and moves one row toward z = 0, stopping after that row.
        Vector3 start = new Vector3(width / 2 - 1, 1, length - 3);
        int _secondSkipper = 5;
        bool hasStairs = false;
        WaypointManager.Init();
        List<Vector3> mainWaypoints = new List<Vector3>();
        List<Vector3> secWaypoints = new List<Vector3>();

        while (count < 40)
        {
            // Waypoints float one unit above the tiles, plus half a unit on the row after a stair.
            var first = start + Vector3.up;
            var second = start + new Vector3(1, 1, 0);

            if (hasStairs)
            {
                first += Vector3.up * 0.5f;
                second += Vector3.up * 0.5f;
            }

            mainWaypoints.Add(first - _terrainOffset);
            secWaypoints.Add(second - _terrainOffset);

            SpawnObject(currentWorld.blockPath, start);
            SpawnObject(currentWorld.blockPath, start + Vector3.right);
            start += new Vector3(0, 0, -1);

            if (start.z == -1) break;
            // The first stair comes after 5 rows, then every _gap rows; step becomes the tile
            // height for the following rows.
            _secondSkipper--;
            if (_secondSkipper == 0)
            {
                // This continue skips the height and count update and leaves the counter at zero,
                // so it goes negative and no later stair is placed. _gap 0 also allows only one
                // stair.
                if (step > 10 || start.z < 3)
                {
                    continue;
                }

                // Stairs go on the row just laid, half a unit up, turned 180°.
                var stair = SpawnObject(_stairs, start + new Vector3(0, 0.5f, 1));
                stair.transform.localEulerAngles = new Vector3(0, 180, 0);
                stair = SpawnObject(_stairs, start + new Vector3(1, 0.5f, 1));
                stair.transform.localEulerAngles = new Vector3(0, 180, 0);
                step++;
                hasStairs = true;
                _secondSkipper += _gap;
            }
            else
            {
                hasStairs = false;
            }

            start.y = step;
            count++;
        }

        // The lists run from home outward, so their last entries, at z = 0, become the start
        // position and the portal.
        pathStartPosition = mainWaypoints[mainWaypoints.Count - 1];
        CheckNewStartEvent(pathStartPosition);
        WaypointManager.AddWaypoints(0, mainWaypoints, true);
        SecondarySpawnPoint.SetPortalPosition(secWaypoints[secWaypoints.Count - 1]);
        WaypointManager.AddWaypoints(1, secWaypoints, true);
    }

    private MapGenerator PathFromHome(int randomSeed, int[,] terrain, Vector3 housePos)
    {
        MapGenerator map = new MapGenerator(randomSeed, width, length, housePos, 0.05f);
        return map;
    }

    /// <summary>
    /// True for the 2×2 block whose lowest corner is (highestX, highestZ).
    /// </summary>
    private bool IsHome(int x, int z, int highestX, int highestZ)
    {
        return (x >= highestX && x <= highestX + 1)
               && (z >= highestZ && z <= highestZ + 1);
    }

    /// <summary>
    /// Linear scan over truncated coordinates.
    /// </summary>
    private bool IsOnPath(List<Vector2> path, int x, int z)
    {
        for (int i = 0; i < path.Count; i++)
        {
            if ((int)path[i].x == x && (int)path[i].y == z)
            {
                return true;
            }
        }

        return false;
    }

    private void SetDesertWaterLayer(int width, int length)
    {
        // Without a Generator instance the sea plane is left untouched.
        if (Generator.instance == null)
            return;
        SeaWaveManager.instance.transform.position = new Vector3(-0.5f, -1.2f, -0.5f);
        SeaWaveManager.instance.transform.localScale = new Vector3(width + 5, 2, length + 5);
    }
}
