/// <summary>
/// A scroll list of selectable slots with a confirm button.
/// </summary>
public class UIScrollSelectableSlots : UIScrollSlots
{
	public virtual void OnConfirmClick()
	{
		Hide();
	}
}
