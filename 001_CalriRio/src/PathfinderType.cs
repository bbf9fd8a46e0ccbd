/// <summary>
/// Two pathfinder kinds: GridBased is explicitly zero, so WaypointBased is one.
/// </summary>
public enum PathfinderType
{
    GridBased = 0,
    WaypointBased
}
