// Stand-in for Rewired's Player: buttons and axes by action name, from the keyboard keys of the input map and from the joystick elements the host sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public ControllerHelper controllers { get; private set; }

		// Joystick elements by action name, set by the host.
		internal readonly Dictionary<string, InputElement> _buttons = new Dictionary<string, InputElement>();
		internal readonly Dictionary<string, InputElement> _axes = new Dictionary<string, InputElement>();

		internal Player(int id)
		{
			this.id = id;
			name = "Player" + id;
			controllers = new ControllerHelper(this);
		}

		public bool GetButton(string actionName)
		{
			return Held(actionName, false);
		}

		public bool GetButtonDown(string actionName)
		{
			return Held(actionName, false) && !Held(actionName, true);
		}

		public bool GetButtonUp(string actionName)
		{
			return !Held(actionName, false) && Held(actionName, true);
		}

		public float GetAxis(string actionName)
		{
			return Axis(actionName, false);
		}

		/// <summary>The axis value in the previous frame.</summary>
		public float GetAxisPrev(string actionName)
		{
			return Axis(actionName, true);
		}

		/// <summary>A button is held when a joystick button, a positive key or a positive joystick axis of the action is.</summary>
		bool Held(string action, bool previous)
		{
			int frame = Time.frameCount;
			if (_buttons.TryGetValue(action, out InputElement b) && b.Read(frame, previous) != 0f)
				return true;
			if (_axes.TryGetValue(action, out InputElement a) && a.Read(frame, previous) > 0f)
				return true;
			foreach (InputMap.KeyBinding k in InputMap.KeysFor(id, action))
			{
				if (KeyHeld(k.positive, previous))
					return true;
			}
			return false;
		}

		float Axis(string action, bool previous)
		{
			int frame = Time.frameCount;
			if (_axes.TryGetValue(action, out InputElement a))
			{
				float v = a.Read(frame, previous);
				if (v != 0f)
					return v;
			}
			if (_buttons.TryGetValue(action, out InputElement b) && b.Read(frame, previous) != 0f)
				return 1f;
			float sum = 0f;
			foreach (InputMap.KeyBinding k in InputMap.KeysFor(id, action))
			{
				if (KeyHeld(k.positive, previous))
					sum += 1f;
				if (k.negative != KeyCode.None && KeyHeld(k.negative, previous))
					sum -= 1f;
			}
			return Mathf.Clamp(sum, -1f, 1f);
		}

		/// <summary>Held now, or in the previous frame (held and not pressed this frame, or released this frame).</summary>
		static bool KeyHeld(KeyCode key, bool previous)
		{
			if (!previous)
				return Input.GetKey(key);
			return (Input.GetKey(key) && !Input.GetKeyDown(key)) || Input.GetKeyUp(key);
		}

		public sealed class ControllerHelper
		{
			readonly Player _player;

			internal ControllerHelper(Player player)
			{
				_player = player;
			}

			/// <summary>The joystick assigned to this player: joystick n goes to player n.</summary>
			public IList<Joystick> Joysticks
			{
				get
				{
					var list = new List<Joystick>();
					if (_player.id < ReInput.controllers.joystickCount)
						list.Add(ReInput._joysticks[_player.id]);
					return list;
				}
			}
		}
	}

	/// <summary>
	/// One joystick button or axis. Its previous-frame value is worked out when read: a change is new
	/// in the first frame that reads it after the host set it.
	/// </summary>
	internal class InputElement
	{
		float _value;
		float _old;
		int _seenFrame = -1;

		public void Set(float value)
		{
			if (_seenFrame != -1)
			{
				_old = _value;
				_seenFrame = -1;
			}
			_value = value;
		}

		public float Read(int frame, bool previous)
		{
			if (_seenFrame == -1)
				_seenFrame = frame;
			if (previous)
				return _seenFrame == frame ? _old : _value;
			return _value;
		}
	}
}
