// Stand-in for the KTPlay SDK: one rewarded item (type id and amount, as strings).
public class KTPlayRewardsItem
{
	public string name;
	public string typeId;
	public string value;
}
