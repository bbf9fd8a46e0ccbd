/// <summary>
/// A scroll list of selectable slots with a confirm button.
/// </summary>
public class UIScrollSelectableSlots : UIScrollSlots
{
	public virtual void OnConfirmClick()
	{
		Hide();
	}

	/// <summary>
	/// Closing clears every slot's selection, since the slots are reused when the list opens again.
	/// </summary>
	protected override void Toggle(bool isShown)
	{
		base.Toggle(isShown);

		if (!isShown)
		{
			foreach (UISelectableSlot slot in _slots)
			{
				slot.ToggleSelect(false);
			}
		}
	}
}
