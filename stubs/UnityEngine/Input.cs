/*
 * Stand-in for the Unity engine (not the engine itself): input as the host feeds it. The host holds
 * and releases keys and mouse buttons, moves the mouse and sets axes; the scripts read them per frame.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only some keys, and the numbers differ from Unity's, where Backspace is 8 and Return is 13,
	/// so casting a key to int does not give Unity's value.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public static class Input
	{
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
		static HashSet<KeyCode> previous = new HashSet<KeyCode>();
		internal static readonly bool[] buttons = new bool[3], buttonTapped = new bool[3];
		static readonly bool[] previousButtons = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;

		static Input()
		{
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				string s = k.ToString();
				if (s.Length == 1) names[s.ToLowerInvariant()] = k;
				else if (s.StartsWith("Alpha")) names[s.Substring(5)] = k;
				else if (s.EndsWith("Arrow")) names[s.Substring(0, s.Length - 5).ToLowerInvariant()] = k;
				else if (s.StartsWith("Left") || s.StartsWith("Right"))
					names[(s.StartsWith("Left") ? "left " : "right ") + s.Substring(s.StartsWith("Left") ? 4 : 5).ToLowerInvariant().Replace("control", "ctrl")] = k;
				else names[s.ToLowerInvariant()] = k;
			}
		}

		// Unity's key names: "a", "1", "left", "space", "escape", "f1", "left shift", ...
		internal static KeyCode Named(string name)
		{
			KeyCode k;
			if (name == null || !names.TryGetValue(name, out k)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return k;
		}

		internal static void Reset()
		{
			held.Clear();
			tapped.Clear();
			previous.Clear();
			axes.Clear();
			mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) buttons[i] = buttonTapped[i] = previousButtons[i] = false;
		}

		internal static void EndFrame()
		{
			previous = new HashSet<KeyCode>(held);
			foreach (KeyCode k in tapped) held.Remove(k);
			tapped.Clear();
			for (int i = 0; i < 3; i++)
			{
				previousButtons[i] = buttons[i];
				if (buttonTapped[i]) buttons[i] = buttonTapped[i] = false;
			}
		}

		public static bool GetKey(string name) { return held.Contains(Named(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Named(name)); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
		public static bool GetMouseButton(int button) { return button < 3 && buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return button < 3 && buttons[button] && !previousButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return button < 3 && !buttons[button] && previousButtons[button]; }

		/// <summary>
		/// An axis the host never set reads as 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in held) if (!previous.Contains(k)) return true;
				for (int i = 0; i < 3; i++) if (GetMouseButtonDown(i)) return true;
				return false;
			}
		}

		public static Vector3 mousePosition { get { return mouse; } }
	}
}
