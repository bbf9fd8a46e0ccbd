using UnityEngine;

/// <summary>
/// The battle screen: shown while a game runs, with one card slot per battle-deck card; a tapped
/// block shows the deck of its kind with only the cards that fit it.
/// </summary>
public class UIInGame : UIBase
{
	private static UIInGame _instance;

	[SerializeField]
	private UIGrid _topCardGrid;

	[SerializeField]
	private UIGrid _sideCardGrid;

	[SerializeField]
	private GameObject _cardSlotPrefab;

	void Awake()
	{
		_instance = this;

		GameManager.gameStartedEvent += OnGameStarted;
		GameManager.gameEndedEvent += OnGameEnded;
		UIClickDetection.cardSlotsToggleEvent += ToggleCardSlots;
	}

	void OnDestroy()
	{
		GameManager.gameStartedEvent -= OnGameStarted;
		GameManager.gameEndedEvent -= OnGameEnded;
		UIClickDetection.cardSlotsToggleEvent -= ToggleCardSlots;
	}

	public static void DoToggle(bool doShow)
	{
		if (_instance != null)
		{
			_instance.Toggle(doShow);
		}
	}

	private void OnGameStarted()
	{
		Toggle(true);
		BuildCardSlots();
		UIDeck.HideDeck();
	}

	private void OnGameEnded()
	{
		CardSlot.ClearSelect();
		UIDeck.HideDeck();
	}

	/// <summary>
	/// Side-block cards go to the side deck, any-block cards to both, the rest to the top deck.
	/// </summary>
	private void BuildCardSlots()
	{
		NGUITools.DestroyChildren(_topCardGrid.transform);
		NGUITools.DestroyChildren(_sideCardGrid.transform);

		foreach (int id in CardDatabase.GetSelectedCards())
		{
			CardData data = CardDatabase.GetData(id);

			if (data == null)
			{
				continue;
			}

			if (data.placementType != CardData.PlacementType.SideBlock)
			{
				AddCardSlot(_topCardGrid, data);
			}

			if (data.placementType == CardData.PlacementType.SideBlock || data.placementType == CardData.PlacementType.AnyBlock)
			{
				AddCardSlot(_sideCardGrid, data);
			}
		}

		_topCardGrid.Reposition();
		_sideCardGrid.Reposition();
	}

	private void AddCardSlot(UIGrid grid, CardData data)
	{
		GameObject go = NGUITools.AddChild(grid.gameObject, _cardSlotPrefab);
		// Named after its card, so a slot can be told from the others in its grid.
		go.name = data.name;
		go.GetComponent<CardSlot>().InitSlot(new CardItem(data));
	}

	private void ToggleCardSlots(bool doShow, CardData.PlacementType placementType)
	{
		UIDeck.HideDeck();

		if (!doShow)
		{
			return;
		}

		UIGrid grid = placementType == CardData.PlacementType.SideBlock ? _sideCardGrid : _topCardGrid;
		// Only the cards that fit the tapped block are shown; any-block cards fit every block.
		foreach (CardSlot slot in grid.GetComponentsInChildren<CardSlot>(true))
		{
			CardData.PlacementType slotPlacementType = slot.cardItem.data.placementType;
			slot.gameObject.SetActive(slotPlacementType == placementType || slotPlacementType == CardData.PlacementType.AnyBlock);
		}
		grid.Reposition();

		if (placementType == CardData.PlacementType.SideBlock)
		{
			UIDeck.ShowOnSideDeck();
		}
		else
		{
			UIDeck.ShowOnTopDeck();
		}
	}
}
