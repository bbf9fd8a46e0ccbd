using System.Collections.Generic;
using CalriRio;
using UnityEngine.Events;

/// <summary>
/// The cards the player owns (ids in PlayerPrefs, one entry per copy) and the in-game deck.
/// </summary>
public static class CardManager
{
	private const string PREF_OWNED_CARD_IDS = "OwnedCardIds";

	public static event UnityAction<CardData> cardAddedEvent;

	public static int totalCards {
		get { return PlayerPrefsX.GetIntList (PREF_OWNED_CARD_IDS).Count; }
	}

	public static void AddCard (CardData data)
	{
		if (data == null) {
			return;
		}

		List<int> ids = PlayerPrefsX.GetIntList (PREF_OWNED_CARD_IDS);
		ids.Add (data.id);
		PlayerPrefsX.SetIntList (PREF_OWNED_CARD_IDS, ids);

		if (cardAddedEvent != null) {
			cardAddedEvent (data);
		}
	}

	/// <summary>
	/// Hides both in-game decks; clearSelection also unselects the card slot.
	/// </summary>
	public static void HideInGameDeck (bool clearSelection)
	{
		UIDeck.HideDeck ();
		if (clearSelection) {
			CardSlot.ClearSelect ();
		}
	}
}
