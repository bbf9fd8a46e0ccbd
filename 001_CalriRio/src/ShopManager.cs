/*
 * Handles shop purchases and the currency shop. The static constructor builds a rank-keyed weapon
 * dictionary and groups all ShopData into ShopItems by item type. CheckBuyShop sends each purchase
 * to billing, gem or coin spending, or a rewarded video. For real money it keeps the item and
 * callback so BuyWithRealMoneySuccess can run the callback, remove ads and add the cost to a total
 * kept in PlayerPrefs, which sets the tier. ApplyPurchase grants the goods, and ToggleCurrencyShop
 * saves the state on opening and restores it on closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class ShopManager {
	private const int TIER_THREE = 5;
	private const int TIER_TWO = 9;
	private const int TIER_ONE = 19;

	#region PUBLIC

	// 5+: T3, 9+: T2, 19+: T1
	public static Tier tier {
		// Thresholds are tested highest first, so a total of 10 fails the T1 test and returns T2.
		get {
			float realMoneyAmount = _totalRealMoneyPurchased;
			if ( realMoneyAmount >= TIER_ONE ) {
				return Tier.T1;
			} 
			if ( realMoneyAmount >= TIER_TWO ) {
				return Tier.T2;
			} 
			if ( realMoneyAmount >= TIER_THREE ) {
				return Tier.T3;
			} 
			return Tier.Starter;
		}
	}
	private static float _totalRealMoneyPurchased {
		// Reads and writes go straight to PlayerPrefs, so the total persists and each += is a read
		// followed by a write.
		get { return PlayerPrefs.GetFloat(PREF_TOTAL_REAL_MONEY_PAYED, 0); }
		set { PlayerPrefs.SetFloat(PREF_TOTAL_REAL_MONEY_PAYED, value); }

	}
	public static bool hasUseRealMoney {
        get {
            return _totalRealMoneyPurchased > 0;
        }
    }

	#region EVENTS
	public static event UnityAction<List<BaseItem>> shopInitEvent;
	public static event UnityAction<bool, bool> currencyShopUIToggledEvent;
	public static event UnityAction<Transform> itemSelectedEvent;
	#endregion

	public static Dictionary<int, ShopData> buyDirectShopDataDict { get; private set; }

	public static void UpdateEquipSlots(ItemType slotType) {
		switch ( slotType ) {
		case ItemType.Consumable:
			ConsumableManager.OnCumsablesUpdated();
            break;
            
		default:
			break;
		}
	}

	/// <summary>
	/// A null item returns without calling either callback, and a cost of any other currency type
	/// does nothing.
	/// </summary>
	public static void CheckBuyShop(ShopItem shopItem, UnityAction onSucceed, UnityAction onFailed = null) {
		if ( shopItem == null ) {
			return;
		}

		_lastShopItem = shopItem;
		Currency cost = shopItem.data.cost;
		switch ( cost.currencyType ) {
		case ItemType.Money:
			// Only one pending real-money callback is kept; a second purchase before the first
			// completes replaces it.
			_buyWithRealMoneySucceedAction = onSucceed;
			BillingManager.Purchase(shopItem.data.productId, BuyWithRealMoneySuccess, onFailed);
			break;

		case ItemType.Gem:
			CurrencyManager.SpendGems( (int) cost.amount, onSucceed, onFailed);
			break;

		case ItemType.Coin:
			CurrencyManager.SpendCoins((int) cost.amount, onSucceed, onFailed);
			break;

		case ItemType.RewardedVideo:
			AdTag adTag = AdTag.FreeCoins;
			switch ( shopItem.data.itemType ) {
			case ItemType.Gem:
				adTag = AdTag.FreeGems;
				break;
			case ItemType.CardMachine:
				adTag = AdTag.DailyCardShop;
				break;
			}
			AdsManager.ShowRewardedVideo(adTag, onSucceed);
			break;
		}
	}

	private static void BuyWithRealMoneySuccess() {
		// The caller's callback runs before the total grows, so a tier read inside it still sees
		// the old total.
		if ( _buyWithRealMoneySucceedAction != null ) {
			_buyWithRealMoneySucceedAction();
		}

		if ( _lastShopItem == null || _lastShopItem.data == null ) {
			return;
		}

		ShopData shopData = _lastShopItem.data;

		if ( shopData.noAds ) {
			AdsManager.RemoveAds();
		}

		// Example: a 4.99 total stays Starter; another 4.99 makes 9.98, which reaches T2.
		_totalRealMoneyPurchased += shopData.cost.amount;
	}

	public static void ApplyPurchase(ShopItem shopItem) {
		Debug.LogFormat("ShopManager:ApplyPurchase({0})", shopItem);
		ShopData shopData = shopItem.data;
		switch ( shopItem.itemType ) {
		case ItemType.Gem:
			GameAnalyticsManager.PurchaseGemsEvent(shopItem.data.name, CurrencyManager.gemCount);
			CurrencyManager.AddGems(shopItem.amount);
			break;

		case ItemType.Coin:
			GameAnalyticsManager.PurchaseCoinsEvent(shopItem.data.name, CurrencyManager.coinCount);
			CurrencyManager.AddCoins(shopItem.amount);
			break;

		case ItemType.CardMachine:
			switch ( (CardMachineType) shopData.rewardId ) {
			case CardMachineType.Basic:
				GameAnalyticsManager.PurchaseCardFromShopWithCoinsEvent(CardManager.totalCards, CurrencyManager.coinCount);
				CardMachineManager.DrawFromShop(CardMachineType.Basic);
				break;
			case CardMachineType.Advance:
				GameAnalyticsManager.PurchaseCardFromShopWithGemsEvent(CardManager.totalCards, CurrencyManager.gemCount);
				CardMachineManager.DrawFromShop(CardMachineType.Advance);
				break;
			case CardMachineType.RewardVideoReward:
				CardMachineManager.DrawFromShop(CardMachineType.RewardVideoReward);
				break;
			}
			break;

			
		case ItemType.Energy:
			EnergyManager.DoAddEnergy(shopItem.amount);
                break;
        
        case ItemType.Consumable:
            ConsumableType type = (ConsumableType) shopItem.data.rewardId;
			ConsumableManager.AddConsumable(type, shopItem.amount);
			GameAnalyticsManager.PurchaseConsumableEvent(type.ToString(), CurrencyManager.coinCount);
            break;

		case ItemType.Resource:
			// An undefined resource id returns without granting anything.
			if ( !EnumUtils.IsDefined<ResourceData.ResourceType>(shopData.rewardId) ) {
				return;
			}

			ResourceData.ResourceType resourceType = (ResourceData.ResourceType) shopData.rewardId;
			ResourceManager.Add(resourceType, shopData.amount, true);
			break;
		}
	}

	public static void ItemGotSelected(Transform itemTF) {
		if ( itemSelectedEvent != null ) {
			itemSelectedEvent(itemTF);
		}
	}

	public static void ClearShopTypeList() {
		_currentShopTypeList.Clear();
	}

	/// <summary>
	/// Coin items come first, then gem items; the list is built only when something subscribes to
	/// shopInitEvent.
	/// </summary>
	public static void ShowCurrencyShop(bool isGem = false) {
		if ( shopInitEvent != null ) {
			List<BaseItem> itemList = new List<BaseItem>();
			itemList.AddRange(_shopItemDict[ItemType.Coin]);
			itemList.AddRange(_shopItemDict[ItemType.Gem]);
			shopInitEvent(itemList);
		}

		ToggleCurrencyShop(true, isGem);
	}

	public static void ToggleCurrencyShop(bool doShow = true, bool isGem = false) 
	{
		
		// During a tutorial the shop neither opens nor closes, and no event fires.
		if ( TutorialManager.isRunningATutorial ) {
			return;
		}
		
		if ( currencyShopUIToggledEvent != null ) {
			currencyShopUIToggledEvent(doShow, isGem);
		}

		if ( doShow ) {
			// The state is saved only on opening, so closing restores the state from the last
			// open; a close with no earlier open goes to MainMenu, the initial value.
			_lastState = StateManager.Get();
		}



		StateManager.Set(doShow ? State.Shop : _lastState);
	}
	#endregion

	static ShopManager() {
		_totalRealMoneyPurchased = PlayerPrefs.GetFloat(PREF_TOTAL_REAL_MONEY_PAYED, 0);

		DatabaseManager.Init();

		List<ShopData> weaponShopDatas = ShopDatabase.GetDatasByItemType(ItemType.Weapon);
		buyDirectShopDataDict = new Dictionary<int, ShopData>();
		for ( int i = 0; i < weaponShopDatas.Count; i++ ) {
			ShopData wsd = weaponShopDatas[i];
			if ( wsd == null )
				continue;
			// The rank is the name's first character parsed as an int, defaulting to 0; two
			// weapons with the same first character make Add throw.
			int rank = DataUtils.GetInt(wsd.name[0].ToString(), 0, string.Empty);
			buyDirectShopDataDict.Add(rank, wsd);
		}

		if ( _hasInit ) {
			return;
		}

		_hasInit = true;

		List<ShopData> shopDatas = DatabaseManager.GetDatas<ShopData>();
		for ( int i = 0; i < shopDatas.Count; i++ ) {
			ShopData sd = shopDatas[i];
			if ( sd == null )
				continue;
			
			ItemType type = sd.itemType;

			if ( !_shopItemDict.ContainsKey(type) )
				_shopItemDict.Add(type, new List<BaseItem>());
			_shopItemDict[type].Add(new ShopItem(sd));

		}
	}

	#region PRIVATE

	/// <summary>
	/// Values an item in money: coins at 0.12 each, gems at 1/15 each, energy through the
	/// two-energy cost, resources by their own unit cost, and weapon cards by the weapon ShopData
	/// at rank minus one. Example: 30 gems give 2.0.
	/// </summary>
	public static float GetRealMoneyValue(BaseItem item) {
		float amount = item.amount;
		float realMoneyValue = 0f;
		switch ( item.itemType ) {
		case ItemType.Coin:
			realMoneyValue = amount * 0.12f;
			break;

		case ItemType.Gem:
			realMoneyValue = amount / 15f;
			break;

		case ItemType.Energy:
			realMoneyValue = amount * Constants.TWO_ENERGY_COST.amount / 2f / 15f;
			break;

		case ItemType.Resource:
			if ( !(item is ResourceItem) ) break;

			ResourceItem rI = (ResourceItem) item;
			Currency rCost = rI.data.cost;
			realMoneyValue = amount * rCost.amount;

			if ( rCost.currencyType == ItemType.Gem ) {
				realMoneyValue /= 15f;
			} else {
				realMoneyValue *= 0.12f;
			}

			break;

		case ItemType.Weapon:
			if ( !(item is CardItem) ) break;
			CardItem cI = (CardItem) item;
			List<ShopData> wSDs = ShopDatabase.GetDatasByItemType(ItemType.Weapon);
			int rank = cI.rank;
			// A rank outside 1 to the number of weapon entries leaves the value at 0.
			if ( wSDs == null || wSDs.Count <= 0 || rank <= 0 || rank > wSDs.Count) break;
			realMoneyValue = wSDs[rank - 1].cost.amount;

			break;
		}

		// When billing works and the reference product exists, the value is scaled by that
		// product's price over 0.99, so 2.0 at a price of 1.98 becomes 4.0; a non-positive result
		// keeps the unscaled value. Without billing, Simplified Chinese passes the value through
		// USDToCNY.
		if ( BillingManager.isAvailable ) {
			if ( BillingManager.HasProduct("com.dorsalio.3dtd.1starcard")) {
				float amountMoney = (realMoneyValue / 0.99f) 
					                * (float) BillingManager.GetProductPrice("com.dorsalio.3dtd.1starcard", 0);
				if ( amountMoney > 0 ) {
					realMoneyValue = amountMoney;
				}
			}
		} else if ( LocalizeUtils.currentLanguage == Language.ChineseSimplified ) {
			realMoneyValue = BillingManager.USDToCNY(realMoneyValue);
		}

		return realMoneyValue;
	}

	private const string PREF_TOTAL_REAL_MONEY_PAYED = "TotalRealMoneyPayed";
	private static Dictionary<ItemType, List<BaseItem>> _shopItemDict = new Dictionary<ItemType, List<BaseItem>>();
	private static UnityAction _buyWithRealMoneySucceedAction;
	private static List<ItemType> _currentShopTypeList = new List<ItemType>();
	private static bool _hasInit = false;
	private static State _lastState = State.MainMenu;
	private static ShopItem _lastShopItem;
    #endregion
}
