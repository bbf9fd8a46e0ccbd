/// <summary>
/// A bonus card for one battle: the card item and how many towers it may build.
/// </summary>
public class InGameHelperItem : BaseItem
{
	public BaseItem rewardItem;

	public InGameHelperItem(BaseItem rewardItem, int amount) : base(rewardItem.itemType, amount)
	{
		this.rewardItem = rewardItem;
	}
}
