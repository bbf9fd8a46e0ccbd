/*
 * Enumerations for snapshot conflict policy, toast placement and quest state.
 */
namespace Prime31
{
	public enum GPGSnapshotConflictPolicy
	{
		/// <summary>
		/// Starts at 1, so HighestProgress is 4.
		/// </summary>
		LongestPlaytime = 1,
		LastKnownGood,
		MostRecentlyModified,
		HighestProgress
	}


	public enum GPGToastPlacement
	{
		Top,
		Bottom,
		Center
	}


	public enum GPGQuestState
	{
		Upcoming,
		Open,
		Accepted,
		Completed,
		Expired,
		Failed
	}
}
