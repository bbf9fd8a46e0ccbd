using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// facebook scores result
/// </summary>
public class FacebookScoresResult : FacebookBaseDTO
{
	/// <summary>
    /// array of scores. The scores include the facebook id and the score.
    /// </summary>
	public List<FacebookScore> data = new List<FacebookScore>();
}


/// <summary>
/// simple subclass to contain the Facebook id and score for this game
/// </summary>
public class FacebookScore : FacebookBaseDTO
{
	/// <summary>
    /// the logged in player's current score
    /// </summary>
	public int score;
	
	/// <summary>
    /// who is in this score?
    /// </summary>
	public FacebookFriend user;
}
