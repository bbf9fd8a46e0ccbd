/// <summary>
/// What the friend picker (UIFacebookSelectFriends) sends to the chosen friends.
/// </summary>
public enum FacebookSelectFriendMode
{
    SendRequest,
    AskForRequest,
    Invite
}
