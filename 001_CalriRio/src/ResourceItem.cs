/*
 * Inventory item that pairs resource data with an amount and is tagged as a resource item.
 */
using UnityEngine;

public class ResourceItem : BaseItem
{
	public ResourceData data { get; private set; }
	/// <summary>
	/// Read through data on each access rather than stored separately.
	/// </summary>
	public ResourceData.ResourceType resourceType
	{
		get
		{
			return data.type;
		}
	}
	
	public ResourceItem(ResourceData data, int amount)
	{
		this.data = data;
		this.amount = amount;
		itemType = ItemType.Resource;
	}
	
	public override string ToString ()
	{
		return string.Format ("[ResourceItem: data={0}, amount={1}]", data, amount);
	}
}
