using UnityEngine;

/// <summary>
/// One slot of a scroll list that shows an Item.
/// </summary>
public class UISlot : MonoBehaviour
{
	protected Item _item;

	public virtual void Set(Item item)
	{
		_item = item;
	}
}
