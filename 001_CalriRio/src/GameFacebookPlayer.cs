/*
 * Holds one friend's Facebook ID and name, plus a game score and the last time a request was sent.
 * It converts to and from a comma-separated PlayerPrefs string and reads its profile picture from
 * GameFacebookManager's file cache by ID.
 */
using System;
using UnityEngine;
using Prime31;
namespace CalriRio;

public class GameFacebookPlayer : FacebookFriend
{
    public int score;
	public DateTime lastSendRequestDateTime;

    /// <summary>
    /// Parses the playerPrefs format "id,name,score,binaryDate". Input with two or fewer fields
    /// leaves every field at its default, and input without the date leaves the date at its default.
    /// </summary>
    public GameFacebookPlayer(string rawData)
    {
        string[] strings = rawData.Split(',');
        if (strings.Length > 2)
        {
            id = strings[0];
            name = strings[1];
            score = DataUtils.GetInt(strings[2]);
            if (strings.Length > 3)
                lastSendRequestDateTime = DateTimeUtils.GetDataTimeFromBinaryString(strings[3]);
        }
    }
    
    public GameFacebookPlayer(string id, string name, int score)
    {
        this.id = id;
        this.name = name;
        this.score = score;
    }
    
    public GameFacebookPlayer(FacebookFriend fbFriend)
        : this(fbFriend, 0) { }
    
    public GameFacebookPlayer(FacebookFriend fbFriend, int score)
        : this(fbFriend.id, fbFriend.name, score) { }

	/// <summary>
	/// Loads from disk on every read; the file exists only after a download has finished.
	/// </summary>
	public Texture2D profileImage
	{
		get { return GameFacebookManager.GetProfileImage(id); }
	}

	public bool profileImageExists
	{
		get { return GameFacebookManager.CheckProfileImageExists(id); }
	}

	/// <summary>
	/// Writes the same id,name,score,binaryDate order that the string constructor reads, so the two
	/// must change together. The date is stored with DateTime.ToBinary.
	/// </summary>
	public string playerPrefs
	{
		get { return string.Format("{0},{1},{2},{3}", id, name, score, lastSendRequestDateTime.ToBinary()); }
	}

	public override string ToString()
	{
		return string.Format("[GameFacebookInfo: id={0}, name={1}, score={2}, lastSendRequestDateTime={3}, profileImageExists={4}]", id, name, score, lastSendRequestDateTime, profileImageExists);
	}
}
