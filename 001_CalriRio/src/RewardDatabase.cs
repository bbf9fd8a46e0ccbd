/*
 * Groups the read reward rows into lists by rewardId, keeping table order, so a mission's whole
 * reward group comes back in one call.
 */
using System.Collections.Generic;

public class RewardDatabase : Database<RewardData>
{
	private static Dictionary<int, List<RewardData>> _groupDict = new Dictionary<int, List<RewardData>> ();

	protected override void PostDatabaseRead ()
	{
		foreach (RewardData data in _datas) {
			if (!_groupDict.ContainsKey (data.rewardId)) {
				_groupDict.Add (data.rewardId, new List<RewardData> ());
			}
			_groupDict [data.rewardId].Add (data);
		}
	}

	/// <summary>
	/// An empty list when the group has no rows.
	/// </summary>
	public static List<RewardData> GetDatasByRewardId (int rewardId)
	{
		DatabaseManager.Init ();

		List<RewardData> datas;
		// A missing group gets a fresh empty list on each call, not a stored one.
		return _groupDict.TryGetValue (rewardId, out datas) ? datas : new List<RewardData> ();
	}
}
