using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel listing BaseItems, one slot per item made from the slot prefab in the grid.
/// </summary>
public class UIGroupItemSlot : MonoBehaviour
{
	[SerializeField] protected UIGrid _grid;
	[SerializeField] protected GameObject _slotPrefab;
	[SerializeField] protected UIScrollView _scrollView;
	/// <summary>
	/// What Toggle shows and hides: the list itself stays active, so it can reposition its grid
	/// while hidden.
	/// </summary>
	[SerializeField] protected GameObject _panelGO;

	/// <summary>
	/// Replaces the slots with one per item.
	/// </summary>
	protected virtual void Init(List<BaseItem> items, bool resetView)
	{
		NGUITools.DestroyChildren(_grid.transform);
		for (int i = 0, len = items.Count; i < len; ++i)
		{
			GameObject go = NGUITools.AddChild(_grid.gameObject, _slotPrefab);
			go.GetComponent<UIBaseSlot>().InitSlot(items[i]);
		}

		RepositionGrid();

		if (resetView)
		{
			ResetScrollViewPosition();
		}
	}

	protected virtual void RepositionGrid()
	{
		_grid.Reposition();
	}

	protected void ResetScrollViewPosition()
	{
		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}
	}

	protected virtual void Toggle(bool isShown = true)
	{
		_panelGO.SetActive(isShown);
	}

	/// <summary>
	/// Goes back to the main menu.
	/// </summary>
	public virtual void OnBackClick()
	{
		StateManager.Set(State.MainMenu);
	}
}
