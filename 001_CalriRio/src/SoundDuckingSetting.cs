/// <summary>
/// Ducking settings
/// </summary>
public enum SoundDuckingSetting
{
    /// <summary>
    /// DoNotDuck is 0 and so the default; later members take 1, 2, 3.
    /// </summary>
    DoNotDuck = 0,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
}
