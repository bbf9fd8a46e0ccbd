/*
 * A click opens the friend picker in send mode with only the friends whose last energy send is at
 * least 24 hours old; sending from that picker restamps them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFacebookSendRequestsButton : MonoBehaviour
{
    private void OnClick ()
    {
        var availableGameFacebookInfo = new List<CalriRio.GameFacebookPlayer> ();
        foreach (CalriRio.GameFacebookPlayer gfi in GameFacebookState.friendPlayers) {
            double hoursToNow = DateTimeUtils.GetHoursToNow (gfi.lastSendRequestDateTime);
            if (hoursToNow >= 24) {
                availableGameFacebookInfo.Add (gfi);
            }
        }

        CalriRio.GameFacebookManager.ShowSelectFriendsUI (availableGameFacebookInfo, FacebookSelectFriendMode.SendRequest);
    }
}
