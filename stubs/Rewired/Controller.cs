// Stand-in for Rewired's controllers: Controller, Joystick, Keyboard, Mouse, ControllerType and the connection event arguments.
namespace Rewired
{
	public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2 }

	public class Controller
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public string hardwareName { get; private set; }
		public ControllerType type { get; private set; }

		internal Controller(int id, string name, string hardwareName, ControllerType type)
		{
			this.id = id;
			this.name = name;
			this.hardwareName = hardwareName;
			this.type = type;
		}
	}

	public class Keyboard : Controller
	{
		internal Keyboard() : base(0, "Keyboard", "Keyboard", ControllerType.Keyboard) { }
	}

	public class Mouse : Controller
	{
		internal Mouse() : base(0, "Mouse", "Mouse", ControllerType.Mouse) { }
	}

	/// <summary>A gamepad; vibration is accepted and does nothing.</summary>
	public class Joystick : Controller
	{
		internal Joystick(int id) : base(id, "XInput Gamepad " + (id + 1), "XInput Gamepad", ControllerType.Joystick) { }

		/// <summary>
		/// These are fixed at true and 2 for every joystick here, whereas Rewired reports what the
		/// connected device actually supports.
		/// </summary>
		public bool supportsVibration { get { return true; } }
		public int vibrationMotorCount { get { return 2; } }

		public void SetVibration(int motorIndex, float motorLevel, float duration) { }
	}

	public class ControllerStatusChangedEventArgs : System.EventArgs
	{
		public string name { get; private set; }
		public int controllerId { get; private set; }
		public ControllerType controllerType { get; private set; }

		internal ControllerStatusChangedEventArgs(Controller c)
		{
			name = c.name;
			controllerId = c.id;
			controllerType = c.type;
		}
	}
}
