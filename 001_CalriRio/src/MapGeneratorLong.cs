/*
 * Builds a long mirrored strip with a two-lane route down its centre, from the house at the far
 * end to row 0, climbing one block at each stair. In the hometown some map ids are handed to the
 * Original or Spiral generator instead. RandomizeTerrain sets _stairGap, which SetupWaypoints uses
 * to space the stairs; without it the initial 5 applies. ShouldSkipBlock keeps the two centre
 * columns empty so the path blocks fill that channel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGeneratorLong : MapGenerator
{
    [SerializeField]
    private MapGeneratorOriginal _generatorOriginal;

    [SerializeField]
    private MapGeneratorSpiral _generatorSpiral;

    private int _stairGap = 5;
    protected override bool CheckCanGenerate()
    {
        // The checks run in order, so id 9 (9 % 4 == 1) goes to the Original generator even though
        // it is also a multiple of 3. Both branches return false after delegating.
        if (WorldManager.currentWorldType == WorldType.Hometown)
        {
            if (HometownManager.currentMapId % 4 == 1)
            {
                PathGenerator.hasSecondPath = false;
                _generatorOriginal.SetMapController(_worldMapController);
                _generatorOriginal.Generate(_randomSeed, _percent);
                return false;
            }
            else if (HometownManager.currentMapId % 3 == 0)
            {
                PathGenerator.hasSecondPath = false;
                _generatorSpiral.SetMapController(_worldMapController);
                _generatorSpiral.Generate(_randomSeed, _percent);
                return false;
            }
        }
        return true;
    }

    protected override void SetupSize()
    {
        if (MissionManager.onMission)
        {
            _length = 25;
            _width = 3;
        }
        else
        {
            _length = 20 + (int)(10 * RandomUtils.Value(_randomSeed));
            // Outside missions the width is even. A draw of 0.5 gives (3 + 1) * 2 = 8, which puts
            // the centre columns 3 and 4 at the exact middle.
            _width = (3 + (int)(3 * RandomUtils.Value(_randomSeed))) * 2;
        }

        _maxHeight = 5;
    }

    protected override void RandomizeTerrain()
    {
        float stairSplit = 0.5f * RandomUtils.Value(_randomSeed);
        float stairEndHeight = 1 + 3 * RandomUtils.Value(_randomSeed);
        bool flatPath = RandomUtils.Value(_randomSeed) > 0.3f;
        int topSplit = 3 + (int)(RandomUtils.Value(_randomSeed) * 3);
        int bottomSplit = (int)(RandomUtils.Value(_randomSeed) * 3);
        _stairGap = (int)(RandomUtils.Value(_randomSeed) * 10);
        // Only the left half is computed, and each value is mirrored into column _width - 1 - x.
        for (int x = 0; x < _width / 2; x++)
        {
            for (int z = 0; z < _length; z++)
            {
                int y = 0;
                if (z < _length - 3)
                {
                    // The stair profile grows toward row 0, more slowly for a larger _stairGap,
                    // plus a sine wave. It only survives when bottomSplit is 2; otherwise the next
                    // branch replaces it.
                    y = (_length - z) / (1 + _stairGap) + (int)(stairEndHeight * Mathf.Sin((_length - z - 2) * Mathf.PI * stairSplit));
                }
                if (bottomSplit == 2 && z % topSplit == 0)
                {
                    y = 0;
                }
                else if (bottomSplit != 2)
                {
                    y = (int)(RandomUtils.Value(_randomSeed) * _maxHeight);
                }
                else
                {
                    y += (int)(_width / stairEndHeight - x);
                }

                if (z >= _length - 3)
                {
                    y = 1;
                }

                // flatPath raises the centre by 3 and lowers cells by their distance from it.
                // Otherwise cells rise with that distance, forming a valley. Heights are capped at
                // 15.
                if (flatPath)
                {
                    y -= Mathf.Abs(_width / 2 - x) - 3;
                }
                else
                {
                    y += Mathf.Abs(_width / 2 - x);
                }
                if (y > 15)
                {
                    y = 15;
                }
                _terrain[x, z] = y;
                _terrain[_width - 1 - x, z] = y;
            }
        }
    }

    protected override void SetupHousePlatform()
    {
        // Width 8 and length 25 give a height-2 block covering x 3–4 and z 23–24.
        _housePlatformPosition = new Vector3(_width / 2 - 1, 1, _length - 2);

        for (int x = 0; x <= 1; x++)
        {
            for (int z = 0; z <= 1; z++)
            {
                _terrain[(int)(_housePlatformPosition.x + x), (int)(_housePlatformPosition.z + z)] = 2;
            }
        }
    }

    protected override void SetupPaths() { }

    /// <summary>
    /// Two lanes run down the two centre columns from row _length - 3 to row 0. mainWaypoints is
    /// the left column and secondaryWaypoints the right one. tryCount caps the walk at 40 rows.
    /// </summary>
    protected override void SetupWaypoints()
    {
        PathGenerator.hasSecondPath = true;
        IntersectionPoint.ToggleInstance(false);
        EnemySecondarySpawnPoint.ToggleInstance(true);

        int tryCount = 0;
        // The walk starts on the left centre column three rows from the end, at height 1. Each
        // pass handles one row toward row 0, placing a block for each lane.
        Vector3 pathPoint = new Vector3(_width / 2 - 1, 1, _length - 3);
        int stairCount = 1;
        int stairGap = 5;
        bool isStair = false;
        WaypointManager.Init();

        List<Vector3> mainWaypoints = new List<Vector3>();
        List<Vector3> secondaryWaypoints = new List<Vector3>();

        while (tryCount < 40)
        {
            Vector3 foundPoint = pathPoint + Vector3.up;
            Vector3 secondaryPoint = pathPoint + new Vector3(1, 1, 0);
            SpawnObject(_worldMapController.blockPathPrefab, pathPoint, false);
            SpawnObject(_worldMapController.blockPathPrefab, pathPoint + Vector3.right, false);

            pathPoint += Vector3.back;

            // Row 0 gets blocks, but the loop stops before adding its waypoints.
            if (pathPoint.z == -1) { break; }

            // The first stair comes after five rows, then one every _stairGap rows. A refused
            // stair (more than 10 already, or z below 3) skips that row's waypoints and pushes the
            // counter below zero, ending stairs. A _stairGap of 0 also ends them after the first.
            stairGap--;
            if (stairGap == 0)
            {
                if (stairCount <= 10 && pathPoint.z >= 3)
                {
                    // Both stairs go on the row just left, half a block up and turned 180 degrees.
                    Transform stair = SpawnObject(_worldMapController.stairsPrefab, pathPoint + new Vector3(0, 0.5f, 1), false).transform;
                    stair.localEulerAngles = Vector3.up * 180;
                    stair = SpawnObject(_worldMapController.stairsPrefab, pathPoint + new Vector3(1, 0.5f, 1), false).transform;
                    stair.localEulerAngles = Vector3.up * 180;
                    stairCount++;
                    isStair = true;
                    stairGap += _stairGap;
                }
                else
                {
                    continue;
                }
            }
            else
            {
                isStair = false;
            }
            if (isStair)
            {
                foundPoint += Vector3.up * 0.5f;
                secondaryPoint += Vector3.up * 0.5f;
            }

            mainWaypoints.Add(foundPoint - _terrainOffset);
            secondaryWaypoints.Add(secondaryPoint - _terrainOffset);

            // Each stair raises the rows after it by one, because the height equals the stair
            // count.
            pathPoint.y = stairCount;

            tryCount += 1;
        }

        _pathStartPosition = mainWaypoints[mainWaypoints.Count - 1];
        OnStartingPathGenerated();

        WaypointManager.AddWaypoints(0, mainWaypoints, true);
        EnemySecondarySpawnPoint.SetPosition(secondaryWaypoints[secondaryWaypoints.Count - 1]);
        WaypointManager.AddWaypoints(1, secondaryWaypoints, true);
    }

    protected override bool ShouldSkipBlock(int x, int y, int z)
    {
        // Skips the two centre columns in every row except the last two, which lie under the
        // house.
        return (x == _width / 2 || x == _width / 2 - 1) && z < _length - 2;
    }
    protected override void GeneratePaths() { }
}
