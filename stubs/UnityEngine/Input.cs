// Stand-in for the Unity engine: Input (keys, mouse and touches are set by the host; Down/Up hold for one frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		// Frame in which a key last changed; -1 until a frame first asks about it.
		static readonly Dictionary<KeyCode, int> _changeFrame = new Dictionary<KeyCode, int>();
		static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static int touchCount => _touches.Length;
		public static Touch GetTouch(int index) => _touches[index];

		#region Host
		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? !_held.Add(key) : !_held.Remove(key)) return;
			_changeFrame[key] = -1;
		}
		public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
		public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }
		#endregion

		static bool ChangedThisFrame(KeyCode key)
		{
			if (!_changeFrame.TryGetValue(key, out int frame)) return false;
			if (frame == -1) _changeFrame[key] = frame = Time.frameCount;
			return frame == Time.frameCount;
		}

		static KeyCode ToKeyCode(string name)
		{
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			// Unity names the arrow keys up, down, left and right, but those names throw here,
			// because only spellings of the enum names such as uparrow are accepted.
			if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && ChangedThisFrame(key);
		public static bool GetKey(string name) => GetKey(ToKeyCode(name));
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKey(KeyCode.Mouse0 + button) && ChangedThisFrame(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
	}
}
