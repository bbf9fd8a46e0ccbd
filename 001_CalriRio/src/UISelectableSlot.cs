using UnityEngine;

/// <summary>
/// A list slot that a click selects or unselects; the owner list reads isSelected on confirm.
/// </summary>
public class UISelectableSlot : UISlot
{
	[SerializeField]
	protected GameObject _selectedGO;

	protected UIScrollSelectableSlots _scrollSelectableSlots;

	public bool isSelected { get; private set; }

	void OnClick()
	{
		ToggleSelect(!isSelected);
	}

	public void ToggleSelect(bool isSelect)
	{
		isSelected = isSelect;

		if (_selectedGO != null)
		{
			_selectedGO.SetActive(isSelect);
		}
	}
}
