/*
 * Builds a square Perlin-noise height map, keeps the house platform near the far rows and lays two
 * side-by-side enemy lanes from the house to the opposite edge row. SetupWaypoints walks segments
 * that alternate between z and x, with lengths chosen by FindNextPath, spawning path tiles as it
 * goes and collecting main and secondary waypoints. The lanes are registered as routes 0 and 1,
 * the secondary spawn point moves to the end of route 1, and both lanes are copied into
 * _pathPoints as grid cells. SetupPaths and GeneratePaths stay empty because the tiles are placed
 * during the walk.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGeneratorDouble : MapGenerator
{
    protected override void SetupSize()
    {
        // Width equals length. A draw of 0.5 gives 12 + 2 = 14 cells per side, and another draw of
        // 0.5 gives _maxHeight 5.
        _length = 12 + (int)(RandomUtils.Value(_randomSeed) * 4);
        _width = _length;
        _maxHeight = (int)(RandomUtils.Value(_randomSeed) * 4 + 3);
    }

    protected override void RandomizeTerrain()
    {
        // The random sample offset picks a different part of the noise field for each seed, and
        // noiseScale sets how many hills fit across the map. Adding 1 lifts the lowest cells to
        // about one block.
        float random = RandomUtils.Value(_randomSeed) * 20;
        float noiseScale = RandomUtils.Value(_randomSeed) + 0.7f;
        for (int x = 0; x < _width; x++)
        {
            for (int z = 0; z < _length; z++)
            {
                float y = Mathf.PerlinNoise(x / (float)_width * noiseScale + random, z / (float)_length * noiseScale + random) * _maxHeight;
                SetTerrain(x, z, y + 1);
            }
        }
    }

    protected override void SetupHousePlatform()
    {
        FindHousePlatformPosition(new Vector3(_width / 2 - 1, 1, _length - 2));
        // Wherever FindHousePlatformPosition puts the platform, a z more than three rows from the
        // far edge is pulled back to row _length - 2, keeping x and height. For length 14, any z
        // below 10 becomes 12.
        if (_housePlatformPosition.z < _length - 4)
        {
            _housePlatformPosition = new Vector3(_housePlatformPosition.x, _housePlatformPosition.y, _length - 2);
        }
        SetHousePlatformTerrain();
    }

    protected override void SetupPaths() { }

    /// <summary>
    /// Builds two parallel enemy routes from the house toward the first or last row. mainWaypoints
    /// is the main lane and secondaryWaypoints runs one block to the side. Both are stored relative
    /// to the terrain centre.
    /// </summary>
    protected override void SetupWaypoints()
    {
        PathGenerator.hasSecondPath = true;
        IntersectionPoint.ToggleInstance(false);
        EnemySecondarySpawnPoint.ToggleInstance(true);

        int lostCheck = 0;
        WaypointManager.Init();
        List<Vector3> mainWaypoints = new List<Vector3>();
        List<Vector3> secondaryWaypoints = new List<Vector3>();

        // The lanes head away from the house: +1 toward the last row when the house lies in the
        // first half, otherwise -1 toward row 0.
        int finalDirectionZ = _housePosition.z < _length / 2 ? 1 : -1;
        Vector3 _pathPoint = _housePosition + new Vector3(-0.5f, -_houseHeightOffset - 1, 0.5f * finalDirectionZ);
        Vector3 _lastSecondaryPointOffset = Vector3.right;
        Vector2 _lastDirection = Vector2.zero;
        Vector2 _nextDirection = Vector2.left;
        float _lastHeight = _pathPoint.y;

        // Each pass walks one straight segment. The loop ends when the point reaches row 0 or the
        // last row, or after 50 segments.
        while (_pathPoint.z > 0 && _pathPoint.z < _length - 1 && lostCheck < 50)
        {
            _nextDirection = FindNextPath(_lastDirection, _pathPoint, finalDirectionZ);

            Vector2 _normalized = _nextDirection / _nextDirection.magnitude;
            // Beside a z-running segment the secondary lane is one block in +x. Beside an
            // x-running segment it is one block along z, e.g. moving left with finalDirectionZ -1
            // gives Vector3.back.
            _lastSecondaryPointOffset = Vector3.right;
            if (_normalized.x != 0)
            {
                _lastSecondaryPointOffset = Vector3.back * _normalized.x * finalDirectionZ;
            }

            // Tile rotation for each heading: +x is 270, -x is 90, +z is 180 and -z is 0.
            int pathRotation = 0;
            if (_nextDirection.x > 0)
            {
                pathRotation = 270;
            }
            else if (_nextDirection.x < 0)
            {
                pathRotation = 90;
            }
            else if (_nextDirection.y > 0)
            {
                pathRotation = 180;
            }

            // One cell per unit of segment length, so a segment of (-7, 0) walks seven cells.
            for (int i = 0; i < _nextDirection.magnitude; i++)
            {
                _pathPoint += new Vector3(_normalized.x, 0, _normalized.y);
                if (_pathPoint.z < 0 || _pathPoint.z >= _length) { break; }
                _lastHeight = _pathPoint.y;
                _pathPoint.y = _terrain[(int)_pathPoint.x, (int)_pathPoint.z] - 1;
                // Only inner cells follow the terrain. The first two and last two cells of a
                // segment keep the previous height, so turns stay level; in a 7-cell segment only
                // cells 2 to 4 follow the ground.
                if (i > 1 && i < _nextDirection.magnitude - 2)
                {
                }
                else
                {
                    _pathPoint.y = _lastHeight;
                }

                // Height changes by at most one block per cell, so a jump from 2 to 5 becomes 3.
                if (Mathf.Abs(_pathPoint.y - _lastHeight) > 1) { _pathPoint.y = _lastHeight + (_pathPoint.y > _lastHeight ? 1 : -1); }

                bool hasSlope = _pathPoint.y != _lastHeight;
                SpawnPath(_pathPoint, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                Vector3 _secondaryPoint = _pathPoint + Vector3.up;
                // At the corner cell a secondary tile is added only after a z-run that turns
                // toward -x, after a +x run, or on the first segment. Other corners get none.
                if (i == 0)
                {
                    _pathPoint.y = _lastHeight;
                    if (_lastDirection.y != 0 && _normalized.x < 0)
                    {
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                    }
                    else if (_lastDirection.x > 0)
                    {
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                    }
                    else if (lostCheck == 0)
                    {
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                    }
                }
                else if (i == _nextDirection.magnitude - 1)
                {
                    _pathPoint.y = _lastHeight;
                    if (_pathPoint.z == 0 || _pathPoint.z == _length - 1)
                    {
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                    }
                    else if (_nextDirection.x > 0 || (_nextDirection.y != 0 && FindNextPath(_nextDirection, _pathPoint, finalDirectionZ).x < 0))
                    {
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                        SpawnPath(_pathPoint + _lastSecondaryPointOffset + new Vector3(_normalized.x, 0, _normalized.y), hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up + new Vector3(_normalized.x, 0, _normalized.y);
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                        SpawnPath(_pathPoint + new Vector3(_normalized.x, 0, _normalized.y), hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                        _secondaryPoint = _pathPoint + new Vector3(_normalized.x, 0, _normalized.y) + Vector3.up;
                        secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                    }
                }
                else
                {
                    SpawnPath(_pathPoint + _lastSecondaryPointOffset, hasSlope, pathRotation, _pathPoint.y < _lastHeight, _nextDirection != _lastDirection);
                    _secondaryPoint = _pathPoint + _lastSecondaryPointOffset + Vector3.up;
                    secondaryWaypoints.Add(_secondaryPoint - _terrainOffset);
                }
                // Waypoints sit one block above the tile and are shifted by _terrainOffset into
                // centred coordinates.
                Vector3 foundPoint = _pathPoint + Vector3.up;
                mainWaypoints.Add(foundPoint - _terrainOffset);
            }

            _lastDirection = _normalized;
            lostCheck++;
        }

        // The last main waypoint, at the far end of the walk, becomes the path start. Both lists
        // need at least one point here.
        _pathStartPosition = mainWaypoints[mainWaypoints.Count - 1];
        OnStartingPathGenerated();
        WaypointManager.AddWaypoints(0, mainWaypoints, true);
        EnemySecondarySpawnPoint.SetPosition(secondaryWaypoints[secondaryWaypoints.Count - 1]);
        WaypointManager.AddWaypoints(1, secondaryWaypoints, true);

        _pathPoints.Clear();
        // _terrainOffset is added back and the result truncated to recover grid cells. Both lanes
        // go into one list, main lane first.
        foreach (Vector3 foundPoint in mainWaypoints)
        {
            Vector3 foundPos = foundPoint + _terrainOffset;
            _pathPoints.Add(new PathPoint((int)foundPos.x, (int)foundPos.z));
        }
        foreach (Vector3 foundPoint in secondaryWaypoints)
        {
            Vector3 foundPos = foundPoint + _terrainOffset;
            _pathPoints.Add(new PathPoint((int)foundPos.x, (int)foundPos.z));
        }
    }

    private Vector2 FindNextPath(Vector2 lastDirection, Vector3 position, int finalDirectionZ)
    {
        // A zero direction counts as left, so the first segment runs along z.
        if (lastDirection == Vector2.zero)
        {
            lastDirection = Vector2.left;
        }
        // After a z-run the next run goes along x toward the wider side. Its length is drawn from
        // 5 up to two cells short of that edge.
        if (lastDirection.x == 0)
        {
            if (position.x > _width / 2)
            {
                return Vector2.left * (int)RandomUtils.Range(_randomSeed, 5, position.x - 2);
            }
            else
            {
                return Vector2.right * (int)RandomUtils.Range(_randomSeed, 5, _width - position.x - 2);
            }
        }
        else
        {
            if (finalDirectionZ > 0)
            {
                // Within five rows of the edge the run goes exactly to the edge row: z 10 on
                // length 14 gives up * 3 and ends at row 13. Otherwise a length from 5 up to the
                // remaining rows is drawn.
                if (position.z + 5 >= _length)
                {
                    return Vector2.up * (_length - 1 - position.z);
                }
                return Vector2.up * (int)RandomUtils.Range(_randomSeed, 5, _length - position.z);
            }
            else
            {
                // This is the mirror case toward row 0; z 3 gives down * 3.
                if (position.z - 5 < 0)
                {
                    return Vector2.down * (position.z);
                }
                return Vector2.down * (int)RandomUtils.Range(_randomSeed, 5, position.z);
            }
        }
    }
    protected override void GeneratePaths() { }
}
