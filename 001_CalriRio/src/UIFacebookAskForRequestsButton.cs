/*
 * A click asks the manager to open its ask-for-request friend selection.
 */
using UnityEngine;

public class UIFacebookAskForRequestsButton : MonoBehaviour
{
    public void OnClick ()
    {
        CalriRio.GameFacebookManager.ShowSelectFriendsAskForRequestUI ();
    }
}
