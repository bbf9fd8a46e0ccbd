/*
 * Tests the game's data tables, shop, gift, rewards and enemy almanac through its static managers.
 * Where a test needs the UI, it builds the scene with Scene.Build and presses buttons by sending
 * "OnClick" to objects found by hierarchy path, advancing time with EngineLoop. Each test starts
 * from the empty save the GameTest constructor prepares. The first test shows coins and gems then
 * start at zero, so asserted totals such as 500 coins or 2 gems are the whole balance. Purchases
 * go through ShopManager.CheckBuyShop, which runs the success callback or the failure callback, or
 * through ShopManager.ApplyPurchase, which grants an item directly.
 */
using System;
using System.Collections.Generic;
using Store;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
	/// <summary>
	/// Wraps the ShopData row whose name equals the given name, so tests can buy by the same names
	/// the shop grid gives its slots.
	/// </summary>
	static ShopItem ShopRow (string name)
	{
		return new ShopItem (DatabaseManager.GetDataByPredicate<ShopData> (d => d.name == name));
	}

	/// <summary>
	/// Presses a UI object as a tap would, then runs one 0.05 s frame so work the handler leaves
	/// for the next frame is done before the asserts. A wrong path makes Find return null and the
	/// test fails at SendMessage.
	/// </summary>
	static void Click (string path)
	{
		GameObject.Find (path).SendMessage ("OnClick");
		EngineLoop.RunFrame (0.05f);
	}

	[Fact]
	public void TablesLoadAndAnswerLookups ()
	{
		List<EnemyData> enemies = DatabaseManager.GetDatas<EnemyData> ();
		Assert.NotEmpty (enemies);
		Assert.Equal (EnemyData.EnemyType.Air, EnemyDatabase.GetData (16).enemyType);
		// Assert.Same shows the typed lookup returns the very object held in the loaded list.
		Assert.Same (enemies.Find (e => e.id == 16), EnemyDatabase.GetData (16));
		// An unknown id gives null rather than throwing; the IAP lookup below behaves the same
		// way.
		Assert.Null (EnemyDatabase.GetData (999));
		Assert.Equal ("gems.small", IAPDatabase.GetDataById (2).productId);
		Assert.Null (IAPDatabase.GetDataById (999));
		Assert.Equal (ConsumableType.Meteor, ConsumableDatabase.GetData (3).type);
		Assert.NotNull (WorldDatabase.GetData (WorldType.Hometown));
		Assert.Equal (ItemType.Gem, ResourceDatabase.GetData (ResourceData.ResourceType.Metal).cost.currencyType);
		// No shop row sells a map, so the query gives an empty list rather than null.
		Assert.Empty (ShopDatabase.GetDatasByItemType (ItemType.Map));
		Assert.NotNull (CardDatabase.GetDatasByRank (1) [0].towerPrefab);
	}

	const string SHOP = "UI Root/Shop/Panel/";
	/// <summary>
	/// Slot paths are this grid path plus "/" and the slot's object name.
	/// </summary>
	const string SHOP_GRID = SHOP + "ScrollView/Grid";

	[Fact]
	public void CurrencyShopScreenSellsAndGoesBack ()
	{
		Scene.Build ();
		EngineLoop.Run (0.5f);
		// A map under construction, and no gems to pay for it: the quick shop opens the shop
		HometownManager.UnlockMapTo (11);
		HometownManager.CheckStarCount (1);
		HometownManager.SetUnlockingNewMap ();
		HometownManager.GoToMap (12);
		Click ("UI Root/MainMenu/StartButtons/Locked/UnlockWithCurrencyButton");
		Assert.True (StateManager.Compare (State.Shop));
		Assert.Null (GameObject.Find ("UI Root/MainMenu"));
		List<string> names = new List<string> ();
		foreach (Transform slot in GameObject.Find (SHOP_GRID).transform)
			names.Add (slot.name);
		// The grid's child order is the order the slots are displayed in.
		Assert.Equal (new[] { "500Coins", "3000Coins", "FreeCoins", "CoinPack", "30Gems", "FreeGems" }, names);

		Click (SHOP_GRID + "/FreeGems");
		// The second of time lets the free-gems grant land; it gives 2 gems.
		EngineLoop.Run (1f);
		Assert.Equal (2, CurrencyManager.gemCount);
		Click (SHOP_GRID + "/30Gems");
		Assert.Equal (2, CurrencyManager.gemCount);
		Click (SHOP + "BackButton");
		Assert.True (StateManager.Compare (State.MainMenu));
		Assert.True (GameObject.Find ("UI Root/MainMenu/StartButtons/Locked").activeInHierarchy);

		// This makes 25 gems. The unlock and the later 500-coin pack spend all of them, as the
		// final gem count of 0 shows.
		CurrencyManager.AddGems (23);
		Click ("UI Root/MainMenu/StartButtons/Locked/UnlockWithCurrencyButton");
		Assert.True (HometownManager.IsMapUnlocked (12));

		// Opened again, it lists each row once and spends gems on coins
		ShopManager.ShowCurrencyShop ();
		Click (SHOP_GRID + "/500Coins");
		// Still six children after reopening, so the grid is rebuilt each time rather than added
		// to.
		Assert.Equal (6, GameObject.Find (SHOP_GRID).transform.childCount);
		Assert.Equal (500, CurrencyManager.coinCount);
		Assert.Equal (0, CurrencyManager.gemCount);
	}

	[Fact]
	public void NotEnoughGemsCallsOnFailed ()
	{
		CurrencyManager.AddGems (2);
		ShopItem pack = ShopRow ("500Coins");
		bool failed = false;
		// Two gems are below this pack's price, so only the failure callback runs and neither
		// balance moves.
		ShopManager.CheckBuyShop (pack, () => ShopManager.ApplyPurchase (pack), () => failed = true);
		Assert.True (failed);
		Assert.Equal (0, CurrencyManager.coinCount);
		Assert.Equal (2, CurrencyManager.gemCount);
	}

	[Fact]
	public void UnpaidStoreGrantsNothing ()
	{
		ShopItem gems = ShopRow ("30Gems");
		bool failed = false;
		ShopManager.CheckBuyShop (gems, () => ShopManager.ApplyPurchase (gems), () => failed = true);
		Assert.True (failed);
		Assert.Equal (0, CurrencyManager.gemCount);
		// A failed real-money purchase leaves the shop tier where it was.
		Assert.Equal (Tier.Starter, ShopManager.tier);

		// Only a test's own call lets the store take money.
		ShopItem coins = ShopRow ("CoinPack");
		// A product price plus approved payments lets the store complete. This call passes no
		// failure callback.
		AppStore.SetProduct ("coins.pack", 0.99f);
		AppStore.paymentsApproved = true;
		ShopManager.CheckBuyShop (coins, () => ShopManager.ApplyPurchase (coins));
		Assert.Equal (5000, CurrencyManager.coinCount);
		Assert.True (ShopManager.hasUseRealMoney);
	}

	[Fact]
	public void ApplyPurchaseGrantsEachTypeAndPricesThem ()
	{
		Scene.Build ();
		EngineLoop.Run (0.5f);
		int cards = CardManager.totalCards, energy = EnergyManager.energyCount;
		// ApplyPurchase grants without charging; there is one row for each item type, checked just
		// below.
		ShopManager.ApplyPurchase (ShopRow ("3000Coins"));
		ShopManager.ApplyPurchase (ShopRow ("FreeGems"));
		ShopManager.ApplyPurchase (ShopRow ("BasicCardMachine"));
		ShopManager.ApplyPurchase (ShopRow ("Meteor"));
		ShopManager.ApplyPurchase (ShopRow ("10Stone"));
		ShopManager.ApplyPurchase (ShopRow ("5Energies"));
		Assert.Equal (3000, CurrencyManager.coinCount);
		Assert.Equal (2, CurrencyManager.gemCount);
		Assert.Equal (cards + 1, CardManager.totalCards);
		Assert.Equal (1, ConsumableManager.GetConsumableItem (ConsumableType.Meteor).amount);
		Assert.Equal (10, ResourceManager.GetCount (ResourceData.ResourceType.Stone));
		Assert.Equal (energy + 5, EnergyManager.energyCount);

		Assert.Equal (60f, ShopManager.GetRealMoneyValue (new BaseItem (ItemType.Coin, 500)), 3);
		Assert.Equal (2f, ShopManager.GetRealMoneyValue (new BaseItem (ItemType.Gem, 30)), 3);
		// The expected values are written as the formula under test: amount times the per-unit gem
		// cost, divided by 15. The energy cost constant covers two units, hence the extra halving.
		Assert.Equal (6 * Constants.TWO_ENERGY_COST.amount / 2f / 15f, ShopManager.GetRealMoneyValue (new BaseItem (ItemType.Energy, 6)), 3);
		ResourceData metal = ResourceDatabase.GetData (ResourceData.ResourceType.Metal);
		Assert.Equal (10 * metal.cost.amount / 15f, ShopManager.GetRealMoneyValue (new ResourceItem (metal, 10)), 3);
		// A card from rank 2 has a fixed price rather than a derived one.
		Assert.Equal (1.99f, ShopManager.GetRealMoneyValue (new CardItem (CardDatabase.GetDatasByRank (2) [0])), 3);
	}

	[Fact]
	public void GiftIsRolledOpenedAndRewardsPay ()
	{
		// Moving the private next-gift time one second into the past makes the gift due. The
		// remaining span then reads zero and a gift item is rolled.
		Scene.Set (typeof (GiftManager), "_nextGiftDateTime", DateTime.Now.AddSeconds (-1));
		Assert.Equal (TimeSpan.Zero, GiftManager.GetNextGiftTimeSpan ());
		BaseItem gift = GiftManager.giftItem;
		Assert.NotNull (gift);

		BaseItem received = null;
		UnityEngine.Events.UnityAction<BaseItem> onReceived = item => received = item;
		// The handler is attached only around OpenGift so it does not outlive this test.
		// Assert.Same proves the event carries the rolled item, which is then cleared.
		RewardManager.rewardReceivedEvent += onReceived;
		GiftManager.OpenGift ();
		RewardManager.rewardReceivedEvent -= onReceived;
		Assert.Same (gift, received);
		Assert.Null (GiftManager.giftItem);

		GiftManager.ResetNextGiftDateTime ();
		// After a reset, the next gift is more than 290 seconds away.
		Assert.True (GiftManager.GetNextGiftTimeSpan ().TotalSeconds > 290);

		int coins = CurrencyManager.coinCount, gems = CurrencyManager.gemCount;
		// Claim grants every item in the reward. Only the coin and gem gains are checked.
		new Reward (new Item[] { new Item (ItemType.Coin, 100), new Item (ItemType.Gem, 3), new Item (ItemType.Energy, 1) }).Claim ();
		Assert.Equal (coins + 100, CurrencyManager.coinCount);
		Assert.Equal (gems + 3, CurrencyManager.gemCount);
	}

	[Fact]
	public void AlmanacScreenListsVisibleEnemiesAndFillsDetail ()
	{
		Scene.Build ();
		EngineLoop.Run (0.5f);
		Click ("UI Root/MainMenu/AlmanacButton");
		Transform grid = GameObject.Find ("UI Root/EnemyAlmanac/Panel/ScrollView/Grid").transform;
		// One slot for each enemy flagged visibleInAlmanc.
		Assert.Equal (DatabaseManager.GetDatas<EnemyData> ().FindAll (e => e.visibleInAlmanc).Count, grid.childCount);

		EnemyData orc = EnemyDatabase.GetData (3);
		// The slot for enemy id 3 is the one whose name ends in "003".
		UIEnemyAlmanacSlot orcSlot = Array.Find (grid.GetComponentsInChildren<UIEnemyAlmanacSlot> (), slot => slot.name.EndsWith ("003"));
		Assert.True (orcSlot.transform.Find ("LockMask").gameObject.activeSelf);	// not seen yet
		orcSlot.SendMessage ("OnClick");
		// Clicking a slot writes that enemy's stats into the detail labels as plain numbers.
		Assert.Equal (orc.attackPower.ToString (), GameObject.Find ("UI Root/EnemyAlmanac/Panel/Attack").GetComponent<UILabel> ().text);
		Assert.Equal (orc.maxHP.ToString (), GameObject.Find ("UI Root/EnemyAlmanac/Panel/Hp").GetComponent<UILabel> ().text);

		Click ("UI Root/EnemyAlmanac/Panel/CloseButton");
		// Closing empties the grid. The frame run by Click lets Unity's deferred Destroy finish
		// first.
		Assert.Equal (0, grid.childCount);
	}

	[Fact]
	public void EnemySeenInBattleIsSaved ()
	{
		Scene.Build ();
		EngineLoop.Run (0.5f);
		Assert.False (EnemyAlmanacManager.IsEnemySeen (15));
		// Spawning is enough to mark enemy 15 as seen. The id list is saved under
		// "SeenMonsterIds", the key ReloadStatics reads back on a restart.
		EnemyGenerator.SpawnEnemy (EnemyDatabase.GetData (15), Vector3.up * 10f);
		Assert.True (EnemyAlmanacManager.IsEnemySeen (15));
		Assert.Contains (15, CalriRio.PlayerPrefsX.GetIntList ("SeenMonsterIds"));
	}
}
