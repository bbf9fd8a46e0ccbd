public static class CardUIManager
{
	/// <summary>
	/// Hides the in-game card decks.
	/// </summary>
	public static void HideInGameDeckUI()
	{
		UIDeck.HideDeck();
	}
}
