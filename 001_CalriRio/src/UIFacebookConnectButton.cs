/*
 * Works as a login toggle: a click logs out when logged in and logs in otherwise. The label shows
 * Log Out or Connect to match the manager's login status.
 */
using UnityEngine;

public class UIFacebookConnectButton : MonoBehaviour
{
    #region Static Attributes
    private const string TERM_BUTTON_CONNECT = "Connect";
    private const string TERM_BUTTON_LOG_OUT = "Log Out";
    #endregion

    #region Attributes

    [SerializeField]
    private UILabel _textLabel;

    #endregion

    #region Unity functions

    #region Awake, OnDestroy, Start
    void Awake ()
    {
        // Subscribed in Awake and removed in OnDestroy, so the static manager event never calls
        // into a destroyed button.
        CalriRio.GameFacebookManager.loginStatusUpdatedEvent += SetText;
    }

    void Start ()
    {
        SetText ();
    }

    void OnDestroy ()
    {
        CalriRio.GameFacebookManager.loginStatusUpdatedEvent -= SetText;
    }

    #endregion
    #endregion

    #region Private Functions

    void SetText ()
    {
        if (CalriRio.GameFacebookManager.isLoggedIn) {
            LocalizeUtils.SetLocalizeText (_textLabel, TermCategory.Button, TERM_BUTTON_LOG_OUT);
        } else {
            LocalizeUtils.SetLocalizeText (_textLabel, TermCategory.Button, TERM_BUTTON_CONNECT);
        }
    }
    #endregion

    #region Actions

    public void OnClick ()
    {
        if (CalriRio.GameFacebookManager.isLoggedIn) {
            CalriRio.GameFacebookManager.Logout ();
        } else {
            CalriRio.GameFacebookManager.Login ();
        }

        // Refreshes the label from the status right after the call; if the status changes later,
        // the subscribed event updates it again.
        SetText ();
    }
    #endregion
}
