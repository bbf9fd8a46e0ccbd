/*
 * Builds a hill that peaks at the centre, with the house on the top row or on column 0 and an
 * optional prop on a flattened peak. FindHousePlatformPosition chooses the house side and peak
 * position, SetHousePlatformTerrain flattens the peak, SpawnHouse turns the house and places the
 * prop, and CanGenerateProps keeps props clear of it. _isHouseOnTopRow and
 * _peakPropPlatformPosition carry these choices between the steps. SetupWaypoints lays one lane
 * from beside the house around the map border with random one-block slopes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGeneratorPyramid : MapGenerator
{
    [SerializeField]
    private GameObject _peakPropPrefab;

    [SerializeField]
    private int _peakPropSize = 3;

    [SerializeField]
    private Vector3 _peakPropOffset = Vector3.down * 0.5f;

    private bool _isHouseOnTopRow;
    private Vector3 _peakPropPlatformPosition;

    protected override void SetupSize()
    {
        _length = RandomUtils.Range(_randomSeed, 8, 13);
        _width = RandomUtils.Range(_randomSeed, 10, 15);
        _maxHeight = RandomUtils.Range(_randomSeed, 4, 6);
    }

    protected override void RandomizeTerrain()
    {
        float maxDistance = new Vector2(_width, _length).magnitude;
        float x = _width / 2f;
        float z = _length / 2f;
        for (int xIndex = 0; xIndex < _width; xIndex++)
        {
            for (int zIndex = 0; zIndex < _length; zIndex++)
            {
                float distance = new Vector2(xIndex - x, zIndex - z).magnitude;
                // percent falls from 1 at the centre to 0 at half the diagonal. On a 10 × 8 map
                // the diagonal is about 12.8, so a corner 6.4 away gets height 1, while the centre
                // gets 1 plus 75–100% of _maxHeight.
                float percent = 1f - 2f * distance / maxDistance;
                SetTerrain(xIndex, zIndex, 1 + _maxHeight * RandomUtils.Range(_randomSeed, 0.75f, 1f) * percent);
            }
        }
    }

    protected override void FindHousePlatformPosition(Vector3 dummy)
    {
        // The incoming hint is ignored, and one draw picks both side and position. Below 0.5 the
        // house goes on row _length - 2 at x = 1 + (int)(_width * random * 2), so width 12 with
        // 0.2 gives 5. Otherwise it goes on column 0, with z taken from 1 - random and clamped to
        // 1.._length - 2.
        float random = RandomUtils.Value(_randomSeed);
        _isHouseOnTopRow = random < 0.5f;
        int x = _isHouseOnTopRow ? Mathf.Clamp(1 + (int)(_width * random * 2), 1, _width - 2) : 0;
        int z = !_isHouseOnTopRow ? Mathf.Clamp(1 + (int)(_length * (1 - random) * 2), 1, _length - 2) : _length - 2;
        _housePlatformPosition = new Vector3(x, RandomUtils.Range(_randomSeed, (int)_houseHeightRange.x, (int)_houseHeightRange.y + 1), z);
        if (_peakPropPrefab != null)
        {
            _peakPropPlatformPosition = new Vector3(_width / 2, _maxHeight, _length / 2);
        }
    }

    protected override void SetHousePlatformTerrain()
    {
        base.SetHousePlatformTerrain();

        if (_peakPropPrefab != null)
        {
            // The flattened square spans -size..size, so a size of 3 flattens 3 × 3 and a size of
            // 4 flattens 5 × 5.
            int size = _peakPropSize / 2;
            for (int x = -size; x <= size; x++)
            {
                for (int z = -size; z <= size; z++)
                {
                    SetTerrain(_peakPropPlatformPosition.x + x, _peakPropPlatformPosition.z + z, _peakPropPlatformPosition.y);
                }
            }
        }
    }

    protected override void SpawnHouse()
    {
        base.SpawnHouse();
        if (_isHouseOnTopRow)
        {
            _houseGO.transform.eulerAngles = Vector3.up * 90;
        }

        if (_peakPropPrefab != null)
        {
            GameObject peakProp = Instantiate(_peakPropPrefab, MapGeneratorController.propsHolderTF);
            // The grid position is converted to centred coordinates before the configured offset
            // is applied.
            peakProp.transform.position = _peakPropPlatformPosition - _terrainOffset + _peakPropOffset;

            if (!_isHouseOnTopRow)
            {
                if (_housePlatformPosition.x < 0)
                {
                    peakProp.transform.localEulerAngles = Vector3.up * 90;
                }
                else
                {
                    peakProp.transform.localEulerAngles = Vector3.down * 90;
                }
            }
        }
    }

    protected override void SetupPaths() { }

    protected override void SetupWaypoints()
    {
        PathGenerator.hasSecondPath = false;
        WaypointManager.Init();
        IntersectionPoint.ToggleInstance(false);
        EnemySecondarySpawnPoint.ToggleInstance(false);
        _pathPoints.Clear();
        
        PathPoint position, nextPosition;
        int currentEulerY = 0;
        // From the top row the walk starts heading -x; from column 0 it starts heading -z. The
        // diagonal neighbour is lowered to the house height when it stands above it.
        if (_isHouseOnTopRow)
        {
            position = new PathPoint((int)_housePlatformPosition.x, _length - 1);
            nextPosition = new PathPoint((int)_housePlatformPosition.x - 1, _length - 2);
            currentEulerY = 270;
        }
        else
        {
            position = new PathPoint(0, (int)_housePlatformPosition.z);
            nextPosition = new PathPoint(1, (int)_housePlatformPosition.z - 1);
        }

        if (_terrain[nextPosition.x, nextPosition.z] > _housePlatformPosition.y)
        {
            SetTerrain(nextPosition.x, nextPosition.z, _housePlatformPosition.y);
        }

        int currentHeight = (int)_housePlatformPosition.y - 1;
        List<Vector3> waypointsList = new List<Vector3>();
        bool hasSlope = false;

        // The step count is two short of the border's 2 * (_width + _length) - 4 cells, so 10 × 8
        // gives 30. It drops by one more for the start positions tested below, so the lane stops
        // before meeting the house again.
        int roundbackCheck = (2 * (_width + _length)) - 6;
        if ((_isHouseOnTopRow && (position.x == 0 || position.x == _width - 2)) || (!_isHouseOnTopRow && (position.z == 0 || position.z == _length - 2)))
        {
            roundbackCheck--;
        }

        for (int i = 0; i < roundbackCheck; i++)
        {
            bool isLastPos = false;
            switch (currentEulerY)
            {
                case 0:
                    position += PathPoint.back;
                    if (position.z <= 0)
                    {
                        isLastPos = true;
                    }
                    break;
                case 90:
                    position += PathPoint.right;
                    if (position.x >= _width - 1)
                    {
                        isLastPos = true;
                    }
                    break;
                case 180:
                    position += PathPoint.forward;
                    if (position.z >= _length - 1)
                    {
                        isLastPos = true;
                    }
                    break;
                case 270:
                    position += PathPoint.left;
                    if (position.x <= 0)
                    {
                        isLastPos = true;
                    }
                    break;
            }

            // Reaching a border advances the heading 0 (-z), 90 (+x), 180 (+z), 270 (-x), then
            // wraps to 0.
            if (isLastPos)
            {
                currentEulerY += 90;
            }
            if (currentEulerY == 360)
            {
                currentEulerY = 0;
            }

            bool positiveSlope = false;
            bool negativeSlope = false;

            // Turn cells, the cell after a slope, and the first and last steps stay flat.
            // Elsewhere a roll below 0.25 steps down (positiveSlope) when above 1, and a roll from
            // 0.25 to 0.5 steps up when below _maxHeight - 1.
            if (isLastPos || hasSlope)
            {
                hasSlope = false;
            }
            else if (i > 0 && i < roundbackCheck - 1)
            {
                float slopeRoll = RandomUtils.Value(_randomSeed);
                positiveSlope = currentHeight > 1 && slopeRoll < 0.25f;
                negativeSlope = currentHeight < _maxHeight - 1 && slopeRoll >= 0.25f && slopeRoll < 0.5f;
                if (positiveSlope)
                {
                    currentHeight -= 1;
                }
                else if (negativeSlope)
                {
                    currentHeight += 1;
                }
                hasSlope = positiveSlope || negativeSlope;
            }

            int pathRotation = currentEulerY == 90 ? 270 : currentEulerY == 270 ? 90 : currentEulerY;
            SpawnPath(position.ToVector3(currentHeight), hasSlope, pathRotation, positiveSlope, isLastPos);
            _pathPoints.Add(position);
            // The cell under the lane is set one block above the lane height.
            SetTerrain(position.x, position.z, currentHeight + 1);
            waypointsList.Add(PositionToWaypoint(position.ToVector3(currentHeight), positiveSlope, negativeSlope));
        }

        _pathStartPosition = waypointsList[waypointsList.Count - 1];
        OnStartingPathGenerated();

        WaypointManager.AddWaypoints(0, waypointsList, true);
    }

    protected override void GeneratePaths() { }

    protected override bool CanGenerateProps(Vector3 position)
    {
        if (!base.CanGenerateProps(position))
        {
            return false;
        }

        // Props stay more than 1.5 times the prop size from the peak platform, e.g. size 3 gives
        // 4.5. Without a peak prop there is no platform to keep clear.
        return _peakPropPrefab == null || Vector3.Distance(position, _peakPropPlatformPosition) > (_peakPropSize / 2f) * 3;
    }
}
