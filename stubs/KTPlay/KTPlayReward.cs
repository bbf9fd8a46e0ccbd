// Stand-in for the KTPlay SDK: a reward dispatch (a list of KTPlayRewardsItem).
using System.Collections;

public class KTPlayReward
{
	public ArrayList items = new ArrayList();
}
