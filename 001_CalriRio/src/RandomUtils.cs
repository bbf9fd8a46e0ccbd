using System.Collections.Generic;

/// <summary>
/// Seeded random numbers. Calls with a seed read that seed's own sequence, so the same seed gives
/// the same values and another seed other values. InitState restarts the unseeded sequence with
/// the given seed and every seed's sequence from its start.
/// </summary>
public static class RandomUtils {
    #region Properties
    private static System.Random _random = new System.Random();
    private static Dictionary<int, System.Random> _seededRandoms = new Dictionary<int, System.Random>();
    #endregion

    #region Methods
    public static void InitState(int seed) {
        _random = new System.Random(seed);
        _seededRandoms.Clear();
    }

    private static System.Random GetRandom(int seed) {
        System.Random random;
        if(!_seededRandoms.TryGetValue(seed, out random)) {
            random = new System.Random(seed);
            _seededRandoms[seed] = random;
        }
        return random;
    }

    /// <summary>
    /// In [0, 1).
    /// </summary>
    public static float Value() {
        return (float)_random.NextDouble();
    }

    public static float Value(int seed) {
        return (float)GetRandom(seed).NextDouble();
    }

    /// <summary>
    /// max is exclusive. Returns min when max is not above it.
    /// </summary>
    public static int Range(int min, int max) {
        return max <= min ? min : _random.Next(min, max);
    }

    public static int Range(int seed, int min, int max) {
        return max <= min ? min : GetRandom(seed).Next(min, max);
    }

    public static float Range(int seed, float min, float max) {
        return min + (max - min) * Value(seed);
    }
    #endregion
}
