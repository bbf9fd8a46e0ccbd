/*
 * Shows one incoming game request as a selectable slot. It fills the sender's player fields, then
 * sets the title, subtitle, hint and icon according to the request's action type.
 */
using Prime31;
using UnityEngine;

public class UIFacebookRequestSlot : UIFacebookPlayerSlot
{
    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILabel _subtitleLabel;
    [SerializeField]
    private UILabel _hintLabel;
    [SerializeField]
    private UISprite _iconSprite;

    [HideInInspector]
    public CalriRio.GameFacebookRequest request;

    #region Public Functions
    public void Set (UIFacebookRequests facebookRequests, CalriRio.GameFacebookRequest request)
    {
        // With no stored sender, fromInfo is null and the player Set returns early, leaving the
        // name and image as they were.
        Set (request.fromInfo);

        _scrollSelectableSlots = facebookRequests;
        this.request = request;

        // Only the two action types listed change the labels and icon; any other value leaves them
        // unchanged.
        switch (request.requestActionType) {
            case FacebookGameRequestActionType.playlife:
                _titleLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Energy Received");
                // fromName supplies the localized placeholder when the sender is unknown.
                _subtitleLabel.text = LocalizeUtils.LocalizeFormat (TermCategory.Social, "{0} sent you a energy", request.fromName);
                _hintLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Accept and send energy back!");
                _iconSprite.spriteName = "Coffee";
                // The icon is resized to a fixed height: 102 here and 40 for the ask icon.
                UIUtils.MakePixelPerfectFixHeight (_iconSprite, 102);
                break;
            case FacebookGameRequestActionType.askforlife:
                _titleLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Energy Asked");
                _subtitleLabel.text = LocalizeUtils.LocalizeFormat (TermCategory.Social, "{0} is out of energies!", request.fromName);
                _hintLabel.text = LocalizeUtils.Localize (TermCategory.Social, "Help your friend out!");
                _iconSprite.spriteName = "attack";
                UIUtils.MakePixelPerfectFixHeight (_iconSprite, 40);
                break;
        }
    }
    #endregion
}
