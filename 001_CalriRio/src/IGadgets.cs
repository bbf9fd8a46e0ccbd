/// <summary>
/// A gadget piece placed on the map; Init sets it up for the current map.
/// </summary>
public interface IGadgets
{
    void Init();
}
