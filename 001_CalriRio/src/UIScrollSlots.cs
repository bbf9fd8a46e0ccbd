using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll list whose slots are made from one prefab in a grid and reused by index.
/// </summary>
public class UIScrollSlots : MonoBehaviour
{
	[SerializeField]
	protected UIScrollView _scrollView;

	[SerializeField]
	protected UIGrid _grid;

	[SerializeField]
	protected GameObject _slotPrefab;

	/// <summary>
	/// What Show and Hide toggle; the scroll view's object when none is set.
	/// </summary>
	[SerializeField]
	protected GameObject _panelGO;

	protected List<UISlot> _slots = new List<UISlot>();

	public void Show()
	{
		Toggle(true);
	}

	public void Hide()
	{
		Toggle(false);
	}

	protected virtual void Toggle(bool isShown)
	{
		(_panelGO != null ? _panelGO : _scrollView.gameObject).SetActive(isShown);
	}

	protected virtual void Set(List<Item> items)
	{
		for (int i = 0, count = items.Count; i < count; i++)
		{
			GetSlot(i).Set(items[i]);
		}

		RemoveUnusedSlots(items.Count);
		ResetPosition(true);
	}

	/// <summary>
	/// The slot at that index, made from the prefab in the grid when the list is shorter.
	/// </summary>
	protected UISlot GetSlot(int index)
	{
		while (_slots.Count <= index)
		{
			GameObject go = NGUITools.AddChild(_grid.gameObject, _slotPrefab);
			_slots.Add(go.GetComponent<UISlot>());
		}

		return _slots[index];
	}

	protected void RemoveUnusedSlots(int keepCount)
	{
		for (int i = _slots.Count - 1; i >= keepCount; i--)
		{
			RemoveSlot(_slots[i]);
		}
	}

	protected void RemoveAllSlots()
	{
		RemoveUnusedSlots(0);
	}

	protected void RemoveSlot(UISlot slot)
	{
		_slots.Remove(slot);

		if (slot != null)
		{
			// Detached first, so the grid no longer lays it out this frame.
			slot.transform.SetParent(null);
			Destroy(slot.gameObject);
		}
	}

	/// <summary>
	/// Lays the slots out again and, when asked, scrolls back to the start.
	/// </summary>
	protected void ResetPosition(bool resetScrollView)
	{
		_grid.Reposition();

		if (resetScrollView && _scrollView != null)
		{
			_scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Centres the list on the slot one frame later, after the grid has been laid out.
	/// </summary>
	protected void WaitAndCenterSlot(UISlot slot)
	{
		StartCoroutine(WaitAndCenterSlotCoroutine(slot));
	}

	private IEnumerator WaitAndCenterSlotCoroutine(UISlot slot)
	{
		yield return null;

		if (slot != null && _scrollView != null)
		{
			_scrollView.CenterOn(slot.transform);
		}
	}
}
