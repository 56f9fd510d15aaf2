// Stand-in for Rewired's ReInput: players 0-3, the joysticks the host plugs in, the last active controller, and the host's own setters for joystick input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		/// <summary>
		/// Fixed at four players here, whereas Rewired builds its players from those configured in
		/// its Input Manager.
		/// </summary>
		internal const int PlayerCount = 4;

		static readonly PlayerHelper _players = new PlayerHelper();
		static readonly ControllerHelper _controllers = new ControllerHelper();

		internal static readonly Joystick[] _joysticks = { new Joystick(0), new Joystick(1), new Joystick(2), new Joystick(3) };
		static readonly Keyboard _keyboard = new Keyboard();
		static readonly Mouse _mouse = new Mouse();
		static int _joystickCount;
		static Controller _lastActive = _keyboard;
		static Joystick _joystickTouched;
		static int _lastCheckedFrame = -1;
		static Vector3? _lastMousePosition;
		static KeyCode[] _keyboardKeys;

		public static PlayerHelper players { get { return _players; } }
		public static ControllerHelper controllers { get { return _controllers; } }

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		#region Stand-in's own: set by the host

		/// <summary>Plugs in joysticks 0..n-1 (at most 4) and unplugs the rest, raising the connection events.</summary>
		public static void SetJoystickCount(int n)
		{
			n = Math.Max(0, Math.Min(PlayerCount, n));
			while (_joystickCount < n)
			{
				Joystick j = _joysticks[_joystickCount];
				_joystickCount++;
				ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j));
			}
			while (_joystickCount > n)
			{
				Joystick j = _joysticks[_joystickCount - 1];
				ControllerPreDisconnectEvent?.Invoke(new ControllerStatusChangedEventArgs(j));
				_joystickCount--;
				// Joystick n always belongs to player n here, rather than being assigned to a
				// player by Rewired's own rules.
				Player p = _players.GetPlayer(j.id);
				p._buttons.Clear();
				p._axes.Clear();
				if (_lastActive == j)
					_lastActive = _keyboard;
				if (_joystickTouched == j)
					_joystickTouched = null;
				ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j));
			}
		}

		/// <summary>Presses or releases a joystick button of the player's joystick.</summary>
		public static void SetButton(int player, string action, bool down)
		{
			if (!CheckJoystickInput(player, action, InputMap.IsJoystickButton(action), "button"))
				return;
			SetElement(_players.GetPlayer(player)._buttons, player, action, down ? 1f : 0f);
		}

		/// <summary>Sets a joystick axis (-1..1) of the player's joystick.</summary>
		public static void SetAxis(int player, string action, float value)
		{
			if (!CheckJoystickInput(player, action, InputMap.IsJoystickAxis(action), "axis"))
				return;
			SetElement(_players.GetPlayer(player)._axes, player, action, Mathf.Clamp(value, -1f, 1f));
		}

		/// <summary>Unplugs every joystick (without events) and releases every input, for tests.</summary>
		public static void Reset()
		{
			_joystickCount = 0;
			foreach (Player p in _players.AllPlayers)
			{
				p._buttons.Clear();
				p._axes.Clear();
			}
			_lastActive = _keyboard;
			_joystickTouched = null;
			_lastCheckedFrame = -1;
			_lastMousePosition = null;
		}

		static bool CheckJoystickInput(int player, string action, bool known, string kind)
		{
			if (player < 0 || player >= _joystickCount)
			{
				Debug.LogWarning("Rewired: player " + player + " has no joystick (" + _joystickCount + " plugged in)");
				return false;
			}
			if (!known)
			{
				Debug.LogWarning("Rewired: no joystick " + kind + " action '" + action + "' in the input map");
				return false;
			}
			return true;
		}

		static void SetElement(Dictionary<string, InputElement> elements, int player, string action, float value)
		{
			if (!elements.TryGetValue(action, out InputElement e))
				elements[action] = e = new InputElement();
			e.Set(value);
			if (value != 0f)
				_joystickTouched = _joysticks[player];
		}

		#endregion

		/// <summary>
		/// Worked out when asked, once a frame: a joystick the host moved, a key pressed, or the mouse
		/// pressed or moved makes that controller the last active one.
		/// </summary>
		static Controller LastActive()
		{
			// Activity is polled only on frames when the last active controller is requested, so a
			// key or mouse press in a frame without such a call is missed. Rewired, by contrast,
			// tracks input every frame.
			int frame = Time.frameCount;
			if (frame == _lastCheckedFrame)
				return _lastActive;
			_lastCheckedFrame = frame;

			if (_joystickTouched != null)
			{
				_lastActive = _joystickTouched;
				_joystickTouched = null;
			}

			if (_keyboardKeys == null)
			{
				var keys = new List<KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				{
					if (k != KeyCode.None && k < KeyCode.Mouse0)
						keys.Add(k);
				}
				_keyboardKeys = keys.ToArray();
			}
			foreach (KeyCode k in _keyboardKeys)
			{
				if (Input.GetKeyDown(k))
				{
					_lastActive = _keyboard;
					break;
				}
			}

			Vector3 mouse = Input.mousePosition;
			bool moved = _lastMousePosition.HasValue && mouse != _lastMousePosition.Value;
			_lastMousePosition = mouse;
			if (moved || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
				_lastActive = _mouse;

			return _lastActive;
		}

		public sealed class PlayerHelper
		{
			readonly List<Player> _all = new List<Player>();

			internal PlayerHelper()
			{
				for (int i = 0; i < PlayerCount; i++)
					_all.Add(new Player(i));
			}

			/// <summary>Players 0-3; null for another id.</summary>
			public Player GetPlayer(int playerId)
			{
				return playerId >= 0 && playerId < _all.Count ? _all[playerId] : null;
			}

			/// <summary>
			/// Lists only players 0 to 3; Rewired's AllPlayers also includes its System player.
			/// </summary>
			public IList<Player> AllPlayers { get { return _all.AsReadOnly(); } }
		}

		public sealed class ControllerHelper
		{
			internal ControllerHelper() { }

			public int joystickCount { get { return _joystickCount; } }

			public Controller GetLastActiveController()
			{
				return LastActive();
			}

			public int GetControllerCount(ControllerType controllerType)
			{
				switch (controllerType)
				{
					case ControllerType.Keyboard: return 1;
					case ControllerType.Mouse: return 1;
					case ControllerType.Joystick: return _joystickCount;
				}
				return 0;
			}
		}
	}
}
