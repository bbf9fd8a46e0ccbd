/// <summary>
/// The category a localized term is kept under ("Category/Term").
/// </summary>
public enum TermCategory
{
    Button,
    Enemy,
    Game,
    InGame,
    Menu,
    Message,
    Mission,
    Shop,
    Social,
    World
}
