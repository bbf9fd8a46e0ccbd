/// <summary>
/// The kind of land a WorldMapController builds (used by props and enemies that fit a habitat).
/// </summary>
public enum Habitat {
    Forest,
    Island,
    Snow,
    Lava,
    Graveyard,
    Candy,
}
