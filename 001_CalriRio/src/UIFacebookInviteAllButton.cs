/*
 * A click asks the manager to invite friends.
 */
using UnityEngine;

public class UIFacebookInviteAllButton : MonoBehaviour
{  
    #region Actions
    public void OnClick ()
    {
        CalriRio.GameFacebookManager.InviteFriends ();
    }
    #endregion
}
