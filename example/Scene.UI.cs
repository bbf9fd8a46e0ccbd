using UnityEngine;

/// <summary>
/// UI part of the scene: the NGUI root and camera (its Holder takes the logo), fader, floating
/// texts, loading overlay, main menu with the start button, battle screen with its card decks and
/// tap catcher, world Go button, card deck, mission, almanac and shop screens; and the tutorial steps
/// with their hints. Screens are shown and hidden by their managers' events.
/// </summary>
public static partial class Scene
{
	public static GameObject uiRoot;
	public static GameObject cardSlotPrefab;
	public static GameObject cardDeckSlotPrefab;
	public static GameObject missionSlotPrefab;
	public static GameObject upcomingMissionSlotPrefab;
	public static GameObject enemyAlmanacSlotPrefab;
	public static Map1LayTowerHint map1Hint;

	static partial void BuildUI ()
	{
		BuildUIPrefabs ();

		uiRoot = Node (null, "UI Root", false);

		GameObject cameraGO = Node (uiRoot, "Camera");
		cameraGO.AddComponent<Camera> ();
		cameraGO.AddComponent<UICamera> ();
		Node (cameraGO, "Holder");

		// Fader: a clear black overlay, hidden until a fade
		GameObject overlayGO = Node (Node (uiRoot, "Fader"), "Overlay");
		UITexture overlay = overlayGO.AddComponent<UITexture> ();
		overlay.color = new Color (0f, 0f, 0f, 0f);
		TweenAlpha overlayTween = overlayGO.AddComponent<TweenAlpha> ();
		overlayTween.enabled = false;
		Set (overlayGO.transform.parent.gameObject.AddComponent<Fader> (), "_overlayTween", overlayTween);
		overlayGO.SetActive (false);

		GameObject textsGO = Node (uiRoot, "FloatingTexts");
		UILabel topLabel = Node (textsGO, "Top", false).AddComponent<UILabel> ();
		UILabel middleLabel = Node (textsGO, "Middle", false).AddComponent<UILabel> ();
		Set (textsGO.AddComponent<FloatingTextManager> (), "_labels", new[] { topLabel, middleLabel });

		GameObject loadingGO = Node (uiRoot, "Loading");
		Loading loading = loadingGO.AddComponent<Loading> ();
		GameObject loadingPanelGO = Node (loadingGO, "Panel", false);
		Set (loading, "_panelGO", loadingPanelGO);
		Set (loading, "_label", Node (loadingPanelGO, "Label").AddComponent<UILabel> ());
		Button (loadingPanelGO, "CancelButton", loading.OnCancelClick);

		// Main menu with the start button, the locked map's unlock buttons and the energy
		GameObject menuGO = Node (uiRoot, "MainMenu");
		Set (menuGO.AddComponent<UIMainMenu> (), "_sidePanelGO", Node (menuGO, "SidePanel"));
		GameObject startGO = Node (menuGO, "StartButtons");
		UIStartButtons startButtons = startGO.AddComponent<UIStartButtons> ();
		Set (startButtons, "_startButtonGO", Button (startGO, "StartButton", startButtons.OnStartClick).gameObject);
		GameObject lockedGO = Node (startGO, "Locked");
		Set (startButtons, "_lockedGO", lockedGO);
		Button (lockedGO, "UnlockWithCurrencyButton", HometownManager.UnlockMapWithCurrency);
		Button (lockedGO, "UnlockWithVideoRewardButton", HometownManager.UnlockMapWithVideoReward);
		GameObject energyGO = Node (menuGO, "Energy");
		UIEnergy energy = energyGO.AddComponent<UIEnergy> ();
		Set (energy, "_energyLabel", Node (energyGO, "Count").AddComponent<UILabel> ());
		Set (energy, "_timerLabel", Node (energyGO, "Timer").AddComponent<UILabel> ());
		Button (menuGO, "CardDeckButton", UICardDeck.ShowCardDeck);
		Button (menuGO, "MissionsButton", () => MissionManager.ToggleSelectMission (true));
		Button (menuGO, "AlmanacButton", () => EnemyAlmanacManager.ToggleUI (true));

		// Battle screen: top and side decks of card slots, and the screen tap catcher
		GameObject inGameGO = Node (uiRoot, "InGame");
		UIInGame inGame = inGameGO.AddComponent<UIInGame> ();
		UIDeck deck = inGameGO.AddComponent<UIDeck> ();
		deck.topDeckGO = Node (inGameGO, "TopDeck", false);
		deck.sideDeckGO = Node (inGameGO, "SideDeck", false);
		deck.cards = new GameObject[0];
		Set (inGame, "_topCardGrid", Node (deck.topDeckGO, "Grid").AddComponent<UIGrid> ());
		Set (inGame, "_sideCardGrid", Node (deck.sideDeckGO, "Grid").AddComponent<UIGrid> ());
		Set (inGame, "_cardSlotPrefab", cardSlotPrefab);
		Set (deck, "_deckScrollView", deck.topDeckGO.AddComponent<UIScrollView> ());
		GameObject clickGO = Node (inGameGO, "ScreenClick");
		clickGO.AddComponent<UIClickDetection> ();

		GameObject worldGO = Node (uiRoot, "World");
		GameObject goButtonGO = Button (worldGO, "GoButton", () => GameManager.StartGame (true)).gameObject;
		goButtonGO.SetActive (false);
		Set (worldGO.AddComponent<UIWorld> (), "_goButtonGO", goButtonGO);

		// Card deck: the collection grid and the eight-slot battle deck
		GameObject cardDeckGO = Node (uiRoot, "CardDeck");
		UICardDeck cardDeck = cardDeckGO.AddComponent<UICardDeck> ();
		GameObject cardDeckPanelGO = Node (cardDeckGO, "Panel", false);
		Set (cardDeck, "_panelGO", cardDeckPanelGO);
		Set (cardDeck, "_grid", Node (cardDeckPanelGO, "Grid").AddComponent<UIGrid> ());
		Set (cardDeck, "_cardSlotPrefab", cardDeckSlotPrefab);
		GameObject battleDeckGO = Node (cardDeckPanelGO, "BattleDeck");
		UIBattleCardDeck battleDeck = battleDeckGO.AddComponent<UIBattleCardDeck> ();
		battleDeck.gridGO = Node (battleDeckGO, "Grid");
		battleDeck.gridGO.AddComponent<UIGrid> ().maxPerLine = 4;
		battleDeck.cardSlotPrefab = cardDeckSlotPrefab;
		Button (cardDeckPanelGO, "CloseButton", () => cardDeckPanelGO.SetActive (false));

		// Missions: the list, then the details panel
		GameObject missionsGO = Node (uiRoot, "Missions");
		GameObject missionsPanelGO = Node (missionsGO, "Panel");
		UIMissions missions = ScrollList<UIMissions> (missionsGO, missionsPanelGO, missionSlotPrefab);
		Set (missions, "_panelGO", missionsPanelGO);
		Set (missions, "_upcomingMissionPrefab", upcomingMissionSlotPrefab);
		Button (missionsPanelGO, "BackButton", missions.OnBackClick);
		GameObject detailsGO = Node (uiRoot, "MissionDetails");
		UIMissionDetails details = detailsGO.AddComponent<UIMissionDetails> ();
		GameObject detailsPanelGO = Node (detailsGO, "Panel", false);
		Set (details, "_panelGO", detailsPanelGO);
		MissionSlotParts (details, detailsPanelGO, false);
		Set (details, "_descriptionLabel", Node (detailsPanelGO, "Description").AddComponent<UILabel> ());
		Button (detailsPanelGO, "AbortButton", details.OnAbortMissionClick);

		// Enemy almanac: the list and the detail pane
		GameObject almanacGO = Node (uiRoot, "EnemyAlmanac");
		GameObject almanacPanelGO = Node (almanacGO, "Panel", false);
		UIEnemyAlmanac almanac = ScrollList<UIEnemyAlmanac> (almanacGO, almanacPanelGO, enemyAlmanacSlotPrefab);
		Set (almanac, "_panelGO", almanacPanelGO);
		Set (almanac, "_selectedMonsterTexture", Node (almanacPanelGO, "Icon").AddComponent<UITexture> ());
		foreach (string label in new[] { "Name", "Feature", "Description", "Attack", "Hp", "Speed" }) {
			Set (almanac, "_" + char.ToLower (label [0]) + label.Substring (1) + "Label", Node (almanacPanelGO, label).AddComponent<UILabel> ());
		}
		Button (almanacPanelGO, "CloseButton", () => EnemyAlmanacManager.ToggleUI (false));

		// Shops: the currency shop (a state of its own) and the energy shop over the main menu
		GameObject shopSlotPrefab = PrefabWith<UIShopSlot> ("ShopSlot");
		ShopScreen<UICurrencyShop> ("Shop", shopSlotPrefab);
		Button (ShopScreen<UIEnergyShop> ("EnergyShop", shopSlotPrefab), "AskFriendButton", EnergyManager.AskFriendForEnergy);

		uiRoot.SetActive (true);

		// Shown by their managers' events; their Awake has subscribed them.
		UIInGame.DoToggle (false);
		clickGO.SetActive (false);
		missionsPanelGO.SetActive (false);

		BuildTutorials ();
	}

	/// <summary>
	/// The tutorial steps the manager polls. Map 1: the lay-tower hint. Map 2 and map 3 (which
	/// also hands out a meteor): static-map steps. Map 4: the card machine. The demo-map step
	/// stays off (it reads the demo house) and is switched on with the demo.
	/// </summary>
	static void BuildTutorials ()
	{
		GameObject tutorialsGO = Node (null, "Tutorials", false);
		tutorialsGO.AddComponent<TutorialManager> ();

		GameObject map1GO = Node (tutorialsGO, "Map1");
		Map1TutorialValidation map1 = map1GO.AddComponent<Map1TutorialValidation> ();
		GameObject hintGO = Node (map1GO, "Hint", false);
		map1Hint = hintGO.AddComponent<Map1LayTowerHint> ();
		hintGO.AddComponent<TutorialLandSlotClick> ().tutorialInstance = map1Hint;
		// A host click on the hint is the tap on its land slot
		EventDelegate.Add (hintGO.AddComponent<UIButton> ().onClick, () => hintGO.SendMessage ("OnMouseDown"));
		Set (map1, "_hintGO", hintGO);

		StaticMapTutorialValidation map2 = Node (tutorialsGO, "StaticMap2").AddComponent<StaticMapTutorialValidation> ();
		map2.mapNum = 2;
		Set (map2, "_world", WorldType.Hometown);
		TutorialHint (map2);
		ConsumableTutorialValidation map3 = Node (tutorialsGO, "ConsumableMap3").AddComponent<ConsumableTutorialValidation> ();
		map3.mapNum = 3;
		map3.waveNum = 2;
		Set (map3, "_world", WorldType.Hometown);
		TutorialHint (map3);
		CardMachineTutorialValidation cardMachine = Node (tutorialsGO, "CardMachine").AddComponent<CardMachineTutorialValidation> ();
		TutorialHint (cardMachine);

		Node (tutorialsGO, "DemoMap", false).AddComponent<DemoMapValidator> ();
		Node (tutorialsGO, "DemoMapEvents").AddComponent<DemoMapEventHelper> ();
		tutorialsGO.SetActive (true);
	}

	/// <summary>
	/// A step's hint, wired as the map 1 hint: a host click on it is the tap on its land slot.
	/// </summary>
	static void TutorialHint (Component validation)
	{
		GameObject hintGO = Node (validation.gameObject, "Hint", false);
		TutorialHintInstance hint = hintGO.AddComponent<TutorialHintInstance> ();
		hintGO.AddComponent<TutorialLandSlotClick> ().tutorialInstance = hint;
		EventDelegate.Add (hintGO.AddComponent<UIButton> ().onClick, () => hintGO.SendMessage ("OnMouseDown"));
		Set (validation, "_hintGO", hintGO);
	}

	/// <summary>
	/// A shop screen: its hidden panel with the scroll list of shop slots and the Back button.
	/// </summary>
	static GameObject ShopScreen<T> (string name, GameObject slotPrefab) where T : UIGroupItemSlot
	{
		GameObject go = Node (uiRoot, name);
		GameObject panelGO = Node (go, "Panel", false);
		T list = ScrollList<T> (go, panelGO, slotPrefab);
		Set (list, "_panelGO", panelGO);
		Button (panelGO, "BackButton", list.OnBackClick);
		return panelGO;
	}

	static void BuildUIPrefabs ()
	{
		// In-game card slot: icon, price, three stars, the turning tick and the card holder
		cardSlotPrefab = Prefab.Create ("CardSlot");
		CardSlot cardSlot = cardSlotPrefab.AddComponent<CardSlot> ();
		Set (cardSlot, "_icon", Node (cardSlotPrefab, "Icon", true, true).AddComponent<UITexture> ());
		Set (cardSlot, "_priceLabel", Node (cardSlotPrefab, "Price", true, true).AddComponent<UILabel> ());
		GameObject starsGO = Node (cardSlotPrefab, "Stars", true, true);
		Set (cardSlot, "_starGrid", starsGO.AddComponent<UIGrid> ());
		var stars = new System.Collections.Generic.List<GameObject> ();
		for (int i = 0; i < 3; i++) {
			GameObject starGO = Node (starsGO, "Star" + i, true, true);
			starGO.AddComponent<UISprite> ();
			stars.Add (starGO);
		}
		Set (cardSlot, "_starGOList", stars);
		GameObject tickGO = Node (cardSlotPrefab, "Tick", false, true);
		TweenRotation tickTween = tickGO.AddComponent<TweenRotation> ();
		tickTween.to = new Vector3 (0f, 0f, -360f);
		tickTween.style = UITweener.Style.Loop;
		tickTween.enabled = false;
		Set (cardSlot, "_tickIconGO", tickGO);
		Set (cardSlot, "_cardHolderGO", Node (cardSlotPrefab, "Holder", true, true));

		cardDeckSlotPrefab = Prefab.Create ("CardDeckSlot");
		UICardDeckSlot cardDeckSlot = cardDeckSlotPrefab.AddComponent<UICardDeckSlot> ();
		Set (cardDeckSlot, "_icon", Node (cardDeckSlotPrefab, "Icon", true, true).AddComponent<UITexture> ());
		Set (cardDeckSlot, "_emptyGO", Node (cardDeckSlotPrefab, "Empty", true, true));

		// Mission slots: a ready mission with its rewards, and an upcoming one with its timer
		GameObject rewardSlotPrefab = PrefabWith<UIBaseSlot> ("RewardSlot");
		missionSlotPrefab = Prefab.Create ("MissionSlot");
		UIMissionSlot missionSlot = missionSlotPrefab.AddComponent<UIMissionSlot> ();
		MissionSlotParts (missionSlot, missionSlotPrefab, true);
		Set (missionSlot, "_prefabSlotGO", rewardSlotPrefab);
		upcomingMissionSlotPrefab = Prefab.Create ("UpcomingMissionSlot");
		Set (upcomingMissionSlotPrefab.AddComponent<UIUpcomingMissionSlot> (), "_timerLabel", Node (upcomingMissionSlotPrefab, "Timer", true, true).AddComponent<UILabel> ());

		enemyAlmanacSlotPrefab = Prefab.Create ("EnemyAlmanacSlot");
		UIEnemyAlmanacSlot almanacSlot = enemyAlmanacSlotPrefab.AddComponent<UIEnemyAlmanacSlot> ();
		Set (almanacSlot, "_monsterNameLabel", Node (enemyAlmanacSlotPrefab, "Name", true, true).AddComponent<UILabel> ());
		Set (almanacSlot, "_monsterIconTexture", Node (enemyAlmanacSlotPrefab, "Icon", true, true).AddComponent<UITexture> ());
		Set (almanacSlot, "_borderInGameGO", Node (enemyAlmanacSlotPrefab, "BorderInGame", false, true));
		Set (almanacSlot, "_lockMaskGO", Node (enemyAlmanacSlotPrefab, "LockMask", false, true));
	}

	/// <summary>
	/// The parts a mission slot and the details panel share: name, icon (sprite and texture on one
	/// object, the atlas empty so the texture shows) and the reward grid.
	/// </summary>
	static void MissionSlotParts (UIMissionSlot slot, GameObject parent, bool isPrefab)
	{
		Set (slot, "_missionNameLabel", Node (parent, "Name", true, isPrefab).AddComponent<UILabel> ());
		GameObject iconGO = Node (parent, "Icon", true, isPrefab);
		UISprite iconSprite = iconGO.AddComponent<UISprite> ();
		iconSprite.atlas = iconGO.AddComponent<UIAtlas> ();
		iconGO.AddComponent<UITexture> ();
		Set (slot, "_iconSprite", iconSprite);
		Set (slot, "_grid", Node (parent, "Rewards", true, isPrefab).AddComponent<UIGrid> ());
	}
}
