// Stand-in for UnityEngine's Debug: one line per message to standard output (and to the stand-in's own `logged` event).
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Stand-in's own: every log line as printed.</summary>
		public static event Action<string> logged;
		/// <summary>Stand-in's own: print to standard output (on by default).</summary>
		public static bool echoToConsole = true;

		public static bool isDebugBuild { get { return false; } }

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
			if (echoToConsole) Console.Out.WriteLine(line);
			logged?.Invoke(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			string at = "";
			var st = exception.StackTrace;
			if (st != null) { var first = st.Split('\n')[0].Trim(); if (first.Length > 0) at = " (" + first + ")"; }
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + at);
		}
		public static void LogAssertion(object message) { Write("Assert: ", message); }
		public static void Assert(bool condition) { if (!condition) Write("Assert: ", "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assert: ", message); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}
}
