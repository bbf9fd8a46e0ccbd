/*
 * Fills the collection grid with one collection-type slot per card row outside the battle deck.
 * ShowCardDeck opens the panel and rebuilds it through the instance that Awake stored.
 */
using System;
using UnityEngine;

/// <summary>
/// The card collection screen: one slot per card that is not in the battle deck.
/// </summary>
public class UICardDeck : MonoBehaviour
{
	public static UICardDeck instance;

	[SerializeField]
	private GameObject _panelGO;

	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private GameObject _cardSlotPrefab;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		int[] selectedCards = CardDatabase.GetSelectedCards();

		// Cleared first, so each open rebuilds the grid instead of stacking more slots.
		NGUITools.DestroyChildren(_grid.transform);

		foreach (CardData data in DatabaseManager.GetDatas<CardData>())
		{
			// IndexOf gives -1 for an absent id; with selected ids 3 and 7, card 7 is skipped.
			if (Array.IndexOf(selectedCards, data.id) >= 0)
			{
				continue;
			}

			UICardDeckSlot slot = NGUITools.AddChild(_grid.gameObject, _cardSlotPrefab).GetComponent<UICardDeckSlot>();
			slot.SetSlotType(UICardDeckSlot.SlotType.CardDeckSlot);
			slot.SetCard(new CardItem(data));
		}

		_grid.Reposition();
	}

	public static void ShowCardDeck()
	{
		if (instance == null)
		{
			return;
		}

		instance._panelGO.SetActive(true);
		instance.Init();
	}
}
