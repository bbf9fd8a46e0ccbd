// Stand-in for Unity Ads: ShowResult.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
