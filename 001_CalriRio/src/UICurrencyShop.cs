using System.Collections.Generic;

/// <summary>
/// The coin and gem shop: lists what ShopManager hands it when it opens, shown and hidden by the
/// manager.
/// </summary>
public class UICurrencyShop : UIGroupItemSlot
{
	private void Awake()
	{
		ShopManager.shopInitEvent				+= OnShopInit;
		ShopManager.currencyShopUIToggledEvent	+= OnToggled;
	}

	private void OnDestroy()
	{
		ShopManager.shopInitEvent				-= OnShopInit;
		ShopManager.currencyShopUIToggledEvent	-= OnToggled;
	}

	private void OnShopInit(List<BaseItem> items)
	{
		Init(items, true);
	}

	private void OnToggled(bool isShown, bool isGem)
	{
		Toggle(isShown);
	}

	// Override: back to the screen the shop was opened from
	public override void OnBackClick()
	{
		ShopManager.ToggleCurrencyShop(false);
	}
}
