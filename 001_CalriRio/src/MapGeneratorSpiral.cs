/*
 * Builds a plateau with the house at its centre and one lane that leaves the centre heading -z,
 * turns at each border or skip line and steps down at fixed rows. Depending on the map index the
 * plateau is cut by empty grid lines, a centre cross or a corner region, or terraced; remainder 1
 * mod 3 goes to the Original generator when one is set. _skipColumnIndex, chosen in
 * RandomizeTerrain, is shared with the waypoint walk and ShouldSkipBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGeneratorSpiral : MapGenerator
{
    [SerializeField]
    private MapGeneratorOriginal _generatorOriginal;

    [SerializeField]
    private bool _randomizeTerrainFromMapIndex = true;

    private int _skipColumnIndex = -1;
    protected override bool CheckCanGenerate()
    {
        if (_generatorOriginal != null && _currentMapIndex % 3 == 1)
        {
            PathGenerator.hasSecondPath = false;
            _generatorOriginal.SetMapController(_worldMapController);
            _generatorOriginal.Generate(_randomSeed, _percent);
            return false;
        }
        return true;
    }

    protected override void SetupSize()
    {
        // Non-multiples of 3 may be rectangular; the other cases are square. A 6 × 6 map gives
        // _maxHeight 120 / 12 - 1 = 9.
        if (_randomizeTerrainFromMapIndex && _currentMapIndex % 3 != 0)
        {
            _length = 5 + RandomUtils.Range(_randomSeed, 0, 3);
            _width = 5 + RandomUtils.Range(_randomSeed, 0, 8);
        }
        else
        {
            _length = 5 + RandomUtils.Range(_randomSeed, 0, 3);
            _width = _length;
        }
        _maxHeight = 120 / (_width + _length) - 1;
    }

    protected override void RandomizeTerrain()
    {
        // A positive spacing is chosen only where the grid cut is used: index shaping off, or an
        // odd index. Otherwise -1 turns off the grid cuts and the corner cut.
        if (!_randomizeTerrainFromMapIndex || _currentMapIndex % 2 == 1)
        {
            _skipColumnIndex = 2 + RandomUtils.Range(_randomSeed, 0, 3);
        }
        else
        {
            _skipColumnIndex = -1;
        }
        for (int x = 0; x < _width; x++)
        {
            for (int z = 0; z < _length; z++)
            {
                if (_randomizeTerrainFromMapIndex)
                {
                    // The first matching cut wins. Multiples of 7 clear a central cross, odd
                    // indices clear each row and column divisible by _skipColumnIndex (including
                    // 0), and index % 17 == 12 clears cells past _skipColumnIndex.
                    if (_currentMapIndex % 7 == 0)
                    {
                        if ((x > _width / 4 && x < _width * 3 / 4) || (z > _length / 4 && z < _length * 3 / 4))
                        {
                            SetTerrain(x, z, 0);
                            continue;
                        }
                    }
                    if (_currentMapIndex % 2 == 1)
                    {
                        if (x % _skipColumnIndex == 0 || z % _skipColumnIndex == 0)
                        {
                            SetTerrain(x, z, 0);
                            continue;
                        }
                    }
                    if (_currentMapIndex % 17 == 12)
                    {
                        if (_skipColumnIndex > 0 && (x > _skipColumnIndex || z > _skipColumnIndex))
                        {
                            SetTerrain(x, z, 0);
                            continue;
                        }
                    }
                    if (_currentMapIndex % 3 == 0)
                    {
                        // Drops one level every three cells in x and z from (0, 0), so (6, 3) gets
                        // _maxHeight - 3.
                        SetTerrain(x, z, _maxHeight - (x / 3) - (z / 3));
                    }
                    else
                    {
                        SetTerrain(x, z, _maxHeight);
                    }
                }
                else
                {
                    if (x % _skipColumnIndex == 0 || z % _skipColumnIndex == 0)
                    {
                        SetTerrain(x, z, 0);
                    }
                    else
                    {
                        SetTerrain(x, z, _maxHeight);
                    }
                }
            }
        }
    }

    protected override void FindHousePlatformPosition(Vector3 dummy)
    {
        _housePlatformPosition = new Vector3(_width / 2, _maxHeight, _length / 2);
    }

    protected override void SetupPaths() { }

    protected override void SetupWaypoints()
    {
        PathGenerator.hasSecondPath = false;
        WaypointManager.Init();
        IntersectionPoint.ToggleInstance(false);
        EnemySecondarySpawnPoint.ToggleInstance(false);
        _pathPoints.Clear();

        PathPoint position = new PathPoint(_width / 2, _length / 2);
        int currentEulerY = 0;
        int height = _maxHeight - 1;
        bool hasSlope = false;
        List<Vector3> waypointsList = new List<Vector3>();
        // The walk takes at most 141 steps and stops early when it must step down at height 0.
        for (int i = 140; i >= 0; i--)
        {
            bool isLastPos = false;
            switch (currentEulerY)
            {
                case 0:
                    position += PathPoint.back;
                    if (position.z < 0 || position.z == _skipColumnIndex)
                    {
                        isLastPos = true;
                    }
                    break;
                case 90:
                    position += PathPoint.right;
                    if (position.x > _width - 1 || position.x == _skipColumnIndex)
                    {
                        isLastPos = true;
                    }
                    break;
                case 180:
                    position += PathPoint.forward;
                    if (position.z > _length - 1 || position.z == _skipColumnIndex)
                    {
                        isLastPos = true;
                    }
                    break;
                case 270:
                    position += PathPoint.left;
                    if (position.x < 0 || position.x == _skipColumnIndex)
                    {
                        isLastPos = true;
                    }
                    break;
            }
            if (isLastPos)
            {
                currentEulerY += 90;
            }
            if (currentEulerY == 360)
            {
                currentEulerY = 0;
            }
            // Step-downs happen on the row or column next to the centre and on 1 and the last row
            // or column. The cell after a step-down and every turn cell stay level.
            if (isLastPos || hasSlope)
            {
                hasSlope = false;
            }
            else if (position.z == _length / 2 - 1 || position.x == _width / 2 - 1 || position.x == 1 || position.z == 1 || position.z == _length - 1 || position.x == _width - 1)
            {
                if (height == 0 && !hasSlope)
                {
                    break;
                }
                height -= 1;
                hasSlope = true;
            }

            int pathRotation = currentEulerY == 90 ? 270 : currentEulerY == 270 ? 90 : currentEulerY;
            // Every cell is passed as descending, while the waypoint flags only slope cells.
            SpawnPath(position.ToVector3(height), hasSlope, pathRotation, true, isLastPos);
            _pathPoints.Add(position);
            waypointsList.Add(PositionToWaypoint(position.ToVector3(height), hasSlope, false));
        }

        _pathStartPosition = waypointsList[waypointsList.Count - 1];
        OnStartingPathGenerated();

        WaypointManager.AddWaypoints(0, waypointsList, true);

    }

    protected override bool ShouldSkipBlock(int x, int y, int z)
    {
        // && binds before ||. A block is skipped either in the centre column's -z half at or above
        // two below the house, where the lane's first leg runs, or on any skip line except the
        // level one below the house.
        return (x == _width / 2) && (z < _length / 2) && (y >= _housePlatformPosition.y - 2) || (_skipColumnIndex > 0 && (x % _skipColumnIndex == 0 || z % _skipColumnIndex == 0) && (y != _housePlatformPosition.y - 1));
    }
    protected override void GeneratePaths() { }
}
