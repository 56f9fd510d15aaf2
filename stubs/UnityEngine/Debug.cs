// Stand-in for UnityEngine's Debug: one line per message to standard output (and to the stand-in's own `logged` event).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Stand-in's own: every log line as printed.</summary>
		public static event Action<string> logged;
		/// <summary>Stand-in's own: print to standard output (on by default).</summary>
		public static bool echoToConsole = true;

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
			if (echoToConsole) Console.Out.WriteLine(line);
			logged?.Invoke(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			string at = "";
			var st = exception.StackTrace;
			if (st != null) { var first = st.Split('\n')[0].Trim(); if (first.Length > 0) at = " (" + first + ")"; }
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + at);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
	}
}
