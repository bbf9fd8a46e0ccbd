/// <summary>
/// The game modes ("worlds"); each scene WorldController serves one of them.
/// </summary>
public enum WorldType {
    Hometown,
    Dungeon,
    Endless,
    Whale,
    AR,
    GoldRush,
    Adventure,
}
