/*
 * Builds a square map that is terraced or flat, with some indices emptying parts of it. In the
 * hometown, multiples of 3 go to the Original generator. During gold rush the index is 0 and the
 * size is 7 × 7.
 */
using UnityEngine;

public class MapGeneratorSquare : MapGenerator
{
    [SerializeField]
    private MapGeneratorOriginal _generatorOriginal;

    [SerializeField]
    private bool _removeLandBlocksRandomly = true;

    protected override int _currentMapIndex => GoldRushManager.isOn ? 0 : HometownManager.currentMapId;

    protected override bool CheckCanGenerate()
    {
        if (WorldManager.currentWorldType == WorldType.Hometown && HometownManager.currentMapId % 3 == 0 && _generatorOriginal != null)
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
        if (GoldRushManager.isOn)
        {
            _width = 7;
            _length = 7;
        }
        else
        {
            _length = 8 + (int)(4 * RandomUtils.Value(_randomSeed));
            _width = _length;
        }
        // For example, 8 × 8 gives 140 / 16 = 8.
        _maxHeight = 140 / (_width + _length);
    }

    protected override void RandomizeTerrain()
    {
        int landPieceOffset = (int)(3 * RandomUtils.Value(_randomSeed));
        for (int xIndex = 0; xIndex < _width; xIndex++)
        {
            for (int zIndex = 0; zIndex < _length; zIndex++)
            {
                // Index % 4 == 1 clears a central cross first. Index % 11 == 0 clears all
                // remaining cells; this includes index 0, and so every gold rush map, when
                // _removeLandBlocksRandomly is set.
                if (_removeLandBlocksRandomly && _currentMapIndex % 4 == 1)
                {
                    if ((xIndex > _width / 4 && xIndex < _width * 3 / 4) || (zIndex > _width / 4 && zIndex < _width * 3 / 4))
                    {
                        _terrain[xIndex, zIndex] = 0;
                        continue;
                    }
                }
                if (_removeLandBlocksRandomly && _currentMapIndex % 11 == 0)
                {
                    _terrain[xIndex, zIndex] = 0;
                }
                else if (landPieceOffset > 0)
                {
                    // Terraces rise one level every landPieceOffset columns, so an offset of 2
                    // gives 1, 1, 2, 2, and so on. An offset of 0 gives a flat height of 3.
                    _terrain[xIndex, zIndex] = (xIndex / landPieceOffset) + 1;
                }
                else
                {
                    _terrain[xIndex, zIndex] = 3;
                }
            }
        }
    }

    protected override int GetNextElevated(PathPoint pathPoint, ref int lastHeight)
    {
        // Steps down when above 1, or when at least one below the house. The decremented value is
        // written to the cell and back to the caller, so 3 becomes 2. The method returns
        // RandomUtils.Range(_randomSeed, 0, 5).
        if (lastHeight > 1 || lastHeight >= _housePlatformPosition.y - 1)
        {
            SetTerrain(pathPoint.x, pathPoint.z, lastHeight -= 1);
        }
        else
        {
            SetTerrain(pathPoint.x, pathPoint.z, lastHeight);
        }

        return RandomUtils.Range(_randomSeed, 0, 5);
    }
}
