using System.Collections.Generic;

/// <summary>
/// The energy shop: the list EnergyManager hands it each time it opens, over the main menu.
/// </summary>
public class UIEnergyShop : UIGroupItemSlot
{
	private void Awake()
	{
		EnergyManager.energyShopToggledEvent += OnToggled;
	}

	private void OnDestroy()
	{
		EnergyManager.energyShopToggledEvent -= OnToggled;
	}

	private void OnToggled(bool isShown, List<BaseItem> items)
	{
		if(isShown)
		{
			Init(items, true);
		}

		Toggle(isShown);
	}

	// Override, no using of StateManager
	public override void OnBackClick()
	{
		EnergyManager.HideShopUI();
	}
}
