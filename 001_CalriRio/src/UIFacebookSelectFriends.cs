/*
 * A friend picker opened by the manager's show event with a friend list and a mode. Show sets the
 * title, button text and icon for that mode and fills one slot per friend. On confirm it collects
 * the selected friend ids, acts according to the stored mode, then always hides the panel.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class UIFacebookSelectFriends : UIScrollSelectableSlots
{
    #region Attributes
    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILabel _buttonLabel;
    [SerializeField]
    private UISprite _buttonSprite;

    /// <summary>
    /// Set by Show and read by OnConfirmClick, so the confirm action follows the mode of the last
    /// Show.
    /// </summary>
    private FacebookSelectFriendMode _mode;
    #endregion

    #region Unity Functions
    void Awake ()
    {
        CalriRio.GameFacebookManager.selectFriendsUIShownEvent += Show;
    }

    void OnDestroy ()
    {
        CalriRio.GameFacebookManager.selectFriendsUIShownEvent -= Show;
    }
    #endregion

    #region Private Functions
    void Show (List<CalriRio.GameFacebookPlayer> friendInfos, FacebookSelectFriendMode mode)
    {
        // Show
        base.Show ();

        // Set mode
        _mode = mode;
        // Each mode sets its own title, button label and sprite; the sprite is always resized to
        // height 60.
        switch (mode) {
            case FacebookSelectFriendMode.SendRequest:
                _titleLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Send Energies");
                _buttonLabel.text = LocalizeUtils.Localize (TermCategory.Button, "Send");
                _buttonSprite.spriteName = "energy";
                UIUtils.MakePixelPerfectFixHeight (_buttonSprite, 60);
                break;
            case FacebookSelectFriendMode.AskForRequest:
                _titleLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Ask Energies");
                _buttonLabel.text = LocalizeUtils.Localize (TermCategory.Button, "Ask");
                _buttonSprite.spriteName = "energy";
                UIUtils.MakePixelPerfectFixHeight (_buttonSprite, 60);
                break;
            case FacebookSelectFriendMode.Invite:
                _titleLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Invite Friends");
                _buttonLabel.text = LocalizeUtils.Localize (TermCategory.Button, "Invite");
                _buttonSprite.spriteName = "attack";
                UIUtils.MakePixelPerfectFixHeight (_buttonSprite, 60);
                break;
        }

        // Show friends
        for (int i = 0, l = friendInfos.Count; i < l; i++) {
            var slot = (UIFacebookPlayerSlot)GetSlot (i);
            // The two-argument Set stores this panel as the slot's owner before filling the player
            // fields.
            slot.Set (this, friendInfos [i]);
        }

        // Remove unused slots
        RemoveUnusedSlots (friendInfos.Count);
        ResetPosition (false);
    }
    #endregion

    #region Methods
    public override void OnConfirmClick ()
    {
        var friendIds = new List<string> ();
        foreach (UISlot slot in _slots) {
            var requestSlot = (UIFacebookPlayerSlot)slot;
            if (requestSlot.isSelected) {
                friendIds.Add (requestSlot.player.id);
                if (_mode == FacebookSelectFriendMode.SendRequest) {
                    // The send time stamped here is what the send-requests button compares against
                    // its 24 hour window.
                    requestSlot.player.lastSendRequestDateTime = DateTimeUtils.Now ();
                }
            }
        }
        if (friendIds.Count > 0) {
            if (_mode == FacebookSelectFriendMode.SendRequest) {
                // Persists the friend list before the request goes out, so the new timestamps
                // survive a restart.
                GameFacebookState.WriteFriendPlayers ();
                CalriRio.GameFacebookManager.SendGameRequest (LocalizeUtils.Localize (TermCategory.Social, "Send Energies"), LocalizeUtils.Localize (TermCategory.Social, "Hey! Here's a energy!"), friendIds, FacebookGameRequestActionType.playlife);
            } else if (_mode == FacebookSelectFriendMode.Invite) {
                // The invite call takes no ids, so in this mode the selection only decides whether
                // it runs.
                CalriRio.GameFacebookManager.InviteFriends ();
            } else {
                // Any remaining mode, including AskForRequest, sends an askforlife request to the
                // chosen friends.
                CalriRio.GameFacebookManager.SendGameRequest (LocalizeUtils.Localize (TermCategory.Social, "Request Energies"), LocalizeUtils.Localize (TermCategory.Social, "Hey! Can you send me some energies?"), friendIds, FacebookGameRequestActionType.askforlife);
            }
        }

        // The panel hides whether or not anything was selected.
        Hide ();
    }
    #endregion
}
