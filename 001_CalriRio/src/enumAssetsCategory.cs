/// <summary>
/// Where a row's icon and prefab are looked up.
/// </summary>
public enum enumAssetsCategory
{
	SHOP
}
