// Stand-in for Rewired's input map editor data: reads ProjectSettings/InputMap.txt (keyboard keys per player and action, joystick actions).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Rewired
{
	internal static class InputMap
	{
		internal struct KeyBinding
		{
			public KeyCode positive;
			public KeyCode negative;
		}

		static Dictionary<(int, string), List<KeyBinding>> _keys;
		static HashSet<string> _joystickButtons;
		static HashSet<string> _joystickAxes;
		static readonly List<KeyBinding> _none = new List<KeyBinding>();

		public static List<KeyBinding> KeysFor(int player, string action)
		{
			Load();
			return _keys.TryGetValue((player, action), out List<KeyBinding> list) ? list : _none;
		}

		public static bool IsJoystickButton(string action)
		{
			Load();
			return _joystickButtons.Contains(action);
		}

		public static bool IsJoystickAxis(string action)
		{
			Load();
			return _joystickAxes.Contains(action);
		}

		static void Load()
		{
			if (_keys != null)
				return;
			_keys = new Dictionary<(int, string), List<KeyBinding>>();
			_joystickButtons = new HashSet<string>();
			_joystickAxes = new HashSet<string>();

			// Bindings come only from this text file, which is read once on the first query and
			// never again, even when it is missing. Rewired itself takes its maps from the data
			// set up in its Input Manager.
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputMap.txt");
			if (!File.Exists(path))
			{
				Debug.LogWarning("Rewired: no input map at " + path);
				return;
			}

			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					if (parts[0] == "keyboard" && parts.Length >= 5)
					{
						KeyBinding k = new KeyBinding();
						k.positive = (KeyCode)Enum.Parse(typeof(KeyCode), parts[2]);
						k.negative = (KeyCode)Enum.Parse(typeof(KeyCode), parts[3]);
						var key = (int.Parse(parts[1]), string.Join(" ", parts, 4, parts.Length - 4));
						if (!_keys.TryGetValue(key, out List<KeyBinding> list))
							_keys[key] = list = new List<KeyBinding>();
						list.Add(k);
					}
					else if (parts[0] == "joystick" && parts.Length >= 3)
					{
						string action = string.Join(" ", parts, 2, parts.Length - 2);
						if (parts[1] == "axis")
							_joystickAxes.Add(action);
						else
							_joystickButtons.Add(action);
					}
					else
					{
						Debug.LogWarning("Rewired: input map line not understood: " + line);
					}
				}
				catch (Exception e)
				{
					Debug.LogWarning("Rewired: input map line not understood: " + line + " (" + e.Message + ")");
				}
			}
		}
	}
}
