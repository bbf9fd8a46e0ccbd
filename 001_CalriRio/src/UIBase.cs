using UnityEngine;

/// <summary>
/// A screen that is shown and hidden as a whole.
/// </summary>
public class UIBase : MonoBehaviour
{
	public virtual void Toggle(bool isShown = true)
	{
		gameObject.SetActive(isShown);
	}
}
