// Stand-in for NGUI: UIButton, runs its onClick delegates when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!isEnabled) return;

		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
