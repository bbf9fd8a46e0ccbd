/*
 * Drives the game's UI end to end. Each fact rebuilds the scene, advances the engine loop in
 * 0.05-second frames and presses objects by their hierarchy path through SendMessage, then checks
 * static manager state and saved prefs. Fresh must come first in a test, and StartGame needs the
 * main menu's start button to be active. The facts cover tutorial steps and their saved completion
 * flags, the demo map's return to the menu, the battle card deck, a counting label, the AR toggle
 * event and the mission screen.
 */
using UnityEngine;
using Xunit;

public class UITests : GameTest
{
	/// <summary>
	/// Builds the scene and runs one 0.05-second frame, so the scene's first update has happened
	/// before the test acts on it.
	/// </summary>
	static void Fresh ()
	{
		Scene.Build ();
		EngineLoop.RunFrame (0.05f);
	}

	static void Click (string path)
	{
		GameObject go = GameObject.Find (path);
		// Fails with the path as its message if the object is missing or inactive, so a wrong path
		// shows up here and not as a null reference on the next line.
		Assert.True (go != null && go.activeInHierarchy, path);
		// DontRequireReceiver lets the click pass on an object with no OnClick handler. The frame
		// after it gives the handler's effects an update to settle.
		go.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineLoop.RunFrame (0.05f);
	}

	static void StartGame ()
	{
		Click ("UI Root/MainMenu/StartButtons/StartButton");
		// Every later step of a caller assumes the battle is running, so the start button must
		// have put the game into play.
		Assert.True (GameManager.isInGame);
	}

	[Fact]
	public void Map1TutorialStartsCompletesOnHintAndNotAgain ()
	{
		Fresh ();
		StartGame ();
		// One more frame after the start lets the map 1 tutorial step begin before it is checked.
		EngineLoop.RunFrame (0.05f);
		Assert.True (TutorialManager.isRunningATutorial);
		Assert.True (Scene.map1Hint.gameObject.activeInHierarchy);
		Assert.False (UIClickDetection.isEnabled);

		// Tapping the hint completes the step: the tutorial ends, the hint hides, UI taps come
		// back and MAP_TUTORIAL1 is saved as 1.
		Scene.map1Hint.SendMessage ("OnMouseDown");
		Assert.False (TutorialManager.isRunningATutorial);
		Assert.False (Scene.map1Hint.gameObject.activeSelf);
		Assert.True (UIClickDetection.isEnabled);
		Assert.Equal (1, PlayerPrefs.GetInt ("MAP_TUTORIAL1"));

		// Restart: the saved flag keeps the step from starting again
		Restart ();
		// StartGame runs after Restart without Fresh. With the flag saved, no tutorial runs.
		StartGame ();
		Assert.False (TutorialManager.isRunningATutorial);
	}

	[Fact]
	public void BattleEndAbortsTheStepAndACompletedStepStaysDone ()
	{
		Fresh ();
		StartGame ();
		EngineLoop.RunFrame (0.05f);
		Assert.False (UIClickDetection.isEnabled);	// the map 1 hint holds the taps
		// Ending the battle aborts the running step and hands taps back to the UI.
		GameManager.EndGame ();
		Assert.False (TutorialManager.isRunningATutorial);
		Assert.True (UIClickDetection.isEnabled);

		// Map 2's step: aborted at the battle's end it starts on the next launch; completed on its
		// hint, never again.
		for (int launch = 0; launch < 3; launch++) {
			// Launch 0 ends the battle with the step unfinished, so launch 1 runs it again and
			// completes it on its hint, and launch 2 finds it done. That gives the expected
			// running flag launch < 2: true for 0 and 1, false for 2.
			HometownManager.UnlockMapTo (2);
			StartGame ();
			EngineLoop.RunFrame (0.05f);
			Assert.Equal (launch < 2, TutorialManager.isRunningATutorial);
			// The hint is tapped only on launch 1, which is the launch that completes map 2's
			// step.
			if (launch == 1)
				Click ("Tutorials/StaticMap2/Hint");
			GameManager.EndGame ();
			Restart ();
		}
	}

	[Fact]
	public void StaticMapValidatorFiresOnItsMapAndWaveOnly ()
	{
		Fresh ();
		// Map 1's own step is marked done so it doesn't start on launch; the assertion after
		// StartGame checks that no tutorial runs before wave 2.
		PlayerPrefs.SetInt ("MAP_TUTORIAL1", 1);
		GameObject go = new GameObject ("StaticMap1Wave2");
		// The object stays inactive while its fields are set and _world is written. Unity's
		// startup callbacks for an inactive object wait for activation, so they see the map, wave
		// and world already in place.
		go.SetActive (false);
		StaticMapTutorialValidation validator = go.AddComponent<StaticMapTutorialValidation> ();
		validator.mapNum = HometownManager.currentMapId;
		validator.waveNum = 2;
		Scene.Set (validator, "_world", WorldType.Hometown);
		go.SetActive (true);
		// A second validator, aimed at the next map with its wave left at the default, must never
		// validate.
		StaticMapTutorialValidation otherMap = new GameObject ("OtherMap").AddComponent<StaticMapTutorialValidation> ();
		otherMap.mapNum = HometownManager.currentMapId + 1;
		Scene.Set (otherMap, "_world", WorldType.Hometown);

		Assert.False (validator.IsValidated ());
		StartGame ();
		Assert.Equal (1, WaveManager.currentWave);
		Assert.False (TutorialManager.isRunningATutorial);
		// Frames run until wave 2 begins, capped at 2000 frames (100 game seconds), so a stalled
		// wave fails the next assertion and doesn't hang.
		for (int i = 0; i < 2000 && WaveManager.currentWave < 2; i++) {
			EngineLoop.RunFrame (0.05f);
		}
		Assert.Equal (2, WaveManager.currentWave);
		// One frame after wave 2 begins lets the validator start its step.
		EngineLoop.RunFrame (0.05f);
		Assert.True (TutorialManager.isRunningATutorial);
		Assert.False (otherMap.IsValidated ());

		TutorialManager.CallMethod (null, TutorialCall.Method.Complete);
		Assert.False (TutorialManager.isRunningATutorial);
		Assert.False (validator.IsValidated ());
	}

	[Fact]
	public void DemoMapEndGoesToMainMenuWithLogo ()
	{
		Fresh ();
		HometownManager.UnlockMapTo (2);
		WorldManager.GoToDemo ();
		GameManager.StartGame (false);
		Transform holder = GameObject.Find ("UI Root/Camera/Holder").transform;
		// The holder is empty before the demo ends and must hold exactly one child, the logo,
		// afterwards.
		Assert.Equal (0, holder.childCount);
		GameObject overlay = GameObject.Find ("UI Root/Fader").transform.Find ("Overlay").gameObject;

		// Both end calls come first. After 0.5 seconds the fader overlay is up; two more seconds
		// finish the switch to the main menu with the overlay gone.
		IntroManager.EndGame ();
		Object.FindObjectOfType<DemoMapEventHelper> ().CallDemoMapEndGame ();
		EngineLoop.Run (0.5f);
		Assert.True (overlay.activeInHierarchy);
		EngineLoop.Run (2f);

		Assert.Equal (1, holder.childCount);
		Assert.False (GameManager.isInGame);
		Assert.True (StateManager.Compare (State.MainMenu));
		Assert.True (GameObject.Find ("UI Root/MainMenu").activeInHierarchy);
		Assert.False (overlay.activeInHierarchy);
		// Back on the latest map, not on the demo's map 0
		Assert.Equal (2, Scene.hometownWorld.mapId);
		Assert.NotNull (GameObject.Find ("UI Root/MainMenu/StartButtons/StartButton"));
	}

	[Fact]
	public void BattleDeckShowsSelectedCardsAndSwitchSaves ()
	{
		Fresh ();
		UIDeck.ShowOnTopDeck ();
		Assert.True (UIDeck.instance.topDeckGO.activeSelf);
		UIDeck.HideDeck ();
		Assert.False (UIDeck.instance.topDeckGO.activeSelf);

		Click ("UI Root/MainMenu/CardDeckButton");
		Transform battleGrid = UIBattleCardDeck.instance.gridGO.transform;
		// The battle grid shows MAX_DECK_SIZE slots. Slot 0 carries the first selected card id,
		// and slot 7 has no item in the starting deck.
		Assert.Equal (UIBattleCardDeck.MAX_DECK_SIZE, battleGrid.childCount);
		int[] selected = CardDatabase.GetSelectedCards ();
		Assert.Equal (selected [0], battleGrid.GetChild (0).GetComponent<UICardDeckSlot> ().item.data.id);
		Assert.Null (battleGrid.GetChild (7).GetComponent<UICardDeckSlot> ().item);

		Transform collection = GameObject.Find ("UI Root/CardDeck/Panel/Grid").transform;
		UICardDeckSlot picked = collection.GetChild (0).GetComponent<UICardDeckSlot> ();
		// Clicking a collection card turns selection mode on. Clicking battle slot 0 then places
		// the card, turns the mode off and saves it as the first selected card.
		picked.SendMessage ("OnClick");
		Assert.True (UIBattleCardDeck.enableSelecteCard);
		battleGrid.GetChild (0).SendMessage ("OnClick");

		Assert.False (UIBattleCardDeck.enableSelecteCard);
		Assert.Equal (picked.item.data.id, CardDatabase.GetSelectedCards () [0]);
		Assert.Equal (picked.item.data.id, battleGrid.GetChild (0).GetComponent<UICardDeckSlot> ().item.data.id);
	}

	[Fact]
	public void LabelIntegerLerperCountsAndCallsBack ()
	{
		Fresh ();
		GameObject go = new GameObject ("Lerper");
		UILabel label = go.AddComponent<UILabel> ();
		LabelIntegerLerper lerper = go.AddComponent<LabelIntegerLerper> ();
		bool finished = false;
		// Init shows the start value at once. Play counts to 50 over time and calls back only at
		// the end, so one frame is too short and three seconds are enough.
		lerper.Init (10, 50);
		Assert.Equal ("10", label.text);
		lerper.Play (() => finished = true);
		EngineLoop.RunFrame (0.05f);
		Assert.False (finished);
		EngineLoop.Run (3f);
		Assert.True (finished);
		Assert.Equal ("50", label.text);

		// Each listed script gets an Animator and a Rigidbody on its object before it is added.
		// One second then runs their updates together.
		foreach (System.Type type in new[] { typeof (SC_ObjectRotator), typeof (PlatformLiftTest), typeof (PlayerJumpTest),
			typeof (OpenAnimTest), typeof (TrailRendererSortingLayer), typeof (flame), typeof (homing) }) {
			GameObject scriptGO = new GameObject (type.Name);
			scriptGO.AddComponent<Animator> ();
			scriptGO.AddComponent<Rigidbody> ();
			scriptGO.AddComponent (type);
		}
		EngineLoop.Run (1f);
		// homing flies at its speed toward the house
		Rigidbody homingBody = GameObject.Find ("homing").GetComponent<Rigidbody> ();
		Assert.Equal (5f, homingBody.velocity.magnitude, 3);
	}

	[Fact]
	public void ARToggleTellsItsListenersAndTapsGoThroughTheMainCamera ()
	{
		Fresh ();
		var toggles = new System.Collections.Generic.List<bool> ();
		UnityEngine.Events.UnityAction<bool> onToggled = on => toggles.Add (on);
		// The listener is removed before the final off call in finally, so the recorded list holds
		// only the two toggles made in the try block. Removing it there also keeps a failing
		// assertion from leaving a handler or AR state for later tests.
		ARKitManager.arToggledEvent += onToggled;
		try {
			ARKitManager.ToggleAR (true);
			// No AR manager is in the scene: a tap on a block takes the main camera's ray
			Collider block = GameObject.Find ("BlockTop004").GetComponent<Collider> ();
			// The block's bounds centre, projected to the screen, is tapped. The ClickDetection it
			// hits must sit on that same block.
			UIClickDetection.TriggerClick (Camera.main.WorldToScreenPoint (block.bounds.center), false);
			Assert.Same (block.gameObject, ClickDetection.lastHitClickDetection.gameObject);
			ARKitManager.ToggleAR (false);
		} finally {
			ARKitManager.arToggledEvent -= onToggled;
			ARKitManager.ToggleAR (false, false);
		}
		Assert.Equal (new[] { true, false }, toggles);
	}

	[Fact]
	public void MissionScreenShowsEntriesAndAcceptGoesToDungeon ()
	{
		// One timer ran out while away: a ready mission beside a countdown.
		DateTimeUtils.SetPlayerPrefsX ("UpcomingMissionsDateTime", new[] { DateTimeUtils.Now ().AddSeconds (-10), DateTimeUtils.Now ().AddHours (6) });
		// The timers are saved before Fresh so the build picks them up.
		Fresh ();
		Click ("UI Root/MainMenu/MissionsButton");
		Transform grid = GameObject.Find ("UI Root/Missions/Panel/ScrollView/Grid").transform;
		// Two entries at different positions: one ready mission slot and one upcoming countdown
		// slot.
		Assert.Equal (2, grid.childCount);
		Assert.NotEqual (grid.GetChild (0).localPosition, grid.GetChild (1).localPosition);
		Assert.NotNull (grid.GetComponentInChildren<UIUpcomingMissionSlot> ());
		UIMissionSlot slot = grid.GetComponentInChildren<UIMissionSlot> ();
		Assert.NotEqual ("", slot.transform.Find ("Name").GetComponent<UILabel> ().text);

		// Accepting the ready mission starts it, switches to the dungeon world, removes the
		// missions panel and opens the details panel.
		slot.SendMessage ("OnClick");
		Assert.True (MissionManager.onMission);
		Assert.Equal (WorldType.Dungeon, WorldManager.currentWorldType);
		Assert.False (GameObject.Find ("UI Root/Missions/Panel") != null);
		Assert.True (GameObject.Find ("UI Root/MissionDetails/Panel").activeInHierarchy);
	}
}
