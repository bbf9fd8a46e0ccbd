/*
 * Shows the saved battle deck as eight slots and lets the player swap cards into it. UpdateDeck
 * rebuilds every slot from the selected card ids and leaves slots past the saved count empty.
 * Swapping takes two steps: EnableSwitchCard stores the card to bring in, then SwitchSelectCard
 * with a target slot either adds that card when the target is empty or replaces every matching id
 * and saves. Both paths redraw the deck and clear the pending switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBattleCardDeck : MonoBehaviour {

    /// <summary>
    /// Set in Awake; UpdateBattleCardDeck checks it for null before use.
    /// </summary>
    public static UIBattleCardDeck instance = null;
    public const int MAX_DECK_SIZE = 8;
    public GameObject cardSlotPrefab;
    public GameObject gridGO;
    public List<UICardDeckSlot> selectCardList = new List<UICardDeckSlot>();
    /// <summary>
    /// The card waiting to be placed between EnableSwitchCard and SwitchSelectCard.
    /// </summary>
    public static UICardDeckSlot cardToSwitch;
    public float slotScale = 0.45f;
    
    static bool _enableSelectCard = false;

    public static bool enableSelecteCard { get { return _enableSelectCard; } private set { _enableSelectCard = value; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateDeck();
    }

    public void UpdateDeck()
    {
        int[] selectedCards = CardDatabase.GetSelectedCards();

        selectCardList.Clear();

        // Old slots are destroyed and the list is cleared, so each call starts from an empty grid.
        NGUITools.DestroyChildren(gridGO.transform);

        for (int i = 0; i < MAX_DECK_SIZE; i++)
        {
            GameObject newSlot = NGUITools.AddChild(gridGO, cardSlotPrefab);
            newSlot.transform.localScale = new Vector3(slotScale, slotScale, slotScale);
            UICardDeckSlot uiDeckSlot = newSlot.GetComponent<UICardDeckSlot>();
            selectCardList.Add(uiDeckSlot);
            uiDeckSlot.SetSlotType(UICardDeckSlot.SlotType.BattleDeckSlot);
            // Example: with 5 saved ids, slots 0 to 4 get those cards and slots 5 to 7 get null.
            uiDeckSlot.SetCard(i < selectedCards.Length ? new CardItem(CardDatabase.GetData(selectedCards[i])) : null);
        }

		// Lays the newly added children out in the grid.
		gridGO.GetComponent<UIGrid> ().Reposition ();
    }

    public static void UpdateBattleCardDeck()
    {
        if (instance == null) return;

        instance.UpdateDeck();
    }

    public static void EnableSwitchCard(UICardDeckSlot selectedCard)
    {
        cardToSwitch = selectedCard;
        enableSelecteCard = true;
    }

    public static void DisableSwitchCard()
    {
        cardToSwitch = null;
        enableSelecteCard = false;
    }

    public static void SwitchSelectCard(UICardDeckSlot cardToBeChange)
    {
        // Ignored unless a switch was started.
        if (!enableSelecteCard) return;

        // A missing target or source cancels the pending switch.
        if (cardToBeChange == null || cardToSwitch == null)
        {
            DisableSwitchCard();
            return;
        }

        if (cardToBeChange.item == null || cardToBeChange.item.data == null)
        {
            // Empty target slot: the pending card is added to the selected cards and the card deck
            // view is re-initialised.
            CardDatabase.AddSelectedCard(cardToSwitch.item.data.id);
            UICardDeck.instance.Init();
        }
        else
        {
            int[] selectedCards = CardDatabase.GetSelectedCards();

            // Every position holding the target's id is replaced, e.g. saved [4, 7, 9] with target
            // 7 and pending 2 becomes [4, 2, 9].
            for (int i = 0; i < selectedCards.Length;i++ )
            {
                if (selectedCards[i] == cardToBeChange.item.data.id)
                {
                    selectedCards[i] = cardToSwitch.item.data.id;
                }
            }

            CardDatabase.SaveSelectCards(selectedCards);
            UICardDeck.ShowCardDeck();
        }

        // Runs for both branches, before the pending switch is cleared.
        instance.UpdateDeck();

        DisableSwitchCard();
    }

    /// <summary>
    /// Editor context-menu helper that saves a fixed three-card selection and redraws the deck.
    /// </summary>
    [ContextMenu("ShowGrid")]
    public void ShowGrid()
    {
        int[] cardIds = { 1, 2, 3 };
        CardDatabase.SaveSelectCards(cardIds);

        UpdateDeck();
    }
}
