/// <summary>
/// Gadget rows; GadgetManager reads them through DatabaseManager.GetDatas.
/// </summary>
public class GadgetDatabase : Database<GadgetData>
{
}
