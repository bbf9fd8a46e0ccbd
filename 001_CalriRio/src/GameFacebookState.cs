using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Game Facebook State. Handles all game's Facebook state - data, etc.
/// </summary>
public static class GameFacebookState
{
    #region MyPlayer
    public const string PREF_MY_PLAYER = "GameFacebookMyPlayer";
    /// <summary>
    /// Always assigned by the static constructor, so myId, myName and myProfileImage read it
    /// without a null check.
    /// </summary>
    public static CalriRio.GameFacebookPlayer myPlayer;
    public static event UnityAction myPlayerUpdatedEvet;

    public static string myId {
        get {
            return myPlayer.id;
        }
    }

    public static string myName {
        get {
            return myPlayer.name;
        }
    }

    public static Texture myProfileImage {
        get {
            return myPlayer.profileImage;
        }
    }

    public static void OnMyPlayerUpdated ()
    {
        myPlayerUpdatedEvet?.Invoke ();
    }

    /// <summary>
    /// Sets my player's ID and name.
    /// </summary>
    /// <param name="id">Id.</param>
    /// <param name="name">Name.</param>
    public static void SetMyPlayer (string id, string name)
    {
        myPlayer.id = id;
        myPlayer.name = name;

        // Persists first, then notifies, so handlers run after the pref is written.
        WriteMyPlayer ();
        OnMyPlayerUpdated ();
    }

    public static void SetMyScore (int score)
    {
        myPlayer.score = score;

        WriteMyPlayer ();
        OnMyPlayerUpdated ();
    }

    /// <summary>
    /// Writes my player in registry.
    /// </summary>
    private static void WriteMyPlayer ()
    {
        PlayerPrefs.SetString (PREF_MY_PLAYER, myPlayer.playerPrefs);
    }
    #endregion

    #region FriendPlayers
    /// <summary>
    /// The friend players pref.
    /// </summary>
    public const string PREF_FRIEND_PLAYERS = "GameFacebookFriendPlayers";

    public static List<CalriRio.GameFacebookPlayer> friendPlayers;
    public static event UnityAction friendPlayersUpdatedEvent;

    /// <summary>
    /// Gets a value indicating whether this instance has friends.
    /// </summary>
    /// <value><c>true</c> if has friends; otherwise, <c>false</c>.</value>
    public static bool hasFriends {
        get {
            return friendPlayers.Count > 0;
        }
    }

    public static void OnFriendPlayersUpdated ()
    {
        friendPlayersUpdatedEvent?.Invoke ();
    }

    /// <summary>
    /// My players and friend players.
    /// </summary>
    public static List<CalriRio.GameFacebookPlayer> meAndFriendPlayers {
        get {
            // Builds a new list on every read. OrderByDescending is stable, so on equal scores my
            // player stays ahead of friends, and friends keep their stored order. Example: me 50,
            // A 80, B 50 gives A, me, B.
            List<CalriRio.GameFacebookPlayer> gameFacebookInfos = new List<CalriRio.GameFacebookPlayer> ();
            gameFacebookInfos.Add (myPlayer);
            gameFacebookInfos.AddRange (friendPlayers);
            return gameFacebookInfos.OrderByDescending (gfi => gfi.score).ToList ();
        }
    }

    /// <summary>
    /// Sets the friend player. If not found, does nothing.
    /// </summary>
    /// <param name="id">Id.</param>
    /// <param name="name">Name.</param>
    public static void SetFriend (string id, string name)
    {
        // Only the first entry with this id is touched, and unknown ids are ignored. It writes and
        // notifies only when the name actually changed.
        for (int i = 0, l = friendPlayers.Count; i < l; i++) {
            if (friendPlayers [i].id == id) {
                if (friendPlayers [i].name != name) {
                    friendPlayers [i].name = name;
                    WriteFriendPlayers ();
                    OnFriendPlayersUpdated ();
                }
                return;
            }
        }
    }

    /// <summary>
    /// Writes the friend players in registry.
    /// </summary>
    public static void WriteFriendPlayers ()
    {
        // An empty list removes the key instead of storing an empty array.
        if (!hasFriends) {
            PlayerPrefs.DeleteKey (PREF_FRIEND_PLAYERS);
            return;
        }

        // Each player is stored as its playerPrefs string; the static constructor reads the same
        // array back.
        string[] playerPrefss = new string[friendPlayers.Count];
        for (int i = 0, l = friendPlayers.Count; i < l; i++) {
            playerPrefss [i] = friendPlayers [i].playerPrefs;
        }
        CalriRio.PlayerPrefsX.SetStringArray (PREF_FRIEND_PLAYERS, playerPrefss);
    }

    /// <summary>
    /// Gets friend player by id. If not found, returns null.
    /// </summary>
    /// <param name="id">Id.</param>
    public static CalriRio.GameFacebookPlayer GetFriendPlayer (string id)
    {
        // First match wins, and it returns null when absent. AddRequest stores that null as the
        // request's fromInfo.
        for (int i = 0, l = friendPlayers.Count; i < l; i++) {
            if (friendPlayers [i].id == id) {
                return friendPlayers [i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the friend.
    /// </summary>
    /// <returns>The friend.</returns>
    /// <param name="fFriend">Facebook friend.</param>
    public static FacebookFriend AddFriend (FacebookFriend fFriend)
    {
        // There is no duplicate check: adding an id already present keeps both entries, and the id
        // lookups here then only see the first.
        friendPlayers.Add (new CalriRio.GameFacebookPlayer (fFriend));
        WriteFriendPlayers ();
        OnFriendPlayersUpdated ();
        return fFriend;
    }

    /// <summary>
    /// Deletes the friend.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void DeleteFriend (string id)
    {
        for (int i = 0, l = friendPlayers.Count; i < l; i++) {
            if (friendPlayers [i].id == id) {
                CalriRio.GameFacebookManager.DeleteProfileImage (id);
                // Returns right after RemoveAt, so the cached count l is never used on the
                // shortened list.
                friendPlayers.RemoveAt (i);
                WriteFriendPlayers ();
                OnFriendPlayersUpdated ();
                return;
            }
        }
    }

    /// <summary>
    /// Sets the friend score.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="score">Score.</param>
    public static void SetScore (string id, long score)
    {
        // Unlike SetMyScore and SetFriend, this raises no update event, so listeners do not
        // refresh from this call alone. The long score is narrowed to int with no range check.
        if (myPlayer.id == id) {
            if (myPlayer.score != (int)score) {
                myPlayer.score = (int)score;
                WriteMyPlayer ();
            }
        }
        else {
            for (int i = 0, l = friendPlayers.Count; i < l; i++) {
                if (friendPlayers [i].id == id) {
                    if (friendPlayers [i].score != (int)score) {
                        friendPlayers [i].score = (int)score;
                        WriteFriendPlayers ();
                    }
                    return;
                }
            }     
        }
    }
    #endregion

    #region Requests
    public static List<CalriRio.GameFacebookRequest> requests;
    public static event UnityAction requestUpdatedEvent;

    // ------------------------------------------
    // Properties

    /// <summary>
    /// Gets a value indicating whether this instance has requests.
    /// </summary>
    /// <value><c>true</c> if has requests; otherwise, <c>false</c>.</value>
    public static bool hasRequests {
        get {
            return requests.Count > 0;
        }
    }

    // ------------------------------------------
    // Events

    public static void OnRequestsUpdated ()
    {
        requestUpdatedEvent?.Invoke ();
    }

    // ------------------------------------------
    // Public functions

    /// <summary>
    /// Adds the request.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="fromId">From identifier.</param>
    /// <param name="data">Data.</param>
    public static void AddRequest (string id, string fromId, string data)
    {
        // data is read as an int and cast to FacebookGameRequestActionType. There is no duplicate
        // check and no event; callers raise OnRequestsUpdated when done.
        requests.Add (new CalriRio.GameFacebookRequest (id, GetFriendPlayer (fromId), (FacebookGameRequestActionType)DataUtils.GetInt (data)));
    }

    /// <summary>
    /// Deletes the request.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void DeleteRequest (string id)
    {
        // Removing inside foreach works only because the loop returns at once; continuing would
        // make the enumerator throw. Raises no event.
        foreach (CalriRio.GameFacebookRequest request in requests) {
            if (request.id == id) {
                requests.Remove (request);
                return;
            }
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Resets the data.
    /// </summary>
    public static void Reset ()
    {
        // Reset friend player(s)
        friendPlayers.Clear ();
        // Deletes the key directly, with the same effect WriteFriendPlayers has for an empty list.
        // My player and its pref are kept.
        PlayerPrefs.DeleteKey (PREF_FRIEND_PLAYERS);
        OnFriendPlayersUpdated ();

        // Reset request(s)
        requests.Clear ();
        OnRequestsUpdated ();
    }
    #endregion

    #region Debug Functions
    /// <summary>
    /// Prints my player.
    /// </summary>
    public static void PrintMyPlayer ()
    {
        Debug.Log ("My player:");
        Debug.Log (myPlayer);
    }

    /// <summary>
    /// Prints the friend players.
    /// </summary>
    public static void PrintFriendPlayers ()
    {
        Debug.LogFormat ("There's {0} friend players:", friendPlayers.Count);
        foreach (CalriRio.GameFacebookPlayer friendPlayer in friendPlayers) {
            Debug.Log (friendPlayer);
        }
    }

    /// <summary>
    /// Prints the requests.
    /// </summary>
    public static void PrintRequests ()
    {
        Debug.LogFormat ("There's {0} requests:", requests.Count);
        foreach (CalriRio.GameFacebookRequest request in requests) {
            Debug.Log (request);
        }
    }
    #endregion

    #region Init
    /// <summary>
    /// Runs once, on first use of any member, loading my player and friends from PlayerPrefs.
    /// Requests always start empty and are not persisted here.
    /// </summary>
    static GameFacebookState ()
    {
        #region init MyPlayer
        // My player is always created, even when the pref has never been written.
        myPlayer = new CalriRio.GameFacebookPlayer (PlayerPrefs.GetString (PREF_MY_PLAYER));
        #endregion

        #region init FriendPlayers
        friendPlayers = new List<CalriRio.GameFacebookPlayer> ();
        // Reads back the array written by WriteFriendPlayers, one serialized player per entry.
        string[] playerPrefss = CalriRio.PlayerPrefsX.GetStringArray (PREF_FRIEND_PLAYERS);
        foreach (string playerPref in playerPrefss) {
            friendPlayers.Add (new CalriRio.GameFacebookPlayer (playerPref));
        }
        #endregion

        #region init Requests
        requests = new List<CalriRio.GameFacebookRequest> ();
        #endregion
    }
    #endregion
}
