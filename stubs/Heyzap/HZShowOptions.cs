// Stand-in for the Heyzap SDK: show options (the ad tag).
namespace Heyzap
{
	public class HZShowOptions
	{
		public string Tag = HeyzapAds.DEFAULT_TAG;
	}
}
