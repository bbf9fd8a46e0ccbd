// Stand-in for the Heyzap SDK: show options of a rewarded video.
namespace Heyzap
{
	public class HZIncentivizedShowOptions : HZShowOptions { }
}
