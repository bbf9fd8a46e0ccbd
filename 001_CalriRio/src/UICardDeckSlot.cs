using UnityEngine;

/// <summary>
/// A card in the deck screens. A click on a collection card picks it for a swap; a click on a
/// battle-deck slot swaps the picked card in.
/// </summary>
public class UICardDeckSlot : MonoBehaviour
{
	public enum SlotType
	{
		CardDeckSlot,
		BattleDeckSlot
	}

	[SerializeField]
	private UITexture _icon;

	[SerializeField]
	private GameObject _emptyGO;

	public CardItem item { get; private set; }

	public SlotType slotType { get; private set; }

	public void SetSlotType(SlotType type)
	{
		slotType = type;
	}

	public void SetCard(CardItem cardItem)
	{
		item = cardItem;

		bool hasCard = item != null && item.data != null;
		_icon.mainTexture = hasCard ? item.data.texture : null;
		_emptyGO.SetActive(!hasCard);
		// Named after its card, so a slot can be told from the others in its grid.
		name = hasCard ? item.data.name : "Empty";
	}

	void OnClick()
	{
		if (slotType == SlotType.BattleDeckSlot)
		{
			UIBattleCardDeck.SwitchSelectCard(this);
		}
		else
		{
			UIBattleCardDeck.EnableSwitchCard(this);
		}
	}
}
