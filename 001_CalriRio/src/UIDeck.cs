/*
 * Gives static access to the single deck UI: it returns card objects by clamped index and toggles
 * the top and side deck objects, logging when either is unassigned. Every static helper does
 * nothing, or returns null, when no UIDeck has run Awake.
 */
using UnityEngine;

public class UIDeck : MonoBehaviour
{
    public static UIDeck instance;

    public GameObject[] cards;
    public Texture cardTickTexture;
    public GameObject cardSlotPrefab;
    public CardSlot[] topCards;
    public CardSlot[] sideCards;

    [SerializeField]
    UIScrollView _deckScrollView;

	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{

    }

    public static GameObject GetCard(int id = 0)
    {
        if (instance == null) return null;

        // Out-of-range ids are clamped, e.g. id 10 with 4 cards returns the last one and -1
        // returns the first.
        return instance.cards[Mathf.Clamp(id, 0, instance.cards.Length - 1)];
    }

    public static void HideDeck()
    {
        HideOnTopDeck();
        HideOnSideDeck();
    }

    public static void ShowOnTopDeck()
    {
        ToggleOnTopDeck();
    }

    public static void HideOnTopDeck()
    {
        ToggleOnTopDeck(false);
    }
    
    /// <summary>
    /// Show and Hide both route here; isEnable defaults to showing.
    /// </summary>
    public static void ToggleOnTopDeck(bool isEnable = true)
    {
        if (instance == null) return;

        if (instance.topDeckGO != null)
            instance.topDeckGO.SetActive(isEnable);
        else Debug.Log("UIDeck-> ShowOnTopDeck() topDeckGO is NULL.");
    }

    public static void ShowOnSideDeck()
    {
        ToggleOnSideDeck();
    }

    public static void HideOnSideDeck()
    {
        ToggleOnSideDeck(false);
    }
    
    public static void ToggleOnSideDeck(bool isEnable = true)
    {
        if (instance == null) return;

        if (instance.sideDeckGO != null)
            instance.sideDeckGO.SetActive(isEnable);
        else Debug.Log("UIDeck-> ShowOnSideDeck() sideDeckGO is NULL.");
    }

    /// <summary>
    /// Toggled by ToggleOnTopDeck and ToggleOnSideDeck; when one is unassigned, toggling only logs.
    /// </summary>
    public GameObject topDeckGO;
    public GameObject sideDeckGO;
}
