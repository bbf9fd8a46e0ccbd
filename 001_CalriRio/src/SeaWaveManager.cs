/// <summary>
/// The older name of SeaEnemySpawner (IntroManager stops its spawning through it).
/// </summary>
public class SeaWaveManager : SeaEnemySpawner
{
}
