/*
 * Checks world and map flow: switching worlds and the event that reports each switch, hometown map
 * locks and stars, the timed five-map unlock batches and paying for them, dungeon, endless and
 * whale runs, whale tower saving, offline energy regain and mission timers. Each fact builds the
 * scene with Fresh, then either calls the static managers directly or clicks UI paths and runs the
 * engine loop for some game seconds. Prefs written before Fresh are what the built scene reads.
 * Restart brings prefs back from the saved file. Handlers a test adds to manager events are
 * removed, mostly in finally, so they don't reach later tests.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class WorldsTests : GameTest
{
	/// <summary>
	/// Save key of the per-map star dictionary, read back to check that stars reached the game save
	/// and not only the in-memory count.
	/// </summary>
	const string GS_MAP_STARS = "mapStarsDict";

	/// <summary>
	/// The scene after its first frame.
	/// </summary>
	static void Fresh ()
	{
		Scene.Build ();
		EngineLoop.RunFrame (0.05f);
	}

	static bool IsMapBuilt ()
	{
		// A map counts as built when the generator has a positive width and a house exists; both
		// must hold.
		return MapGenerator.currentWidth > 0 && House.instanceExists;
	}

	[Fact]
	public void StartOpensHomeMapAndWorldsSwitch ()
	{
		Fresh ();
		// A fresh scene opens the hometown world on map 1 in the main menu state.
		Assert.Same (Scene.hometownWorld, WorldManager.currentWorldController);
		Assert.Equal (WorldType.Hometown, WorldManager.currentWorldType);
		Assert.Equal (1, HometownManager.currentMapId);
		Assert.Equal (1, Scene.hometownWorld.mapId);
		Assert.True (IsMapBuilt ());
		Assert.True (StateManager.Compare (State.MainMenu));

		List<WorldType> changes = new List<WorldType> ();
		UnityAction<WorldItem> onChanged = item => changes.Add (item.worldType);
		// The handler records each switch in order, so the final check proves exactly two events:
		// into the dungeon and back home.
		WorldManager.worldChangedEvent += onChanged;
		try {
			WorldManager.GoToDungeon ();
			Assert.Same (Scene.dungeonWorld, WorldManager.currentWorldController);
			Assert.False (Scene.hometownWorld.gameObject.activeSelf);
			Assert.True (Scene.dungeonWorld.gameObject.activeSelf);
			WorldManager.GoHome ();
			Assert.Same (Scene.hometownWorld, WorldManager.currentWorldController);
			Assert.False (Scene.dungeonWorld.gameObject.activeSelf);
		} finally {
			WorldManager.worldChangedEvent -= onChanged;
		}
		Assert.Equal (new[] { WorldType.Dungeon, WorldType.Hometown }, changes);

		// Gold rush must build a map of its own. The demo keeps the hometown world type but loads
		// its map 0.
		WorldManager.GoToGoldRush ();
		Assert.True (GoldRushManager.isOn);
		Assert.True (IsMapBuilt ());
		WorldManager.GoToWorld (WorldType.AR);
		Assert.Same (Scene.arWorld, WorldManager.currentWorldController);
		WorldManager.GoToDemo ();
		Assert.Equal (WorldType.Hometown, WorldManager.currentWorldType);
		Assert.Equal (0, Scene.hometownWorld.mapId);
	}

	[Fact]
	public void LockedMapShownAndStarsKeptAcrossRestart ()
	{
		Fresh ();
		int[] changed = null;
		// Only the id and star count are kept from the event. Going to locked map 2 must report 2
		// and 0.
		UnityAction<int, int, bool, bool> onMapChanged = (id, stars, clearable, replayable) => changed = new[] { id, stars };
		HometownManager.mapChangedEvent += onMapChanged;
		try {
			HometownManager.GoToMap (2);
		} finally {
			HometownManager.mapChangedEvent -= onMapChanged;
		}
		Assert.Equal (new[] { 2, 0 }, changed);
		Assert.Equal (2, Scene.hometownWorld.mapId);
		Assert.True (IsMapBuilt ());
		Assert.False (HometownManager.IsMapUnlocked (2));

		HometownManager.GoToMap (1);
		// Both checks run while map 1 is current. The star count stays 2 after the later call with
		// 1, so the lower result doesn't lower it.
		HometownManager.CheckStarCount (2);
		HometownManager.CheckStarCount (1);
		Assert.Equal (2, HometownManager.GetStarCount (1));
		Assert.Equal (2, CalriRio.GameSaveManager.GetIntDictionary (GS_MAP_STARS, 0) [1]);

		// Restart: prefs come back from the saved file
		Restart ();
		Assert.Equal (2, HometownManager.GetStarCount (1));
	}

	[Fact]
	public void NextMapUnlocksThenFiveMapBatch ()
	{
		Fresh ();
		// Map 9 unlocked with 3 stars: the next-map check unlocks map 10 and moves there. A 1-star
		// result on map 10 moves to 11 but leaves it locked behind a timer of about 1200 seconds
		// (20 minutes), and saves the five-map batch 11 to 15.
		HometownManager.UnlockMapTo (9);
		HometownManager.CheckStarCount (3);
		HometownManager.CheckUnlockNextMap ();
		Assert.True (HometownManager.IsMapUnlocked (10));
		Assert.Equal (10, HometownManager.currentMapId);

		HometownManager.CheckStarCount (1);
		HometownManager.CheckUnlockNextMap ();
		Assert.Equal (11, HometownManager.currentMapId);
		Assert.False (HometownManager.IsMapUnlocked (11));
		double seconds = HometownManager.GetMapUnlockTimeSpan ().TotalSeconds;
		// The range, not an exact 1200, allows for time passing between the unlock and this read.
		Assert.InRange (seconds, 1190d, 1200d);
		Assert.Equal (new[] { 11, 12, 13, 14, 15 }, CalriRio.PlayerPrefsX.GetIntArray ("MapUnlockIds"));
	}

	const string LOCKED = "UI Root/MainMenu/StartButtons/Locked/";
	const string ENERGY_SHOP = "UI Root/EnergyShop/Panel/";

	/// <summary>
	/// This SendMessage requires a receiver, and half a game second of frames follows so panel
	/// changes finish before the next check.
	/// </summary>
	static void Click (string path)
	{
		GameObject.Find (path).SendMessage ("OnClick");
		EngineLoop.Run (0.5f);
	}

	[Fact]
	public void LockedPanelPaysTheBatchWithAVideoOrEnoughGems ()
	{
		Fresh ();
		HometownManager.UnlockMapTo (11);
		HometownManager.CheckStarCount (1);
		// SetUnlockingNewMap starts a locked batch after map 11. The video button on map 12
		// unlocks the whole batch, 12 to 16.
		HometownManager.SetUnlockingNewMap ();
		HometownManager.GoToMap (12);
		Click (LOCKED + "UnlockWithVideoRewardButton");
		for (int id = 12; id <= 16; id++)
			Assert.True (HometownManager.IsMapUnlocked (id));
		Assert.NotNull (GameObject.Find ("UI Root/MainMenu/StartButtons/StartButton"));

		HometownManager.SetUnlockingNewMap ();
		HometownManager.GoToMap (17);
		// 20 gems buy the next batch (17 to 21) exactly, leaving 0 gems and no unlock timer.
		CurrencyManager.AddGems (20);
		Click (LOCKED + "UnlockWithCurrencyButton");
		Assert.Equal (0, CurrencyManager.gemCount);
		Assert.True (HometownManager.IsMapUnlocked (21));
		Assert.Equal (TimeSpan.Zero, HometownManager.GetMapUnlockTimeSpan ());

		HometownManager.SetUnlockingNewMap ();
		HometownManager.GoToMap (22);
		// With no gems left, the same button opens a quick-shop message, and map 22 stays locked.
		Click (LOCKED + "UnlockWithCurrencyButton");
		Assert.Equal (CalriRio.MessageFormat.QuickShop, CalriRio.Message.current.format);
		Assert.False (HometownManager.IsMapUnlocked (22));
	}

	[Fact]
	public void DungeonEndlessAndWhaleWorlds ()
	{
		Fresh ();
		// Dungeon: accepting a mission builds a dungeon map; its end goes home and replaces the entry
		DateTimeUtils.SetPlayerPrefsX ("UpcomingMissionsDateTime", new[] { DateTimeUtils.Now ().AddSeconds (-10), DateTimeUtils.Now ().AddHours (6) });
		MissionManager.Init ();
		MissionItem mission = null;
		UnityAction<MissionItem> onCleared = m => mission = m;
		MissionManager.missionClearedEvent += onCleared;
		int[] saved = CalriRio.PlayerPrefsX.GetIntArray ("AvailableMissions");
		// The first saved available mission id is the one accepted; accepting it builds a dungeon
		// map.
		MissionItem accepted = new MissionItem (MissionDatabase.GetDataById (saved [0]));
		MissionManager.SetActiveMission (accepted);
		Assert.Same (Scene.dungeonWorld, WorldManager.currentWorldController);
		Assert.True (IsMapBuilt ());
		GameManager.StartGame (false);
		// 1000 damage to the house loses the run. Four seconds let the end play out: the mission
		// is cleared, the player goes home and no coins are paid.
		House.DealtDamage (1000);
		EngineLoop.Run (4f);
		MissionManager.missionClearedEvent -= onCleared;
		Assert.Same (Scene.hometownWorld, WorldManager.currentWorldController);
		Assert.Same (accepted, mission);
		Assert.False (MissionManager.onMission);
		Assert.Equal (0, CurrencyManager.coinCount);
		// A won run pays its rewards (the coin row first)
		MissionManager.SetActiveMission (accepted);
		GameManager.StartGame (false);
		// One star marks the second run won, so EndGame pays the first reward row's amount as
		// coins, starting from 0.
		Scene.dungeonWorld.SetStarCount (1);
		GameManager.EndGame ();
		Assert.Equal (accepted.rewards [0].amount, CurrencyManager.coinCount);

		// Endless: the run's stars and wave go to the leaderboard stand-in
		WorldManager.GoToWorld (WorldType.Endless);
		GameManager.StartGame (false);
		Scene.endlessWorld.SetStarCount (2);
		GameManager.EndGame ();
		// The board key is endless_ followed by the map id. This player's entry holds the wave
		// reached as its score and the run's stars as its sub-score.
		GameServerScore score = GameServerClient.GetScores ("endless_" + EndlessManager.mapId).Find (s => s.userId == CalriRio.ServerGameSave.instance.userId);
		Assert.Equal (WaveManager.currentWave, score.score);
		Assert.Equal (2, score.subScore);
	}

	[Fact]
	public void WhaleMovesOnWithRequiredStarsUpToMaxLevel ()
	{
		Fresh ();
		WorldData data = WorldDatabase.GetData (WorldType.Whale);
		// Starts one below the whale's max level. Too few stars leave the saved map where it is.
		CalriRio.GameSaveManager.SetInt ("whaleWorldCurrentMapId", data.maxLevel - 1, CalriRio.SyncBehaviour.AutoSync);
		WorldManager.GoToWorld (WorldType.Whale);
		Assert.Equal (data.maxLevel - 1, Scene.whaleWorld.mapId);

		Scene.whaleWorld.SetStarCount (data.requiredStars - 1);
		Scene.whaleWorld.OnPreEndGame ();
		Assert.Equal (data.maxLevel - 1, CalriRio.GameSaveManager.GetInt ("whaleWorldCurrentMapId", 0));

		// Two runs with enough stars move up only once, from max - 1 to max, and stop there as
		// both the current and the highest map id.
		for (int i = 0; i < 2; i++) {
			Scene.whaleWorld.SetStarCount (data.requiredStars);
			Scene.whaleWorld.OnPreEndGame ();
		}
		Assert.Equal (data.maxLevel, CalriRio.GameSaveManager.GetInt ("whaleWorldCurrentMapId", 0));
		Assert.Equal (data.maxLevel, CalriRio.GameSaveManager.GetInt ("whaleWorldHighestMapId", 0));
	}

	static int WhaleTowerCount ()
	{
		int count = 0;
		// A block whose name starts with Back and whose land is not available counts as holding a
		// tower.
		foreach (ClickDetection block in UnityEngine.Object.FindObjectsOfType<ClickDetection> ())
			if (block.name.StartsWith ("Back") && !block.IsLandAvailable ())
				count++;
		return count;
	}

	/// <summary>
	/// The whale's battle runs by its waves to the end, against the whale's own house.
	/// </summary>
	[Fact]
	public void WhaleBattlesEndWithStarsOnEachVisit_GoButtonOnlyThere ()
	{
		Fresh ();
		// GameObject.Find skips inactive objects, so the possibly inactive GoButton is reached
		// through its parent's transform.
		GameObject goButtonGO = GameObject.Find ("UI Root/World").transform.Find ("GoButton").gameObject;
		Assert.False (goButtonGO.activeSelf);
		for (int visit = 1; visit <= 2; visit++) {
			WorldManager.GoToWorld (WorldType.Whale);
			EngineLoop.Run (0.2f);
			Assert.True (goButtonGO.activeSelf);
			// The whale's house must sit under the same parent as the Back0 block.
			Assert.Same (GameObject.Find ("Back0").transform.parent, House.instanceTF.parent);
			GameManager.StartGame (false);
			// Runs one-second steps until the battle ends by itself, capped at 200 seconds so a
			// stuck battle fails the next assertion.
			for (int i = 0; i < 200 && GameManager.isInGame; i++)
				EngineLoop.Run (1f);
			Assert.False (GameManager.isInGame);
			Assert.True (Scene.whaleWorld.starCount > 0);
			WorldManager.GoHome ();
			Assert.False (goButtonGO.activeSelf);
		}
	}

	[Fact]
	public void WhaleTowersSavedRebuiltAndClearedOnZeroStars ()
	{
		Fresh ();
		WorldManager.GoToWorld (WorldType.Whale);
		EngineLoop.Run (0.2f);
		// A new player opens the whale world on map 1, unlocked and reached
		Assert.Equal (1, Scene.whaleWorld.mapId);
		Assert.True (Scene.whaleWorld.IsMapUnlocked (1));
		Assert.Equal (WorldDatabase.GetData (WorldType.Whale).requiredStars, Scene.whaleWorld.GetStarCount (1));
		// Half a unit above Back0 puts the tower on that block. The numbers are written with the
		// invariant culture so the decimal separator doesn't depend on the machine's locale.
		Vector3 top = GameObject.Find ("Back0").transform.position + Vector3.up * 0.5f;
		PlayerPrefs.SetString ("TestTowers", string.Format (System.Globalization.CultureInfo.InvariantCulture, "1,{0},{1},{2}", top.x, top.y, top.z));
		Tower.LoadAllTowers ("TestTowers", null);
		Assert.Equal (1, WhaleTowerCount ());

		GameManager.StartGame (false);
		Scene.whaleWorld.SetStarCount (WorldDatabase.GetData (WorldType.Whale).requiredStars);
		GameManager.EndGame ();
		EngineLoop.Run (0.2f);
		// Towers stay after a won run, are gone at home, and are rebuilt on return to the whale
		// world.
		Assert.Equal (1, WhaleTowerCount ());
		WorldManager.GoHome ();
		Assert.Equal (0, WhaleTowerCount ());
		WorldManager.GoToWorld (WorldType.Whale);
		EngineLoop.Run (0.2f);
		Assert.Equal (1, WhaleTowerCount ());

		GameManager.StartGame (false);
		Scene.whaleWorld.SetStarCount (0);
		GameManager.EndGame ();
		EngineLoop.Run (0.2f);
		// A zero-star run removes the towers and empties their saved string.
		Assert.Equal (0, WhaleTowerCount ());
		Assert.Equal (string.Empty, PlayerPrefs.GetString ("WhaleBuiltTowers"));
	}

	[Fact]
	public void EnergyRegainsOfflineAndIsSpent ()
	{
		// Energy 3, saved 1500 seconds ago, comes back as 5. With the ten-minute timer seen at the
		// end of this test, 1500 = 2 × 600 + 300: two points regained and about 300 seconds left
		// on the third.
		PlayerPrefs.SetInt ("EnergyCount", 3);
		DateTimeUtils.SetPlayerPrefs ("EnergyLastSavedDateTime", DateTimeUtils.Now ().AddSeconds (-1500));
		Fresh ();
		Assert.Equal (5, EnergyManager.energyCount);
		Assert.InRange (EnergyManager.regenTimeSpan.TotalSeconds, 290d, 300d);

		Assert.True (EnergyManager.ConsumeEnergy (5));
		Assert.Equal (0, EnergyManager.energyCount);
		// ConsumeEnergy returns false when the count is short, here 1 wanted against 0 held.
		Assert.False (EnergyManager.ConsumeEnergy (1));
		// Start without energy opens the energy shop over the menu; its video adds two
		Click ("UI Root/MainMenu/StartButtons/StartButton");
		// The shop lists three entries. Its video entry raises the saved count from 0 to 2, and
		// the back button removes the panel.
		Assert.Equal (3, GameObject.Find (ENERGY_SHOP + "ScrollView/Grid").transform.childCount);
		Click (ENERGY_SHOP + "ScrollView/Grid/VideoRewardEnergy");
		Assert.Equal (2, PlayerPrefs.GetInt ("EnergyCount"));
		Click (ENERGY_SHOP + "BackButton");
		Assert.Null (GameObject.Find ("UI Root/EnergyShop/Panel"));
		Assert.True (GameObject.Find ("UI Root/MainMenu/StartButtons/StartButton").activeInHierarchy);

		// While the game runs: the menu's energy view grants the point when it falls due
		Scene.Set (Scene.energyManager, "_regenDateTime", DateTimeUtils.Now ());
		// With regen set due now, one second of frames grants a point (2 to 3), shown as 3/10, and
		// the timer restarts just under ten minutes.
		EngineLoop.Run (1f);
		Assert.Equal (3, EnergyManager.energyCount);
		Assert.Equal ("3/10", GameObject.Find ("UI Root/MainMenu/Energy/Count").GetComponent<UILabel> ().text);
		Assert.StartsWith ("0:09:5", GameObject.Find ("UI Root/MainMenu/Energy/Timer").GetComponent<UILabel> ().text);
	}

	[Fact]
	public void MissionEntriesStayTwoAndExpiredTimersBecomeReady ()
	{
		Fresh ();
		List<BaseItem> shown = null;
		UnityAction<List<BaseItem>, bool> onInit = (items, reset) => shown = items;
		MissionManager.missionInitializedEvent += onInit;
		try {
			// On a fresh scene Init shows two upcoming entries, the second expiring about 12 hours
			// out.
			MissionManager.Init ();
			Assert.Equal (2, shown.Count);
			Assert.All (shown, item => Assert.IsType<UpcomingMissionItem> (item));
			Assert.InRange ((((UpcomingMissionItem)shown [1]).expirationDateTime - DateTimeUtils.Now ()).TotalHours, 11.9d, 12d);

			// Two timers expired while away: two ready missions, two entries shown and saved
			DateTimeUtils.SetPlayerPrefsX ("UpcomingMissionsDateTime", new[] { DateTimeUtils.Now ().AddSeconds (-20), DateTimeUtils.Now ().AddSeconds (-10) });
			// Both timers have expired, so Init turns them into two ready missions, saves their
			// ids and empties the saved timer list.
			MissionManager.Init ();
			Assert.Equal (2, shown.Count);
			Assert.All (shown, item => Assert.IsType<MissionItem> (item));
			Assert.Equal (2, CalriRio.PlayerPrefsX.GetIntArray ("AvailableMissions").Length);
			Assert.Empty (DateTimeUtils.GetPlayerPrefsX ("UpcomingMissionsDateTime"));
		} finally {
			MissionManager.missionInitializedEvent -= onInit;
		}
	}
}
