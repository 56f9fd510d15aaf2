// Stand-in for UnityEngine's Input: keys and mouse set by the host each frame, with down/up edges computed by FrameDriver.Step.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _prev = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static Vector3 _mouse, _prevMouse, _mouseDelta;

		public static Vector3 mousePosition { get { return _mouse; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static bool mousePresent { get { return true; } }
		public static bool anyKey { get { return _held.Count > 0; } }
		public static bool anyKeyDown { get { return _down.Count > 0; } }
		public static string inputString { get; private set; } = "";

		// ---- set by the host (stand-in's own) ----
		public static void SetKey(KeyCode key, bool down) { if (down) _held.Add(key); else _held.Remove(key); }
		public static void SetMouse(Vector3 position, int button, bool down) { _mouse = position; SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetMousePosition(Vector3 position) { _mouse = position; }

		internal static void BeginFrame()
		{
			_down.Clear(); _up.Clear();
			foreach (var k in _held) if (!_prev.Contains(k)) _down.Add(k);
			foreach (var k in _prev) if (!_held.Contains(k)) _up.Add(k);
			_prev.Clear(); _prev.UnionWith(_held);
			_mouseDelta = _mouse - _prevMouse; _prevMouse = _mouse;
			var sb = new StringBuilder();
			bool shift = _held.Contains(KeyCode.LeftShift) || _held.Contains(KeyCode.RightShift);
			foreach (var k in _down)
			{
				if (k >= KeyCode.A && k <= KeyCode.Z) sb.Append(shift ? char.ToUpperInvariant((char)k) : (char)k);
				else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space) sb.Append((char)k);
				else if (k == KeyCode.Return) sb.Append('\n');
				else if (k == KeyCode.Backspace) sb.Append('\b');
			}
			inputString = sb.ToString();
		}
		internal static void ResetAll()
		{
			_held.Clear(); _prev.Clear(); _down.Clear(); _up.Clear();
			_mouse = _prevMouse = _mouseDelta = Vector3.zero;
			inputString = "";
		}

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				case "Mouse X": return _mouseDelta.x * 0.1f;
				case "Mouse Y": return _mouseDelta.y * 0.1f;
				default: return 0f;
			}
		}
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		/// <summary>Unity's key name strings ("a", "space", "left shift", "up"...).</summary>
		static KeyCode Parse(string name)
		{
			var n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return (KeyCode)n[0];
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left cmd": return KeyCode.LeftCommand;
				case "right cmd": return KeyCode.RightCommand;
			}
			if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
