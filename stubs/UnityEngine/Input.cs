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
			// Unlike Unity, inputString here holds only letters (upper case while a shift key is
			// held), digits, space, '\n' for Return and '\b' for Backspace. Other keys type
			// nothing, and keys pressed in the same frame come in HashSet order, not typing order.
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
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}
}
