using System.Collections.Generic;

/// <summary>
/// A dungeon run: its row and the rewards of the row's reward group.
/// </summary>
public class MissionItem : BaseItem
{
	public MissionData data { get; private set; }
	public List<BaseItem> rewards { get; private set; }
	public int progress { get; private set; }

	public MissionItem (MissionData data)
	{
		this.data = data;
		rewards = new List<BaseItem> ();
		foreach (RewardData reward in RewardDatabase.GetDatasByRewardId (data.rewardId)) {
			rewards.Add (new BaseItem (reward.itemType, reward.amount));
		}
	}

	/// <summary>
	/// Progress above zero clears the run and pays its rewards, once.
	/// </summary>
	public void SetProgress (int progress)
	{
		bool wasCleared = this.progress > 0;
		this.progress = progress;

		if (progress > 0 && !wasCleared) {
			foreach (BaseItem reward in rewards) {
				RewardManager.ReceivedReward (reward);
			}
		}
	}

	public override string ToString ()
	{
		return string.Format ("[MissionItem: data={0}, progress={1}]", data, progress);
	}
}
