using UnityEngine;

public class MissionData : Data
{
	public string description;
	public string iconName;
	public Texture iconTexture;
	public int mapId;
	/// <summary>
	/// The reward group in RewardDatabase paid when the mission is cleared.
	/// </summary>
	public int rewardId;
}
