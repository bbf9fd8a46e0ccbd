/*
 * A share button that posts its screenshot with text through the manager and shows a cancellable
 * loading overlay meanwhile. It can hide itself on enable when not logged in. On completion it
 * shows a failure message, or runs the base success handling and analytics, unless the user
 * cancelled.
 */
using UnityEngine;
using CalriRio;

public class UIFacebookShareButton : UIShareButton
{
    #region Attributes
    [SerializeField]
    private bool _hideIfNotLoggedIn;

    /// <summary>
    /// Set when the loading overlay is cancelled; the completion callback then skips its result
    /// handling.
    /// </summary>
    protected bool _isCancelled;
    #endregion

    #region Monobehaviors
    protected override void OnEnable ()
    {
        if (_hideIfNotLoggedIn && !GameFacebookManager.isLoggedIn) {
            Hide ();
        } else {
            base.OnEnable ();
        }
    }
    #endregion

    #region Public Functions
    protected override void PostImage ()
    {
        // Cleared on each post, so a cancel from an earlier share does not suppress this one.
        _isCancelled = false;
        Loading.Toggle (true, LocalizeUtils.Localize (TermCategory.Social, "Sharing"), OnPostImageCancel);
        // The post text is the context, a blank line, then the tag.
        GameFacebookManager.PostImage (SCREENSHOT_FILENAME, _context + "\n\n" + _tag, OnPostImageComplete);
    }

    protected override void SimulatePostImageComplete ()
    {
        base.SimulatePostImageComplete ();
        Loading.Hide ();
    }

    private void OnPostImageComplete (string error, object result)
    {
        if (!_isCancelled) {
            if (error != null) {
                Debug.LogWarningFormat ("UIFacebookShareButton:OnPostImageComplete - Error={0}", error);
                new Message () {
                    title = LocalizeUtils.Localize (TermCategory.Social, "Share Failed"),
                    content = LocalizeUtils.Localize (TermCategory.Message, "Please check your Internet connection and try again.")
                }.Show ();
            } else {
                Debug.LogFormat ("UIFacebookShareButton:OnPostImageComplete - Succeed: result=");
                DebugUtils.Log (result);
                base.OnPostImageComplete ();
                GameAnalyticsManager.ShareFacebook();
            }
        }

        // The overlay is hidden on every completion, whether cancelled or not.
        Loading.Hide ();
    }
    #endregion

    #region Private Functions
    private void OnPostImageCancel ()
    {
        _isCancelled = true;
    }
    #endregion
}
