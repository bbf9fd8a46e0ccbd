/*
 * Adds rank and score labels to a player slot; Set fills the shared player fields first, then
 * writes the given rank and the player's score.
 */
using UnityEngine;

public class UIFacebookLeaderboardSlot : UIFacebookPlayerSlot
{
    [SerializeField]
    private UILabel _rankLabel;
    [SerializeField]
    private UILabel _scoreLabel;

    #region Public Functions
    public void Set (int rank, CalriRio.GameFacebookPlayer gameFacebookInfo)
    {
        Set (gameFacebookInfo);

        _rankLabel.text = rank.ToString ();
        _scoreLabel.text = gameFacebookInfo.score.ToString ();
    }
    #endregion
}
