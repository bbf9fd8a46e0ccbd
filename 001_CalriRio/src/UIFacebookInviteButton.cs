/*
 * A click asks the manager to invite friends.
 */
using UnityEngine;

public class UIFacebookInviteButton : MonoBehaviour
{  
    #region Actions
    public void OnClick ()
    {
        CalriRio.GameFacebookManager.InviteFriends ();
    }
    #endregion
}
