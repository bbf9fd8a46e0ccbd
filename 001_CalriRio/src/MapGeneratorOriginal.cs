/*
 * Builds the basic random map: its size depends on mission, gold rush or map index, and its
 * heights come from jittered Perlin noise.
 */
using UnityEngine;

public class MapGeneratorOriginal : MapGenerator
{
    protected override void SetupSize()
    {
        int currentMapIndex = _currentMapIndex;
        _width = 6;
        _length = 6;

        // The cases are checked in order, so a mission wins over gold rush and the index rules.
        // The default adds up to its own size again; a draw of 0.5 turns 6 into 9.
        if (MissionManager.onMission)
        {
            _length = 25;
            _width = 3;
        }
        else if (GoldRushManager.isOn)
        {
            _width = 7;
            _length = 7;
        }
        else if (currentMapIndex % 4 == 0)
        {
            _length = 6;
            _width = 6;
        }
        else if (currentMapIndex % 7 == 0)
        {
            _length = 9 + RandomUtils.Range(_randomSeed, 0, 7);
            _width = 4 + RandomUtils.Range(_randomSeed, 0, 2);
        }
        else
        {
            _length += (int)(_length * RandomUtils.Value(_randomSeed));
            _width += (int)(_width * RandomUtils.Value(_randomSeed));
        }

        if (currentMapIndex > 8)
        {
            // The height budget shrinks with area, e.g. 6 × 6 gives 140 / 12 = 11.
            _maxHeight = MissionManager.onMission ? 10 : 140 / (_width + _length);
        }
        else
        {
            _maxHeight = 5;
        }

        // Map index 4 is always 12 × 5, set after its height.
        if (currentMapIndex == 4)
        {
            _length = 12;
            _width = 5;
        }
    }

    protected override void RandomizeTerrain()
    {
        int vacantZIndex = RandomUtils.Range(_randomSeed, 0, _length / 2);
        int vacantZIndex2 = RandomUtils.Range(_randomSeed, vacantZIndex, _length - 1);
        for (int x = 0; x < _width; x++)
        {
            for (int z = 0; z < _length; z++)
            {
                if (_currentMapIndex >= 0)
                {
                    // Above index 10, rows vacantZIndex to vacantZIndex2 are cleared to 0, cutting
                    // a gap across the map.
                    if (_currentMapIndex > 10 && z >= vacantZIndex && z <= vacantZIndex2)
                    {
                        _terrain[x, z] = 0;
                    }
                    else
                    {
                        // Each cell draws new offsets, so neighbouring heights vary more than
                        // plain noise; the +1 keeps land at least one block high.
                        float y = Mathf.PerlinNoise(x / (float)_width + RandomUtils.Value(_randomSeed) * 0.5f, z / (float)_length + RandomUtils.Value(_randomSeed) * 0.5f) * _maxHeight;
                        _terrain[x, z] = (int)y + 1;
                    }
                }
                else
                {
                    _terrain[x, z] = x / 4 + 1;
                }
            }
        }
    }
}
