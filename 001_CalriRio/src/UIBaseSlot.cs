using UnityEngine;

/// <summary>
/// One slot of a grid that shows a BaseItem.
/// </summary>
public class UIBaseSlot : MonoBehaviour
{
	protected BaseItem _item;

	public virtual void InitSlot(BaseItem item)
	{
		_item = item;
	}

	public virtual void Toggle(bool isShown = true)
	{
		gameObject.SetActive(isShown);
	}
}
