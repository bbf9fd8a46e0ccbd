// Stand-in for NGUI: UICamera, the UI event camera (events are sent by Notify; no touch input here).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();

	/// <summary>The object the current event is being sent to (null between events).</summary>
	public static GameObject hoveredObject;
	public static Camera currentCamera;

	public static bool isOverUI
	{
		get { return hoveredObject != null; }
	}

	/// <summary>The camera of the first enabled UI camera.</summary>
	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].cachedCamera : null; }
	}

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// Sends an event such as "OnClick" to an active object, as the UI camera does on a tap.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;

		GameObject previous = hoveredObject;
		hoveredObject = go;
		currentCamera = mainCamera;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		hoveredObject = previous;
	}
}
