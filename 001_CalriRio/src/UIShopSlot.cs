/// <summary>
/// One item of a shop list, named after its row; a click buys it and grants it once paid.
/// </summary>
public class UIShopSlot : UIBaseSlot
{
	public override void InitSlot(BaseItem item)
	{
		base.InitSlot(item);

		ShopItem shopItem = item as ShopItem;
		if(shopItem != null)
		{
			gameObject.name = shopItem.data.name;
		}
	}

	private void OnClick()
	{
		ShopItem shopItem = _item as ShopItem;
		ShopManager.CheckBuyShop(shopItem, () => ShopManager.ApplyPurchase(shopItem));
	}
}
