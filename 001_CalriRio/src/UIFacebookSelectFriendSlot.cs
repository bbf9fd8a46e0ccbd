/*
 * Fills the slot from the player, then ties it to the friend selection panel that owns it.
 */
using UnityEngine;

public class UIFacebookSelectFriendSlot : UIFacebookPlayerSlot
{
    #region Methods
    public void Set (UIFacebookSelectFriends selectRequests, CalriRio.GameFacebookPlayer player)
    {
        Set (player);
        _scrollSelectableSlots = selectRequests;
    }
    #endregion
}
