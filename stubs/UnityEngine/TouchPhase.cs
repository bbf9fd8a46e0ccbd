// Stand-in for the Unity engine: TouchPhase.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
