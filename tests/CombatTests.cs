/*
 * Drives battles the way the game runs them: a test builds the scene, runs simulated seconds
 * through EngineLoop, taps blocks on screen and clicks card slots with SendMessage, then checks
 * coins, block occupancy, stars and enemy hp. Helpers choose free blocks with physics rays on
 * layer 12 only. They place towers by writing a saved-tower record to PlayerPrefs and loading it,
 * and they pin enemies in place by zeroing their speed. FieldValue reads private state through
 * reflection. Each test starts with Fresh, and building with cards follows GameManager.StartGame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>
	/// PlayerPrefs key under which BuildTower writes one tower record for Tower.LoadAllTowers to
	/// read back.
	/// </summary>
	const string PREF_TEST_TOWERS = "TestTowers";

	/// <summary>
	/// The scene after its first second, on home map 1.
	/// </summary>
	static void Fresh ()
	{
		Scene.Build ();
		EngineLoop.Run (1f);
	}

	/// <summary>
	/// Writes the private maximum first and then resets the house, so the tests that call this
	/// begin with the new maximum as their full hp.
	/// </summary>
	static void SetHouseHp (int maxHp)
	{
		Scene.Set (House.instance, "_maxHp", maxHp);
		House.ResetInstance ();
	}

	/// <summary>
	/// Steps one simulated second at a time until the battle ends. The cap of 400 s keeps a battle
	/// that never ends from hanging the run; the test's asserts then fail instead.
	/// </summary>
	static void RunBattle ()
	{
		for (int i = 0; i < 400 && GameManager.isInGame; i++)
			EngineLoop.Run (1f);
	}

	/// <summary>
	/// Free top blocks with open sky, every step-th one (towers far apart).
	/// </summary>
	static ClickDetection[] FreeTopBlocks (int step = 1)
	{
		// A block is kept when it is a free top block, when a ray going up from 0.6 above its
		// centre meets nothing on layer 12 within 10 (open sky), and when a ray going down over 1
		// unit meets this block first. The indexed Where then keeps every step-th survivor; with
		// step 3 that is indices 0, 3, 6 and so on, so the towers stand apart.
		RaycastHit hit;
		return Object.FindObjectsOfType<ClickDetection> ()
			.Where (c => c.placementType == CardData.PlacementType.TopBlock && c.IsLandAvailable ()
				&& !Physics.Raycast (new Ray (c.transform.position + Vector3.up * 0.6f, Vector3.up), out hit, 10f, 1 << 12)
				&& Physics.Raycast (new Ray (c.transform.position + Vector3.up * 0.6f, Vector3.down), out hit, 1f, 1 << 12) && hit.transform == c.transform)
			.Where ((c, i) => i % step == 0).ToArray ();
	}

	static ClickDetection FreeTopBlock ()
	{
		// Indexing [0] throws IndexOutOfRangeException when no free top block is left.
		return FreeTopBlocks () [0];
	}

	/// <summary>
	/// The middle of the block's face (its top, or a side block's face), where a tower stands.
	/// </summary>
	static Vector3 Face (ClickDetection block)
	{
		// Uses the block's own up, so a side block's face follows its rotation. BuildTower uses
		// world up instead.
		return block.transform.position + block.transform.up * 0.5f;
	}

	/// <summary>
	/// Taps the block's face on screen, as a player does; the deck of its placement type shows.
	/// </summary>
	static ClickDetection Tap (ClickDetection block)
	{
		// Clicks the block's face projected to screen space and returns whatever block the click
		// recorded. That can differ from the argument when something else is in front, which is
		// why one test asserts they match.
		UIClickDetection.TriggerClick (Camera.main.WorldToScreenPoint (Face (block)), false);
		return ClickDetection.lastHitClickDetection;
	}

	/// <summary>
	/// A free block of the placement type whose face the camera sees.
	/// </summary>
	static ClickDetection SeenBlock (CardData.PlacementType placementType)
	{
		RaycastHit hit;
		// The camera sees the face when a ray cast back through its screen point meets this block
		// first on layer 12 within 1000. First throws InvalidOperationException when no block
		// qualifies.
		return Object.FindObjectsOfType<ClickDetection> ().First (c => c.placementType == placementType && c.IsLandAvailable ()
			&& Physics.Raycast (Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint (Face (c))), out hit, 1000f, 1 << 12) && hit.transform == c.transform);
	}

	static CardSlot Slot (int cardId)
	{
		// The first card slot that holds the card; it throws when the deck lacks that card.
		return Object.FindObjectsOfType<CardSlot> ().First (s => s.cardItem.data.id == cardId);
	}

	static Tower BuildTower (int cardId, ClickDetection block)
	{
		Vector3 top = block.transform.position + Vector3.up * 0.5f;
		// Record format is "id,x,y,z", written with the invariant culture so the decimal mark is
		// always '.'. For example, card 1 on a block centred at (2, 0.5, -3) gives "1,2,1,-3".
		PlayerPrefs.SetString (PREF_TEST_TOWERS, string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", cardId, top.x, top.y, top.z));
		Tower.LoadAllTowers (PREF_TEST_TOWERS, null);
		// Reads the tower back from the block, so this depends on the load having placed it on
		// that very block.
		return block.currentTowerGO.GetComponent<Tower> ();
	}

	/// <summary>
	/// A still enemy beside the position.
	/// </summary>
	static Enemy StillEnemy (int enemyId, Vector3 position)
	{
		Enemy enemy = EnemyGenerator.SpawnEnemy (EnemyDatabase.GetData (enemyId), position);
		// Zero speed keeps the enemy where it was spawned, inside the tower's reach.
		Scene.Set (enemy, "_speed", 0f);
		return enemy;
	}

	[Fact]
	public void BattleWonGivesStarsFromHouseHp ()
	{
		Fresh ();
		// The map id is taken before the battle, so the star check refers to the map that was
		// played.
		int mapId = HometownManager.currentMapId;
		SetHouseHp (1000);
		int waves = 0;
		// Keeps the last wave number that was broadcast; after a won battle it must equal
		// maxWaves.
		WaveManager.waveChangedEvent += (wave, max) => waves = wave;
		GameManager.StartGame (false);
		RunBattle ();
		Assert.False (GameManager.isInGame);
		Assert.Equal (WaveManager.maxWaves, waves);
		Assert.True (House.instance.hp < 1000);
		Assert.Equal (2, (int)WorldManager.currentWorldController.starCount);
		// The stored count only has to reach the battle's stars, so a higher earlier result also
		// passes.
		Assert.True (HometownManager.GetStarCount (mapId) >= 2);
		Assert.Equal (0, EnemyGenerator.aliveCount);
	}

	[Fact]
	public void HouseFallsLosesWithNoStars ()
	{
		Fresh ();
		// With 1 hp the first damage to the house ends the battle.
		SetHouseHp (1);
		int lastHp = -1;
		House.houseHPUpdateEvent += (hp, max) => lastHp = hp;
		GameManager.StartGame (false);
		RunBattle ();
		Assert.Equal (0, lastHp);
		Assert.Equal (0, (int)WorldManager.currentWorldController.starCount);
		Assert.True (WaveManager.currentWave < WaveManager.maxWaves);
		Assert.Equal (0, EnemyGenerator.aliveCount);
	}

	[Fact]
	public void StarsFromHouseHp ()
	{
		Fresh ();
		SetHouseHp (10);
		// Trace with 10 max hp. At full hp there are 3 stars. After 5 damage, 5 hp left gives 2.
		// After 1 more, 4 hp gives 1. After 10 more, nothing is left and the count is 0.
		Assert.Equal (3, House.GetStarCount ());
		House.DealtDamage (5);
		Assert.Equal (2, House.GetStarCount ());
		House.DealtDamage (1);
		Assert.Equal (1, House.GetStarCount ());
		House.DealtDamage (10);
		Assert.Equal (0, House.GetStarCount ());
	}

	[Fact]
	public void CardBuildsTowerForCoinsAndPriceFollowsUse ()
	{
		Fresh ();
		GameManager.StartGame (false);
		int coins = CoinSystem.count;
		// At least 200 coins, enough for card 1 at its 50-coin price.
		Assert.True (coins >= 200);
		ClickDetection block = Tap (FreeTopBlock ());
		CardSlot slot = Slot (1);
		// The first click on the slot only selects the card, so the block is still free 0.2 s
		// later. The second click builds.
		slot.SendMessage ("OnClick");
		EngineLoop.Run (0.2f);
		Assert.True (block.IsLandAvailable ());
		slot.SendMessage ("OnClick");
		Tower tower = block.currentTowerGO.GetComponent<Tower> ();
		Assert.Equal (1, tower.cardId);
		Assert.Equal (coins - 50, CoinSystem.count);
		// The price rises from 50 to 60 with one card-1 tower in play and falls back when that
		// tower despawns.
		Assert.Equal ("60", ((UILabel)FieldValue (slot, "_priceLabel")).text);
		tower.Despawn ();
		Assert.Equal ("50", ((UILabel)FieldValue (slot, "_priceLabel")).text);
		Assert.True (block.IsLandAvailable ());
	}

	[Fact]
	public void NotEnoughCoinsBuildsNothing ()
	{
		Fresh ();
		GameManager.StartGame (false);
		ClickDetection block = Tap (FreeTopBlock ());
		// Leaves 40 coins, 10 short of card 1's 50-coin price.
		CoinSystem.SpendCoin (CoinSystem.count - 40);
		CardSlot slot = Slot (1);
		slot.SendMessage ("OnClick");
		slot.SendMessage ("OnClick");
		Assert.Null (CardSlot.selectedCardSlot);
		Assert.True (block.IsLandAvailable ());
		Assert.Equal (40, CoinSystem.count);
	}

	[Fact]
	public void OccupiedOrWrongBlockIsRefused ()
	{
		Fresh ();
		GameManager.StartGame (false);
		int coins = CoinSystem.count;
		ClickDetection block = Tap (FreeTopBlock ());
		CardSlot slot = Slot (1);
		BuildTower (1, block);
		// BuildTower bypasses the tap, so the chosen block is set by hand to the block it just
		// filled.
		ClickDetection.lastHitClickDetection = block;
		slot.SendMessage ("OnClick");
		EngineLoop.Run (0.2f);
		slot.SendMessage ("OnClick");
		Assert.Equal (coins, CoinSystem.count);

		// Card 1 suits top blocks only, so a side block is the wrong type for it.
		ClickDetection side = Object.FindObjectsOfType<ClickDetection> ().First (c => c.placementType == CardData.PlacementType.SideBlock);
		ClickDetection.lastHitClickDetection = side;
		slot.SendMessage ("OnClick");
		EngineLoop.Run (0.2f);
		slot.SendMessage ("OnClick");
		Assert.Equal (coins, CoinSystem.count);
		Assert.True (side.IsLandAvailable ());

		// A preview that a reset took away is not built by the next click on the card
		ClickDetection free = Tap (FreeTopBlock ());
		slot.SendMessage ("OnClick");
		EngineLoop.Run (0.2f);
		// Resetting click handling between the select click and the build click removes the
		// preview, so the second click must spend nothing.
		UIClickDetection.ToggleAllowClick (true);
		slot.SendMessage ("OnClick");
		Assert.Equal (coins, CoinSystem.count);
		Assert.True (free.IsLandAvailable ());
	}

	[Fact]
	public void TappedBlockOffersTheCardsThatFitAndBuildsThem ()
	{
		// The deck is saved before the scene is built so that the scene loads it. Card 10 is the
		// one expected on every placement type.
		CardDatabase.SaveSelectCards (new[] { 1, 5, 7, 10 });
		Fresh ();
		GameManager.StartGame (false);
		int[] cardIds = { 1, 5, 7 };
		CardData.PlacementType[] placementTypes = { CardData.PlacementType.TopBlock, CardData.PlacementType.SideBlock, CardData.PlacementType.Path };
		for (int i = 0; i < cardIds.Length; i++) {
			ClickDetection block = SeenBlock (placementTypes [i]);
			Assert.Equal (block, Tap (block));
			// Counts only active slots. For a top block the expected ids are 1 and 10.
			Assert.Equal (new[] { cardIds [i], 10 }, Object.FindObjectsOfType<CardSlot> ().Where (s => s.gameObject.activeInHierarchy).Select (s => s.cardItem.data.id).OrderBy (id => id));
			CardSlot slot = Slot (cardIds [i]);
			slot.SendMessage ("OnClick");
			EngineLoop.Run (0.2f);
			slot.SendMessage ("OnClick");
			Assert.False (block.IsLandAvailable (), "card " + cardIds [i]);
		}
	}

	[Fact]
	public void ExtraCardSlotBuildsFreeUntilUsedUp ()
	{
		Fresh ();
		GameManager.StartGame (false);
		int coins = CoinSystem.count;
		ClickDetection[] blocks = FreeTopBlocks (3);
		Tap (blocks [0]);
		// Builds an extra slot from the card slot prefab beside card 1's slot. It copies the
		// CardSlot's UI references onto the new component, removes the CardSlot and gives the slot
		// card 1 with 2 uses.
		GameObject slotGO = NGUITools.AddChild (Slot (1).transform.parent.gameObject, Scene.cardSlotPrefab);
		CardSlot cardSlot = slotGO.GetComponent<CardSlot> ();
		ExtraCardSlot slot = slotGO.AddComponent<ExtraCardSlot> ();
		foreach (string field in new[] { "_icon", "_priceLabel", "_starGrid", "_starGOList", "_tickIconGO", "_cardHolderGO" })
			Scene.Set (slot, field, FieldValue (cardSlot, field));
		Object.DestroyImmediate (cardSlot);
		slot.InitSlot (new InGameHelperItem (new CardItem (CardDatabase.GetData (1)), 2));

		for (int i = 0; i < 2; i++) {
			ClickDetection block = Tap (blocks [i]);
			slot.SendMessage ("OnClick");
			EngineLoop.Run (0.2f);
			slot.SendMessage ("OnClick");
			Assert.False (block.IsLandAvailable ());
			// Coins stay the same after each build, so the extra slot builds for free.
			Assert.Equal (coins, CoinSystem.count);
		}
		EngineLoop.RunFrame (0.05f);
		// After its two uses and one more frame, the slot is expected to be destroyed.
		Assert.True (slot == null);
	}

	[Fact]
	public void WeaponsDamageEnemiesInRange ()
	{
		Fresh ();
		GameManager.StartGame (false);
		// Stops the waves so that each check sees only the enemy spawned for it.
		WaveManager.instance.StopGenerating ();
		int[] cardIds = { 1, 4, 5, 7, 8, 11, 12, 13 };
		ClickDetection[] blocks = FreeTopBlocks (3);
		// The loop ends one short, which leaves card 13 and blocks[7] for the coin check at the
		// end. It needs at least 8 spaced blocks.
		for (int i = 0; i < cardIds.Length - 1; i++) {
			ClickDetection block = blocks [i];
			Tower tower = BuildTower (cardIds [i], block);
			Vector3 pos = tower.transform.position + Vector3.up * 0.3f;
			// Card 5's enemy is placed 1.5 ahead along the tower's forward; the other enemies sit
			// just above their tower.
			if (cardIds [i] == 5)
				pos += tower.transform.forward * 1.5f;
			Enemy enemy = StillEnemy (3, pos);
			EngineLoop.Run (7f);
			Assert.True (enemy.hp < enemy.maxHp, "card " + cardIds [i] + " left hp " + enemy.hp);
			// Clears the enemy before the next tower, so earlier towers have no target left.
			EnemyGenerator.DespawnAll ();
		}

		// A boulder flies on past an enemy it kills to the next one.
		Tower rockfall = BuildTower (5, blocks [2]);
		Vector3 ahead = rockfall.transform.position + Vector3.up * 0.3f + rockfall.transform.forward * 1.5f;
		Enemy weak = StillEnemy (3, ahead);
		// Leaves the enemy 10 hp, so the first boulder kills it and flies on to the enemy one unit
		// further along.
		weak.DealtDamage (weak.maxHp - 10, AttackType.Normal);
		Enemy next = StillEnemy (3, ahead + rockfall.transform.forward);
		EngineLoop.Run (0.9f);
		Assert.False (weak.isAlive);
		Assert.True (next.hp < next.maxHp);
		EnemyGenerator.DespawnAll ();

		// A pumpkin grows and explodes in turn; a proximity pumpkin, grown, waits for a target lock.
		GrowingPumpkin pumpkin = BuildTower (8, blocks [3]).GetComponent<GrowingPumpkin> ();
		var growing = new System.Collections.Generic.List<bool> ();
		EngineLoop.Run (0.5f);
		for (int i = 0; i < 3; i++, EngineLoop.Run (1f))
			growing.Add ((bool)FieldValue (pumpkin, "isGrowing"));
		Assert.Equal (new[] { true, false, true }, growing);
		ProximityPumpkin proximity = BuildTower (11, blocks [4]).GetComponent<ProximityPumpkin> ();
		Animation animation = proximity.GetComponent<Animation> ();
		EngineLoop.Run (2.5f);
		// After 2.5 s the proximity pumpkin is fully grown and idle: not growing and with no
		// animation playing until an enemy comes near.
		Assert.False ((bool)FieldValue (proximity, "isGrowing") || animation.isPlaying);
		StillEnemy (3, proximity.transform.position + Vector3.up * 0.3f);
		EngineLoop.Run (0.5f);
		Assert.True (animation.isPlaying);
		EngineLoop.Run (1f);
		Assert.True ((bool)FieldValue (proximity, "isGrowing"));
		EnemyGenerator.DespawnAll ();

		int coins = CoinSystem.count;
		BuildTower (13, blocks [cardIds.Length - 1]);
		EngineLoop.Run (3f);
		// Card 13 is expected to earn between 2 and 4 coins in 3 s.
		Assert.InRange (CoinSystem.count - coins, 2, 4);
	}

	[Fact]
	public void AirWaveSpawnsAroundTheSpawnRadius ()
	{
		Fresh ();
		// Swaps in the air wave manager before the battle starts, so the waves it runs hold air
		// enemies.
		WaveManager.SetInstance (Scene.airWaveManager);
		GameManager.StartGame (false);
		var spawns = new System.Collections.Generic.Dictionary<Enemy, Vector3> ();
		// 600 frames of 0.05 s make 30 s. Each enemy's position is recorded the first frame it is
		// seen.
		for (int frame = 0; frame < 600; frame++) {
			EngineLoop.RunFrame (0.05f);
			foreach (Enemy enemy in Object.FindObjectsOfType<Enemy> ())
				if (!spawns.ContainsKey (enemy))
					spawns [enemy] = enemy.transform.position;
		}
		Assert.NotEmpty (spawns);
		foreach (var spawn in spawns) {
			Assert.Equal (EnemyData.EnemyType.Air, spawn.Key.data.enemyType);
			// Horizontal distance from the origin; for example, a spawn at (30, y, 0) gives 30,
			// inside 25 to 35.
			Assert.InRange (new Vector2 (spawn.Value.x, spawn.Value.z).magnitude, 25f, 35f);
		}

		// A zeppelin spawned below the house first rises to two above it
		Enemy zeppelin = EnemyGenerator.SpawnEnemy (DatabaseManager.GetDataByPredicate<EnemyData> (e => e.name == "Zeppelin"), new Vector3 (30f, -5f, 0f));
		EngineLoop.Run (2f);
		Assert.InRange (zeppelin.transform.position.y, House.position.y + 1.9f, House.position.y + 2.01f);
	}

	static object FieldValue (object target, string field)
	{
		// Walks from the runtime type up through its base classes with DeclaredOnly. A private
		// field declared on a base class is found only in that class's own lookup, as with
		// _priceLabel, which is read from an ExtraCardSlot's copy.
		for (System.Type type = target.GetType (); type != null; type = type.BaseType) {
			var info = type.GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
			if (info != null)
				return info.GetValue (target);
		}
		// Gives null when no type in the chain declares the field, so a caller's cast or unboxing
		// then fails.
		return null;
	}
}
