// Stand-in for UnityEngine's Application: data path from GAME_DATA_DIR, Quit as a flag and event the host reads.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		static string _dataPath;

		/// <summary>Stand-in's own: set once Quit was called; the host stops.</summary>
		public static bool quitRequested { get; private set; }
		public static event Action quitting;

		public static string persistentDataPath
		{
			get
			{
				if (_dataPath == null)
				{
					var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					_dataPath = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "DeathSquared");
					Directory.CreateDirectory(_dataPath);
				}
				return _dataPath;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string productName { get { return "Game"; } }
		public static string unityVersion { get { return "stand-in"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static void Quit() { Quit(0); }
		public static void Quit(int exitCode)
		{
			if (quitRequested) return;
			quitRequested = true;
			Debug.Log("Application.Quit");
			quitting?.Invoke();
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

		internal static void ResetAll() { quitRequested = false; _dataPath = null; }
	}
}
